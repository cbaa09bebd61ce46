/*
 * A client-side proxy that mirrors thirteen values of a remote rectangle shape object in private
 * fields: a brightness flag, width, length, two size tolerances, an open flag, thickness and its
 * tolerance, color, two offsets, rounding and a notch flag. Public constructors ask the service to
 * create the object through the channel that GetChannel returns, and internal constructors build
 * it from data, notifications or associations supplied by a parent. Getters read only the local
 * fields. Each setter sends the new value to the service first, then records the old value with
 * RollbackManager, then stores the new value locally, all inside a TransactionScope and a retry
 * loop bounded by the session's MaxNumberOfRetryAttempts. IUndo.Undo swaps a field with the value
 * held in an UndoOperation, and the find and child-listing methods check this object's own OID
 * before passing the request to base-class hooks.
 */
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// This provides the proxy implementation of rectangle fiducial shape
    /// </summary>
    [Serializable]
    public sealed class FidShapeRectangle : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        /// <summary>
        /// This field has no initializer, so it holds default(Color) until LoadData, an update
        /// packet, the Color setter or an undo writes it. Every other field below starts at the
        /// same value that its property's DefaultValue attribute states, for example Width at 0.3
        /// and Length at 1.6.
        /// </summary>
        private System.Drawing.Color _fieldColor;
        /// <summary>
        /// These initial values are visible only in instances that never run LoadData. The
        /// notification and association constructors mark the object as loaded without copying any
        /// data, so the getters return these numbers until an update packet, Reload or a setter
        /// replaces them.
        /// </summary>
        private bool _fieldFeatureIsBright = true;
        private double _fieldWidth = 0.3;
        private double _fieldLength = 1.6;
        private double _fieldSizeTolX = 0.2;
        private double _fieldSizeTolY = 0.05;
        private bool _fieldOpen = false;
        private double _fieldThickness = 0.1;
        private double _fieldThicknessTol = 0.01;
        private double _fieldOffsetX = 0d;
        private double _fieldOffsetY = 0d;
        private double _fieldRounding = 0d;
        private bool _fieldNotch = false;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified data.
        /// </summary>
        ///  <param name="bFeatureIsBright">[bool[]]: Specifies if lead is brighter 
        /// than background (contrast)</param>
        ///  <param name="dWidth">[double[]]: Width</param>
        ///  <param name="dLength">[double[]]: Length</param>
        ///  <param name="dSizeTolX">[double[]]: SizeTolX</param>
        ///  <param name="dSizeTolY">[double[]]: SizeTolY</param>
        ///  <param name="bOpen">[bool[]]: Open or closed</param>
        ///  <param name="dThickness">[double[]]: Thickness of the feature if open</param>
        ///  <param name="dThicknessTol">[double[]]: Thickness tolerance</param>
        ///  <param name="objColor">[System.Drawing.Color[]]: Changes an object's color</param>
        ///  <param name="dOffsetX">[double[]]: OffsetX</param>
        ///  <param name="dOffsetY">[double[]]: OffsetY</param>
        ///  <param name="dRounding">[double[]]: Rounding in the edges of the rectangle.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeRectangle(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
        public FidShapeRectangle(
                    bool? bFeatureIsBright, 
                    double? dWidth, 
                    double? dLength, 
                    double? dSizeTolX, 
                    double? dSizeTolY, 
                    bool? bOpen, 
                    double? dThickness, 
                    double? dThicknessTol, 
                    Color? objColor, 
                    double? dOffsetX, 
                    double? dOffsetY,
                    double? dRounding)
             
        {
            // The service creates the object, and the fields take their values from what
            // CreateWithInitialData returns through LoadData, not from the arguments directly. No
            // session is passed to a base constructor here, so SessionInstance is whatever the
            // base class's parameterless constructor supplies. The two obsolete eleven-argument
            // constructors reach the same sequence through the session-taking overload below,
            // passing null for rounding.
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY,dRounding)");
            }

            // The scope wraps the whole create. Commit is reached only when the loop exits without
            // an exception. The final catch rethrows, so leaving by an exception skips Commit
            // while the using block still disposes the scope.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Each pass of the loop makes one attempt. The counter i is passed by reference to
                // ForceCheckAlive and HandleCommunicationError, so those helpers can change how
                // many passes remain. A successful service call leaves the loop through break.
                for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        // When the session is marked as not alive and is not initializing, this
                        // pass only runs the alive check and does not call the service; the next
                        // pass tries again if any remain. During initialization the call is
                        // attempted even while IsServiceAlive is false.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                        else
                        {
                            // A contract-side data object with the same simple name but a
                            // different namespace carries the initial values to the service. It is
                            // built inside the loop, so each retry starts with a fresh object.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle initData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle();
                            
                            // Only arguments that have a value are copied. A null argument leaves
                            // that property at whatever the new data object holds by default. For
                            // example, passing dWidth = 2.0 with every other argument null assigns
                            // only Width = 2.0 before the call. Notch has no parameter and is
                            // never set here.
                            if (bFeatureIsBright != null) { initData.FeatureIsBright = bFeatureIsBright.Value; }
                            if (dWidth != null) { initData.Width = dWidth.Value; }
                            if (dLength != null) { initData.Length = dLength.Value; }
                            if (dSizeTolX != null) { initData.SizeTolX = dSizeTolX.Value; }
                            if (dSizeTolY != null) { initData.SizeTolY = dSizeTolY.Value; }
                            if (bOpen != null) { initData.Open = bOpen.Value; }
                            if (dThickness != null) { initData.Thickness = dThickness.Value; }
                            if (dThicknessTol != null) { initData.ThicknessTol = dThicknessTol.Value; }
                            if (objColor != null) { initData.Color = objColor.Value; }
                            if (dOffsetX != null) { initData.OffsetX = dOffsetX.Value; }
                            if (dOffsetY != null) { initData.OffsetY = dOffsetY.Value; }
                            if (dRounding != null) { initData.Rounding = dRounding.Value; }

                            // The service returns the created object's data, and LoadData copies
                            // it into the fields, sets the OID and registers this instance in the
                            // session's object cache. As a result the returned values, not the
                            // arguments, become the local state, even where the service changed a
                            // requested value.
                            LoadData(GetChannel().CreateWithInitialData(initData));
                            // A completed call shows that the channel works, so the flag is set
                            // back to true. This lets later calls on the same session skip
                            // ForceCheckAlive.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException exception)
                    {
                        // WCF communication failures and socket errors both go to the same helper
                        // with the counter by reference. Unless the helper changes i or throws,
                        // the loop moves on to the next pass and tries the whole create again.
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        // Any other exception type is logged at error level and rethrown
                        // unchanged. This ends the constructor with no further retry and without
                        // reaching scope.Commit.
                        Logger.DoLog("FidShapeRectangle(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY,double? dRounding): Got exception!",Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                // The commit runs once the loop has ended without an exception escaping, so the
                // create and its registration in the cache are committed together.
                scope.Commit();
            }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified data and session.
        /// </summary>
        ///  <param name="bFeatureIsBright">[bool[]]: Specifies if lead is brighter 
        /// than background (contrast)</param>
        ///  <param name="dWidth">[double[]]: Width</param>
        ///  <param name="dLength">[double[]]: Length</param>
        ///  <param name="dSizeTolX">[double[]]: SizeTolX</param>
        ///  <param name="dSizeTolY">[double[]]: SizeTolY</param>
        ///  <param name="bOpen">[bool[]]: Open or closed</param>
        ///  <param name="dThickness">[double[]]: Thickness of the feature if open</param>
        ///  <param name="dThicknessTol">[double[]]: Thickness tolerance</param>
        ///  <param name="objColor">[System.Drawing.Color[]]: Changes an object's color</param>
        ///  <param name="dOffsetX">[double[]]: OffsetX</param>
        ///  <param name="dOffsetY">[double[]]: OffsetY</param>
        ///  <param name="dRounding">[double[]]: Rounding in the edges of the rectangle.</param>
        ///  <param name="session">[Session]: Provides the specified session for this object</param>
        public FidShapeRectangle(
                    bool? bFeatureIsBright, 
                    double? dWidth, 
                    double? dLength, 
                    double? dSizeTolX, 
                    double? dSizeTolY, 
                    bool? bOpen, 
                    double? dThickness, 
                    double? dThicknessTol, 
                    Color? objColor, 
                    double? dOffsetX, 
                    double? dOffsetY,
                    double? dRounding,
                    Session session) : base (session)
        {
            // This is the same create-with-initial-data sequence as the constructor above. Here
            // SessionInstance is the session handed to the base constructor, so the retry count,
            // alive flag, transaction and channel all come from the caller's chosen session. The
            // two obsolete eleven-argument constructors chain into this one.
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY,dRounding)");
            }

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                        else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle initData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle();
                            
                            if (bFeatureIsBright != null) { initData.FeatureIsBright = bFeatureIsBright.Value; }
                            if (dWidth != null) { initData.Width = dWidth.Value; }
                            if (dLength != null) { initData.Length = dLength.Value; }
                            if (dSizeTolX != null) { initData.SizeTolX = dSizeTolX.Value; }
                            if (dSizeTolY != null) { initData.SizeTolY = dSizeTolY.Value; }
                            if (bOpen != null) { initData.Open = bOpen.Value; }
                            if (dThickness != null) { initData.Thickness = dThickness.Value; }
                            if (dThicknessTol != null) { initData.ThicknessTol = dThicknessTol.Value; }
                            if (objColor != null) { initData.Color = objColor.Value; }
                            if (dOffsetX != null) { initData.OffsetX = dOffsetX.Value; }
                            if (dOffsetY != null) { initData.OffsetY = dOffsetY.Value; }
                            if (dRounding != null) { initData.Rounding = dRounding.Value; }

                            // As above, the data returned by the service, not the arguments, fills
                            // the fields through LoadData.
                            LoadData(GetChannel().CreateWithInitialData(initData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        // The logged signature includes the session parameter, which tells these
                        // error entries apart from those of the constructor above.
                        Logger.DoLog("FidShapeRectangle(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY,double? dRounding, ProxyArch.Session session): Got exception!",Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified data and session.
        /// </summary>
        /// <param name="bFeatureIsBright">[bool[]]: Specifies if lead is brighter 
        /// than background (contrast)</param>
        /// <param name="dWidth">[double[]]: Width</param>
        /// <param name="dLength">[double[]]: Length</param>
        /// <param name="dSizeTolX">[double[]]: SizeTolX</param>
        /// <param name="dSizeTolY">[double[]]: SizeTolY</param>
        /// <param name="bOpen">[bool[]]: Open or closed</param>
        /// <param name="dThickness">[double[]]: Thickness of the feature if open</param>
        /// <param name="dThicknessTol">[double[]]: Thickness tolerance</param>
        /// <param name="objColor">[System.Drawing.Color[]]: Changes an object's color</param>
        /// <param name="dOffsetX">[double[]]: OffsetX</param>
        /// <param name="dOffsetY">[double[]]: OffsetY</param>
        /// <param name="session">[Session]: Provides the specified session for this object</param>
        [Obsolete("Please use FidShapeRectangle(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY, double? dRounding, ProxyArch.Session session) instead!")]
        public FidShapeRectangle(
                    bool? bFeatureIsBright, 
                    double? dWidth, 
                    double? dLength, 
                    double? dSizeTolX, 
                    double? dSizeTolY, 
                    bool? bOpen, 
                    double? dThickness, 
                    double? dThicknessTol, 
                    Color? objColor, 
                    double? dOffsetX, 
                    double? dOffsetY,
                    Session session) : this ( bFeatureIsBright, 
                      dWidth, 
                      dLength, 
                      dSizeTolX, 
                      dSizeTolY, 
                      bOpen, 
                      dThickness, 
                      dThicknessTol, 
                      objColor, 
                      dOffsetX, 
                      dOffsetY,
                      null,
                      session)
             
        {
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified data.
        /// </summary>
        /// <param name="bFeatureIsBright">[bool[]]: Specifies if lead is brighter 
        /// than background (contrast)</param>
        /// <param name="dWidth">[double[]]: Width</param>
        /// <param name="dLength">[double[]]: Length</param>
        /// <param name="dSizeTolX">[double[]]: SizeTolX</param>
        /// <param name="dSizeTolY">[double[]]: SizeTolY</param>
        /// <param name="bOpen">[bool[]]: Open or closed</param>
        /// <param name="dThickness">[double[]]: Thickness of the feature if open</param>
        /// <param name="dThicknessTol">[double[]]: Thickness tolerance</param>
        /// <param name="objColor">[System.Drawing.Color[]]: Changes an object's color</param>
        /// <param name="dOffsetX">[double[]]: OffsetX</param>
        /// <param name="dOffsetY">[double[]]: OffsetY</param>
        [Obsolete("Please use FidShapeRectangle(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY, double? dRounding, ProxyArch.Session session) instead!")]
        public FidShapeRectangle(
                    bool? bFeatureIsBright, 
                    double? dWidth, 
                    double? dLength, 
                    double? dSizeTolX, 
                    double? dSizeTolY, 
                    bool? bOpen, 
                    double? dThickness, 
                    double? dThicknessTol, 
                    Color? objColor, 
                    double? dOffsetX, 
                    double? dOffsetY) : this ( bFeatureIsBright, 
                      dWidth, 
                      dLength, 
                      dSizeTolX, 
                      dSizeTolY, 
                      bOpen, 
                      dThickness, 
                      dThicknessTol, 
                      objColor, 
                      dOffsetX, 
                      dOffsetY,
                      null,
                      Session.CurrentSession)
             
        {
        }
        
        /// <summary>
        /// This runs after the runtime has deserialized the object graph, because the class is
        /// marked [Serializable] and implements IDeserializationCallback. The session is set first,
        /// because the next lines read _session and the object cache that belongs to it.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // This takes the session that the static Session.InitializingSessionForDeserialization
            // property returns at this moment. Deserialization must therefore happen while that
            // property refers to the intended session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put in the static cache, matching what LoadData does for
            // them. If no session is set, the registration is skipped, but the parent links are
            // still restored below.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        
        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeRectangle(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
        public FidShapeRectangle() 
        {
            // This creates a blank object on the service with Create() and loads what comes back.
            // Unlike the constructors that take initial data, no TransactionScope surrounds this
            // call, so nothing here commits or discards a scope.
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle()");
            }
            for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                    else
                    {
                        // Create() sends no values, so every field ends up holding the service's
                        // initial data, which overwrites the field initializers.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeRectangle(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified sesssion.
        /// </summary>
        /// <param name="session">[Session]: Provides the specified session for this object</param> 
        public FidShapeRectangle(Session session) : base (session)
        {
            // This works like the parameterless constructor, but the object is bound to the given
            // session: the retry count, alive flag and channel all come from that session.
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle()");
            }
            for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                    else
                    {
                        // The result of Create() on this session's channel goes through LoadData,
                        // so the object is registered in this session's cache, not the current
                        // session's.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeRectangle(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified attributes.
        /// </summary>
        /// <param name="data">[FidShapeRectangle]: Provides reference to the data object</param>
        /// <param name="parent">[IObject]: Provides reference to the parent of this object</param>
        /// <param name="session">[Session]: Provides the specified session for this object</param>
        internal FidShapeRectangle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle data, IObject parent, Session session) : base (session)
        {
            // This builds a proxy for data that a parent already holds, with no service call.
            // SetParent receives true here and false in the other internal constructors; SetParent
            // decides what that flag changes.
            SetParent(parent, true);
            LoadData(data);
            // Registration in the parent's sub-object cache comes last, after LoadData has set the
            // OID and filled the fields.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified attributes.
        /// </summary>
        /// <param name="data">[FidShapeRectangle]: Provides reference to the data object</param>
        /// <param name="parent">[IObject]: Provides reference to the parent of this object</param>
        /// <param name="aid">[AssociationId]: Provides reference to association between parent and this object</param>
        /// <param name="session">[Session]: Provides the specified session for this object</param>
        internal FidShapeRectangle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle data, IObject parent, AssociationId aid, Session session) : base (session)
        {
            // This has the same sequence as the constructor above, with false for SetParent's flag
            // and an association id stored in _aid.
            SetParent(parent, false);
            LoadData(data);
            // _aid is assigned after LoadData and before the cache registration, so
            // AddToServerObjectSubObjectCache runs with the association id already in place.
            // OnUpdatedAssociation later sends this value to the service.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified NotificationCreate and session.
        /// </summary>
        /// <param name="parent">[IObject]: Provides reference to the parent of this object</param>
        /// <param name="session">[Session]: Provides the specified session for this object</param>
        /// <param name="notificationCreate">[NotificationCreateSubObject]: Provides NotificationCreate object for this object</param>
        internal FidShapeRectangle(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
            // This builds the proxy from a create notification, which the base constructor also
            // receives. The object type is set explicitly because LoadData, which normally sets
            // it, is not called here.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FidShapeRectangle);
            // An update notification embedded in the create notification, if there is one, fills
            // the fields through the same per-property path used for live updates. Without one,
            // the fields keep their initializer values.
            if (notificationCreate.NotificationUpdate != null)
            {
                 ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // IsLoaded is set even though no full data load happened. For a resource object, a
            // later LoadData call would therefore return early and keep these values.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="FidShapeRectangle"/>
        ///  class with specified attributes.
        /// </summary>
        /// <param name="parent">[IObject]: Provides reference to the parent of this object</param>
        /// <param name="aid">[AssociationId]: Provides reference to association between parent and this object</param>
        /// <param name="session">[Session]: Provides the specified session for this object</param>
        internal FidShapeRectangle(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session) : base(session)
        {
            // This creates a placeholder tied to a parent and an association id. No data is loaded
            // and no notification is applied, yet IsLoaded becomes true, so the getters return the
            // field initializers until an update packet or a setter changes them.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FidShapeRectangle);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructors

        #region Load Data
        /// <summary>
        /// Loads object's data from Data Object. This also sets the <see cref="IObject.IsLoaded"/> property to true.
        /// </summary>
        /// <param name="data">[ObjectBase]: Provides reference to the data object.</param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // The cast uses as, so a null argument or a data object of any other type is ignored
            // silently, with no exception and no change to the fields.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle dataObj = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle;
            if (dataObj != null)
              LoadData(dataObj);
        }
        
        /// <summary>
        /// Loads object's data from Data Object. This also sets the <see cref="IObject.IsLoaded"/> property to true.
        /// </summary>
        /// <param name="data">[FidShapeRectangle]: Provides the data object</param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle data)
        {
            // LockObject keeps concurrent loads of this instance from interleaving. The getters,
            // setters, Undo and ProcessUpdateNotification in this class do not take this lock.
            lock (LockObject)
            {
                // A resource object is loaded once. A second call on an already loaded resource
                // object returns here and keeps the current values, so a Reload of such an object
                // changes nothing.
                if (IsLoaded && IsResourceObject)
                    return;

                // This is logged on every load, not only when debug logging is enabled.
                Logger.DoLog("Loading FidShapeRectangle with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being overwritten. If any later step
                // throws, the object is left marked as not loaded, with some fields possibly
                // already replaced.
                IsLoaded = false;
                // A negative OID is translated through SessionInstance.MapOids when an entry
                // exists; otherwise the negative id is kept as it is. For example, data.OID = -7
                // with MapOids mapping -7 to 512 becomes 512. The data object itself is changed,
                // so base.LoadData also receives 512.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                          data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                
                                    // All thirteen fields are overwritten from the data object,
                                    // including Notch, which the data constructors never send. No
                                    // version check applies here, unlike the per-packet path in
                                    // ProcessUpdateNotification.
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
                    _fieldRounding = data.Rounding;
                    _fieldNotch = data.Notch;
                
                // The instance goes into the newly-created cache under the OID just set, before
                // base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                // Resource objects are also registered as static entries, the same registration
                // that OnDeserialization performs.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.FidShapeRectangle);

                // OnLoadDataComplete runs before IsLoaded becomes true, so any hook code sees the
                // object still marked as not loaded.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        #endregion Load Data

        #region Methods
        /// <summary>
        /// This reloads the data for this object
        /// </summary>
        public override void Reload()
        {
            // Reload fetches fresh data by OID, ParentId and ServerObjectId and passes it through
            // LoadData, using the same retry pattern without a TransactionScope. For a resource
            // object that is already loaded, LoadData returns early, so no field changes.
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle.Reload()");
            }
            for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                    else
                    {          
// The three ids identify this object on the service. ParentId and ServerObjectId come from the
// base class and are sent with every call in this class.
Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle data = GetChannel().Reload(OID, ParentId, ServerObjectId);
    
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeRectangle.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// [get/set]: Implements the [bool FeatureIsBright]: Specifies if 
        /// lead is brighter than background (contrast)
        /// </summary>
        [Model(true)]
        [DefaultValue(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Specifies if lead is brighter than background (contrast)")]
        public bool FeatureIsBright
        {
            // The getters return only the cached field and make no service call. A value changed
            // on the service appears here only after an update notification, Reload or LoadData.
            get 
            { 
                return _fieldFeatureIsBright;
            }
            set 
            {
                // The Equals check skips the service call, the rollback record and the transaction
                // when the value is unchanged. Setting FeatureIsBright to its current value
                // therefore has no effect at all.
                if (!_fieldFeatureIsBright.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    // The order matters here. The service is updated first, and
                                    // only after that call returns is the old value handed to
                                    // RollbackManager and the field overwritten. If the call
                                    // throws, neither the field nor the rollback log changes.
                                    GetChannel().set_FeatureIsBright( OID, ParentId, ServerObjectId, value);
                                    // RollbackManager receives the value from before the change,
                                    // tagged with this property's id and this object. The same
                                    // PropertyId values are the cases that IUndo.Undo switches on
                                    // below.
                                    RollbackManager.Set(_fieldFeatureIsBright, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_FeatureIsBright, this);
                                    _fieldFeatureIsBright = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:bool FeatureIsBright: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        // The commit is reached only when no exception escaped the loop. It ties
                        // the service change and its rollback record to one transaction on
                        // SessionInstance.
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double Width]: Width
        /// </summary>
        [Model(true)]
        [DefaultValue(0.3)]
        [RangeValue(0, 300)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Width")]
        public double Width
        {
            get 
            { 
                return _fieldWidth;
            }
            set 
            {
                // double.Equals compares exact values. 0.3 and 0.30000000000000004 therefore count
                // as different and trigger a service call, while two NaN values count as equal and
                // skip it.
                if (!_fieldWidth.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    // The value is sent as given. This setter does not check it
                                    // against the RangeValue bounds on the property, which for
                                    // Width are 0 to 300.
                                    GetChannel().set_Width( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldWidth, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_Width, this);
                                    _fieldWidth = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double Width: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double Length]: Length
        /// </summary>
        [Model(true)]
        [DefaultValue(1.6)]
        [RangeValue(0, 300)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Length")]
        public double Length
        {
            get 
            { 
                return _fieldLength;
            }
            set 
            {
                // Length follows the same send, record and store order as Width, with its own
                // PropertyId, so an undo restores this field alone.
                if (!_fieldLength.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    // The service receives the value as given. The property's
                                    // RangeValue of 0 to 300 is not checked in this setter.
                                    GetChannel().set_Length( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldLength, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_Length, this);
                                    _fieldLength = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double Length: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double SizeTolX]: 
        /// SizeTolX
        /// </summary>
        [Model(true)]
        [DefaultValue(0.2)]
        [RangeValue(0, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("SizeTolX")]
        public double SizeTolX
        {
            get 
            { 
                return _fieldSizeTolX;
            }
            set 
            {
                // SizeTolX carries a RangeValue of 0 to 100, which is narrower than Width and
                // Length. As with the others, the setter itself sends any double.
                if (!_fieldSizeTolX.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_SizeTolX( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldSizeTolX, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_SizeTolX, this);
                                    _fieldSizeTolX = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double SizeTolX: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double SizeTolY]: 
        /// SizeTolY
        /// </summary>
        [Model(true)]
        [DefaultValue(0.05)]
        [RangeValue(0, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("SizeTolY")]
        public double SizeTolY
        {
            get 
            { 
                return _fieldSizeTolY;
            }
            set 
            {
                // SizeTolY uses the same pattern as SizeTolX. Its initializer of 0.05 is visible
                // only until the object is loaded.
                if (!_fieldSizeTolY.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_SizeTolY( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldSizeTolY, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_SizeTolY, this);
                                    _fieldSizeTolY = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double SizeTolY: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [bool Open]: Open or closed
        /// </summary>
        [Model(true)]
        [DefaultValue(false)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Open or closed")]
        public bool Open
        {
            get 
            { 
                return _fieldOpen;
            }
            set 
            {
                // Open is a bool, so Equals is a plain true/false comparison and only an actual
                // flip causes a service call.
                if (!_fieldOpen.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_Open( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldOpen, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_Open, this);
                                    _fieldOpen = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:bool Open: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double Thickness]: Thickness of the 
        /// feature if open
        /// </summary>
        [Model(true)]
        [DefaultValue(0.1)]
        [RangeValue(0, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Thickness of the feature if open")]
        public double Thickness
        {
            get 
            { 
                return _fieldThickness;
            }
            set 
            {
                // Thickness has a RangeValue of 0 to 100. The setter updates it whether or not
                // Open is set, since nothing here links the two properties.
                if (!_fieldThickness.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_Thickness( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldThickness, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_Thickness, this);
                                    _fieldThickness = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double Thickness: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double ThicknessTol]: Thickness 
        /// tolerance
        /// </summary>
        [Model(true)]
        [DefaultValue(0.01)]
        [RangeValue(0, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Thickness tolerance")]
        public double ThicknessTol
        {
            get 
            { 
                return _fieldThicknessTol;
            }
            set 
            {
                // ThicknessTol is written separately from Thickness. No check here compares the
                // tolerance with the thickness.
                if (!_fieldThicknessTol.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_ThicknessTol( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldThicknessTol, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_ThicknessTol, this);
                                    _fieldThicknessTol = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double ThicknessTol: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [System.Drawing.Color Color]: Changes 
        /// an object's color
        /// </summary>
        [Model(true)]
        [DefaultValue(null)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Changes an object's color")]
        public System.Drawing.Color Color
        {
            get 
            { 
                return _fieldColor;
            }
            set 
            {
                // Color.Equals compares the ARGB value and also the known-color and name state.
                // Color.Red and Color.FromArgb(255, 255, 0, 0) therefore count as different, and
                // assigning one over the other causes a service call.
                if (!_fieldColor.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_Color( OID, ParentId, ServerObjectId, value);
                                    // The struct is stored by value, so the rollback record keeps
                                    // the previous color independent of later changes to the
                                    // field.
                                    RollbackManager.Set(_fieldColor, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_Color, this);
                                    _fieldColor = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:System.Drawing.Color Color: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double OffsetX]: OffsetX
        /// </summary>
        [Model(true)]
        [DefaultValue(0)]
        [RangeValue(-100, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("OffsetX")]
        public double OffsetX
        {
            get 
            { 
                return _fieldOffsetX;
            }
            set 
            {
                // Unlike the other numeric properties, OffsetX has a range attribute that allows
                // negative values, from -100 to 100.
                if (!_fieldOffsetX.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_OffsetX( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldOffsetX, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_OffsetX, this);
                                    _fieldOffsetX = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double OffsetX: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// [get/set]: Implements the [double OffsetY]: OffsetY
        /// </summary>
        [Model(true)]
        [DefaultValue(0)]
        [RangeValue(-100, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("OffsetY")]
        public double OffsetY
        {
            get 
            { 
                return _fieldOffsetY;
            }
            set 
            {
                // OffsetY mirrors OffsetX, with its own PropertyId for rollback and for update
                // packets.
                if (!_fieldOffsetY.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_OffsetY( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldOffsetY, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_OffsetY, this);
                                    _fieldOffsetY = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double OffsetY: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// [get/set]: Implements the [double Rounding]: 
        /// Rounding in the edges of the rectangle.
        /// </summary>
        [Model(true)]
        [DefaultValue(0)]
        [RangeValue(0, 150)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Rounding in the edges of the rectangle.")]
        public double Rounding
        {
            get 
            { 
                return _fieldRounding;
            }
            set 
            {
                // Rounding has a RangeValue of 0 to 150. It is the only numeric value that the
                // data constructors can leave out through their eleven-argument overloads, which
                // pass null for it.
                if (!_fieldRounding.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_Rounding( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldRounding, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_Rounding, this);
                                    _fieldRounding = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:double Rounding: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// [get/set]: Implements the [bool Notch]: 
        /// Relevant for oblong holes.
        /// </summary>
        [Model(true)]
        [DefaultValue(false)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Relevant for oblong holes.")]
        public bool Notch
        {
            get 
            { 
                return _fieldNotch;
            }
            set 
            {
                // No constructor sets Notch. This setter, LoadData, update packets and Undo are
                // the only code here that writes _fieldNotch.
                if (!_fieldNotch.Equals(value))
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                                else
                                {
                                    GetChannel().set_Notch( OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldNotch, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.FidShapeRectangle_Notch, this);
                                    _fieldNotch = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception exception)
                            {
                                Logger.DoLog("FidShapeRectangle:bool Notch: Got exception!",Logger.LogLevel.Error, exception);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Implements the [OnUpdatedAssociation] action.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // This tells the service that this object's association id has changed, sending _aid
            // as an int. No TransactionScope or rollback entry is used, and no local field
            // changes.
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle.OnUpdatedAssociation()");
            }
            for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); }
                    else
                    {
                        GetChannel().AssociationChanged_Int( OID, ParentId, ServerObjectId, (int)_aid );
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("FidShapeRectangle.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        #endregion Properties

        #region Implementation
        /// <summary>
        /// Every service call in this class goes through here. A channel for the IFidShapeRectangle
        /// contract is looked up from SessionManager by name and by this object's session on each
        /// call, so each call uses the session that SessionInstance refers to at that moment.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFidShapeRectangle GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFidShapeRectangle>("IFidShapeRectangle", SessionInstance);
        }

        /// <summary>
        /// This exposes the same channel through IProxy for code that works with the interface
        /// rather than this class.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        
        /// <summary>
        /// Handling of create notifications for sub-objects is left entirely to
        /// OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
              
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Deletion handling is left to the custom hook, and its result is returned unchanged.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Server-side changes are applied packet by packet, in packet order. If the same property
        /// appears twice, each packet goes through the update in turn.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach(NotificationUpdatePacket  packet in notificationUpdate.Packets)
            {
                // The packet's version is passed with the property id, and the field is passed by
                // ref, so SetVersionAndUpdate can write the field directly.
                int version = packet.Version;
                // PropertyId_Int is cast to the PropertyId enum. Any id that is not listed below
                // goes to OnCustomProcessUpdateNotification.
                switch((PropertyId) packet.PropertyId_Int)
                {
                                    case PropertyId.FidShapeRectangle_FeatureIsBright :
                        // NewValue is unboxed with a direct cast, so the boxed value must be
                        // exactly a bool here, or exactly a double in the numeric cases. A boxed
                        // int sent for Width, for example, would throw InvalidCastException.
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_FeatureIsBright, version, ref _fieldFeatureIsBright, (System.Boolean) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_Width :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_Width, version, ref _fieldWidth, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_Length :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_Length, version, ref _fieldLength, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_SizeTolX :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_SizeTolX, version, ref _fieldSizeTolX, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_SizeTolY :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_SizeTolY, version, ref _fieldSizeTolY, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_Open :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_Open, version, ref _fieldOpen, (System.Boolean) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_Thickness :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_Thickness, version, ref _fieldThickness, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_ThicknessTol :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_ThicknessTol, version, ref _fieldThicknessTol, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_Color :
                        // Color comes from the packet's separate ColorValue field and is written
                        // straight to the field. The version is not passed through
                        // SetVersionAndUpdate for this property.
                        _fieldColor = packet.ColorValue;
                        break;
                    case PropertyId.FidShapeRectangle_OffsetX :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_OffsetX, version, ref _fieldOffsetX, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_OffsetY :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_OffsetY, version, ref _fieldOffsetY, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_Rounding :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_Rounding, version, ref _fieldRounding, (System.Double) packet.NewValue);
                        break;
                    case PropertyId.FidShapeRectangle_Notch :
                        SetVersionAndUpdate(PropertyId.FidShapeRectangle_Notch, version, ref _fieldNotch, (System.Boolean) packet.NewValue);
                        break;
                    default :
                        // Unknown property ids are not errors. They go to the hook one packet at a
                        // time.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Finds object in hierarchy
        /// </summary>
        /// <param name="nOid">[int]: Object's Oid</param>
        /// <returns>[IObject]: Object found in the hierarchy. Null is returned if not found.</returns>
        public override IObject FindObject(int nOid)
        {
            // This wrapper adds logging around InternalFindObject. The finally block logs whether
            // an object was found. When InternalFindObject throws, Result is still null, so a "did
            // not find" entry follows the error entry.
            IObject Result = null;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                Result = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (Result != null)
                {
                    Logger.DoLog("FidShapeRectangle[{2}].FindObject({0}) found object type: {1}", nOid, Result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeRectangle[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Finds object in entire hierarchy
        /// </summary>
        /// <param name="nOid">[int]: Object's Oid</param>
        /// <returns>[IObject]: Object found in the hierarchy. Null is returned if not found.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            // This is the same logging wrapper as FindObject, over InternalFindObjectDeep.
            IObject Result = null;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                Result = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (Result != null)
                {
                    Logger.DoLog("FidShapeRectangle[{2}].FindObjectDeep({0}) found object type: {1}", nOid, Result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeRectangle[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return Result;
        }

        /// <summary>
        /// Get's child server objects for given object
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">[bool]: If true, then objects that are not loaded are not included.</param>
        /// <param name="nHierarchyLevel">[int]: Hierarchy level for given object. If 0, then no children are included. Value of -1 gives the entire hierarchy of children.</param>
        /// <param name="dictServerObjects">[Dictionary&lt;ServerObjectBase, int&gt;]: Reporting parameter that fills up the dict with the child ServerObjects.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
           // The null check runs before the try block, so a null dictionary throws
           // ArgumentNullException with no error log entry. It also ensures that the Count read in
           // the finally block has an object.
           if (dictServerObjects == null)
               throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The logged count is the dictionary's total size, which includes any entries the
                // caller added before this call.
                Logger.DoLog("FidShapeRectangle[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Returns immediate child subobjects
        /// </summary>
        /// <param name="childObjects">[List&lt;IObject&gt;]: Reporting paramater that fills up the list with the child SubObjects. Are only supposed to be called from ServerObjects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // This throws before any logging. On success nothing is logged, unlike the other
            // wrappers.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
  
#region Hierarchy
        /// <summary>
        /// Finds server object in hierarchy. Return null if cannot be found.
        /// </summary>
        /// <param name="nServerObjectId">[int]: Server object id.</param>
        /// <returns>[IObject]: Server Object found in the hierarchy. Null is returned if not found.</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // There is no comparison with this object's ids here: the server object id is only
            // looked up through the hook.
            IObject Result = null;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                Result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (Result != null)
                {
                    Logger.DoLog("FidShapeRectangle[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, Result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeRectangle[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns true if the Oid is referenced inside the hierarchy of the current object.
        /// </summary>
        /// <param name="nOid">[int]: Object's Oid that we are checking if it is being referenced.</param>
        /// <returns>[bool]: true if referenced; false if not.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // The finally block logs the returned flag, or false if the inner call threw.
            bool Result = false;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting FidShapeRectangle[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                Result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("FidShapeRectangle[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, Result, OID);
            }
            return Result;
        }
#endregion Hierarchy

#region Undo
        /// <summary>
        /// Undo swaps values rather than overwriting them. The field takes the stored value, and
        /// the stored value becomes the field's current value, so running the same operation again
        /// restores the change. For example, if Width is 0.5 and the operation holds 0.3,
        /// afterwards _fieldWidth is 0.3 and property.Value is 0.5.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {

            // Only the first UndoProperty of the operation, operation[0], is read.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty property = operation[0];
            PropertyId id = property.Id;
            // previousValue is boxed. Each case unboxes it with a cast that matches the field's
            // type, so a stored value of another type throws InvalidCastException before the field
            // changes.
            object previousValue = property.Value;
            
            switch (id)
            {
                case PropertyId.FidShapeRectangle_FeatureIsBright :
                    // Only the local field changes in these cases. No service call is made here.
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFeatureIsBright.ToString() + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    bool curValueFeatureIsBright = _fieldFeatureIsBright;
                    _fieldFeatureIsBright = (System.Boolean) previousValue;
                    previousValue = curValueFeatureIsBright;
                    break;
                case PropertyId.FidShapeRectangle_Width :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldWidth + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueWidth = _fieldWidth;
                    _fieldWidth = (System.Double) previousValue;
                    previousValue = curValueWidth;
                    break;
                case PropertyId.FidShapeRectangle_Length :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLength + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueLength = _fieldLength;
                    _fieldLength = (System.Double) previousValue;
                    previousValue = curValueLength;
                    break;
                case PropertyId.FidShapeRectangle_SizeTolX :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueSizeTolX = _fieldSizeTolX;
                    _fieldSizeTolX = (System.Double) previousValue;
                    previousValue = curValueSizeTolX;
                    break;
                case PropertyId.FidShapeRectangle_SizeTolY :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueSizeTolY = _fieldSizeTolY;
                    _fieldSizeTolY = (System.Double) previousValue;
                    previousValue = curValueSizeTolY;
                    break;
                case PropertyId.FidShapeRectangle_Open :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOpen.ToString() + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    bool curValueOpen = _fieldOpen;
                    _fieldOpen = (System.Boolean) previousValue;
                    previousValue = curValueOpen;
                    break;
                case PropertyId.FidShapeRectangle_Thickness :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldThickness + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueThickness = _fieldThickness;
                    _fieldThickness = (System.Double) previousValue;
                    previousValue = curValueThickness;
                    break;
                case PropertyId.FidShapeRectangle_ThicknessTol :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldThicknessTol + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueThicknessTol = _fieldThicknessTol;
                    _fieldThicknessTol = (System.Double) previousValue;
                    previousValue = curValueThicknessTol;
                    break;
                case PropertyId.FidShapeRectangle_Color :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldColor + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    System.Drawing.Color curValueColor = _fieldColor;
                    // The stored color is unboxed back into the struct. The log line above prints
                    // the current and stored colors with their own string formats.
                    _fieldColor = (System.Drawing.Color) previousValue;
                    previousValue = curValueColor;
                    break;
                case PropertyId.FidShapeRectangle_OffsetX :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueOffsetX = _fieldOffsetX;
                    _fieldOffsetX = (System.Double) previousValue;
                    previousValue = curValueOffsetX;
                    break;
                case PropertyId.FidShapeRectangle_OffsetY :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueOffsetY = _fieldOffsetY;
                    _fieldOffsetY = (System.Double) previousValue;
                    previousValue = curValueOffsetY;
                    break;
                case PropertyId.FidShapeRectangle_Rounding :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRounding + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    double curValueRounding = _fieldRounding;
                    _fieldRounding = (System.Double) previousValue;
                    previousValue = curValueRounding;
                    break;
                case PropertyId.FidShapeRectangle_Notch :
                    Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldNotch.ToString() + "] Orig Value = [" + previousValue +  "].", "Undo"); 
                    bool curValueNotch = _fieldNotch;
                    _fieldNotch = (System.Boolean) previousValue;
                    previousValue = curValueNotch;
                    break;
                default :
                    // Properties not handled here go to OnCustomUndo. Its return value becomes the
                    // new stored value, following the same swap pattern.
                    previousValue = OnCustomUndo(id, previousValue);
                    break;
            }
            // Writing the old current value back into the operation is what makes it reversible.
            property.Value = previousValue;
        }
#endregion Undo

#region InternalFind
        /// <summary>
        /// This object's own OID is matched first. Otherwise the hook's result, which may be null,
        /// is returned.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                IObject Result = null;
                Result = OnInternalFindObject(nOid);

                return Result;
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        
        /// <summary>
        /// This checks in the same order as InternalFindObject: this object's OID, then the
        /// deep-search hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject Result = null;
                if (OID == nOid)
                {
                    return this;
                }
                Result = OnInternalFindObjectDeep(nOid);

                return Result;
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// The search is delegated to the hook without any check against this object.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject Result = null;
                Result = OnInternalFindServerObject(nServerObjectId);
                return Result;
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised by one before delegating. Because it is a value parameter,
                // the caller's variable is unchanged. For example, if this is called with 0, the
                // hook receives 1.
                nHierarchyLevel ++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object adds itself before calling the hook, so it comes ahead of anything
                // the hook adds. Calling this twice with the same list adds it twice, since no
                // duplicate check is made.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this object's own OID counts as a reference. Otherwise the hook
                // decides the result.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("FidShapeRectangle.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
#endregion InternalFind
        #endregion Implementation
    }
}
