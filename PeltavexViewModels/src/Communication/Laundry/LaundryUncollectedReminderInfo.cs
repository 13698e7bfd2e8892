/*
 * Holds an invoice and the customer's mobile for an uncollected-item reminder. ReadyDateTime is a
 * real DateTime.
 */
using System;

namespace Peltavex.ViewModels.Communication.Laundry
{
    public class LaundryUncollectedReminderInfo
    {
        public int InvoiceId { get; set; }

        public string InvoiceNumber { get; set; }

        public string PersonName { get; set; }

        public string Mobile { get; set; }

        public DateTime ReadyDateTime { get; set; }
    }
}
