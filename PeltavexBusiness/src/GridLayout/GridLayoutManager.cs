/*
 * Manages per-user, per-grid column settings stored through GridColumnSettingDAL. InitializeLayout
 * merges the grid's current columns with the stored rows and takes its defaults from the layout
 * registered in GridRegistry, so the grid key must be registered first. SaveLayout updates stored
 * rows and ResetToDefault replaces them. Each method stamps userId and gridKey onto the items it
 * writes, which changes the caller's objects in place.
 */
using Peltavex.DataLayer.GridLayout;
using Peltavex.ViewModels.GridLayout;
using System.Collections.Generic;
using System.Linq;

namespace Peltavex.Business.GridLayout
{
    public class GridLayoutManager
    {
        private readonly GridColumnSettingDAL _dal;

        public GridLayoutManager()
        {
            _dal = new GridColumnSettingDAL();
        }

        public List<GridColumnSettingVM> GetLayout(
            int userId,
            string gridKey)
        {
            return _dal.GetByGrid(userId, gridKey);
        }

        /// <summary>
        /// Calls Update for every item and never Insert.
        /// </summary>
        public void SaveLayout(
            int userId,
            string gridKey,
            List<GridColumnSettingVM> items)
        {
            foreach (GridColumnSettingVM item in items)
            {
                item.UserId = userId;
                item.GridKey = gridKey;
                _dal.Update(item);
            }
        }

        public void InitializeLayout(
    int userId,
    string gridKey,
    List<GridColumnSettingVM> currentColumns)
        {
            // These are the rows already stored for this user and grid; new columns added later
            // are appended to this list.
            var existing = _dal.GetByGrid(userId, gridKey);

           
            var registryItem = GridRegistry.Get(gridKey);
            // An unregistered key throws before anything is written.
            if (registryItem == null)
                throw new System.Exception($"Grid '{gridKey}' ثبت نشده است."); 
            var definition = registryItem.GetDefaultLayout();

            // اگر هیچ تنظیمی وجود ندارد
            if (existing.Count == 0)
            {
                foreach (var column in currentColumns)
                {
                    // Matching is by exact ColumnName, and a matched column takes every setting
                    // from the default.
                    var def = definition.FirstOrDefault(x =>
                        x.ColumnName == column.ColumnName);

                    if (def != null)
                    {
                        column.HeaderText = def.HeaderText;
                        column.Visible = def.Visible;
                        column.DisplayIndex = def.DisplayIndex;
                        column.Width = def.Width;
                        column.IsLocked = def.IsLocked;
                        column.IsSystemColumn = def.IsSystemColumn;
                    }
                    else
                    {
                        // Columns missing from the default are hidden and unlocked, but they keep
                        // their own header text, width and display index.
                        column.Visible = false;
                        column.IsLocked = false;
                        column.IsSystemColumn = false;
                    }

                    column.UserId = userId;
                    column.GridKey = gridKey;

                    _dal.Insert(column);
                }

                return;
            }

            // On later runs the stored rows are left untouched, and only columns with no stored
            // row are inserted.
            foreach (var column in currentColumns)
            {
                bool exists = existing.Any(x =>
                    x.ColumnName == column.ColumnName);

                if (!exists)
                {
                    var def = definition.FirstOrDefault(x =>
                        x.ColumnName == column.ColumnName);

                    if (def != null)
                    {
                        // The display index is not copied from the default here; instead the new
                        // column is placed after the existing ones.
                        column.HeaderText = def.HeaderText;
                        column.Visible = def.Visible;
                        column.Width = def.Width;
                        column.IsLocked = def.IsLocked;
                        column.IsSystemColumn = def.IsSystemColumn;
                    }
                    else
                    {
                        column.Visible = false;
                        column.IsLocked = false;
                        column.IsSystemColumn = false;
                    }

                    // Example: stored indexes 0 to 8 give the next new column index 9, and because
                    // that column is then added to existing, a second new column gets index 10.
                    int maxDisplayIndex =
                        existing.Count == 0
                        ? 0
                        : existing.Max(x => x.DisplayIndex);

                    column.UserId = userId;
                    column.GridKey = gridKey;
                    column.DisplayIndex =
                        maxDisplayIndex + 1;

                    _dal.Insert(column);
                    existing.Add(column);
                }
            }
        }
        public void ResetToDefault(
            int userId,
            string gridKey,
            List<GridColumnSettingVM> defaults)
        {
            // Deletes every stored row for the user and grid before inserting the supplied
            // defaults, so the old rows do not mix with the defaults.
            _dal.DeleteByGrid(userId, gridKey);

            foreach (GridColumnSettingVM item in defaults)
            {
                item.UserId = userId;
                item.GridKey = gridKey;
                _dal.Insert(item);
            }
        }
    }

}
