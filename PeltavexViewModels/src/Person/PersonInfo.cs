/*
 * Holds everything edited for one person: identity, contact, accounting, category, customer flags,
 * notes, image, audit fields and four detail lists. The constructor creates the phone, address,
 * role and salesman lists as empty, so code can add to them at once. Dates such as BirthDate,
 * DateEshterak, DateNew and DateEdit are plain strings, so this type does not check their format.
 */
using Peltavex.ViewModels.Common.Enums;
using System.Collections.Generic;

namespace Peltavex.ViewModels.Person
{
    public class PersonInfo
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public PersonType PersonType { get; set; } // نقش

        /// <summary>
        /// A person counts as new only while Id is 0. Any other value, even a negative one, is
        /// treated as already stored.
        /// </summary>
        public bool IsNew
        {
            get { return Id == 0; }
        }

        /// <summary>
        /// New persons start active unless a caller clears the flag.
        /// </summary>
        public bool IsActive { get; set; } = true;

        // ---------------- مشخصات هویتی ----------------

        public string Name { get; set; }

        public GenderType Gender { get; set; }

        public string BirthDate { get; set; }

        public string DateEshterak { get; set; }



        /// <summary>
        /// NationalCode, NationalId, EconomicCode and CardNumber are free strings with no format or
        /// length checks here.
        /// </summary>
        public string NationalCode { get; set; }

        public string NationalId { get; set; }

        public string EconomicCode { get; set; }

        public string CardNumber { get; set; }

        // ---------------- تماس ----------------

        public string MainMobile { get; set; }

        public string MainPhone { get; set; }

        public string MainAddress { get; set; }

        public string Email { get; set; }

        public string Website { get; set; }

        public string Province { get; set; }

        public string County { get; set; }

        public string City { get; set; }

        public string Region { get; set; }

        public string Area { get; set; }

        public string PostalCode { get; set; }

        // ---------------- مالی ----------------

        public string AccountingCode { get; set; }          // کدینگ حسابداری

        public string AccountingDescription { get; set; }   // توضیحات حسابداری

        // ---------------- دسته بندی ----------------

        public int? Category1Id { get; set; }

        public int? Category2Id { get; set; }

        /// <summary>
        /// The discount and increase percentages are decimals with no range limit set here.
        /// </summary>
        public decimal DiscountPercent { get; set; }

        public decimal IncreasePercent { get; set; }

        /// <summary>
        /// The four customer flags are independent, so any mix of them, including good and bad
        /// together, can be stored.
        /// </summary>
        public bool IsGoodCustomer { get; set; }

        public bool IsBadCustomer { get; set; }

        public bool IsSpecialCustomer { get; set; }

        public bool IsCheapCustomer { get; set; }

        // ---------------- توضیحات ----------------

        public string Description { get; set; }

        public string InternalNote { get; set; }

        public decimal ShippingAmount { get; set; }

        // ---------------- تصویر ----------------

        public byte[] Image { get; set; }

        // ---------------- Audit ----------------

        public int? UserNew { get; set; }

        public string DateNew { get; set; }

        public int? UserEdit { get; set; }

        public string DateEdit { get; set; }

        // ---------------- جزئیات ----------------

        public List<PersonPhoneInfo> Phones { get; set; }
        public List<PersonAddressInfo> Addresses { get; set; }

        public List<PersonRoleInfo> Roles { get; set; }

        public List<PersonSalesmanInfo> Salesmen { get; set; }

        public PersonInfo()
        {
            Phones = new List<PersonPhoneInfo>();
            Addresses = new List<PersonAddressInfo>();
            Roles = new List<PersonRoleInfo>();
            Salesmen = new List<PersonSalesmanInfo>();
        }
    }
}
