/*
 * Pairs an enrollment's financial item lines with the summary totals for them.
 */
using System.Collections.Generic;

namespace Peltavex.ViewModels.Academy
{
    public class EnrollmentFinancialResult
    {
        public List<EnrollmentItemInfo> Items { get; set; }
        public FinancialCalculationResult Summary { get; set; }
    }
}
