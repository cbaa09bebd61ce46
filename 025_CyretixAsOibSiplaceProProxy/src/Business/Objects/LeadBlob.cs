/*
 * Keeps a local copy of a lead blob record, made up of width, length, two size tolerances, a color
 * and a brightness flag, whose authoritative copy sits behind a remote service channel. The
 * creation constructors and Reload ask the channel for a record and pass the reply through
 * LoadData. LoadData fills the fields under a lock and registers the object in the session's
 * object cache. The sub-object constructors work differently: they take data, a creation
 * notification or only an association id from a parent. Each property setter sends the new value
 * over the channel, then records the old value with RollbackManager, then updates the field;
 * IUndo.Undo later swaps those recorded values back. All remote calls share one retry loop driven
 * by the session's alive flag and retry limit, and incoming update notifications write fields
 * directly by property id.
 */
using System;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Types = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using System.ServiceModel;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using System.Drawing;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using System.ComponentModel ;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Marked serializable. The IDeserializationCallback implementation below reattaches the object
	/// to a session, the static cache and its parents once the object graph has been rebuilt. IUndo
	/// lets the rollback records made by the property setters be replayed against the local fields.
	/// </summary>
	[Serializable]
	public sealed class LeadBlob : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo { 
        /// <summary>
        /// Has no initializer, so until LoadData or a notification assigns it, the color is
        /// default(Color). That is the empty color, whose IsEmpty is true.
        /// </summary>
        private System.Drawing.Color _fieldColor ;
        /// <summary>
        /// The initializers 0.3, 1.6, 0.2, 0.05 and true match the DefaultValue attributes on the
        /// properties. They last only on paths that never call LoadData, such as the constructor
        /// that takes just a parent and an association id, because LoadData overwrites every field.
        /// </summary>
        private double _fieldWidth = 0.3;
        private double _fieldLength = 1.6;
        private double _fieldSizeTolX = 0.2;
        private double _fieldSizeTolY = 0.05;
        private bool _fieldFeatureIsBright = true;

        /// <summary>
        /// Constructor to create LeadBlob;  This API is obsolete. Please use LeadBlob(double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, System.Drawing.Color? objColor, bool? bFeatureIsBright, ProxyArch.Session session)
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadBlob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LeadBlob(double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, System.Drawing.Color? objColor, bool? bFeatureIsBright)
        {
			// No session is passed to the base, so SessionInstance is whatever the base class
			// supplies when it gets none. Apart from that, the create sequence is identical to the
			// session overload below.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob(dWidth,dLength,dSizeTolX,dSizeTolY,objColor,bFeatureIsBright)"); }

			// The transaction scope wraps the whole create. Commit is reached only when the loop
			// ends normally; an exception rethrown inside the loop leaves the using block, and the
			// scope is disposed without Commit.
			using (TransactionScope ts = new TransactionScope( SessionInstance)) 
			{
				int retryCount = 0;
				// The loop stops either at a successful break or once retryCount reaches
				// MaxNumberOfRetryAttempts. The counter is changed only by the helper calls, which
				// receive it by ref.
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the session marks the service as not alive and is not initializing,
                        // no adapter call is made in this pass. ForceCheckAlive handles the check
                        // and may advance retryCount, and the loop comes round again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // Only non-null arguments are copied onto the data contract. A null
                            // argument leaves that member at whatever the contract initializes it
                            // to, so (0.5, null, null, null, null, null) sends a width of 0.5 and
                            // leaves every other member untouched.
                            Contracts.Data.Business.Objects.LeadBlob data = new Contracts.Data.Business.Objects.LeadBlob() ;
                            if (dWidth != null)
                                data.Width = dWidth.Value ;
                            if (dLength != null)
                                data.Length = dLength.Value ;
                            if (dSizeTolX != null)
                                data.SizeTolX = dSizeTolX.Value ;
                            if (dSizeTolY != null)
                                data.SizeTolY = dSizeTolY.Value ;
                            if (objColor != null)
                                data.Color = objColor.Value ;
                            if (bFeatureIsBright != null)
                                data.FeatureIsBright = bFeatureIsBright.Value ;
                            // The adapter returns the created record, and LoadData copies that
                            // reply into the fields, so the local values come from the reply
                            // rather than straight from the arguments. The alive flag is set only
                            // after loading succeeds.
                            LoadData(GetChannel().CreateWithInitialData(data)) ;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication and socket failures are counted and retried through the
                        // shared helper. Any other exception is logged and rethrown at once with
                        // no retry.
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("LeadBlob(double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor,bool? bFeatureIsBright): Got exception!", Logger.LogLevel.Exception, e);
                        throw;
                    }
				}
				ts.Commit();
			}
		}

        /// <summary>
        /// Constructor to create LeadBlob
        /// </summary>
		public LeadBlob(double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, System.Drawing.Color? objColor, bool? bFeatureIsBright, Session session) : base(session) 
        {
			// Same create sequence as the obsolete overload, but bound to the given session
			// through the base constructor. Channel lookup, retry limits, the OID map and the
			// caches all come from that session.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob(dWidth,dLength,dSizeTolX,dSizeTolY,objColor,bFeatureIsBright)"); }

			using (TransactionScope ts = new TransactionScope( SessionInstance)) 
			{
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            Contracts.Data.Business.Objects.LeadBlob data = new Contracts.Data.Business.Objects.LeadBlob() ;
                            if (dWidth != null)
                                data.Width = dWidth.Value ;
                            if (dLength != null)
                                data.Length = dLength.Value ;
                            if (dSizeTolX != null)
                                data.SizeTolX = dSizeTolX.Value ;
                            if (dSizeTolY != null)
                                data.SizeTolY = dSizeTolY.Value ;
                            if (objColor != null)
                                data.Color = objColor.Value ;
                            if (bFeatureIsBright != null)
                                data.FeatureIsBright = bFeatureIsBright.Value ;
                            LoadData(GetChannel().CreateWithInitialData(data)) ;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("LeadBlob(double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor,bool? bFeatureIsBright, ProxyArch.Session session): Got exception!", Logger.LogLevel.Exception, e);
                        throw;
                    }
				}
				ts.Commit();
			}
		}

   #region Computed Properties
    /// <summary>
    /// Both angle getters return fixed constants and read no field, so they do not change with
    /// width, length or any update notification, and neither has a setter.
    /// </summary>
    [Documentation("Assign the angle of rotation (degrees)")]
    [DefaultValue(0.0)]
    public double AngleDegrees 
    { 
        get
        {
            
            return ( 90d); 
        }
    } 
	/// <summary>
	/// Like AngleDegrees, this getter ignores all state; its DefaultValue attribute carries the
	/// same constant it returns.
	/// </summary>
	[Documentation("Assign the angle of rotation (degrees)")]
    [DefaultValue(1.570796326795)]
  	public double Angle
    { 
        get
        {
            
            return (1.570796326795); 
        }
    } 

   #endregion


        #region Full intialization support
		/// <summary>
		/// Runs after the serializer has rebuilt the object graph. It first binds the object to the
		/// session designated for deserialization, then re-registers resource objects in the static
		/// non-server cache under their OID, and only then restores parent links.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender) 
		{ 
			SetSessionInstance(Session.InitializingSessionForDeserialization);

			// The cache step is skipped when no session is set, but parent restoration still runs.
			if ( _session != null) 
			{ 
				if (IsResourceObject)
					_session.ObjectCache.AddStaticNonServer(OID, this); 
			} 
			SetParentsAfterDeserialization();
		}

        #endregion


        #region Server object specific constructors
        
        /// <summary>
        /// Constructor to create LeadBlob;  This API is obsolete. Please use LeadBlob(ProxyArch.Session session)
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadBlob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LeadBlob()
        {
			// Creates an empty record on the adapter with no initial values and loads whatever the
			// adapter returns. Unlike the overloads that take values, this path opens no
			// TransactionScope.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob()"); }
        
			int retryCount = 0;
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
		        try
		        {
		            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
		            }
		            else
		            {
						// Create takes no arguments, so every field value comes from the adapter's
						// reply through LoadData.
						LoadData(GetChannel().Create()) ;

		                SessionInstance.IsServiceAlive = true;
		                break;
		            }
				}
		        catch (CommunicationException ce)
		            {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
		        }
		        catch (System.Net.Sockets.SocketException se)
		        {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
		        }
		        catch(Exception e)
		        {
					Logger.DoLog("LeadBlob(): Got exception!", Logger.LogLevel.Exception, e);
		            throw;
		        }
            }
        }

        /// <summary>
        /// Constructor to create LeadBlob
        /// </summary>
		public LeadBlob(Session session) : base(session) 
        {
			// Session-bound counterpart of the parameterless constructor. The adapter's Create
			// reply supplies every field, and no transaction scope is opened.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob()"); }

			int retryCount = 0;
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
		        try
		        {
		            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
		            }
		            else
		            {
						LoadData(GetChannel().Create()) ;

						SessionInstance.IsServiceAlive = true;
		                break;
		            }
				}
		        catch (CommunicationException ce)
		            {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
		        }
		        catch (System.Net.Sockets.SocketException se)
		        {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
		        }
		        catch(Exception e)
		        {
					Logger.DoLog("LeadBlob(ProxyArch.Session session): Got exception!", Logger.LogLevel.Exception, e);
		            throw;
		        }
			}
		}
        #endregion



        #region Subobject specific constructors
        /// <summary>
        /// Builds a sub-object from data already delivered with its parent, so no adapter call is
        /// made. SetParent runs before LoadData, and the object is added to the parent's sub-object
        /// cache last. This is the only constructor shown that passes true to SetParent.
        /// </summary>
        internal LeadBlob(Contracts.Data.Business.Objects.LeadBlob data, IObject parent, Session session) : base(session) 
        { 
			SetParent(parent, true) ; 
			LoadData(data);            
			AddToServerObjectSubObjectCache(parent);
		}
        
        internal LeadBlob(Contracts.Data.Business.Objects.LeadBlob data, IObject parent,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session) : base(session) 
        { 
			// LoadData runs before _aid is assigned, so any hook that LoadData calls sees the
			// association id as it was before this constructor set it.
			SetParent(parent, false) ; 
			LoadData(data);            
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a creation notification, which the base constructor also receives. The object
        /// type is fixed to LeadBlob, and the nested update, when present, is applied packet by
        /// packet before the object is marked loaded. Without a nested update the fields keep their
        /// initializers.
        /// </summary>
        internal LeadBlob(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false) ;
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LeadBlob);
            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);

            IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
        /// Creates a loaded placeholder from only a parent and an association id. Because LoadData
        /// never runs, Width reads 0.3, Length 1.6, SizeTolX 0.2, SizeTolY 0.05, FeatureIsBright
        /// true and Color the empty color until a notification or Reload changes them.
        /// </summary>
        internal LeadBlob(IObject parent,
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LeadBlob);

            _aid = aid;

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion


		/// <summary>
		/// Entry point for data typed as the common base class. Anything that is not a LeadBlob
		/// contract, including null, is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data) 
        {
			if (data as Contracts.Data.Business.Objects.LeadBlob != null)
			{
				LoadData(data as Contracts.Data.Business.Objects.LeadBlob);
			}
		}

		internal void LoadData(Contracts.Data.Business.Objects.LeadBlob data) 
		{ 
			// Loading runs under LockObject, so concurrent loads of the same proxy cannot
			// interleave their field writes or cache registrations.
			lock(LockObject)
			{
				// A resource object that is already loaded is never loaded again. Reload and later
				// LoadDataFromBase calls therefore leave its fields as they are.
				if (IsLoaded  && IsResourceObject)
					return;
				Logger.DoLog("Loading LeadBlob with OID: {0}", data.OID);
				// IsLoaded stays false for the rest of the load. If any later step throws, the
				// lock is released and the object stays marked as not loaded.
				IsLoaded = false;

				// Example: if data.OID is -7 and MapOids maps -7 to 4120, both the incoming data
				// object and this proxy end up with OID 4120. An unmapped negative id, or any id
				// of zero or above, is used unchanged.
				if (data.OID < 0 && SessionInstance.MapOids.ContainsKey(data.OID))
				{
					// The [TemporaryOid] match something, we swap [TemporaryOid] with the [PermanentOid] and use it.
					data.OID = SessionInstance.MapOids[data.OID];
				}
				SetOid(data.OID) ;
				
				_fieldWidth = data.Width ;
				_fieldLength = data.Length ;
				_fieldSizeTolX = data.SizeTolX ;
				_fieldSizeTolY = data.SizeTolY ;
				_fieldColor = data.Color ;
				_fieldFeatureIsBright = data.FeatureIsBright ;
				// The object is registered as newly created before base.LoadData runs. It is added
				// to the static cache afterwards only when it is a resource object.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data) ;

				if (IsResourceObject)
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LeadBlob);
		        // OnLoadDataComplete runs while the lock is still held and before IsLoaded turns
		        // true, so code in that hook sees the object as not yet loaded.
		        OnLoadDataComplete(data);
                IsLoaded = true;
			}
		}





		#region Paging support
        /// <summary>
        /// Reload the object's data from the Adapter
        /// </summary>
		public override void Reload() 
		{ 
			// Fetches the current record by OID, parent id and server-object id, then feeds it
			// through LoadData inside the same retry loop as the other remote calls. No
			// transaction scope is opened.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob.Reload()"); }

			int retryCount = 0;
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
		        try
		        {
		            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
		            }
		            else
		            {
						Contracts.Data.Business.Objects.LeadBlob par = GetChannel().Reload(OID, ParentId, ServerObjectId);

						// Because LoadData returns early for a loaded resource object, reloading
						// such an object leaves its fields unchanged even when the adapter's reply
						// differs.
						LoadData(par);

						SessionInstance.IsServiceAlive = true;
		                break;
		            }
		        }
		        catch (CommunicationException ce)
		        {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
		        }
		        catch (System.Net.Sockets.SocketException se)
		        {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
		        }
		        catch(Exception e)
		        {
					Logger.DoLog("LeadBlob.Reload(): Got exception!", Logger.LogLevel.Exception, e);
		            throw;
		        }
            }
        }
		#endregion

		/// <summary>
		/// The RangeValue bounds of 0 to 300 are attribute metadata; the setter below does not
		/// check them and sends whatever double it receives to the adapter.
		/// </summary>
		[RangeValue(0, 300)]
		[DefaultValue(0.3)]
		[Documentation("Width of the blob in the Y dimension(mm).")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Width 
			{ 
			get { return _fieldWidth ; } 
			set 
			{ 
			// Equals short-circuits an unchanged value. Assigning 0.3 to a width already at 0.3
			// makes no adapter call, opens no transaction and records no rollback entry.
			if (_fieldWidth.Equals(value)) 		return ; 
				using (TransactionScope ts = new TransactionScope( SessionInstance)) 
				{ 
					int retryCount = 0;
				    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				    {
				        try
				        {
				            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				            {
				                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
				            }
				            else
				            {
								// The order matters: the adapter is updated first, then the old
								// value goes to RollbackManager, then the field changes. If the
								// remote call throws, neither the rollback record nor the field is
								// touched, so local state is left unchanged.
								GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldWidth, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Width, this );
								_fieldWidth  = value ;

								SessionInstance.IsServiceAlive = true;
				                break;
				            }
						}
				        catch (CommunicationException ce)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException se)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				        }
				        catch(Exception e)
				        {
							Logger.DoLog("LeadBlob:double Width: Got exception!", Logger.LogLevel.Exception, e);
				            throw;
				        }
                    }
					// Commit follows the loop. An exception rethrown inside the loop skips it, and
					// the using block disposes the scope.
					ts.Commit() ; 
				} 
			} 
		}

		[RangeValue(0, 300)]
		[DefaultValue(1.6)]
		[Documentation("Length of the blobin the X Dimension (mm).")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Length 
			{ 
			get { return _fieldLength ; } 
			set 
			{ 
			// Same change check, retry loop and transaction as Width; only the channel method, the
			// property id and the field differ.
			if (_fieldLength.Equals(value)) 		return ; 
				using (TransactionScope ts = new TransactionScope( SessionInstance)) 
				{ 
					int retryCount = 0;
				    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				    {
				        try
				        {
				            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				            {
				                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
				            }
				            else
				            {
								GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
								// RollbackManager receives the length as it was before the change,
								// tagged with LeadBlob_Length. IUndo.Undo switches on that same id
								// to restore it.
								RollbackManager.Set(_fieldLength, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Length, this );
								_fieldLength  = value ;

								SessionInstance.IsServiceAlive = true;
				                break;
				            }
						}
				        catch (CommunicationException ce)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException se)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				        }
				        catch(Exception e)
				        {
							Logger.DoLog("LeadBlob:double Length: Got exception!", Logger.LogLevel.Exception, e);
				            throw;
				        }
                    }
					ts.Commit() ; 
				} 
			} 
		}

		/// <summary>
		/// As with Width, the 0 to 100 bounds here are attribute metadata and are not enforced by
		/// the setter.
		/// </summary>
		[RangeValue(0, 100)]
		[DefaultValue(0.2)]
		[Documentation("Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeTolX 
			{ 
			get { return _fieldSizeTolX ; } 
			set 
			{ 
			if (_fieldSizeTolX.Equals(value)) 		return ; 
				using (TransactionScope ts = new TransactionScope( SessionInstance)) 
				{ 
					int retryCount = 0;
				    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				    {
				        try
				        {
				            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				            {
				                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
				            }
				            else
				            {
								GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);
								// The property id passed here must match the case in IUndo.Undo
								// and in ProcessUpdateNotification. With a different id, Undo
								// would fall through to OnCustomUndo instead of restoring this
								// field.
								RollbackManager.Set(_fieldSizeTolX, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolX, this );
								_fieldSizeTolX  = value ;

								SessionInstance.IsServiceAlive = true;
				                break;
				            }
						}
				        catch (CommunicationException ce)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException se)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				        }
				        catch(Exception e)
				        {
							Logger.DoLog("LeadBlob:double SizeTolX: Got exception!", Logger.LogLevel.Exception, e);
				            throw;
				        }
                    }
					ts.Commit() ; 
				} 
			} 
		}

		/// <summary>
		/// Same pattern as SizeTolX, with a default of 0.05 and its own property id.
		/// </summary>
		[RangeValue(0, 100)]
		[DefaultValue(0.05)]
		[Documentation("Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeTolY 
			{ 
			get { return _fieldSizeTolY ; } 
			set 
			{ 
			if (_fieldSizeTolY.Equals(value)) 		return ; 
				using (TransactionScope ts = new TransactionScope( SessionInstance)) 
				{ 
					int retryCount = 0;
				    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				    {
				        try
				        {
				            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				            {
				                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
				            }
				            else
				            {
								GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);
								// The old tolerance is recorded only after the adapter has
								// accepted the new one, so a failed remote call leaves no rollback
								// entry behind.
								RollbackManager.Set(_fieldSizeTolY, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolY, this );
								_fieldSizeTolY  = value ;

								SessionInstance.IsServiceAlive = true;
				                break;
				            }
						}
				        catch (CommunicationException ce)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException se)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				        }
				        catch(Exception e)
				        {
							Logger.DoLog("LeadBlob:double SizeTolY: Got exception!", Logger.LogLevel.Exception, e);
				            throw;
				        }
                    }
					ts.Commit() ; 
				} 
			} 
		}

		/// <summary>
		/// The backing field starts as the empty color, and LoadData or notifications replace it.
		/// </summary>
		[Documentation("Color of the lead.")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public System.Drawing.Color Color 
			{ 
			get { return _fieldColor ; } 
			set 
			{ 
			// Color.Equals compares the ARGB value together with the name and known-color state. A
			// named color and an ARGB-built color with the same channels therefore count as
			// different, and the assignment still reaches the adapter.
			if (_fieldColor.Equals(value)) 		return ; 
				using (TransactionScope ts = new TransactionScope( SessionInstance)) 
				{ 
					int retryCount = 0;
				    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				    {
				        try
				        {
				            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				            {
				                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
				            }
				            else
				            {
								GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
								// The rollback record holds the whole Color struct, so Undo
								// restores its name and known-color state along with the channels.
								RollbackManager.Set(_fieldColor, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Color, this );
								_fieldColor  = value ;

								SessionInstance.IsServiceAlive = true;
				                break;
				            }
						}
				        catch (CommunicationException ce)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException se)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				        }
				        catch(Exception e)
				        {
							Logger.DoLog("LeadBlob:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Exception, e);
				            throw;
				        }
                    }
					ts.Commit() ; 
				} 
			} 
		}

		[DefaultValue(true)]
		[Documentation("Specifies if lead is brighter than background (contrast)")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool FeatureIsBright 
			{ 
			get { return _fieldFeatureIsBright ; } 
			set 
			{ 
			// For a bool the equality check means only a real flip from true to false, or back,
			// reaches the adapter.
			if (_fieldFeatureIsBright.Equals(value)) 		return ; 
				using (TransactionScope ts = new TransactionScope( SessionInstance)) 
				{ 
					int retryCount = 0;
				    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				    {
				        try
				        {
				            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				            {
				                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
				            }
				            else
				            {
								GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
								// The same ordering applies as in the other setters: remote set
								// first, then rollback record, then field.
								RollbackManager.Set(_fieldFeatureIsBright, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_FeatureIsBright, this );
								_fieldFeatureIsBright  = value ;

								SessionInstance.IsServiceAlive = true;
				                break;
				            }
						}
				        catch (CommunicationException ce)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException se)
				        {
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				        }
				        catch(Exception e)
				        {
							Logger.DoLog("LeadBlob:bool FeatureIsBright: Got exception!", Logger.LogLevel.Exception, e);
				            throw;
				        }
                    }
					ts.Commit() ; 
				} 
			} 
		}

		protected override void OnUpdatedAssociation() 
		{ 
			// Tells the adapter that the association changed by sending _aid as its integer value
			// along with the three identifying ids. It uses the retry loop but opens no
			// transaction.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob.OnUpdatedAssociation()"); }

			int retryCount = 0;
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
		        try
		        {
		            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
		            }
		            else
		            {
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

						SessionInstance.IsServiceAlive = true;
		                break;
		            }
				}
		        catch (CommunicationException ce)
		        {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
		        }
		        catch (System.Net.Sockets.SocketException se)
		        {
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
		        }
		        catch(Exception e)
		        {
					Logger.DoLog("LeadBlob.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Exception, e);
		            throw;
		        }
			}
		}

		private Contracts.Service.Business.Objects.ILeadBlob GetChannel()
		{
			// Looks up the channel for the contract name "ILeadBlob" through SessionManager on
			// every call, for the session this proxy belongs to. Every remote operation in this
			// class goes through here.
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.ILeadBlob>("ILeadBlob", SessionInstance);
		}
		
		#region IProxy Members
		object Architecture.Interfaces.IProxy.GetProxy()
		{
			// Hands the same session-bound channel to code that only knows the IProxy interface.
			return GetChannel();
		}

		#endregion












		#region Notification handlers
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate) 
		{ 
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int ;

            // Handling of the creation notification is left to OnCustomProcessCreateNotification,
            // which receives the full notification.
            OnCustomProcessCreateNotification(notificationCreate);
        }
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
            
			// The result comes entirely from the custom hook; this class declares no child
			// collections of its own to search.
			return (OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid));
		}

		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate) 
		{ 
			// Packets are handled one after another in list order. Each known property id passes
			// the packet version, the field by ref and the new value to SetVersionAndUpdate.
			foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets )
			{
				int version = packet.Version ;
				global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId changedPropertyId = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int;

				switch (changedPropertyId)
				{
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Width :
						// NewValue is unboxed with a direct cast. A packet carrying a boxed value
						// of another type, such as a float or an int for Width, throws
						// InvalidCastException and stops the remaining packets from being
						// processed.
						this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Width, version, ref _fieldWidth, (double)packet.NewValue);
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Length :
						this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Length, version, ref _fieldLength, (double)packet.NewValue);
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolX :
						this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolX, version, ref _fieldSizeTolX, (double)packet.NewValue);
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolY :
						this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolY, version, ref _fieldSizeTolY, (double)packet.NewValue);
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Color :
                        // Color comes from the packet's dedicated ColorValue member and is
                        // assigned straight to the field, without going through
                        // SetVersionAndUpdate and without using the packet version.
                        _fieldColor = packet.ColorValue;
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_FeatureIsBright :
						this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_FeatureIsBright, version, ref _fieldFeatureIsBright, (bool)packet.NewValue);
					break;
                   default:
                        // Property ids not listed above go to the custom hook rather than being
                        // dropped.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
		#endregion


            #region Find methods

		public override Architecture.Interfaces.IObject FindObject(int nOid)
		{
			Architecture.Interfaces.IObject foundObject = null;
			
			// The entry log is written only when debug is enabled, but the finally block always
			// logs the outcome. If the search throws, foundObject is still null there, so a miss
			// is logged before the exception propagates.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob[{1}]:FindObject({0})", nOid, OID); }
			
			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch(Exception e)
			{
				Logger.DoLog("LeadBlob.FindObject(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
			finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("LeadBlob[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadBlob[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return foundObject;
		}

		public override Architecture.Interfaces.IObject FindObjectDeep(int nOid) 
		{
			Architecture.Interfaces.IObject foundObject = null;
 
			// Same wrapper shape as FindObject, around InternalFindObjectDeep, including logging a
			// miss when the search throws.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob[{1}]:FindObjectDeep({0})", nOid, OID); }

			try
			{
				foundObject = InternalFindObjectDeep(nOid) ;
			}
			catch(Exception e)
			{
				Logger.DoLog("LeadBlob.FindObjectDeep(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("LeadBlob[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LeadBlob[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
 
			return foundObject ;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try, so a missing dictionary throws
			// ArgumentNullException without the exception log entry. Otherwise the finally block
			// reports dictServerObjects.Count, which also counts entries the caller had already
			// placed in the dictionary.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled) 
			{ Logger.DoLog("Starting LeadBlob[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded,
                               nHierarchyLevel, OID);
            }

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception e)
			{
				Logger.DoLog("LeadBlob.GetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
			finally
            {
                Logger.DoLog("LeadBlob[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
		}

		public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			// Unlike the other wrappers, this one writes no entry or result log; it only logs and
			// rethrows on failure.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch(Exception e)
			{
				Logger.DoLog("LeadBlob.GetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}
 
		public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId) 
		{ 
			Architecture.Interfaces.IObject foundObject = null;
 
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob[{1}]:FindServerObject({0})", nServerObjectId, OID); }

			try
			{
				// Delegates entirely to InternalFindServerObject, which does not compare the id
				// against this object itself.
				foundObject = InternalFindServerObject(nServerObjectId) ;
			}
			catch(Exception e)
			{
				Logger.DoLog("LeadBlob.FindServerObject(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("LeadBlob[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LeadBlob[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
 
			return foundObject ;
		}

		public override bool IsReferencedInHierarchy(int nOid) 
		{
			bool blnFoundReference = false;
 
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting LeadBlob[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }

			try
			{
				blnFoundReference = InternalIsReferencedInHierarchy(nOid) ;
			}
			catch(Exception e)
			{
				Logger.DoLog("LeadBlob.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
			finally
			{
				// The result is always logged, and it reads false when the search threw.
				Logger.DoLog("LeadBlob[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blnFoundReference, OID);
			}
 
			return blnFoundReference ;
		}

		#endregion

		#region IUndo implementation

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property in the operation is handled. The field and the recorded
			// value are swapped rather than copied, so the record then holds what was undone, and
			// a second Undo with the same operation restores it. Example: setting Width from 0.3
			// to 0.5 leaves 0.3 in the record; Undo puts 0.3 in the field and 0.5 in the record.
			UndoProperty undoProperty = operation[0];
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = undoProperty.Id;
			// Each case unboxes this value with a direct cast, so it must be a boxed value of
			// exactly that field's type. The setters pass the typed field to RollbackManager.Set.
			object originalValue = undoProperty.Value;

			switch (propertyId)
			{
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Width :
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldWidth + "] Orig Value = [" + originalValue + "].", "Undo");
						object WidthCurrentObject = _fieldWidth;
						// Undo changes only the local field and makes no adapter call.
						_fieldWidth = (double)originalValue;
						originalValue = WidthCurrentObject;
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Length :
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLength + "] Orig Value = [" + originalValue + "].", "Undo");
						object LengthCurrentObject = _fieldLength;
						_fieldLength = (double)originalValue;
						originalValue = LengthCurrentObject;
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolX :
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + originalValue + "].", "Undo");
						object SizeTolXCurrentObject = _fieldSizeTolX;
						_fieldSizeTolX = (double)originalValue;
						originalValue = SizeTolXCurrentObject;
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_SizeTolY :
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + originalValue + "].", "Undo");
						object SizeTolYCurrentObject = _fieldSizeTolY;
						_fieldSizeTolY = (double)originalValue;
						originalValue = SizeTolYCurrentObject;
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_Color :
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + originalValue + "].", "Undo");
						object ColorCurrentObject = _fieldColor;
						_fieldColor = (System.Drawing.Color)originalValue;
						originalValue = ColorCurrentObject;
					break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadBlob_FeatureIsBright :
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldFeatureIsBright + "] Orig Value = [" + originalValue + "].", "Undo");
						object FeatureIsBrightCurrentObject = _fieldFeatureIsBright;
						_fieldFeatureIsBright = (bool)originalValue;
						originalValue = FeatureIsBrightCurrentObject;
					break;
				default:
                    // Other property ids go to OnCustomUndo, whose return value becomes the value
                    // written back into the record.
                    originalValue = OnCustomUndo(propertyId, originalValue);
					break;
			}
			// Writing back through undoProperty.Value is what makes the swap visible in the
			// caller's operation.
			undoProperty.Value = originalValue;
		}

		#endregion
        public override Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID wins. Otherwise OnInternalFindObject decides,
                // and its result may be null.
                if (OID == nOid)
                {
                    return (this);
                }

                Architecture.Interfaces.IObject foundObject = null;

                foundObject = OnInternalFindObject(nOid);

                return foundObject ;
            }
            catch(Exception e)
            {
                Logger.DoLog("LeadBlob.InternalFindObject(): Got exception!", Logger.LogLevel.Exception, e);

                throw;
            }
        }

        public override Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Architecture.Interfaces.IObject foundObject = null;

                // Checks the object's own OID before delegating, as InternalFindObject does, but
                // then uses the deep hook.
                if (OID == nOid)
                {
                    return (this);
                }

                foundObject = OnInternalFindObjectDeep(nOid);

                return foundObject ;
            }
            catch(Exception e)
            {
                Logger.DoLog("LeadBlob.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Exception, e);

                throw;
            }
        }

        public override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                Architecture.Interfaces.IObject foundObject = null;

                // There is no check against this object's own ids; the hook alone produces the
                // result.
                foundObject = OnInternalFindServerObject(nServerObjectId);

                return foundObject ;
            }
            catch(Exception e)
            {
                Logger.DoLog("LeadBlob.InternalFindServerObject(): Got exception!", Logger.LogLevel.Exception, e);

                throw;
            }
        }


        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised by one before the hook runs, so a call with nHierarchyLevel
                // 2 hands 3 to OnInternalGetChildServerObjects. The increment changes only this
                // call's copy, not the caller's variable.
                nHierarchyLevel++ ;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("LeadBlob.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, e);

                throw;
            }
        }

		public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
				// This object is appended before anything the hook adds, so the list always
				// contains at least this proxy afterwards. List.Add does not check for duplicates,
				// so a repeated call adds it again.
				childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("LeadBlob.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, e);

                throw;
            }
        }
        
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Returns true for this object's own OID without consulting the hook; any other id
                // is left to OnInternalIsReferencedInHierarchy.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
			}
            catch(Exception e)
            {
                Logger.DoLog("LeadBlob.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, e);

                throw;
            }
        }
	} 
} 
