/*
 * Loads one communication template by id through the template business logic and maps it to the
 * framework's template definition. The connection string is fixed at construction.
 */
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication;
using System;

namespace Peltavex.Business.Communication.Sources
{
    public class SqlCommunicationTemplateSource : ICommunicationTemplateSource
    {
        private readonly string connectionString;
        private readonly CommunicationTemplateBLL templateBLL;

        public SqlCommunicationTemplateSource(string connectionString)
        {
            // Blank connection strings are rejected up front, as in the other sources.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("رشته اتصال به دیتابیس مشخص نشده است.", "connectionString");
            }

            this.connectionString = connectionString;
            this.templateBLL = new CommunicationTemplateBLL();
        }

        public CommunicationTemplateDefinition GetById(int idCommunicationTemplate)
        {
            CommunicationTemplateInfo row = templateBLL.GetTemplate(idCommunicationTemplate, connectionString);

            // A missing template returns null instead of throwing.
            if (row == null)
            {
                return null;
            }

            return new CommunicationTemplateDefinition
            {
                IdCommunicationTemplate = row.IdCommunicationTemplate,
                IdCommunicationEvent = row.IdCommunicationEvent,
                TemplateTitle = row.TemplateTitle,
                TemplateText = row.BodyTemplate,
                IsActive = row.IsActive
            };
        }
    }
}
