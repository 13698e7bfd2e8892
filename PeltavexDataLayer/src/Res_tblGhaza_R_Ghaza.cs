/*
 * Every value field is non-nullable, so a new instance has zero ids and Tedad 0.
 */
namespace Peltavex.DataLayer
{
    public partial class Res_tblGhaza_R_Ghaza
    {
        public int IdR_Ghaza { get; set; }
        public int R_IdGhaza { get; set; }
        public int R_IdGhazaSub { get; set; }
        public string R_NameGhaza { get; set; }
        public double Tedad { get; set; }
    }
}
