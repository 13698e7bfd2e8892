/*
 * Reports whether a payment check passed, with a message.
 */
namespace Peltavex.ViewModels.Financial
{
    public class PaymentValidationResultVM
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
