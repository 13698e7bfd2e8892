/*
 * Holds the fixed master list of message-template variables, each with a key, a display title, a
 * category label, a sample value and a description. The resolver filters this list when an event
 * needs its variables, and the key constants class mirrors its keys one for one. Nothing here is
 * cached: every call builds the whole list again from the literal below, so the list is the only
 * source of truth for which variables exist and what they look like.
 */
using Peltavex.Framework.Communication.Models;
using System.Collections.Generic;

namespace Peltavex.Framework.Communication.Catalog
{
    /// <summary>
    /// Static and stateless, with no registration step: adding a variable means adding an entry to
    /// the initializer in GetAll, a matching constant in the key constants class, and its key in
    /// each resolver case for events that should offer it.
    /// </summary>
    public static class CommunicationVariableCatalog
    {
        /// <summary>
        /// Returns a new list of 39 new entries on each call, so a caller may sort, filter or
        /// change items without affecting any other caller, at the cost of allocating everything
        /// every time. The order is the initializer order, and the resolver's filtering keeps it,
        /// so variables reach callers in this order rather than in the order an event asks for
        /// them.
        /// </summary>
        public static List<CommunicationVariableDefinition> GetAll()
        {
            return new List<CommunicationVariableDefinition>
            {
                new CommunicationVariableDefinition { Key = "PersonName", Title = "نام شخص", Category = "عمومی", SampleValue = "علی رضایی", Description = "نام شخص دریافت کننده پیام" },
                new CommunicationVariableDefinition { Key = "PersonCode", Title = "کد شخص", Category = "عمومی", SampleValue = "1258", Description = "کد شخص در نرم افزار" },
                new CommunicationVariableDefinition { Key = "Number", Title = "شماره سند", Category = "عمومی", SampleValue = "15487", Description = "شماره سند مربوط به رویداد" },
                new CommunicationVariableDefinition { Key = "Date", Title = "تاریخ سند", Category = "عمومی", SampleValue = "1405/05/10", Description = "تاریخ مربوط به رویداد" },
                new CommunicationVariableDefinition { Key = "Amount", Title = "مبلغ", Category = "عمومی", SampleValue = "1,250,000", Description = "مبلغ مربوط به رویداد" },
                new CommunicationVariableDefinition { Key = "Description", Title = "توضیحات", Category = "عمومی", SampleValue = "توضیحات", Description = "توضیحات مربوط به رویداد" },
                new CommunicationVariableDefinition { Key = "BusinessName", Title = "نام مجموعه", Category = "عمومی", SampleValue = "فروشگاه نمونه", Description = "نام مجموعه یا شرکت" },
                new CommunicationVariableDefinition { Key = "VerificationCode", Title = "کد تایید", Category = "عمومی", SampleValue = "458921", Description = "کد تایید یا اعتبارسنجی" },
                new CommunicationVariableDefinition { Key = "RewardAmount", Title = "مبلغ جایزه", Category = "عمومی", SampleValue = "150,000", Description = "مبلغ جایزه مشتری" },
                new CommunicationVariableDefinition { Key = "WalletBalance", Title = "موجودی کیف پول", Category = "عمومی", SampleValue = "850,000", Description = "موجودی فعلی کیف پول" },
                new CommunicationVariableDefinition { Key = "DocumentLink", Title = "لینک سند", Category = "عمومی", SampleValue = "https://...", Description = "لینک مشاهده اطلاعات" },
                new CommunicationVariableDefinition { Key = "WebsiteLink", Title = "لینک خدمات", Category = "عمومی", SampleValue = "https://...", Description = "لینک سایت یا خدمات" },
                new CommunicationVariableDefinition { Key = "ClassName", Title = "نام کلاس", Category = "آموزشگاه", SampleValue = "آموزش C#", Description = "نام کلاس ثبت نام شده" },
                new CommunicationVariableDefinition { Key = "TeacherName", Title = "نام مدرس", Category = "آموزشگاه", SampleValue = "مهندس رضایی", Description = "مدرس کلاس" },
                new CommunicationVariableDefinition { Key = "TermName", Title = "نام ترم", Category = "آموزشگاه", SampleValue = "تابستان 1405", Description = "نام ترم آموزشی" },
                new CommunicationVariableDefinition { Key = "StartDate", Title = "تاریخ شروع", Category = "آموزشگاه", SampleValue = "1405/06/01", Description = "تاریخ شروع کلاس" },
                new CommunicationVariableDefinition { Key = "EndDate", Title = "تاریخ پایان", Category = "آموزشگاه", SampleValue = "1405/08/30", Description = "تاریخ پایان کلاس" },
                new CommunicationVariableDefinition { Key = "SessionCount", Title = "تعداد جلسات", Category = "آموزشگاه", SampleValue = "20", Description = "تعداد جلسات کلاس" },
                new CommunicationVariableDefinition { Key = "MessageText", Title = "متن پیام", Category = "عمومی", SampleValue = "متن پیام مورد نظر", Description = "متن آزاد واردشده توسط کاربر برای ارسال پیام" },
                new CommunicationVariableDefinition { Key = "InvoiceNumber", Title = "شماره فاکتور", Category = "قالیشویی", SampleValue = "1258", Description = "شماره فاکتور قالیشویی" },
                new CommunicationVariableDefinition { Key = "TotalAmount", Title = "مبلغ فاکتور", Category = "قالیشویی", SampleValue = "2,500,000", Description = "مبلغ کل فاکتور" },
                new CommunicationVariableDefinition { Key = "RemainingAmount", Title = "مبلغ مانده", Category = "قالیشویی", SampleValue = "850,000", Description = "مانده قابل پرداخت فاکتور" },
                new CommunicationVariableDefinition { Key = "DeliveryDate", Title = "تاریخ تحویل", Category = "قالیشویی", SampleValue = "1405/06/15", Description = "تاریخ تحویل فاکتور" },
                new CommunicationVariableDefinition { Key = "ItemCount", Title = "تعداد اقلام", Category = "قالیشویی", SampleValue = "3", Description = "تعداد اقلام یا خدمات فاکتور" },
                new CommunicationVariableDefinition { Key = "Items", Title = "شرح اقلام", Category = "قالیشویی", SampleValue = "فرش 12 متری، موکت", Description = "شرح اقلام یا خدمات فاکتور" },
                new CommunicationVariableDefinition { Key = "ReservationCode", Title = "کد رزرو", Category = "قالیشویی", SampleValue = "R-1258", Description = "کد رزرو یا درخواست برداشت" },
                new CommunicationVariableDefinition { Key = "ReservationDate", Title = "تاریخ رزرو", Category = "قالیشویی", SampleValue = "1405/06/15", Description = "تاریخ مراجعه یا برداشت" },
                new CommunicationVariableDefinition { Key = "ReservationTime", Title = "ساعت رزرو", Category = "قالیشویی", SampleValue = "16:30", Description = "ساعت مراجعه یا برداشت" },
                new CommunicationVariableDefinition { Key = "Address", Title = "آدرس", Category = "قالیشویی", SampleValue = "تهران، خیابان...", Description = "آدرس مراجعه یا برداشت" },
                new CommunicationVariableDefinition { Key = "ProviderName", Title = "نام خدمات\u200Cدهنده", Category = "قالیشویی", SampleValue = "آقای رضایی", Description = "نام راننده یا خدمات\u200Cدهنده" },
                new CommunicationVariableDefinition { Key = "ProviderMobile", Title = "موبایل خدمات\u200Cدهنده", Category = "قالیشویی", SampleValue = "09121234567", Description = "شماره همراه راننده یا خدمات\u200Cدهنده" },
                new CommunicationVariableDefinition { Key = "CustomerMobile", Title = "موبایل مشتری", Category = "قالیشویی", SampleValue = "09123456789", Description = "شماره همراه مشتری" },
                new CommunicationVariableDefinition { Key = "VisitMessage", Title = "وضعیت مراجعه و جایزه", Category = "کارواش", SampleValue = "تعداد مراجعه شما 4 از 5 بار برای دریافت جایزه می باشد", Description = "متن وضعیت تعداد مراجعه یا جایزه مشتری" },
                new CommunicationVariableDefinition { Key = "DeliveryName", Title = "نام پیک", Category = "رستوران", SampleValue = "آقای رضایی", Description = "نام پیک یا تحویل\u200Cدهنده سفارش" },
                new CommunicationVariableDefinition { Key = "CourierName", Title = "نام پیک", Category = "پیک موتوری", SampleValue = "آقای رضایی", Description = "نام پیک انجام\u200Cدهنده سرویس" },
                new CommunicationVariableDefinition { Key = "RouteName", Title = "نام مسیر", Category = "پیک موتوری", SampleValue = "مسیر ونک - تجریش", Description = "نام مسیر سرویس پیک" },
                new CommunicationVariableDefinition { Key = "ReadyDate", Title = "تاریخ آماده شدن", Category = "خشکشویی", SampleValue = "1405/06/10", Description = "تاریخ آماده شدن سفارش خشکشویی" },
                new CommunicationVariableDefinition { Key = "DaysAfterReady", Title = "روزهای گذشته از آماده شدن", Category = "خشکشویی", SampleValue = "3", Description = "تعداد روزهای گذشته از آماده شدن سفارش" },
                new CommunicationVariableDefinition { Key = "BusinessPhone", Title = "تلفن مجموعه", Category = "عمومی", SampleValue = "02112345678", Description = "شماره تماس مجموعه" }
            };
        }
    }
}
