/*
 * Builds an enrollment's financial items from the financial templates defined for its class, then
 * prices them. Template rows come from ClassFinancialItemBLL and are mapped to new
 * EnrollmentItemInfo objects. EnrollmentCalculatorBLL.Calculate then fills in each item's
 * BaseAmount and Amount in CalculationOrder. The same list instance is returned beside the
 * summary, so the returned items already carry their calculated amounts. Nothing is written to the
 * database here.
 */
using Peltavex.ViewModels.Academy;
using System.Collections.Generic;
using System.Data;

namespace Peltavex.Business.Academy
{
    /// <summary>
    /// موتور مالی ثبت‌نام
    /// مسئول تولید اقلام مالی ثبت‌نام بر اساس الگوهای مالی کلاس
    /// </summary>
    public class EnrollmentFinancialEngineBLL
    {
        readonly ClassFinancialItemBLL classFinancialBLL;
        readonly EnrollmentCalculatorBLL calculator;

        /// <summary>
        /// سازنده
        /// </summary>
        public EnrollmentFinancialEngineBLL()
        {
            classFinancialBLL = new ClassFinancialItemBLL();
            calculator = new EnrollmentCalculatorBLL();
        }

        /// <summary>
        /// تولید اقلام مالی ثبت‌نام و محاسبات نهایی
        /// </summary>
        public EnrollmentFinancialResult Generate(
            int idClass,
            decimal baseAmount,
            string connectionString)
        {
            // 1) ساخت اقلام ثبت‌نام از روی الگوهای کلاس
            List<EnrollmentItemInfo> items = GenerateEnrollmentItems(
                idClass,
                baseAmount,
                connectionString);

            // 2) محاسبه تجمیعی
            FinancialCalculationResult summary =
                calculator.Calculate(baseAmount, items);

            // 3) خروجی
            return new EnrollmentFinancialResult
            {
                Items = items,
                Summary = summary
            };
        }

        /// <summary>
        /// تبدیل الگوهای مالی کلاس به اقلام ثبت‌نام
        /// </summary>
        private List<EnrollmentItemInfo> GenerateEnrollmentItems(
            int idClass,
            decimal baseAmount,
            string connectionString)
        {
            // Columns are read by name. A missing column throws ArgumentException, and DBNull in a
            // numeric or boolean column makes Convert throw InvalidCastException. DBNull in
            // Description or FinancialItemName becomes an empty string.
            DataTable dt = classFinancialBLL.GetClassFinancialItems(
                idClass,
                connectionString);

            List<EnrollmentItemInfo> result = new List<EnrollmentItemInfo>();

            foreach (DataRow row in dt.Rows)
            {
                // Every item starts with the caller's baseAmount and IsNewItem set to true. The
                // calculator then replaces BaseAmount with the running amount, and
                // EnrollmentBLL.Save later stamps audit fields on the item before it is inserted.
                EnrollmentItemInfo item = new EnrollmentItemInfo
                {
                    IdFinancialItem = System.Convert.ToInt32(row["IdFinancialItem"]),

                    BaseAmount = baseAmount,

                    CalculationValue =
                        System.Convert.ToDecimal(row["CalculationValue"]),

                    CalculationOrder =
                        System.Convert.ToInt16(row["CalculationOrder"]),

                    EffectType =
                        System.Convert.ToByte(row["EffectType"]),

                    CalculationType =
                        System.Convert.ToByte(row["CalculationType"]),

                    IsMandatory =
                        System.Convert.ToBoolean(row["IsMandatory"]),

                    Description =
                        row["Description"].ToString(),

                    IsActive =
                        System.Convert.ToBoolean(row["IsActive"]),

                    FinancialItemName =
                        row["FinancialItemName"].ToString(),

                    // مبلغ بعداً از روی موتور محاسبه می‌شود
                    Amount = 0,
                    IsNewItem = true
                };

                result.Add(item);
            }

            return result;
        }
    }
}
