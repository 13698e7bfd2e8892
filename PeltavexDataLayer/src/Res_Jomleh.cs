/*
 * Holds strings plus the int key IdJomleh; DateNamyesh is text, not DateTime.
 */
namespace Peltavex.DataLayer
{
    public partial class Res_Jomleh
    {
        public int IdJomleh { get; set; }
        public string Jomleh { get; set; }
        public string NameGoyandeh { get; set; }
        public string DateNamyesh { get; set; }
    }
}
