/*
 * Has the int key IdMenu, text TypeMenu, int? Olaviyat and bool? chkRaked, and both nullable
 * fields can read null.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_tblTypeMenu
    {
        public int IdMenu { get; set; }
        public Nullable<int> Olaviyat { get; set; }
        public string TypeMenu { get; set; }
        public Nullable<bool> chkRaked { get; set; }
    }
}
