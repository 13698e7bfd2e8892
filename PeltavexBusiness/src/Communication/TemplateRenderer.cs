/*
 * Fills {Key} placeholders in a template text from the context's Parameters.
 */
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class TemplateRenderer
    {
        public string Render(string templateText, CommunicationContext context)
        {
            // Blank text returns "" and a null context returns the text unchanged. Placeholders
            // without a matching parameter stay as written.
            if (string.IsNullOrWhiteSpace(templateText))
            {
                return string.Empty;
            }

            if (context == null)
            {
                return templateText;
            }

            string result = templateText;

            foreach (System.Collections.Generic.KeyValuePair<string, string> item in context.Parameters)
            {
                result = result.Replace("{" + item.Key + "}", item.Value);
            }

            return result;
        }
    }
}
