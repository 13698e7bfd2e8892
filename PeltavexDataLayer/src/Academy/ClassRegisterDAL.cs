/*
 * Declares ClassRegisterDAL as an internal class with no members.
 */
namespace Peltavex.DataLayer.Academy
{
    class ClassRegisterDAL
    {
    }
}
