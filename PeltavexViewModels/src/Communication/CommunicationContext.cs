/*
 * Collects what one message send needs: the event key, the recipient, the referenced record and
 * person, and named text parameters. AddParameter and GetParameter treat blank keys as absent
 * rather than throwing.
 */
using System.Collections.Generic;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationContext
    {
        public string EventKey { get; set; }
        public string Recipient { get; set; }
        public long ReferenceId { get; set; }
        public string ReferenceTypeKey { get; set; }

        public int? PersonId { get; set; }
        public string PersonName { get; set; }

        public Dictionary<string, string> Parameters { get; set; }

        public CommunicationContext()
        {
            // The constructor creates the dictionary so both helpers work right away. Keys use the
            // default case-sensitive string comparison.
            Parameters = new Dictionary<string, string>();
        }

        public void AddParameter(string key, string value)
        {
            // Null or whitespace keys are dropped silently. A null value is stored as an empty
            // string, and a repeated key overwrites the earlier value.
            if (string.IsNullOrWhiteSpace(key))
                return;

            Parameters[key] = value ?? string.Empty;
        }

        public string GetParameter(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                return string.Empty;

            // Gives an empty string both for a missing key and for one stored as empty, so callers
            // cannot tell the two apart.
            if (!Parameters.ContainsKey(key))
                return string.Empty;

            return Parameters[key];
        }
    }
}
