/*
 * Declares an internal class named IGridLayoutManager that has no members.
 */
using Peltavex.ViewModels.GridLayout;

namespace Peltavex.Business.GridLayout
{
    class IGridLayoutManager
    {
      
    }
}
