/*
 * Client-side proxy for one fiducial placement object held by a remote service. It mirrors the
 * stored properties in local fields, forwards changes to the service over a channel, and records
 * replaced values so rollback and undo can restore them. Constructors either create the remote
 * object or wrap data and notifications the service already produced; LoadData then copies that
 * data into the fields and registers the proxy in the session's object cache. Stored properties
 * read their fields and write by calling the service first, then logging the old value with
 * RollbackManager, then updating the field, while computed properties go to the service on every
 * get and set. Each remote call runs in the same retry loop, driven by the session's liveness
 * flags and ReliableChannelHelper.
 */
using ModuleContract = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFiducialPlacement;
using System;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using PropertyId = Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId;
using ModuleData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement;

using System.ComponentModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Serializable, and IDeserializationCallback lets OnDeserialization rebind the session,
    /// re-register resource objects and restore parent links once the object graph is rebuilt.
    /// IUndo lets the rollback machinery hand back the values RollbackManager.Set stored, and
    /// IProxy exposes the service channel. In this class the properties marked Model(true) are
    /// exactly the ones backed by a field; the Model(false) ones have no local copy and always ask
    /// the service.
    /// </summary>
    [Serializable]
    public sealed class FiducialPlacement : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Resolved FiducialType proxy, filled lazily from _fieldFiducialTypeId by the FiducialType
        /// getter and by the lookup methods. Null means either that no type is set or that it has
        /// not been resolved yet. LoadData resets it to null so the next access resolves the
        /// freshly loaded OID.
        /// </summary>
        private FiducialType _fieldFiducialType;
        /// <summary>
        /// Has no initializer, so it is null until LoadData, an update notification or the setter
        /// fills it. PanelOwner passes it to the board side and to the panel matrix to find this
        /// placement's panel, and a successful set reloads the owning FiducialList.
        /// </summary>
        private string _fieldRefDesignator;
        /// <summary>
        /// Starts true, which matches the DefaultValue attribute on UseMaxFieldOfView. Unlike the
        /// other fields, LoadData does not copy it. Apart from its own setter, only OnLoadData,
        /// OnCustomProcessUpdateNotification and OnCustomUndo change it.
        /// </summary>
        private bool _fieldUseMaxFieldOfView = true;
        /// <summary>
        /// These initializers match the DefaultValue attributes on the matching properties: empty
        /// designator, false flags, angle 0 and tolerance 1.5. LoadData overwrites every one of
        /// them with service data, so they show only on a proxy that has not been loaded, such as
        /// one built by the association constructor.
        /// </summary>
        private string _fieldFiducialDesignator = "";
        private bool _fieldPanelFid = false;
        private bool _fieldOmit = false;
        private bool _fieldLocalFid = false;
        private double _fieldAngle = 0d;
        private bool _fieldPrintOnly = false;
        private double _fieldPositionTolerance = 1.5;
        private bool _fieldPreselectForInitialPositionRecognition = false;
        private bool _fieldTeachPosition = false;

        /// <summary>
        /// Creates the fiducial placement on the service from the given values and loads the reply
        /// into this proxy. No session is passed to the base constructor, so SessionInstance is
        /// whatever the base parameterless constructor sets up. A null argument means "not
        /// specified": the matching ModuleData property is left exactly as the ModuleData
        /// constructor made it.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialPlacement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, FiducialType objFiducialType, bool? bTeachPosition, string strRefDesignator)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement(strFiducialDesignator,bPanelFid,bOmit,bLocalFid,dAngle,bPrintOnly,dPositionTolerance,bPreselectForInitialPositionRecognition,objFiducialType==null?0:objFiducialType.OID,bTeachPosition,strRefDesignator)");
            }
            #region Create Transaction
            // The creation runs inside a TransactionScope on the session. Commit is reached only
            // after the retry loop ends. When a non-communication exception is rethrown, the using
            // block disposes the scope without Commit ever being called.
            using (var ts = new TransactionScope(SessionInstance))
            {
                #region Create Remote Object
                // Retry loop shared by every remote call in this class. The header has no
                // increment: attemptNo moves only through the ref parameters of ForceCheckAlive
                // and HandleCommunicationError. The loop ends on break after a successful call, on
                // a rethrown exception, or when attemptNo reaches MaxNumberOfRetryAttempts. In
                // that last case nothing is loaded, and execution still falls through to Commit.
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // While the session is initializing, the call is attempted even if the
                        // service is flagged dead. Otherwise a dead flag sends control to
                        // ForceCheckAlive, and continue re-tests the loop condition with the
                        // updated attemptNo without building or sending anything.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        // Built inside the loop, so each attempt starts from a new data object
                        // rather than one filled during an earlier attempt.
                        var dataObject = new ModuleData();
                        // Each nullable argument is copied only when it has a value. For example,
                        // bOmit = null leaves dataObject.Omit untouched, while bOmit = false sends
                        // false explicitly.
                        if (strFiducialDesignator != null) dataObject.FiducialDesignator = strFiducialDesignator;
                        if (bPanelFid != null) dataObject.PanelFid = bPanelFid.Value;
                        if (bOmit != null) dataObject.Omit = bOmit.Value;
                        if (bLocalFid != null) dataObject.LocalFid = bLocalFid.Value;
                        if (dAngle != null) dataObject.Angle = dAngle.Value;
                        if (bPrintOnly != null) dataObject.PrintOnly = bPrintOnly.Value;
                        if (dPositionTolerance != null) dataObject.PositionTolerance = dPositionTolerance.Value;
                        if (bPreselectForInitialPositionRecognition != null) dataObject.PreselectForInitialPositionRecognition = bPreselectForInitialPositionRecognition.Value;
                        // Only the reference's OID is sent. LoadData later stores the OID the
                        // service returns in _fieldFiducialTypeId and drops any cached
                        // FiducialType proxy.
                        if (objFiducialType != null) dataObject.FiducialType = objFiducialType.OID;
                        if (bTeachPosition != null) dataObject.TeachPosition = bTeachPosition.Value;
                        if (strRefDesignator != null) dataObject.RefDesignator = strRefDesignator;
                        // LoadData reads the object the service returns, not dataObject, so the
                        // OID and every copied field come from the service's reply.
                        LoadData(GetChannel().CreateWithInitialData(dataObject));
                        // A successful round trip marks the service alive, so later calls skip the
                        // ForceCheckAlive branch.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // Transport failures go to HandleCommunicationError with attemptNo by ref,
                        // and the loop repeats. SocketException needs its own catch because it
                        // does not derive from CommunicationException.
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged with the full signature and rethrown,
                        // which leaves the loop at once, so the transaction is not committed.
                        Logger.DoLog("FiducialPlacement(string strFiducialDesignator,bool? bPanelFid,bool? bOmit,bool? bLocalFid,double? dAngle,bool? bPrintOnly,double? dPositionTolerance,bool? bPreselectForInitialPositionRecognition,ProxyBiz.FiducialType objFiducialType,bool? bTeachPosition,string strRefDesignator): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion

                ts.Commit();
            }
            #endregion
        }

        /// <summary>
        /// Same creation sequence as the sessionless overload, except that the session goes to the
        /// base constructor. Channel lookups, the retry limit and cache registration therefore all
        /// use that session. The convenience constructors that take a session and handle
        /// TeachPosition end up here.
        /// </summary>
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, FiducialType objFiducialType, bool? bTeachPosition, string strRefDesignator, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement(strFiducialDesignator,bPanelFid,bOmit,bLocalFid,dAngle,bPrintOnly,dPositionTolerance,bPreselectForInitialPositionRecognition,objFiducialType==null?0:objFiducialType.OID,bTeachPosition,strRefDesignator)");
            }
            #region Create Transaction
            // Same transaction and retry structure as the sessionless overload; every
            // SessionInstance reference here means the session passed in.
            using (var ts = new TransactionScope(SessionInstance))
            {
                #region Create Remote Object
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        var dataObject = new ModuleData();
                        if (strFiducialDesignator != null) dataObject.FiducialDesignator = strFiducialDesignator;
                        if (bPanelFid != null) dataObject.PanelFid = bPanelFid.Value;
                        if (bOmit != null) dataObject.Omit = bOmit.Value;
                        if (bLocalFid != null) dataObject.LocalFid = bLocalFid.Value;
                        if (dAngle != null) dataObject.Angle = dAngle.Value;
                        if (bPrintOnly != null) dataObject.PrintOnly = bPrintOnly.Value;
                        if (dPositionTolerance != null) dataObject.PositionTolerance = dPositionTolerance.Value;
                        if (bPreselectForInitialPositionRecognition != null) dataObject.PreselectForInitialPositionRecognition = bPreselectForInitialPositionRecognition.Value;
                        if (objFiducialType != null) dataObject.FiducialType = objFiducialType.OID;
                        if (bTeachPosition != null) dataObject.TeachPosition = bTeachPosition.Value;
                        if (strRefDesignator != null) dataObject.RefDesignator = strRefDesignator;
                        // As in the sessionless overload, LoadData takes the service's reply. A
                        // negative OID in it is replaced through SessionInstance.MapOids when the
                        // session holds an entry for it.
                        LoadData(GetChannel().CreateWithInitialData(dataObject));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement(string strFiducialDesignator,bool? bPanelFid,bool? bOmit,bool? bLocalFid,double? dAngle,bool? bPrintOnly,double? dPositionTolerance,bool? bPreselectForInitialPositionRecognition,ProxyBiz.FiducialType objFiducialType,bool? bTeachPosition,string strRefDesignator, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion

                ts.Commit();
            }
            #endregion
        }

        /// <summary>
        /// Variant that sends UseMaxFieldOfView instead of TeachPosition. LoadData does not copy
        /// UseMaxFieldOfView, so _fieldUseMaxFieldOfView reflects the value sent only when the
        /// OnLoadData override runs during loading.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialPlacement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, FiducialType objFiducialType, string strRefDesignator, bool? bUseMaxFieldOfView)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement(strFiducialDesignator,bPanelFid,bOmit,bLocalFid,dAngle,bPrintOnly,dPositionTolerance,bPreselectForInitialPositionRecognition,objFiducialType==null?0:objFiducialType.OID,strRefDesignator,bUseMaxFieldOfView)");
            }
            #region Create Transaction
            using (var ts = new TransactionScope(SessionInstance))
            {
                #region Create Remote Object
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        var dataObject = new ModuleData();
                        if (strFiducialDesignator != null) dataObject.FiducialDesignator = strFiducialDesignator;
                        if (bPanelFid != null) dataObject.PanelFid = bPanelFid.Value;
                        if (bOmit != null) dataObject.Omit = bOmit.Value;
                        if (bLocalFid != null) dataObject.LocalFid = bLocalFid.Value;
                        if (dAngle != null) dataObject.Angle = dAngle.Value;
                        if (bPrintOnly != null) dataObject.PrintOnly = bPrintOnly.Value;
                        if (dPositionTolerance != null) dataObject.PositionTolerance = dPositionTolerance.Value;
                        if (bPreselectForInitialPositionRecognition != null) dataObject.PreselectForInitialPositionRecognition = bPreselectForInitialPositionRecognition.Value;
                        if (objFiducialType != null) dataObject.FiducialType = objFiducialType.OID;
                        if (strRefDesignator != null) dataObject.RefDesignator = strRefDesignator;
                        if (bUseMaxFieldOfView != null) dataObject.UseMaxFieldOfView = bUseMaxFieldOfView.Value;
                        LoadData(GetChannel().CreateWithInitialData(dataObject));
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement(string strFiducialDesignator,bool? bPanelFid,bool? bOmit,bool? bLocalFid,double? dAngle,bool? bPrintOnly,double? dPositionTolerance,bool? bPreselectForInitialPositionRecognition,ProxyBiz.FiducialType objFiducialType,string strRefDesignator,bool? bUseMaxFieldOfView): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion

                ts.Commit();
            }
            #endregion
        }

        #region Convenience constructors

        /// <summary>
        /// Convenience overload without TeachPosition. The literal null lands in the ninth position
        /// and objFiducialType in the tenth. The only eleven-argument overload whose ninth
        /// parameter accepts null and whose tenth accepts a FiducialType is the one taking bool?
        /// bTeachPosition before objFiducialType, so the call goes there with bTeachPosition =
        /// null.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialPlacement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, FiducialType objFiducialType, string strRefDesignator)
            : this(strFiducialDesignator, bPanelFid, bOmit, bLocalFid, dAngle, bPrintOnly, dPositionTolerance, bPreselectForInitialPositionRecognition, null, objFiducialType, strRefDesignator)
        {
            return;
        }

        /// <summary>
        /// Takes bTeachPosition before objFiducialType and only swaps them into the primary
        /// eleven-argument constructor. Traced from the overload above, (..., null, type, ref)
        /// becomes (..., type, null, ref), so TeachPosition is not sent.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialPlacement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, bool? bTeachPosition, FiducialType objFiducialType, string strRefDesignator)
            : this(strFiducialDesignator, bPanelFid, bOmit, bLocalFid, dAngle, bPrintOnly, dPositionTolerance, bPreselectForInitialPositionRecognition, objFiducialType, bTeachPosition, strRefDesignator)
        {
            return;
        }

        /// <summary>
        /// Session counterpart of the overload without TeachPosition. The null selects the
        /// reordering constructor below, which forwards to the primary session constructor with
        /// bTeachPosition = null.
        /// </summary>
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, FiducialType objFiducialType, string strRefDesignator, Session session)
            : this(strFiducialDesignator, bPanelFid, bOmit, bLocalFid, dAngle, bPrintOnly, dPositionTolerance, bPreselectForInitialPositionRecognition, null, objFiducialType, strRefDesignator, session)
        {
            return;
        }

        /// <summary>
        /// Swaps bTeachPosition and objFiducialType into the primary session constructor and does
        /// no work of its own.
        /// </summary>
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, bool? bTeachPosition, FiducialType objFiducialType, string strRefDesignator, Session session)
            : this(strFiducialDesignator, bPanelFid, bOmit, bLocalFid, dAngle, bPrintOnly, dPositionTolerance, bPreselectForInitialPositionRecognition, objFiducialType, bTeachPosition, strRefDesignator, session)
        {
            return;
        }

        #endregion

        /// <summary>
        /// Session counterpart of the UseMaxFieldOfView variant. Apart from the session passed to
        /// base, it builds and sends the data object the same way.
        /// </summary>
        public FiducialPlacement(string strFiducialDesignator, bool? bPanelFid, bool? bOmit, bool? bLocalFid, double? dAngle, bool? bPrintOnly, double? dPositionTolerance, bool? bPreselectForInitialPositionRecognition, FiducialType objFiducialType, string strRefDesignator, bool? bUseMaxFieldOfView, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement(strFiducialDesignator,bPanelFid,bOmit,bLocalFid,dAngle,bPrintOnly,dPositionTolerance,bPreselectForInitialPositionRecognition,objFiducialType==null?0:objFiducialType.OID,strRefDesignator,bUseMaxFieldOfView)");
            }
            #region Create Transaction
            using (var ts = new TransactionScope(SessionInstance))
            {
                #region Create Remote Object
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        var dataObject = new ModuleData();
                        if (strFiducialDesignator != null) dataObject.FiducialDesignator = strFiducialDesignator;
                        if (bPanelFid != null) dataObject.PanelFid = bPanelFid.Value;
                        if (bOmit != null) dataObject.Omit = bOmit.Value;
                        if (bLocalFid != null) dataObject.LocalFid = bLocalFid.Value;
                        if (dAngle != null) dataObject.Angle = dAngle.Value;
                        if (bPrintOnly != null) dataObject.PrintOnly = bPrintOnly.Value;
                        if (dPositionTolerance != null) dataObject.PositionTolerance = dPositionTolerance.Value;
                        if (bPreselectForInitialPositionRecognition != null) dataObject.PreselectForInitialPositionRecognition = bPreselectForInitialPositionRecognition.Value;
                        if (objFiducialType != null) dataObject.FiducialType = objFiducialType.OID;
                        if (strRefDesignator != null) dataObject.RefDesignator = strRefDesignator;
                        if (bUseMaxFieldOfView != null) dataObject.UseMaxFieldOfView = bUseMaxFieldOfView.Value;
                        LoadData(GetChannel().CreateWithInitialData(dataObject));
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement(string strFiducialDesignator,bool? bPanelFid,bool? bOmit,bool? bLocalFid,double? dAngle,bool? bPrintOnly,double? dPositionTolerance,bool? bPreselectForInitialPositionRecognition,ProxyBiz.FiducialType objFiducialType,string strRefDesignator,bool? bUseMaxFieldOfView, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion

                ts.Commit();
            }
            #endregion
        }

        #region Other code
        /// <summary>
        /// Degree view over Angle with no field of its own. Both directions go through Angle, so a
        /// set calls the service, records the old radian value for rollback, and is skipped when
        /// the converted radian value equals the current one. For example, AngleDegrees = 90 stores
        /// 90 * Globals.DEGTORAD in Angle.
        /// </summary>
        [Documentation("Assign the angle of rotation (degrees)")]
        [DefaultValue((double)(0))]
        public double AngleDegrees
        {
            get
            {
                return Globals.RADTODEG * Angle;
            }
            set
            {
                Angle = value * Globals.DEGTORAD;
            }
        }
        #endregion

        /// <summary>
        /// Returns the panel this fiducial belongs to, or null. It first walks up the Parent chain
        /// to the nearest Panel. Failing that, it asks the owning BoardSide for the panel linked to
        /// RefDesignator and writes that panel's matrix row and column. Reading this property can
        /// therefore modify the returned panel.
        /// </summary>
        public Panel PanelOwner
        {
            get
            {
                Panel panelOwner = null;

                //Normal case: this fiducial belongs to the panel it is contained in
                for (var parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is Panel)
                    {
                        panelOwner = parent as Panel;
                        break;
                    }
                }

                //Special case: If panel was not found as parent then it is loaded via 
                //RefDesignator from board.  In this case we need to determine the row and column indexes based on the refDesig.
                if(panelOwner == null)
                {
                    // Needs a BoardSide ancestor; without one, the fallback is skipped and null is
                    // returned.
                    BoardSide side = this.BoardSideOwner;
                    if(side != null)
                    {
                        // RefDesignator is passed as is, including null. Whatever the board side
                        // returns for it decides whether the index update below runs.
                        panelOwner = side.GetPanelFromFiducialPlacement(RefDesignator);
                        if(panelOwner != null)
                        {
                            // This is an explicit cast, so a parent that is not a PanelMatrix
                            // throws InvalidCastException here. A null parent passes the cast and
                            // is skipped by the check below.
                            PanelMatrix matrix = (PanelMatrix)panelOwner.Parent;
                            if(matrix != null)
                            {
                                // The pair's Key is written as the row and its Value as the
                                // column. For example, if PanelInkSpotReferences maps (2, 3) to
                                // this RefDesignator, the panel gets MatrixRow = 2 and
                                // MatrixColumn = 3. This runs on every read of PanelOwner that
                                // takes the fallback path.
                                System.Collections.Generic.KeyValuePair<int, int> indexPair = matrix.PanelInkSpotReferences.KeyFromValue(RefDesignator);
                                panelOwner.MatrixRow = indexPair.Key;
                                panelOwner.MatrixColumn = indexPair.Value;
                            }
                        }
                    }
                }
                
                // Null when neither the parent walk nor the RefDesignator lookup found a panel.
                return panelOwner;
            }
        }

        /// <summary>
        /// Returns the nearest BoardSide among the ancestors, or null when the chain ends first.
        /// The walk starts at Parent, not at this object. PanelOwner relies on it for its fallback.
        /// </summary>
        public BoardSide BoardSideOwner
        {
            get
            {
                BoardSide boardSideOwner = null;

                for (var parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is BoardSide)
                    {
                        boardSideOwner = parent as BoardSide;
                        break;
                    }
                }
                return boardSideOwner;
            }
        }
        #region Other code
        /// <summary>
        /// Obsolete flag kept in _fieldUseMaxFieldOfView. It is the only stored property that the
        /// main switches leave to the custom hooks. Loading goes through OnLoadData, notifications
        /// through OnCustomProcessUpdateNotification, and undo through OnCustomUndo.
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Specify UseMaxFieldOfView")]
        [Model(true)]
        [Obsolete("FiducialPlacement.UseMaxFieldOfView property was removed in OIB 3.2 (SIPLACE Pro 11.1.0.20)")]
        public bool UseMaxFieldOfView
        {
            get { return _fieldUseMaxFieldOfView; }
            set
            {
                // Equal values return before any transaction, so assigning the current value never
                // reaches the service or the rollback log.
                if (_fieldUseMaxFieldOfView.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            // The service is updated first. Only after that call succeeds does
                            // RollbackManager record the old value and the field change. If the
                            // call throws, neither the rollback entry nor the field is touched, so
                            // a retried attempt still records the original old value.
                            GetChannel().set_UseMaxFieldOfView(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldUseMaxFieldOfView, PropertyId.FiducialPlacement_UseMaxFieldOfView, this);
                            _fieldUseMaxFieldOfView = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:bool UseMaxFieldOfView: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        #endregion

        /// <summary>
        /// Runs after a RefDesignator change has been committed. If the grandparent is a
        /// FiducialList, the whole list is reloaded from the service and registered with the
        /// session so that a rollback reloads it again.
        /// </summary>
        private void OnBusinessRuleCheckSetRefDesignator()
        {
            // If the parent or the grandparent is missing, or the grandparent is of another type,
            // the method does nothing.
            if(Parent != null && Parent.Parent != null)
            {
                FiducialList fiducialList = Parent.Parent as FiducialList;
                if(fiducialList != null)
                {
                    fiducialList.Reload();
                    SessionInstance.RequiresReloadOnRollback(fiducialList);
                }
            }
        }
        /// <summary>
        /// Loading hook for the one stored field that LoadData does not copy. Data of any other
        /// type is ignored, and the field keeps its value.
        /// </summary>
        protected override void OnLoadData(Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
        {
            var dataObject = dataObjectBase as ModuleData;
            if (dataObject != null)
            {
                _fieldUseMaxFieldOfView = dataObject.UseMaxFieldOfView;
            }
        }
        /// <summary>
        /// Receives packets whose PropertyId the main switch in ProcessUpdateNotification does not
        /// list. Only UseMaxFieldOfView is handled: it is assigned directly, with no version passed
        /// to SetVersionAndUpdate. Any other id is dropped without effect.
        /// </summary>
        internal override void OnCustomProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet)
        {
            PropertyId enumPropertyId = (PropertyId)packet.PropertyId_Int;
            switch (enumPropertyId)
            {
                case PropertyId.FiducialPlacement_UseMaxFieldOfView:
                    // The packet value is unboxed with (bool), so a packet carrying another type
                    // throws InvalidCastException here.
                    _fieldUseMaxFieldOfView = (bool)packet.NewValue;
                    return;
            }
        }
        /// <summary>
        /// Undo hook for ids the main switch in IUndo.Undo does not list. For UseMaxFieldOfView it
        /// swaps: the stored value becomes the field, and the field's previous value is returned.
        /// Example: the field is true and the stored value is false, so the field becomes false and
        /// true is returned; applying the same entry again restores true. Other ids return the
        /// stored value unchanged.
        /// </summary>
        internal override Object OnCustomUndo(PropertyId propertyId, Object value)
        {
            switch (propertyId)
            {
                case PropertyId.FiducialPlacement_UseMaxFieldOfView:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldUseMaxFieldOfView, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpUseMaxFieldOfView = _fieldUseMaxFieldOfView;
                    _fieldUseMaxFieldOfView = (bool)value;
                    value = valueTmpUseMaxFieldOfView;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Runs after the whole graph has been deserialized. The session is bound first, and the
        /// registration below reads _session; if it is still null, registration is skipped.
        /// Resource objects go into the static non-server cache as LoadData puts them there, and
        /// parent links are restored last.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Creates a remote fiducial placement with no initial values through Create and loads the
        /// reply. Like the other sessionless overloads, it relies on the session the base
        /// constructor provides.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialPlacement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialPlacement()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement()");
            }
            #region Create Transaction
            #region Create Remote Object
            for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                            continue;
                    }

                    // Create takes no arguments, so every copied field comes from the service's
                    // reply. If the attempts run out, LoadData never runs and the fields keep
                    // their initializers.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialPlacement(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
            #endregion
            #endregion
        }

         /// <summary>
         /// Session overload of the parameterless constructor. It logs the same start message and
         /// makes the same Create and LoadData calls against the given session.
         /// </summary>
         public FiducialPlacement(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement()");
            }
            #region Create Transaction
            #region Create Remote Object
            for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                            continue;
                    }

                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialPlacement(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
            #endregion
            #endregion
        }

        // Internal constructor which used when creating a new object on the server
        internal FiducialPlacement(ModuleData data, IObject parent, Session session) : base(session)
        {
            // Wraps data the service already produced, without any remote create call. The parent
            // is linked before LoadData, and the proxy joins the parent's server-object sub-object
            // cache only after LoadData has set its OID.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Like the constructor above, but for an object reached through an association. The parent
        /// is linked with false as the second argument, and the association id is kept in _aid,
        /// which OnUpdatedAssociation later sends to the service.
        /// </summary>
        internal FiducialPlacement(ModuleData data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        // Internal constructor which used when creating a new object on the server
        internal FiducialPlacement(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // Builds the proxy from a create notification. The base receives the notification, any
            // update packets it carries are applied through ProcessUpdateNotification, and the
            // object is marked loaded without LoadData running. Fields not named in those packets
            // keep their initializers.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FiducialPlacement);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Set after the packets are applied. With IsLoaded true, a later LoadData on a
            // resource object returns without touching the fields.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Creates an association proxy with no data at all: only the object type, _aid and
        /// IsLoaded are set. Every stored property reads its initializer until a notification, or a
        /// reload of a non-resource object, changes it.
        /// </summary>
        internal FiducialPlacement(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FiducialPlacement);
            _aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point for data typed as the base contract class. Anything that is not this
        /// module's data type is ignored.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var dataObject = data as ModuleData;
            if (dataObject != null)
            {
                LoadData(dataObject);
            }
        }

        /// <summary>
        /// Copies a data object into this proxy under LockObject. Resource objects that are already
        /// loaded are skipped. Otherwise the OID is mapped and set, the stored fields are copied,
        /// the proxy is registered in the session cache, the base class loads its part, and the
        /// FiducialType reference is reset to the new OID.
        /// </summary>
        internal void LoadData(ModuleData data)
        {
            object lockObject = LockObject;
            try
            {
                // The lock is held for the whole load and released in finally, so loads sharing
                // LockObject run one after another. The early return below also releases it.
                System.Threading.Monitor.Enter(lockObject);
                // Resource objects keep their first loaded state: once IsLoaded is true, later
                // data for them, including Reload results, is ignored.
                if (IsLoaded && IsResourceObject)
                    return;
                Logger.DoLog("Loading FiducialPlacement with OID: {0}", data.OID);
                // Cleared while the copy is in progress and set again only at the end. If anything
                // below throws, the object stays marked as not loaded.
                IsLoaded = false;
                // change the new OIDs map
                if (data.OID < 0) {
                      if (SessionInstance.MapOids.ContainsKey(data.OID)) {
                            data.OID = SessionInstance.MapOids[data.OID];
                      }
                }
                // SetOid receives the mapped id, so the cache registrations below use the same id
                // the session maps to.
                SetOid(data.OID);
                _fieldFiducialDesignator = data.FiducialDesignator;
                _fieldPanelFid = data.PanelFid;
                _fieldOmit = data.Omit;
                _fieldLocalFid = data.LocalFid;
                _fieldAngle = data.Angle;
                _fieldPrintOnly = data.PrintOnly;
                _fieldPositionTolerance = data.PositionTolerance;
                _fieldPreselectForInitialPositionRecognition = data.PreselectForInitialPositionRecognition;
                _fieldTeachPosition = data.TeachPosition;
                _fieldRefDesignator = data.RefDesignator;
                // Registered under the final OID, both as a non-server reference and as a newly
                // created object, before the base class loads its data.
                SessionInstance.ObjectCache.AddNonServerReference(OID, this);
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);
                // The coupler receives the OID from the data, and the cached proxy is dropped. The
                // next read of FiducialType therefore resolves the new reference instead of
                // returning the old object.
                _fieldFiducialTypeId.SetOID(data.FiducialType, SessionInstance);
                _fieldFiducialType = null;
                
                // Resource objects also go into the static non-server cache, as OnDeserialization
                // does for them.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.FiducialPlacement);
                // OnLoadDataComplete runs before IsLoaded becomes true, so code it triggers still
                // sees the object as loading.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
            finally
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }

        /// <summary>
        /// Fetches current data for this object by OID, ParentId and ServerObjectId and passes it
        /// to LoadData. For a resource object that is already loaded, LoadData returns at once, so
        /// Reload leaves its fields unchanged. If the attempts run out, the fields also stay as
        /// they were.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement.Reload()");
            }

            #region Reload/LoadData
            for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                        continue;
                    }

                    ModuleData dataObjectTmp = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(dataObjectTmp);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialPlacement.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
            #endregion
        }

        /// <summary>
        /// Stored string property whose getter returns the field without a service call.
        /// RangeValue(50) is only attribute metadata; the setter sends a value of any length to the
        /// service.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("The reference designator (unique id) of the associated component for local Fiducial Placements. Note: This property is called 'Placement Position Reference' in the Desk's user interface.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string FiducialDesignator
        {
            get { return _fieldFiducialDesignator; }
            set
            {
                // string.Equals treats two nulls as equal and compares ordinally. A change of
                // letter case alone still goes to the service.
                if (string.Equals(_fieldFiducialDesignator, value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_FiducialDesignator(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldFiducialDesignator, PropertyId.FiducialPlacement_FiducialDesignator, this);
                            _fieldFiducialDesignator = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:string FiducialDesignator: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored flag that follows the same setter sequence as UseMaxFieldOfView: compare, call
        /// the service inside a transaction, record the old value with RollbackManager, then update
        /// the field. The getter never contacts the service; changes made on the service side
        /// arrive through ProcessUpdateNotification.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("If True, determines if a fiducial placement is assigned to a Panel fiducial.  Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool PanelFid
        {
            get { return _fieldPanelFid; }
            set
            {
                if (_fieldPanelFid.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PanelFid(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldPanelFid, PropertyId.FiducialPlacement_PanelFid, this);
                            _fieldPanelFid = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:bool PanelFid: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored flag. Among the boolean setters, only the channel method and the PropertyId given
        /// to RollbackManager differ. IUndo.Undo swaps it back under
        /// PropertyId.FiducialPlacement_Omit.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("True if the object will be skipped during placement process.  Default: False.  Note: Using an inkspot means the placement machine makes the decision to place/not place at runtime depending on whether it finds the inkspot or not.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Omit
        {
            get { return _fieldOmit; }
            set
            {
                if (_fieldOmit.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOmit, PropertyId.FiducialPlacement_Omit, this);
                            _fieldOmit = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:bool Omit: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored flag. Nothing in this class links it to PanelFid; each one is set, rolled back
        /// and undone independently.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("True indicates if a fiducial position is assigned to a local fiducial.  Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool LocalFid
        {
            get { return _fieldLocalFid; }
            set
            {
                if (_fieldLocalFid.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_LocalFid(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldLocalFid, PropertyId.FiducialPlacement_LocalFid, this);
                            _fieldLocalFid = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:bool LocalFid: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored angle in radians; AngleDegrees converts to and from it. The equality check uses
        /// double.Equals, so 0.0 and -0.0 count as equal, and assigning NaN over NaN is skipped as
        /// well.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Angle as expressed in radians for offset purposes. Default: 0.0")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double Angle
        {
            get { return _fieldAngle; }
            set
            {
                if (_fieldAngle.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldAngle, PropertyId.FiducialPlacement_Angle, this);
                            _fieldAngle = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double Angle: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored flag with the common setter sequence. If the attempts run out before a successful
        /// call, the field keeps its old value and no rollback entry is made, while ts.Commit still
        /// runs.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("True indicates that fiducial is for printing purposes only.  Default: False")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool PrintOnly
        {
            get { return _fieldPrintOnly; }
            set
            {
                if (_fieldPrintOnly.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PrintOnly(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldPrintOnly, PropertyId.FiducialPlacement_PrintOnly, this);
                            _fieldPrintOnly = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:bool PrintOnly: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored tolerance, 1.5 until loaded. The setter does not check RangeValue(0.1, 5), so a
        /// value such as 7 is sent to the service as is and kept locally once the call returns.
        /// </summary>
        [RangeValue(0.1, 5)]
        [DefaultValue(1.5)]
        [Documentation("Value will only be evaluated if FiducialPlacement is of type fiducial (not inkspot) and if the ToleranceMode is either Limited or AllowMultipleMeasurement.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double PositionTolerance
        {
            get { return _fieldPositionTolerance; }
            set
            {
                if (_fieldPositionTolerance.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PositionTolerance(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldPositionTolerance, PropertyId.FiducialPlacement_PositionTolerance, this);
                            _fieldPositionTolerance = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double PositionTolerance: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored flag. A change reported by the service is applied in ProcessUpdateNotification
        /// with the packet version through SetVersionAndUpdate, the route all the scalar stored
        /// fields except UseMaxFieldOfView take.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Explicitly limit the set of fiducials on a board, that are measured in the first step, in order to determine the board position in the placement area. This might be necessary in case there are fiducial positions existing on a board, that might be not measurable during the production phase. e.g. Fiducails that are covered by components or panels that are not present in the current PCB (work piece holders).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool PreselectForInitialPositionRecognition
        {
            get { return _fieldPreselectForInitialPositionRecognition; }
            set
            {
                if (_fieldPreselectForInitialPositionRecognition.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PreselectForInitialPositionRecognition(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldPreselectForInitialPositionRecognition, PropertyId.FiducialPlacement_PreselectForInitialPositionRecognition, this);
                            _fieldPreselectForInitialPositionRecognition = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:bool PreselectForInitialPositionRecognition: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Computed property with no field: each get and each set is its own service call. The
        /// setter has no equality check and no RollbackManager entry, so IUndo cannot restore it,
        /// and assigning the same value still reaches the service. The Lookup attribute refers to
        /// PlacementPositionList by name.
        /// </summary>
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
        [Lookup("PlacementPositionList")]
        [Model(false)]
        public string PlacementPositionReference
        {
            get
            {
                string result = null;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_PlacementPositionReference(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:string PlacementPositionReference: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                // Null if the loop ends without a successful call, or if the service returned
                // null.
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PlacementPositionReference(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:string PlacementPositionReference: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Read-only list fetched from the service on every get. The returned array is a new copy
        /// built from the service's array, so changing it does not affect the array the channel
        /// returned.
        /// </summary>
        [Model(false)]
        public string[] PlacementPositionList
        {
            get
            {
                 String[] result = null;
                #region Get remote property from the server
                String[] isResult = null;
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        isResult = GetChannel().get_PlacementPositionList(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:string [] PlacementPositionList: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // A null reply, or no successful call, gives null rather than an empty array.
                if (isResult != null)
                {
                    if (result == null)
                    {
                        //copy [whole] array
                        System.Collections.Generic.List<String> ltem = new System.Collections.Generic.List<String>();
                        foreach (String item in isResult)
                        {
                            ltem.Add(item);
                        }
                        result = ltem.ToArray();
                    }
                }
                #endregion
                return result;
            }
        }

        /// <summary>
        /// Read-only value computed by the service. DefaultValue("Board") is metadata only; the
        /// getter returns null when no call succeeds.
        /// </summary>
        [DefaultValue("Board")]
        [Documentation("returns the owner of the Fiducial (Board, Panel, -----)")]
        [Model(false)]
        public string Assignment
        {
            get
            {
                string result = null;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_Assignment(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:string Assignment: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
        }

        /// <summary>
        /// Panel-relative offset held only on the service. The getter and the setter each make one
        /// call, and the setter records no rollback value. A failed read returns 0, which cannot be
        /// told apart from a real offset of 0.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Specify the fiducial offset Y with respect to the Panel Owner's coordinate.")]
        [Model(false)]
        public double PanelOffsetY
        {
            get
            {
                double result = 0;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_PanelOffsetY(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:double PanelOffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PanelOffsetY(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double PanelOffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// X counterpart of PanelOffsetY with the same behaviour: no local copy, no rollback entry,
        /// and 0 when no call succeeds.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Specify the fiducial offset X with respect to the Panel Owner's coordinate.")]
        [Model(false)]
        public double PanelOffsetX
        {
            get
            {
                double result = 0;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_PanelOffsetX(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:double PanelOffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PanelOffsetX(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double PanelOffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Read-only flag from the service. It is false both when the service says false and when
        /// no call succeeds.
        /// </summary>
        [Model(false)]
        public bool IsBoardOrPanelInkspot
        {
            get
            {
                bool result = false;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_IsBoardOrPanelInkspot(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:bool IsBoardOrPanelInkspot: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
        }

        /// <summary>
        /// Same pattern as IsBoardOrPanelInkspot. There is no setter and no caching, so repeated
        /// reads mean repeated service calls.
        /// </summary>
        [Model(false)]
        public bool IsInkspot
        {
            get
            {
                bool result = false;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_IsInkspot(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:bool IsInkspot: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
        }

        /// <summary>
        /// Offset written straight to the service. This proxy sends only this object's OID,
        /// ParentId and ServerObjectId and changes no local state; any effect on related fiducials
        /// comes from the service's reply to that call.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Specify the fiducial offset X and update all related fiducials if this is an Inkspot on a Panel Matrix")]
        [Model(false)]
        public double OffsetX
        {
            get
            {
                double result = 0;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_OffsetX(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:double OffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double OffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Y counterpart of OffsetX. Reads and writes go to the service each time, and nothing is
        /// stored or recorded for rollback here.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Specify the fiducial offset Y and update all related fiducials if this is an Inkspot on a Panel Matrix")]
        [Model(false)]
        public double OffsetY
        {
            get
            {
                double result = 0;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_OffsetY(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:double OffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double OffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Holds the referenced FiducialType's OID, and the code here resolves a proxy from it only
        /// when its IsLoaded is true. LoadData, the FiducialType setter and undo call SetOID on it.
        /// Update notifications pass it to SetVersionAndUpdateReference.
        /// </summary>
        private readonly Coupler _fieldFiducialTypeId = new Coupler();
        /// <summary>
        /// Reference property. The getter resolves the proxy lazily from the coupler and caches it
        /// in _fieldFiducialType. The setter sends either the new OID or a clear to the service,
        /// then records the previous proxy for rollback.
        /// </summary>
        [Model(true)]
        public FiducialType FiducialType
        {
            get
            {
                try
                {
                        // Resolved only on the first access after a load or change. When the
                        // coupler is not loaded, the getter returns null without calling
                        // GetOrCreateServerFromCoupler.
                        if (_fieldFiducialType == null)
                        {
                            if (_fieldFiducialTypeId.IsLoaded)
                            {
                                // The resolved proxy is cached, so later reads return the same
                                // instance until LoadData, a set, undo or a reference update
                                // notification replaces it.
                                _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                            }
                        }
                        return _fieldFiducialType;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialPlacement:ProxyBiz.FiducialType FiducialType: Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
            set
            {
                // Skips the call when the cached proxy equals the new value, or when clearing a
                // reference whose coupler is not loaded. Example: if the proxy has not been
                // resolved yet, _fieldFiducialType is null, so assigning the same type still goes
                // to the service.
                if ((_fieldFiducialType != null && _fieldFiducialType.Equals(value)) || (!_fieldFiducialTypeId.IsLoaded && value == null))
                    return;
                #region Validate sessions compatibility
                // Runs before any transaction or service call.
                ValidateObjectSessionInstances(value);
                #endregion
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                        continue;
                                }

                                if (value != null)
                                {
                                    GetChannel().set_FiducialTypeRef(OID, ParentId, ServerObjectId, value.OID);
                                    // Reading the property here resolves the old proxy from the
                                    // coupler, which still holds the previous OID, so
                                    // RollbackManager below receives the object being replaced.
                                    // Moving this read after SetOID would make it resolve the new
                                    // reference instead.
                                    _fieldFiducialType = FiducialType;
                                    _fieldFiducialTypeId.SetOID(value.OID, SessionInstance);
                                    #region Refresh on Rollback
                                    RollbackManager.Set(_fieldFiducialType, PropertyId.FiducialPlacement_FiducialTypeRef, this);
                                    #endregion

                                    // Once the rollback entry holds the old proxy, the field takes
                                    // the caller's object directly, and the getter returns it
                                    // without resolving from the coupler.
                                    _fieldFiducialType = value;
                                }
                                else
                                {
                                    // Clearing uses a separate channel method with null, and the
                                    // coupler gets OID 0, the same value undo uses for a cleared
                                    // reference.
                                    GetChannel().set_FiducialType(OID, ParentId, ServerObjectId, null);
                                    _fieldFiducialType = FiducialType;
                                    _fieldFiducialTypeId.SetOID(0, SessionInstance);
                                    #region Refresh on Rollback
                                    RollbackManager.Set(_fieldFiducialType, PropertyId.FiducialPlacement_FiducialTypeRef, this);
                                    #endregion

                                    _fieldFiducialType = null;
                                }

                                SessionInstance.IsServiceAlive = true;
                                break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:ProxyBiz.FiducialType FiducialType: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored flag. The constructors send it only through the TeachPosition overloads, and only
        /// when the argument is non-null.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Determines if the exact position of the fiducial  needs to be taught by the station software.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool TeachPosition
        {
            get { return _fieldTeachPosition; }
            set
            {
                if (_fieldTeachPosition.Equals(value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_TeachPosition(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldTeachPosition, PropertyId.FiducialPlacement_TeachPosition, this);
                            _fieldTeachPosition = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:bool TeachPosition: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Stored designator; a committed change triggers OnBusinessRuleCheckSetRefDesignator.
        /// PanelOwner reads it for its fallback, so changing it can change which panel that
        /// property finds.
        /// </summary>
        [Model(true)]
        public string RefDesignator
        {
            get { return _fieldRefDesignator; }
            set
            {
                if (string.Equals(_fieldRefDesignator, value))
                    return;
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_RefDesignator(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldRefDesignator, PropertyId.FiducialPlacement_RefDesignator, this);
                            _fieldRefDesignator = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:string RefDesignator: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion

                // Runs after the using block, so the FiducialList reload happens only once the
                // transaction has been committed. An unchanged value returns earlier, and a
                // rethrown exception skips this call.
                OnBusinessRuleCheckSetRefDesignator();
            }
        }

        /// <summary>
        /// Calculated offset held on the service. Each access is a call, the setter has no equality
        /// check or rollback entry, and 0 comes back when no call succeeds.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
        [Model(false)]
        public double CalculatedOffsetY
        {
            get
            {
                double result = 0;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_CalculatedOffsetY(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:double CalculatedOffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_CalculatedOffsetY(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double CalculatedOffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// X counterpart of CalculatedOffsetY with identical behaviour.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
        [Model(false)]
        public double CalculatedOffsetX
        {
            get
            {
                double result = 0;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_CalculatedOffsetX(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:double CalculatedOffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_CalculatedOffsetX(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double CalculatedOffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Enum property carried over the channel as an int. Reads cast the integer straight to
        /// FiducialPositionToleranceMode without a range check, so an integer with no named member
        /// comes back as that raw value. Undefined is returned when no call succeeds.
        /// </summary>
        [DefaultValue(FiducialPositionToleranceMode.UseFieldOfView)]
        [Documentation("Determines how the station will measure a fiducial: Default 'FieldOfView': the station will perform one measurement and use the field of view of the PCB camera to detect the fiducial. In case there are other interfering structures near to the fiducial on the PCB it is possible to reduce the tolerance by setting the ToleranceMode to 'Limited'. In case position of fiducial is very inaccurate, the mode can be switched to 'Allow multiple measurement'. This will trigger a station running station software version 707 or higher to perform several measurements with the PCB camera to cover a larger area.")]
        [Model(false)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FiducialPositionToleranceMode ToleranceMode
        {
            get
            {
                FiducialPositionToleranceMode result = FiducialPositionToleranceMode.Undefined;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = (FiducialPositionToleranceMode)GetChannel().get_ToleranceMode_Int(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:ProxyBizTypes.FiducialPositionToleranceMode ToleranceMode: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            // The enum's underlying integer is sent; nothing is stored locally or
                            // recorded for rollback.
                            GetChannel().set_ToleranceMode_Int(OID, ParentId, ServerObjectId, (int)value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:ProxyBizTypes.FiducialPositionToleranceMode ToleranceMode: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// String form of the extended position tolerance, held only on the service. The getter
        /// returns null when no call succeeds, and the setter sends any string, including null.
        /// </summary>
        [Model(false)]
        public string PositionToleranceExt
        {
            get
            {
                string result = null;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_PositionToleranceExt(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:string PositionToleranceExt: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PositionToleranceExt(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:string PositionToleranceExt: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Double form of the extended tolerance, also held only on the service; it reads 0 when no
        /// call succeeds. The class keeps no link between it and PositionTolerance or
        /// PositionToleranceExt.
        /// </summary>
        [Model(false)]
        public double PositionToleranceExtdouble
        {
            get
            {
                double result = 0;
                #region Get remote property from the server
                for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                continue;
                        }
                        result = GetChannel().get_PositionToleranceExtDouble(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialPlacement:double PositionToleranceExtdouble: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                #endregion
                return result;
            }
            set
            {
                #region Set remote property on the server
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                                    continue;
                            }
                            GetChannel().set_PositionToleranceExtDouble(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialPlacement:double PositionToleranceExtdouble: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
                #endregion
            }
        }

        /// <summary>
        /// Tells the service that the association recorded in _aid changed. It uses the same retry
        /// loop but no TransactionScope. In this class, _aid is assigned only by the two
        /// constructors that take an AssociationId.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement.OnUpdatedAssociation()");
            }

            #region 1..1 with a side effect
            for (var attemptNo = 0; attemptNo < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptNo);
                        continue;
                    }
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptNo, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialPlacement.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
            #endregion
        }

        /// <summary>
        /// Looks up the channel on every call by contract name and session rather than holding it,
        /// so each attempt in the retry loops fetches it again through SessionManager.
        /// </summary>
        private ModuleContract GetChannel()
        {
            return SessionManager.GetChannel<ModuleContract>("IFiducialPlacement", SessionInstance);
        }

        /// <summary>
        /// IProxy access to the same per-session channel that the property accessors use.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Create notifications are handled entirely by the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Deletion of a sub-object is passed to the custom hook, and its result is returned
        /// unchanged.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet in order. Stored fields go through SetVersionAndUpdate with the
        /// packet's version, the FiducialType reference goes through SetVersionAndUpdateReference
        /// with the new OID, and any other id goes to OnCustomProcessUpdateNotification. None of
        /// these paths writes a RollbackManager entry.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                // The packet's integer id is cast to PropertyId; an id with no case here falls to
                // the default branch.
                PropertyId enumPropertyId = (PropertyId)packet.PropertyId_Int;
                switch (enumPropertyId)
                {
                    case PropertyId.FiducialPlacement_FiducialDesignator:
                        SetVersionAndUpdate<string>(PropertyId.FiducialPlacement_FiducialDesignator, version, ref _fieldFiducialDesignator, (string)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_PanelFid:
                        SetVersionAndUpdate<bool>(PropertyId.FiducialPlacement_PanelFid, version, ref _fieldPanelFid, (bool)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_Omit:
                        SetVersionAndUpdate<bool>(PropertyId.FiducialPlacement_Omit, version, ref _fieldOmit, (bool)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_LocalFid:
                        SetVersionAndUpdate<bool>(PropertyId.FiducialPlacement_LocalFid, version, ref _fieldLocalFid, (bool)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_Angle:
                        SetVersionAndUpdate<double>(PropertyId.FiducialPlacement_Angle, version, ref _fieldAngle, (double)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_PrintOnly:
                        SetVersionAndUpdate<bool>(PropertyId.FiducialPlacement_PrintOnly, version, ref _fieldPrintOnly, (bool)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_PositionTolerance:
                        SetVersionAndUpdate<double>(PropertyId.FiducialPlacement_PositionTolerance, version, ref _fieldPositionTolerance, (double)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_PreselectForInitialPositionRecognition:
                        SetVersionAndUpdate<bool>(PropertyId.FiducialPlacement_PreselectForInitialPositionRecognition, version, ref _fieldPreselectForInitialPositionRecognition, (bool)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_FiducialTypeRef:
                        // The packet carries the referenced object's OID as an int, not a proxy.
                        // The helper receives both the cached proxy by ref and the coupler.
                        SetVersionAndUpdateReference<FiducialType>(PropertyId.FiducialPlacement_FiducialTypeRef, version, ref _fieldFiducialType, _fieldFiducialTypeId, (int)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_TeachPosition:
                        SetVersionAndUpdate<bool>(PropertyId.FiducialPlacement_TeachPosition, version, ref _fieldTeachPosition, (bool)packet.NewValue);
                        break;
                    case PropertyId.FiducialPlacement_RefDesignator:
                        SetVersionAndUpdate<string>(PropertyId.FiducialPlacement_RefDesignator, version, ref _fieldRefDesignator, (string)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Logging wrapper; the real search is InternalFindObject. The finally block logs the
        /// outcome even when the search throws, and in that case it reports that nothing was found.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject proxyObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                proxyObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (proxyObject != null)
                {
                    Logger.DoLog("FiducialPlacement[{2}].FindObject({0}) found object type: {1}", nOid, proxyObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialPlacement[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return proxyObject;
        }

        /// <summary>
        /// Wrapper around InternalFindObjectDeep with the same logging. The deep search may resolve
        /// and cache the FiducialType proxy as a side effect.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject proxyObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                proxyObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (proxyObject != null)
                {
                    Logger.DoLog("FiducialPlacement[{2}].FindObjectDeep({0}) found object type: {1}", nOid, proxyObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialPlacement[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return proxyObject;
        }

        /// <summary>
        /// The argument check comes before any logging or search. The finally block logs
        /// dictServerObjects.Count, which includes entries the caller added before this call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("FiducialPlacement[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Collects this object and whatever the custom hook adds. FiducialType is not added here;
        /// GetChildServerObjects gathers it when it is a server object.
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Wrapper around InternalFindServerObject, which matches the id against the FiducialType
        /// coupler before asking the custom hook.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject proxyObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                proxyObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (proxyObject != null)
                {
                    Logger.DoLog("FiducialPlacement[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, proxyObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialPlacement[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return proxyObject;
        }

        /// <summary>
        /// Wrapper around InternalIsReferencedInHierarchy that logs the result in finally. On an
        /// exception it logs false before rethrowing.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialPlacement[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("FiducialPlacement[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            return result;
        }

        /// <summary>
        /// Applies one undo entry by swapping: the field takes the stored value, and the field's
        /// previous value is written back into the entry, so applying the same entry again redoes
        /// the change. Example: PanelFid is true and the entry holds false; after Undo, PanelFid is
        /// false and the entry holds true. Only local fields change, and nothing is sent to the
        /// service.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only operation[0] is read; any further properties in the operation are ignored here.
            UndoProperty undoProperty = operation[ 0 ];
            PropertyId id = undoProperty.Id;
            Object value = undoProperty.Value;
            switch (id)
            {
                case PropertyId.FiducialPlacement_FiducialDesignator:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldFiducialDesignator, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpFiducialDesignator = _fieldFiducialDesignator;
                    _fieldFiducialDesignator = (string)value;
                    value = valueTmpFiducialDesignator;
                    break;
                case PropertyId.FiducialPlacement_PanelFid:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldPanelFid, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpPanelFid = _fieldPanelFid;
                    // Unboxing with (bool) throws NullReferenceException for a null entry and
                    // InvalidCastException for a boxed value of another type.
                    _fieldPanelFid = (bool)value;
                    value = valueTmpPanelFid;
                    break;
                case PropertyId.FiducialPlacement_Omit:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldOmit, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpOmit = _fieldOmit;
                    _fieldOmit = (bool)value;
                    value = valueTmpOmit;
                    break;
                case PropertyId.FiducialPlacement_LocalFid:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldLocalFid, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpLocalFid = _fieldLocalFid;
                    _fieldLocalFid = (bool)value;
                    value = valueTmpLocalFid;
                    break;
                case PropertyId.FiducialPlacement_Angle:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldAngle, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpAngle = _fieldAngle;
                    _fieldAngle = (double)value;
                    value = valueTmpAngle;
                    break;
                case PropertyId.FiducialPlacement_PrintOnly:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldPrintOnly, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpPrintOnly = _fieldPrintOnly;
                    _fieldPrintOnly = (bool)value;
                    value = valueTmpPrintOnly;
                    break;
                case PropertyId.FiducialPlacement_PositionTolerance:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldPositionTolerance, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpPositionTolerance = _fieldPositionTolerance;
                    _fieldPositionTolerance = (double)value;
                    value = valueTmpPositionTolerance;
                    break;
                case PropertyId.FiducialPlacement_PreselectForInitialPositionRecognition:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldPreselectForInitialPositionRecognition, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpPreselectForInitialPositionRecognition = _fieldPreselectForInitialPositionRecognition;
                    _fieldPreselectForInitialPositionRecognition = (bool)value;
                    value = valueTmpPreselectForInitialPositionRecognition;
                    break;
                // The reference case also keeps the coupler in step: a restored proxy supplies its
                // OID, and a restored null sets OID 0, so later lazy resolution matches the
                // restored field. The value put back into the entry is the proxy that was current
                // before the undo.
                case PropertyId.FiducialPlacement_FiducialTypeRef:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldFiducialType, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpFiducialType = _fieldFiducialType;
                    _fieldFiducialType = (FiducialType)value;
                    if (_fieldFiducialType != null) { _fieldFiducialTypeId.SetOID(_fieldFiducialType.OID, SessionInstance); }
                    else { _fieldFiducialTypeId.SetOID(0, SessionInstance); };
                    value = valueTmpFiducialType;
                    break;
                case PropertyId.FiducialPlacement_TeachPosition:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldTeachPosition, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpTeachPosition = _fieldTeachPosition;
                    _fieldTeachPosition = (bool)value;
                    value = valueTmpTeachPosition;
                    break;
                case PropertyId.FiducialPlacement_RefDesignator:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", id, "] Value ] [", _fieldRefDesignator, "] Orig Value = [", value, "]."), "Undo");
                    Object valueTmpRefDesignator = _fieldRefDesignator;
                    _fieldRefDesignator = (string)value;
                    value = valueTmpRefDesignator;
                    break;
                default:
                    // Of the ids this class records with RollbackManager, only UseMaxFieldOfView
                    // reaches this branch.
                    value = OnCustomUndo(id, value);
                    break;
            }
            // The swapped-out value goes back into the entry, which is what lets a second
            // application reverse the first.
            undoProperty.Value = value;
        }

        /// <summary>
        /// Shallow lookup: it matches this object's own OID and otherwise asks the custom hook. The
        /// FiducialType reference is not searched.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject proxyObject = null;

                #region Selflookup in collections of sequences
                proxyObject = OnInternalFindObject(nOid);

                #endregion
                return proxyObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Deep lookup order: this object's OID, then the FiducialType subtree, then the
        /// FiducialType itself, then the custom hook. The first hit wins.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject proxyObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                // The reference is resolved here if needed, so a deep search can create and cache
                // the FiducialType proxy even when nothing else has read it.
                if (_fieldFiducialType == null && _fieldFiducialTypeId.IsLoaded)
                {
                    _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                }
                if (_fieldFiducialType != null)
                {
                    proxyObject = _fieldFiducialType.InternalFindObjectDeep(nOid);
                    if (proxyObject != null)
                    {
                        return proxyObject;
                    }
                    if (_fieldFiducialType.OID == nOid)
                    {
                        return _fieldFiducialType;
                    }
                }

                #region Self lookup
                proxyObject = OnInternalFindObjectDeep(nOid);

                #endregion
                return proxyObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Compares nServerObjectId with the coupler's OID before resolving anything, so no proxy
        /// is created for a non-matching id. On a match, the proxy is resolved if necessary and
        /// returned.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject proxyObject = null;
                if (_fieldFiducialTypeId.IsLoaded && _fieldFiducialTypeId.OID == nServerObjectId)
                {
                    if (_fieldFiducialType == null)
                    {
                        _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldFiducialType.ObjectType);
                    return _fieldFiducialType;
                }

                #region Self lookup
                proxyObject = OnInternalFindServerObject(nServerObjectId);
                #endregion
                return proxyObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds the FiducialType reference, when it is a server object, to dictServerObjects one
        /// level below the current nHierarchyLevel and recurses into it. The custom hook then adds
        /// more.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Incremented before use. A call with level 0 records the FiducialType at level 1
                // and passes 1 on, so its own children land at level 2.
                nHierarchyLevel++;
                
                // With bOnlyIncludeLoaded false, the reference is resolved first. With true, an
                // unresolved reference is left out and no proxy is created.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldFiducialType == null && _fieldFiducialTypeId.IsLoaded)
                    {
                        _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                    }
                }
                if (_fieldFiducialType != null && _fieldFiducialType.IsServerObject)
                {
                    // An object already in the dictionary keeps its first recorded level, but the
                    // recursion still runs for it.
                    if (!dictServerObjects.ContainsKey(_fieldFiducialType))
                    {
                        dictServerObjects.Add(_fieldFiducialType, nHierarchyLevel);
                    }
                    _fieldFiducialType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds this object before calling the hook, so the list contains it even if the hook adds
        /// nothing.
        /// </summary>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks this OID, then the FiducialType subtree, then the FiducialType itself, then the
        /// custom hook. Unlike the deep find, it does not resolve the reference, so a FiducialType
        /// that has not been resolved yet is not considered.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldFiducialType != null)
                {
                    if (_fieldFiducialType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldFiducialType.OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialPlacement.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
    }
}
