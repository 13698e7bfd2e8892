/*
 * Fixed key strings naming reference types: enrollment, laundry factor, and restaurant, car wash,
 * salon and store invoices. Being const, they are compiled into callers.
 */
namespace Peltavex.ViewModels.Financial.Common
{
    public static class ReferenceTypeKeys
    {
        public const string Enrollment = "Enrollment";

        public const string LaundryFactor = "LaundryFactor";
        public const string RestaurantInvoice = "RestaurantInvoice";
        public const string CarWashInvoice = "CarWashInvoice";
        public const string SalonInvoice = "SalonInvoice";
        public const string StoreInvoice = "StoreInvoice";
    }
}
