namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
	/// <summary>
	/// Serializable, with IDeserializationCallback so a deserialized instance can re-attach to a
	/// session, its static cache entry and its parents; IProxy exposes the channel and IUndo lets
	/// recorded property values be swapped back.
	/// </summary>
	[Serializable()]
	public sealed class FidShapeDiamond : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Constructors

			/// <summary>
			/// No initializer, so this starts as default(System.Drawing.Color), the empty color,
			/// which is what the DefaultValue(null) on Color stands for; LoadData or an update
			/// notification replaces it.
			/// </summary>
			private System.Drawing.Color _fieldColor;

		/// <summary>
		/// These initializers hold the same numbers as the DefaultValue attributes on the matching
		/// properties. In this class they are kept by instances built from a notification or an
		/// association id, which do not call LoadData, until an update packet overwrites them.
		/// </summary>
		private bool _fieldFeatureIsBright = true;

		private double _fieldWidth = 0.3;

		private double _fieldLength = 1.6;

		private double _fieldSizeTolX = 0.2;

		private double _fieldSizeTolY = 0.05;

		private bool _fieldOpen = false;

		private double _fieldThickness = 0.1;

		private double _fieldThicknessTol = 0.01;

		/// <summary>
		/// The two offsets start at 0 and are the only values whose declared RangeValue allows
		/// negatives (-100 to 100).
		/// </summary>
		private double _fieldOffsetX = 0;

		private double _fieldOffsetY = 0;



		/// <summary>
		/// Marked Obsolete. It calls the parameterless base constructor, so no session is handed in
		/// and SessionInstance is whatever the base sets up without one; the overload that takes a
		/// Session is the alternative. Only arguments that carry a value are copied into the
		/// creation request.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeDiamond(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FidShapeDiamond(bool? bFeatureIsBright, double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, bool? bOpen, double? dThickness, double? dThicknessTol, System.Drawing.Color? objColor, double? dOffsetX, double? dOffsetY) : base()
		{
			// The start message is written only when debug logging is enabled; the error messages
			// in the catch-all are written regardless.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeDiamond(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY)");
			}

			// The whole create runs inside a TransactionScope bound to the session. Commit is only
			// reached after the loop, so an exception rethrown from the catch-all leaves the scope
			// disposed by the using block without Commit.
			using (var transactionScope = new TransactionScope(SessionInstance))
			{
				// The loop has no increment of its own: intReconnectCount changes only through the
				// ref arguments passed to ForceCheckAlive and HandleCommunicationError. The loop
				// ends by break after a successful create, or when the counter reaches
				// MaxNumberOfRetryAttempts.
				for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						// When the session already has the service marked as down and is not still
						// initializing, no call is attempted. ForceCheckAlive gets the counter by
						// ref, and continue re-tests the loop condition.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
							continue;
						}

						// A fresh contract object is built on each attempt, so a retry after a
						// communication failure sends the same argument values again.
						var data = new Contracts.Data.Business.Objects.FidShapeDiamond();
						// Null arguments are skipped, so for those members the request carries
						// whatever the new contract object already holds, not this class's field
						// initializers. For example, passing only dWidth = 0.5 sets data.Width and
						// leaves the other ten members as constructed.
						if (bFeatureIsBright.HasValue)
						{
						data.FeatureIsBright = bFeatureIsBright.Value;
						}
						if (dWidth.HasValue)
						{
						data.Width = dWidth.Value;
						}
						if (dLength.HasValue)
						{
						data.Length = dLength.Value;
						}
						if (dSizeTolX.HasValue)
						{
						data.SizeTolX = dSizeTolX.Value;
						}
						if (dSizeTolY.HasValue)
						{
						data.SizeTolY = dSizeTolY.Value;
						}
						if (bOpen.HasValue)
						{
						data.Open = bOpen.Value;
						}
						if (dThickness.HasValue)
						{
						data.Thickness = dThickness.Value;
						}
						if (dThicknessTol.HasValue)
						{
						data.ThicknessTol = dThicknessTol.Value;
						}
						if (objColor.HasValue)
						{
						data.Color = objColor.Value;
						}
						if (dOffsetX.HasValue)
						{
						data.OffsetX = dOffsetX.Value;
						}
						if (dOffsetY.HasValue)
						{
						data.OffsetY = dOffsetY.Value;
						}

						// The server's reply, not the local request, is what LoadData applies, so
						// the fields and the OID end up holding the values the server returned.
						LoadData(GetChannel().CreateWithInitialData(data));
						// A successful round trip marks the service alive again, so later calls on
						// this session skip the ForceCheckAlive branch.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						// Communication and socket failures are handed to the helper with the
						// counter by ref and the loop runs again; any other exception type goes to
						// the catch-all below.
						ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
                        ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
					}
                    catch (Exception e)
                    {
                        // throw; rethrows the original exception with its stack trace after
                        // logging it at error level, so no retry happens for non-communication
                        // errors.
                        Logger.DoLog("FidShapeDiamond(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY): Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }

				// Commit follows the loop, so it runs once the loop has ended through the break or
				// through the counter reaching its limit.
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Same creation path as the obsolete overload, but the given session goes to the base
		/// constructor, so SessionInstance, the channel lookup and the TransactionScope all use it.
		/// </summary>
		public FidShapeDiamond(bool? bFeatureIsBright, double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, bool? bOpen, double? dThickness, double? dThicknessTol, System.Drawing.Color? objColor, double? dOffsetX, double? dOffsetY, Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeDiamond(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY)");
			}

			using (var transactionScope = new TransactionScope(SessionInstance))
			{
				for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
							continue;
						}

						var data = new Contracts.Data.Business.Objects.FidShapeDiamond();
						if (bFeatureIsBright.HasValue)
						{
						data.FeatureIsBright = bFeatureIsBright.Value;
						}
						if (dWidth.HasValue)
						{
						data.Width = dWidth.Value;
						}
						if (dLength.HasValue)
						{
						data.Length = dLength.Value;
						}
						if (dSizeTolX.HasValue)
						{
						data.SizeTolX = dSizeTolX.Value;
						}
						if (dSizeTolY.HasValue)
						{
						data.SizeTolY = dSizeTolY.Value;
						}
						if (bOpen.HasValue)
						{
						data.Open = bOpen.Value;
						}
						if (dThickness.HasValue)
						{
						data.Thickness = dThickness.Value;
						}
						if (dThicknessTol.HasValue)
						{
						data.ThicknessTol = dThicknessTol.Value;
						}
						if (objColor.HasValue)
						{
						data.Color = objColor.Value;
						}
						if (dOffsetX.HasValue)
						{
						data.OffsetX = dOffsetX.Value;
						}
						if (dOffsetY.HasValue)
						{
						data.OffsetY = dOffsetY.Value;
						}

						// CreateWithInitialData returns the created object's data. LoadData
						// applies it under the lock, maps a negative OID and registers this proxy
						// in the session's object cache.
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
                        ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
					}
                    catch (Exception e)
                    {
                        // The error message names the session overload, so log lines tell the two
                        // initializing constructors apart.
                        Logger.DoLog("FidShapeDiamond(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY, ProxyArch.Session session): Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }

				transactionScope.Commit();
			}
		}

		#endregion

		#region Orignial Constructors

		/// <summary>
		/// Deserialization callback, this method is invoked by the .NET framework when a serialized version of this object is
		/// loaded from the disk.
		/// </summary>
		/// <param name="sender">Sender depends on the serialization. The proxy is not responsible for initalizing it.</param>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The proxy is not responsible for initalizing the Session for the deserialized object.
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Re-add any static non-server objects - this is required because the objects are static and Host/Adapter
			// can change across serializations.
			if (this._session != null && IsResourceObject)
			{
				this._session.ObjectCache.AddStaticNonServer(OID, this);
			}

			// Update the links for the parents.  They are not serialized because .NET would serialized the whole object tree
			// if the parents were defined on proxy base.
			this.SetParentsAfterDeserialization();
		}

		/// <summary>
		/// This constructor creates a FidShapeDiamond on the server. Please note that this constructor
		/// makes a round-trip to the server in order create the object. This constructor only works when connecting to one SPI adapter. Please use FidShapeDiamond(ProxyArch.Session session) if you are connecting to more than one adapter.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeDiamond(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FidShapeDiamond()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeDiamond()");
			}

			// Unlike the initializing constructors, this create path opens no TransactionScope. It
			// leaves the constructor through return on the first successful Create.
			for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
						continue;
					}

					// Create takes no arguments, so after this call the fields hold exactly what
					// the server returned, replacing the initializer values.
					LoadData(this.GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
                    ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
				}
			}
		}

        /// <summary>
        /// Session overload of the plain create. It follows the same path as the parameterless
        /// constructor, using the given session for the liveness check and the channel.
        /// </summary>
        public FidShapeDiamond(Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				// The start message has the same text as the parameterless constructor's; only the
				// error message below names the session overload.
				Logger.DoLog("Starting FidShapeDiamond()");
			}

			for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
						continue;
					}

					LoadData(this.GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
                catch (System.Net.Sockets.SocketException e)
				{
                    ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond(ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
				}
			}
		}

		/// <summary>
		/// This constructor initilizes the non-proxy FidShapeDiamond. It is used by the proxies to create  FidShapeDiamond instances.
		/// The created FidShapeDiamond is loaded with specified data, for example after GetData() function.
		/// </summary>
		internal FidShapeDiamond(Contracts.Data.Business.Objects.FidShapeDiamond data, IObject parent, Session session) : base(session)
		{
			// This is the only internal constructor that passes true as SetParent's second
			// argument; the other three pass false.
			SetParent(parent, true);
			LoadData(data);
            AddToServerObjectSubObjectCache(parent);
		}

		internal FidShapeDiamond(Contracts.Data.Business.Objects.FidShapeDiamond data, IObject parent, AssociationId aid, Session session) : base(session)
		{
            SetParent(parent, false);
			LoadData(data);
			// The association id is assigned only after LoadData has run, just before the instance
			// is added to the parent's cache.
			this._aid = aid;
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification. The base receives the notification, the
		/// object type is set explicitly, and only properties contained in the nested update
		/// packets are applied; the others keep their initializer values.
		/// </summary>
		internal FidShapeDiamond(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) : base(session,notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.FidShapeDiamond);
			// A create notification may arrive without an update part; then no field is changed
			// here.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// IsLoaded is set directly because LoadData is not called on this path.
			this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds a proxy for an association without any server data. Every field keeps its
		/// initializer value, yet IsLoaded is still set to true.
		/// </summary>
		internal FidShapeDiamond(IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.FidShapeDiamond);
			_aid = aid;
			this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Only data of the FidShapeDiamond contract type is loaded. A null or any other ObjectBase
		/// subtype makes the as-cast yield null, and the call then does nothing.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			var dataObj = data as Contracts.Data.Business.Objects.FidShapeDiamond;
			if (dataObj != null)
			{
				LoadData(dataObj);
			}
		}

		/// <summary>
		/// Copies a contract object into the fields and registers this proxy in the session's
		/// object cache. All of it runs under LockObject, so two loads of the same instance do not
		/// interleave.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.FidShapeDiamond data)
		{
			lock (LockObject)
			{
				// A resource object that is already loaded is never loaded again: the call returns
				// before touching any field. This also means Reload leaves such an object's fields
				// as they are, even after a successful server call.
				if (IsLoaded && IsResourceObject)
					return;

				Logger.DoLog("Loading FidShapeDiamond with OID: {0}", data.OID);
				// IsLoaded stays false while the fields are being replaced and becomes true only
				// at the end; if an exception escapes midway it remains false.
				this.IsLoaded = false;
				// A negative OID is translated through the session's MapOids when an entry exists.
				// For example, data.OID = -4 with MapOids[-4] = 120 rewrites data.OID to 120
				// before SetOid(120). A negative OID with no entry is kept as it is. The passed-in
				// data object is modified in place.
				if (data.OID < 0) 
				 {
				  if (SessionInstance.MapOids.ContainsKey(data.OID)) 
				  {
				   data.OID = SessionInstance.MapOids[data.OID];
				  }
				 }

				SetOid(data.OID);
				_fieldFeatureIsBright = data.FeatureIsBright;
				_fieldWidth = data.Width;
				_fieldLength = data.Length;
				_fieldSizeTolX = data.SizeTolX;
				_fieldSizeTolY = data.SizeTolY;
				_fieldOpen = data.Open;
				_fieldThickness = data.Thickness;
				_fieldThicknessTol = data.ThicknessTol;
				_fieldColor = data.Color;
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				

				// The instance is added as newly created before base.LoadData runs. A resource
				// object is then also registered as static, keyed by the same OID.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // base.LoadData receives the same data object, including an OID that may have been
                // rewritten above.
                base.LoadData(data);

				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

                UpdateObjectType(ObjectType.FidShapeDiamond);
				
				// OnLoadDataComplete runs after the fields, the cache entries and the object type
				// are set, but before IsLoaded is set back to true.
				OnLoadDataComplete(data);

				this.IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches fresh data from the server and runs it through LoadData using the same retry
		/// loop as the constructors. Unlike the setters, it opens no TransactionScope.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeDiamond.Reload()");
			}

			for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
						continue;
					}

					// The object is identified to the server by the same three ids the property
					// setters send: OID, ParentId and ServerObjectId.
					var data = GetChannel().Reload(this.OID,this.ParentId,this.ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
                    ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
				}
			}
		}

		#endregion

		#region Attributes



		/// <summary>
		/// Each setter returns early when the value is unchanged, so there is no round trip, no
		/// rollback record and no transaction. Otherwise the channel call comes first, then
		/// RollbackManager.Set records the old value, then the field changes. If the call throws,
		/// neither the rollback record nor the field is touched.
		/// </summary>
		[DefaultValue(true)]
        [Documentation("Specifies if lead is brighter than background (contrast)")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public bool FeatureIsBright
		{
			get { return _fieldFeatureIsBright; }
			set
			{
				if (_fieldFeatureIsBright.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
							// RollbackManager.Set receives the value still held in the field,
							// which is the old one. It is tagged with the same PropertyId that
							// IUndo.Undo switches on.
							RollbackManager.Set(_fieldFeatureIsBright, PropertyId.FidShapeDiamond_FeatureIsBright, this);
							_fieldFeatureIsBright = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:bool FeatureIsBright: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// The 0 to 300 RangeValue is declared metadata only. The setter itself sends any double to
		/// the server without checking it.
		/// </summary>
		[DefaultValue(0.3)]
        [RangeValue(0, 300)]
        [Documentation("Width")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double Width
		{
			get { return _fieldWidth; }
			set
			{
				// double.Equals treats two NaN values as equal and 0.0 as equal to -0.0, so
				// setting either of these over its counterpart sends nothing.
				if (_fieldWidth.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							// Example: with the field at 0.3, setting 0.5 calls set_Width(OID,
							// ParentId, ServerObjectId, 0.5). RollbackManager then records 0.3,
							// and the field becomes 0.5.
							GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldWidth, PropertyId.FidShapeDiamond_Width, this);
							_fieldWidth = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double Width: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// Length shares Width's declared 0 to 300 range and defaults to 1.6, matching its field
		/// initializer.
		/// </summary>
		[DefaultValue(1.6)]
        [RangeValue(0, 300)]
        [Documentation("Length")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double Length
		{
			get { return _fieldLength; }
			set
			{
				if (_fieldLength.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldLength, PropertyId.FidShapeDiamond_Length, this);
							_fieldLength = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double Length: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// The tolerance properties declare a 0 to 100 range. As with Width, the setter does not
		/// check it.
		/// </summary>
		[DefaultValue(0.2)]
        [RangeValue(0, 100)]
        [Documentation("SizeTolX")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double SizeTolX
		{
			get { return _fieldSizeTolX; }
			set
			{
				if (_fieldSizeTolX.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldSizeTolX, PropertyId.FidShapeDiamond_SizeTolX, this);
							_fieldSizeTolX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double SizeTolX: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		[DefaultValue(0.05)]
        [RangeValue(0, 100)]
        [Documentation("SizeTolY")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double SizeTolY
		{
			get { return _fieldSizeTolY; }
			set
			{
				if (_fieldSizeTolY.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldSizeTolY, PropertyId.FidShapeDiamond_SizeTolY, this);
							_fieldSizeTolY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double SizeTolY: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// Open carries no RangeValue. Its setter does not touch Thickness, so the two can be
		/// changed independently.
		/// </summary>
		[DefaultValue(false)]
        [Documentation("Open or closed")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public bool Open
		{
			get { return _fieldOpen; }
			set
			{
				if (_fieldOpen.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_Open(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOpen, PropertyId.FidShapeDiamond_Open, this);
							_fieldOpen = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:bool Open: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// Although the documentation ties Thickness to the open case, the setter sends the value
		/// whatever Open currently holds.
		/// </summary>
		[DefaultValue(0.1)]
        [RangeValue(0, 100)]
        [Documentation("Thickness of the feature if open")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double Thickness
		{
			get { return _fieldThickness; }
			set
			{
				if (_fieldThickness.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_Thickness(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldThickness, PropertyId.FidShapeDiamond_Thickness, this);
							_fieldThickness = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double Thickness: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		[DefaultValue(0.01)]
        [RangeValue(0, 100)]
        [Documentation("Thickness tolerance")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double ThicknessTol
		{
			get { return _fieldThicknessTol; }
			set
			{
				if (_fieldThicknessTol.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_ThicknessTol(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldThicknessTol, PropertyId.FidShapeDiamond_ThicknessTol, this);
							_fieldThicknessTol = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double ThicknessTol: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// System.Drawing.Color.Equals compares the ARGB value and also whether the color is named.
		/// For example, Color.Red and Color.FromArgb(255, 0, 0) are not equal, so setting one over
		/// the other still goes to the server.
		/// </summary>
		[DefaultValue(null)]
        [Documentation("Changes an object's color")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public System.Drawing.Color Color
		{
			get { return _fieldColor; }
			set
			{
				// The empty color the field starts with only equals another empty color, so the
				// first real color assignment always goes through the channel.
				if (_fieldColor.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldColor, PropertyId.FidShapeDiamond_Color, this);
							_fieldColor = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:System.Drawing.Color Color: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// OffsetX and OffsetY are the only properties whose declared range is signed, -100 to 100.
		/// </summary>
		[DefaultValue(0)]
        [RangeValue(-100, 100)]
        [Documentation("OffsetX")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX
		{
			get { return _fieldOffsetX; }
			set
			{
				if (_fieldOffsetX.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetX, PropertyId.FidShapeDiamond_OffsetX, this);
							_fieldOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double OffsetX: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}

		[DefaultValue(0)]
        [RangeValue(-100, 100)]
        [Documentation("OffsetY")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY
		{
			get { return _fieldOffsetY; }
			set
			{
				if (_fieldOffsetY.Equals(value))
					return;

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
								continue;
							}

							GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetY, PropertyId.FidShapeDiamond_OffsetY, this);
							_fieldOffsetY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
						}
                        catch (Exception e)
                        {
                            Logger.DoLog("FidShapeDiamond:double OffsetY: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

					transactionScope.Commit();
				}
			}
		}
		#endregion

		#region Methods

			#region Server method invocation


		/// <summary>
		/// Sends the current association id to the server after it changes. It uses the same retry
		/// loop as Reload, with no TransactionScope, and returns on the first success.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeDiamond.OnUpdatedAssociation()");
			}

			for (int intReconnectCount = 0; intReconnectCount < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref intReconnectCount);
						continue;
					}
					// The association id is sent as its integer value, together with the same
					// three object ids the setters use.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
                    ReliableChannelHelper.HandleCommunicationError(ref intReconnectCount, e, SessionInstance);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.OnUpdatedAssociation(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}
		}

			/// <summary>
			/// The channel is looked up by interface name and session on every call and is never
			/// cached in a field. Each attempt in the retry loops therefore asks SessionManager
			/// again.
			/// </summary>
			private IFidShapeDiamond GetChannel()
			{
				return Architecture.Objects.SessionManager.GetChannel<IFidShapeDiamond>("IFidShapeDiamond", SessionInstance);
			}
			/// <summary>
			/// The explicit IProxy implementation hands out the same channel lookup, reachable only
			/// through an IProxy reference.
			/// </summary>
			object IProxy.GetProxy()
			{
				return GetChannel();
			}

			#endregion

			#region Notification



			/// <summary>
			/// Create notifications for sub-objects go straight to the custom hook; this class adds
			/// no handling of its own.
			/// </summary>
			internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
			{
				OnCustomProcessCreateNotification(notificationCreate);
			}

			/// <summary>
			/// Returns the hook's answer unchanged, so any decision about a deleted sub-object OID
			/// rests entirely with the hook.
			/// </summary>
			internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
			{
				return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
			}

			/// <summary>
			/// Packets are applied in list order. Each packet's PropertyId_Int is cast to
			/// PropertyId and routed to the matching field, and ids not listed here fall to
			/// OnCustomProcessUpdateNotification.
			/// </summary>
			internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
			{
				foreach (var packet in notificationUpdate.Packets)
				{
					var version = packet.Version;
					switch ((PropertyId)packet.PropertyId_Int)
					{
						case PropertyId.FidShapeDiamond_FeatureIsBright:
							// NewValue is unboxed with a cast to the field's exact type, so a
							// packet carrying a different boxed type throws InvalidCastException.
							// For example, a boxed int 1 arriving for Width would fail at the
							// (Double) cast.
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_FeatureIsBright, version, ref _fieldFeatureIsBright, (Boolean)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_Width:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_Width, version, ref _fieldWidth, (Double)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_Length:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_Length, version, ref _fieldLength, (Double)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_SizeTolX:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_SizeTolX, version, ref _fieldSizeTolX, (Double)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_SizeTolY:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_SizeTolY, version, ref _fieldSizeTolY, (Double)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_Open:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_Open, version, ref _fieldOpen, (Boolean)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_Thickness:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_Thickness, version, ref _fieldThickness, (Double)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_ThicknessTol:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_ThicknessTol, version, ref _fieldThicknessTol, (Double)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_Color:
							// Color alone is read from ColorValue and assigned directly, without
							// SetVersionAndUpdate, so the packet's version is not passed along for
							// it.
							_fieldColor = packet.ColorValue;
							break;
						case PropertyId.FidShapeDiamond_OffsetX:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_OffsetX, version, ref _fieldOffsetX, (Double)packet.NewValue);
							break;
						case PropertyId.FidShapeDiamond_OffsetY:
							SetVersionAndUpdate(PropertyId.FidShapeDiamond_OffsetY, version, ref _fieldOffsetY, (Double)packet.NewValue);
							break;
						// Unknown property ids are not an error here; the whole packet is passed
						// to the custom hook.
						default:
							OnCustomProcessUpdateNotification(packet);
							break;
					}
				}
			}
			#endregion


			#region Find

			/// <summary>
			/// Public wrapper around InternalFindObject. The start line is written only at debug
			/// level, but the outcome line in finally is written unconditionally, and also after an
			/// exception, in which case it reports that nothing was found.
			/// </summary>
			public override IObject FindObject(int nOid)
			{
				IObject ObjectRef = null;

				if (Logger.IsDebugEnabled)
				{
					Logger.DoLog("Starting FidShapeDiamond[{1}]:FindObject({0})", nOid, OID);
				}

				try
				{
					ObjectRef = InternalFindObject(nOid);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
				finally
				{
					// ObjectRef is still null whenever InternalFindObject threw, so this branch
					// also covers the failure case.
					if (ObjectRef != null)
					{
						Logger.DoLog("FidShapeDiamond[{2}].FindObject({0}) found object type: {1}", nOid, ObjectRef.GetType().Name, OID);
					}
					else
					{
						Logger.DoLog("FidShapeDiamond[{1}].FindObject({0}) did not find Object", nOid, OID);
					}
				}

				return ObjectRef;
			}

			/// <summary>
			/// Same wrapper pattern as FindObject, delegating to InternalFindObjectDeep, which also
			/// checks this object's own OID first.
			/// </summary>
			public override IObject FindObjectDeep(int nOid)
			{
				IObject ObjectRef = null;

				if (Logger.IsDebugEnabled)
				{
					Logger.DoLog("Starting FidShapeDiamond[{1}]:FindObjectDeep({0})", nOid, OID);
				}

				try
				{
					ObjectRef = InternalFindObjectDeep(nOid);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
				finally
				{
					if (ObjectRef != null)
					{
						Logger.DoLog("FidShapeDiamond[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ObjectRef.GetType().Name, OID);
					}
					else
					{
						Logger.DoLog("FidShapeDiamond[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
					}
				}

				return ObjectRef;
			}

			/// <summary>
			/// Collects server objects below this one into the caller's dictionary, delegating to
			/// InternalGetChildServerObjects, which raises the hierarchy level by one.
			/// </summary>
			public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
			{
				// A null dictionary is rejected before any logging or traversal, which also keeps
				// the Count read in finally from failing.
				if (dictServerObjects == null)
					throw new ArgumentNullException("dictServerObjects");

				if (Logger.IsDebugEnabled)
				{
					Logger.DoLog("Starting FidShapeDiamond[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
				}

				try
				{
					InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
				finally
				{
					// The count includes entries that were already in the dictionary before the
					// call, not just those added here.
					Logger.DoLog("FidShapeDiamond[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
				}
			}

			/// <summary>
			/// Unlike the other public find methods, this one writes no start or result log, only
			/// the error line.
			/// </summary>
			public override void GetChildSubObjects(List<IObject> childObjects)
			{
				if (childObjects == null)
					throw new ArgumentNullException("childObjects");

				try
				{
					InternalGetChildSubObjects(childObjects);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}

			/// <summary>
			/// Searches by server object id rather than by OID; the result may be null when
			/// InternalFindServerObject finds nothing.
			/// </summary>
			public override IObject FindServerObject(int nServerObjectId)
			{
				IObject ObjectRef = null;

				if (Logger.IsDebugEnabled)
				{
					Logger.DoLog("Starting FidShapeDiamond[{1}]:FindServerObject({0})", nServerObjectId, OID);
				}

				try
				{
					ObjectRef = InternalFindServerObject(nServerObjectId);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
				finally
				{
					if (ObjectRef != null)
					{
						Logger.DoLog("FidShapeDiamond[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ObjectRef.GetType().Name, OID);
					}
					else
					{
						Logger.DoLog("FidShapeDiamond[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
					}
				}

				return ObjectRef;
			}

			/// <summary>
			/// Reports whether nOid is this object or referenced below it. The finally block logs
			/// bRet, which is still false if the check threw.
			/// </summary>
			public override bool IsReferencedInHierarchy(int nOid)
			{
				bool bRet = false;

				if (Logger.IsDebugEnabled)
				{
					Logger.DoLog("Starting FidShapeDiamond[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
				}

				try
				{
					bRet = InternalIsReferencedInHierarchy(nOid);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
				finally
				{
					// Logged on every call, not only at debug level.
					Logger.DoLog("FidShapeDiamond[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, OID);
				}

				return bRet;
			}

			#endregion

			#region Undo
		/// <summary>
		/// For each known property, the current field value is boxed into val, the stored value is
		/// unboxed into the field, and val is written back into the UndoProperty. Example: with
		/// Width at 0.5 and 0.3 stored, the field becomes 0.3 and the stored value becomes 0.5, so
		/// a second call restores 0.5. Only the local field changes; no channel call is made.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// Get only the first UndoProperty - FidShapeDiamonds will have only 1 Object associated with an Operation.
			var undoProp = operation[0];

			var propId = undoProp.Id;
			var val = undoProp.Value;

			switch (propId)
			{
				case PropertyId.FidShapeDiamond_FeatureIsBright:
					// The log shows the current field value first and the stored value, labeled
					// Orig Value, second.
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldFeatureIsBright + "] Orig Value = [" + val + "].", "Undo");
					var tempObject = (Object)_fieldFeatureIsBright;
					// Unboxing requires the stored object to be exactly a Boolean, just as the
					// Double cases need a boxed double; any other boxed type throws
					// InvalidCastException.
					_fieldFeatureIsBright = (Boolean)val;
					val = tempObject;
					break;
					case PropertyId.FidShapeDiamond_Width:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldWidth + "] Orig Value = [" + val + "].", "Undo");
					var tempObject1 = (Object)_fieldWidth;
					_fieldWidth = (Double)val;
					val = tempObject1;
					break;
					case PropertyId.FidShapeDiamond_Length:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLength + "] Orig Value = [" + val + "].", "Undo");
					var tempObject2 = (Object)_fieldLength;
					_fieldLength = (Double)val;
					val = tempObject2;
					break;
					case PropertyId.FidShapeDiamond_SizeTolX:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + val + "].", "Undo");
					var tempObject3 = (Object)_fieldSizeTolX;
					_fieldSizeTolX = (Double)val;
					val = tempObject3;
					break;
					case PropertyId.FidShapeDiamond_SizeTolY:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + val + "].", "Undo");
					var tempObject4 = (Object)_fieldSizeTolY;
					_fieldSizeTolY = (Double)val;
					val = tempObject4;
					break;
					case PropertyId.FidShapeDiamond_Open:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOpen + "] Orig Value = [" + val + "].", "Undo");
					var tempObject5 = (Object)_fieldOpen;
					_fieldOpen = (Boolean)val;
					val = tempObject5;
					break;
					case PropertyId.FidShapeDiamond_Thickness:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldThickness + "] Orig Value = [" + val + "].", "Undo");
					var tempObject6 = (Object)_fieldThickness;
					_fieldThickness = (Double)val;
					val = tempObject6;
					break;
					case PropertyId.FidShapeDiamond_ThicknessTol:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldThicknessTol + "] Orig Value = [" + val + "].", "Undo");
					var tempObject7 = (Object)_fieldThicknessTol;
					_fieldThicknessTol = (Double)val;
					val = tempObject7;
					break;
				case PropertyId.FidShapeDiamond_Color:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldColor + "] Orig Value = [" + val + "].", "Undo");
					var tempObject8 = (Object)_fieldColor;
					// Color is a struct, so the cast unboxes a copy; a null stored value would
					// throw here.
					_fieldColor = (System.Drawing.Color)val;
					val = tempObject8;
					break;
					case PropertyId.FidShapeDiamond_OffsetX:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + val + "].", "Undo");
					var tempObject9 = (Object)_fieldOffsetX;
					_fieldOffsetX = (Double)val;
					val = tempObject9;
					break;
					case PropertyId.FidShapeDiamond_OffsetY:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + val + "].", "Undo");
					var tempObject10 = (Object)_fieldOffsetY;
					_fieldOffsetY = (Double)val;
					val = tempObject10;
					break;
				// Property ids not handled here go to OnCustomUndo, and its return value replaces
				// the stored value just as the swaps above do.
				default:
					val = OnCustomUndo(propId, val);
					break;
			}
			// Writing val back is what lets the same UndoProperty serve for the reverse step;
			// otherwise the record would still hold the value that was just applied.
			undoProp.Value = val;
		}

			#endregion

			#region Internal Find

			/// <summary>
			/// Matches this object's own OID first; otherwise returns whatever OnInternalFindObject
			/// gives, which may be null.
			/// </summary>
			public override IObject InternalFindObject(int nOid)
			{
				try
				{
					// Is it us?
					if (OID == nOid)
					{
						return this;
					}

                    IObject ObjectRef = null;
                    ObjectRef = OnInternalFindObject(nOid);
                    return ObjectRef;
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}

			/// <summary>
			/// Same own-OID check as InternalFindObject. Only the hook that is called differs,
			/// OnInternalFindObjectDeep.
			/// </summary>
			public override IObject InternalFindObjectDeep(int nOid)
			{
				try
				{
					// Is it us?
					IObject ObjectRef = null;
					if (OID == nOid)
					{
						return this;
					}
					ObjectRef = OnInternalFindObjectDeep(nOid);
					return ObjectRef;
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}

			/// <summary>
			/// There is no self check here: this object's ids are not compared with
			/// nServerObjectId, and the search goes straight to the hook.
			/// </summary>
			public override IObject InternalFindServerObject(int nServerObjectId)
			{
				try
				{
					IObject ObjectRef = null;
					ObjectRef = OnInternalFindServerObject(nServerObjectId);
					return ObjectRef;
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}

			public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
			{
				try
				{
					// The level is raised before the hook runs, so children are reported one level
					// deeper; a call with 2 passes 3. The parameter is a copy, so the caller's
					// value stays unchanged.
					++nHierarchyLevel;

					OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}

			/// <summary>
			/// This object is added before its descendants, so the list is built parent-first. A
			/// null list makes Add throw, which is logged and rethrown; the public wrapper rejects
			/// null earlier.
			/// </summary>
			public override void InternalGetChildSubObjects(List<IObject> childObjects)
			{
				try
				{
					// Add ourself to the list.
					childObjects.Add(this);

					// Add any subobjects and send their descendants to the list as well.
					OnInternalGetChildSubObjects(childObjects);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}

			/// <summary>
			/// Answers true for this object's own OID without consulting the hook; any other id is
			/// left to OnInternalIsReferencedInHierarchy.
			/// </summary>
			public override bool InternalIsReferencedInHierarchy(int nOid)
			{
				try
				{
					// Is it us?
					if (OID == nOid)
					{
						// A match on this object ends the search, so the hook is never asked about
						// its own id.
						return true;
					}

					return OnInternalIsReferencedInHierarchy(nOid);
				}
				catch (Exception e)
				{
                    Logger.DoLog("FidShapeDiamond.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e); 
                    throw;
				}
			}
			#endregion

		#endregion
	}
}
