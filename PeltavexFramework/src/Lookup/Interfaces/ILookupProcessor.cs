/*
 * Contract for a step that acts on the analysis of a lookup search.
 */
using Peltavex.Framework.Lookup.Core;

namespace Peltavex.Framework.Lookup.Interfaces
{
    public interface ILookupProcessor
    {
        void Process(LookupSearchAnalysis analysis);
    }
}
