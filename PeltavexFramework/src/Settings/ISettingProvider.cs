/*
 * Contract that supplies a list of setting definitions.
 */
using System.Collections.Generic;

namespace Peltavex.Framework.Settings
{
    public interface ISettingProvider
    {
        List<SettingDefinition> GetDefinitions();
    }
}
