/*
 * Has the same columns as Sale_tbl_FactorSub minus txtCurKharid and FlagBargashtSub. R_IdDactor,
 * R_DateFactor and R_NumFactor are independent columns that nothing here keeps consistent.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Sale_tbl_FactorSubPish
    {
        public int IdFactorSub { get; set; }
        public Nullable<int> R_IdDactor { get; set; }
        public string R_DateFactor { get; set; }
        public Nullable<int> R_NumFactor { get; set; }
        public Nullable<int> Radif { get; set; }
        public Nullable<double> CodeKala { get; set; }
        public string DescKala { get; set; }
        public Nullable<double> Tedad { get; set; }
        public Nullable<double> FiVahed { get; set; }
        /// <summary>
        /// Amounts are double?, so a lifted product such as Tedad * FiVahed gives null when either
        /// side is null. Binary floating point can also leave sums like 0.1 + 0.2 slightly off 0.3.
        /// </summary>
        public Nullable<double> CurTedad { get; set; }
        public Nullable<double> DarsadTakhfif { get; set; }
        public Nullable<double> CurTakhfif { get; set; }
        public Nullable<double> CurTotal { get; set; }
        public string UserNew { get; set; }
        public string DateNew { get; set; }
        public string UserEdit { get; set; }
        public string DateEdit { get; set; }
    }
}
