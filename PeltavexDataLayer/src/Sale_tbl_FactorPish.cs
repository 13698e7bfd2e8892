/*
 * Has the same column set as Sale_tbl_Factor, except that it lacks FlagBargasht, FlagSanadAnbar,
 * NumberSandAnbar, IdSanadAnbar, CodePoz and NamePoz and adds FlagSodorSanad. The two classes are
 * unrelated types, so one cannot be cast to the other, and values must be copied property by
 * property.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Sale_tbl_FactorPish
    {
        public int IdFactor { get; set; }
        public Nullable<int> SaleMali { get; set; }
        public Nullable<int> txtNumFactor { get; set; }
        public string txtDateFactor { get; set; }
        public Nullable<int> txtCodeKh { get; set; }
        public string txtNameKh { get; set; }
        public string txtAddressKh { get; set; }
        public string txtDescFactor { get; set; }
        public Nullable<double> txtCurItems { get; set; }
        public Nullable<double> txtCurEzafat { get; set; }
        public Nullable<double> txtCurMaliyat { get; set; }
        public Nullable<double> txtCurTakhfif { get; set; }
        public Nullable<double> txtCurTakhfifRadif { get; set; }
        public Nullable<double> txtCurRound { get; set; }
        public Nullable<double> txtCurFactor { get; set; }
        public Nullable<double> txtCurPardakhti { get; set; }
        public Nullable<double> txtCurMandeh { get; set; }
        public string UserNew { get; set; }
        public string DateNew { get; set; }
        public string UserEdit { get; set; }
        public string DateEdit { get; set; }
        public string DelUser { get; set; }
        public string DateDel { get; set; }
        /// <summary>
        /// FlagDel is bool?, so the filter FlagDel != true keeps both false and null rows, while
        /// FlagDel == false drops the nulls.
        /// </summary>
        public Nullable<bool> FlagDel { get; set; }
        public Nullable<int> IdAnbar { get; set; }
        public string NameAnabr { get; set; }
        public string ZamanFactor { get; set; }
        public string TelMoshtari { get; set; }
        public string MobileMoshtari { get; set; }
        /// <summary>
        /// FlagSodorSanad exists only on this class, so it has no counterpart to copy into
        /// Sale_tbl_Factor.
        /// </summary>
        public Nullable<bool> FlagSodorSanad { get; set; }
        public Nullable<int> MasterFactorNum { get; set; }
        public string MasterFactorDate { get; set; }
    }
}
