/*
 * FlagCloseTolid, IsMandeh and IsSazmani are bool?, so each can be true, false or null.
 * NumberSanadAnbar and IdSanadAnbar are int? and stay null until stored.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_Tolid
    {
        public int IdTolid { get; set; }
        public string DateTolid { get; set; }
        public string DescTolid { get; set; }
        public Nullable<bool> FlagCloseTolid { get; set; }
        public Nullable<int> NumberSanadAnbar { get; set; }
        public Nullable<int> IdSanadAnbar { get; set; }
        public Nullable<bool> IsMandeh { get; set; }
        public Nullable<bool> IsSazmani { get; set; }
    }
}
