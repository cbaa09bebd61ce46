/*
 * Fills this tray reserve type with data fetched from the service, either by numeric oid or by
 * path, or from an already-fetched contract object. Both Load overloads share one retry loop on
 * the session: they wait for the service to be alive, call LoadNi on the channel, pass the result
 * to LoadData and mark the service alive. Communication and socket errors go to
 * ReliableChannelHelper, which receives the retry counter by reference. Any other error is logged
 * and rethrown.
 */
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using System;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Contracts.Service;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Represents the business object <see cref="TrayReserveType" />.
	/// </summary>
	public sealed partial class TrayReserveType : ServerObjectBase, IReserveType
	{
		#region Private member functions (must only deal with values that are in Proxy coordinate system [original])
		/// This method is the keystone of all c'tors!
		private void Load(int nOid)
		{
			// The counter is passed by reference to the helper calls, so the loop bound is checked
			// against whatever value those helpers leave in it.
			int numRetries = 0;
			while (numRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Pre-Reliable Channel Code-Start
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// While the service is marked down and the session is not initializing, no
						// load is attempted; the helper runs a liveness check and may change the
						// counter, and continue re-tests the loop bound.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetries);
						continue;
					}
					// Pre-Reliable Channel Code-End 

					LoadData(GetChannel().LoadNi(nOid));

					// Post-Reliable Channel Code-Start
					SessionInstance.IsServiceAlive = true;
					// Post-Reliable Channel Code-End 

					return;
				}
				// Pre-Reliable Channel Code-Start
				catch (CommunicationException ce)
				{
					// Only these two exception types count as transient channel failures that lead
					// to another pass of the loop.
					ReliableChannelHelper.HandleCommunicationError(ref numRetries, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref numRetries, se, SessionInstance);
				}
				// Pre-Reliable Channel Code-End 
				catch (Exception e)
				{
					// Every other exception ends the loop at once and reaches the caller after
					// logging.
					Logger.DoLog("TrayReserveType.Load(int nOid): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}
		/// This method is the keystone of all c'tors!
		private void Load(string strPath)
		{
			// Same retry loop as the oid overload, differing only in the key passed to LoadNi.
			int numRetries = 0;
			while (numRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Pre-Reliable Channel Code-Start
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetries);
						continue;
					}
					// Pre-Reliable Channel Code-End 

					LoadData(GetChannel().LoadNi(strPath));

					// Post-Reliable Channel Code-Start
					SessionInstance.IsServiceAlive = true;
					// Post-Reliable Channel Code-End 

					return;
				}
				// Pre-Reliable Channel Code-Start
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref numRetries, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref numRetries, se, SessionInstance);
				}
				// Pre-Reliable Channel Code-End 
				catch (Exception e)
				{
					Logger.DoLog("TrayReserveType.Load(string strPath): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType TypedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType;
			// A null argument, or one of another contract type, makes the as-cast yield null, so
			// nothing is loaded and no error is raised.
			if (TypedData != null)
			{
				LoadData(TypedData);
			}
		}
		#endregion Private member functions
	}
}
