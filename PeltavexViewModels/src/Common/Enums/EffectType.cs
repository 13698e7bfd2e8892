/*
 * Whether an item raises or lowers an amount, with display descriptions.
 */
using System.ComponentModel;

namespace Peltavex.ViewModels.Common.Enums
{
    public enum EffectType
    {
        [Description("افزایش مبلغ")]
        Increase = 1,
        [Description("کاهش مبلغ")]
        Decrease = 2
    }
}
