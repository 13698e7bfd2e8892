/*
 * Checks grid layouts saved per user, font and menu-category rows read through repositories,
 * colour helpers, and the static startup contexts. GridLayoutManager gets its database from the
 * static DbConfig.ConnectionString rather than an argument. LicenseContext and BusinessContext
 * hold static state that lasts across tests in the same process.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using Peltavex.Business.GridLayout;
using Peltavex.Business.GridLayout.DefaultLayouts;
using Peltavex.DataLayer.Common;
using Peltavex.DataLayer.Restaurant.Menu;
using Peltavex.Utility.Business;
using Peltavex.Utility.Common;
using Peltavex.Utility.Helpers;
using Peltavex.Utility.Models;
using Peltavex.Utility.UI;
using Peltavex.ViewModels.GridLayout;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 31 to 33: grid layouts, fonts, colours, menu categories, startup context.
    public class UtilityTests
    {
        /// <summary>
        /// The header equals the column name and the width is 50, so any other header or width seen
        /// later comes from the grid's registered default.
        /// </summary>
        private static List<GridColumnSettingVM> Columns(params string[] names)
        {
            return names.Select(n => new GridColumnSettingVM { ColumnName = n, HeaderText = n, Width = 50 }).ToList();
        }

        [Fact]
        public void PersonGridLayoutStartsFromTheDefaultIsSavedAndReset()
        {
            using (var db = new TestDatabase())
            {
                // GridLayoutManager reads this static connection string, so it must be set before
                // the manager is used.
                DbConfig.ConnectionString = db.ConnectionString;
                var manager = new GridLayoutManager();

                // For user 7, the column that is not in the default is placed first and hidden.
                // The known columns are shown, and the name column takes the default header and a
                // width of 220 in place of the width of 50 passed in.
                manager.InitializeLayout(7, GridKeys.Person, Columns("NameMoshtarek", "Mobile", "Extra"));
                List<GridColumnSettingVM> layout = manager.GetLayout(7, GridKeys.Person);
                Assert.Equal(new[] { ("Extra", false), ("NameMoshtarek", true), ("Mobile", true) }, layout.Select(c => (c.ColumnName, c.Visible)));
                Assert.Equal(("نام شخص", 220), (layout[1].HeaderText, layout[1].Width));

                layout[2].Visible = false;
                layout[2].Width = 90;
                // The hidden Mobile column with width 90 survives a later InitializeLayout. The
                // newly added Address column gets its default header and DisplayIndex 4.
                manager.SaveLayout(7, GridKeys.Person, layout);
                manager.InitializeLayout(7, GridKeys.Person, Columns("NameMoshtarek", "Mobile", "Extra", "Address"));
                layout = manager.GetLayout(7, GridKeys.Person);
                Assert.Equal((false, 90), (layout.Single(c => c.ColumnName == "Mobile").Visible, layout.Single(c => c.ColumnName == "Mobile").Width));
                Assert.Equal(("آدرس", 4), (layout.Last().HeaderText, layout.Last().DisplayIndex));
                // Layouts are kept per user, so user 8 has none.
                Assert.Empty(manager.GetLayout(8, GridKeys.Person));

                // ResetToDefault replaces the saved layout with the given default columns in their
                // order. In that default, IdMoshtarek is a system column and NameMoshtarek is not.
                manager.ResetToDefault(7, GridKeys.Person, FrmAshkhasLayout.GetDefault());
                layout = manager.GetLayout(7, GridKeys.Person);
                Assert.Equal(FrmAshkhasLayout.GetDefault().Select(c => c.ColumnName), layout.Select(c => c.ColumnName));
                Assert.Equal((true, false), (layout.Single(c => c.ColumnName == "IdMoshtarek").IsSystemColumn, layout.Single(c => c.ColumnName == "NameMoshtarek").IsSystemColumn));
                Assert.True(GridRegistry.Exists(GridKeys.ResSefaresh));
                // An unregistered grid key throws a plain Exception whose message includes the
                // key.
                var unknown = Assert.Throws<Exception>(() => manager.InitializeLayout(7, "Unknown.Grid", Columns("A")));
                Assert.Equal("Grid 'Unknown.Grid' ثبت نشده است.", unknown.Message);
            }
        }

        [Fact]
        public void FontsColoursAndMenuCategoriesComeFromTheirTables()
        {
            using (var db = new TestDatabase())
            {
                // The font row is keyed by software 1, form 2 and section 3, so asking for section
                // 4 returns null.
                db.Execute("INSERT INTO ComTableFont (NumberSoft, NumberForm, NumberSection, NameFont, SizeFont, TypeFont, ColorFont) VALUES (1, 2, 3, 'DejaVu Sans', 12.5, 'BoldItalic', '#FF0000')");
                db.Execute("INSERT INTO Res_tblTypeMenu (Olaviyat, TypeMenu, chkInStand, chkRaked) VALUES (2, N'نوشیدنی', 1, 0), (1, N'پیتزا', 0, 0), (3, N'حذف‌شده', 0, 1)");

                using (var connection = new SqlConnection(db.ConnectionString))
                {
                    FontSetting setting = new FontRepository(connection).GetFont(1, 2, 3);
                    Assert.Null(new FontRepository(connection).GetFont(1, 2, 4));
                    using (Font font = FontHelper.BuildFont(setting.NameFont, setting.SizeFont, setting.TypeFont))
                    {
                        // The size 12.5 is kept, and "BoldItalic" sets both style flags.
                        Assert.Equal((12.5f, FontStyle.Bold | FontStyle.Italic), (font.Size, font.Style));
                    }

                    Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), FontHelper.GetColor(setting.ColorFont).ToArgb());
                    // A colour string that cannot be parsed falls back to black instead of
                    // throwing.
                    Assert.Equal(Color.Black, FontHelper.GetColor("not a colour"));

                    var categories = new MenuCategoryRepository(connection).GetCategories();
                    // Categories come back ordered by Olaviyat, and the row with chkRaked set to 1
                    // is left out.
                    Assert.Equal(new[] { ("پیتزا", false), ("نوشیدنی", true) }, categories.Select(c => (c.TypeMenu, c.chkInStand)));
                }

                // Index 7 gives the same colour as index 1, so the palette repeats, while indexes
                // 0 and 1 differ.
                Assert.Equal(CategoryColorHelper.GetColorByIndex(1), CategoryColorHelper.GetColorByIndex(7));
                Assert.NotEqual(CategoryColorHelper.GetColorByIndex(0), CategoryColorHelper.GetColorByIndex(1));
            }
        }

        [Fact]
        public void StartupContextKeepsTheFirstLicenceAndTheBusinessKind()
        {
            // The call with "None" and empty values does not count. The Laundry call is kept, and
            // the later call is ignored.
            LicenseContext.Initialize("None", 0, "", "", "", "", "", "");
            LicenseContext.Initialize("Laundry", 12, "L-1", "1", "0", "1", "0", "1");
            LicenseContext.Initialize("Other", 99, "L-2", "0", "0", "0", "0", "0");

            Assert.Equal(("Laundry", 12, "L-1", "1"), (LicenseContext.SoftwareName, LicenseContext.SoftwareCode, LicenseContext.SoftLicens, LicenseContext.StrClub));

            // After a licence named Laundry, BusinessContext.Initialize still sets CurrentBusiness
            // to Restaurant.
            BusinessContext.Initialize();
            Assert.Equal(BusinessType.Restaurant, BusinessContext.CurrentBusiness);
        }
    }
}
