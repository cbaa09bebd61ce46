/*
 * Creates a new ConveyorShuttleOption on the server with initial values taken from the caller, in
 * two constructor variants that share one flow. Each opens a transaction scope and builds a
 * contract data object from the arguments that are not null. It sends that object through
 * CreateWithInitialData and loads the returned server data into this proxy with LoadData.
 * Communication and socket failures go to ReliableChannelHelper, which advances the shared attempt
 * counter by reference. Any other exception is logged and rethrown. The first variant uses the
 * session that SessionInstance supplies without an argument, and the second binds to an explicit
 * session through the base constructor.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ServiceModel;
	using System.Net.Sockets;

	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

	using Proxy = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using ProxyInterface = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
	using ProxyCollections = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;

	using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;

	using AID = Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId;
	using PID = Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId;

	public sealed partial class ConveyorShuttleOption 
	{
		/// <summary>
		/// Attempts to create a ConveyorShuttleOption 
		/// </summary>
		/// <param name="objStaticShuttleOption">Value for the property StaticShuttleOption</param>
		/// <param name="bUseLaneSettingsOfNeighbourDevice">Value for the property UseLaneSettingsOfNeighbourDevice</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use ConveyorShuttleOption(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public ConveyorShuttleOption(StaticConveyorShuttleOption objStaticShuttleOption,bool? bUseLaneSettingsOfNeighbourDevice)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption(objStaticShuttleOption==null?0:objStaticShuttleOption.OID,bUseLaneSettingsOfNeighbourDevice)");
			}
			// The scope wraps the whole retry loop, and Commit runs once the loop is left by break
			// or by the counter reaching MaxNumberOfRetryAttempts. A rethrown exception leaves the
			// using block without reaching Commit.
			using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
			{
				int nNumberOfAttempts = 0;
				// No line here increments nNumberOfAttempts; only ForceCheckAlive and
				// HandleCommunicationError change it through ref, so they decide when the loop
				// stops.
				while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
				{
					try 
					{
						// While the service is marked dead and the session is not initializing, a
						// liveness check replaces the create call, and continue re-tests the loop
						// with the counter the helper left.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
							continue;
						}
						Contracts.Data.Business.Objects.ConveyorShuttleOption creationData = new Contracts.Data.Business.Objects.ConveyorShuttleOption();
						// A null argument leaves the matching field of creationData unset, so the
						// server receives only the values the caller supplied.
						if (objStaticShuttleOption != null) 
						{
							creationData.StaticShuttleOption = objStaticShuttleOption.OID;
						}
						if (bUseLaneSettingsOfNeighbourDevice != null) 
						{
							creationData.UseLaneSettingsOfNeighbourDevice = (bool)bUseLaneSettingsOfNeighbourDevice;
						}
						// IsServiceAlive is set to true only after the create call and LoadData
						// have both returned without an exception.
						LoadData(GetChannel().CreateWithInitialData(creationData));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException examination)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
					}
					catch (SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("ConveyorShuttleOption(ProxyBiz.StaticConveyorShuttleOption objStaticShuttleOption,bool? bUseLaneSettingsOfNeighbourDevice): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				ts.Commit();
			}
		}
		/// <summary>
		/// Same steps as the constructor above, but base(session) makes SessionInstance refer to
		/// the given session, so the channel, retry limit and transaction all belong to that
		/// session.
		/// </summary>
		public ConveyorShuttleOption(StaticConveyorShuttleOption objStaticShuttleOption,bool? bUseLaneSettingsOfNeighbourDevice, Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption(objStaticShuttleOption==null?0:objStaticShuttleOption.OID,bUseLaneSettingsOfNeighbourDevice)");
			}
			using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
			{
				int nNumberOfAttempts = 0;
				while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
				{
					try 
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
							continue;
						}
						Contracts.Data.Business.Objects.ConveyorShuttleOption creationData = new Contracts.Data.Business.Objects.ConveyorShuttleOption();
						if (objStaticShuttleOption != null) 
						{
							creationData.StaticShuttleOption = objStaticShuttleOption.OID;
						}
						if (bUseLaneSettingsOfNeighbourDevice != null) 
						{
							creationData.UseLaneSettingsOfNeighbourDevice = (bool)bUseLaneSettingsOfNeighbourDevice;
						}
						LoadData(GetChannel().CreateWithInitialData(creationData));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException examination)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
					}
					catch (SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("ConveyorShuttleOption(ProxyBiz.StaticConveyorShuttleOption objStaticShuttleOption,bool? bUseLaneSettingsOfNeighbourDevice, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				ts.Commit();
			}
		}
	}
}
