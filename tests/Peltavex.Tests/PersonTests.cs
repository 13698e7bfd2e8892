using System.Data;
using Peltavex.Business.Person;
using Peltavex.ViewModels.Person;
using Xunit;

namespace Peltavex.Tests
{
    // Job 28: persons.
    public class PersonTests
    {
        [Fact]
        public void SavedPersonsAreLoadedSearchedAndNumbered()
        {
            using (var db = new TestDatabase())
            {
                var bll = new PersonBLL();
                bll.Save(new PersonInfo { Code = "1041", Name = "مریم احمدی", MainMobile = "09121110000", DateEshterak = "1405/09/23" }, true, db.ConnectionString);
                bll.Save(new PersonInfo { Code = "1042", Name = "رضا کریمی", MainMobile = "09352220000", DateEshterak = "1405/09/23" }, true, db.ConnectionString);

                PersonInfo loaded = bll.GetPerson(2, db.ConnectionString);
                Assert.Equal("رضا کریمی", loaded.Name);
                Assert.Equal("1042", loaded.Code);
                Assert.Equal("09352220000", loaded.MainMobile);

                DataTable byName = bll.LookupPersons("احمد", 10, db.ConnectionString);
                Assert.Equal("مریم احمدی", ((DataRow)Assert.Single(byName.Rows))["Name"]);
                Assert.Equal(1, byName.Rows[0]["Id"]);

                DataTable byMobile = bll.LookupPersons("0935", 10, db.ConnectionString);
                Assert.Equal("رضا کریمی", ((DataRow)Assert.Single(byMobile.Rows))["Name"]);
                Assert.Single(bll.LookupPersons("09", 1, db.ConnectionString).Rows);

                Assert.Equal("1043", bll.GeneratePersonCode(db.ConnectionString));
            }
        }
    }
}
