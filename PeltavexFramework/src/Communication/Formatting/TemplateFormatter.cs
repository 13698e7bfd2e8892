/*
 * Fills a template by replacing each "{key}" placeholder with its data value, one key at a time in
 * the dictionary's enumeration order; placeholders with no matching key stay in the text.
 */
using System.Collections.Generic;

namespace Peltavex.Framework.Communication.Formatting
{
    public class TemplateFormatter
    {
        public string Format(string templateText, IDictionary<string, object> data)
        {
            if (string.IsNullOrEmpty(templateText))
            {
                return templateText;
            }

            // A null or empty template, or no data, returns the template unchanged, so a null
            // template stays null.
            if (data == null || data.Count == 0)
            {
                return templateText;
            }

            var result = templateText;

            foreach (var item in data)
            {
                if (string.IsNullOrWhiteSpace(item.Key))
                {
                    continue;
                }

                var key = "{" + item.Key + "}";
                var value = ConvertValue(item.Value);

                // Replace is ordinal and case-sensitive: data Code=42 turns "Ref {Code}" into "Ref
                // 42" but leaves "{code}" untouched.
                result = result.Replace(key, value);
            }

            return result;
        }

        /// <summary>
        /// Null and DBNull become empty text; numbers and dates are formatted with the current
        /// thread culture.
        /// </summary>
        private string ConvertValue(object value)
        {
            if (value == null || value == System.DBNull.Value)
            {
                return string.Empty;
            }

            var formattable = value as System.IFormattable;

            if (formattable != null)
            {
                return formattable.ToString(null, System.Globalization.CultureInfo.CurrentCulture);
            }

            return value.ToString();
        }
    }
}
