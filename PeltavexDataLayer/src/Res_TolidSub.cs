/*
 * R_IdTolid shares its int type with Res_Tolid.IdTolid. IsMandehSub and IsSazmaniSub are separate
 * columns and do not follow Res_Tolid's IsMandeh or IsSazmani automatically.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_TolidSub
    {
        public int IdSubTolid { get; set; }
        public Nullable<int> R_IdTolid { get; set; }
        public Nullable<int> CodeMenu { get; set; }
        public string NameMenu { get; set; }
        public Nullable<double> TedadMenu { get; set; }
        public Nullable<bool> FlagGhatee { get; set; }
        public Nullable<bool> FlagSanadAnbar { get; set; }
        public Nullable<bool> IsMandehSub { get; set; }
        public Nullable<bool> IsSazmaniSub { get; set; }
    }
}
