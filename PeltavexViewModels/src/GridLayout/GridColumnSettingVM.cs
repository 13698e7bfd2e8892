/*
 * Stores one user's setting for one grid column, keyed by UserId, GridKey and ColumnName. It holds
 * visibility, display order, width and the lock and system flags as plain values, with no range
 * checks.
 */
namespace Peltavex.ViewModels.GridLayout
{
    public class GridColumnSettingVM
    {
        public int Id { get; set; }

        public int UserId { get; set; }

        public string GridKey { get; set; }

        public string ColumnName { get; set; }

        public string HeaderText { get; set; }

        public bool Visible { get; set; }

        public int DisplayIndex { get; set; }

        public int Width { get; set; }

        public bool IsLocked { get; set; }

        public bool IsSystemColumn { get; set; }
    }
}
