/*
 * R_IdSefareshEdit is a non-nullable int of the same type as Res_SefareshLog.IdSefareshEdit, so a
 * new instance holds 0 until set. CurTafavot is stored, not derived from the other double? fields.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_SefareshSubLog
    {
        public int IdSefareshSubEdit { get; set; }
        public int R_IdSefareshEdit { get; set; }
        public Nullable<int> IdMenu { get; set; }
        public string NameMenu { get; set; }
        public Nullable<double> TedadSefareshFirst { get; set; }
        public Nullable<double> CurMenuTotal { get; set; }
        public Nullable<double> TedadSefareshNow { get; set; }
        public Nullable<double> CurMenuTotalNow { get; set; }
        public Nullable<double> CurTafavot { get; set; }
        public string DescSub { get; set; }
    }
}
