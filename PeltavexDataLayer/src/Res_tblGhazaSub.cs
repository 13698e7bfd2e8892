/*
 * R_Ghaza shares its int type with Res_tblGhaza.IdGhaza. CodeMadeh and MeghdarMadeh are double?,
 * R_IdAnbar and DarsadTelorans are int?, and VahedMeghdar is free text.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_tblGhazaSub
    {
        public int IdGhazaSub { get; set; }
        public Nullable<int> R_Ghaza { get; set; }
        public Nullable<double> CodeMadeh { get; set; }
        public string NameMadeh { get; set; }
        public Nullable<double> MeghdarMadeh { get; set; }
        public string VahedMeghdar { get; set; }
        public Nullable<int> DarsadTelorans { get; set; }
        public string NameAnbar { get; set; }
        public Nullable<int> R_IdAnbar { get; set; }
    }
}
