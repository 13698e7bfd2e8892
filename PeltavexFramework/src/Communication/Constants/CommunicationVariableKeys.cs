/*
 * Exposes each catalog variable key as a string constant whose value equals its own name, letting
 * code that fills template values name keys without repeating string literals. The 39 constants
 * cover exactly the keys in the catalog list, one each.
 */
namespace Peltavex.Framework.Communication.Constants
{
    /// <summary>
    /// Values must stay spelled the same as the catalog keys; a constant that drifts still compiles
    /// but no longer names any variable the resolver returns. Being const, each value is copied
    /// into every assembly that uses it, so changing one means rebuilding those callers.
    /// </summary>
    public static class CommunicationVariableKeys
    {
        public const string PersonName = "PersonName";
        public const string PersonCode = "PersonCode";
        public const string Number = "Number";
        public const string Date = "Date";
        public const string Amount = "Amount";
        public const string Description = "Description";
        public const string DocumentLink = "DocumentLink";
        public const string WebsiteLink = "WebsiteLink";
        public const string BusinessName = "BusinessName";
        public const string VerificationCode = "VerificationCode";
        public const string RewardAmount = "RewardAmount";
        public const string WalletBalance = "WalletBalance";
        public const string ClassName = "ClassName";
        public const string TeacherName = "TeacherName";
        public const string TermName = "TermName";
        public const string StartDate = "StartDate";
        public const string EndDate = "EndDate";
        public const string SessionCount = "SessionCount";
        public const string MessageText = "MessageText";
        public const string InvoiceNumber = "InvoiceNumber";
        public const string TotalAmount = "TotalAmount";
        public const string RemainingAmount = "RemainingAmount";
        public const string DeliveryDate = "DeliveryDate";
        public const string ItemCount = "ItemCount";
        public const string Items = "Items";
        public const string ReservationCode = "ReservationCode";
        public const string ReservationDate = "ReservationDate";
        public const string ReservationTime = "ReservationTime";
        public const string Address = "Address";
        public const string ProviderName = "ProviderName";
        public const string ProviderMobile = "ProviderMobile";
        public const string CustomerMobile = "CustomerMobile";
        public const string VisitMessage = "VisitMessage";
        public const string DeliveryName = "DeliveryName";
        public const string CourierName = "CourierName";
        public const string RouteName = "RouteName";
        public const string ReadyDate = "ReadyDate";
        public const string DaysAfterReady = "DaysAfterReady";
        public const string BusinessPhone = "BusinessPhone";
    }
}
