/*
 * Saves the same setting key twice for one year and software number and checks that the second
 * save updates the stored row instead of adding another. Load returns only rows for the year
 * asked.
 */
using Peltavex.Business.Common.Settings;
using Peltavex.Framework.Settings;
using Xunit;

namespace Peltavex.Tests
{
    // Job 24: settings.
    public class SettingTests
    {
        [Fact]
        public void SettingIsInsertedThenUpdatedPerYearAndSoftware()
        {
            using (var db = new TestDatabase())
            {
                var bll = new SettingBLL();
                // Both saves share the key, year 1405 and software 7, so they address the same
                // row.
                bll.Save(new SettingModel { Key = "Financial.Tax.Percent", Value = "9" }, 1405, 7, "admin", db.ConnectionString);
                bll.Save(new SettingModel { Key = "Financial.Tax.Percent", Value = "10" }, 1405, 7, "admin", db.ConnectionString);

                var stored = Assert.Single(bll.Load(1405, 7, db.ConnectionString));
                Assert.Equal("10", stored.SettingValue);
                // The same software number with another year finds nothing.
                Assert.Empty(bll.Load(1404, 7, db.ConnectionString));
            }
        }
    }
}
