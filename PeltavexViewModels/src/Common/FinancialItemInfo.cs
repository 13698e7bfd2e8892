/*
 * Defines a financial item: whether it raises or lowers an amount, how it is calculated and in
 * what order. Flags cover base-only scope, discount, tax, mandatory, system and active state.
 */
using Peltavex.ViewModels.Common.Enums;

namespace Peltavex.ViewModels.Common
{
    public class FinancialItemInfo
    {
        public int IdFinancialItem { get; set; }
        public string Name { get; set; }
        public byte EffectType { get; set; }
        public byte CalculationType { get; set; }
        public short CalculationOrder { get; set; }
        public bool ApplyToBaseAmountOnly { get; set; }
        public bool IncludeInDiscount { get; set; }
        public bool IncludeInTax { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsSystem { get; set; }
        public bool IsActive { get; set; }
        public string Description { get; set; }
        public string UserName { get; set; }
    }
}
