/*
 * Runs the invoice-message flow once against a freshly built database and a local SMS gateway. It
 * creates the schema, starts the gateway on a free loopback port and stores a Kavenegar provider
 * with its endpoint, API key and sender. It then installs the default events, templates and rules,
 * saves a customer and publishes an invoice message. Finally it processes the queue and prints
 * what the gateway accepted and the status of recent queue items. Every step uses the same
 * database through cs, and the gateway's using block keeps it listening until its outbox has been
 * read.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Peltavex.Business.Communication;
using Peltavex.Business.Communication.Installers;
using Peltavex.Business.Communication.Laundry;
using Peltavex.Business.Person;
using Peltavex.Communication;
using Peltavex.DataLayer.Common;
using Peltavex.Stubs.SmsGateway;
using Peltavex.ViewModels.Communication;
using Peltavex.ViewModels.Communication.Laundry;
using Peltavex.ViewModels.Person;

namespace Peltavex.Example
{
    /// <summary>
    /// A laundry sends its invoice message: database, SMS provider, default messages, a customer, the
    /// invoice message, the queue run, and what the SMS gateway stand-in received.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The database: a fresh file made from the schema. App.config names the same file for the
            // Entity Framework context.
            const string databaseFile = "peltavex-example.db";
            string cs = "Data Source=" + databaseFile;
            // File.Delete does nothing when the file is absent, so a first run and a rerun both
            // begin without the old file before the schema script runs.
            File.Delete(databaseFile);
            using (var connection = new SqlConnection(cs))
            using (var command = new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "PeltavexDB.sql")), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }

            // The static DbConfig.ConnectionString is set here, before any business class is
            // created, and the calls below also pass cs explicitly.
            DbConfig.ConnectionString = cs;

            // The SMS gateway stand-in, on a free port of this machine, with a Kavenegar account.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Binding port 0 lets the operating system pick a free port. The listener is stopped
            // at once so that SmsGateway can open that port with its own HttpListener.
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (var gateway = new SmsGateway(port))
            {
                // The key must equal the ApiKey setting saved below, because the gateway finds
                // accounts by key and answers 403 to any other. The gateway counts the credit of
                // 100 in SMS parts.
                gateway.AddKavenegarAccount("example-api-key", 100);

                // The provider with its endpoint, API key and default sender.
                int idProvider = new CommunicationProviderBLL().Save(new CommunicationProviderInfo
                {
                    ProviderKey = "Kavenegar",
                    ProviderTitle = "کاوه نگار",
                    ChannelKey = "SMS",
                    MessagesPerMinute = 60,
                    IsActive = true
                }, true, cs);
                new CommunicationProviderEndpointBLL().Save(new CommunicationProviderEndpointInfo
                {
                    IdCommunicationProvider = idProvider,
                    EndpointTitle = "درگاه محلی",
                    BaseUrl = gateway.BaseUrl + "v1",
                    Priority = 1,
                    IsDefault = true,
                    IsActive = true
                }, true, cs);
                new CommunicationProviderSettingBLL().Save(new CommunicationProviderSettingInfo
                {
                    IdCommunicationProvider = idProvider,
                    SettingKey = "ApiKey",
                    SettingValue = "example-api-key",
                    IsSecret = true
                }, true, cs);
                new CommunicationSenderBLL().Save(new CommunicationSenderInfo
                {
                    IdCommunicationProvider = idProvider,
                    ChannelKey = "SMS",
                    SenderNumber = "10004346",
                    IsDefault = true,
                    IsActive = true
                }, true, cs);

                // The laundry's default events, templates and rules.
                new CommunicationDefaultInstaller().Install(cs, "admin", "KHOSH");

                // A customer and the message of the invoice saved for her.
                var persons = new PersonBLL();
                var person = new PersonInfo
                {
                    Code = persons.GeneratePersonCode(cs),
                    Name = "مریم احمدی",
                    MainMobile = "09121234567",
                    DateEshterak = "1405/09/23"
                };
                persons.Save(person, true, cs);

                var published = new LaundryCommunicationService().PublishInvoiceSaved(new LaundryInvoiceCommunicationInfo
                {
                    InvoiceId = 1,
                    InvoiceNumber = "1001",
                    PersonName = person.Name,
                    PersonCode = person.Code,
                    Mobile = person.MainMobile,
                    RemainingAmount = "250,000",
                    DeliveryDate = "1405/09/30",
                    ItemCount = "2",
                    Items = "کت، شلوار"
                }, cs);
                Console.WriteLine(published.Message + " (" + published.QueuedMessageCount + ")");

                // The queue is processed while the gateway is still inside its using block, so
                // requests made during processing reach a listening HttpListener.
                new CommunicationProcessorBLL().ProcessPending(10, cs);

                // Outbox returns a copy taken under the gateway's lock, so requests the gateway
                // thread is still handling cannot disturb this loop.
                foreach (SentMessage message in gateway.Outbox)
                {
                    Console.WriteLine("Gateway received for " + message.Receptor + " from " + message.Sender + ":");
                    Console.WriteLine(message.Text);
                }

                foreach (CommunicationQueueInfo item in new CommunicationQueueBLL().GetRecentItems(10, cs))
                {
                    // Casting Status to CommunicationQueueStatus prints the enum member's name, or
                    // the bare number when no member has that value.
                    Console.WriteLine("Queue item " + item.IdCommunicationQueue + " (" + item.EventKey + ", " + item.RecipientAddress + "): " +
                                      (CommunicationQueueStatus)item.Status);
                }
            }
        }
    }
}
