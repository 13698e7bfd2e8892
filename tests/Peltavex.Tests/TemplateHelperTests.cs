/*
 * Checks three pieces of the SMS path. The variables offered for an event come in catalog order.
 * TemplateRenderer fills placeholders from a CommunicationContext. SmsLengthCalculator gives the
 * character count, part count and alphabet of a text.
 */
using System.Linq;
using Peltavex.Business.Communication;
using Peltavex.Framework.Communication.Catalog;
using Peltavex.Framework.Communication.Sms;
using Peltavex.ViewModels.Communication;
using Xunit;

namespace Peltavex.Tests
{
    // Job 18: variables offered per event, template rendering, SMS length and parts.
    public class TemplateHelperTests
    {
        [Fact]
        public void VariablesOfferedFollowTheEventInCatalogOrder()
        {
            // The event key is padded with spaces and still matches. Unknown and null keys give an
            // empty list rather than an exception.
            var keys = CommunicationVariableResolver.GetByEvent(" Laundry.Order.Ready ").Select(x => x.Key).ToList();

            Assert.Equal(new[] { "PersonName", "InvoiceNumber" }, keys);
            Assert.Empty(CommunicationVariableResolver.GetByEvent("Unknown.Event"));
            Assert.Empty(CommunicationVariableResolver.GetByEvent(null));
        }

        [Fact]
        public void RendererFillsKnownPlaceholdersAndLeavesOthers()
        {
            var context = new CommunicationContext();
            context.AddParameter("PersonName", "علی");

            // A placeholder with no parameter stays in the text untouched. A template of only
            // whitespace renders as an empty string.
            Assert.Equal("سلام علی {InvoiceNumber}", new TemplateRenderer().Render("سلام {PersonName} {InvoiceNumber}", context));
            Assert.Equal(string.Empty, new TemplateRenderer().Render("  ", context));
        }

        /// <summary>
        /// Plain letters fit 160 to a part, so 161 needs two. Persian letters make the text
        /// Unicode, which fits 70 in a single part, while 135 such letters need three parts.
        /// </summary>
        [Theory]
        [InlineData(0, 'a', 0, false)]
        [InlineData(160, 'a', 1, false)]
        [InlineData(161, 'a', 2, false)]
        [InlineData(70, 'س', 1, true)]
        [InlineData(135, 'س', 3, true)]
        public void SmsPartsDependOnLengthAndAlphabet(int length, char letter, int parts, bool unicode)
        {
            var info = SmsLengthCalculator.Calculate(new string(letter, length));

            Assert.Equal(length, info.CharacterCount);
            Assert.Equal(parts, info.PartCount);
            Assert.Equal(unicode, info.IsUnicode);
        }
    }
}
