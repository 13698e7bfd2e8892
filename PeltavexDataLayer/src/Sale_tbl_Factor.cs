/*
 * Holds scalar columns only: int? numbers, string dates and names, double? amounts and bool?
 * flags. Sale_tbl_FactorPish has nearly the same columns, so copying between them is a
 * field-by-field assignment that must handle the columns only this class has.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Sale_tbl_Factor
    {
        public int IdFactor { get; set; }
        public Nullable<int> SaleMali { get; set; }
        /// <summary>
        /// SaleMali, txtNumFactor and txtDateFactor are separate nullable columns, and nothing here
        /// keeps their combination unique.
        /// </summary>
        public Nullable<int> txtNumFactor { get; set; }
        public string txtDateFactor { get; set; }
        public Nullable<int> txtCodeKh { get; set; }
        public string txtNameKh { get; set; }
        public string txtAddressKh { get; set; }
        public string txtDescFactor { get; set; }
        /// <summary>
        /// The amount fields are stored, not computed: txtCurFactor is not derived from
        /// txtCurItems, txtCurEzafat or the others in this class, and each can be null.
        /// </summary>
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
        public Nullable<bool> FlagDel { get; set; }
        public Nullable<int> IdAnbar { get; set; }
        public string NameAnabr { get; set; }
        public string ZamanFactor { get; set; }
        public string TelMoshtari { get; set; }
        public string MobileMoshtari { get; set; }
        /// <summary>
        /// FlagBargasht, FlagSanadAnbar, NumberSandAnbar, IdSanadAnbar, CodePoz and NamePoz exist
        /// here but not on Sale_tbl_FactorPish.
        /// </summary>
        public Nullable<bool> FlagBargasht { get; set; }
        public Nullable<int> MasterFactorNum { get; set; }
        public string MasterFactorDate { get; set; }
        public Nullable<bool> FlagSanadAnbar { get; set; }
        public Nullable<int> NumberSandAnbar { get; set; }
        public Nullable<int> IdSanadAnbar { get; set; }
        public Nullable<int> CodePoz { get; set; }
        public string NamePoz { get; set; }
    }
}
