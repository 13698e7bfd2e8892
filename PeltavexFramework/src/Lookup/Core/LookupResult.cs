using System.Collections.Generic;

namespace Peltavex.Framework.Lookup.Core
{
    /// <summary>
    /// The rows a provider found for a request.
    /// </summary>
    public class LookupResult
    {
        public List<LookupItem> Items { get; } = new List<LookupItem>();
    }
}
