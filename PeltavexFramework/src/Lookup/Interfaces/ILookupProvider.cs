/*
 * Contract for a lookup data source: it describes its columns, runs searches, fetches one item by
 * id and refreshes itself.
 */
using Peltavex.Framework.Lookup.Core;
using System.Collections.Generic;

namespace Peltavex.Framework.Lookup.Interfaces
{
    public interface ILookupProvider
    {
        List<LookupColumn> GetColumns();

        LookupResult Search(LookupRequest request);

        LookupItem GetById(object id);

        void Refresh();
    }
}
