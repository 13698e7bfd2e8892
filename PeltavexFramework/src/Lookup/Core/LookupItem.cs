using System.Collections.Generic;

namespace Peltavex.Framework.Lookup.Core
{
    /// <summary>
    /// One row offered by a lookup provider: its id, display text, the source object and the
    /// values of the lookup columns by field name.
    /// </summary>
    public class LookupItem
    {
        public object Id { get; set; }

        public string Text { get; set; }

        public object Value { get; set; }

        public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();
    }
}
