/*
 * Appends a footer to a message body. The stored business name and phone are added, each on its
 * own line when present, followed by a fixed closing line.
 */
using System;
using Peltavex.DataLayer.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationTemplateFooterBuilder
    {
        private readonly CommunicationBusinessInfoDAL businessInfoDal;

        public CommunicationTemplateFooterBuilder()
        {
            businessInfoDal = new CommunicationBusinessInfoDAL();
        }

        public string Build(string body, string connectionString)
        {
            string result = body ?? string.Empty;

            // Trailing whitespace is removed first, so no blank line sits between the body and the
            // footer.
            result = result.TrimEnd();

            var business = businessInfoDal.Get(connectionString);
            if (business != null)
            {
                if (!string.IsNullOrWhiteSpace(business.Name))
                {
                    result = AppendLine(result, business.Name);
                }

                if (!string.IsNullOrWhiteSpace(business.Phone))
                {
                    result = AppendLine(result, business.Phone);
                }
            }

            // Added even when no business record exists, so every result ends with this line. For
            // example, a null body with no business record yields just this text.
            result = AppendLine(result, "لغو11");

            return result;
        }

        private string AppendLine(string text, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return text ?? string.Empty;
            }

            if (string.IsNullOrWhiteSpace(text))
            {
                return value.Trim();
            }

            return text.TrimEnd()
                   + Environment.NewLine
                   + value.Trim();
        }
    }
}
