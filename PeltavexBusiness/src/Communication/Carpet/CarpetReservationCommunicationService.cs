/*
 * Publishes two carpet reservation events, reservation created and pickup assigned. Both use the
 * reference type CarpetReservation with the reservation id as the reference. Each method rejects a
 * null reservation, builds a runtime from the connection string, fills Data and returns the result
 * of CommunicationEngine.Publish. They differ in whose number sits under the Mobile key: the
 * customer's for a new reservation, the provider's for a pickup.
 */
using System;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication.Carpet;

namespace Peltavex.Business.Communication.Carpet
{
    public class CarpetReservationCommunicationService
    {
        public CommunicationPublishResult PublishReservationCreated(
            CarpetReservationCommunicationInfo reservation,
            string connectionString)
        {
            if (reservation == null)
            {
                throw new ArgumentNullException("reservation");
            }

            var runtime = CommunicationRuntimeFactory.Create(connectionString);

            var request = new CommunicationPublishRequest
            {
                EventKey = "Carpet.Reservation.Created",
                ReferenceTypeKey = "CarpetReservation",
                ReferenceId = reservation.ReservationId.ToString(),
                OccurredAt = DateTime.Now
            };

            // Here Mobile holds the customer's number; the pickup event puts the provider's number
            // under this same key.
            request.Data["Mobile"] = reservation.CustomerMobile;
            request.Data["PersonName"] = reservation.PersonName;
            request.Data["PersonCode"] = reservation.PersonCode;
            request.Data["ReservationCode"] = reservation.ReservationCode;
            request.Data["Address"] = reservation.Address;
            // The date and time go into Data unformatted, unlike the N0 amounts in the invoice
            // publishers.
            request.Data["ReservationDate"] = reservation.ReservationDate;
            request.Data["ReservationTime"] = reservation.ReservationTime;
            request.Data["Description"] = reservation.Description;

            return Peltavex.Framework.Communication.Engine.CommunicationEngine.Publish(
                runtime,
                request);
        }

        public CommunicationPublishResult PublishPickupAssigned(
            CarpetReservationCommunicationInfo reservation,
            string connectionString)
        {
            if (reservation == null)
            {
                throw new ArgumentNullException("reservation");
            }

            var runtime = CommunicationRuntimeFactory.Create(connectionString);

            // The reference type and id match those of the created event, so both messages point
            // to one reservation under different event keys.
            var request = new CommunicationPublishRequest
            {
                EventKey = "Carpet.Pickup.Assigned",
                ReferenceTypeKey = "CarpetReservation",
                ReferenceId = reservation.ReservationId.ToString(),
                OccurredAt = DateTime.Now
            };

            // مخاطب پیام، راننده است
            request.Data["Mobile"] = reservation.ProviderMobile;

            // داده‌های راننده
            request.Data["ProviderName"] = reservation.ProviderName;
            // ProviderMobile repeats the Mobile value under its own key. CustomerMobile below
            // keeps the customer's number available, because Mobile now holds the provider's.
            request.Data["ProviderMobile"] = reservation.ProviderMobile;

            // اطلاعات رزرو
            request.Data["ReservationCode"] = reservation.ReservationCode;
            request.Data["PersonName"] = reservation.PersonName;
            request.Data["CustomerMobile"] = reservation.CustomerMobile;
            request.Data["Address"] = reservation.Address;
            request.Data["ReservationDate"] = reservation.ReservationDate;
            request.Data["ReservationTime"] = reservation.ReservationTime;
            request.Data["Description"] = reservation.Description;

            return Peltavex.Framework.Communication.Engine.CommunicationEngine.Publish(
                runtime,
                request);
        }
    }
}
