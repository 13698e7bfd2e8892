/*
 * Describes one registered grid: its key, its title and a delegate that returns its default column
 * settings.
 */
using Peltavex.ViewModels.GridLayout;
using System;
using System.Collections.Generic;

namespace Peltavex.Business.GridLayout
{
    public class GridRegistryItem
    {
        public string GridKey { get; set; }

        public string Title { get; set; }

        public Func<List<GridColumnSettingVM>> GetDefaultLayout
        {
            get;
            set;
        }
    }
}
