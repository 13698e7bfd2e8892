/*
 * R_IdGharar has the same int type as Res_Gharardad.IdGharardad, and no navigation property links
 * the two classes.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_GharardadSub
    {
        public int IdSubGharar { get; set; }
        public Nullable<int> R_IdGharar { get; set; }
        public Nullable<int> CodeMenu { get; set; }
        public string NameMenu { get; set; }
        public Nullable<double> CurMenu { get; set; }
    }
}
