/*
 * Business rules for a provider's endpoints: reads, saves, deletes and choosing the default.
 * Non-positive ids make reads and deletes return an empty list, null or false without calling the
 * data layer, while SetDefault throws for them. Save validates the whole record first, so an
 * invalid endpoint never reaches CommunicationProviderEndpointDAL.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationProviderEndpointBLL
    {
        private readonly CommunicationProviderEndpointDAL dal;

        public CommunicationProviderEndpointBLL()
        {
            dal = new CommunicationProviderEndpointDAL();
        }

        public List<CommunicationProviderEndpointInfo> GetByProvider(int idCommunicationProvider, string connectionString)
        {
            // An id of 0 or less gives an empty list, never null, so
            // CommunicationConfigurationBLL.Resolve can call FirstOrDefault on the result without
            // a null check.
            if (idCommunicationProvider <= 0)
                return new List<CommunicationProviderEndpointInfo>();

            return dal.GetByProvider(idCommunicationProvider, connectionString);
        }

        public CommunicationProviderEndpointInfo GetDefault(int idCommunicationProvider, string connectionString)
        {
            if (idCommunicationProvider <= 0)
                return null;

            return dal.GetDefault(idCommunicationProvider, connectionString);
        }

        /// <summary>
        /// An insert returns the id produced by the data layer; an update returns the id already on
        /// info, so callers get an id either way.
        /// </summary>
        public int Save(CommunicationProviderEndpointInfo info, bool isNew, string connectionString)
        {
            Validate(info);

            if (isNew)
            {
                return dal.Insert(info, connectionString);
            }

            dal.Update(info, connectionString);
            return info.IdCommunicationProviderEndpoint;
        }

        public bool Delete(int idCommunicationProviderEndpoint, string connectionString)
        {
            if (idCommunicationProviderEndpoint <= 0)
                return false;

            return dal.Delete(idCommunicationProviderEndpoint, connectionString);
        }

        /// <summary>
        /// Unlike the read methods, bad ids throw here; userName is passed through to the data
        /// layer.
        /// </summary>
        public void SetDefault(int idCommunicationProvider, int idCommunicationProviderEndpoint, string userName, string connectionString)
        {
            if (idCommunicationProvider <= 0)
                throw new InvalidOperationException("ارائه‌دهنده سرویس مشخص نشده است.");

            if (idCommunicationProviderEndpoint <= 0)
                throw new InvalidOperationException("مسیر اتصال مشخص نشده است.");

            dal.SetDefault(idCommunicationProvider, idCommunicationProviderEndpoint, userName, connectionString);
        }

        /// <summary>
        /// Checks run in order and the first failure throws: null, provider id, title, URL text,
        /// URL form, scheme, then priority.
        /// </summary>
        private static void Validate(CommunicationProviderEndpointInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            if (info.IdCommunicationProvider <= 0)
                throw new InvalidOperationException("ارائه‌دهنده سرویس مشخص نشده است.");

            if (string.IsNullOrWhiteSpace(info.EndpointTitle))
                throw new InvalidOperationException("عنوان مسیر اتصال را وارد کنید.");

            if (string.IsNullOrWhiteSpace(info.BaseUrl))
                throw new InvalidOperationException("آدرس مسیر اتصال را وارد کنید.");

            Uri uri;
            // The URL is trimmed only for this check; the stored BaseUrl keeps any surrounding
            // spaces. A relative path fails here, and an absolute address with an ftp scheme fails
            // the scheme check below.
            if (!Uri.TryCreate(info.BaseUrl.Trim(), UriKind.Absolute, out uri))
                throw new InvalidOperationException("آدرس مسیر اتصال معتبر نیست.");

            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                throw new InvalidOperationException("آدرس مسیر اتصال باید با http یا https آغاز شود.");

            // Priority must be 1 or more; zero or negative values are rejected.
            if (info.Priority <= 0)
                throw new InvalidOperationException("اولویت مسیر باید بیشتر از صفر باشد.");
        }
    }
}
