/*
 * Holds one scalar row of the Res_BedBes set. Dates are strings and CurBedBes is double?, so any
 * ordering or filtering by date compares text, and an amount can read null.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_BedBes
    {
        public int IdBedBes { get; set; }
        public Nullable<int> R_CodeMoshtari { get; set; }
        public string R_NameMoshtari { get; set; }
        public string DateBedBes { get; set; }
        public Nullable<bool> TypeBedBes { get; set; }
        public Nullable<double> CurBedBes { get; set; }
        public string DescPardakht { get; set; }
        public string DatePardakht { get; set; }
        public Nullable<bool> FlagPardakht { get; set; }
        public string UserNew { get; set; }
        public string UserPardakht { get; set; }
    }
}
