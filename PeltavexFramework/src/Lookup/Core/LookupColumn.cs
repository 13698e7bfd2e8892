namespace Peltavex.Framework.Lookup.Core
{
    /// <summary>
    /// A column shown in the lookup list; FieldName names the entry in LookupItem.Fields.
    /// </summary>
    public class LookupColumn
    {
        public string FieldName { get; set; }

        public string Caption { get; set; }

        public int Width { get; set; }
    }
}
