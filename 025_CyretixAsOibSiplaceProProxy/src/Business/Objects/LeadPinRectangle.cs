using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Represents a LeadPinRectangle on the target server.  This object is a wrapper around the serializable Contracts.Data
	/// 
	/// Type.    All persistence of properties, relationships and memebers functions are handled
	/// by Contracts.Service.LeadPinRectangle.  This object is the proxy to call 
	/// the remote functions on the server.
	/// </summary>
	[Serializable()]
	public sealed class LeadPinRectangle : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Field defaults mirror the DefaultValue attributes on the matching properties (true,
		/// 0.25, 0.15, 0.15, 0.15). LoadData overwrites all of them, so they only hold until data
		/// arrives from the server or a notification.
		/// </summary>
		private Color _fieldColor;
		private Boolean _fieldFeatureIsBright = true;
		private Double _fieldSizeX = 0.25;
		private Double _fieldSizeY = 0.15;
		private Double _fieldSizeTolX = 0.15;
		private Double _fieldSizeTolY = 0.15;

		#region Constructors
		/// <summary>
		/// This constructor calls dataobject constructor with the only connected session.
		/// </summary>
		/// <param name="bFeatureIsBright"></param>
		/// <param name="dSizeX"></param>
		/// <param name="dSizeY"></param>
		/// <param name="dSizeTolX"></param>
		/// <param name="dSizeTolY"></param>
		/// <param name="objColor"></param>
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// 
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadPinRectangle(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LeadPinRectangle(
			Nullable<Boolean> bFeatureIsBright,
			Nullable<Double> dSizeX,
			Nullable<Double> dSizeY,
			Nullable<Double> dSizeTolX,
			Nullable<Double> dSizeTolY,
			Nullable<Color> objColor
		)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle(bFeatureIsBright,dSizeX,dSizeY,dSizeTolX,dSizeTolY,objColor)");
			} // end of if block
			// The scope groups the server call and the rollback entry so they are committed
			// together. If an exception leaves the block before Commit, the scope is disposed
			// without committing.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				Int32 numAttempt = 0;
				// The attempt counter is advanced only by the ReliableChannelHelper calls, which
				// take it by ref. A successful call leaves the loop through the break.
				while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//  Validate the connection is still valid before sending the command.
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
						else
						{
							// Only the arguments that carry a value are copied. A null argument
							// leaves the contract object's own default for that property, so the
							// server decides the value.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle objInstance = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle();
							if (bFeatureIsBright.HasValue)
							{
								objInstance.FeatureIsBright = bFeatureIsBright.Value;
							}
							if (dSizeX.HasValue)
							{
								objInstance.SizeX = dSizeX.Value;
							}
							if (dSizeY.HasValue)
							{
								objInstance.SizeY = dSizeY.Value;
							}
							if (dSizeTolX.HasValue)
							{
								objInstance.SizeTolX = dSizeTolX.Value;
							}
							if (dSizeTolY.HasValue)
							{
								objInstance.SizeTolY = dSizeTolY.Value;
							}
							if (objColor.HasValue)
							{
								objInstance.Color = objColor.Value;
							}
							// LoadData takes the server's returned object, not objInstance, so the
							// OID and any values the server adjusted come from the reply.
							LoadData(GetChannel().CreateWithInitialData(objInstance));

							// If create command reaches here, then we can conclude that connection is still ALIVE
							SessionInstance.IsServiceAlive = true;
							// Break out from loop, command is successful!.
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						// Attempt to recover from an error
						ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ce)
					{
						// Attempt to recover from an error
						ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("LeadPinRectangle(bool? bFeatureIsBright,double? dSizeX,double? dSizeY,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// This runs once the retry loop has ended.
				scope.Commit();
			}
		}

		/// <summary>
		/// This constructor calls dataobject constructor with a specific session from multiple sessions.
		/// </summary>
		/// <param name="bFeatureIsBright"></param>
		/// <param name="dSizeX"></param>
		/// <param name="dSizeY"></param>
		/// <param name="dSizeTolX"></param>
		/// <param name="dSizeTolY"></param>
		/// <param name="objColor"></param>
		/// <param name="session">reference to the actual session object, either got from connectionmanager or createobject.</param>
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// 
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		public LeadPinRectangle(
			Nullable<Boolean> bFeatureIsBright,
			Nullable<Double> dSizeX,
			Nullable<Double> dSizeY,
			Nullable<Double> dSizeTolX,
			Nullable<Double> dSizeTolY,
			Nullable<Color> objColor
, Session session) : base (session) // To match with old API.
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle(bFeatureIsBright,dSizeX,dSizeY,dSizeTolX,dSizeTolY,objColor)");
			} // end of if block
			// The scope groups the server call and the rollback entry so they are committed
			// together. If an exception leaves the block before Commit, the scope is disposed
			// without committing.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				Int32 numAttempt = 0;
				while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//  Validate the connection is still valid before sending the command.
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
						else
						{
							// Only the arguments that carry a value are copied. A null argument
							// leaves the contract object's default, so the server decides that
							// value.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle objInstance = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle();
							if (bFeatureIsBright.HasValue)
							{
								objInstance.FeatureIsBright = bFeatureIsBright.Value;
							}
							if (dSizeX.HasValue)
							{
								objInstance.SizeX = dSizeX.Value;
							}
							if (dSizeY.HasValue)
							{
								objInstance.SizeY = dSizeY.Value;
							}
							if (dSizeTolX.HasValue)
							{
								objInstance.SizeTolX = dSizeTolX.Value;
							}
							if (dSizeTolY.HasValue)
							{
								objInstance.SizeTolY = dSizeTolY.Value;
							}
							if (objColor.HasValue)
							{
								objInstance.Color = objColor.Value;
							}
							LoadData(GetChannel().CreateWithInitialData(objInstance));

							// If create command reaches here, then we can conclude that connection is still ALIVE
							SessionInstance.IsServiceAlive = true;
							// Break out from loop, command is successful!.
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						// Attempt to recover from an error
						ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ce)
					{
						// Attempt to recover from an error
						ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("LeadPinRectangle(bool? bFeatureIsBright,double? dSizeX,double? dSizeY,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// OnDeserializationmCallback.
		/// </summary>
		/// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // A deserialized object has no live session, so it is bound to the session marked for
            // deserialization before any cache or parent work uses SessionInstance.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Resource objects are shared through the static cache. They are re-registered here
            // under the deserialized OID so that later lookups find this instance.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            } // end of if block

            // Parent links are restored last, after the session and cache entry exist.
            SetParentsAfterDeserialization();
        } // end of OnDeserializationCallback()


		/// <summary>
		/// This constructor calls dataobject constructor with the only connected session.
		/// </summary>
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// 
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadPinRectangle(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LeadPinRectangle()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle()");
			} // end of if block
			// Unlike the constructors that take initial values, this path creates no
			// TransactionScope around the create call.
			Int32 numAttempt = 0;
			while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//  Validate the connection is still valid before sending the command.
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
					else
					{
						// A plain Create lets the server supply every initial value. LoadData then
						// copies them into the fields.
						LoadData(GetChannel().Create());

						// If create command reaches here, then we can conclude that connection is still ALIVE
						SessionInstance.IsServiceAlive = true;
						// Break out from loop, command is successful!.
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("LeadPinRectangle(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// This constructor calls dataobject constructor with a specific session from multiple sessions.
		/// </summary>
		/// <param name="session">reference to the actual session object, either got from connectionmanager or createobject.</param>
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// 
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		public LeadPinRectangle(Session session) : base (session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle()");
			} // end of if block
			Int32 numAttempt = 0;
			while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//  Validate the connection is still valid before sending the command.
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
					else
					{
						// A plain Create lets the server supply every initial value. LoadData then
						// copies them into the fields.
						LoadData(GetChannel().Create());

						// If create command reaches here, then we can conclude that connection is still ALIVE
						SessionInstance.IsServiceAlive = true;
						// Break out from loop, command is successful!.
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("LeadPinRectangle(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// DataObjectConstructor Constructor.  Called when an object is created implicitly with dataobject.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="parent">IObject parent</param>
		/// <param name="session"></param>
		internal LeadPinRectangle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle data, IObject parent, Session session) :base (session)
		{
			// The parent is set before LoadData so that base loading and cache registration can
			// see it. This constructor passes true to SetParent, while the other internal
			// constructors pass false.
			SetParent(parent, true);
			LoadData(data);

			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// DataObjectConstructor Constructor.  Called when an object is created implicitly with dataobject.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="parent">IObject parent</param>
		/// <param name="aid"></param>
		/// <param name="session"></param>
		internal LeadPinRectangle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle data, IObject parent, AssociationId aid, Session session) :base (session)
		{
			SetParent(parent, false);
			LoadData(data);
			// The association id is stored after LoadData.
			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Constructor called when processing a create notification and object creation is required.
		/// </summary>
		/// <param name="notificationCreate"></param>
		/// <param name="parent"></param>
		/// <param name="session"></param>
		internal LeadPinRectangle(IObject parent, NotificationCreateSubObject notificationCreate, Session session) :base (session, notificationCreate)
		{
			SetParent(parent, false);
			
			// There is no data object here, so the type is set explicitly instead of through
			// LoadData.
			UpdateObjectType(ObjectType.LeadPinRectangle);

			// A create notification may come without property values. In that case the fields keep
			// their declared defaults.
			if (notificationCreate.NotificationUpdate != null)
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			// IsLoaded is set only after any update packets are applied.
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Constructor called when processing a associate notification and object association is required.
		/// </summary>
		/// <param name="aid"></param>
		/// <param name="parent"></param>
		/// <param name="session"></param>
		internal LeadPinRectangle(IObject parent, AssociationId aid, Session session) :base (session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.LeadPinRectangle);

			_aid = aid;
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This method is used to load the proxy classes business object parent class from the Contracts.
		/// </summary>
		/// <param name="data"></param>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Cast the data to the proper type and pass it into the function that is expecting
			// one.
			Contracts.Data.Business.Objects.LeadPinRectangle castData = data as Contracts.Data.Business.Objects.LeadPinRectangle;
			// If data is of another type, the cast yields null and the call does nothing.
			if (castData != null)
				LoadData(castData);
		}

		/// <summary>
		/// Constructor called when processing a create notification and dataobject creation is required. 
		/// Also called by the base class after _internalCreate
		/// </summary>
		/// <param name="data"></param>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle data)
		{
		    lock (LockObject)
		    {
		        // A resource object that is already loaded is shared through the static cache, so
		        // a second load, including one from Reload, is skipped and the cached values stay.
		        if (IsLoaded && IsResourceObject) return;
			Logger.DoLog("Loading LeadPinRectangle with OID: {0}", data.OID);

			// IsLoaded stays false while fields are being replaced and becomes true only at the
			// end of the locked block.
			IsLoaded = false;
			// A negative OID is a client-side temporary id. If the session has already mapped it
			// to a server id, the mapped id is written back into data before it is used. An
			// unmapped negative id is kept as it is.
			if (data.OID < 0)
			if (SessionInstance.MapOids.ContainsKey(data.OID))
				data.OID = SessionInstance.MapOids[data.OID];
			
			SetOid(data.OID);
				
			
			// Initialize the values in the object
			_fieldFeatureIsBright = data.FeatureIsBright;
			_fieldSizeX = data.SizeX;
			_fieldSizeY = data.SizeY;
			_fieldSizeTolX = data.SizeTolX;
			_fieldSizeTolY = data.SizeTolY;
			// All six fields are replaced together under the lock, so readers that take LockObject
			// never see a partial mix.
			_fieldColor = data.Color;

			
			// Make sure the object is added to the cache prior to loading the
			// base object, which loads child object. This is to support
			// circular references (ParentObject has child pointer to ChildObject,
			// and ChildObject has a parent pointer to ParentObject).
			SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
			
			// The base load runs after this object is in the cache, so children that point back to
			// it can resolve it.
			base.LoadData(data);
			
			// Resource objects are added to the static cache as well as the newly-created cache.
			if (IsResourceObject)
			{
				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
			} // end of if block


			// These may be overridden by loaddata for inherited objects later.
			UpdateObjectType(ObjectType.LeadPinRectangle);
			
			// The completion hook runs before IsLoaded becomes true.
			OnLoadDataComplete(data);
			IsLoaded = true;
		    }
		}
		
		/// <summary>
		/// Refresh the local object oid and reload it.
		/// </summary>
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// 
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle.Reload()");
			} // end of if block
			Int32 numAttempt = 0;
			while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//  Validate the connection is still valid before sending the command.
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
					else
					{
						// Reload identifies the object by OID, ParentId and ServerObjectId
						// together.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle data = GetChannel().Reload(
							OID, 
							ParentId, 
							ServerObjectId
						);
						// The same guard applies here: an already loaded resource object is not
						// refreshed by this reload.
						LoadData(data);
						// If reload command reaches here, then we can conclude that connection is still ALIVE
						SessionInstance.IsServiceAlive = true;
						// Break out from loop, command is successful!.
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("LeadPinRectangle.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Specifies if lead is brighter than background (contrast)
		/// </summary>
		/// 
		/// 
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperationException">Thrown if the rollback manager experiances an error.</exception>
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[DefaultValue(true)]
		[Documentation("Specifies if lead is brighter than background (contrast)")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Boolean FeatureIsBright
		{
			get
			{
				
				return _fieldFeatureIsBright;
			}
			set
			{
				// An unchanged value returns at once, with no server call and no undo entry.
				// Double.Equals treats NaN as equal to NaN, so setting NaN twice is also a no-op.
				if (_fieldFeatureIsBright.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					Int32 numAttempt = 0; 
					while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//  Validate the connection is still valid before sending the command.
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
							else
							{
								// The server is called before the local field changes. If the call
								// throws, the field and the undo history keep their old values.
								GetChannel().set_FeatureIsBright(
									OID, 
									ParentId, 
									ServerObjectId,
									value
								);
								// The old value is recorded before it is overwritten. IUndo.Undo
								// later casts it back to Boolean, so the stored type must stay
								// Boolean.
								RollbackManager.Set(_fieldFeatureIsBright, PropertyId.LeadPinRectangle_FeatureIsBright, this);
								_fieldFeatureIsBright = value;
								// If Property set command reaches here, then we can conclude that connection is still ALIVE
								SessionInstance.IsServiceAlive = true;
								// Break out from loop, command is successful!.
								break;
							} // end of else block
						} // end of try block
						catch (System.ServiceModel.CommunicationException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (Exception ex)
						{
							
							Logger.DoLog("LeadPinRectangle:bool FeatureIsBright: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				} // end of using block
			}
		}
						
		/// <summary>
		/// Length of the lead
		/// </summary>
		/// 
		/// 
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperationException">Thrown if the rollback manager experiances an error.</exception>
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[RangeValue(
			0,			
			1000
		)]
		[DefaultValue(0.25)]
		[Documentation("Length of the lead")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Double SizeX
		{
			get
			{
				
				return _fieldSizeX;
			}
			set
			{
				// The Equals check skips the server and the undo entry when the value is
				// unchanged. RangeValue 0 to 1000 is not checked here; any range check happens
				// elsewhere.
				if (_fieldSizeX.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					Int32 numAttempt = 0; 
					while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//  Validate the connection is still valid before sending the command.
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
							else
							{
								// The server is called before the local field changes. A failed
								// call leaves the field and the undo history untouched.
								GetChannel().set_SizeX(
									OID, 
									ParentId, 
									ServerObjectId,
									value
								);
								// The old value is stored as a Double because Undo unboxes it with
								// a Double cast.
								RollbackManager.Set(_fieldSizeX, PropertyId.LeadPinRectangle_SizeX, this);
								_fieldSizeX = value;
								// If Property set command reaches here, then we can conclude that connection is still ALIVE
								SessionInstance.IsServiceAlive = true;
								// Break out from loop, command is successful!.
								break;
							} // end of else block
						} // end of try block
						catch (System.ServiceModel.CommunicationException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (Exception ex)
						{
							
							Logger.DoLog("LeadPinRectangle:double SizeX: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				} // end of using block
			}
		}
						
		/// <summary>
		/// Width of the lead.
		/// </summary>
		/// 
		/// 
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperationException">Thrown if the rollback manager experiances an error.</exception>
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[RangeValue(
			0,			
			1000
		)]
		[DefaultValue(0.15)]
		[Documentation("Width of the lead.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Double SizeY
		{
			get
			{
				
				return _fieldSizeY;
			}
			set
			{
				// The Equals check skips the server and the undo entry when the value is
				// unchanged. RangeValue 0 to 1000 is not checked in this setter.
				if (_fieldSizeY.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					Int32 numAttempt = 0; 
					while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//  Validate the connection is still valid before sending the command.
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
							else
							{
								// The server is called before the local field changes. A failed
								// call leaves the field and the undo history untouched.
								GetChannel().set_SizeY(
									OID, 
									ParentId, 
									ServerObjectId,
									value
								);
								// The old value is stored as a Double because Undo unboxes it with
								// a Double cast.
								RollbackManager.Set(_fieldSizeY, PropertyId.LeadPinRectangle_SizeY, this);
								_fieldSizeY = value;
								// If Property set command reaches here, then we can conclude that connection is still ALIVE
								SessionInstance.IsServiceAlive = true;
								// Break out from loop, command is successful!.
								break;
							} // end of else block
						} // end of try block
						catch (System.ServiceModel.CommunicationException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (Exception ex)
						{
							
							Logger.DoLog("LeadPinRectangle:double SizeY: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				} // end of using block
			}
		}
						
		/// <summary>
		/// Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
		/// </summary>
		/// 
		/// 
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperationException">Thrown if the rollback manager experiances an error.</exception>
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[RangeValue(
			0,			
			100
		)]
		[DefaultValue(0.15)]
		[Documentation("Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Double SizeTolX
		{
			get
			{
				
				return _fieldSizeTolX;
			}
			set
			{
				// The Equals check skips the server and the undo entry when the value is
				// unchanged. RangeValue 0 to 100 is not checked in this setter.
				if (_fieldSizeTolX.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					Int32 numAttempt = 0; 
					while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//  Validate the connection is still valid before sending the command.
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
							else
							{
								// The server is called before the local field changes. A failed
								// call leaves the field and the undo history untouched.
								GetChannel().set_SizeTolX(
									OID, 
									ParentId, 
									ServerObjectId,
									value
								);
								// The old value is stored as a Double because Undo unboxes it with
								// a Double cast.
								RollbackManager.Set(_fieldSizeTolX, PropertyId.LeadPinRectangle_SizeTolX, this);
								_fieldSizeTolX = value;
								// If Property set command reaches here, then we can conclude that connection is still ALIVE
								SessionInstance.IsServiceAlive = true;
								// Break out from loop, command is successful!.
								break;
							} // end of else block
						} // end of try block
						catch (System.ServiceModel.CommunicationException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (Exception ex)
						{
							
							Logger.DoLog("LeadPinRectangle:double SizeTolX: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				} // end of using block
			}
		}
						
		/// <summary>
		/// Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
		/// </summary>
		/// 
		/// 
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperationException">Thrown if the rollback manager experiances an error.</exception>
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[RangeValue(
			0,			
			100
		)]
		[DefaultValue(0.15)]
		[Documentation("Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Double SizeTolY
		{
			get
			{
				
				return _fieldSizeTolY;
			}
			set
			{
				// The Equals check skips the server and the undo entry when the value is
				// unchanged. RangeValue 0 to 100 is not checked in this setter.
				if (_fieldSizeTolY.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					Int32 numAttempt = 0; 
					while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//  Validate the connection is still valid before sending the command.
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
							else
							{
								// The server is called before the local field changes. A failed
								// call leaves the field and the undo history untouched.
								GetChannel().set_SizeTolY(
									OID, 
									ParentId, 
									ServerObjectId,
									value
								);
								// The old value is stored as a Double because Undo unboxes it with
								// a Double cast.
								RollbackManager.Set(_fieldSizeTolY, PropertyId.LeadPinRectangle_SizeTolY, this);
								_fieldSizeTolY = value;
								// If Property set command reaches here, then we can conclude that connection is still ALIVE
								SessionInstance.IsServiceAlive = true;
								// Break out from loop, command is successful!.
								break;
							} // end of else block
						} // end of try block
						catch (System.ServiceModel.CommunicationException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (Exception ex)
						{
							
							Logger.DoLog("LeadPinRectangle:double SizeTolY: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				} // end of using block
			}
		}
						
		/// <summary>
		/// Color of the lead.
		/// </summary>
		/// 
		/// 
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperationException">Thrown if the rollback manager experiances an error.</exception>
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		[DefaultValue((string)null)]
		[Documentation("Color of the lead.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Color Color
		{
			get
			{
				
				return _fieldColor;
			}
			set
			{
				// Color.Equals compares the name and known-colour state as well as ARGB. A named
				// colour and an unnamed colour with the same ARGB are therefore unequal and still
				// cause a server call.
				if (_fieldColor.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					Int32 numAttempt = 0; 
					while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//  Validate the connection is still valid before sending the command.
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
							else
							{
								// The server is called before the local field changes. A failed
								// call leaves the field and the undo history untouched.
								GetChannel().set_Color(
									OID, 
									ParentId, 
									ServerObjectId,
									value
								);
								// The old value is stored boxed as a Color because Undo casts it
								// back to Color.
								RollbackManager.Set(_fieldColor, PropertyId.LeadPinRectangle_Color, this);
								_fieldColor = value;
								// If Property set command reaches here, then we can conclude that connection is still ALIVE
								SessionInstance.IsServiceAlive = true;
								// Break out from loop, command is successful!.
								break;
							} // end of else block
						} // end of try block
						catch (System.ServiceModel.CommunicationException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ce)
						{
							// Attempt to recover from an error
							ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
						}
						catch (Exception ex)
						{
							
							Logger.DoLog("LeadPinRectangle:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				} // end of using block
			}
		}
						
		#endregion Properties

		#region Operations
		
		/// <summary>
		/// Sync the server and client.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
		        if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle.OnUpdatedAssociation()");
			} // end of if block
			Int32 numAttempt = 0; 
			while (numAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//  Validate the connection is still valid before sending the command.
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numAttempt);
					else
					{
						// OID, ParentId and ServerObjectId identify the object. The
						// association id goes out as its Int32 value.
						GetChannel().AssociationChanged_Int(
							OID,
							ParentId,
							ServerObjectId,
							(Int32)_aid
						);

						// If Updating association command reaches here, then we can conclude that connection is still ALIVE
						SessionInstance.IsServiceAlive = true;
						// Break out from loop, command is successful!.
						break;

					} // end of else block
				} // end of try block
				catch (System.ServiceModel.CommunicationException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ce)
				{
					// Attempt to recover from an error
					ReliableChannelHelper.HandleCommunicationError(ref numAttempt, ce, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("LeadPinRectangle.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		
		#endregion Operations

		#region Service Methods
		
		/// <summary>
		/// Return the service channel of the appropriate type.
		/// </summary>
		private ILeadPinRectangle GetChannel()
		{
			// The channel is looked up per call by contract name and session, so each session
			// talks to its own server.
			return SessionManager.GetChannel<ILeadPinRectangle>("ILeadPinRectangle", SessionInstance);
		}
		#endregion Service Methods

		#region IProxy Members

		/// <summary>
		/// Return the object proxy
		/// </summary>
		/// <returns></returns>
		/// <exception cref="System.ServiceModel.FaultException&lt; InterfaceError &gt;">Thrown if an unhandled exception or
		/// invalid argument error has been detected.</exception>
		/// <exception cref="System.ServiceModel.CommunicationException">Thrown if a communications layer error has been detected.</exception>
		/// <exception cref="System.TimeoutException">Thrown if the client was unable to reach the server.</exception>
		object IProxy.GetProxy()
		{
			// The proxy handed out is the live service channel for this object's session.
			return GetChannel();
		}

		#endregion

		#region Notification Processing

        /// <summary>
        /// May be used to create a new object when a create notification is processed. 
        /// Called by following method:
        /// Notification.NotificationProcessor.ProcessCreateSubObjectNotification(
        /// DataNotificationPacket notificationData,
        /// Object session)
        /// </summary>
        /// <param name="notificationCreate"></param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// May be used to delete an existing object when a delete notification is processed. 
        /// Called by following method:
        /// Notification.NotificationProcessor.ProcessDeleteSubObjectNotification(
        /// DataNotificationPacket notificationData,
        /// Object session)
        /// </summary>
        /// <param name="nDeleteSubObjectOid"></param>
        internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// May be used to update an existing object when an update notification is processed. 
        /// Called by following method:
        /// Notification.NotificationProcessor.ProcessSubObjectNotification(
        /// NotificationUpdate notificationUpdate, Object session)
        /// </summary>
        /// <param name="notificationUpdate"></param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, so a later packet for the same property overrides an
            // earlier one in the same notification.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 nVersion = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.LeadPinRectangle_FeatureIsBright:
                        // SetVersionAndUpdate receives the packet version along with the new
                        // value. The field is passed by ref so the helper can update it directly.
                        this.SetVersionAndUpdate<Boolean>(PropertyId.LeadPinRectangle_FeatureIsBright, nVersion, ref _fieldFeatureIsBright, (Boolean)packet.NewValue);
                        break;

                    case PropertyId.LeadPinRectangle_SizeX:
                        this.SetVersionAndUpdate<Double>(PropertyId.LeadPinRectangle_SizeX, nVersion, ref _fieldSizeX, (Double)packet.NewValue);
                        break;

                    case PropertyId.LeadPinRectangle_SizeY:
                        this.SetVersionAndUpdate<Double>(PropertyId.LeadPinRectangle_SizeY, nVersion, ref _fieldSizeY, (Double)packet.NewValue);
                        break;

                    case PropertyId.LeadPinRectangle_SizeTolX:
                        this.SetVersionAndUpdate<Double>(PropertyId.LeadPinRectangle_SizeTolX, nVersion, ref _fieldSizeTolX, (Double)packet.NewValue);
                        break;

                    case PropertyId.LeadPinRectangle_SizeTolY:
                        this.SetVersionAndUpdate<Double>(PropertyId.LeadPinRectangle_SizeTolY, nVersion, ref _fieldSizeTolY, (Double)packet.NewValue);
                        break;

                    case PropertyId.LeadPinRectangle_Color:
                        // Colour comes from the packet's ColorValue rather than NewValue. It is
                        // assigned directly, with no version passed.
                        _fieldColor = packet.ColorValue;
                        break;

                    default :
                        // Property ids not handled by this class are passed to the custom hook so
                        // that extensions can handle them.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
		#endregion Notification Processing

		#region Find Implementations
		
		/// <summary>
		/// Return the object or one of its child object that has the specified Oid.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override IObject FindObject(Int32 nOid)
		{
			IObject objResult = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle["+OID+"]:FindObject("+nOid+")");
			} // end of if block
			try
			{
				objResult = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The finally block also runs after an exception. In that case objResult is still
				// null and the log reports the object as not found.
				if (objResult != null)
				{
					Logger.DoLog("LeadPinRectangle["+OID+"].FindObject("+nOid+") found object type: " + objResult.GetType().Name);
				}
				else
				{
					Logger.DoLog("LeadPinRectangle["+OID+"].FindObject("+nOid+") did not find Object");
				}
			}
			return objResult;
		}

		/// <summary>
		/// Return the object or parent/child object that has the specified Oid.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			IObject objResult = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle["+OID+"]:FindObjectDeep("+nOid+")");
			} // end of if block
			try
			{
				objResult = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objResult != null)
				{
					Logger.DoLog("LeadPinRectangle["+OID+"].FindObjectDeep("+nOid+") found object type: " + objResult.GetType().Name);
				}
				else
				{
					Logger.DoLog("LeadPinRectangle["+OID+"].FindObjectDeep("+nOid+") did not find Object");
				}
			}
			return objResult;
		}

		/// <summary>
		/// Populate the dictionary with server objects for server side lazy loading.
		/// Recursive call to populate all child objects. 
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">If true, only return loaded server object(s)(i.e. No Proxy Objects).
		/// If false, also return unloaded server object(s)(i.e. Create a Proxy Objects).</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
			// The null check runs before any logging, because the finally block below reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle["+OID+"]:GetChildServerObjects("+bOnlyIncludeLoaded+","+nHierarchyLevel+")");
			} // end of if block
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The count is logged even when the internal call threw.
				Logger.DoLog("LeadPinRectangle["+OID+"]:GetChildServerObjects("+bOnlyIncludeLoaded+","+nHierarchyLevel+") returning "+dictServerObjects.Count+" objects.");
			}
		}

		/// <summary>
		/// Populate the dictionary with sub-object objects for client side VIRTUALITY.
		/// Recursive call to populate all child objects.
		/// </summary>
		/// <param name="childObjects">The list is used to populate sub objects in client side objects.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// The null check protects InternalGetChildSubObjects, which adds to the list without
			// checking it.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Return the server object that has the specified object id.  Returns null if the
		/// object was not found.
		/// </summary>
		/// <param name="nServerObjectId"></param>
		/// <returns></returns>
		/// 
		/// 
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			IObject objResult = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle["+OID+"]:FindServerObject("+nServerObjectId+")");
			} // end of if block
			try
			{
				objResult = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The finally block also runs after an exception, when objResult is still null.
				if (objResult != null)
				{
					Logger.DoLog("LeadPinRectangle["+OID+"].FindServerObject(" + nServerObjectId + ") found object type: " + objResult.GetType().Name);
				}
				else
				{
					Logger.DoLog("LeadPinRectangle["+OID+"].FindServerObject("+nServerObjectId+") did not find Object");
				}
			}
			return objResult;
		}

		/// <summary>
		/// Locates an object in this hierarchy.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override Boolean IsReferencedInHierarchy(Int32 nOid)
        {
			Boolean bReturnValue = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LeadPinRectangle["+OID+"]:IsReferencedInHierarchy("+nOid+")");
			} // end of if block
			try
			{
				bReturnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// After an exception, this logs false, because bReturnValue was never set.
				Logger.DoLog("LeadPinRectangle["+OID+"].IsReferencedInHierarchy("+nOid+") returning: " + bReturnValue);
			}
			return bReturnValue;
        }
		#endregion Find Implementations

		#region IUndo Members
		
		/// <summary>
		/// See base method summary.
		/// </summary>
		/// <param name="operation"></param>
		void IUndo.Undo(UndoOperation operation)
		{
			// Get the first item in the list. The other elements in the list are used
			// to rollback child relationships.
			UndoProperty undo = operation[0];
			// Only the first entry decides which property is rolled back. The remaining entries
			// belong to child relationships.
			PropertyId propertyId = undo.Id;
			Object undoValue = undo.Value;
			switch (propertyId)
			{
				case PropertyId.LeadPinRectangle_FeatureIsBright:
					// Trace a user friendly message if tracing is enabled. 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + 
					             "] Value ] [" + _fieldFeatureIsBright + "] Orig Value = [" + undoValue + "].", "Undo");
					// Now do the undo operation.
					Object originalFeatureIsBrightObject = _fieldFeatureIsBright;
					// Each cast must match the type boxed by RollbackManager.Set in the matching
					// setter, or it throws InvalidCastException.
					_fieldFeatureIsBright = (Boolean)undoValue;
					// The value being replaced is kept in undoValue, which swaps the old and new
					// values.
					undoValue = originalFeatureIsBrightObject;
					break;
				case PropertyId.LeadPinRectangle_SizeX:
					// Trace a user friendly message if tracing is enabled. 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + 
					             "] Value ] [" + _fieldSizeX + "] Orig Value = [" + undoValue + "].", "Undo");
					// Now do the undo operation.
					Object originalSizeXObject = _fieldSizeX;
					_fieldSizeX = (Double)undoValue;
					undoValue = originalSizeXObject;
					break;
				case PropertyId.LeadPinRectangle_SizeY:
					// Trace a user friendly message if tracing is enabled. 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + 
					             "] Value ] [" + _fieldSizeY + "] Orig Value = [" + undoValue + "].", "Undo");
					// Now do the undo operation.
					Object originalSizeYObject = _fieldSizeY;
					_fieldSizeY = (Double)undoValue;
					undoValue = originalSizeYObject;
					break;
				case PropertyId.LeadPinRectangle_SizeTolX:
					// Trace a user friendly message if tracing is enabled. 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + 
					             "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + undoValue + "].", "Undo");
					// Now do the undo operation.
					Object originalSizeTolXObject = _fieldSizeTolX;
					_fieldSizeTolX = (Double)undoValue;
					undoValue = originalSizeTolXObject;
					break;
				case PropertyId.LeadPinRectangle_SizeTolY:
					// Trace a user friendly message if tracing is enabled. 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + 
					             "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + undoValue + "].", "Undo");
					// Now do the undo operation.
					Object originalSizeTolYObject = _fieldSizeTolY;
					_fieldSizeTolY = (Double)undoValue;
					undoValue = originalSizeTolYObject;
					break;
				case PropertyId.LeadPinRectangle_Color:
					// Trace a user friendly message if tracing is enabled. 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + 
					             "] Value ] [" + _fieldColor + "] Orig Value = [" + undoValue + "].", "Undo");
					// Now do the undo operation.
					Object originalColorObject = _fieldColor;
					_fieldColor = (Color)undoValue;
					undoValue = originalColorObject;
					break;

				// Unknown ids go to OnCustomUndo, which returns the replaced value because its
				// type is not known here.
				default:
					// An unrecognized property is rolled back by OnCustomUndo.
					// It must return a result because we are not sure what type to expect.
					undoValue = OnCustomUndo(propertyId, undoValue);
					break;
			} // end of switch block
			undo.Value = undoValue;
		} // end of Undo method


		#endregion IUndo Members

		#region InternalFind, InternalGetChildServerObjects, InternalFindServerObject
		/// <summary>
		/// Search for an object in this object hierarchy.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		
		public override IObject InternalFindObject(Int32 nOid)
		{
			try
			{
				// A match on this object's own OID is returned before any child search.
				if (OID == nOid)
				{
					return this;
				}
				IObject objResult = null;
				
				objResult = OnInternalFindObject(nOid);
				// No object of this type or having this oid not found.
				return objResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Internal find of parent.child
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		
		public override IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
				IObject objResult = null;
				// A match on this object's own OID is returned before searching parents or
				// children.
				if (OID == nOid)
				{
					return this;

				} // end of if block
				
				objResult = OnInternalFindObjectDeep(nOid);
				// No object of this type or having this oid not found.
				return objResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Perform an interal find on possible children that may be packaged in the OIDList object.
		/// </summary>
		/// <param name="nServerObjectId">Specifies the server object id to be located</param>
		/// <returns></returns>
		
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
				IObject objResult = null;
				// There is no own-id check here. The search is left entirely to the hook.
				objResult = OnInternalFindServerObject(nServerObjectId);
				return objResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Populate the dictionary with the child server objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded"></param>
		/// <param name="nHierarchyLevel"></param>
		/// <param name="dictServerObjects"></param>
		
		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
			try
			{

				// Object is a server object hence we need to increment hierarchy level
				nHierarchyLevel++;
				// The incremented level is passed on, so children are recorded one level below the
				// caller's level. For example, a call with level 2 passes 3 to the hook.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Initialize the list containing all sub objects.
		/// </summary>
		/// <param name="childObjects"></param>
		
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{

				// This object is added before its children, so the list is in parent-first order.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Locates an object in this hierarchy.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		
		public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
        {
			try
			{
				// A match on this object's own OID returns true without asking the hook.
				if (OID == nOid)
				{
                    return true;
                } // end of if block
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LeadPinRectangle.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }
		#endregion InternalFind, InternalGetChildServerObjects, InternalFindServerObject
	}
}
