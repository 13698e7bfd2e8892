/*
 * Describes a template variable for pickers: ToString shows only Title, while DisplayText adds the
 * placeholder, so Title "Amount" with Key "Total" gives "Amount   {Total}".
 */
namespace Peltavex.Framework.Communication.Models
{
    public class CommunicationVariableDefinition
    {
        public string Key { get; set; }

        public string Title { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public string SampleValue { get; set; }

        public override string ToString()
        {
            return Title;
        }

        public string DisplayText
        {
            get
            {
                return Title + "   {" + Key + "}";
            }
        }
    }
}
