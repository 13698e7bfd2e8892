/*
 * R_CodeMoshtari is double? here but int? on Res_BedBes, so a join between the two converts the
 * int side.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_Gharardad
    {
        public int IdGharardad { get; set; }
        public string DateGharar { get; set; }
        public Nullable<double> R_CodeMoshtari { get; set; }
        public string NameMoshtari { get; set; }
        public Nullable<bool> chkEnd { get; set; }
        public string DateEnd { get; set; }
    }
}
