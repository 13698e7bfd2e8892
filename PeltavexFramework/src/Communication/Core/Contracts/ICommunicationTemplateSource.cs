/*
 * Contract that loads one template definition by its integer template id.
 */
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Core.Contracts
{
    public interface ICommunicationTemplateSource
    {
        CommunicationTemplateDefinition GetById(int idCommunicationTemplate);
    }
}
