/*
 * Prices a list of items in sequence, starting from a base amount. Items are processed in
 * CalculationOrder, and each works on the running total left by the items before it. Each item's
 * BaseAmount and Amount are overwritten in place.
 */
using Peltavex.ViewModels.Academy;
using Peltavex.ViewModels.Common.Enums;
using System.Collections.Generic;
using System.Linq;

namespace Peltavex.Business.Academy
{
    public class EnrollmentCalculatorBLL
    {
        public FinancialCalculationResult Calculate(decimal baseAmount,
    List<EnrollmentItemInfo> items)
        {
            FinancialCalculationResult result = new FinancialCalculationResult();

            result.BaseAmount = baseAmount;

            decimal runningAmount = baseAmount;

            // Example: base 1000. A 10 percent Increase at order 1 gives 100, so the total becomes
            // 1100. A fixed 50 Decrease at order 2 then gives 1050. TotalIncrease is 100,
            // TotalDecrease is 50 and FinalAmount is 1050. Items with equal order keep their list
            // order.
            foreach (var item in items.OrderBy(x => x.CalculationOrder))
            {
                item.BaseAmount = runningAmount;

                decimal amount = 0;

                switch (item.CalculationType)
                {
                    case (byte)CalculationType.FixedAmount:

                        amount = item.CalculationValue;

                        break;

                    case (byte)CalculationType.Percent:

                        amount = runningAmount *
                                 item.CalculationValue / 100;

                        break;
                }

                // An unrecognised CalculationType leaves the amount at 0. An unrecognised
                // EffectType records the amount but leaves the running total unchanged.
                item.Amount = amount;

                switch (item.EffectType)
                {
                    case (byte)EffectType.Increase:

                        runningAmount += amount;

                        result.TotalIncrease += amount;

                        break;

                    case (byte)EffectType.Decrease:
                        runningAmount -= amount;

                        result.TotalDecrease += amount;

                        break;
                }

            }

            result.FinalAmount = runningAmount;

            return result;
        }
    }
}
