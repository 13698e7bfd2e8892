/*
 * Declares an internal class with no members in the academy business namespace.
 */
using Peltavex.DataLayer.Academy;

namespace Peltavex.Business.Academy
{
    internal class ClassRegisterBLL
    {
    }
}
