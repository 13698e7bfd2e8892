/*
 * Contract for creating a new lookup item or editing one found by id, each returning the resulting
 * item.
 */
using Peltavex.Framework.Lookup.Core;

namespace Peltavex.Framework.Lookup.Interfaces
{
    public interface ILookupEditor
    {
        LookupItem CreateNew();
        LookupItem Edit(object id);
    }
}
