/*
 * Supplies the default column layout for the grid that GridRegistry registers under
 * GridKeys.Person; GridLayoutManager copies these settings onto matching columns by ColumnName
 * when it first creates a user's layout.
 */
using Peltavex.ViewModels.GridLayout;
using System.Collections.Generic;

namespace Peltavex.Business.GridLayout.DefaultLayouts
{
    public static class FrmAshkhasLayout
    {
        public static List<GridColumnSettingVM> GetDefault()
        {
            // Builds a new list on each call, so callers can change the items without affecting
            // later calls. Display indexes run from 0 to 8 across nine columns, and the
            // IdMoshtarek and IsRaked columns are hidden, locked and marked as system columns.
            return new List<GridColumnSettingVM>
            {
                new GridColumnSettingVM { ColumnName="IdMoshtarek",HeaderText="شناسه",Visible=false,DisplayIndex=0,Width=80, IsLocked=true, IsSystemColumn=true},
                new GridColumnSettingVM { ColumnName="CodeMoshtarek",HeaderText="کد",Visible=true,DisplayIndex=1,Width=70},
                new GridColumnSettingVM { ColumnName="NameMoshtarek",HeaderText="نام شخص",Visible=true,DisplayIndex=2,Width=220},
                new GridColumnSettingVM { ColumnName="Mobile",HeaderText="موبایل",Visible=true,DisplayIndex=3,Width=120},
                new GridColumnSettingVM { ColumnName="Telphone",HeaderText="تلفن",Visible=true,DisplayIndex=4,Width=120},
                new GridColumnSettingVM { ColumnName="CodeMelli",HeaderText="کد ملی",Visible=true,DisplayIndex=5,Width=120},
                new GridColumnSettingVM { ColumnName="DateEshterak",HeaderText="تاریخ عضویت",Visible=true,DisplayIndex=6,Width=100},
                new GridColumnSettingVM { ColumnName="Address",HeaderText="آدرس",Visible=true,DisplayIndex=7,Width=250},
                new GridColumnSettingVM { ColumnName="IsRaked",HeaderText="حذف",Visible=false,DisplayIndex=8, Width=50, IsLocked=true, IsSystemColumn=true},

            };
        }
    }

}
