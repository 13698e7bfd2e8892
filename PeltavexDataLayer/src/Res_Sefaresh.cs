/*
 * The widest Res_ row type. It carries date and time strings, many double? amounts, bool? flags
 * and int? ids that share types with other tables' keys, such as IdMiz with Res_Miz.IdMiz. Because
 * there are no navigation properties, related rows are loaded by separate queries.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_Sefaresh
    {
        public int IdSefaresh { get; set; }
        public string DateFactor { get; set; }
        /// <summary>
        /// NumberFactor is a non-nullable int, so a new instance holds 0 until it is set.
        /// </summary>
        public int NumberFactor { get; set; }
        public string TimeFactor { get; set; }
        public string ZamanSefaresh { get; set; }
        /// <summary>
        /// CodeMoshtari is double? here, while Res_BedBes.R_CodeMoshtari is int?, so comparing them
        /// converts the int side to double.
        /// </summary>
        public Nullable<double> CodeMoshtari { get; set; }
        public string NameMoshtari { get; set; }
        public string NameGirandeh { get; set; }
        public string AddressMoshtari { get; set; }
        public string TelMoshtari { get; set; }
        public string MobileMoshtari { get; set; }
        public string DescFactor { get; set; }
        public Nullable<int> TedadNafar { get; set; }
        public string MizFactor { get; set; }
        public string PagerFactor { get; set; }
        public Nullable<int> CodePeyk { get; set; }
        public Nullable<bool> FlagTasviyehPeyk { get; set; }
        public string NamePeyk { get; set; }
        public string TimeRaftPeyk { get; set; }
        public string TimeBargashtPeyk { get; set; }
        public string TimePeyk { get; set; }
        public Nullable<int> UserNewCode { get; set; }
        public string UserNewName { get; set; }
        public string UserNewDate { get; set; }
        /// <summary>
        /// The Cur fields are double?, so C# arithmetic over them is lifted: CurServies 10 plus a
        /// null CurHamle gives null, not 10. Use GetValueOrDefault() or ?? 0 where totals must
        /// survive missing values.
        /// </summary>
        public Nullable<double> CurServies { get; set; }
        public Nullable<double> CurHamle { get; set; }
        public Nullable<double> CurPakage { get; set; }
        public Nullable<double> CurSayerAdd { get; set; }
        public string DescCurSayer { get; set; }
        public Nullable<double> CurMaliyat { get; set; }
        public Nullable<double> CurTakhfif { get; set; }
        public Nullable<double> CurPoz { get; set; }
        public Nullable<int> CodePoz { get; set; }
        public string NamePoz { get; set; }
        public Nullable<double> CurNaghad { get; set; }
        public Nullable<double> CurMandeh { get; set; }
        /// <summary>
        /// The bool? flags have three states. Filtering with FlagCancel == true leaves out both
        /// false and null rows, while FlagCancel != true keeps both.
        /// </summary>
        public Nullable<bool> FlagCloseFactor { get; set; }
        public Nullable<bool> ChkTasvieh { get; set; }
        public Nullable<bool> ChkEdit { get; set; }
        public Nullable<bool> FlagCancel { get; set; }
        public string GroupWorkChap { get; set; }
        public Nullable<double> CurRound { get; set; }
        public Nullable<int> IdMiz { get; set; }
        public Nullable<double> CurBed { get; set; }
        public Nullable<double> CurBes { get; set; }
        public Nullable<int> NumberSanadAnbar { get; set; }
        public Nullable<int> IdSanadAnbar { get; set; }
    }
}
