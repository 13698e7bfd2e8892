/*
 * Gives the variables that a template for a given event may use: the event key is mapped to a
 * hard-coded list of variable keys, and those keys pick entries out of the full catalog. Unknown,
 * null or blank event keys yield an empty list, never null.
 */
using Peltavex.Framework.Communication.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peltavex.Framework.Communication.Catalog
{
    public static class CommunicationVariableResolver
    {
        /// <summary>
        /// The result follows catalog order, not the order in which the switch adds keys. For
        /// example, Carpet.Pickup.Assigned adds ProviderName first, yet PersonName comes out first
        /// because it precedes ProviderName in the catalog. Each call returns fresh definition
        /// objects from a newly built catalog list.
        /// </summary>
        public static List<CommunicationVariableDefinition> GetByEvent(string eventKey)
        {
            List<string> allowedKeys = GetAllowedKeys(eventKey);
            // Skips building the catalog for an unknown event; the filter below would also give an
            // empty list, so this is only a shortcut.
            if (allowedKeys.Count == 0)
                return new List<CommunicationVariableDefinition>();

            // Keys are compared with OrdinalIgnoreCase, so a key added as personname would still
            // match PersonName; a key with no catalog entry is dropped without any error.
            return CommunicationVariableCatalog.GetAll()
                .Where(x => allowedKeys.Contains(x.Key, StringComparer.OrdinalIgnoreCase))
                .ToList();
        }

        /// <summary>
        /// Returns a non-null list that is empty when no case matches; a key added twice would be
        /// harmless, since the filter walks the catalog and not this list.
        /// </summary>
        private static List<string> GetAllowedKeys(string eventKey)
        {
            List<string> keys = new List<string>();

            // A null key becomes empty and surrounding spaces are trimmed, but the switch compares
            // strings exactly, so case matters here: " Laundry.Order.Ready " matches and yields
            // PersonName and InvoiceNumber, while "laundry.order.ready" falls through to an empty
            // list.
            switch ((eventKey ?? string.Empty).Trim())
            {
                case "Person.Created":
                    keys.Add("PersonName");
                    keys.Add("PersonCode");
                    break;
                case "CustomerClub.BonusCreated":
                    keys.Add("PersonName");
                    keys.Add("RewardAmount");
                    keys.Add("WalletBalance");
                    break;
                case "General.ManualAdvertising":
                    keys.Add("MessageText");
                    break;
                case "Carpet.Invoice.Saved":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("TotalAmount"); keys.Add("RemainingAmount"); keys.Add("DeliveryDate"); keys.Add("ItemCount"); keys.Add("Items");
                    break;
                case "Carpet.Reservation.Created":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("ReservationCode"); keys.Add("Address"); keys.Add("ReservationDate"); keys.Add("ReservationTime"); keys.Add("Description");
                    break;
                case "Carpet.Pickup.Assigned":
                    keys.Add("ProviderName"); keys.Add("ProviderMobile"); keys.Add("ReservationCode"); keys.Add("PersonName"); keys.Add("CustomerMobile"); keys.Add("Address"); keys.Add("ReservationDate"); keys.Add("ReservationTime"); keys.Add("Description");
                    break;
                case "Laundry.Invoice.Saved":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("RemainingAmount"); keys.Add("DeliveryDate"); keys.Add("ItemCount"); keys.Add("Items");
                    break;
                case "Laundry.Order.Ready":
                    keys.Add("PersonName"); keys.Add("InvoiceNumber");
                    break;
                case "Laundry.Delivery.VerificationCode":
                    keys.Add("VerificationCode");
                    break;
                case "CarWash.Invoice.Saved":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("TotalAmount"); keys.Add("Items"); keys.Add("VisitMessage");
                    break;
                case "Salon.Invoice.Saved":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("TotalAmount");
                    break;
                case "Restaurant.Invoice.Saved":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("TotalAmount"); keys.Add("Items");
                    break;
                case "Restaurant.Delivery.Assigned":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("DeliveryName"); keys.Add("TotalAmount");
                    break;
                case "Courier.Invoice.Saved":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("TotalAmount"); keys.Add("CourierName"); keys.Add("RouteName");
                    break;
                case "Service.Invoice.Saved":
                    keys.Add("PersonName"); keys.Add("PersonCode"); keys.Add("InvoiceNumber"); keys.Add("TotalAmount");
                    break;
                case "Laundry.Order.UncollectedReminder":
                    keys.Add("PersonName"); keys.Add("InvoiceNumber"); keys.Add("ReadyDate"); keys.Add("DaysAfterReady");
                    break;
            }

            return keys;
        }
    }
}
