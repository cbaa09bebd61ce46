namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   #region Using Directives
   using System;
   using Cyretix.As.Oib.Common.Proxy.Logging;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
   using Cyretix.As.Oib.SiplacePro.Proxy.Types;
   #endregion

    /// <summary>
    /// The component-based maximum setup count column is read by the setup optimizer (Feeder-Based
    /// Setup Optimization, Chip Mounter-Based Setup Optimization, and
    /// Component Splitting) to determine the maximum allowed physical count per
    /// setup of a component. If this number is not specified then the setup
    /// count is computed using the MaxSetupCount column in the Component table.
    /// When these MaxSetupCount setup data overrides are required, this column
    /// and the IgnoreMaximumSetupCount must be used together.
    /// If the Ignore flag is false then a setup can be split across pick-cluster
    /// boundaries, but if it is true then setups cannot be split across
    /// pick-cluster boundaries. This means that if this number is greater than the
    /// pick size of the feeder, then there may be imbalanced setups, thereby
    /// compromising the optimality of the solution.
    /// </summary>
   public sealed partial class ComponentMaxSetupCount
   {
		#region Custom Code
		#region Additional ComponentMaxSetupCount Constructors and BaseClass Overrides
        /// <summary>
        /// Instantiates a new instance of ComponentMaxSetupCount class.
        /// </summary>
        /// <param name="nMaxSetupCount">Maximum setup count.</param>
        /// <param name="bIgnore">Ignore value.</param>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentMaxSetupCount(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ComponentMaxSetupCount(int? nMaxSetupCount, bool? bIgnore)
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentMaxSetupCount(nMaxSetupCount,bIgnore)");
            // Creation runs inside a transaction on this session; Commit runs after the loop
            // whether or not creation succeeded.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int currentAttempt = 0;
                while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                            continue;
                        }
                        else
                        {
                            // A fresh data object is built on every attempt, so a retry never
                            // reuses a half-filled one.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount();
                            // A null argument leaves the field at the data contract's own default,
                            // so the server chooses the value.
                            if (nMaxSetupCount != null) data.MaxSetupCount = (int)nMaxSetupCount;
                            if (bIgnore != null) data.Ignore = (bool)bIgnore;
                            // The server returns the created object, including its assigned OID,
                            // and that result is what gets loaded, not the local data.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                        // identically to communication exceptions
                        ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ComponentMaxSetupCount(int? nMaxSetupCount,bool? bIgnore): Got exception!", Logger.LogLevel.ERROR, e); // Log
                        throw;
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Instantiates a new instance of ComponentMaxSetupCount class.
        /// </summary>
        /// <param name="nMaxSetupCount">Maximum setup count.</param>
        /// <param name="bIgnore">Ignore value.</param>
        /// <param name="session">Session instance.</param>
        public ComponentMaxSetupCount(int? nMaxSetupCount, bool? bIgnore, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentMaxSetupCount(nMaxSetupCount,bIgnore)");
            // Same flow as the obsolete overload, but the transaction and channel use the session
            // passed in.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int currentAttempt = 0;
                while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                            continue;
                        }
                        else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount();
                            // A null argument leaves the field at the data contract's own default,
                            // so the server chooses the value.
                            if (nMaxSetupCount != null) data.MaxSetupCount = (int)nMaxSetupCount;
                            if (bIgnore != null) data.Ignore = (bool)bIgnore;
                            // The server returns the created object, including its assigned OID,
                            // and that result is what gets loaded.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                        // identically to communication exceptions
                        ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ComponentMaxSetupCount(int? nMaxSetupCount,bool? bIgnore, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e); // Log
                        throw;
                    }
                }
                trans.Commit();
            }
        }
        #endregion
		#endregion
   }
}
