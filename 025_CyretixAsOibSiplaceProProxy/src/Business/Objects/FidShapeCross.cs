/*
 * Keeps a client-side copy of a cross-shaped fiducial feature that lives on a remote server,
 * holding fifteen shape settings in private fields and sending each changed value set through a
 * property to a service channel. A new instance is built in one of two ways: it asks the server to
 * create the object, optionally with initial values, and loads the reply, or it is built from
 * data, a create notification or a parent link the caller already holds. Property setters and the
 * remote calls share one pattern: check that the session's service is alive, call the channel,
 * record the old value for rollback, update the field, and retry communication failures up to the
 * session's attempt limit. Server update notifications, undo operations and deserialization write
 * the same fields directly without calling the server. LoadData is the common path that copies
 * server data into the fields and registers the instance in the session's object cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
/// <summary>
/// Marked serializable, and it implements IDeserializationCallback, so the runtime calls
/// OnDeserialization once the whole object graph is rebuilt. That hook reattaches the session,
/// cache entry and parent links, which binary serialization does not restore by itself. IUndo lets
/// the rollback machinery swap field values back through Undo, and IProxy exposes the service
/// channel through GetProxy.
/// </summary>
[Serializable]
public sealed class FidShapeCross : NonServerObjectBase, IDeserializationCallback,
            IProxy
            , IUndo
    {

        /// <summary>
        /// Starts as default(Color), the empty colour, because it has no initializer. It only gets
        /// a real value from LoadData, a Color setter, an update notification or an undo.
        /// </summary>
        private System.Drawing.Color _fieldColor;
        /// <summary>
        /// These initial values match the DefaultValue attributes on the matching properties. Every
        /// LoadData call overwrites them. They stay in effect only for an instance built from a
        /// parent and association id alone, since that constructor loads no data.
        /// </summary>
        private bool _fieldFeatureIsBright = true;
        private double _fieldWidth = 0.3;
        private double _fieldLength = 1.6;
        private double _fieldSizeTolX = 0.2;
        private double _fieldSizeTolY = 0.05;
        private bool _fieldOpen = false;
        private double _fieldThickness = 0.1;
        private double _fieldThicknessTol = 0.01;
        private double _fieldOffsetX = 0;
        private double _fieldOffsetY = 0;
        private double _fieldStrokeWidth = 0.5;
        private double _fieldStrokeWidthTol = 0.05;
        /// <summary>
        /// Per the Extension property's own documentation, 0 selects a single cross, which makes
        /// this default a single-cross shape until the server says otherwise.
        /// </summary>
        private double _fieldExtension = 0;
        private double _fieldExtensionTol = 0.05;

        /// <summary>
        ///  Initializes a new instance of the FidShapeCross class. An instance is created on the server and corresponding properties are set to the specified values.
        /// </summary>
        /// <param name="bFeatureIsBright">Specifies if lead is brighter than background (contrast)</param>
        /// <param name="dWidth">Width</param>
        /// <param name="dLength">Length</param>
        /// <param name="dSizeTolX">SizeTolX</param>
        /// <param name="dSizeTolY">SizeTolY</param>
        /// <param name="bOpen">Open or closed</param>
        /// <param name="dThickness">Thickness of the feature if open</param>
        /// <param name="dThicknessTol">Thickness tolerance</param>
        /// <param name="objColor">Changes an object's color</param>
        /// <param name="dOffsetX">OffsetX</param>
        /// <param name="dOffsetY">OffsetY</param>
        /// <param name="dStrokeWidth">StrokeWidth</param>
        /// <param name="dStrokeWidthTol">StrokeWidthTol</param>
        /// <param name="dExtension">Extension (if 0.0, a single cross is defined, if ) 0.0, a double cross is defined)</param>
        /// <param name="dExtensionTol">ExtensionTol</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeCross(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FidShapeCross(bool? bFeatureIsBright, double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, bool? bOpen, double? dThickness, double? dThicknessTol, System.Drawing.Color? objColor, double? dOffsetX, double? dOffsetY, double? dStrokeWidth, double? dStrokeWidthTol, double? dExtension, double? dExtensionTol)
        {
            // The IsDebugEnabled guard skips building the start message when debug logging is off.
            // The error log in the catch below is not guarded in this way.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY,dStrokeWidth,dStrokeWidthTol,dExtension,dExtensionTol)"); }

            // The whole create runs inside one session transaction. Commit is only reached after
            // the retry loop ends by break or by the attempt limit. An exception that is rethrown
            // leaves through the using block's Dispose without Commit.
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
            // nLoopCount is never incremented in the loop body itself. Only ForceCheckAlive and
            // HandleCommunicationError get it by reference, so the loop can only reach
            // MaxNumberOfRetryAttempts through those helpers.
            int nLoopCount = 0;
            while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
            try
            {
                // While the session is still initializing, calls go ahead even if the service is
                // not yet marked alive. Otherwise the check-alive helper runs first and the loop
                // starts over without touching the server.
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                    continue;
                }

                // The data contract object is a separate type with the same short name, so it is
                // fully qualified to tell it apart from this proxy class.
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross oFidShapeCross = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross();
                // A null argument leaves that contract property at whatever the contract type's
                // constructor sets. For example, passing only dWidth = 0.5 and nulls for the rest
                // sends Width 0.5 with every other property untouched.
                if (bFeatureIsBright != null) { oFidShapeCross.FeatureIsBright = bFeatureIsBright.Value; }
                if (dWidth != null) { oFidShapeCross.Width = dWidth.Value; }
                if (dLength != null) { oFidShapeCross.Length = dLength.Value; }
                if (dSizeTolX != null) { oFidShapeCross.SizeTolX = dSizeTolX.Value; }
                if (dSizeTolY != null) { oFidShapeCross.SizeTolY = dSizeTolY.Value; }
                if (bOpen != null) { oFidShapeCross.Open = bOpen.Value; }
                if (dThickness != null) { oFidShapeCross.Thickness = dThickness.Value; }
                if (dThicknessTol != null) { oFidShapeCross.ThicknessTol = dThicknessTol.Value; }
                if (objColor != null) { oFidShapeCross.Color = objColor.Value; }
                if (dOffsetX != null) { oFidShapeCross.OffsetX = dOffsetX.Value; }
                if (dOffsetY != null) { oFidShapeCross.OffsetY = dOffsetY.Value; }
                if (dStrokeWidth != null) { oFidShapeCross.StrokeWidth = dStrokeWidth.Value; }
                if (dStrokeWidthTol != null) { oFidShapeCross.StrokeWidthTol = dStrokeWidthTol.Value; }
                if (dExtension != null) { oFidShapeCross.Extension = dExtension.Value; }
                if (dExtensionTol != null) { oFidShapeCross.ExtensionTol = dExtensionTol.Value; }
                // The server builds the object from the initial data and returns its stored form.
                // LoadData then overwrites every field from that reply, so the proxy reflects what
                // the server accepted rather than the arguments passed in.
                LoadData(GetChannel().CreateWithInitialData(oFidShapeCross));
                // A successful round trip marks the service alive again, so later calls skip the
                // check-alive step.
                SessionInstance.IsServiceAlive = true;
                break;
            }
            catch (CommunicationException exception)
            {
                // Communication failures are handed to the helper with the counter by reference.
                // If the helper returns, the loop tries the create again, and the DTO is rebuilt
                // on the next pass.
                ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
            }
            catch (SocketException exception)
            {
                // Socket errors take the same retry path as WCF communication errors.
                ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
            }
            catch (Exception exception)
            {
                // Any other exception is logged at error level and rethrown at once, with no
                // retry. The transaction is then disposed without being committed.
                Logger.DoLog("FidShapeCross(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY,double? dStrokeWidth,double? dStrokeWidthTol,double? dExtension,double? dExtensionTol): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
            }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Same create-with-initial-values sequence as the obsolete overload, but it passes the
        /// given session to the base class. Every SessionInstance use below therefore refers to
        /// that session, which is what allows several adapters to be used side by side.
        /// </summary>
        public FidShapeCross(bool? bFeatureIsBright, double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, bool? bOpen, double? dThickness, double? dThicknessTol, System.Drawing.Color? objColor, double? dOffsetX, double? dOffsetY, double? dStrokeWidth, double? dStrokeWidthTol, double? dExtension, double? dExtensionTol, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY,dStrokeWidth,dStrokeWidthTol,dExtension,dExtensionTol)"); }

            // Creation and commit belong to the session passed in. A transaction on one session
            // does not cover work done on another.
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
            int nLoopCount = 0;
            while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
            try
            {
                // The same alive gate as in every other remote call. The continue skips the DTO
                // build until the helper has run.
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                    continue;
                }

                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross oFidShapeCross = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross();
                // Only non-null arguments are copied. Passing all nulls sends a contract object
                // with only its default values, much like the parameterless create but through
                // CreateWithInitialData.
                if (bFeatureIsBright != null) { oFidShapeCross.FeatureIsBright = bFeatureIsBright.Value; }
                if (dWidth != null) { oFidShapeCross.Width = dWidth.Value; }
                if (dLength != null) { oFidShapeCross.Length = dLength.Value; }
                if (dSizeTolX != null) { oFidShapeCross.SizeTolX = dSizeTolX.Value; }
                if (dSizeTolY != null) { oFidShapeCross.SizeTolY = dSizeTolY.Value; }
                if (bOpen != null) { oFidShapeCross.Open = bOpen.Value; }
                if (dThickness != null) { oFidShapeCross.Thickness = dThickness.Value; }
                if (dThicknessTol != null) { oFidShapeCross.ThicknessTol = dThicknessTol.Value; }
                if (objColor != null) { oFidShapeCross.Color = objColor.Value; }
                if (dOffsetX != null) { oFidShapeCross.OffsetX = dOffsetX.Value; }
                if (dOffsetY != null) { oFidShapeCross.OffsetY = dOffsetY.Value; }
                if (dStrokeWidth != null) { oFidShapeCross.StrokeWidth = dStrokeWidth.Value; }
                if (dStrokeWidthTol != null) { oFidShapeCross.StrokeWidthTol = dStrokeWidthTol.Value; }
                if (dExtension != null) { oFidShapeCross.Extension = dExtension.Value; }
                if (dExtensionTol != null) { oFidShapeCross.ExtensionTol = dExtensionTol.Value; }
                // CreateWithInitialData returns the contract form of the new object, and LoadData
                // assigns its OID and fields and registers it in the cache.
                LoadData(GetChannel().CreateWithInitialData(oFidShapeCross));
                SessionInstance.IsServiceAlive = true;
                // break rather than return, so control falls through to transaction.Commit below.
                break;
            }
            catch (CommunicationException exception)
            {
                ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
            }
            catch (SocketException exception)
            {
                ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
            }
            catch (Exception exception)
            {
                // The logged signature names this overload so errors from the two create-with-data
                // constructors can be told apart in the log.
                Logger.DoLog("FidShapeCross(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY,double? dStrokeWidth,double? dStrokeWidthTol,double? dExtension,double? dExtensionTol, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
            }

                // Runs after the loop whether it ended through break or because the helpers pushed
                // the counter to the limit.
                transaction.Commit();
            }
        }


        // Called when the object implements the IDeserializationCallback interface and 
        // serialization is completed
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Deserialized instances have no session of their own, so they attach to the session
            // the framework has set up for deserialization.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put back into the static non-server cache. For others, and
            // when no session could be attached, the cache is left alone.
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID,this);

            // Parent links are restored last, after the session and cache entry are in place.
            SetParentsAfterDeserialization();
        }



        /// <summary>Initializes a new instance of the FidShapeCross class. An instance is created on the server.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeCross(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FidShapeCross()
        {
            // Unlike the initial-data constructors, this create is not wrapped in a
            // TransactionScope.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross()"); }

            int nLoopCount = 0;
            // Uses the same retry bound, taken from SessionInstance, which for this overload comes
            // from the parameterless base constructor.
            while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Create takes no arguments. The server chooses every property value, and
                    // LoadData copies them into the fields.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    // return ends the constructor at once, as there is no transaction to commit.
                    return;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross(): Got exception!", Logger.LogLevel.ERROR, exception);
                    // Exceptions other than communication and socket errors end construction, so
                    // the caller gets no instance.
                    throw;
                }
            }
        }
        /// <summary>
        /// Session-aware version of the plain create. It works the same way but is bound to the
        /// given session.
        /// </summary>
        public FidShapeCross(Session session) : base(session)
        {
            // The start message is the same as in the parameterless overload; only the error log
            // below names the session overload.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross()"); }

            int nLoopCount = 0;
            while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The returned data is loaded through the same LoadData path as every other
                    // constructor, so cache registration happens here as well.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException exception)
                {
                    // Failed attempts are retried without any local state to reset, because
                    // nothing is assigned until LoadData succeeds.
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
            }
        }

		
        /// <summary>
        /// Builds a proxy from data already fetched along with its parent, without any server call.
        /// The parent is set before LoadData so the cache entry made there belongs to an object
        /// that already has its parent.
        /// </summary>
        internal FidShapeCross(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross data, IObject parent, Session session) : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            // Registers this sub-object in the cache reached through the parent, after loading, so
            // the OID used there is the one set by LoadData.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor, plus the association id that links this object to its
        /// parent. It passes false rather than true as SetParent's second argument.
        /// </summary>
        internal FidShapeCross(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid is set after LoadData, so the value given here always wins over anything the
            // load may have set.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Builds the proxy from a server create notification. The base constructor gets the
        /// notification itself, and the field values come only from its embedded update, if there
        /// is one.
        /// </summary>
        internal FidShapeCross(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FidShapeCross);
            // When the notification has no update, the fields keep their initial values. The
            // object is still marked loaded below.
            if (notificationCreate.NotificationUpdate !=  null)
            {
                // Reuses the normal update handler, so each packet is applied through the same
                // per-property switch used for live changes.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // IsLoaded is set by hand here because LoadData, which normally sets it, is not called
            // on this path.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Makes a placeholder linked to a parent through an association id, with no data and no
        /// server call. Every field keeps its initial value, and Color stays empty.
        /// </summary>
        internal FidShapeCross(IObject parent, AssociationId aid, Session session): base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FidShapeCross);
            _aid = aid;
            // Marked loaded even though no server data was read, so later loading may treat the
            // default values as current.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point used by base-class code that only has the general contract base type. The
        /// as-cast lets through only FidShapeCross contract data.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross oFidShapeCross = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross;
            // Data of any other contract type is silently ignored, with no exception and no change
            // to the fields.
            if (oFidShapeCross != null)
                LoadData(oFidShapeCross);
        }
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross data)
        {
            // The lock serializes concurrent loads of the same instance. Without it, two
            // notifications or reloads could mix field values from two different replies.
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten. Reloads and later
                // loads of such objects return here with no effect.
                if (IsLoaded && IsResourceObject)
                    return;
                // This load message is logged without the debug guard used elsewhere.
                Logger.DoLog("Loading FidShapeCross with OID: {0}", data.OID);
                // IsLoaded is cleared for the duration of the copy and set again only at the end.
                // Any code that checks it in the middle therefore sees the object as not loaded.
                IsLoaded = false;
                // Negative OIDs are temporary ids. If the session has already mapped one to a
                // server id, the mapped id replaces it. For example, an OID of -5 mapped to 1200
                // is loaded as 1200, and an unmapped -5 stays -5.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // This changes the caller's data object too, so the same contract instance
                        // carries the mapped OID from then on.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID must be set before the cache calls below, which key the entry by OID.
                SetOid(data.OID);

                // The fields are copied one by one in the order they are declared. Any new
                // property must be added here, in the constructors, the setters, the notification
                // switch and Undo to stay in sync.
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
                _fieldStrokeWidth = data.StrokeWidth;
                _fieldStrokeWidthTol = data.StrokeWidthTol;
                _fieldExtension = data.Extension;
                _fieldExtensionTol = data.ExtensionTol;
                // Every loaded instance goes into the newly-created cache under its OID, whether
                // or not it is a resource object.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // The base class loads its own shared data after this class's fields are filled.
                base.LoadData(data);
                // Resource objects also go into the static cache, which is the same cache
                // OnDeserialization restores.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }                
                // The object type is set on every load, so instances built by any path report
                // FidShapeCross.
                UpdateObjectType(ObjectType.FidShapeCross);
                // The completion hook runs while the lock is still held and before IsLoaded is set
                // back to true.
                OnLoadDataComplete(data);
                IsLoaded = true;                
            }
        }

        /// <summary>Reloads the data of this instance from the siplace system.</summary>
        public override void Reload()
        {
            // Reload goes through the same alive check and retry loop as the setters, but without
            // a transaction, because it only reads.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross.Reload()"); }

            int nLoopCount = 0;
            while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                        // The server locates the object by its own OID, its parent id and its
                        // server object id, and returns fresh contract data.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross data = GetChannel().Reload(OID, ParentId, ServerObjectId);

                    // For resource objects that are already loaded, LoadData returns at once, so a
                    // reload leaves their fields as they were.
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    // One successful read ends the loop, and failures retry with the same counter
                    // rules as the create path.
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross.Reload(): Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
            }
        }

        #region fields
        /// <summary>Gets or sets if lead is brighter than background (contrast)</summary>
        /// <remarks>Specifies if lead is brighter than background (contrast)</remarks>
        [System.ComponentModel.DefaultValue(true)]
        [ Documentation(@"Specifies if lead is brighter than background (contrast)")]
        [ Model(true)]
        [ PropertyStereoType(PropertyType.Primitive)]
        public bool FeatureIsBright
        {
            get { return _fieldFeatureIsBright; }
            set
            {
                // Setting the current value again returns right away, with no server call, no
                // transaction and no rollback entry. Setting true on a new default instance is an
                // example, since the field starts true.
                if (_fieldFeatureIsBright.Equals(value))
                    return;

                // Each setter opens its own session transaction, so a single property change is
                // committed on its own unless a surrounding scope in the session joins it.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The server is updated first. If this call throws, the local field and the
                    // rollback log are both left as they were, and the loop may try again.
                    GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
                    // The old value is recorded under this property's id only after the server has
                    // accepted the change. A later rollback can then hand it back to IUndo.Undo.
                    RollbackManager.Set(_fieldFeatureIsBright, PropertyId.FidShapeCross_FeatureIsBright, this);
                    // The local field changes last, so the getter shows the new value only once
                    // the server has accepted it.
                    _fieldFeatureIsBright = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:bool FeatureIsBright: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    // Reached after a successful break or after the retry helpers have pushed the
                    // counter to the limit.
                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets Width</summary>
        /// <remarks>Width</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 300)]        [System.ComponentModel.DefaultValue(0.3)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"Width")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double Width
        {
            get { return _fieldWidth; }
            set
            {
                // double.Equals treats two NaN values as equal and 0.0 as equal to -0.0. Setting
                // either one over its counterpart is therefore a no-op.
                if (_fieldWidth.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Same order as every setter: the server first, then rollback, then the field.
                    // Changing this order would let the proxy show a value the server never
                    // stored.
                    GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
                    // The value recorded is the one before the change. Setting Width from 0.3 to
                    // 0.5 logs 0.3 under FidShapeCross_Width.
                    RollbackManager.Set(_fieldWidth, PropertyId.FidShapeCross_Width, this);
                    _fieldWidth = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double Width: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    // Commit follows the retry loop; an exception other than a communication or
                    // socket error skips it.
                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets Length</summary>
        /// <remarks>Length</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 300)]        [System.ComponentModel.DefaultValue(1.6)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"Length")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double Length
        {
            get { return _fieldLength; }
            set
            {
                // A repeated value skips the whole transaction and server call.
                if (_fieldLength.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // If this throws a CommunicationException, the helper runs and the loop calls
                    // set_Length again with the same value.
                    GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_Length. Undo later casts the stored object back
                    // to double.
                    RollbackManager.Set(_fieldLength, PropertyId.FidShapeCross_Length, this);
                    _fieldLength = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double Length: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets SizeTolX</summary>
        /// <remarks>SizeTolX</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0.2)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"SizeTolX")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double SizeTolX
        {
            get { return _fieldSizeTolX; }
            set
            {
                // Equality is checked against the cached field, not the server. If the cache is
                // stale, a set may be skipped even though the server holds a different value.
                if (_fieldSizeTolX.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Each property has its own channel operation, so changing several properties
                    // costs one round trip and one transaction each.
                    GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_SizeTolX.
                    RollbackManager.Set(_fieldSizeTolX, PropertyId.FidShapeCross_SizeTolX, this);
                    _fieldSizeTolX = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double SizeTolX: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets SizeTolY</summary>
        /// <remarks>SizeTolY</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0.05)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"SizeTolY")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double SizeTolY
        {
            get { return _fieldSizeTolY; }
            set
            {
                // The same no-op check on an unchanged value as the other setters.
                if (_fieldSizeTolY.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Sends only the new SizeTolY value. The object is identified by OID, ParentId
                    // and ServerObjectId.
                    GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_SizeTolY for rollback.
                    RollbackManager.Set(_fieldSizeTolY, PropertyId.FidShapeCross_SizeTolY, this);
                    _fieldSizeTolY = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double SizeTolY: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets Open or closed</summary>
        /// <remarks>Open or closed</remarks>
        [System.ComponentModel.DefaultValue(false)]
        [ Documentation(@"Open or closed")]
        [ Model(true)]
        [ PropertyStereoType(PropertyType.Primitive)]
        public bool Open
        {
            get { return _fieldOpen; }
            set
            {
                // For bool properties only a real toggle reaches the server; setting false on a
                // new instance does nothing.
                if (_fieldOpen.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The server call comes first. If it fails, _fieldOpen keeps its old value and
                    // nothing is recorded.
                    GetChannel().set_Open(OID, ParentId, ServerObjectId, value);
                    // The boxed old bool is stored, and Undo unboxes it with a (bool) cast.
                    RollbackManager.Set(_fieldOpen, PropertyId.FidShapeCross_Open, this);
                    _fieldOpen = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:bool Open: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets Thickness of the feature if open</summary>
        /// <remarks>Thickness of the feature if open</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0.1)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"Thickness of the feature if open")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double Thickness
        {
            get { return _fieldThickness; }
            set
            {
                // Per the documentation attributes, Thickness matters only when Open is true. No
                // such link is enforced here: it can be set whatever Open is.
                if (_fieldThickness.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The value is sent even if Open is false, since this setter does not look at
                    // the other fields.
                    GetChannel().set_Thickness(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_Thickness.
                    RollbackManager.Set(_fieldThickness, PropertyId.FidShapeCross_Thickness, this);
                    _fieldThickness = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double Thickness: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets Thickness tolerance</summary>
        /// <remarks>Thickness tolerance</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0.01)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"Thickness tolerance")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double ThicknessTol
        {
            get { return _fieldThicknessTol; }
            set
            {
                // An unchanged value exits before the transaction is created.
                if (_fieldThicknessTol.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Sent with the same object key triple as every other setter.
                    GetChannel().set_ThicknessTol(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_ThicknessTol.
                    RollbackManager.Set(_fieldThicknessTol, PropertyId.FidShapeCross_ThicknessTol, this);
                    _fieldThicknessTol = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double ThicknessTol: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets Changes an object&apos;s color</summary>
        /// <remarks>Changes an object&apos;s color</remarks>
        [ Documentation(@"Changes an object's color")]
        [System.ComponentModel.DefaultValue(null)]
        [ Model(true)]
        [ PropertyStereoType(PropertyType.Primitive)]
        public System.Drawing.Color Color
        {
            get { return _fieldColor; }
            set
            {
                // Color.Equals compares the ARGB value together with the name and state. Two
                // colours with the same ARGB but different origins, such as a named colour and one
                // made from ARGB, are not equal, so such a set still goes to the server.
                if (_fieldColor.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The System.Drawing.Color is passed to the channel as it is.
                    GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                    // The old Color is boxed for rollback, and Undo casts it back to
                    // System.Drawing.Color.
                    RollbackManager.Set(_fieldColor, PropertyId.FidShapeCross_Color, this);
                    _fieldColor = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:System.Drawing.Color Color: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets OffsetX</summary>
        /// <remarks>OffsetX</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(-100, 100)]        [System.ComponentModel.DefaultValue(0)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"OffsetX")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX
        {
            get { return _fieldOffsetX; }
            set
            {
                // An offset of 0 set on a new instance, where the field already starts at 0, skips
                // the server.
                if (_fieldOffsetX.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Negative offsets go through the same call as positive ones.
                    GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_OffsetX.
                    RollbackManager.Set(_fieldOffsetX, PropertyId.FidShapeCross_OffsetX, this);
                    _fieldOffsetX = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double OffsetX: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets OffsetY</summary>
        /// <remarks>OffsetY</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(-100, 100)]        [System.ComponentModel.DefaultValue(0)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"OffsetY")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY
        {
            get { return _fieldOffsetY; }
            set
            {
                // Same short-circuit as OffsetX, based on the cached OffsetY.
                if (_fieldOffsetY.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Retries on communication failure with the counter shared with the helpers.
                    GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_OffsetY.
                    RollbackManager.Set(_fieldOffsetY, PropertyId.FidShapeCross_OffsetY, this);
                    _fieldOffsetY = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double OffsetY: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets StrokeWidth</summary>
        /// <remarks>StrokeWidth</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0.5)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"StrokeWidth")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double StrokeWidth
        {
            get { return _fieldStrokeWidth; }
            set
            {
                // StrokeWidth starts at 0.5, so setting 0.5 before any load does nothing.
                if (_fieldStrokeWidth.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The server is told first, and the local copy follows only on success.
                    GetChannel().set_StrokeWidth(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_StrokeWidth.
                    RollbackManager.Set(_fieldStrokeWidth, PropertyId.FidShapeCross_StrokeWidth, this);
                    _fieldStrokeWidth = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double StrokeWidth: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets StrokeWidthTol</summary>
        /// <remarks>StrokeWidthTol</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0.05)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"StrokeWidthTol")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double StrokeWidthTol
        {
            get { return _fieldStrokeWidthTol; }
            set
            {
                // A repeated value costs nothing here.
                if (_fieldStrokeWidthTol.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // Sent to the server under the object's current OID, parent and server object
                    // ids.
                    GetChannel().set_StrokeWidthTol(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_StrokeWidthTol.
                    RollbackManager.Set(_fieldStrokeWidthTol, PropertyId.FidShapeCross_StrokeWidthTol, this);
                    _fieldStrokeWidthTol = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double StrokeWidthTol: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets Extension (if 0.0, a single cross is defined, if ) 0.0, a double cross is defined)</summary>
        /// <remarks>Extension (if 0.0, a single cross is defined, if ) 0.0, a double cross is defined)</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"Extension (if 0.0, a single cross is defined, if ) 0.0, a double cross is defined)")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double Extension
        {
            get { return _fieldExtension; }
            set
            {
                // Going from 0 to any positive value, for example 0 to 0.2, switches between the
                // single and double cross described in the attribute. The proxy just sends the
                // number.
                if (_fieldExtension.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The server receives the raw Extension value. This class does not derive the
                    // cross type anywhere.
                    GetChannel().set_Extension(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_Extension.
                    RollbackManager.Set(_fieldExtension, PropertyId.FidShapeCross_Extension, this);
                    _fieldExtension = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double Extension: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        /// <summary>Gets or sets ExtensionTol</summary>
        /// <remarks>ExtensionTol</remarks>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]        [System.ComponentModel.DefaultValue(0.05)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(@"ExtensionTol")]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [ Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double ExtensionTol
        {
            get { return _fieldExtensionTol; }
            set
            {
                // The same unchanged-value exit as every setter.
                if (_fieldExtensionTol.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                int nLoopCount = 0;
                while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The last property setter, following the same server, rollback, field order.
                    GetChannel().set_ExtensionTol(OID, ParentId, ServerObjectId, value);
                    // Recorded under FidShapeCross_ExtensionTol, the last of the fifteen property
                    // ids this class handles.
                    RollbackManager.Set(_fieldExtensionTol, PropertyId.FidShapeCross_ExtensionTol, this);
                    _fieldExtensionTol = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross:double ExtensionTol: Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
                }

                    transaction.Commit();
                }
            }
        }

        #endregion fields


        #region Methods

        // Called after the association AID is updated
        protected override void OnUpdatedAssociation()
        {
            // Tells the server about a changed association id, using the same alive check and
            // retry loop as the setters but no transaction.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross.OnUpdatedAssociation()"); }

            int nLoopCount = 0;
            while (nLoopCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nLoopCount);
                        continue;
                    }

                    // The association id is sent as its underlying int, using the _aid value
                    // already stored on this instance.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    // return rather than break, as nothing has to follow a successful call.
                    return;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nLoopCount, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeCross.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, exception);
                    throw;
                }
            }
        }


        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFidShapeCross GetChannel()
        {
            // Fetches the typed service channel from the session manager for this session, keyed
            // by the contract name. Every remote call goes through this method.
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFidShapeCross>("IFidShapeCross", SessionInstance);
        }

        object IProxy.GetProxy()
        {
            // Exposes the same channel object through the IProxy interface, typed as object.
            return GetChannel();
        }


        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            // Create notifications are handed entirely to the custom hook. This class applies no
            // fields of its own here.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Returns the hook's answer as it is; this class has no sub-objects of its own to
            // remove.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }


        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // A single update notification can carry several packets, and each one is applied in
            // order. A later packet for the same property is processed after an earlier one.
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notification in notificationUpdate.Packets)
            {
                // The packet version goes to SetVersionAndUpdate, which is given the property id,
                // version, field reference and new value for each property.
                int version = notification.Version;        
                // The packet's int property id is cast to PropertyId. Ids not listed below go to
                // the custom hook instead of being dropped.
                switch ((PropertyId)notification.PropertyId_Int)
                {

                    case PropertyId.FidShapeCross_FeatureIsBright:
                        // NewValue is an object, and the (bool) cast unboxes it. A packet that
                        // carries some other boxed type would throw InvalidCastException here.
                        SetVersionAndUpdate<bool>(PropertyId.FidShapeCross_FeatureIsBright, version, ref _fieldFeatureIsBright, (bool)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_Width:
                        // The (double) unbox needs a boxed double exactly; a boxed int or float
                        // would throw InvalidCastException rather than convert.
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_Width, version, ref _fieldWidth, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_Length:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_Length, version, ref _fieldLength, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_SizeTolX:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_SizeTolX, version, ref _fieldSizeTolX, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_SizeTolY:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_SizeTolY, version, ref _fieldSizeTolY, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_Open:
                        SetVersionAndUpdate<bool>(PropertyId.FidShapeCross_Open, version, ref _fieldOpen, (bool)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_Thickness:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_Thickness, version, ref _fieldThickness, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_ThicknessTol:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_ThicknessTol, version, ref _fieldThicknessTol, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_Color:
                        // Color comes in the packet's ColorValue rather than NewValue, and is
                        // assigned to the field directly rather than through SetVersionAndUpdate.
                        _fieldColor = notification.ColorValue;
                        break;

                    case PropertyId.FidShapeCross_OffsetX:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_OffsetX, version, ref _fieldOffsetX, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_OffsetY:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_OffsetY, version, ref _fieldOffsetY, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_StrokeWidth:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_StrokeWidth, version, ref _fieldStrokeWidth, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_StrokeWidthTol:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_StrokeWidthTol, version, ref _fieldStrokeWidthTol, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_Extension:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_Extension, version, ref _fieldExtension, (double)notification.NewValue);
                        break;

                    case PropertyId.FidShapeCross_ExtensionTol:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeCross_ExtensionTol, version, ref _fieldExtensionTol, (double)notification.NewValue);
                        break;

                    default:
                        // Property ids that do not belong to this shape are passed to the custom
                        // hook, one packet at a time.
                        OnCustomProcessUpdateNotification(notification);
                        break;
                }
            }
        }


        /// <summary>Locate a Server side object with the given OID.</summary>
        /// <param name="nOid">The OID of the Object to find</param>
        public override IObject FindObject(int nOid)
        {
            // Public wrapper that only logs around InternalFindObject. No server round trip is
            // made.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross[{1}]:FindObject({0})", nOid, OID); }

            IObject result = null;            

            try
            {
                // The internal search first matches this object's own OID, then asks the hook.
                result = InternalFindObject(nOid);              
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.FindObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
            finally
            {
                // The finally also runs when an exception is rethrown. result is still null then,
                // so "did not find" is logged before the exception propagates.
                if (result != null)
                {
                    Logger.DoLog("FidShapeCross[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeCross[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return result;
        }

        /// <summary>Locate a Server side object with the given OID. The search is performed in all subordinate levels.</summary>
        /// <param name="nOid">The OID of the Object to find</param>
        public override IObject FindObjectDeep(int nOid)
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross[{1}]:FindObjectDeep({0})", nOid, OID); }

            IObject result = null;            

            try
            {
                // Unlike FindObject, this calls the deep search variant, which still returns this
                // object first when its own OID matches.
                result = InternalFindObjectDeep(nOid);                
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    // The type name of the object found is logged to help track down where in the
                    // hierarchy it came from.
                    Logger.DoLog("FidShapeCross[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeCross[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return result;
        }

        /// <summary>
        /// Get child server objects
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">true, if only loaded objects should be included</param>
        /// <param name="nHierarchyLevel">Hierarchy level of calling object</param>
        /// <param name="dictServerObjects">Dictionary with collected server objects</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before any logging, so a null dictionary fails fast and the
            // finally below, which reads Count, is never reached.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }

            try
            {
                // The internal version raises the hierarchy level by one before asking the hook,
                // so children are recorded one level below the caller.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
            finally
            {
                // The logged count is the total size of the shared dictionary, including entries
                // added by earlier calls, not just the ones added here.
                Logger.DoLog("FidShapeCross[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Get child sub objects
        /// </summary>
        /// <param name="childObjects">List of child objects</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list throws before the internal call, which would otherwise call Add on it.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                // The internal version adds this instance first and then lets the hook add more.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }

        /// <summary>Locate a Server side object with the given server object id.</summary>
        /// <param name="nServerObjectId">The server object id of the Object to find</param>
        public override IObject FindServerObject(int nServerObjectId)
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross[{1}]:FindServerObject({0})", nServerObjectId, OID); }

            IObject result = null;            

            try
            {
                // No check against this object's own ids is made here; the result depends entirely
                // on the hook.
                result = InternalFindServerObject(nServerObjectId);                
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("FidShapeCross[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeCross[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return result;
        }

        /// <summary>Determine if Object is referenced by this or a subordinate object.</summary>
        /// <param name="nOid">Object id to check</param>
        /// <returns>true of the specified Object is referenced by this or a subordinate object, otherwise false</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FidShapeCross[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }

            try
            {
                // True when nOid is this object's own OID; otherwise the answer comes from the
                // hook.
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
            finally
            {
                // Logged from the finally, so a thrown exception is logged first as an error and
                // then as returning false.
                Logger.DoLog("FidShapeCross[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            return result;
        }

        // Interface method associated with IUndo
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property in the operation is used; any further entries are not
            // touched here.
            UndoProperty oProp = operation[0];
            PropertyId propId = oProp.Id;
            object objValue = oProp.Value;
            // Each case swaps the stored value with the current field value and writes no server
            // call, because the server side is handled elsewhere in rollback.
            switch (propId)
            {
                case PropertyId.FidShapeCross_FeatureIsBright:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldFeatureIsBright + "] Orig Value = [" + objValue + "].", "Undo");
                    // The current value is boxed before the field is overwritten. It ends up in
                    // oProp.Value, so applying the same operation again swaps the two back.
                    object oFeatureIsBright = _fieldFeatureIsBright;
                    _fieldFeatureIsBright = (bool)objValue;
                    objValue = oFeatureIsBright;
                break;

                case PropertyId.FidShapeCross_Width:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldWidth + "] Orig Value = [" + objValue + "].", "Undo");
                    object dWidth = _fieldWidth;
                    // The stored object must be a boxed double; anything else throws
                    // InvalidCastException while the field still has its old value.
                    _fieldWidth = (double)objValue;
                    objValue = dWidth;
                break;

                case PropertyId.FidShapeCross_Length:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldLength + "] Orig Value = [" + objValue + "].", "Undo");
                    object dLength = _fieldLength;
                    _fieldLength = (double)objValue;
                    objValue = dLength;
                break;

                case PropertyId.FidShapeCross_SizeTolX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + objValue + "].", "Undo");
                    object dSizeTolX = _fieldSizeTolX;
                    _fieldSizeTolX = (double)objValue;
                    objValue = dSizeTolX;
                break;

                case PropertyId.FidShapeCross_SizeTolY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + objValue + "].", "Undo");
                    object dSizeTolY = _fieldSizeTolY;
                    _fieldSizeTolY = (double)objValue;
                    objValue = dSizeTolY;
                break;

                case PropertyId.FidShapeCross_Open:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldOpen + "] Orig Value = [" + objValue + "].", "Undo");
                    object oOpen = _fieldOpen;
                    _fieldOpen = (bool)objValue;
                    objValue = oOpen;
                break;

                case PropertyId.FidShapeCross_Thickness:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldThickness + "] Orig Value = [" + objValue + "].", "Undo");
                    object dThickness = _fieldThickness;
                    _fieldThickness = (double)objValue;
                    objValue = dThickness;
                break;

                case PropertyId.FidShapeCross_ThicknessTol:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldThicknessTol + "] Orig Value = [" + objValue + "].", "Undo");
                    object dThicknessTol = _fieldThicknessTol;
                    _fieldThicknessTol = (double)objValue;
                    objValue = dThicknessTol;
                break;

                case PropertyId.FidShapeCross_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldColor + "] Orig Value = [" + objValue + "].", "Undo");
                    object oColor = _fieldColor;
                    // Colour values are stored boxed and unboxed back to System.Drawing.Color.
                    _fieldColor = (System.Drawing.Color)objValue;
                    objValue = oColor;
                break;

                case PropertyId.FidShapeCross_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + objValue + "].", "Undo");
                    object dOffsetX = _fieldOffsetX;
                    _fieldOffsetX = (double)objValue;
                    objValue = dOffsetX;
                break;

                case PropertyId.FidShapeCross_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + objValue + "].", "Undo");
                    object dOffsetY = _fieldOffsetY;
                    _fieldOffsetY = (double)objValue;
                    objValue = dOffsetY;
                break;

                case PropertyId.FidShapeCross_StrokeWidth:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldStrokeWidth + "] Orig Value = [" + objValue + "].", "Undo");
                    object dStrokeWidth = _fieldStrokeWidth;
                    _fieldStrokeWidth = (double)objValue;
                    objValue = dStrokeWidth;
                break;

                case PropertyId.FidShapeCross_StrokeWidthTol:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldStrokeWidthTol + "] Orig Value = [" + objValue + "].", "Undo");
                    object dStrokeWidthTol = _fieldStrokeWidthTol;
                    _fieldStrokeWidthTol = (double)objValue;
                    objValue = dStrokeWidthTol;
                break;

                case PropertyId.FidShapeCross_Extension:
                    // Each case logs the current and stored values together under the "Undo"
                    // category before swapping them.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldExtension + "] Orig Value = [" + objValue + "].", "Undo");
                    object dExtension = _fieldExtension;
                    _fieldExtension = (double)objValue;
                    objValue = dExtension;
                break;

                case PropertyId.FidShapeCross_ExtensionTol:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId +
                                 "] Value ] [" + _fieldExtensionTol + "] Orig Value = [" + objValue + "].", "Undo");
                    object dExtensionTol = _fieldExtensionTol;
                    _fieldExtensionTol = (double)objValue;
                    objValue = dExtensionTol;
                break;
                default:
                // Property ids not handled here go to the custom undo hook, whose return value
                // becomes the value stored back into the operation.
                objValue = OnCustomUndo(propId, objValue);
                    break;
            }
            // Writing the swapped value back into the operation is what makes the swap reversible.
            // For example, undoing Width from 0.5 with a stored 0.3 sets the field to 0.3 and
            // leaves 0.5 in the operation.
            oProp.Value = objValue;
        }

        // Overloaded method from BaseNSObject.
        /// <summary>
        /// Locate a Server side object with the given OID. This method does not cause a roundtrip.
        /// </summary>
        /// <param name="nOid">The OID of the Object to find</param>
        /// <returns>An instance of IObject that can be casted into an CYRETIXPro class</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID ends the search at once; the hook only runs for
                // other OIDs.
                if (OID == nOid)
                {
                  return this;
                }
                IObject oObject = null;
                // The hook decides whether anything else can be found from here; this class holds
                // no child collections itself.
                oObject = OnInternalFindObject(nOid);

                return oObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }




        /// <summary>
        /// Locate a Server side object with the given OID. The Search is started at the root of siplace SERVER object hierarchy.
        /// </summary>
        /// <param name="nOid">The OID of the Object to find</param>
        /// <returns>An instance of IObject that can be casted into an CYRETIXPro class</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject oObject = null;
                // The self-match comes first here as well, so a deep search started on this object
                // finds it without going down the hierarchy.
                if (OID == nOid)
                {
                  return this;
                }
                // Any deeper search is left to the hook.
                oObject = OnInternalFindObjectDeep(nOid);

                return oObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }  

        /// <summary>
        /// Locate a Server side object with the given server object id. This method does not cause a roundtrip.
        /// Child server objects are stored in a dictionary
        /// </summary>
        /// <param name="nServerObjectId">The server object id of the object to find</param>
        /// <returns>An instance of IObject that can be casted into an CYRETIXPro class</returns>
        public override  IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject oObject = null;
                // Errors from the hook are logged here and rethrown to the public wrapper, which
                // logs them again.
                oObject = OnInternalFindServerObject(nServerObjectId);

                return oObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }

        /// <summary>
        /// Get child server objects. This method does not cause a roundtrip.
        /// Child server objects are stored in a dictionary
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">true, if only loaded objects should be included</param>
        /// <param name="nHierarchyLevel">Hierarchy level of calling object</param>
        /// <param name="dictServerObjects">Dictionary with collected server objects</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Only the local copy of the level is changed. A caller passing 2 leaves its own
                // value at 2 while the hook sees 3.
                ++nHierarchyLevel;
                // The shared dictionary is filled in place by the hook; nothing is returned.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }

        /// <summary>
        /// Get child sub objects. This method does not cause a roundtrip.
        /// </summary>
        /// <param name="childObjects">List of child objects</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Fill in all the IObjects into childObjects.
                childObjects.Add(this);
                // This instance is added before any children the hook adds, so it comes first in
                // the list. Calling the method twice with the same list adds it twice.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }


        /// <summary>
        /// Determine if object with given OID is referenced by this or a subordinate object. This method does not cause a roundtrip.
        /// </summary>
        /// <param name="nOid">Object id to check</param>
        /// <returns>true of the specified Object is referenced by this or a subordinate object, otherwise false</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Object is referenced if OIDs are identical
                if (OID == nOid)
                {
                    // An object counts as referenced by itself.
                    return true;
                }
                // Other OIDs are checked only by the hook; this class holds no references of its
                // own to check.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeCross.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }
        #endregion Methods

    }

}
