namespace Peltavex.Framework.Lookup.Core
{
    /// <summary>
    /// What the user typed and how many rows the provider may return.
    /// </summary>
    public class LookupRequest
    {
        public string SearchText { get; set; }

        public int TopCount { get; set; }
    }
}
