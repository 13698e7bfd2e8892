/*
 * Plain shapes for a provider's reply: a return block with a status and message, and per-message
 * entries with id, text, status and status text, sender, receptor, a numeric Date and a Cost.
 */
namespace Peltavex.Framework.Communication.Providers.Kavenegar
{
    internal class KavenegarReturnInfo
    {
        public int Status { get; set; }

        public string Message { get; set; }
    }

    internal class KavenegarMessageEntry
    {
        public long MessageId { get; set; }

        public string Message { get; set; }

        public int Status { get; set; }

        public string StatusText { get; set; }

        public string Sender { get; set; }

        public string Receptor { get; set; }

        public long Date { get; set; }

        public decimal Cost { get; set; }
    }
}
