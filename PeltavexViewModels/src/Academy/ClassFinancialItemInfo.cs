/*
 * Links a financial item to a class through a calculation value. It also holds audit fields and
 * the item's name, effect, calculation type and order.
 */
using Peltavex.ViewModels.Common.Enums;
using System;

namespace Peltavex.ViewModels.Academy
{
    public class ClassFinancialItemInfo
    {
        public long IdClassFinancialItem { get; set; }
        public int IdClass { get; set; }
        public int IdFinancialItem { get; set; }
        public decimal CalculationValue { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }

        public string UserNew { get; set; }
        public DateTime? DateNew { get; set; }
        public string UserEdit { get; set; }
        public DateTime? DateEdit { get; set; }

        public string FinancialItemName { get; set; }
        /// <summary>
        /// These are raw numbers. Cast to the EffectType and CalculationType enums, 1 and 2 map to
        /// Increase/Decrease and FixedAmount/Percent.
        /// </summary>
        public byte EffectType { get; set; }
        public byte CalculationType { get; set; }
        public short CalculationOrder { get; set; }
    }
}
