/*
 * Builds laundry communication events and hands them to CommunicationEngine.Publish, returning the
 * engine's result. Each method creates a runtime from the connection string and fills a request
 * with an event key, a reference type, a reference id and the current time. It then copies its
 * values into the request's Data under fixed key names. PublishInvoiceSaved rejects a null model
 * and PublishDeliveryVerificationCode rejects a blank mobile; every other argument is passed
 * through as given.
 */
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;
using Peltavex.ViewModels.Communication.Laundry;
using System;

namespace Peltavex.Business.Communication.Laundry
{
    public class LaundryCommunicationService
    {
        public CommunicationPublishResult PublishInvoiceSaved(LaundryInvoiceCommunicationInfo invoice, string connectionString)
        {
            if (invoice == null)
            {
                throw new ArgumentNullException("invoice");
            }

            // A new runtime is created on every call from the connection string the caller
            // supplies.
            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Laundry.Invoice.Saved",
                ReferenceTypeKey = "LaundryInvoice",
                ReferenceId = invoice.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            // These values are stored unformatted, including RemainingAmount and DeliveryDate. The
            // restaurant, salon and service invoice events format TotalAmount as text instead.
            request.Data["PersonName"] = invoice.PersonName;
            request.Data["PersonCode"] = invoice.PersonCode;
            request.Data["Mobile"] = invoice.Mobile;
            request.Data["InvoiceNumber"] = invoice.InvoiceNumber;
            request.Data["RemainingAmount"] = invoice.RemainingAmount;
            request.Data["DeliveryDate"] = invoice.DeliveryDate;
            request.Data["ItemCount"] = invoice.ItemCount;
            // Items is stored as the object the model holds, not as a string.
            request.Data["Items"] = invoice.Items;

            return CommunicationEngine.Publish(runtime, request);
        }

        public CommunicationPublishResult PublishOrderReady(
            int invoiceId,
            string invoiceNumber,
            string personName,
            string mobile,
            string connectionString)
        {
            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Laundry.Order.Ready",
                ReferenceTypeKey = "LaundryInvoice",
                ReferenceId = invoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            // This event also puts InvoiceId in Data, alongside ReferenceId, which carries the
            // same value as a string.
            request.Data["InvoiceId"] = invoiceId;
            request.Data["InvoiceNumber"] = invoiceNumber;
            request.Data["PersonName"] = personName;
            request.Data["Mobile"] = mobile;

            return CommunicationEngine.Publish(runtime, request);
        }

        public CommunicationPublishResult PublishDeliveryVerificationCode(
            string mobile,
            string verificationCode,
            string connectionString)
        {
            if (string.IsNullOrWhiteSpace(mobile))
            {
                // A null, empty or whitespace-only mobile throws before any runtime is created.
                throw new ArgumentException("شماره موبایل برای ارسال کد تایید مشخص نشده است.", "mobile");
            }

            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Laundry.Delivery.VerificationCode",
                ReferenceTypeKey = "LaundryDelivery",
                ReferenceId = verificationCode,
                OccurredAt = DateTime.Now
            };

            request.Data["Mobile"] = mobile;
            request.Data["VerificationCode"] = verificationCode;

            return CommunicationEngine.Publish(runtime, request);
        }

        public CommunicationPublishResult PublishUncollectedReminder(
            int invoiceId,
            string invoiceNumber,
            string personName,
            string mobile,
            string readyDate,
            int daysAfterReady,
            string connectionString)
        {
            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Laundry.Order.UncollectedReminder",
                ReferenceTypeKey = "LaundryInvoice",
                ReferenceId = invoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["InvoiceNumber"] = invoiceNumber;
            request.Data["PersonName"] = personName;
            request.Data["Mobile"] = mobile;
            // The caller supplies ReadyDate already formatted as text; the automatic reminder
            // passes "yyyy/MM/dd". DaysAfterReady stays an integer.
            request.Data["ReadyDate"] = readyDate;
            request.Data["DaysAfterReady"] = daysAfterReady;

            return CommunicationEngine.Publish(runtime, request);
        }
    }
}
