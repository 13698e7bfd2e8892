/*
 * Builds and caches SMS provider clients by channel and provider key. Resolve first asks the
 * injected resolver for an already registered instance. On a miss it loads the configuration
 * through CommunicationConfigurationBLL and builds a Kavenegar or HiroSms client from the stored
 * settings, sender and endpoint. The new client is registered with the resolver so later calls
 * reuse it. Unknown provider keys or missing configuration yield null, and nothing is registered
 * then.
 */
using System;
using System.Collections.Generic;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Providers.HiroSms;
using Peltavex.Framework.Communication.Providers.Kavenegar;
using Peltavex.Framework.Communication.Providers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationProviderFactory
    {
        private readonly CommunicationConfigurationBLL configurationBLL;
        private readonly ICommunicationProviderResolver providerResolver;
        private readonly CommunicationProviderEndpointBLL endpointBLL;

        /// <summary>
        /// The resolver is required because it serves as the cache for built providers; the
        /// configuration and endpoint helpers are created here.
        /// </summary>
        public CommunicationProviderFactory(ICommunicationProviderResolver providerResolver)
        {
            if (providerResolver == null)
                throw new ArgumentNullException("providerResolver");

            this.providerResolver = providerResolver;
            configurationBLL = new CommunicationConfigurationBLL();
            endpointBLL = new CommunicationProviderEndpointBLL();
        }

        /// <summary>
        /// The cache is checked first, so once a provider is registered, later changes to its
        /// settings or endpoints are not read again through this method for that key pair.
        /// </summary>
        public ICommunicationProvider Resolve(string channelKey, string providerKey, string connectionString)
        {
            ICommunicationProvider existingProvider = providerResolver.Resolve(channelKey, providerKey);
            if (existingProvider != null)
                return existingProvider;

            ICommunicationProvider createdProvider = Create(channelKey, providerKey, connectionString);
            if (createdProvider == null)
                return null;

            // Registration happens only after a successful build; a null result is returned
            // uncached, so the next call tries to build again.
            providerResolver.Register(channelKey, providerKey, createdProvider);
            return createdProvider;
        }

        private ICommunicationProvider Create(string channelKey, string providerKey, string connectionString)
        {
            CommunicationResolvedConfiguration configuration = configurationBLL.Resolve(channelKey, providerKey, connectionString);
            if (configuration == null || configuration.Provider == null)
                return null;

            // Matching ignores case, so "kavenegar" also selects this branch; any other key
            // returns null even when its configuration exists.
            if (string.Equals(providerKey, "Kavenegar", StringComparison.OrdinalIgnoreCase))
            {
                return CreateKavenegarProvider(configuration, connectionString);
            }

            if (string.Equals(providerKey, "HiroSms", StringComparison.OrdinalIgnoreCase))
            {
                return CreateHiroSmsProvider(configuration);
            }

            return null;
        }

        private ICommunicationProvider CreateKavenegarProvider(
            CommunicationResolvedConfiguration configuration,
            string connectionString)
        {
            Dictionary<string, string> settings = configuration.Settings;

            // Kavenegar reads its endpoint through endpointBLL.GetDefault rather than
            // configuration.Endpoint, so the first-active fallback of
            // CommunicationConfigurationBLL does not apply; with no default or a blank BaseUrl the
            // fixed URL is used.
            string endpointUrl = GetDefaultEndpointUrl(
                configuration.Provider.IdCommunicationProvider,
                connectionString,
                "https://api.kavenegar.ir/v1");

            // A missing or blank ApiKey becomes null, and the timeout falls back to 30 seconds.
            KavenegarProviderOptions options = new KavenegarProviderOptions
            {
                ApiKey = GetSetting(settings, "ApiKey"),
                BaseUrl = endpointUrl,
                TimeoutSeconds = GetIntSetting(settings, "TimeoutSeconds", 30)
            };

            // Without a default sender, SenderAddress keeps whatever the options object starts
            // with.
            if (configuration.Sender != null)
            {
                options.SenderAddress = configuration.Sender.SenderNumber;
            }

            return new KavenegarProvider(options);
        }
        private ICommunicationProvider CreateHiroSmsProvider(CommunicationResolvedConfiguration configuration)
        {
            Dictionary<string, string> settings = configuration.Settings;

            // HiroSms uses the endpoint already picked by CommunicationConfigurationBLL.Resolve,
            // trimmed; with no endpoint the string is empty.
            string endpointUrl = configuration.Endpoint == null
                ? string.Empty
                : (configuration.Endpoint.BaseUrl ?? string.Empty).Trim();

            // The URL decides the mode, and only the address for that mode comes from the
            // endpoint, while the other takes its fixed value. Example: an endpoint ending in
            // send.php gives Url mode, sets UrlApiBaseAddress to that URL and sets BaseUrl to the
            // fixed REST address.
            HiroSmsApiMode apiMode = GetHiroApiModeByUrl(endpointUrl);

            // A missing Token becomes null; SendType falls back to "0" and the timeout to 30 when
            // absent or blank.
            HiroSmsProviderOptions options = new HiroSmsProviderOptions
            {
                Token = GetSetting(settings, "Token"),
                ApiMode = apiMode,

                BaseUrl = apiMode == HiroSmsApiMode.Rest
                    ? endpointUrl
                    : "http://203.0.113.76/api/v1/rest",

                UrlApiBaseAddress = apiMode == HiroSmsApiMode.Url
                    ? endpointUrl
                    : "http://my.hiro-sms.com/wbs/url/send.php",

                SendType = GetSetting(settings, "SendType", "0"),
                TimeoutSeconds = GetIntSetting(settings, "TimeoutSeconds", 30)
            };

            if (configuration.Sender != null)
            {
                options.SenderAddress = configuration.Sender.SenderNumber;
            }

            return new HiroSmsProvider(options);
        }
        /// <summary>
        /// Returns the trimmed value, or defaultValue when the dictionary is null, the key is
        /// absent or the value is blank; lookups ignore case because GetSettingsDictionary builds
        /// the dictionary with OrdinalIgnoreCase.
        /// </summary>
        private string GetSetting(
            Dictionary<string, string> settings,
            string key,
            string defaultValue = null)
        {
            if (settings == null)
            {
                return defaultValue;
            }

            string value;

            if (!settings.TryGetValue(key, out value))
            {
                return defaultValue;
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }

            return value.Trim();
        }

        /// <summary>
        /// Example: "45" or " 45 " gives 45, since GetSetting trims first; "abc", "0", "-5" or a
        /// missing key give defaultValue.
        /// </summary>
        private int GetIntSetting(
            Dictionary<string, string> settings,
            string key,
            int defaultValue)
        {
            int value;

            if (!int.TryParse(
                    GetSetting(settings, key),
                    out value))
            {
                return defaultValue;
            }

            if (value <= 0)
            {
                return defaultValue;
            }

            return value;
        }
        /// <summary>
        /// Falls back when there is no default endpoint or its BaseUrl is blank; otherwise returns
        /// BaseUrl trimmed.
        /// </summary>
        private string GetDefaultEndpointUrl(
            int idCommunicationProvider,
            string connectionString,
            string fallbackUrl)
        {
            CommunicationProviderEndpointInfo endpoint = endpointBLL.GetDefault(
                idCommunicationProvider,
                connectionString);

            if (endpoint == null)
                return fallbackUrl;

            if (string.IsNullOrWhiteSpace(endpoint.BaseUrl))
                return fallbackUrl;

            return endpoint.BaseUrl.Trim();
        }

        private HiroSmsApiMode GetHiroApiMode(string value)
        {
            if (string.Equals(value, "Url", StringComparison.OrdinalIgnoreCase))
            {
                return HiroSmsApiMode.Url;
            }

            return HiroSmsApiMode.Rest;
        }
        /// <summary>
        /// Detection is a case-insensitive substring search, so send.php anywhere in the URL, even
        /// in a query string, means Url mode; blank input gives Rest.
        /// </summary>
        private HiroSmsApiMode GetHiroApiModeByUrl(string baseUrl)
        {
            if (string.IsNullOrWhiteSpace(baseUrl))
                return HiroSmsApiMode.Rest;

            if (baseUrl.Trim().IndexOf("send.php", StringComparison.OrdinalIgnoreCase) >= 0)
                return HiroSmsApiMode.Url;

            return HiroSmsApiMode.Rest;
        }
    }
}
