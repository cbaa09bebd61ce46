/*
 * Builds WCF channel factories for the SIPLACE Pro proxy, both for calls to the service and for
 * callback endpoints, and works out callback addresses. Each address is taken first from
 * SessionManager runtime values, then from appSettings or the proxy configuration section.
 * Timeouts and synchronization settings are read from appSettings into static fields on first
 * access and reused by every factory built afterwards. The timeout setters override those values
 * at runtime. GetChannelFactory writes the first endpoint it uses back into SessionManager, which
 * changes where later calls without a session address go.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using System;
using System.Linq;
using Cyretix.As.Oib.SiplacePro.Contracts;
using System.ServiceModel;
using System.Configuration;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Cyretix.As.Oib.Common.ServiceModel.Behaviors;

namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    internal class ProxyEndpointHelper : EndpointHelper
    {
        #region fields
        /// <summary>
        /// TimeSpan.Zero means "not read yet": each getter below reloads from appSettings while its
        /// field is zero. A configured zero is therefore re-read on every access, and assigning
        /// zero through a setter brings back the configured value or default.
        /// </summary>
        private static TimeSpan s_receiveTimeout = TimeSpan.Zero;
        private static TimeSpan s_openTimeout = TimeSpan.Zero;
        private static TimeSpan s_closeTimeout = TimeSpan.Zero;
        private static TimeSpan s_sendTimeout = TimeSpan.Zero;
        private static TimeSpan s_synchronizeFrequency = TimeSpan.Zero;
        /// <summary>
        /// null means "not read yet" for the two string settings, which are shared by all callers
        /// in the process.
        /// </summary>
        private static string s_globalServiceEndpoint = null;
        private static string s_callbackEndpointBase = null;
        /// <summary>
        /// Nullable so that a configured false can be cached separately from the unread state.
        /// </summary>
        private static bool? s_synchronizeCachedObjects = null;
        #endregion fields

        #region methods

        /// <summary>
        /// When SessionManager has a callback base, the factory is built directly on base plus
        /// appender with fixed callback timeouts. Otherwise the named configuration is resolved
        /// against the appSettings callback base by GetChannelFactoryInternal, with no timeouts
        /// passed.
        /// </summary>
        internal static ChannelFactory<T> GetChannelFactoryForCallback<T>(string strName, string strAppender)
        {
            ChannelFactory<T> cf = null;
            if (!string.IsNullOrEmpty(SessionManager.CurrentCallbackEndpointBase))
            {
                string endpointString = SessionManager.CurrentCallbackEndpointBase + @"\" + strAppender;
                // By the argument order used in GetChannelFactory, this sets close, open and send
                // to one hour and receive to TimeSpan.MaxValue. The last flag is true here and
                // false for service factories.
                Binding callbackBinding = CreateBindingFromEndpointString(endpointString, "", 
                    TimeSpan.FromHours(1), 
                    TimeSpan.FromHours(1), 
                    TimeSpan.MaxValue, 
                    TimeSpan.FromHours(1), true);
                cf = new ChannelFactory<T>(callbackBinding, new EndpointAddress(endpointString));
            }
            else
            {
                cf = ProxyEndpointHelper.GetChannelFactoryInternal<T>(
                    strName,
                    CallbackEndpointBase,
                    true);
            }

            return cf;
        }

        /// <summary>
        /// Resolution order: session callback base plus appender, then the appSettings base plus appender,
        /// then the matching entry of the configuration section. The result goes through
        /// ReplaceLocalhost in every case.
        /// </summary>
        internal static string GetCallbackAddress(string strAppender)
        {
            string strRet = null;
            if (!string.IsNullOrEmpty(SessionManager.CurrentCallbackEndpointBase))
            {
                strRet = SessionManager.CurrentCallbackEndpointBase + @"\" + strAppender;
            }
            else
            {
                if (string.IsNullOrEmpty(CallbackEndpointBase))
                {
                    //Try to grab it from the Cyretix.As.Oib.Proxy->CallbackConfigurationSection
                    SIPLACEProProxyConfigurationSection section = SIPLACEProProxyConfigurationSection.GetSection();
                    if (section == null)
                    {
                        // Reached only when the session base and the appSettings base are both
                        // empty and the section is absent.
                        throw new ConfigurationErrorsException("SessionManager.CurrentCallbackEndpointBase is not set " +
                             ",Cyretix.As.OIB.SiplacePro.Proxy.CallbackEndpointBase was not specified in the appSettings section of the configuration file, and no configuration section was found for SIPLACE Pro.  One of these items must exist in the configuration for the SIPLACE Pro Proxy to work.  Please update your configuration or set the CurrentCallbackEndpointBase value of the SessionManager at runtime.");
                    }
                    // An appender matching none of these four cases leaves strRet null, and that
                    // null is what ReplaceLocalhost receives.
                    switch (strAppender)
                    {
                        case "SubscriptionServiceCallback":
                            strRet = section.SubscriptionServiceCallback;
                            break;
                        case "TransactionNotificationServiceCallback":
                            strRet = section.TransactionNotificationServiceCallback;
                            break;
                        case "ClientUpdateServiceCallback":
                            strRet = section.ClientUpdateServiceCallback;
                            break;
                        case "SystemMonitorCallback":
                            strRet = section.SystemMonitorCallback;
                            break;
                    }
                }
                else
                {
                    // The configured base is combined with the appender, like the session
                    // base path.
                    strRet = CallbackEndpointBase + @"\" + strAppender;
                }
            }
            
            // Applied to every source, so an address that is set directly also gets this rewrite.
            strRet = ReplaceLocalhost(strRet);

            return strRet;
        }

        /// <summary>
        /// session must not be null, because its EndpointAddress is read before any fallback. The
        /// address is taken from the session, then from SessionManager's current endpoint, then
        /// from the named configuration resolved against the appSettings endpoint.
        /// </summary>
        internal static ChannelFactory<T> GetChannelFactory<T>(string strName, Session session ) 
        {
            ChannelFactory<T> cf;

            TimeSpan sndTimeout = SendTimeout;
            TimeSpan opnTimeout = OpenTimeout;

            // This contract always uses a 1 minute open and a 5 minute send timeout, whatever is
            // configured.
            if (strName == "ICheckAliveEnhanced")
            {
                opnTimeout = TimeSpan.FromMinutes(1);
                sndTimeout = TimeSpan.FromMinutes(5);
            }

            string endpointAddress = null;

            //Attempt to get the session endpoint from its session
            if (session.EndpointAddress != null)
            {
                endpointAddress = session.EndpointAddress.ToString();
            }
            //Attempt to get the session endpoint from the current session
            else if (SessionManager.CurrentSessionEndpoint != null)
            {
                endpointAddress = SessionManager.CurrentSessionEndpoint.ToString();
            }
            
            //If we have one now, use it to build the channelfactory
            if (!string.IsNullOrEmpty(endpointAddress))
            {
                // Close and receive come from the configured values; open and send may carry the
                // override above.
                Binding binding = ProxyEndpointHelper.CreateBindingFromEndpointString(
                    endpointAddress, "",
                    CloseTimeout,
                    opnTimeout, ReceiveTimeout,
                    sndTimeout, false);

                cf = new ChannelFactory<T>(binding, new EndpointAddress(endpointAddress));
            }
            else
            {
                cf = ProxyEndpointHelper.GetChannelFactoryInternal<T>(
                            strName,
                            GlobalServiceEndpoint,
                            false,
                            CloseTimeout,
                            opnTimeout, ReceiveTimeout,
                            sndTimeout);
            }

            // After this, later calls whose session has no address take the second branch and
            // reuse this endpoint.
            SessionManager.SetCurrentSessionEndpointIfNotSet(cf.Endpoint.Address);

          
            // Both behaviors are added before the factory is returned, so channels the caller
            // creates from it carry them.
            cf.Endpoint.AddClientIdBehavior();

            cf.Endpoint.AddWellKnownApplicationBehavior(Constants.ContractsVersion);
         
            return cf;
        }
     
        
        internal static bool SynchronizeCachedObjects
        {
            get 
            {
                if (!s_synchronizeCachedObjects.HasValue)
                {
                    // Defaults to true when the setting is absent.
                    s_synchronizeCachedObjects = GetAppSettingBool("Cyretix.As.Oib.SiplacePro.Proxy.SynchronizeCachedObjects", true);
                }

                return s_synchronizeCachedObjects.Value; 
            }
        }

        internal static TimeSpan SynchronizeFrequency
        {
            get
            {
                if (s_synchronizeFrequency == TimeSpan.Zero)
                {
                    // Defaults to 5 minutes. A configured zero keeps the field at its sentinel, so
                    // it is looked up again on each read.
                    s_synchronizeFrequency = GetTS("Cyretix.As.Oib.SiplacePro.Proxy.SynchronizeFrequency", TimeSpan.FromMinutes(5));
                }
                return s_synchronizeFrequency;
            }

        }

        internal static string CallbackEndpointBase
        {
            get
            {
                if (s_callbackEndpointBase == null)
                {
                    // Defaults to an empty string, which makes GetCallbackAddress fall back to the
                    // configuration section.
                    s_callbackEndpointBase = GetAppSettingString("Cyretix.As.Oib.SiplacePro.Proxy.CallbackEndpointBase", "");
                }
                return s_callbackEndpointBase;
            }
        }

        internal static string GlobalServiceEndpoint
        {
            get
            {
                if (s_globalServiceEndpoint == null)
                {
                    // Used only when neither the session nor SessionManager supplies an endpoint
                    // address.
                    s_globalServiceEndpoint = GetAppSettingString(
                        "Cyretix.As.Oib.SiplacePro.Proxy.Endpoint", "");
                }
                return s_globalServiceEndpoint;
            }

        }

        internal static TimeSpan ReceiveTimeout
        {
            get
            {
                if (s_receiveTimeout == TimeSpan.Zero)
                {
                    // Defaults to TimeSpan.MaxValue, so received calls do not time out unless
                    // configured.
                    s_receiveTimeout = GetTS("Cyretix.As.Oib.SiplacePro.Proxy.ReceiveTimeout", TimeSpan.MaxValue);

                }
                return s_receiveTimeout;
            }
            // Assigning TimeSpan.Zero does not disable the timeout; the next read loads the
            // setting again.
            set
            {
                s_receiveTimeout = value;
            }
        }

        internal static TimeSpan OpenTimeout
        {
            get
            {
                if (s_openTimeout == TimeSpan.Zero)
                {
                    // Defaults to 1 minute; ICheckAliveEnhanced factories ignore this value.
                    s_openTimeout = GetTS("Cyretix.As.Oib.SiplacePro.Proxy.OpenTimeout", TimeSpan.FromMinutes(1));
                }
               
                return s_openTimeout;
            }
            set
            {
                s_openTimeout = value;
            }
        }

        internal static TimeSpan CloseTimeout
        {
            get
            {
                if (s_closeTimeout == TimeSpan.Zero)
                {
                    s_closeTimeout = GetTS("Cyretix.As.Oib.SiplacePro.Proxy.CloseTimeout", TimeSpan.FromMinutes(1));
                }
                return s_closeTimeout;
            }
            set
            {
                s_closeTimeout = value;
            }
        }

        internal static TimeSpan SendTimeout
        {
            get
            {
                if (s_sendTimeout == TimeSpan.Zero)
                {
                    // Defaults to 1 hour; ICheckAliveEnhanced uses 5 minutes instead.
                    s_sendTimeout = GetTS("Cyretix.As.Oib.SiplacePro.Proxy.SendTimeout", TimeSpan.FromHours(1));
                }
                return s_sendTimeout;
            }
            set
            {
                s_sendTimeout = value;
            }
        }
        #endregion methods

    }
}
