/*
 * Holds settings made of bool? switches and their int?, double? and string values. The class
 * applies none of them, so the code that reads a switch decides how null is treated.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_SetSoft
    {
        public int IdSetRes { get; set; }
        public Nullable<int> SaleMali { get; set; }
        /// <summary>
        /// Every chk field is bool?, so chkSabtNew == true is false for both false and null, and
        /// GetValueOrDefault() likewise maps null to false.
        /// </summary>
        public Nullable<bool> chkSabtNew { get; set; }
        public Nullable<bool> chkZamanEjbari { get; set; }
        public Nullable<bool> chkServiceInMaliyat { get; set; }
        public Nullable<bool> chkSyaerInMaliyat { get; set; }
        public Nullable<bool> chkTakhfifAfterMaliyat { get; set; }
        public Nullable<bool> chkDateKariWithManager { get; set; }
        public Nullable<bool> chkViewSumSale { get; set; }
        public Nullable<bool> chkViewMojodi { get; set; }
        /// <summary>
        /// Switches and values sit in separate columns, such as chkRound with txtRound and
        /// chkTakhfif with txtTakhfif. Nothing here requires the value to be set when the switch is
        /// on, so txtRound can be null while chkRound is true.
        /// </summary>
        public Nullable<bool> chkRound { get; set; }
        public Nullable<int> txtRound { get; set; }
        public Nullable<bool> chkNumberFactor { get; set; }
        public string cmbTypeNumberFactor { get; set; }
        public Nullable<int> txtStartNumberFactor { get; set; }
        public Nullable<bool> chkCalcMaliyat { get; set; }
        /// <summary>
        /// txtDarsadMaliyat, txtDarsadAvarez and txtDarsadService are double?, so arithmetic that
        /// uses them yields null whenever the stored value is null.
        /// </summary>
        public Nullable<double> txtDarsadMaliyat { get; set; }
        public Nullable<double> txtDarsadAvarez { get; set; }
        public Nullable<bool> chkCalcService { get; set; }
        public Nullable<double> txtDarsadService { get; set; }
        public Nullable<bool> chkGharardad { get; set; }
        public Nullable<bool> chkCheckEtebar { get; set; }
        public Nullable<bool> chkNoSabtEtebar { get; set; }
        public Nullable<bool> chkWithKart { get; set; }
        public Nullable<int> txtComPort { get; set; }
        public Nullable<bool> chkVajeh { get; set; }
        public Nullable<bool> chkBastehBandi { get; set; }
        public Nullable<double> CurBastehBandi { get; set; }
        public Nullable<bool> chkHamle { get; set; }
        public Nullable<double> CurHamle { get; set; }
        public Nullable<int> txtPagerStartNumber { get; set; }
        public Nullable<int> txtTedadPager { get; set; }
        public Nullable<bool> chkNetLock { get; set; }
        /// <summary>
        /// txtServerIP is a plain string and txtComPort an int?, and this class checks the format
        /// or range of neither.
        /// </summary>
        public string txtServerIP { get; set; }
        public Nullable<bool> chkCodeDefault { get; set; }
        public Nullable<double> txtCodeDefault { get; set; }
        public Nullable<double> txtCodeEnteghal { get; set; }
        public Nullable<bool> chkBarCode { get; set; }
        public Nullable<bool> chkNoSabtNoTolid { get; set; }
        public string NoeSodorHavaleh { get; set; }
        public Nullable<bool> chkBedBes { get; set; }
        public Nullable<bool> chkTakhfif { get; set; }
        public Nullable<double> txtTakhfif { get; set; }
    }
}
