/*
 * Links a person to a role by RoleId, with its own active flag and note.
 */
namespace Peltavex.ViewModels.Person
{
    public class PersonRoleInfo
    {
        public int Id { get; set; }

        public int RoleId { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }
    }
}
