/*
 * Holds four txtMesre strings plus NameShaer and DateForNamyesh, keyed by the int IdSher; the date
 * is text.
 */
namespace Peltavex.DataLayer
{
    public partial class Res_Sher
    {
        public int IdSher { get; set; }
        public string txtMesre1 { get; set; }
        public string txtMesre2 { get; set; }
        public string txtMesre3 { get; set; }
        public string txtMesre4 { get; set; }
        public string NameShaer { get; set; }
        public string DateForNamyesh { get; set; }
    }
}
