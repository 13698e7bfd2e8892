/*
 * Builds the default column layout for one grid as a list of column settings: each entry names a
 * data column and gives its header text, visibility, display position and width. GridRegistry's
 * static constructor registers GetDefault as a delegate under GridKeys.ResSefaresh. The layout is
 * therefore produced only when a caller invokes that delegate. The list holds 22 columns, and
 * their DisplayIndex values run 0 to 21 in the same order as the list.
 */
using Peltavex.ViewModels.GridLayout;
using System.Collections.Generic;

namespace Peltavex.Business.GridLayout.DefaultLayouts
{
    /// <summary>
    /// Default column layout for the restaurant orders grid.
    /// </summary>
    public static class FrmResSefareshLayout
    {
        /// <summary>
        /// Every call builds a fresh list, so a caller can change widths or visibility without
        /// altering the defaults that later calls return. Eight columns, at display indices 13 to
        /// 20, are hidden. CurColFactor sits at index 21 but is visible. Because the columns before
        /// it are hidden, it shows on screen directly after AddressMoshtari, as the fourteenth
        /// visible column. Widths are in the grid's own units, ranging here from 50 for the first
        /// two columns to 300 for the address column.
        /// </summary>
        public static List<GridColumnSettingVM> GetDefault()
        {
            // Columns 0 to 12 are visible by default; NumberFactor is the only locked column.
            return new List<GridColumnSettingVM>
            {
                new GridColumnSettingVM { ColumnName="ChkTasvieh",HeaderText="تسویه",Visible=true,DisplayIndex=0,Width=50},
                new GridColumnSettingVM { ColumnName="NumberFactor", HeaderText="فاکتور", Visible=true, DisplayIndex=1,Width=50, IsLocked=true},
                new GridColumnSettingVM { ColumnName="TimeFactor",HeaderText="زمان",Visible=true,DisplayIndex=2,Width=70},
                new GridColumnSettingVM { ColumnName="NameMoshtari",HeaderText="نام مشتری",Visible=true,DisplayIndex=3,Width=100},
                new GridColumnSettingVM { ColumnName="SumCurMenuTotal",HeaderText="مبلغ منو",Visible=true,DisplayIndex=4,Width=80},
                new GridColumnSettingVM { ColumnName="MizFactor",HeaderText="میز",Visible=true,DisplayIndex=5,Width=70},
                new GridColumnSettingVM { ColumnName="PagerFactor",HeaderText="پیجر",Visible=true,DisplayIndex=6,Width=70},
                new GridColumnSettingVM { ColumnName="NamePeyk",HeaderText="نام پیک",Visible=true,DisplayIndex=7,Width=80},
                new GridColumnSettingVM { ColumnName="TimeRaftPeyk",HeaderText="زمان پیک",Visible=true,DisplayIndex=8,Width=70},
                new GridColumnSettingVM { ColumnName="CurOther",HeaderText="اضافات/کسورات",Visible=true,DisplayIndex=9,Width=80},
                new GridColumnSettingVM { ColumnName="TelMoshtari",HeaderText="تلفن",Visible=true,DisplayIndex=10,Width=120},
                new GridColumnSettingVM { ColumnName="MobileMoshtari",HeaderText="موبایل",Visible=true,DisplayIndex=11,Width=120},
                new GridColumnSettingVM { ColumnName="AddressMoshtari",HeaderText="آدرس",Visible=true,DisplayIndex=12,Width=300},
                new GridColumnSettingVM { ColumnName="CurPoz",HeaderText="کارتخوان",Visible=false,DisplayIndex=13,Width=100},
                new GridColumnSettingVM { ColumnName="CurNaghad",HeaderText="نقدی",Visible=false,DisplayIndex=14,Width=100},
                new GridColumnSettingVM { ColumnName="FlagCloseFactor",HeaderText="بسته شده",Visible=false,DisplayIndex=15,Width=100},
                new GridColumnSettingVM { ColumnName="GroupWorkChap",HeaderText="گروه چاپ",Visible=false,DisplayIndex=16,Width=100},
                new GridColumnSettingVM { ColumnName="CurBed",HeaderText="بدهکار",Visible=false,DisplayIndex=17,Width=100},
                new GridColumnSettingVM { ColumnName="CurBes",HeaderText="بستانکار",Visible=false,DisplayIndex=18,Width=100},
                new GridColumnSettingVM { ColumnName="UserNewName",HeaderText="کاربر",Visible=false,DisplayIndex=19,Width=100},
                new GridColumnSettingVM { ColumnName="DateFactor",HeaderText="تاریخ",Visible=false,DisplayIndex=20,Width=90},
                new GridColumnSettingVM { ColumnName="CurColFactor",HeaderText="مبلغ فاکتور",Visible=true,DisplayIndex=21,Width=90}
            };
        }
    }
}
