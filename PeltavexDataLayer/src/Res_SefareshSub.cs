/*
 * R_IdSefaresh shares its int type with Res_Sefaresh.IdSefaresh. Radif is int?, and nothing in the
 * class keeps it unique or ordered.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_SefareshSub
    {
        public int IdSefareshSub { get; set; }
        public Nullable<int> R_IdSefaresh { get; set; }
        public Nullable<int> Radif { get; set; }
        public Nullable<int> IdMenu { get; set; }
        public string NameMenu { get; set; }
        /// <summary>
        /// TedadSefaresh, CurMenu and CurMenuTotal are separate double? columns. The class does not
        /// compute CurMenuTotal, so with TedadSefaresh 3 and CurMenu 50 it stays null until code
        /// sets it.
        /// </summary>
        public Nullable<double> TedadSefaresh { get; set; }
        public Nullable<double> CurMenu { get; set; }
        public Nullable<double> CurMenuTotal { get; set; }
        public string DescSub { get; set; }
        public Nullable<int> NumberMiz { get; set; }
        public Nullable<int> NumberSandali { get; set; }
        public Nullable<int> ValNoeCur { get; set; }
        public string UserNewName { get; set; }
        public Nullable<int> UserNewCode { get; set; }
        public string UserNewDateTime { get; set; }
        public Nullable<bool> FlagCancel { get; set; }
        public string MahalChap { get; set; }
        public Nullable<bool> FlagGhatee { get; set; }
        public Nullable<bool> FlagSanadAnbar { get; set; }
    }
}
