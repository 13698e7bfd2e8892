/*
 * Checks that the Entity Framework UnitOfWork and repositories read and write the same tables as
 * the ADO.NET business layer. UseDatabase first points the named EF connection string at the test
 * database. The test then inserts, reads, updates and deletes customers through three separate
 * units of work and reads the survivor back through PersonBLL. Last, it runs the driver repository
 * and the generic repository on one context.
 */
using System.Configuration;
using System.Linq;
using Peltavex.Business.Person;
using Peltavex.DataLayer;
using Peltavex.DataLayer.Context;
using Peltavex.DataLayer.Services;
using Xunit;

namespace Peltavex.Tests
{
    // Job 34: the Entity Framework unit of work and repositories, on the database the ADO.NET code uses.
    public class EntityFrameworkTests
    {
        /// <summary>
        /// Writes the connection string named PeltavexDBEntities into the caller's config file, as a
        /// caller's settings screen would.
        /// </summary>
        private static void UseDatabase(TestDatabase db)
        {
            // The exe configuration is edited and saved on disk. RefreshSection then makes
            // ConfigurationManager reread it, so contexts created afterwards in this process get
            // the new string.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removing the name first lets Add replace an entry already in the file.
            config.ConnectionStrings.ConnectionStrings.Remove("PeltavexDBEntities");
            // The EntityClient string names the model's csdl, ssdl and msl resources and wraps the
            // test's SQL Server connection string in quotes.
            config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(
                "PeltavexDBEntities",
                "metadata=res://*/PeltavexDB.csdl|res://*/PeltavexDB.ssdl|res://*/PeltavexDB.msl;provider=System.Data.SqlClient;" +
                "provider connection string=\"" + db.ConnectionString + "\"",
                "System.Data.EntityClient"));
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        [Fact]
        public void UnitOfWorkAndRepositoriesReadAndWriteTheSharedTables()
        {
            using (var db = new TestDatabase())
            {
                UseDatabase(db);
                var maryam = new tbl_Moshtarek { NameMoshtarek = "مریم احمدی", CodeMoshtarek = 1041, Mobile = "09121110000", IsRaked = false, TakhfifDarsad = 5 };
                var reza = new tbl_Moshtarek { NameMoshtarek = "رضا کریمی", CodeMoshtarek = 1042, Mobile = "09352220000", IsRaked = false };
                using (var work = new UnitOfWork())
                {
                    work.PersonRepository.Insert(maryam);
                    work.PersonRepository.Insert(reza);
                    work.Save();
                }

                // Save assigns the database ids and writes them back to the entities: 1 and 2 on
                // the fresh database.
                Assert.Equal((1, 2), (maryam.IdMoshtarek, reza.IdMoshtarek));
                using (var work = new UnitOfWork())
                {
                    tbl_Moshtarek read = work.PersonRepository.GetById(2);
                    // CodeMoshtarek is a nullable double, hence 1042d.
                    Assert.Equal(("رضا کریمی", 1042d), (read.NameMoshtarek, read.CodeMoshtarek.Value));
                    read.Mobile = "09353330000";
                    work.PersonRepository.Update(read);
                    work.Save();
                }

                using (var work = new UnitOfWork())
                {
                    Assert.Equal(2, work.PersonRepository.GetAll().Count);
                    work.PersonRepository.Delete(work.PersonRepository.GetById(1));
                    work.Save();
                    // After id 1 is deleted, the single remaining row carries the mobile set by
                    // the previous unit of work.
                    Assert.Equal("09353330000", work.PersonRepository.GetAll().Single().Mobile);
                }

                // The ADO.NET PersonBLL sees the same row and reports the numeric code as the
                // string "1042".
                Assert.Equal(("رضا کریمی", "1042"), (new PersonBLL().GetPerson(2, db.ConnectionString).Name, new PersonBLL().GetPerson(2, db.ConnectionString).Code));

                using (var context = new PeltavexDBEntities())
                {
                    var drivers = new PersonRepository(context);
                    // The driver repository only changes the context, so SaveChanges is called
                    // after each change to write it.
                    Assert.True(drivers.InsertPerson(new tbl_Driver { NameDriver = "حسین", CodeDriver = 7, chkRaked = false }));
                    context.SaveChanges();
                    tbl_Driver driver = drivers.GetPersonById(1);
                    Assert.Equal(("حسین", 7), (driver.NameDriver, driver.CodeDriver.Value));
                    Assert.True(drivers.DeletePerson(1));
                    context.SaveChanges();
                    Assert.Empty(drivers.GetAllPerons());
                    // Deleting an id that does not exist returns false rather than throwing.
                    Assert.False(drivers.DeletePerson(99));

                    var customers = new GenericRepository<tbl_Moshtarek>(context);
                    // Get filters by a predicate. One predicate matches the surviving customer,
                    // and a code above 2000 matches none.
                    Assert.Equal("رضا کریمی", customers.Get(x => x.NameMoshtarek.Contains("کریمی")).Single().NameMoshtarek);
                    Assert.Empty(customers.Get(x => x.CodeMoshtarek > 2000));
                }
            }
        }
    }
}
