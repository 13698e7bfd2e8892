/*
 * Holds a grid's key, title and description as plain settable properties.
 */
namespace Peltavex.Business.GridLayout
{
    public class GridDefinition
    {
        public string GridKey { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
