/*
 * Fixed amount or percent, each carrying a display Description attribute.
 */
using System.ComponentModel;

namespace Peltavex.ViewModels.Common.Enums
{
    public enum CalculationType
    {
        [Description("مبلغ ثابت")]
        FixedAmount = 1,
        [Description("درصد")]
        Percent = 2
    }
}
