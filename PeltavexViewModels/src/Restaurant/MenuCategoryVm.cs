/*
 * Describes a menu category with an id, an Olaviyat number, a TypeMenu text and an image as bytes.
 * The three chk flags are independent booleans.
 */
namespace Peltavex.ViewModels.Restaurant
{
    public class MenuCategoryVm
    {
        public int IdMenu { get; set; }
        public int Olaviyat { get; set; }
        public string TypeMenu { get; set; }
        public byte[] ImageType { get; set; }

        public bool chkInStand { get; set; }
        public bool chkInTablet { get; set; }
        public bool chkInSite { get; set; }
    }
}
