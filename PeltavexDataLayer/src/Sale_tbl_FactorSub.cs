/*
 * R_IdDactor shares its int type with Sale_tbl_Factor.IdFactor and sits alongside the string
 * R_DateFactor and the int? R_NumFactor. Nothing keeps these three in step.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Sale_tbl_FactorSub
    {
        public int IdFactorSub { get; set; }
        public Nullable<int> R_IdDactor { get; set; }
        public string R_DateFactor { get; set; }
        public Nullable<int> R_NumFactor { get; set; }
        public Nullable<int> Radif { get; set; }
        public Nullable<double> CodeKala { get; set; }
        public string DescKala { get; set; }
        /// <summary>
        /// CurTedad, CurTakhfif and CurTotal are stored rather than computed from Tedad, FiVahed
        /// and DarsadTakhfif. For example, Tedad 2 and FiVahed 500 leave CurTedad null until code
        /// sets it.
        /// </summary>
        public Nullable<double> Tedad { get; set; }
        public Nullable<double> FiVahed { get; set; }
        public Nullable<double> CurTedad { get; set; }
        public Nullable<double> DarsadTakhfif { get; set; }
        public Nullable<double> CurTakhfif { get; set; }
        public Nullable<double> CurTotal { get; set; }
        public string UserNew { get; set; }
        public string DateNew { get; set; }
        public string UserEdit { get; set; }
        public string DateEdit { get; set; }
        public Nullable<double> txtCurKharid { get; set; }
        public Nullable<bool> FlagBargashtSub { get; set; }
    }
}
