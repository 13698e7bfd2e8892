/*
 * The int key IdMiz has the same type as Res_Sefaresh.IdMiz, and txtNumberMiz and txtZarfiyat are
 * int?.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_Miz
    {
        public int IdMiz { get; set; }
        public string cmbGroup { get; set; }
        public Nullable<int> txtNumberMiz { get; set; }
        public Nullable<int> txtZarfiyat { get; set; }
    }
}
