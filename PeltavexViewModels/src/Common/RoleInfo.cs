/*
 * A role with its id, key, name, active flag and description.
 */
namespace Peltavex.ViewModels.Common
{
    public class RoleInfo
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            // Anything that formats the role as text shows its Name. A null Name yields null.
            return Name;
        }
    }
}
