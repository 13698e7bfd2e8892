/*
 * Keeps a static list of grids keyed by grid key, each with a title and a factory for its default
 * layout. The static constructor registers GridKeys.Person and GridKeys.ResSefaresh. Register
 * keeps the first entry for a key and ignores later ones, and Get returns null for an unknown key.
 */
using Peltavex.Business.GridLayout.DefaultLayouts;
using Peltavex.ViewModels.GridLayout;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peltavex.Business.GridLayout
{
    public static class GridRegistry
    {
        private static readonly List<GridRegistryItem> _items = new List<GridRegistryItem>();

        static GridRegistry()
        {
            Register(GridKeys.Person, "اشخاص", FrmAshkhasLayout.GetDefault);
            Register(GridKeys.ResSefaresh, "سفارش رستوران", FrmResSefareshLayout.GetDefault);
        }

        public static IReadOnlyList<GridRegistryItem> Items
        {
            get { return _items; }
        }

        public static void Register(
            string gridKey,
            string title,
            Func<List<GridColumnSettingVM>> defaultLayout)
        {
            if (Exists(gridKey))
                return;

            _items.Add(new GridRegistryItem
            {
                GridKey = gridKey,
                Title = title,
                GetDefaultLayout = defaultLayout
            });
        }

        public static GridRegistryItem Get(string gridKey)
        {
            return _items.FirstOrDefault(x => x.GridKey == gridKey);
        }

        public static bool Exists(string gridKey)
        {
            return _items.Any(x => x.GridKey == gridKey);
        }

        /// <summary>
        /// Empties the list, and because the static constructor does not run again, the built-in
        /// grids stay gone until they are registered again.
        /// </summary>
        public static void Clear()
        {
            _items.Clear();
        }
    }

}
