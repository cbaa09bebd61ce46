/*
 * Exposes part of the tray reserve type proxy's properties. Some forward to a remote channel keyed
 * by this object's OID, and others serve locally cached fields. The three margin properties read
 * and write the server on every access. The asymmetry flags, base type ID and default feeder type
 * return cached fields; on set they push the new value to the server, record the old value with
 * RollbackManager, then update the field. Each remote call runs inside the same retry loop over
 * SessionInstance, which checks liveness first and routes communication and socket failures to
 * ReliableChannelHelper, and writes are wrapped in a TransactionScope committed after the loop.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
using System;
using System.ServiceModel;
using System.Drawing.Design;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using BizTypesProxy=Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using BizInterfacesProxy=Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using BizObjectsProxy=Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using  Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

/// <summary>
/// TrayReserveType
/// </summary>

	public sealed partial class TrayReserveType :  Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType
	{
		#region Properties
		/// <summary>
		/// Gets/Sets the top margin of a waffle pack tray (in mm's).Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.
		/// </summary>
			[DefaultValue(2.5)]
			[RangeValue(0,999.999)]
            [Documentation("Gets/Sets the top margin of a waffle pack tray (in mm's).Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.")]
            [Model(false)]
        	[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double RightMargin
		{
			// Nothing is cached: each read makes a fresh get_RightMargin call on the channel for
			// this OID, so two reads can differ if the server value changed in between, and a
			// single read can cost several round trips when retries happen.
			get
			{
				// Stays 0.0 if the loop ends without a successful call; for example, with
				// MaxNumberOfRetryAttempts at 0 the body never runs and the getter returns 0.0
				// with no error raised.
				System.Double returnValue = default(System.Double);
				int noOfRetry = 0;
				// The counter is changed only by the ReliableChannelHelper calls, which take it by
				// reference; the loop stops when a remote call succeeds and breaks, when the
				// counter reaches the session's limit, or when an exception other than the two
				// communication types is rethrown.
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// When the session does not consider the service alive and is not
						// initializing, this pass is spent on a liveness check instead of the
						// remote call; during initialization the call is attempted even if the
						// service is not marked alive.
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							// No value is read on this pass; the loop goes round again and
							// attempts the remote read if the counter is still below the limit.
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
 // A successful round trip is taken as proof the service is reachable, so the shared session flag
 // is set back to true, which lets later calls through this session skip the liveness check.
 returnValue =GetChannel().get_RightMargin(OID); SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						// Communication failures are not rethrown here; the helper gets the
						// counter by reference along with the session, and the loop then tries
						// again unless the counter has reached the limit.
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						// SocketException does not derive from CommunicationException, so without
						// this catch it would fall into the catch-all below and end the loop
						// instead of being retried.
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						// Any other exception is logged at Warn level with the property name and
						// rethrown with throw; so its stack trace is kept and no further attempts
						// are made.
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:double RightMargin: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				return returnValue;
			}
			// Writes go straight to the server with no equality check and no IsResourceObject
			// guard, so assigning the current value still costs a transaction and a remote call;
			// the RangeValue bounds are not checked here either.
			set
			{
				// All attempts share one TransactionScope on the session; if an exception escapes
				// the loop, the using block disposes the scope without reaching Commit.
				using (TransactionScope tranScope = new TransactionScope(SessionInstance))
				{ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
 // No local field is touched and nothing is recorded with RollbackManager, unlike the cached
 // properties further down; the server holds the only copy of the margin.
 GetChannel().set_RightMargin(OID, value); SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:double RightMargin: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				// Commit is reached once the loop ends, whether it ended by a successful break or
				// by the retry counter reaching the limit.
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// Gets/Sets the top margin of a waffle pack tray (in mm's).Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.
		/// </summary>
			[DefaultValue(2.5)]
			[RangeValue(0,999.999)]
            [Documentation("Gets/Sets the top margin of a waffle pack tray (in mm's).Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.")]
            [Model(false)]
        	[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double TopMargin
		{
			// Same retry pattern as RightMargin but reading through get_TopMargin; the result is
			// likewise uncached and falls back to 0.0 when no attempt succeeds.
			get
			{
				System.Double returnValue = default(System.Double);
				int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
 returnValue =GetChannel().get_TopMargin(OID); SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:double TopMargin: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				// Each assignment creates its own TransactionScope on the session, committed after
				// its own retry loop.
				using (TransactionScope tranScope = new TransactionScope(SessionInstance))
				{ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
 // The new value is sent keyed by OID; the getter sees it only through its next get_TopMargin
 // round trip.
 GetChannel().set_TopMargin(OID, value); SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:double TopMargin: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// Gets/Sets the bottom margin of a waffle pack tray (in mm's).Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.
		/// </summary>
			[DefaultValue(2.5)]
			[RangeValue(0,999.999)]
            [Documentation("Gets/Sets the bottom margin of a waffle pack tray (in mm's).Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.")]
            [Model(false)]
        	[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double BottomMargin
		{
			// Bottom margin read, with the same liveness check, retry handling and 0.0 fallback as
			// the other two margin getters.
			get
			{
				System.Double returnValue = default(System.Double);
				int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
 // The fetched value reaches the caller only through this break, since the return statement
 // follows the loop.
 returnValue =GetChannel().get_BottomMargin(OID); SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:double BottomMargin: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				// An exception other than the two communication types leaves this scope without
				// Commit, and nothing local needs undoing because no field holds the margin.
				using (TransactionScope tranScope = new TransactionScope(SessionInstance))
				{ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
 // Like the other margin setters this writes only to the server; no RollbackManager entry is made
 // for margin writes.
 GetChannel().set_BottomMargin(OID, value); SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:double BottomMargin: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// AsymmetricDefaultMarginX returns whether a selected waffle pack tray will contain a left or right margin whose measurements. are inconsistent with the other margins.Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.
		/// </summary>
			[DefaultValue(BizTypesProxy.MarginX.Left)]
            [Documentation("AsymmetricDefaultMarginX returns whether a selected waffle pack tray will contain a left or right margin whose measurements. are inconsistent with the other margins.Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.")]
            [Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.MarginX AsymmetricDefaultMarginX
		{
			// Unlike the margins, this reads a cached field and makes no server call; the setter
			// below updates the field only after a successful server write.
			get
			{
 return _fieldAsymmetricDefaultMarginX; 
			}
            set
            {
                // Resource objects refuse changes: the setter logs at Error level and returns,
                // leaving the field and the server untouched, without throwing, so the caller gets
                // no exception.
                if (IsResourceObject)
                {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType.AsymmetricDefaultMarginX: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error);
                   return;
                }
	            // Assigning the value already held returns before a transaction is opened or the
	            // server is contacted; for example, setting Left while the field holds Left does
	            // nothing.
	            if (_fieldAsymmetricDefaultMarginX.Equals(value)) return;
				using (TransactionScope tranScope = new TransactionScope(SessionInstance))
				{ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
							// The enum is sent as its int value through the _Int channel method.
							// The server write comes first, so if it throws, RollbackManager has
							// recorded nothing and the field keeps its old value. Only after
							// success is the old value recorded under this property's PropertyId
							// and then replaced.
							GetChannel().set_AsymmetricDefaultMarginX_Int(OID, (int)value); RollbackManager.Set(_fieldAsymmetricDefaultMarginX, PropertyId.TrayReserveType_AsymmetricDefaultMarginX, this); 
							_fieldAsymmetricDefaultMarginX = value; 
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:ProxyBizTypes.MarginX AsymmetricDefaultMarginX: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				// If no attempt succeeded, the field still holds the old value, yet the scope is
				// committed the same way as after a success.
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// AsymmetricDefaultMarginY returns whether a selected waffle pack tray will contain a top or bottom margin whose measurements. are inconsistent with the other margins.Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.
		/// </summary>
			[DefaultValue(BizTypesProxy.MarginY.Top)]
            [Documentation("AsymmetricDefaultMarginY returns whether a selected waffle pack tray will contain a top or bottom margin whose measurements. are inconsistent with the other margins.Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.")]
            [Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.MarginY AsymmetricDefaultMarginY
		{
			// Cached read like AsymmetricDefaultMarginX, with no remote call and no retry loop.
			get
			{
 return _fieldAsymmetricDefaultMarginY; 
			}
            set
            {
                // This guard comes before the equality check, so even assigning the unchanged
                // value on a resource object logs an error.
                if (IsResourceObject)
                {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType.AsymmetricDefaultMarginY: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error);
                   return;
                }
	            if (_fieldAsymmetricDefaultMarginY.Equals(value)) return;
				using (TransactionScope tranScope = new TransactionScope(SessionInstance))
				{ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
							// The rollback record takes the field's current value, which is why it
							// is called before the field is overwritten on the next line.
							GetChannel().set_AsymmetricDefaultMarginY_Int(OID, (int)value); RollbackManager.Set(_fieldAsymmetricDefaultMarginY, PropertyId.TrayReserveType_AsymmetricDefaultMarginY, this); 
							_fieldAsymmetricDefaultMarginY = value; 
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:ProxyBizTypes.MarginY AsymmetricDefaultMarginY: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// Returns 'True' if all margins of a waffle pack are not consistent.  Default: False.Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.
		/// </summary>
			[DefaultValue(false)]
            [Documentation("Returns 'True' if all margins of a waffle pack are not consistent.  Default: False.Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.")]
            [Model(true)]
        	[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public System.Boolean AsymmetricMargins
		{
			// Returns the cached flag; the attribute gives false as the default, but the getter
			// simply returns whatever the field holds.
			get
			{
 return _fieldAsymmetricMargins; 
			}
            set
            {
                if (IsResourceObject)
                {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType.AsymmetricMargins: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error);
                   return;
                }
	            // With the field already true, setting true returns here, so no transaction,
	            // server call or rollback entry is created.
	            if (_fieldAsymmetricMargins.Equals(value)) return;
				using (TransactionScope tranScope = new TransactionScope(SessionInstance))
				{ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
							// The bool goes over the channel as is, unlike the enum properties,
							// which need an _Int variant and a cast.
							GetChannel().set_AsymmetricMargins(OID, value); RollbackManager.Set(_fieldAsymmetricMargins, PropertyId.TrayReserveType_AsymmetricMargins, this); 
							_fieldAsymmetricMargins = value; 
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:bool AsymmetricMargins: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// Comments
		/// </summary>
            [Documentation("Comments")]
            [TypeConverter(typeof(ExpandableObjectConverter))]
            [Model(true)]
        	[CollectionType("int",  CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
	        [CollectionType("string",  CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
            [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
			public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<int,string> Comments
		{
			// Get-only: callers work on the returned dictionary proxy itself, and this property
			// offers no way to replace it.
			get
			{
				return _fieldComments; 
			}
		}
		/// <summary>
		/// BaseTypeID
		/// </summary>
			[DefaultValue(BizTypesProxy.ResourceIDs.Undefined)]
            [Documentation("BaseTypeID")]
            [Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs BaseTypeID
		{
			// Cached read of the base type ID; its attribute gives Undefined as the default, but
			// the getter does not check for it.
			get
			{
 return _fieldBaseTypeID; 
			}
            set
            {
                if (IsResourceObject)
                {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType.BaseTypeID: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error);
                   return;
                }
	            // Equals on the enum means only an actual change of ID reaches the server.
	            if (_fieldBaseTypeID.Equals(value)) return;
				using (TransactionScope tranScope = new TransactionScope(SessionInstance))
				{ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
							// Sent through set_BaseTypeID_Int as the enum's integer value,
							// followed by the same record-then-assign sequence as the asymmetry
							// setters.
							GetChannel().set_BaseTypeID_Int(OID, (int)value); RollbackManager.Set(_fieldBaseTypeID, PropertyId.TrayReserveType_BaseTypeID, this); 
							_fieldBaseTypeID = value; 
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:ProxyBizTypes.ResourceIDs BaseTypeID: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// Reference to the default feeder type.
		/// </summary>
            [Documentation("Reference to the default feeder type.")]
            [TypeConverter(typeof(ExpandableObjectConverter))]
            [Model(true)]
        	[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Reference)]
			public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType DefaultFeederType
		{
			// Returns the cached feeder type reference, which is null after the setter below has
			// cleared it.
			get
			{
 return _fieldDefaultFeederType; 
			}
            set
            {
                if (IsResourceObject)
                {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType.DefaultFeederType: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error);
                   return;
                }
	            // Exits early when nothing changes: either the current reference Equals the new
	            // one, or both are null. A change from null to an object, or from an object to
	            // null, goes on to the write.
	            if ((_fieldDefaultFeederType != null && _fieldDefaultFeederType.Equals(value)) || (_fieldDefaultFeederType == null && value == null)) return;
                // Runs before the transaction opens, so anything it rejects is rejected without a
                // server call; it is also called with null when the reference is being cleared.
                ValidateObjectSessionInstances(value);
				using (TransactionScope tranScope = new TransactionScope(SessionInstance)){ int noOfRetry = 0;
				while (noOfRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref noOfRetry);
						}
						else
						{
							// The two branches keep the local object graph in step differently: a
							// new feeder type is attached to this object, while clearing detaches
							// the old one.
							if (value != null)
							{
// Sends the feeder type's OID and records the old reference for rollback. It then stores the new
// one, makes this tray reserve type its parent and registers it in the server object sub-object
// cache.
GetChannel().set_DefaultFeederType(OID, value == null ? (int?)null : value.OID);  RollbackManager.Set(_fieldDefaultFeederType, PropertyId.TrayReserveType_DefaultFeederType, this); 
							_fieldDefaultFeederType = value; 
							((ObjectBase)_fieldDefaultFeederType).SetParent(this, false);
							((ObjectBase)_fieldDefaultFeederType).AddToServerObjectSubObjectCache(this);
						}
						else
							{
// Clearing sends a null OID to the server and records the old reference before it is dropped.
GetChannel().set_DefaultFeederType(OID, value == null ? (int?)null : value.OID);  RollbackManager.Set(_fieldDefaultFeederType, PropertyId.TrayReserveType_DefaultFeederType, this);
							// The old feeder type is removed from ServerParentNamed only when that
							// parent exists, but the field is set to null either way, so a later
							// read returns null.
							if (ServerParentNamed != null) ServerParentNamed.RemoveSubObject(_fieldDefaultFeederType); _fieldDefaultFeederType = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException serviceModelCommException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, serviceModelCommException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref noOfRetry, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayReserveType:ProxyBizi.IFeederType DefaultFeederType: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Warn, exception);
						throw;
					}
				}
				tranScope.Commit(); }
			}
		}
		/// <summary>
		/// Contains all tray feeder types on which the tray reserve type is usable.
		/// </summary>
            [Documentation("Contains all tray feeder types on which the tray reserve type is usable.")]
            [TypeConverter(typeof(ExpandableObjectConverter))]
            [Model(true)]
        	[CollectionType("IFeederType",  CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Object)]
	        [CollectionType("TrayFeederAssignment",  CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
            [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
			public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType,Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayFeederAssignment> AssignedTrayFeederTypes
		{
			// Get-only view of the dictionary that maps feeder types to their assignments; it
			// returns the cached instance, and this property gives no way to swap it for another.
			get
			{
				return _fieldAssignedTrayFeederTypes; 
			}
		}
		#endregion Properties
	}
}
