/*
 * One financial item line of an enrollment. It holds the base amount, calculation value and
 * resulting amount, the item's effect, type and order, and flags that mark the line as new,
 * changed or deleted.
 */
using Peltavex.ViewModels.Common.Enums;
using System;

namespace Peltavex.ViewModels.Academy
{
    public class EnrollmentItemInfo
    {
        public long IdEnrollmentItem { get; set; }
        public long IdEnrollment { get; set; }
        public int IdFinancialItem { get; set; }

        public decimal BaseAmount { get; set; }
        public decimal CalculationValue { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }

        public string UserNew { get; set; }
        public DateTime? DateNew { get; set; }
        public string UserEdit { get; set; }
        public DateTime? DateEdit { get; set; }

        public string FinancialItemName { get; set; }
        public byte EffectType { get; set; }
        public byte CalculationType { get; set; }
        public short CalculationOrder { get; set; }

        public bool IsMandatory { get; set; }
        public bool IsFromClassRule { get; set; }

        public bool IsNewItem { get; set; }
        public bool IsChanged { get; set; }
        public bool IsDeleted { get; set; }

        public string StatusIcon
        {
            get
            {
                // Deletion is checked first, so an item that is both changed and deleted still
                // shows the deletion mark. New or changed items show the pending mark, and all
                // others show the done mark.
                if (IsDeleted) return "❌";
                if (IsNewItem || IsChanged) return "💾";
                return "✔";
            }
        }
    }
}
