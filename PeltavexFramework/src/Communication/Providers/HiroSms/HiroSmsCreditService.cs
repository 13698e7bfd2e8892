/*
 * Queries the SMS account balance over SOAP. It builds a GetCredit envelope from the escaped
 * credentials and posts it with a blocking WebClient call moved onto the thread pool. It then
 * reads the first numeric return element from the reply. Blank credentials, or a reply with no
 * such element, give null instead of an error.
 */
using System;
using System.Globalization;
using System.Net;
using System.Security;
using System.Threading.Tasks;
using System.Xml.Linq;


namespace Peltavex.Framework.Communication.Providers.HiroSms
{
    public class HiroSmsCreditService
    {
        private const string CreditUrl = "https://87.248.137.75/webservice/send.php";

        /// <summary>
        /// A blank user name or password returns null with no network call. A non-blank creditUrl
        /// is trimmed and replaces the built-in endpoint.
        /// </summary>
        public async Task<decimal?> GetCreditAsync(string userName, string password, string creditUrl = null)
        {
            if (string.IsNullOrWhiteSpace(userName))
                return null;

            if (string.IsNullOrWhiteSpace(password))
                return null;

            var requestXml = BuildRequestXml(userName, password);

            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                client.Headers.Add("SOAPAction", "\"GetCredit\"");

                // UploadString blocks, so Task.Run keeps the caller's thread free. Network and
                // HTTP errors are not caught here and surface from the await.
                var responseText = await Task.Run(() =>
                {
                    return client.UploadString(string.IsNullOrWhiteSpace(creditUrl) ? CreditUrl : creditUrl.Trim(), "POST", requestXml);
                });

                return ParseCredit(responseText);
            }
        }

        private string BuildRequestXml(string userName, string password)
        {
            // Credentials are trimmed and XML-escaped, so characters such as < or & cannot break
            // the envelope; a&b is sent as a&amp;b.
            var safeUserName = SecurityElement.Escape(userName.Trim());
            var safePassword = SecurityElement.Escape(password.Trim());

            return
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<SOAP-ENV:Envelope " +
                "xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:GetCredit xmlns:ns1=\"Send_API\">" +
                "<Username xsi:type=\"xsd:string\">" + safeUserName + "</Username>" +
                "<Password xsi:type=\"xsd:string\">" + safePassword + "</Password>" +
                "</ns1:GetCredit>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
        }

        private decimal? ParseCredit(string responseText)
        {
            if (string.IsNullOrWhiteSpace(responseText))
                return null;

            // Text that is not well-formed XML makes Parse throw, and that exception reaches the
            // caller.
            var xml = XDocument.Parse(responseText);

            // Scans elements in document order and returns the first one named return, in any
            // casing, whose trimmed text parses as an invariant-culture decimal.
            // NumberStyles.Number accepts thousands separators, so 1,250.5 yields 1250.5.
            foreach (var element in xml.Descendants())
            {
                decimal credit;

                if (string.Equals(element.Name.LocalName, "return", StringComparison.OrdinalIgnoreCase)
                    && decimal.TryParse(element.Value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out credit))
                    return credit;
            }

            return null;
        }
    }
}
