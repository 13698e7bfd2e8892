/*
 * Runs the person business classes and the person lookup against a fresh TestDatabase for each
 * test, saving rows and then reading them back. The checks rely on ids being given out from 1 in
 * the order of the insert saves. Phones, addresses and roles are saved under the id of a person
 * saved first. Roles come from raw SQL, and person-role links are then written through
 * PersonRoleBLL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Peltavex.Business.Lookup;
using Peltavex.Business.Person;
using Peltavex.Framework.Lookup.Core;
using Peltavex.Utility;
using Peltavex.ViewModels.Common.Enums;
using Peltavex.ViewModels.Person;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 28 to 30: persons, their phones, addresses and roles, and the person lookup.
    public class PersonTests
    {
        /// <summary>
        /// Builds the smallest person these tests need, with UserNew set to 1. The first test
        /// writes its persons inline and leaves UserNew unset.
        /// </summary>
        private static PersonInfo Person(string code, string name, string mobile)
        {
            return new PersonInfo { Code = code, Name = name, MainMobile = mobile, DateEshterak = "1405/09/23", UserNew = 1 };
        }

        [Fact]
        public void SavedPersonsAreLoadedSearchedAndNumbered()
        {
            using (var db = new TestDatabase())
            {
                var bll = new PersonBLL();
                // A second argument of true makes Save insert. The two saves become ids 1 and 2,
                // which the GetPerson and Id checks below depend on.
                bll.Save(new PersonInfo { Code = "1041", Name = "مریم احمدی", MainMobile = "09121110000", DateEshterak = "1405/09/23" }, true, db.ConnectionString);
                bll.Save(new PersonInfo { Code = "1042", Name = "رضا کریمی", MainMobile = "09352220000", DateEshterak = "1405/09/23" }, true, db.ConnectionString);

                PersonInfo loaded = bll.GetPerson(2, db.ConnectionString);
                Assert.Equal("رضا کریمی", loaded.Name);
                Assert.Equal("1042", loaded.Code);
                Assert.Equal("09352220000", loaded.MainMobile);

                // The search text is only part of the first person's name and matches just that
                // row. The second argument caps the number of rows returned.
                DataTable byName = bll.LookupPersons("احمد", 10, db.ConnectionString);
                Assert.Equal("مریم احمدی", ((DataRow)Assert.Single(byName.Rows))["Name"]);
                Assert.Equal(1, byName.Rows[0]["Id"]);

                DataTable byMobile = bll.LookupPersons("0935", 10, db.ConnectionString);
                Assert.Equal("رضا کریمی", ((DataRow)Assert.Single(byMobile.Rows))["Name"]);
                // "09" matches both mobiles, so the single row shows that the top count of 1
                // limits the result.
                Assert.Single(bll.LookupPersons("09", 1, db.ConnectionString).Rows);

                // The next code is one past the highest code saved: 1042 gives 1043.
                Assert.Equal("1043", bll.GeneratePersonCode(db.ConnectionString));
            }
        }

        [Fact]
        public void PersonIsUpdatedCheckedForDuplicatesListedByRoleAndRangeAndDeleted()
        {
            using (var db = new TestDatabase())
            {
                var bll = new PersonBLL();
                bll.Save(Person("1041", "مریم احمدی", "09121110000"), true, db.ConnectionString);
                PersonInfo legal = Person("1042", "رضا کریمی", "09352220000");
                legal.PersonType = PersonType.Legal;
                legal.IncreasePercent = 5;
                legal.ShippingAmount = 30000;
                bll.Save(legal, true, db.ConnectionString);
                // The third person has a mobile of only a space. Below, GetPersonsWithMobile
                // leaves this person out.
                bll.Save(Person("1043", "بی‌شماره", " "), true, db.ConnectionString);

                PersonInfo reza = bll.GetPerson(2, db.ConnectionString);
                reza.NationalCode = "0012345678";
                reza.Gender = GenderType.Male;
                reza.Image = new byte[] { 1, 2, 3 };
                // A second argument of false makes Save update. The read-back checks the new
                // fields and also checks that the type, percent and shipping amount set at insert
                // come through unchanged.
                bll.Save(reza, false, db.ConnectionString);
                PersonInfo read = bll.GetPerson(2, db.ConnectionString);
                Assert.Equal(("0012345678", GenderType.Male, 3), (read.NationalCode, read.Gender, read.Image.Length));
                Assert.Equal((PersonType.Legal, 5m, 30000m), (read.PersonType, read.IncreasePercent, read.ShippingAmount));

                // The first argument is the person to exclude. Excluding person 1 finds person 2
                // by its mobile. Excluding person 2 leaves no other owner, so the result is null.
                // The national code check follows the same pattern.
                Assert.Equal(2, bll.GetDuplicateMobile(1, "09352220000", db.ConnectionString).Id);
                Assert.Null(bll.GetDuplicateMobile(2, "09352220000", db.ConnectionString));
                Assert.True(bll.CheckDuplicateNationalCode(1, "0012345678", db.ConnectionString));
                Assert.False(bll.CheckDuplicateNationalCode(2, "0012345678", db.ConnectionString));
                // The padded mobile still finds person 1, so the lookup ignores surrounding
                // spaces.
                Assert.Equal(1, bll.GetPersonByMobile(" 09121110000 ", db.ConnectionString).Id);

                // tbl_Role is filled by raw SQL, so this first role gets id 1, which the role save
                // uses.
                db.Execute("INSERT INTO tbl_Role (RoleKey, RoleName) VALUES ('Teacher', N'مدرس')");
                new PersonRoleBLL().Save(2, new List<int> { 1 }, db.ConnectionString);
                Assert.Equal("رضا کریمی", Assert.Single(bll.GetPersonsByRole("Teacher", db.ConnectionString).Rows.Cast<DataRow>())["NameMoshtarek"]);

                // Code 1043 belongs to the blank-mobile person. It is absent from this list, and
                // the count from 1042 to 1043 is 1. The advertising range likewise gives 1041 to
                // 1042 with two persons.
                Assert.Equal(new[] { "1041", "1042" }, bll.GetPersonsByCodeRange(1041, 1043, db.ConnectionString).Select(p => p.Code));
                Assert.Equal(1, bll.GetPersonCountByCodeRange(1042, 1043, db.ConnectionString));
                // With the bounds reversed, the count returns 0 but the list throws
                // InvalidOperationException.
                Assert.Equal(0, bll.GetPersonCountByCodeRange(1043, 1042, db.ConnectionString));
                Assert.Throws<InvalidOperationException>(() => bll.GetPersonsByCodeRange(1043, 1042, db.ConnectionString));
                var range = bll.GetAdvertisingPersonRange(db.ConnectionString);
                Assert.Equal((1041, 1042, 2), (range.MinCode, range.MaxCode, range.PersonCount));

                // Delete keeps the row and sets IsActive to false. GetPersons then returns two of
                // the three rows saved.
                bll.Delete(1, db.ConnectionString);
                Assert.False(bll.GetPerson(1, db.ConnectionString).IsActive);
                Assert.Equal(new[] { 2 }, bll.GetPersonsWithMobile(db.ConnectionString).Select(p => p.Id));
                Assert.Equal(2, bll.GetPersons(db.ConnectionString).Rows.Count);
            }
        }

        [Fact]
        public void PhonesAddressesAndRolesOfAPersonAreSavedAndReadBack()
        {
            using (var db = new TestDatabase())
            {
                new PersonBLL().Save(Person("1", "مریم", "09121110000"), true, db.ConnectionString);
                var phones = new PersonPhoneBLL();
                // The second phone is also saved as primary, and the read-back shows the first
                // phone no longer primary. A person's newest primary phone replaces the previous
                // one.
                phones.Insert(1, new PersonPhoneInfo { PhoneType = PhoneType.Mobile, Number = "09121110000", IsPrimary = true }, db.ConnectionString);
                phones.Insert(1, new PersonPhoneInfo { PhoneType = PhoneType.Phone, Number = "02155550000", IsPrimary = true, Description = "محل کار" }, db.ConnectionString);
                Assert.Equal(new[] { (PhoneType.Mobile, false), (PhoneType.Phone, true) }, phones.GetPhones(1, db.ConnectionString).Select(p => (p.PhoneType, p.IsPrimary)));

                PersonPhoneInfo work = phones.GetPhones(1, db.ConnectionString)[1];
                work.Number = "02155551111";
                work.IsPrimary = false;
                // Update takes both the phone id and the person id. Delete(1) removes the mobile
                // by its phone id, and the remaining work phone is not promoted back to primary.
                phones.Update(work.Id, 1, work, db.ConnectionString);
                phones.Delete(1, db.ConnectionString);
                Assert.Equal(("02155551111", false), phones.GetPhones(1, db.ConnectionString).Select(p => (p.Number, p.IsPrimary)).Single());

                var addresses = new PersonAddressBLL();
                addresses.Insert(1, new PersonAddressInfo { Address = "تهران، خیابان آزادی", IsPrimary = true }, db.ConnectionString);
                // Addresses follow the same rule: the later primary clears the earlier one.
                // Delete(2) removes the second address by its id.
                addresses.Insert(1, new PersonAddressInfo { Address = "کرج", IsPrimary = true }, db.ConnectionString);
                Assert.Equal(new[] { ("تهران، خیابان آزادی", false), ("کرج", true) }, addresses.GetAddresses(1, db.ConnectionString).Select(a => (a.Address, a.IsPrimary)));
                addresses.Delete(2, db.ConnectionString);
                Assert.Single(addresses.GetAddresses(1, db.ConnectionString));

                // The three roles get ids 1 to 3. The last one is made inactive so that GetAll can
                // be shown to leave it out.
                db.Execute("INSERT INTO tbl_Role (RoleKey, RoleName) VALUES ('Customer', N'مشتری'), ('Teacher', N'مدرس'), ('Old', N'قدیمی')");
                db.Execute("UPDATE tbl_Role SET IsActive = 0 WHERE RoleKey = 'Old'");
                var roles = new PersonRoleBLL();
                // Save replaces the person's whole role set, so the second call leaves only role
                // 2.
                roles.Save(1, new List<int> { 1, 2 }, db.ConnectionString);
                roles.Save(1, new List<int> { 2 }, db.ConnectionString);
                Assert.Equal(new[] { 2 }, roles.GetRolesByPerson(1, db.ConnectionString));
                // Only active roles come back, and not in insert order: the role inserted second
                // is listed first.
                Assert.Equal(new[] { "مدرس", "مشتری" }, new RoleBLL().GetAll(db.ConnectionString).Select(r => r.Name));
            }
        }

        [Fact]
        public void LookupFindsPersonsByNameOrMobileAndById()
        {
            using (var db = new TestDatabase())
            {
                new PersonBLL().Save(Person("1041", "مریم احمدی", "09121110000"), true, db.ConnectionString);
                new PersonBLL().Save(Person("1042", "رضا کریمی", "09352220000"), true, db.ConnectionString);
                // The provider opens its own connections from the connection string passed in.
                var lookup = new PersonLookupProvider(db.ConnectionString);

                // The columns are Code, Name and Mobile, in that order. The same names are the
                // keys of each item's Fields.
                Assert.Equal(new[] { "Code", "Name", "Mobile" }, lookup.GetColumns().Select(c => c.FieldName));
                LookupItem byName = Assert.Single(lookup.Search(new LookupRequest { SearchText = "کریمی", TopCount = 10 }).Items);
                // Id is the person id, Text is the name, and Fields holds the column values.
                Assert.Equal((2, "رضا کریمی", "09352220000"), (byName.Id, byName.Text, byName.Fields["Mobile"]));
                Assert.Equal("مریم احمدی", Assert.Single(lookup.Search(new LookupRequest { SearchText = "0912", TopCount = 10 }).Items).Text);
                Assert.Equal("1042", lookup.GetById(2).Fields["Code"]);
                // An unknown id and a null id both give null rather than throwing.
                Assert.Null(lookup.GetById(9));
                Assert.Null(lookup.GetById(null));

                // The phone types carry ids 1 through 6 in order. Only the title of the last
                // address type is checked.
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, LookupHelper.GetPhoneTypes().Select(x => x.Id));
                Assert.Equal("سایر", LookupHelper.GetAddressTypes().Last().Title);
            }
        }
    }
}
