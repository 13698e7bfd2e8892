/*
 * Wraps one CommunicationTemplateDAL for message templates: listing, reading by id, saving,
 * deleting and looking up an id by key.
 */
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationTemplateBLL
    {

        private readonly CommunicationTemplateDAL dal;

        public CommunicationTemplateBLL()
        {
            dal = new CommunicationTemplateDAL();
        }

        public DataTable GetTemplates(string connectionString)
        {
            return dal.GetTemplates(connectionString);
        }


		public CommunicationTemplateInfo GetTemplate(
    int idCommunicationTemplate,
    string connectionString)
		{
			// Ids of zero or below return null without a database call.
			if (idCommunicationTemplate <= 0)
				return null;

			return dal.GetTemplate(
				idCommunicationTemplate,
				connectionString);
		}



		/// <summary>
		/// Returns the template id: the value from InsertTemplate for a new template, or the id
		/// already in info after an update. A null info returns 0 and saves nothing.
		/// </summary>
		public int Save(
    CommunicationTemplateInfo info,
    bool isNew,
    string connectionString)
		{
			if (info == null)
				return 0;

			if (isNew)
			{
				return dal.InsertTemplate(
					info,
					connectionString);
			}

			dal.UpdateTemplate(
				info,
				connectionString);

			return info.IdCommunicationTemplate;
		}
		public void Delete(
    int idCommunicationTemplate,
    string connectionString)
		{
			dal.Delete(idCommunicationTemplate, connectionString);
		}
		public int GetTemplateIdByKey(
    string templateKey,
    string connectionString)
		{
			return dal.GetTemplateIdByKey(
				templateKey,
				connectionString);
		}
	}
}
