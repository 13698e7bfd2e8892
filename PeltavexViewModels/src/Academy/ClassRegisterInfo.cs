/*
 * Registers a subscriber in a class, with the date as text and whole-number money fields.
 * FinalAmount is stored as given and is not derived here.
 */
namespace Peltavex.ViewModels.Academy
{
    public class ClassRegisterInfo
    {
        public int IdRegister { get; set; }
        public int IdClass { get; set; }
        public int IdMoshtarek { get; set; }

        public string RegisterDate { get; set; }

        public long TuitionFee { get; set; }
        public long Discount { get; set; }
        public long FinalAmount { get; set; }

        public string Description { get; set; }
    }
}
