/*
 * Works out how many SMS parts a message needs and returns the counts and limits in an
 * SmsLengthInfo. ContainsUnicode chooses the encoding, and Calculate picks limits from it and
 * divides the length.
 */
using Peltavex.ViewModels.Communication;
using System;

namespace Peltavex.Framework.Communication.Sms
{
    public static class SmsLengthCalculator
    {
        public static SmsLengthInfo Calculate(string message)
        {
            // A null message is treated as empty, giving zero characters and zero parts.
            message = message ?? string.Empty;

            bool containsUnicode = ContainsUnicode(message);

            // Length counts UTF-16 code units, so a character outside the basic plane counts as
            // two.
            int characterCount = message.Length;

            int singlePartLimit =
                containsUnicode ? 70 : 160;

            int multiPartLimit =
                containsUnicode ? 67 : 153;

            int partCount = 0;

            if (characterCount > 0)
            {
                if (characterCount <= singlePartLimit)
                {
                    partCount = 1;
                }
                else
                {
                    // Once split, every part uses the smaller limit: 161 plain characters give
                    // ceiling(161/153) = 2 parts, and 140 Unicode characters give ceiling(140/67)
                    // = 3.
                    partCount =
                        (int)Math.Ceiling(
                            (double)characterCount /
                            multiPartLimit);
                }
            }

            return new SmsLengthInfo
            {
                CharacterCount = characterCount,
                PartCount = partCount,
                IsUnicode = containsUnicode,
                SinglePartLimit = singlePartLimit,
                MultiPartLimit = multiPartLimit
            };
        }

        private static bool ContainsUnicode(string text)
        {
            foreach (char c in text)
            {
                // One character above 127, such as any Persian letter, moves the whole message to
                // the 70/67 limits.
                if (c > 127)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
