namespace Peltavex.Framework.Lookup.Core
{
    /// <summary>
    /// The analysis of a search that an ILookupProcessor receives.
    /// </summary>
    public class LookupSearchAnalysis
    {
    }
}
