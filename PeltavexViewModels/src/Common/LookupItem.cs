/*
 * A plain pair of an integer id and a title.
 */
namespace Peltavex.ViewModels.Common
{
    public class LookupItem
    {
        public int Id { get; set; }

        public string Title { get; set; }
    }
}
