/*
 * GridPackageType is a client-side proxy for a remote object that holds a name, X and Y offsets,
 * an angle, a color, transparency settings, an omit flag and a reference to a PlacementList. The
 * creating constructors and every property setter send the change through a service channel
 * fetched per session. Each channel call sits in a retry loop bounded by the session's
 * MaxNumberOfRetryAttempts. A setter updates its local field only after the call succeeds, and
 * records the old value with RollbackManager so that IUndo.Undo can swap it back. LoadData fills
 * the fields from a data contract and registers the instance in the session's ObjectCache, while
 * ProcessUpdateNotification applies server-side changes as versioned updates. The PlacementList is
 * kept as a Coupler OID and resolved to an object only when the getter or a hierarchy search first
 * needs it.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region DTD ServerObject GridPackageType
	/// <summary>
	/// Marked Serializable and implementing IDeserializationCallback, so after deserialization the
	/// instance reattaches a session and re-registers itself before use. Sealed, so the field and
	/// undo handling below is the complete per-property logic for this type, with only the On...
	/// hooks delegating elsewhere.
	/// </summary>
	[Serializable]
	public sealed class GridPackageType
        : Architecture.BaseClasses.NonServerObjectBase, 
            IDeserializationCallback,
            Architecture.Interfaces.IProxy, 
            Architecture.Interfaces.IUndo
	{
		#region Fields

		/// <summary>
		/// Left at the default Color struct value until LoadData, a notification or the setter
		/// assigns it; the setter compares against it with Color.Equals.
		/// </summary>
		private System.Drawing.Color _fieldColor;
		/// <summary>
		/// Cache of the resolved PlacementList object. Null means either no reference is set or the
		/// reference in _fieldPlacementListId has not been resolved yet, so readers must consult
		/// the coupler before concluding there is no list.
		/// </summary>
		private PlacementList _fieldPlacementList;
		/// <summary>
		/// Starts as an empty string, but LoadData copies data.Name unchanged, so after a load it
		/// holds whatever the server sent.
		/// </summary>
		private System.String _fieldName = "";
		private System.Double _fieldOffsetX = 0d;
		private System.Double _fieldOffsetY = 0d;
		private System.Double _fieldAngle = 0d;
		private System.Boolean _fieldTransparent = false;
		/// <summary>
		/// Starts at 50, which equals the DefaultValue declared on TransparencyLevel, so setting 50
		/// on an object that was never loaded returns early with no service call.
		/// </summary>
		private System.Int32 _fieldTransparencyLevel = 50;
		/// <summary>
		/// Holds the OID of the referenced PlacementList and whether one has been set (IsLoaded).
		/// It is readonly and updated in place through SetOID; SetOID(0, ...) is how a cleared
		/// reference is stored.
		/// </summary>
		private readonly Architecture.Objects.Coupler _fieldPlacementListId = new Architecture.Objects.Coupler();
		private System.Boolean _fieldOmit = false;

		#endregion //Fields

		#region Ctors

		/// <summary>
		/// Creates a new object on the server from optional initial values. No base constructor is
		/// named, so the base class's parameterless constructor supplies SessionInstance. Only
		/// non-null arguments are copied into the data contract, and the local fields come from the
		/// server's reply rather than from the arguments.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use " +
            "GridPackageType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GridPackageType(System.String strName,
            System.Nullable<System.Double> dOffsetX,
            System.Nullable<System.Double> dOffsetY,
            System.Nullable<System.Double> dAngle,
            System.Nullable<System.Drawing.Color> objColor,
            System.Nullable<System.Boolean> bTransparent,
            System.Nullable<System.Int32> nTransparencyLevel,
            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList objPlacementList,
            System.Nullable<System.Boolean> bOmit) 
		{
			// The debug message is a fixed literal; none of the argument values are formatted into
			// it.
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType(strName,dOffsetX,dOffsetY,dAngle," +
                    "objColor,bTransparent,nTransparencyLevel,objPlacementList==null?0:objPlacementList.OID,bOmit)");
			}

			// Commit is reached only when the loop ends without an exception. The catch-all branch
			// rethrows, which leaves the using block through Dispose without Commit.
			using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				// Counts failed or waiting passes; it is passed by ref to the
				// ReliableChannelHelper methods, which are the only places in the loop that can
				// change it.
				int nLocalRetryAttempts=0;
			
				// The loop keeps trying while the counter stays below the session limit. For
				// example, with a limit of 3, once the helpers have raised the counter to 3 the
				// loop ends whether or not the create call has gone through.
				while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // if the service is dead, we check if it is reset by calling check alive and waiting...
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                        {
                            // While the session marks the service as dead and is not initializing,
                            // this pass only waits for the service and makes no create call; the
                            // next pass re-tests the condition.
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                        }
                        else 
                        {
                            // A fresh data contract per pass, so values set on a failed pass are
                            // not reused; members whose argument is null keep the contract's own
                            // defaults.
                            Contracts.Data.Business.Objects.GridPackageType objData =
                                new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPackageType();
							
                            // Each nullable argument is applied only when it has a value. For
                            // example, passing only strName "P1" and dAngle 1.5 sets Name and
                            // Angle on the contract and leaves every other member untouched.
                            if (strName != null)
                            {
                                objData.Name=strName;
                            }
                            if (dOffsetX != null)
                            {
                                objData.OffsetX=dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                objData.OffsetY=dOffsetY.Value;
                            }
                            if (dAngle != null)
                            {
                                objData.Angle=dAngle.Value;
                            }
                            if (objColor != null)
                            {
                                objData.Color=objColor.Value;
                            }
                            if (bTransparent != null)
                            {
                                objData.Transparent=bTransparent.Value;
                            }
                            if (nTransparencyLevel != null)
                            {
                                objData.TransparencyLevel=nTransparencyLevel.Value;
                            }
                            // The reference travels as the list's OID, not as the object itself.
                            if (objPlacementList != null)
                            {
                                objData.PlacementList=objPlacementList.OID;
                            }
                            if (bOmit != null)
                            {
                                objData.Omit=bOmit.Value;
                            }

                            // CreateWithInitialData returns the server's view of the new object;
                            // LoadData takes its OID and all field values from that reply and
                            // registers the instance in the session cache.
                            LoadData(GetChannel().CreateWithInitialData(objData));		
                            // we assume that the service is back after the call went through
                            SessionInstance.IsServiceAlive = true;
                            // Breaking out of the loop, rather than returning, lets the code after
                            // it run ts.Commit().
                            break; //while
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ee)
                    {
                        // Communication failures are handed to the helper together with the
                        // counter and the session, and the loop continues instead of throwing.
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (Exception ee)
                    {
                        // Any other exception is logged at ERROR level and rethrown, which ends
                        // the loop and skips the commit.
                        Common.Proxy.Logging.Logger.DoLog("GridPackageType(string strName,double? dOffsetX,double? dOffsetY,double? dAngle,"
                        	+ "System.Drawing.Color? objColor,bool? bTransparent,int? nTransparencyLevel,ProxyBiz.PlacementList "
                        	+ "objPlacementList,bool? bOmit): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                        throw;
                    }
                }
                                    
                // This also runs if the loop ran out of attempts without a successful call, in
                // which case LoadData was never called and the object has no server OID.
                ts.Commit();
            }
        }

        /// <summary>
        /// Same creation sequence as the constructor above, but the session is passed explicitly to
        /// the base class, so each instance talks to the channel of the given session.
        /// </summary>
        public GridPackageType(System.String strName,
            System.Nullable<System.Double> dOffsetX,
            System.Nullable<System.Double> dOffsetY,
            System.Nullable<System.Double> dAngle,
            System.Nullable<System.Drawing.Color> objColor,
            System.Nullable<System.Boolean> bTransparent,
            System.Nullable<System.Int32> nTransparencyLevel,
            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList objPlacementList,
            System.Nullable<System.Boolean> bOmit,
            SiplacePro.Proxy.Architecture.Objects.Session session) :
            base(session)
        {
            // Logged only when debug logging is on; the text is a fixed literal.
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType(strName,dOffsetX,dOffsetY,dAngle," +
                    "objColor,bTransparent,nTransparencyLevel,objPlacementList==null?0:objPlacementList.OID,bOmit)");
            }

            // The create call runs inside a transaction scope on this session; an exception
            // rethrown from the loop skips the commit.
            using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                int nLocalRetryAttempts=0;
			
                // Bounded by this session's MaxNumberOfRetryAttempts, which may differ per
                // session.
                while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // if the service is dead, we check if it is reset by calling check alive and waiting...
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                        {
                            // Waits for the service instead of calling it while the session flags
                            // it as dead outside initialization.
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                        }
                        else 
                        {
                            // Built anew on each pass so that a retried call always sends exactly
                            // the non-null arguments.
                            Contracts.Data.Business.Objects.GridPackageType objData =
                                new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPackageType();
							
                            if (strName != null)
                            {
                                objData.Name=strName;
                            }
                            if (dOffsetX != null)
                            {
                                objData.OffsetX=dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                objData.OffsetY=dOffsetY.Value;
                            }
                            if (dAngle != null)
                            {
                                objData.Angle=dAngle.Value;
                            }
                            if (objColor != null)
                            {
                                objData.Color=objColor.Value;
                            }
                            if (bTransparent != null)
                            {
                                objData.Transparent=bTransparent.Value;
                            }
                            if (nTransparencyLevel != null)
                            {
                                objData.TransparencyLevel=nTransparencyLevel.Value;
                            }
                            if (objPlacementList != null)
                            {
                                objData.PlacementList=objPlacementList.OID;
                            }
                            if (bOmit != null)
                            {
                                objData.Omit=bOmit.Value;
                            }

                            // The returned contract, not the arguments, becomes the local state,
                            // so any values the server adjusts or fills in appear in the fields.
                            LoadData(GetChannel().CreateWithInitialData(objData));		
                            // we assume that the service is back after the call went through
                            SessionInstance.IsServiceAlive = true;
                            // Leaves the retry loop so that the commit below runs.
                            break; //while
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ee)
                    {
                        // Both communication and socket errors go to the same helper, which
                        // decides through the by-ref counter whether another pass happens.
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (Exception ee)
                    {
                        // The log text names the session overload so failures can be told apart
                        // from the other constructor.
                        Common.Proxy.Logging.Logger.DoLog("GridPackageType(string strName,double? dOffsetX,double? dOffsetY,double? dAngle,"
                            + "System.Drawing.Color? objColor,bool? bTransparent,int? nTransparencyLevel,ProxyBiz.PlacementList "
                            + "objPlacementList,bool? bOmit, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                        throw;
                    }
                }
                
                // Reached after success or after the attempts are used up; in the second case no
                // data has been loaded.
                ts.Commit();
            }
        }

        /// <summary>
		///  If deserialized, we need to get the session instance back.
		/// </summary>
        /// <param name="sender">sender</param>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session is not restored by the serializer, so the shared deserialization session
			// is attached first; everything after it depends on a session being present.
			SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
            // Resource objects are also registered in the static non-server cache here, matching
            // the rule LoadData applies, so lookups by OID find deserialized resources too.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after the session and cache entry are in place.
            SetParentsAfterDeserialization();
		}

        /// <summary>
        /// Creates an empty object on the server with no initial values. Unlike the value-taking
        /// constructors it opens no TransactionScope, and SessionInstance comes from the base
        /// class's parameterless constructor.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use " +
            "GridPackageType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GridPackageType() 
		{
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType()");
			}

			// Retry counter for this single Create call, changed only by the helpers through ref.
			int nLocalRetryAttempts=0;
			
			// Ends after a success (return) or when the helpers have pushed the counter to the
			// session limit.
			while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // if the service is dead, we check if it is reset by calling check alive and waiting...
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                    {
                        // No Create call is made on a pass where the service is flagged dead
                        // outside initialization.
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                    }
                    else 
                    {
                        // Create takes no arguments; the server's reply supplies the OID and every
                        // field value through LoadData.
                        LoadData(GetChannel().Create());		
                        // we assume that the service is back after the call went through
                        SessionInstance.IsServiceAlive = true;
                        // Nothing follows the loop, so the constructor simply returns on success.
                        return; 
                    }
                }
                catch (System.ServiceModel.CommunicationException ee)
                {
                    // The loop goes on after a communication error; whether it ends is decided by
                    // the counter the helper updates.
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ee)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (Exception ee)
                {
                    // Other exceptions are logged and rethrown, so construction fails and no
                    // instance is returned to the caller.
                    Common.Proxy.Logging.Logger.DoLog("GridPackageType(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                    throw;
                }
            }
		}

        /// <summary>
        /// Session-bound variant of the empty create: base(session) binds the instance to the given
        /// session before any channel is fetched.
        /// </summary>
        public GridPackageType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) :
            base(session)
        {
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType()");
            }

            // Starts at zero for this constructor's single Create call.
            int nLocalRetryAttempts = 0;

            while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // if the service is dead, we check if it is reset by calling check alive and waiting...
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Waiting pass: the helper checks the service and may change the counter.
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                    }
                    else
                    {
                        // The new object's OID and defaults come from the server reply, loaded and
                        // cached by LoadData.
                        LoadData(GetChannel().Create());
                        // we assume that the service is back after the call went through
                        SessionInstance.IsServiceAlive = true;
                        // Returning ends construction after the first successful call.
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ee)
                {
                    // The helper decides through the by-ref counter whether another pass happens.
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ee)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (Exception ee)
                {
                    // Non-communication errors end the loop and propagate after logging.
                    Common.Proxy.Logging.Logger.DoLog("GridPackageType(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data the server already sent for a sub-object under parent. SetParent runs first
        /// with true as its second argument, LoadData then sets the OID and fields, and the
        /// sub-object cache registration comes last, after the OID exists.
        /// </summary>
        internal GridPackageType(
		    Contracts.Data.Business.Objects.GridPackageType data,
			Architecture.Interfaces.IObject parent, SiplacePro.Proxy.Architecture.Objects.Session session) : 
			base(session)
		{
            SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
        /// Like the data constructor, but the parent link is set with false and an association id
        /// is stored. _aid is assigned after LoadData, and OnUpdatedAssociation later sends it to
        /// the service as an int.
        /// </summary>
        internal GridPackageType(
            Contracts.Data.Business.Objects.GridPackageType data,
            Architecture.Interfaces.IObject parent,
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, SiplacePro.Proxy.Architecture.Objects.Session session) :
            base(session)
        {
            SetParent(parent, false);
            LoadData(data);			
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification instead of a data contract, so LoadData is
        /// not called. The object type is set explicitly, any update packets that came with the
        /// notification are applied through ProcessUpdateNotification, and IsLoaded is then set to
        /// true.
        /// </summary>
        internal GridPackageType(
            Architecture.Interfaces.IObject parent,
            Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate,
            SiplacePro.Proxy.Architecture.Objects.Session session) :
            base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GridPackageType);			
            // A create notification may arrive without an update part; fields then keep their
            // initializer defaults.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Marking the object loaded without LoadData means a later LoadData returns early if
            // the object is a resource object.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a local proxy from only a parent and association id. No data is loaded, so the
        /// fields keep their initializer defaults (empty Name, zero offsets and angle,
        /// TransparencyLevel 50, Omit false) while IsLoaded reports true.
        /// </summary>
        internal GridPackageType(
            Architecture.Interfaces.IObject parent,
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, SiplacePro.Proxy.Architecture.Objects.Session session) :
            base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GridPackageType);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        
        #endregion //Ctors

        /// <summary>
        /// Accepts a base-typed contract; if it is not a GridPackageType contract the as-cast
        /// yields null and the call does nothing.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.GridPackageType objData = data as Contracts.Data.Business.Objects.GridPackageType;

            if (objData != null)
            {
                LoadData(objData);
            }
        }

		/// <summary>
		/// Copies a data contract into this proxy under LockObject, so concurrent loads of the same
		/// instance run one at a time. It maps temporary negative OIDs to their real values, sets
		/// the OID, copies every field, registers the instance in the session's ObjectCache, points
		/// the PlacementList coupler at the new reference, then marks the object loaded.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.GridPackageType data)
		{
            // The lock covers the whole load, including the cache registrations and
            // OnLoadDataComplete, so readers holding the same lock never see a half-copied set of
            // fields.
            lock (LockObject)
			{
                // Do not reload an existing resource.
                if (IsLoaded && IsResourceObject)
                    return;
			
                // Written for every load, regardless of the debug flag.
                Common.Proxy.Logging.Logger.DoLog("Loading GridPackageType with OID: {0}", 
                    data.OID);
				
					
                // Cleared during the copy so the object does not report itself loaded while its
                // fields are half updated.
                IsLoaded = false;
				
                // A negative OID is looked up in the session's MapOids and replaced when a mapping
                // exists. For example, data.OID of -5 with MapOids holding -5 → 1200 becomes 1200
                // before SetOid; a negative OID with no mapping is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey((System.Int32)data.OID))
                    {
                        data.OID = SessionInstance.MapOids[(System.Int32)data.OID];
                    }
                }

                // Set before the cache calls below, which key the instance by OID.
                SetOid(data.OID);
			
				
				// Values are stored as received, with no check against the ranges declared on the
				// properties.
				_fieldName = data.Name;
				
				_fieldOffsetX = data.OffsetX;
				
				_fieldOffsetY = data.OffsetY;
				
				_fieldAngle = data.Angle;
				
				_fieldColor = data.Color;
				
				_fieldTransparent = data.Transparent;
				
				_fieldTransparencyLevel = data.TransparencyLevel;
				
				 
				_fieldOmit = data.Omit;
				
											
				// Registered under the OID before base.LoadData runs.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
							
	
                // The base class loads its own part after this type's fields are set.
                base.LoadData(data);
				
				// The coupler takes the new reference OID, and the resolved object is dropped so
				// the PlacementList getter resolves it again from the coupler. Without clearing
				// it, a changed reference would keep returning the old list.
				_fieldPlacementListId.SetOID(data.PlacementList, SessionInstance);				
				_fieldPlacementList = null;

                // Only resource objects go into the static non-server cache, which is also what
                // the early-return test at the top of this method relies on.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // Sets the object type on every load, including for instances created from data.
                UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GridPackageType);

                // Called after all fields and caches are updated and before IsLoaded becomes true.
                OnLoadDataComplete(data);
					
				IsLoaded = true;
			}
		}
		
		/// <summary>
		/// Fetches the current data from the server using OID, ParentId and ServerObjectId and
		/// passes it to LoadData. For an object that is already loaded and is a resource object,
		/// LoadData returns early, so a successful Reload leaves its fields unchanged.
		/// </summary>
		public override void Reload()
		{
			
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType.Reload()");
			}

            // Retry counter for the single Reload call.
            int nLocalRetryAttempts=0;
			
			while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // if the service is dead, we check if it is reset by calling check alive and waiting...
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                    {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                    }
                    else 
                    {			
                        // All three ids are sent so the server can locate the object inside its
                        // parent and server object.
                        Contracts.Data.Business.Objects.GridPackageType retData =
                            GetChannel().Reload(OID, ParentId, ServerObjectId);	
                        LoadData(retData);		
                        // we assume that the service is back after the call went through
                        SessionInstance.IsServiceAlive = true;
                        // Returns after the first successful reload; the reply has already been
                        // applied by LoadData.
                        return; 
                    }
                }
                catch (System.ServiceModel.CommunicationException ee)
                {
                    // Communication failures are retried while the counter stays under the limit;
                    // if every attempt fails the method returns with the old field values.
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ee)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (Exception ee)
                {
                    // Other exceptions are logged and rethrown to the caller.
                    Common.Proxy.Logging.Logger.DoLog("GridPackageType.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                    throw;
                }
            }
        }
		
		#region Properties
		
		[RangeValue(50)]
		[Documentation("Name of the package type")]
        [System.ComponentModel.DefaultValue("")]	
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.String Name
		{
			get
			{
				return _fieldName;
			}
			set
			{
			
				// Equal values return early so that no service call or undo entry is made.
				if (String.Equals(_fieldName, value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				// The change runs inside a transaction scope that is committed only if the loop
				// ends without an exception.
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // The service is updated first. If this call throws, neither the
                                // undo record nor _fieldName changes, so local state never runs
                                // ahead of the server.
                                GetChannel().set_Name(OID, ParentId, ServerObjectId, value);			
							
                                // The old value is recorded under the property id before the field
                                // is overwritten, so IUndo.Undo can put it back. For example,
                                // renaming "A" to "B" records "A".
                                RollbackManager.Set(_fieldName, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Name, this);
                                _fieldName = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                // Breaks to the commit only after the service, the undo log and
                                // the field all agree.
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            // A communication failure leaves the field unchanged; the next pass
                            // calls set_Name again with the same value.
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            // Any other exception ends the setter after logging, without commit
                            // and without changing the field.
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:string Name: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					// Commits the scope that holds this change.
					ts.Commit();
				}
			}
		}
		 
		/// <summary>
		/// The declared range and default are metadata; the setter passes the value to set_OffsetX
		/// unchanged.
		/// </summary>
		[RangeValue(-9999, 9999)]
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Offset of the placement list in X direction")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.Double OffsetX
		{
			get
			{
				return _fieldOffsetX;
			}
			set
			{
			
				// Double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so assigning
				// either of those pairs after its partner makes no service call.
				if (_fieldOffsetX.Equals(value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // The service is told first; the field changes only after this
                                // returns.
                                GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, (System.Double)value);			
							
                                // Stores the previous offset so an undo can restore it.
                                RollbackManager.Set(_fieldOffsetX, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetX, this);
                                _fieldOffsetX = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                // Success path: leave the loop and commit.
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:double OffsetX: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					// Committed once per assignment, even when several passes were needed.
					ts.Commit();
				}
			}
		}
		 
		[RangeValue(-9999, 9999)]
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Offset of the placement list in Y direction")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.Double OffsetY
		{
			get
			{
				return _fieldOffsetY;
			}
			set
			{
			
				// Same equality rule as OffsetX, so NaN and signed zero are treated as unchanged.
				if (_fieldOffsetY.Equals(value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // Forwards the new Y offset; a failure leaves _fieldOffsetY
                                // untouched.
                                GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, (System.Double)value);			
							
                                // Undo record for the Y offset, taken before the overwrite.
                                RollbackManager.Set(_fieldOffsetY, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetY, this);
                                _fieldOffsetY = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:double OffsetY: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					// Ends the transaction for this assignment.
					ts.Commit();
				}
			}
		}
		 
		/// <summary>
		/// Angle is stored and sent as a plain double. AngleDegrees is a separate property that is
		/// read from and written to the service directly, so setting one does not update any local
		/// field of the other.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("The angle of the placementlist in radians.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.Double Angle
		{
			get
			{
				return _fieldAngle;
			}
			set
			{
			
				// Equal angles, including repeated NaN, return without a service call.
				if (_fieldAngle.Equals(value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // The field changes only after the service has accepted the new
                                // angle.
                                GetChannel().set_Angle(OID, ParentId, ServerObjectId, (System.Double)value);			
							
                                // The previous angle is kept for undo.
                                RollbackManager.Set(_fieldAngle, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Angle, this);
                                _fieldAngle = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:double Angle: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					ts.Commit();
				}
			}
		}
		 
		/// <summary>
		/// Color.Equals compares more than the ARGB value, so Color.Red and Color.FromArgb(255,
		/// 255, 0, 0) are not equal and assigning one after the other still calls the service.
		/// </summary>
		[Documentation("Changes an object's color in SIPLACE Pro Desk.")]
		[System.ComponentModel.DefaultValue(null)]		
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.Drawing.Color Color
		{
			get
			{
				return _fieldColor;
			}
			set
			{
			
				if (_fieldColor.Equals(value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // The color struct is sent as it is.
                                GetChannel().set_Color(OID, ParentId, ServerObjectId, value);			
							
                                // Keeps the previous color for undo.
                                RollbackManager.Set(_fieldColor, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Color, this);
                                _fieldColor = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:System.Drawing.Color Color: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					ts.Commit();
				}
			}
		}
		 
		/// <summary>
		/// Flag read by the service; locally it is only stored and undone.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[Documentation("Defines if the package type is shown transparent.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.Boolean Transparent
		{
			get
			{
				return _fieldTransparent;
			}
			set
			{
			
				// Reassigning the current flag returns early.
				if (_fieldTransparent.Equals(value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // The service sees the change before the local field does.
                                GetChannel().set_Transparent(OID, ParentId, ServerObjectId, value);			
							
                                // Undo record for the flag.
                                RollbackManager.Set(_fieldTransparent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Transparent, this);
                                _fieldTransparent = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:bool Transparent: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					ts.Commit();
				}
			}
		}
		 
		/// <summary>
		/// The declared 0 to 100 range is metadata only; the setter forwards any int to
		/// set_TransparencyLevel.
		/// </summary>
		[RangeValue(0, 100)]
		[System.ComponentModel.DefaultValue(50)]
		[Documentation("The level of transparency. Is evaluated if Transparent property is set to true.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.Int32 TransparencyLevel
		{
			get
			{
				return _fieldTransparencyLevel;
			}
			set
			{
			
				// Because the field starts at 50, assigning 50 to an object that was never loaded
				// returns here without a call.
				if (_fieldTransparencyLevel.Equals(value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // Sent before the field and undo log change.
                                GetChannel().set_TransparencyLevel(OID, ParentId, ServerObjectId, value);			
							
                                // Keeps the previous level for undo.
                                RollbackManager.Set(_fieldTransparencyLevel, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_TransparencyLevel, this);
                                _fieldTransparencyLevel = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:int TransparencyLevel: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					ts.Commit();
				}
			}
		}
		 
		/// <summary>
		/// Reference property backed by two fields: the coupler with the OID, and a cached object
		/// resolved from it on demand.
		/// </summary>
		[Documentation("A Placement list contains all the necessary component placement data to place components on a package.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[System.ComponentModel.DefaultValue(null)]		
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Coupler)]
		public  Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList PlacementList
		{
			get
			{
				try 
				{
					// Resolution happens only when nothing is cached and the coupler holds an OID;
					// with no OID the getter returns null.
					if (_fieldPlacementList == null)
					{
						if (_fieldPlacementListId.IsLoaded == true)
						{
							// The helper returns an existing instance or creates one for the OID,
							// and the result is cached so later reads skip the lookup.
							_fieldPlacementList = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList>(SessionInstance, _fieldPlacementListId);
						}
					}
					
					return _fieldPlacementList;
				}
				catch (Exception ee) 
				{
					// Resolution errors are logged and rethrown to the reader.
					Common.Proxy.Logging.Logger.DoLog("GridPackageType:ProxyBiz.PlacementList PlacementList: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
					throw;
				}
			}
			
			set
			{
			
				// Returns early when the cached object equals the new value, or when no reference
				// is set and null is assigned. For example, assigning null to an object whose
				// coupler was never loaded makes no call, while assigning null when an OID is set
				// clears the reference on the server.
				if ((_fieldPlacementList != null && _fieldPlacementList.Equals(value) == true) ||
				    (_fieldPlacementListId.IsLoaded == false && value == null))
				{
					return; //don't set value since thery are equal
				}
				
				// Runs before the transaction opens and before any channel call.
				ValidateObjectSessionInstances(value);				

				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // A non-null value is sent as its OID; null is sent through a
                                // separate channel call.
                                if (value != null) 
								{
									// The server is updated before the coupler, the undo log and
									// the cache field.
									GetChannel().set_PlacementListRef(OID, ParentId, ServerObjectId, value.OID);
									_fieldPlacementListId.SetOID(value.OID, SessionInstance);
									// The previously cached object is what gets recorded for undo.
									RollbackManager.Set(_fieldPlacementList, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_PlacementListRef, this);
									_fieldPlacementList = value;
								}
								else 
								{
									// Clearing uses set_PlacementList with null; the coupler then
									// stores OID 0.
									GetChannel().set_PlacementList(OID, ParentId, ServerObjectId, null);
									_fieldPlacementListId.SetOID(0, SessionInstance);
									RollbackManager.Set(_fieldPlacementList, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_PlacementListRef, this);
									_fieldPlacementList = null;
								
								}

							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                // Leaves the loop once the reference change is complete on both
                                // sides.
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            // A failed call changes neither the coupler nor the cached object.
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:ProxyBiz.PlacementList PlacementList: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					// Commits the reference change.
					ts.Commit();
				}
			}
		}
		 
		[System.ComponentModel.DefaultValue(false)]
		[Documentation("Omits a package type. All packages of this type will not be placed.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public  System.Boolean Omit
		{
			get
			{
				return _fieldOmit;
			}
			set
			{
			
				// Reassigning the current flag does nothing.
				if (_fieldOmit.Equals(value) == true)
				{
					return; //don't set value since thery are equal
				}
				
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                // The service is updated first; the field follows.
                                GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);			
							
                                // Keeps the previous flag for undo.
                                RollbackManager.Set(_fieldOmit, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Omit, this);
                                _fieldOmit = value;
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:bool Omit: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
									
					// Ends the transaction for this assignment.
					ts.Commit();
				}
			}
		}

		 
		 
		/// <summary>
		/// Not backed by a field: each read is a service round trip. If every attempt fails without
		/// throwing, the getter returns '\0'.
		/// </summary>
		[Model(false)] //System.Char
        public System.Char RefDesignator
        {
			get
			{
				// Value returned when no call succeeds.
				System.Char ReturnValue = '\0';
			

                int nLocalRetryAttempts=0;
			
				while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // if the service is dead, we check if it is reset by calling check alive and waiting...
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                        {
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                        }
                        else 
                        {
                                // The only place the value is obtained; nothing is cached between
                                // reads.
                                ReturnValue = GetChannel().get_RefDesignator(OID, ParentId, ServerObjectId);
						
                            // we assume that the service is back after the call went through
                            SessionInstance.IsServiceAlive = true;
                            break; //while
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (Exception ee) 
                    {
                        Common.Proxy.Logging.Logger.DoLog("GridPackageType:Char RefDesignator: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                        throw;
                    }
                }
				return ReturnValue;
			}
			// Has no equality check and makes no undo record, so every assignment, even of the
			// current value, makes a service call that undo will not revert.
			set
			{
			
				// The write still runs inside a transaction scope committed after the loop.
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                  // Sends the character straight to the service; no local state
                                  // changes.
                                  GetChannel().set_RefDesignator(OID, ParentId, ServerObjectId, value);
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:Char RefDesignator: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
					
					// Commits after success or after the attempts run out.
					ts.Commit();
				}
			}
		}

		 
		 
		/// <summary>
		/// Service-backed string view of the designator; the getter returns null if the loop ends
		/// without a successful call.
		/// </summary>
		[Model(false)] //System.String
        public System.String RefDesignatorCharAsString
        {
			get
			{
				// Null stays the result when no call gets through.
				System.String ReturnValue = null;
			

                int nLocalRetryAttempts=0;
			
				while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // if the service is dead, we check if it is reset by calling check alive and waiting...
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                        {
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                        }
                        else 
                        {
                                // Read fresh from the service on every access.
                                ReturnValue = GetChannel().get_RefDesignatorCharAsString(OID, ParentId, ServerObjectId);
						
                            // we assume that the service is back after the call went through
                            SessionInstance.IsServiceAlive = true;
                            break; //while
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (Exception ee) 
                    {
                        Common.Proxy.Logging.Logger.DoLog("GridPackageType:string RefDesignatorCharAsString: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                        throw;
                    }
                }
				return ReturnValue;
			}
			// Like the char setter, it writes straight through with no equality check and no undo
			// record.
			set
			{
			
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                  // No local field exists to update after this call.
                                  GetChannel().set_RefDesignatorCharAsString(OID, ParentId, ServerObjectId, value);
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:string RefDesignatorCharAsString: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
					
					// Commits the write's transaction.
					ts.Commit();
				}
			}
		}

		 
		 
		/// <summary>
		/// Has no backing field and is separate from the locally stored Angle; reads and writes
		/// always go to the service, and a failed read returns 0.
		/// </summary>
		[Documentation("The angle of the placementlist in degrees.")]
		[System.ComponentModel.DefaultValue(0)]
		[Model(false)] //System.Double
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public System.Double AngleDegrees
        {
			get
			{
				System.Double ReturnValue = 0;
			

                int nLocalRetryAttempts=0;
			
				while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // if the service is dead, we check if it is reset by calling check alive and waiting...
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                        {
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                        }
                        else 
                        {
                                // The channel result is cast to Double before it is returned.
                                ReturnValue = (System.Double)GetChannel().get_AngleDegrees(OID, ParentId, ServerObjectId);
						
                            // we assume that the service is back after the call went through
                            SessionInstance.IsServiceAlive = true;
                            break; //while
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ee)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                    }
                    catch (Exception ee) 
                    {
                        Common.Proxy.Logging.Logger.DoLog("GridPackageType:double AngleDegrees: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                        throw;
                    }
                }
				return ReturnValue;
			}
			set
			{
			
				using (Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nLocalRetryAttempts=0;
			
					while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // if the service is dead, we check if it is reset by calling check alive and waiting...
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                            {
                                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                            }
                            else 
                            {
                                  // Written straight through; Angle's local field is not touched.
                                  GetChannel().set_AngleDegrees(OID, ParentId, ServerObjectId, value);
							
                                // we assume that the service is back after the call went through
                                SessionInstance.IsServiceAlive = true;
                                break; //while
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ee)
                        {
                            Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                        }
                        catch (Exception ee) 
                        {
                            Common.Proxy.Logging.Logger.DoLog("GridPackageType:double AngleDegrees: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                            throw;
                        }
                    }
					
					// Commits the degree write.
					ts.Commit();
				}
			}
		}
		#endregion //Properties

		/// <summary>
		/// Tells the service that the association id of this object has changed. The OID is passed
		/// in the first position and ServerObjectId in the third.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType.OnUpdatedAssociation()");
			}

            // Retry counter for the single association call.
            int nLocalRetryAttempts=0;
			
			while (nLocalRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // if the service is dead, we check if it is reset by calling check alive and waiting...
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing==false)
                    {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLocalRetryAttempts);
                    }
                    else 
                    {			
                        // Sends _aid as an int; _aid is set by the association constructors and is
                        // otherwise left at its default.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (System.Int32) _aid);
                        // we assume that the service is back after the call went through
                        SessionInstance.IsServiceAlive = true;
                        // Returns after the first successful notification of the change.
                        return; 
                    }
                }
                catch (System.ServiceModel.CommunicationException ee)
                {
                    // Retried like the other calls; if all attempts fail the method returns
                    // without the server having been told.
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ee)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nLocalRetryAttempts, ee, SessionInstance);
                }
                catch (Exception ee) 
                {
                    Common.Proxy.Logging.Logger.DoLog("GridPackageType.OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
                    throw;
                }
            }
        }

        #region IProxy
		/// <summary>
		/// Fetched from SessionManager by contract name and session on every call, never stored in
		/// this object, so each retry pass uses whatever channel the session currently provides.
		/// </summary>
		private Contracts.Service.Business.Objects.IGridPackageType GetChannel()
		{
            return (Contracts.Service.Business.Objects.IGridPackageType)
                Architecture.Objects.SessionManager.GetChannel<Contracts.Service.Business.Objects.IGridPackageType>("IGridPackageType", SessionInstance);
		}

        /// <summary>
        /// Exposes the same per-session channel through the IProxy interface.
        /// </summary>
        object Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }
		#endregion //IProxy

		#region ProcessNotification

		/// <summary>
		/// The association id is read from the packet, and the work is handed to
		/// OnCustomProcessCreateNotification.
		/// </summary>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId enumNewAID = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId) notificationCreate.AID_Int;
		
			

			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// The delete result comes entirely from the custom hook.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
			
			
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

		/// <summary>
		/// Applies each packet in order; a later packet for the same property overwrites the result
		/// of an earlier one.
		/// </summary>
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int nVersion = packet.Version;//save this in temporary variable since processow may change this too.
				switch((global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId) packet.PropertyId_Int)
				{
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Name:
						
						// The versioned helper receives the field by ref, so it can update the
						// field in place according to the packet version.
						SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Name, nVersion, ref _fieldName, (System.String)packet.NewValue);
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetX:
						
						SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetX, nVersion, ref _fieldOffsetX, (System.Double)packet.NewValue);
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetY:
						
						SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetY, nVersion, ref _fieldOffsetY, (System.Double)packet.NewValue);
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Angle:
						
						SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Angle, nVersion, ref _fieldAngle, (System.Double)packet.NewValue);
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Color:
						// The color arrives in the packet's ColorValue rather than in NewValue and
						// is assigned directly, with no version check.
						_fieldColor = packet.ColorValue;
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Transparent:
						
						SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Transparent, nVersion, ref _fieldTransparent, (System.Boolean)packet.NewValue);
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_TransparencyLevel:
						
						SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_TransparencyLevel, nVersion, ref _fieldTransparencyLevel, (System.Int32)packet.NewValue);
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_PlacementListRef:
						// The reference helper gets both the cached object and the coupler, so it
						// can update the OID and the cached instance together.
						SetVersionAndUpdateReference<PlacementList>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_PlacementListRef, 
							nVersion, ref _fieldPlacementList, _fieldPlacementListId, (System.Int32)packet.NewValue);
						break;
					case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Omit:
						
						SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Omit, nVersion, ref _fieldOmit, (System.Boolean)packet.NewValue);
						break;
					default:
						// Property ids not handled here go to the custom hook.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		#endregion //ProcessNotification

        #region FindObject
        /// <summary>
        /// Public entry that wraps InternalFindObject with logging. The finally block also runs
        /// when an exception is rethrown, and then logs "did not find Object" before the exception
        /// leaves.
        /// </summary>
        public override Architecture.Interfaces.IObject FindObject(int nOid) 
		{
			Architecture.Interfaces.IObject objFoundObject = null;
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType[{1}]:FindObject({0})"
					, nOid, OID);
			}
			try
			{
				//Perform the actual search in here and store the result in objFoundObject
                objFoundObject = InternalFindObject(nOid);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
			finally
			{
				if (objFoundObject != null)
				{
					Common.Proxy.Logging.Logger.DoLog("GridPackageType[{2}].FindObject({0}) found object type: {1}", nOid, objFoundObject.GetType().Name, OID);
				}
				else
				{
					Common.Proxy.Logging.Logger.DoLog("GridPackageType[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return objFoundObject;
		}

		/// <summary>
		/// Logging wrapper around InternalFindObjectDeep, which also searches the referenced
		/// PlacementList.
		/// </summary>
		public override Architecture.Interfaces.IObject FindObjectDeep(int nOid) 
		{
			Architecture.Interfaces.IObject objFoundObject = null;
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType[{1}]:FindObjectDeep({0})"
					, nOid, OID);
			}
			try
			{
				//Perform the actual search in here and store the result in objFoundObject
                objFoundObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
			finally
			{
				if (objFoundObject != null)
				{
					Common.Proxy.Logging.Logger.DoLog("GridPackageType[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFoundObject.GetType().Name, OID);
				}
				else
				{
					Common.Proxy.Logging.Logger.DoLog("GridPackageType[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return objFoundObject;
		}

		/// <summary>
		/// A null dictionary is rejected before anything is logged or searched. The finally block
		/// logs the dictionary's count, which includes entries added by earlier callers.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null)
				throw new System.ArgumentNullException("dictServerObjects");
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType[{2}]:GetChildServerObjects({0},{1})"
					, bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				//Perform the actual search in here and store the result in dictServerObjects
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
			finally
			{
				Common.Proxy.Logging.Logger.DoLog(
					"GridPackageType[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		
		/// <summary>
		/// Rejects a null list and delegates to InternalGetChildSubObjects, logging and rethrowing
		/// failures.
		/// </summary>
		public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			if (childObjects == null)
				throw new System.ArgumentNullException("childObjects");
			try
			{
				//Perform the actual search in here and store the result in childObjects
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
		}

        /// <summary>
        /// Logging wrapper around InternalFindServerObject; the result may be the referenced
        /// PlacementList or whatever the hook finds.
        /// </summary>
        public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			Architecture.Interfaces.IObject objFoundObject = null;
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType[{1}]:FindServerObject({0})"
					, nServerObjectId, OID);
			}
			try
			{
				//Perform the actual search in here and store the result in objFoundObject
				objFoundObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
			finally
			{
				if (objFoundObject != null)
				{
					Common.Proxy.Logging.Logger.DoLog("GridPackageType[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFoundObject.GetType().Name, OID);
				}
				else
				{
					Common.Proxy.Logging.Logger.DoLog("GridPackageType[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return objFoundObject;
		}

		/// <summary>
		/// Logs the boolean result in finally; when an exception is rethrown, the logged value is
		/// false.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bIsReferenced = false;
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GridPackageType[{1}]:IsReferencedInHierarchy({0})"
					, nOid, OID);
			}
			try
			{
				//Perform the actual search in here and store the result in bIsReferenced
				bIsReferenced = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
			finally
			{
				Common.Proxy.Logging.Logger.DoLog(
					"GridPackageType[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID );
			}
			return bIsReferenced;
		}
		
        #endregion
 
        #region Undo

		/// <summary>
		/// Only the first entry of the operation is used. The current field value is swapped with
		/// the stored one and written back to the entry, so calling Undo twice restores the
		/// original state. For example, Name "B" with a stored "A" becomes "A" and the entry then
		/// holds "B".
		/// </summary>
		void Architecture.Interfaces.IUndo.Undo(Architecture.Rollback.UndoOperation operation)
		{
			// Entry 0 carries the property id and the value to restore.
			Architecture.Rollback.UndoProperty property = operation[0];
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = property.Id;
			object value =  property.Value;

			switch (propertyId)
			{
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Name:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldName + "] Orig Value = [" + value + "].", "Undo" );

					object oValue0 = _fieldName;
					// The cast matches the type RollbackManager.Set recorded for this property id.
					_fieldName = (System.String)value;
					value = oValue0;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetX:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo" );

					object oValue1 = _fieldOffsetX;
					_fieldOffsetX = (System.Double)value;
					value = oValue1;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_OffsetY:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo" );

					object oValue2 = _fieldOffsetY;
					_fieldOffsetY = (System.Double)value;
					value = oValue2;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Angle:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldAngle + "] Orig Value = [" + value + "].", "Undo" );

					object oValue3 = _fieldAngle;
					_fieldAngle = (System.Double)value;
					value = oValue3;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Color:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo" );

					object oValue4 = _fieldColor;
					_fieldColor = (System.Drawing.Color)value;
					value = oValue4;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Transparent:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldTransparent.ToString() + "] Orig Value = [" + value + "].", "Undo" );

					object oValue5 = _fieldTransparent;
					_fieldTransparent = (System.Boolean)value;
					value = oValue5;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_TransparencyLevel:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldTransparencyLevel + "] Orig Value = [" + value + "].", "Undo" );

					object oValue6 = _fieldTransparencyLevel;
					_fieldTransparencyLevel = (System.Int32)value;
					value = oValue6;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_PlacementListRef:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldPlacementList + "] Orig Value = [" + value + "].", "Undo" );

					object oValue7 = _fieldPlacementList;
					// Restores the cached object and then brings the coupler in line with it, so
					// the getter and the hierarchy searches see the same reference.
					_fieldPlacementList = (PlacementList)value;

					if (_fieldPlacementList != null) 
					{
						_fieldPlacementListId.SetOID(_fieldPlacementList.OID, SessionInstance);
					}
					else 
					{
						// A restored null is stored as OID 0 in the coupler.
						_fieldPlacementListId.SetOID(0, SessionInstance);
					}
					value = oValue7;

					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GridPackageType_Omit:
					Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +"] PropertyId [" + propertyId + 
						"] Value ] [" + _fieldOmit.ToString() + "] Orig Value = [" + value + "].", "Undo" );

					object oValue8 = _fieldOmit;
					_fieldOmit = (System.Boolean)value;
					value = oValue8;

					break;
				default:
					// Property ids not handled here are undone by the hook, which returns the
					// value to keep in the undo entry.
					value = OnCustomUndo(propertyId, value);
					break;
			}
			// Writing the swapped value back is what lets the same operation be applied again as a
			// redo.
			property.Value = value;
		}
		#endregion //Undo
        
		#region Internal Search Methods

		/// <summary>
		/// Matches this object's own OID, then asks the hook; unlike the deep search it does not
		/// look into the PlacementList.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				
				Architecture.Interfaces.IObject objFoundObject = null;

				objFoundObject = OnInternalFindObject(nOid);
				
				return objFoundObject;
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
		}
		
		/// <summary>
		/// Checks its own OID, then resolves the PlacementList from the coupler if needed and
		/// searches inside it before testing the list's own OID, and only then asks the hook.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Architecture.Interfaces.IObject objFoundObject = null;
				if (OID == nOid)
				{
					return this;
				}


				// Resolving here means a deep search can create the PlacementList instance as a
				// side effect.
				if (_fieldPlacementList == null && _fieldPlacementListId.IsLoaded == true)
				{
					_fieldPlacementList = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList>(SessionInstance, _fieldPlacementListId);
				}
				if (_fieldPlacementList != null)
				{
					objFoundObject = ((Architecture.Interfaces.InternalIObject)_fieldPlacementList).InternalFindObjectDeep(nOid);
					if (objFoundObject != null)
					{
						return objFoundObject;
					}
					if (_fieldPlacementList.OID == nOid)
					{
						return _fieldPlacementList;
					}
				}
				objFoundObject = OnInternalFindObjectDeep(nOid);
				
				return objFoundObject;
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
		}
		
		/// <summary>
		/// Compares the id only with the coupler's OID, not with this object's OID; on a match the
		/// list is resolved if needed and returned.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Architecture.Interfaces.IObject objFoundObject = null;


				if (_fieldPlacementListId.IsLoaded == true && _fieldPlacementListId.OID == nServerObjectId)
				{
					if (_fieldPlacementList == null)
					{
						_fieldPlacementList = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList>(SessionInstance, _fieldPlacementListId);
					}
					Common.Proxy.Logging.Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldPlacementList.ObjectType);
	
					return _fieldPlacementList;
				}

				objFoundObject = OnInternalFindServerObject(nServerObjectId);

				return objFoundObject;
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
		}
	
		/// <summary>
		/// Collects server objects reachable from here with their depth. The level is raised by one
		/// first, so a call with 2 records the PlacementList at level 3 and passes 3 into its own
		/// search.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				nHierarchyLevel++;

				// With bOnlyIncludeLoaded false an unresolved reference is resolved first; with
				// true only an already-cached list is considered.
				if (bOnlyIncludeLoaded == false) 
				{
					if (_fieldPlacementList == null && _fieldPlacementListId.IsLoaded == true)
					{
						_fieldPlacementList = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList>(SessionInstance, _fieldPlacementListId);
					}
				}



				if (_fieldPlacementList != null && _fieldPlacementList.IsServerObject == true)
                {
					// Adding only absent keys avoids a duplicate-key exception, and the first
					// level recorded for a list is kept. The recursive call below still runs when
					// the key was already present.
					if (dictServerObjects.ContainsKey(_fieldPlacementList) == false)
                    {
                        dictServerObjects.Add(_fieldPlacementList, nHierarchyLevel);
                    }
                    ((Architecture.Interfaces.InternalIObject) _fieldPlacementList).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
		}

		/// <summary>
		/// A sub-object adds itself and lets the hook add any more.
		/// </summary>
		public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
		}

		/// <summary>
		/// Matches its own OID, then looks into the PlacementList only if it is already cached.
		/// Unlike the find methods it does not resolve the reference from the coupler.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

				if (_fieldPlacementList != null)
				{
					if (((Architecture.Interfaces.InternalIObject)_fieldPlacementList).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldPlacementList.OID == nOid)
					{
						return true;
					}
				}

				// Falls back to the hook when neither this object nor the cached list matches.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ee)
			{
				Common.Proxy.Logging.Logger.DoLog("GridPackageType.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, ee);
				throw;
			}
		}
		#endregion		
	}
	#endregion //DTD ServerObject GridPackageType

}
