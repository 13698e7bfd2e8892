/*
 * Prepares an SMS body by trimming its end and appending a fixed marker unless the marker is
 * already present, written with or without a space before its digits.
 */
using System;

namespace Peltavex.Framework.Communication.Formatting
{
    public class CommunicationMessageFinalizer
    {
        public string FinalizeSms(string body)
        {
            var result = body ?? string.Empty;

            result = result.TrimEnd();

            if (!ContainsOptOutText(result))
            {
                // An empty or blank body gets the marker alone, with no leading line break; "Hi  "
                // becomes "Hi", a newline, then the marker.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    result += Environment.NewLine;
                }

                result += "لغو11";
            }

            return result.Trim();
        }

        private bool ContainsOptOutText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            return text.Contains("لغو11") ||
                   text.Contains("لغو 11");
        }
    }
}
