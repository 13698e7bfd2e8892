/*
 * Olaviyat and ItemFound are int? and read as null when their columns are NULL.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_Item
    {
        public int IdDesc { get; set; }
        public string StrDesc { get; set; }
        public Nullable<int> Olaviyat { get; set; }
        public Nullable<int> ItemFound { get; set; }
    }
}
