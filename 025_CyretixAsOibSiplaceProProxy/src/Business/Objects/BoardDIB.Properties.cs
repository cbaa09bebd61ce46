/*
 * Holds a BoardDIB's field values on the client and keeps them in step with the service. Some
 * constructors ask the service to create the object, with or without initial values. Others wrap
 * data or notifications the service already supplied, without a round trip. LoadData copies a data
 * object into the fields under a lock, registers the object in the session caches, and rebinds the
 * Blob coupler and the XMLBoardDIBParams stream. Every setter checks for no change, calls the
 * service, records the old value with RollbackManager, then changes the field, inside a retry loop
 * and a committed TransactionScope.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Security.Permissions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.Security.Permissions;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.Common.Proxy.Logging;

    using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;

	public sealed partial class BoardDIB : NonServerObjectBase, IProxy, IUndo
	{
		#region Private fields.

        /// <summary>
        /// Cached Blob instance. It may be null while _fieldBlobId still holds an OID; in that case
        /// the Blob getter and several search methods build it on demand.
        /// </summary>
        private Blob _fieldBlob = null;
        /// <summary>
        /// Owned stream sub-object. The setter and Undo parent it to this board and register it in
        /// the sub-object cache when it is assigned.
        /// </summary>
        private StreamWrapper _fieldXMLBoardDIBParams = null;
        /// <summary>
        /// Holds the OID of the referenced Blob and is the source for lazy resolution. It is
        /// readonly, so it is changed only through SetOID and never replaced.
        /// </summary>
        private readonly ProxyArch.Coupler _fieldBlobId = new ProxyArch.Coupler();
        private double _fieldShearX = new double();
        private double _fieldShearY = new double();
        /// <summary>
        /// Scale starts at 100, matching the DefaultValue(100) attribute on ScaleX and ScaleY. The
        /// shear, rotate and offset fields start at 0.
        /// </summary>
        private double _fieldScaleX = 100d;
        private double _fieldScaleY = 100d;
        private double _fieldRotate = new double();
        private double _fieldImageOffsetX = new double();
        private double _fieldImageOffsetY = new double();
        /// <summary>
        /// Starts as an empty string, but LoadData, Undo and update notifications can set it to
        /// null.
        /// </summary>
        private string _fieldOriginalFileName = "";

		#endregion

		#region Constructors.

        /// <summary>
        /// Creates the object on the service with optional initial values, using the session the
        /// base class provides by default. Each null argument leaves the matching field of the data
        /// object untouched. For example, dScaleX null means boardDIB.ScaleX is never assigned
        /// before the request is sent.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardDIB(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public BoardDIB(Blob objBlob, StreamWrapper objXMLBoardDIBParams, double? dShearX, double? dShearY, double? dScaleX, double? dScaleY, double? dRotate, double? dImageOffsetX, double? dImageOffsetY, string strOriginalFileName)
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB(objBlob==null?0:objBlob.OID,objXMLBoardDIBParams==null?0:objXMLBoardDIBParams.OID,dShearX,dShearY,dScaleX,dScaleY,dRotate,dImageOffsetX,dImageOffsetY,strOriginalFileName)");
			}

			#endregion

            // The scope wraps the whole retry loop and is committed once after it. If a
            // non-communication exception escapes, the using block disposes the scope without
            // Commit.
            using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
            {
                // There is no increment in the loop header. nTryCount changes only through the ref
                // parameter of ForceCheckAlive and HandleCommunicationError, so those helpers
                // decide how many passes are made.
                for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // While the session is flagged as not alive and is not initializing, the
                        // service call is skipped. The helper checks the connection, and continue
                        // tests the loop condition again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                            continue;
                        }

                        DataBiz.BoardDIB boardDIB = new DataBiz.BoardDIB();

                        // Only the Blob's OID is sent. The Blob instance is not stored here; it is
                        // resolved later from the coupler that LoadData fills.
                        if (objBlob != null)
                            boardDIB.Blob = objBlob.OID;

                        if (objXMLBoardDIBParams != null)
                        {
                            // The stream is sent as a new data StreamWrapper that carries only the
                            // OID of the given instance, not its content.
                            boardDIB.XMLBoardDIBParams = new Contracts.Data.Business.Objects.StreamWrapper();
                            boardDIB.XMLBoardDIBParams.OID = objXMLBoardDIBParams.OID;
                        }

                        if (dShearX != null)
                            boardDIB.ShearX = dShearX.Value;

                        if (dShearY != null)
                            boardDIB.ShearY = dShearY.Value;

                        if (dScaleX != null)
                            boardDIB.ScaleX = dScaleX.Value;

                        if (dScaleY != null)
                            boardDIB.ScaleY = dScaleY.Value;

                        if (dRotate != null)
                            boardDIB.Rotate = dRotate.Value;

                        if (dImageOffsetX != null)
                            boardDIB.ImageOffsetX = dImageOffsetX.Value;

                        if (dImageOffsetY != null)
                            boardDIB.ImageOffsetY = dImageOffsetY.Value;

                        // An empty string is sent as given; only null is left out.
                        if (strOriginalFileName != null)
                            boardDIB.OriginalFileName = strOriginalFileName;


                        // The service returns the created data, and LoadData copies it into the
                        // fields and the caches. The OID this object ends up with comes from that
                        // reply.
                        LoadData(GetChannel().CreateWithInitialData(boardDIB));

                        // The session is marked alive only after a successful call, so later
                        // operations skip the alive check.
                        SessionInstance.IsServiceAlive = true;

                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication and socket failures go to the helper and the loop runs
                        // again. The data object is built anew on the next pass.
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        #region Logging

                        Logger.DoLog("BoardDIB(ProxyBiz.Blob objBlob,ProxyBiz.StreamWrapper objXMLBoardDIBParams,double? dShearX,double? dShearY,double? dScaleX,double? dScaleY,double? dRotate,double? dImageOffsetX,double? dImageOffsetY,string strOriginalFileName): Got exception!", Logger.LogLevel.ERROR, ex);

                        #endregion

                        // Any other exception is logged and rethrown unchanged, which ends
                        // construction without a commit.
                        throw;
                    }
                }
                trans.Commit();
            }
		}

        /// <summary>
        /// Same creation path as the obsolete overload above. The only difference is that the given
        /// session is passed to the base constructor before the body runs.
        /// </summary>
        public BoardDIB(Blob objBlob, StreamWrapper objXMLBoardDIBParams, double? dShearX, double? dShearY, double? dScaleX, double? dScaleY, double? dRotate, double? dImageOffsetX, double? dImageOffsetY, string strOriginalFileName, ProxyArch.Session session) : base(session)
		{
			#region Logging

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardDIB(objBlob==null?0:objBlob.OID,objXMLBoardDIBParams==null?0:objXMLBoardDIBParams.OID,dShearX,dShearY,dScaleX,dScaleY,dRotate,dImageOffsetX,dImageOffsetY,strOriginalFileName)");
            }

			#endregion

            using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
            {
                for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // IsInitializing lets the call through even when the session is not
                        // flagged alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                            continue;
                        }

                        DataBiz.BoardDIB boardDIB = new DataBiz.BoardDIB();

                        if (objBlob != null)
                            boardDIB.Blob = objBlob.OID;

                        if (objXMLBoardDIBParams != null)
                        {
                            boardDIB.XMLBoardDIBParams = new Contracts.Data.Business.Objects.StreamWrapper();
                            boardDIB.XMLBoardDIBParams.OID = objXMLBoardDIBParams.OID;
                        }

                        if (dShearX != null)
                            boardDIB.ShearX = dShearX.Value;

                        if (dShearY != null)
                            boardDIB.ShearY = dShearY.Value;

                        if (dScaleX != null)
                            boardDIB.ScaleX = dScaleX.Value;

                        if (dScaleY != null)
                            boardDIB.ScaleY = dScaleY.Value;

                        if (dRotate != null)
                            boardDIB.Rotate = dRotate.Value;

                        if (dImageOffsetX != null)
                            boardDIB.ImageOffsetX = dImageOffsetX.Value;

                        if (dImageOffsetY != null)
                            boardDIB.ImageOffsetY = dImageOffsetY.Value;

                        if (strOriginalFileName != null)
                            boardDIB.OriginalFileName = strOriginalFileName;


                        // If the reply carries a negative OID that is listed in the session's
                        // MapOids, LoadData replaces it with the mapped OID before storing it.
                        LoadData(GetChannel().CreateWithInitialData(boardDIB));

                        SessionInstance.IsServiceAlive = true;

                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        #region Logging

                        Logger.DoLog("BoardDIB(ProxyBiz.Blob objBlob,ProxyBiz.StreamWrapper objXMLBoardDIBParams,double? dShearX,double? dShearY,double? dScaleX,double? dScaleY,double? dRotate,double? dImageOffsetX,double? dImageOffsetY,string strOriginalFileName, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);

                        #endregion

                        throw;
                    }
                }
                // Reached only when the loop ends without an escaping exception; the rethrow in
                // the last catch block leaves the using block first.
                trans.Commit();
            }
		}

        /// <summary>
        /// Called once the runtime has deserialised the object graph. The session is taken from
        /// Session.InitializingSessionForDeserialization as it stands at that moment.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // _session can be null here. In that case nothing is cached, but parent links are
            // still restored below.
            if (_session != null)
            {
				if (IsResourceObject)
				{
					_session.ObjectCache.AddStaticNonServer(OID, this);
				}
            }

            // Parent links are restored last, after the session and the cache entry are in place.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Creates an empty object on the service with Create and loads the reply. Unlike the
        /// overloads with initial data, this one opens no TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardDIB(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BoardDIB()
        {
            #region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB()");
			}

			#endregion

            // Same retry scheme as the other constructors: communication and socket errors go
            // round again, and anything else is logged and rethrown.
            for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                        continue;
                    }
                    
                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

                    break;
                }
                catch (CommunicationException ex)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    #region Logging

                    Logger.DoLog("BoardDIB(): Got exception!", Logger.LogLevel.ERROR, ex);

                    #endregion

                    throw;
                }
            }
        }

        /// <summary>
        /// Session-bound version of the empty create. The session goes to the base constructor, and
        /// the service call uses that session's channel.
        /// </summary>
        public BoardDIB(ProxyArch.Session session) : base(session)
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB()");
			}

			#endregion

            for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                        continue;
                    }
                    
                    // LoadData runs inside the try, so a failure while loading the reply is
                    // handled by the catch blocks below, not only a failure during the call.
                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

                    break;
                }
                catch (CommunicationException ex)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    #region Logging

                    Logger.DoLog("BoardDIB(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);

                    #endregion

                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data already fetched from the service. The parent is set before LoadData, which
        /// passes this board to the stream helper. Cache registration runs after LoadData, which is
        /// where SetOid gives the object its OID. This overload passes true to SetParent; the
        /// others pass false.
        /// </summary>
        internal BoardDIB(DataBiz.BoardDIB data, IObject parent, ProxyArch.Session session) : base(session)
		{
			SetParent(parent, true);
			LoadData(data);

            AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
        /// Same as the overload above, but it also stores the association id. _aid is the value
        /// OnUpdatedAssociation later sends to the service.
        /// </summary>
        internal BoardDIB(DataBiz.BoardDIB data, IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);

            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
        /// Builds the object from a create notification without calling the service. The object
        /// type is set, any update packets carried with the notification are applied, and the
        /// object is marked loaded.
        /// </summary>
        internal BoardDIB(IObject parent, DataArch.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);

            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BoardDIB);

            // A create notice without an update leaves every field at its declared default, for
            // example ScaleX 100, ShearX 0 and OriginalFileName "".
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a local placeholder under the given association without calling the service. All
        /// fields keep their declared defaults.
        /// </summary>
        internal BoardDIB(IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Session session) : base(session)
		{
			SetParent(parent, false);

            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BoardDIB);

            _aid = aid;

            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }
		#endregion

		#region LoadData methods.
		/// <summary>
		/// Copy All properties from the server.
		/// </summary>
		internal override void LoadDataFromBase(DataArch.BaseClasses.ObjectBase data)
		{
            // A data object of another type gives null from the as cast and is ignored without an
            // error.
            DataBiz.BoardDIB castData = data as DataBiz.BoardDIB;

            if (castData != null)
			    LoadData(castData);
		}
		/// <summary>
		/// Copy All properties from the server.
		/// </summary>
		internal void LoadData(DataBiz.BoardDIB data)
		{
			// Loads that share LockObject run one at a time, so field assignments from two data
			// objects never interleave.
			lock (LockObject)
			{
				// A resource object is loaded only once. After its first successful load, later
				// calls, Reload included, return here and leave the fields unchanged.
				if (IsLoaded && IsResourceObject)
				{
					return;
				}

				#region Logging
				Logger.DoLog("Loading BoardDIB with OID: {0}", data.OID);
				#endregion

				// IsLoaded stays false until the end. If any step below throws, the object remains
				// marked as not loaded.
				IsLoaded = false;

				// Example: data.OID -7 with MapOids[-7] = 4021 becomes 4021 before SetOid, while a
				// negative OID that is not in the map is kept. The passed data object itself is
				// changed.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);

                _fieldShearX = data.ShearX;
                _fieldShearY = data.ShearY;
                _fieldScaleX = data.ScaleX;
                _fieldScaleY = data.ScaleY;
                _fieldRotate = data.Rotate;
                _fieldImageOffsetX = data.ImageOffsetX;
                _fieldImageOffsetY = data.ImageOffsetY;
                _fieldOriginalFileName = data.OriginalFileName;

                // Registration happens after SetOid, so the cache entry uses the OID after
                // mapping.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);

				// Only the Blob's OID is taken. Clearing _fieldBlob below makes the next access
				// resolve a Blob from this OID instead of returning the previous instance.
				_fieldBlobId.SetOID(data.Blob, SessionInstance);

				// Reset Reference
				_fieldBlob = null;


                if (data.XMLBoardDIBParams != null)
                {
                    // When both the OID and the object type match, the current instance is
                    // reloaded in place, so anything holding that instance still sees the same
                    // object. Otherwise the helper supplies an instance for the new data under the
                    // XMLBoardDIBParams association.
                    if (_fieldXMLBoardDIBParams != null && _fieldXMLBoardDIBParams.OID == data.XMLBoardDIBParams.OID
                        && (int)_fieldXMLBoardDIBParams.ObjectType == data.XMLBoardDIBParams.ObjectType_Int)
                    {
                        _fieldXMLBoardDIBParams.LoadData(data.XMLBoardDIBParams);
                    }
                    else
                    {
                        _fieldXMLBoardDIBParams = ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.StreamWrapper, StreamWrapper>(SessionInstance, data.XMLBoardDIBParams, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardDIB_m_spXMLBoardDIBParams, false);
                    }
                }
                else
                {
                    // Data without a stream clears the local reference.
                    _fieldXMLBoardDIBParams = null;
                }
				// Resource objects are also entered in the static cache under their OID, as
				// OnDeserialization does.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BoardDIB);

				// OnLoadDataComplete runs after all fields and caches are set, but before IsLoaded
				// becomes true.
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}
		#endregion

		#region Reload
		/// <summary>
		/// Fetches current data by OID, ParentId and ServerObjectId and passes it to LoadData. For
		/// a resource object that is already loaded, LoadData's early return discards the fetched
		/// data.
		/// </summary>
		public override void Reload()
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB.Reload()");
			}

			#endregion

			for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                        continue;
                    }

					// A communication failure on this call or inside LoadData leads to a fresh
					// fetch on the next pass.
					DataBiz.BoardDIB data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);

					SessionInstance.IsServiceAlive = true;

					break;
				}
				catch (CommunicationException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					#region Logging

					Logger.DoLog("BoardDIB.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);

					#endregion

					throw;
				}
			}
		}
		#endregion

		#region OnUpdatedAssociation
		/// <summary>
		/// Passes this object's identifiers and _aid to AssociationChanged_Int, with the same retry
		/// handling as the setters. No TransactionScope is opened, no rollback entry is made and no
		/// local field changes.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB.OnUpdatedAssociation()");
			}

			#endregion

			for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                        continue;
                    }

					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

					SessionInstance.IsServiceAlive = true;

					break;
				}
				catch (CommunicationException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					#region Logging

					Logger.DoLog("BoardDIB.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);

					#endregion

					throw;
				}
			}
		}
		#endregion

		#region Blob
		/// <summary>
		/// GET: Get the value for Blob.
		/// </summary>
		[Documentation("Blob containing bitmap. A blob is a large binary file for storing different image types.  Use this type of link to maintain a live connection to a particular blob object.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Reference)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Blob Blob
		{
			get
			{
				try
				{
					// Lazy resolution. When only the coupler is set, the instance is created or
					// fetched from its OID and cached; with no loaded coupler the getter returns
					// null.
					if (_fieldBlob == null)
					{
						if (_fieldBlobId.IsLoaded)
						{
							_fieldBlob = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Blob>(SessionInstance, _fieldBlobId);
						}
					}
					return _fieldBlob;
				}
				catch (Exception ex)
				{
					#region Logging

					Logger.DoLog("BoardDIB:ProxyBiz.Blob Blob: Got exception!", Logger.LogLevel.ERROR, ex);

					#endregion

					throw;
				}
			}
			/// <summary>
			/// SET: Set the value for Blob.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// Returns early when the cached instance already equals value, or when nothing is
				// referenced and value is null. If _fieldBlob is still unresolved and value has
				// the coupler's OID, there is no shortcut and the service is called.
				if ((_fieldBlob != null && _fieldBlob.Equals(value)) ||
					(!_fieldBlobId.IsLoaded && value == null))
				{
					return;
				}

				// Runs before any service call or field change.
				ValidateObjectSessionInstances(value);

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            if (value != null)
                            {
                                // A Blob reference is sent as the value's OID through set_BlobRef.
                                GetChannel().set_BlobRef(OID, ParentId, ServerObjectId, value.OID);
								// Reading the Blob property here, before the coupler switches to
								// value.OID, resolves the old Blob from the old OID. With the two
								// lines swapped, the getter would resolve the new Blob, and the
								// rollback entry would hold that instead.
								_fieldBlob = Blob;
								// Set new couple being referenced for this object.
								_fieldBlobId.SetOID(value.OID, SessionInstance);

                                // The old Blob is recorded for rollback before the field is
                                // overwritten. If the old one was never loaded, it is built from
                                // its OID first.
                                RollbackManager.Set(_fieldBlob, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_Blob, this);
                                _fieldBlob = value;
							}
                            else
                            {
                                // Clearing goes through set_Blob with null, not through
                                // set_BlobRef.
                                GetChannel().set_Blob(OID, ParentId, ServerObjectId, null);
								_fieldBlob = Blob;
								// Set couple to null.
								_fieldBlobId.SetOID(0, SessionInstance);

                                // The old reference, resolved the same way as above, is recorded
                                // before the field becomes null.
                                RollbackManager.Set(_fieldBlob, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_Blob, this);
                                _fieldBlob = null;
                            }

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:ProxyBiz.Blob Blob: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
		#region XMLBoardDIBParams
		/// <summary>
		/// GET: Get the value for XMLBoardDIBParams.
		/// </summary>
		[Documentation("Binary stream of parameters/ extended data. For internal use only.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Aggregate)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public StreamWrapper XMLBoardDIBParams
		{
			get
			{
				// Returns the held instance directly; unlike Blob, there is no lazy resolution.
				return _fieldXMLBoardDIBParams;
			}
			/// <summary>
			/// SET: Set the value for XMLBoardDIBParams.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// Only a non-null current value that equals value skips the work. Setting null
				// while the stream is already null still reaches the service and records a
				// rollback entry.
				if (_fieldXMLBoardDIBParams != null && _fieldXMLBoardDIBParams.Equals(value))
				{
					return;
				}

				ValidateObjectSessionInstances(value);

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            if (_fieldXMLBoardDIBParams != null && _fieldXMLBoardDIBParams != value)
                            {
                                // The outgoing instance is detached before the new one is sent.
                                // Assigning the same instance again leaves it attached.
                                _fieldXMLBoardDIBParams.RemoveFromSubObjectCacheAndSetParentNull();
                            }

                            if (value != null)
                            {
                                // Only the OID is sent; this call does not transmit the stream's
                                // content.
                                GetChannel().set_XMLBoardDIBParams(OID, ParentId, ServerObjectId, value.OID);

                                // The previous instance, which may be null, is recorded so that
                                // Undo can reattach it.
                                RollbackManager.Set(_fieldXMLBoardDIBParams, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_XMLBoardDIBParams, this);

                                _fieldXMLBoardDIBParams = value;
                                // The new instance is parented to this board and registered only
                                // after the service call has returned.
                                _fieldXMLBoardDIBParams.SetParent(this, false);
                                _fieldXMLBoardDIBParams.AddToServerObjectSubObjectCache(this);
							}
                            else
                            {
                                GetChannel().set_XMLBoardDIBParams(OID, ParentId, ServerObjectId, null);

                                RollbackManager.Set(_fieldXMLBoardDIBParams, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_XMLBoardDIBParams, this);
                                _fieldXMLBoardDIBParams = null;
                            }

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:ProxyBiz.StreamWrapper XMLBoardDIBParams: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion

		#region ShearX
		/// <summary>
		/// GET: Get the value for ShearX.
		/// </summary>
		[RangeValue(-1000, 1000)]
		[DefaultValue(0)]
		[Documentation("The Shear value in the X direction. This will present the BoardDIB (picture) with a sheared effect in the drawing engine (or equivalent).")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double ShearX
		{
			get
			{
				return _fieldShearX;
			}
			/// <summary>
			/// SET: Set the value for ShearX.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN twice
				// calls the service only the first time. 0.0 and -0.0 also count as equal.
				if (_fieldShearX.Equals(value))
				{
					return;
				}

                // Each assignment gets its own TransactionScope, so each property change is
                // committed on its own.
                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            // The service is called first. If it throws, there is no rollback
                            // entry and the field still holds the old value.
                            GetChannel().set_ShearX(OID, ParentId, ServerObjectId, value);

                            // The old value is recorded with this board and the property id, which
                            // Undo later switches on.
                            RollbackManager.Set(_fieldShearX, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearX, this);

                            _fieldShearX = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:double ShearX: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
		#region ShearY
		/// <summary>
		/// GET: Get the value for ShearY.
		/// </summary>
		[RangeValue(-1000, 1000)]
		[DefaultValue(0)]
		[Documentation("The Shear value in the Y direction. This will present the BoardDIB (picture) with a sheared effect in the drawing engine (or equivalent).")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double ShearY
		{
			get
			{
				return _fieldShearY;
			}
			/// <summary>
			/// SET: Set the value for ShearY.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// Assigning the current value again returns here without a service call. For
				// example, 12.5 followed by 12.5 sends one request.
				if (_fieldShearY.Equals(value))
				{
					return;
				}

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // On a pass where the session is down, ForceCheckAlive runs and
                            // continue skips the call, so nothing is sent or recorded on that
                            // pass.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            GetChannel().set_ShearY(OID, ParentId, ServerObjectId, value);

                            RollbackManager.Set(_fieldShearY, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearY, this);

                            _fieldShearY = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            // After a communication or socket error the loop starts again at the
                            // alive check, and set_ShearY is sent again with the same value.
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:double ShearY: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
		#region ScaleX
		/// <summary>
		/// GET: Get the value for ScaleX.
		/// </summary>
		[RangeValue(1, 1000)]
		[DefaultValue(100)]
		[Documentation("The Scale value in the X direction. This will present the BoardDIB (picture) with this scaling factor (shrink or enlarge the picture) in the drawing engine (or equivalent).")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double ScaleX
		{
			get
			{
				return _fieldScaleX;
			}
			/// <summary>
			/// SET: Set the value for ScaleX.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// The RangeValue(1, 1000) attribute is not checked here; a value such as 0 or 5000
				// is passed to the service unchanged.
				if (_fieldScaleX.Equals(value))
				{
					return;
				}

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            GetChannel().set_ScaleX(OID, ParentId, ServerObjectId, value);

                            RollbackManager.Set(_fieldScaleX, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleX, this);

                            // The field changes only after both the service call and the rollback
                            // entry have succeeded.
                            _fieldScaleX = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:double ScaleX: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            // Leaving through this throw disposes the scope without Commit. If the
                            // service call was what failed, both the field and the rollback record
                            // are unchanged.
                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
		#region ScaleY
		/// <summary>
		/// GET: Get the value for ScaleY.
		/// </summary>
		[RangeValue(1, 1000)]
		[DefaultValue(100)]
		[Documentation("The Scale value in the Y direction. This will present the BoardDIB (picture) with this scaling factor (shrink or enlarge the picture) in the drawing engine (or equivalent).")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double ScaleY
		{
			get
			{
				return _fieldScaleY;
			}
			/// <summary>
			/// SET: Set the value for ScaleY.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// Same no-change test as ScaleX. The field starts at 100, so assigning 100 to a
				// fresh object makes no call.
				if (_fieldScaleY.Equals(value))
				{
					return;
				}

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            // The value goes to the service before anything is recorded locally.
                            GetChannel().set_ScaleY(OID, ParentId, ServerObjectId, value);

                            RollbackManager.Set(_fieldScaleY, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleY, this);

                            _fieldScaleY = value;

                            // Set only after a full successful pass, so the next setter goes
                            // straight to its service call.
                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:double ScaleY: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
		#region Rotate
		/// <summary>
		/// GET: Get the value for Rotate.
		/// </summary>
		[RangeValue(0, 359.9)]
		[DefaultValue(0)]
		[Documentation("Rotate")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double Rotate
		{
			get
			{
				return _fieldRotate;
			}
			/// <summary>
			/// SET: Set the value for Rotate.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// No normalisation takes place. 360 or -90 is sent as given, even though
				// RangeValue declares 0 to 359.9.
				if (_fieldRotate.Equals(value))
				{
					return;
				}

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            GetChannel().set_Rotate(OID, ParentId, ServerObjectId, value);

                            // The rollback entry keeps the exact previous angle, not a normalised
                            // one.
                            RollbackManager.Set(_fieldRotate, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_Rotate, this);

                            _fieldRotate = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:double Rotate: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion


		#region ImageOffsetX
		/// <summary>
		/// GET: Get the value for ImageOffsetX.
		/// </summary>
		[RangeValue(-1000, 1000)]
		[DefaultValue(0)]
		[Documentation("The Image Offset value in the X direction. This will present the BoardDIB (picture) with an offset from the Board in the drawing engine (or equivalent).")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double ImageOffsetX
		{
			get
			{
				return _fieldImageOffsetX;
			}
			/// <summary>
			/// SET: Set the value for ImageOffsetX.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// Offsets declare the same -1000 to 1000 range as shear, and the setter sends any
				// value without checking it.
				if (_fieldImageOffsetX.Equals(value))
				{
					return;
				}

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            // As in every setter, the object is identified on the service by OID
                            // together with ParentId and ServerObjectId.
                            GetChannel().set_ImageOffsetX(OID, ParentId, ServerObjectId, value);

                            RollbackManager.Set(_fieldImageOffsetX, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetX, this);

                            _fieldImageOffsetX = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:double ImageOffsetX: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
		#region ImageOffsetY
		/// <summary>
		/// GET: Get the value for ImageOffsetY.
		/// </summary>
		[RangeValue(-1000, 1000)]
		[DefaultValue(0)]
		[Documentation("The Image Offset value in the Y direction. This will present the BoardDIB (picture) with an offset from the Board in the drawing engine (or equivalent).")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double ImageOffsetY
		{
			get
			{
				return _fieldImageOffsetY;
			}
			/// <summary>
			/// SET: Set the value for ImageOffsetY.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// Unchanged values return early, so only real changes produce a service call and a
				// rollback entry.
				if (_fieldImageOffsetY.Equals(value))
				{
					return;
				}

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            GetChannel().set_ImageOffsetY(OID, ParentId, ServerObjectId, value);

                            RollbackManager.Set(_fieldImageOffsetY, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetY, this);

                            // Assigned last, after the rollback entry holds the previous offset.
                            _fieldImageOffsetY = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:double ImageOffsetY: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
		#region OriginalFileName
		/// <summary>
		/// GET: Get the value for OriginalFileName.
		/// </summary>
        [RangeValue(256)]
        [DefaultValue("")]
		[Documentation("The property stores the orginal file name (full path) for history purposes only. It is not used for any business rules, etc.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public string OriginalFileName
		{
			get
			{
				return _fieldOriginalFileName;
			}
			/// <summary>
			/// SET: Set the value for OriginalFileName.
			/// </summary>
			/// <param name="value">New value.</param>
			set
			{
				// The current value may be null, for example after a load or an undo has set it
				// to null.
				if (string.Equals(_fieldOriginalFileName, value))
				{
					return;
				}

                using (ProxyArch.TransactionScope trans = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (int nTryCount = 0; nTryCount < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTryCount);
                                continue;
                            }

                            // Null and the empty string are different values here, so changing ""
                            // to null reaches the service. The RangeValue(256) length is not
                            // checked before sending.
                            GetChannel().set_OriginalFileName(OID, ParentId, ServerObjectId, value);

                            // The old string, which may be null, is recorded, and Undo restores it
                            // exactly, null included.
                            RollbackManager.Set(_fieldOriginalFileName, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_OriginalFileName, this);

                            _fieldOriginalFileName = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            #region Logging

                            Logger.DoLog("BoardDIB:string OriginalFileName: Got exception!", Logger.LogLevel.ERROR, ex);

                            #endregion

                            throw;
                        }
                    }
                    trans.Commit();
                }
			}
		}
		#endregion
	}
}
