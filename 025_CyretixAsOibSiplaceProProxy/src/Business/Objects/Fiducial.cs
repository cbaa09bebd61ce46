/*
 * Client-side proxy for one fiducial record that a remote service stores. It keeps local copies of
 * the fiducial's type reference, X/Y offset, angle, omit flag, position tolerance and tolerance
 * mode, and sends property changes to the service through the channel from GetChannel. Every
 * remote call sits in the same retry loop: when the session marks the service as not alive, the
 * loop first hands control to ReliableChannelHelper, and it passes communication and socket errors
 * back to that helper with the retry counter by reference. Property setters call the service
 * first, then record the old value with RollbackManager and only then update the field, all inside
 * a TransactionScope that is committed at the end. State comes in from server replies through
 * LoadData and from change notifications through ProcessUpdateNotification, and IUndo.Undo reverts
 * it locally; the type reference is held as an OID in a Coupler and is only turned into a
 * FiducialType object when needed.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ServiceModel;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    
    using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using Service = Cyretix.As.Oib.SiplacePro.Contracts.Service;
    using DataContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using DataContractsArchitecture = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;

    
    /// <summary>
    /// Fiducials are used during the bare board registration, board correction and for component placement and inspection processes.
    /// </summary>
    [Serializable]
    public sealed class Fiducial : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Cached FiducialType object for the type reference. A null value means either that there
        /// is no type or that it has not been resolved yet. The Type getter, the deep search and
        /// the child collection resolve it from _fieldTypeId on demand, and LoadData resets it to
        /// null whenever the coupler is rewritten, so it never keeps pointing at a type loaded
        /// earlier.
        /// </summary>
        private FiducialType _fieldType;
        /// <summary>
        /// Holds the OID of the referenced type; its IsLoaded flag decides whether there is a type
        /// to resolve at all. The instance is readonly and reused, and SetOID rewrites its content;
        /// the setter and Undo write 0 into it when the reference is cleared.
        /// </summary>
        private readonly Coupler _fieldTypeId = new Coupler();
        /// <summary>
        /// The starting values of the offset, angle and omit fields match the DefaultValue
        /// attributes on their properties. They hold only until LoadData or an update notification
        /// replaces them with server values.
        /// </summary>
        private double _fieldOffsetX = 0d;
        private double _fieldOffsetY = 0d;
        private double _fieldAngle = 0d;
        private bool _fieldOmit = false;
        /// <summary>
        /// Default 1.5 lies inside the [RangeValue(0.1,5.0)] declared on PositionTolerance. The
        /// proxy itself does not check that range before sending a value.
        /// </summary>
        private double _fieldPositionTolerance = 1.5;
        /// <summary>
        /// The starting mode matches the DefaultValue on ToleranceMode. The mode crosses the wire
        /// as an int and is cast back in LoadData.
        /// </summary>
        private FiducialPositionToleranceMode _fieldToleranceMode = FiducialPositionToleranceMode.UseFieldOfView;

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use <see cref="Session"/> if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="objType">Use TypeRef object property to maintain a connection to a live 'type' object.</param>
        /// <param name="dOffsetX">Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
        /// <param name="dOffsetY">Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.on DEK, OffsetX and OffsetY -- [0, 510]</param>
        /// <param name="dAngle">Angle as expressed in radians for offset purposes.</param>
        /// <param name="bOmit">True if the object will be skipped during placement process.  Default: False</param>
        /// <param name="dPositionTolerance">Value will only be evaluated if FiducialPlacement is of type fiducial (not inkspot) and if the ToleranceMode is either Limited or AllowMultipleMeasurement.</param>
        /// <param name="objToleranceMode">Determines how the station will measure a fiducial: Default 'FieldOfView': the station will perform one measurement and use the field of view of the PCB camera to detect the fiducial. In case there are other interfering structures near to the fiducial on the PCB it is possible to reduce the tolerance by setting the ToleranceMode to 'Limited'. In case position of fiducial is very inaccurate, the mode can be switched to 'Allow multiple measurement'. This will trigger a station running station software version 707 or higher to perform several measurements with the PCB camera to cover a larger area.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Fiducial(ProxyArch.Session session) if you are connecting to more than one adapter.",false)]
        public Fiducial(
            FiducialType objType,
            double? dOffsetX,
            double? dOffsetY,
            double? dAngle,
            bool? bOmit,
            double? dPositionTolerance,
            FiducialPositionToleranceMode? objToleranceMode)
        {
            // Logged only when debug logging is on. The message is fixed text and carries none of
            // the argument values.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial(objType==null?0:objType.OID,dOffsetX,dOffsetY,dAngle,bOmit,dPositionTolerance,(DataContractBizTypes.FiducialPositionToleranceMode)(int)objToleranceMode)");
            }

            // Wrap the object creation and keep track of the OID.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // The header has no increment, so only the helpers that take nRetryAttempt by
                // reference move the counter toward MaxNumberOfRetryAttempts. The loop ends
                // through the break after a successful create, through a rethrown exception, or
                // when the counter reaches the limit.
                for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // If the session believes the service is down and is not initializing,
                        // this pass only runs the health check. The create call is then tried on a
                        // later pass of the loop.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            // Only the arguments that are not null are copied into the data
                            // contract, so a null leaves that field at whatever the contract's own
                            // constructor gives it. For example, passing 0.5 for dOffsetX and null
                            // for dAngle sends OffsetX 0.5 with Angle left at the contract
                            // default.
                            Data.Business.Objects.Fiducial objData = new Data.Business.Objects.Fiducial();
                            if (null != objType)
                            {
                                // The type is sent only as its OID; the proxy object itself is not
                                // sent.
                                objData.Type = objType.OID;
                            }
                            if (null != dOffsetX)
                            {
                                objData.OffsetX = dOffsetX.Value;
                            }
                            if (null != dOffsetY)
                            {
                                objData.OffsetY = dOffsetY.Value;
                            }
                            if (null != dAngle)
                            {
                                objData.Angle = dAngle.Value;
                            }
                            if (null != bOmit)
                            {
                                objData.Omit = bOmit.Value;
                            }
                            if (null != dPositionTolerance)
                            {
                                objData.PositionTolerance = dPositionTolerance.Value;
                            }
                            if (null != objToleranceMode)
                            {
                                // The enum is sent as its integer value in ToleranceMode_Int,
                                // which LoadData later casts back to
                                // FiducialPositionToleranceMode.
                                objData.ToleranceMode_Int = (Int32)objToleranceMode.Value;
                            }
                            // The server's reply, not the arguments, fills this proxy through
                            // LoadData. The OID and every field therefore reflect what the server
                            // actually created.
                            LoadData(GetChannel().CreateWithInitialData(objData));
                            // Marking the service alive lets later calls on this session skip the
                            // health check.
                            SessionInstance.IsServiceAlive = true;
                            // Leaving the loop here leads straight to the Commit below.
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // The helper receives the counter by reference and decides whether another
                        // pass follows. Socket errors get the same treatment in the next catch.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is logged and rethrown at once with no retry. The
                        // using block then disposes the scope without Commit having run.
                        Logger.DoLog("Fiducial(ProxyBiz.FiducialType objType,double? dOffsetX,double? dOffsetY,double? dAngle,bool? bOmit,double? dPositionTolerance,ProxyBizTypes.FiducialPositionToleranceMode? objToleranceMode): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                
                // Commit is reached after the break or once the counter hits the limit.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// <see cref="Session"/>
        /// </summary>
        /// <param name="objType">Use TypeRef object property to maintain a connection to a live 'type' object.</param>
        /// <param name="dOffsetX">Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
        /// <param name="dOffsetY">Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.on DEK, OffsetX and OffsetY -- [0, 510]</param>
        /// <param name="dAngle">Angle as expressed in radians for offset purposes.</param>
        /// <param name="bOmit">True if the object will be skipped during placement process.  Default: False</param>
        /// <param name="dPositionTolerance">Value will only be evaluated if FiducialPlacement is of type fiducial (not inkspot) and if the ToleranceMode is either Limited or AllowMultipleMeasurement.</param>
        /// <param name="objToleranceMode">Determines how the station will measure a fiducial: Default 'FieldOfView': the station will perform one measurement and use the field of view of the PCB camera to detect the fiducial. In case there are other interfering structures near to the fiducial on the PCB it is possible to reduce the tolerance by setting the ToleranceMode to 'Limited'. In case position of fiducial is very inaccurate, the mode can be switched to 'Allow multiple measurement'. This will trigger a station running station software version 707 or higher to perform several measurements with the PCB camera to cover a larger area.</param>
        /// <param name="session">Handles all the interaction with the remote service.</param>
        public Fiducial(
            FiducialType objType,
            double? dOffsetX,
            double? dOffsetY,
            double? dAngle,
            bool? bOmit,
            double? dPositionTolerance,
            FiducialPositionToleranceMode? objToleranceMode,
            Session session)
        : base(session)
        {
            // Same sequence as the obsolete constructor above. Here the caller's session goes to
            // the base constructor, so a process talking to several adapters can choose which one
            // creates the fiducial.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial(objType==null?0:objType.OID,dOffsetX,dOffsetY,dAngle,bOmit,dPositionTolerance,(DataContractBizTypes.FiducialPositionToleranceMode)(int)objToleranceMode)");
            }

            // Wrap the object creation and keep track of the OID.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            // Only non-null arguments are copied, exactly as in the first
                            // constructor.
                            Data.Business.Objects.Fiducial objData = new Data.Business.Objects.Fiducial();
                            if (null != objType)
                            {
                                objData.Type = objType.OID;
                            }
                            if (null != dOffsetX)
                            {
                                objData.OffsetX = dOffsetX.Value;
                            }
                            if (null != dOffsetY)
                            {
                                objData.OffsetY = dOffsetY.Value;
                            }
                            if (null != dAngle)
                            {
                                objData.Angle = dAngle.Value;
                            }
                            if (null != bOmit)
                            {
                                objData.Omit = bOmit.Value;
                            }
                            if (null != dPositionTolerance)
                            {
                                objData.PositionTolerance = dPositionTolerance.Value;
                            }
                            if (null != objToleranceMode)
                            {
                                objData.ToleranceMode_Int = (Int32)objToleranceMode.Value;
                            }
                            // LoadData overwrites the OID and fields with the server reply before
                            // the session is marked alive.
                            LoadData(GetChannel().CreateWithInitialData(objData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication and socket errors are retried through the helper; anything
                        // else is logged and rethrown, leaving the scope uncommitted.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Fiducial(ProxyBiz.FiducialType objType,double? dOffsetX,double? dOffsetY,double? dAngle,bool? bOmit,double? dPositionTolerance,ProxyBizTypes.FiducialPositionToleranceMode? objToleranceMode, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                
                // Reached after a successful create or when the retry limit ends the loop.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use <see cref="Session"/> if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="objType">Use TypeRef object property to maintain a connection to a live 'type' object.</param>
        /// <param name="dOffsetX">Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
        /// <param name="dOffsetY">Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.on DEK, OffsetX and OffsetY -- [0, 510]</param>
        /// <param name="dAngle">Angle as expressed in radians for offset purposes.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Fiducial(ProxyArch.Session session) if you are connecting to more than one adapter.",false)]
        public Fiducial(
            FiducialType objType,
            double? dOffsetX,
            double? dOffsetY,
            double? dAngle)
        {
            // Short form that sends only the type, offsets and angle. Omit, PositionTolerance and
            // ToleranceMode are not placed in the data contract, so they take whatever values the
            // server reply carries.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial(objType==null?0:objType.OID,dOffsetX,dOffsetY,dAngle)");
            }

            // Wrap the object creation and keep track of the OID.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Unlike the seven-argument constructors, this test ignores
                        // IsInitializing, so the health check runs even while the session is still
                        // initializing.
                        if (SessionInstance.IsServiceAlive == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            // Each non-null argument is copied into the contract; the type again
                            // travels only as its OID.
                            Data.Business.Objects.Fiducial objData = new Data.Business.Objects.Fiducial();
                            if (null != objType)
                            {
                                objData.Type = objType.OID;
                            }
                            if (null != dOffsetX)
                            {
                                objData.OffsetX = dOffsetX.Value;
                            }
                            if (null != dOffsetY)
                            {
                                objData.OffsetY = dOffsetY.Value;
                            }
                            if (null != dAngle)
                            {
                                objData.Angle = dAngle.Value;
                            }
                            // Unlike the longer constructors, a successful create here does not
                            // set IsServiceAlive. The break alone ends the loop.
                            LoadData(GetChannel().CreateWithInitialData(objData));
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Failures other than communication or socket errors are logged and
                        // rethrown without Commit.
                        Logger.DoLog("Fiducial(ProxyBiz.FiducialType objType,double? dOffsetX,double? dOffsetY,double? dAngle): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                
                transactionScope.Commit();
            }
        }
        /// <summary>
        /// <see cref="Session"/>
        /// </summary>
        /// <param name="objType">Use TypeRef object property to maintain a connection to a live 'type' object.</param>
        /// <param name="dOffsetX">Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
        /// <param name="dOffsetY">Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.on DEK, OffsetX and OffsetY -- [0, 510]</param>
        /// <param name="dAngle">Angle as expressed in radians for offset purposes.</param>
        /// <param name="session">Handles all the interaction with the remote service.</param>
        public Fiducial(
            FiducialType objType,
            double? dOffsetX,
            double? dOffsetY,
            double? dAngle,
            Session session)
        : base(session)
        {
            // Same four-value create as the obsolete version above, bound to the session passed to
            // the base constructor.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial(objType==null?0:objType.OID,dOffsetX,dOffsetY,dAngle)");
            }

            // Wrap the object creation and keep track of the OID.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Only IsServiceAlive is tested here; IsInitializing is not consulted.
                        if (SessionInstance.IsServiceAlive == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            Data.Business.Objects.Fiducial objData = new Data.Business.Objects.Fiducial();
                            if (null != objType)
                            {
                                objData.Type = objType.OID;
                            }
                            if (null != dOffsetX)
                            {
                                objData.OffsetX = dOffsetX.Value;
                            }
                            if (null != dOffsetY)
                            {
                                objData.OffsetY = dOffsetY.Value;
                            }
                            if (null != dAngle)
                            {
                                objData.Angle = dAngle.Value;
                            }
                            // The server reply is loaded and the loop left; IsServiceAlive is not
                            // touched on this path.
                            LoadData(GetChannel().CreateWithInitialData(objData));
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Logged and rethrown; the scope is disposed uncommitted.
                        Logger.DoLog("Fiducial(ProxyBiz.FiducialType objType,double? dOffsetX,double? dOffsetY,double? dAngle, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                
                transactionScope.Commit();
            }
        }

        #region Properties


        /// <summary>
        /// Assign the angle of rotation (degrees)
        /// </summary>
        [Documentation("Assign the angle of rotation (degrees)")]
        [DefaultValue(0.0)]
        public double AngleDegrees
        {
            get
            {
                // Derived on every read from the stored radian Angle; no separate degree value is
                // kept. The result is Angle scaled by Globals.RADTODEG.
                return Globals.RADTODEG * Angle;
            }
            set
            {
                // Writing degrees goes through the Angle setter, so it makes the same server call,
                // rollback record and retry loop. For instance, setting 90 stores 90 *
                // Globals.DEGTORAD in Angle, which is π/2 when that constant is π/180.
                Angle = value * Globals.DEGTORAD;
            }
        }

        /// <summary>
        /// Runs only after SetOffset has reached the server. It writes both offset fields directly,
        /// so no per-field RollbackManager entries are recorded as the OffsetX and OffsetY setters
        /// would record them. Instead the session is told to reload this object if the transaction
        /// is rolled back.
        /// </summary>
        private void OnSetOffsetBusinessRuleCheck(double dX, double dY)
        {
            _fieldOffsetX = dX;
            _fieldOffsetY = dY;
            
            SessionInstance.RequiresReloadOnRollback(this);
        }
        #endregion Properties

        #region Interfaces

        //------------------------------------------------------------
        // OnDeserialization
        //------------------------------------------------------------
        /// <summary>
        /// Called when object deserialized. 
        /// </summary>
        /// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The deserialized object has no live session, so it takes the session the framework
            // marks as initializing for deserialization. Resource objects are then put back into
            // that session's static cache under their OID, and parent links are rebuilt last.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if ((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        #endregion Interfaces

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use <see cref="Session"/> if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Fiducial(ProxyArch.Session session) if you are connecting to more than one adapter.",false)]
        public Fiducial()
        {
            // Creates a blank fiducial on the server with no initial values. Unlike the
            // data-carrying constructors, it does not open a TransactionScope.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial()");
            }

            // Requesting pre-identified oid for use in transmission.
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // The health check replaces the create call on this pass when the service is
                    // marked down and the session is not initializing.
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                        // The server assigns the OID and defaults, and LoadData copies them in.
                        // Return leaves the constructor at once; if the retry limit ends the loop
                        // instead, the constructor completes with nothing loaded.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Socket errors in the next catch are handled the same way; other exceptions
                    // are logged and rethrown.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Fiducial(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

        }

        /// <summary>
        /// <see cref="Session"/>
        /// </summary>
        public Fiducial(Session session)
        : base(session)
        {
            // Same blank create as above, on the session given to the base constructor.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial()");
            }

            // Requesting pre-identified oid for use in transmission.
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                        // Loads the server's blank fiducial and marks the service alive before
                        // returning.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Communication and socket errors go back to the helper with the counter;
                    // anything else is logged and rethrown.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Fiducial(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Wraps data that already came from the server, so no remote call is made. The parent is
        /// set before LoadData runs, and the object is registered in its parent's sub-object cache
        /// last.
        /// </summary>
        internal Fiducial(Data.Business.Objects.Fiducial data, IObject parent, Session session)
        : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the constructor above, but SetParent gets false and the association id is kept
        /// in _aid. OnUpdatedAssociation later sends that _aid to the server.
        /// </summary>
        internal Fiducial(Data.Business.Objects.Fiducial data, IObject parent, AssociationId aid, Session session)
        : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a create notification rather than a server reply. If an update notification
        /// comes bundled with it, its packets are applied through ProcessUpdateNotification.
        /// IsLoaded is set afterwards, so fields that no packet touched keep their field defaults.
        /// </summary>
        internal Fiducial(IObject parent, DataContractsArchitecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
        : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // The object type is set explicitly because LoadData, which would normally set it, is
            // not called on this path.
            UpdateObjectType(ObjectType.Fiducial);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a local shell with only parent, type and association id. It is marked loaded
        /// without any server data, so every field keeps its default until a notification or Reload
        /// changes it.
        /// </summary>
        internal Fiducial(IObject parent, AssociationId aid, Session session)
        : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.Fiducial);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point used with the untyped base data. Data of any other type is ignored and no
        /// exception is raised.
        /// </summary>
        internal override void LoadDataFromBase(DataContractsArchitecture.BaseClasses.ObjectBase data)
        {
            var data2 = data as Data.Business.Objects.Fiducial;
            if (data2 != null)
            {
                LoadData(data2);
            }
        }

        /// <summary>
        /// Copies a server data contract into the proxy under LockObject, so it cannot run at the
        /// same time as another load on the same object.
        /// </summary>
        internal void LoadData(Data.Business.Objects.Fiducial data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten. This also means
                // Reload and the constructors cannot refresh such an object.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading Fiducial with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being rewritten and goes back to true
                // only at the end.
                IsLoaded = false;
            
                // A negative OID that the session has a mapping for is replaced by the mapped OID.
                // The data contract is changed in place, and positive or unmapped OIDs pass
                // through unchanged.
                if(data.OID < 0)
                {
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before the object is added to the caches below, so the cache key
                // matches the final OID.
                SetOid(data.OID);                
                // Copies every primitive field, casting the tolerance mode back from its int, then
                // registers this object as newly created under its OID.
                _fieldOffsetX = data.OffsetX;_fieldOffsetY = data.OffsetY;_fieldAngle = data.Angle;_fieldOmit = data.Omit;_fieldPositionTolerance = data.PositionTolerance;_fieldToleranceMode = (FiducialPositionToleranceMode)data.ToleranceMode_Int;SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
            
                // The base class loads its own share of the contract after the fiducial-specific
                // fields.
                base.LoadData(data);
                // Only the type's OID is stored here. Clearing _fieldType on the next line forces
                // the next access to resolve the type again from this coupler.
                _fieldTypeId.SetOID(data.Type, SessionInstance);
                _fieldType = null;
                
                // Resource objects also go into the static non-server cache, which is the same
                // cache OnDeserialization fills again.
                if(IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
            // The object type and the completion hook run before IsLoaded turns true, so the hook
            // still sees the object as not loaded.
            UpdateObjectType(ObjectType.Fiducial);OnLoadDataComplete(data);
                
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Attempt to ensure that this object is in sync with server.
        /// </summary>
        public override void Reload()
        {
            // Fetches a fresh copy from the server and loads it. Because of the guard in LoadData,
            // a resource object that is already loaded stays unchanged.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial.Reload()");
            }
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                        // The server locates the record by OID together with its parent and server
                        // object ids.
                        Data.Business.Objects.Fiducial data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Communication and socket errors are retried through the helper; other
                    // exceptions are logged and rethrown.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Fiducial.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #region Properties                
        /// <summary>
        /// Use TypeRef object property to maintain a connection to a live 'type' object.
        /// </summary>
        [Documentation("Use TypeRef object property to maintain a connection to a live 'type' object.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public FiducialType Type
        {
            get
            {
                try
                {
                    // Lazy resolution: the object is built from the coupler only on the first read
                    // after a load or change. If the coupler holds no OID, the getter returns
                    // null.
                    if (_fieldType == null)
                    {
                        if (_fieldTypeId.IsLoaded)
                        {
                            // Gets an existing FiducialType for the coupler's OID from the
                            // session, or creates one. The result is cached in _fieldType for
                            // later reads.
                            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldTypeId);
                        }
                    }
                    return _fieldType;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Fiducial:ProxyBiz.FiducialType Type: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            set
            {
                // Skips the call when the new value equals the already resolved type, or when no
                // type is set and null is requested. If the type has not been resolved yet,
                // _fieldType is null, so setting the same type again still reaches the server.
                if((_fieldType != null && _fieldType.Equals(value)) ||
                             (!_fieldTypeId.IsLoaded && (value == null))
                            )
                {
                    return;
                }

                // Checked before any remote call, so a value from another session is dealt with
                // before the server is contacted.
                ValidateObjectSessionInstances(value);
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {    	
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                if (value != null)
                                {
                                   // The server is changed first; if this call throws, the local
                                   // state and rollback log stay as they were.
                                   GetChannel().set_TypeRef(OID, ParentId, ServerObjectId,(int?)value.OID);
                                   // Reading Type here resolves the previous type from the coupler
                                   // before SetOID overwrites it. That old object is what
                                   // RollbackManager records, so a rollback can restore the
                                   // earlier reference.
                                   _fieldType = Type;
                                   _fieldTypeId.SetOID(value.OID, SessionInstance);

                                    // Records the old type under Fiducial_TypeRef for rollback;
                                    // Undo later swaps it back into _fieldType and the coupler.
                                    RollbackManager.Set(_fieldType, PropertyId.Fiducial_TypeRef, this);
                                   // Only now is the cache switched to the new type, after the
                                   // coupler and rollback record have been updated.
                                   _fieldType = value;
                                }
                                else
                                {
                                   // Clearing the reference calls set_Type with null rather than
                                   // set_TypeRef.
                                   GetChannel().set_Type(OID, ParentId, ServerObjectId,(int?)null);
                                   _fieldType = Type;
                                   // An OID of 0 is written into the coupler when the reference is
                                   // cleared; Undo writes the same value for a null undo value.
                                   _fieldTypeId.SetOID(0, SessionInstance);
                                   RollbackManager.Set(_fieldType, PropertyId.Fiducial_TypeRef, this);
                                    // The old type was recorded by RollbackManager on the line
                                    // above before the cache is cleared.
                                    _fieldType = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication and socket errors are retried; any other failure is
                            // logged and rethrown, and the scope is left uncommitted.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        
                            Logger.DoLog("Fiducial:ProxyBiz.FiducialType Type: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Reached after the break, or when the retry limit ends the loop.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX
        {
            get
            {
                return _fieldOffsetX;
            }
            set
            {
                // A value equal to the current field causes no server call and no rollback entry.
                // The comparison uses exact double equality.
                if(_fieldOffsetX.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {    	
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // The server is updated first; the rollback record and local field
                               // change only if this call returns.
                               GetChannel().set_OffsetX(OID, ParentId, ServerObjectId,(double)value);
                                // The old value is recorded under Fiducial_OffsetX before the
                                // field is overwritten, so the rollback keeps the previous offset.
                                RollbackManager.Set(_fieldOffsetX, PropertyId.Fiducial_OffsetX, this);
                               // The local field takes the new value only after both the server
                               // call and the rollback record have succeeded.
                               _fieldOffsetX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Retried through the helper; other exceptions are logged and rethrown
                            // without Commit.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        
                            Logger.DoLog("Fiducial:double OffsetX: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.on DEK, OffsetX and OffsetY -- [0, 510]
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.on DEK, OffsetX and OffsetY -- [0, 510]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY
        {
            get
            {
                return _fieldOffsetY;
            }
            set
            {
                // Same pattern as OffsetX: an unchanged value is skipped without any server call.
                if(_fieldOffsetY.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {    	
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // Server first, then rollback record of the old Y, then the field.
                               GetChannel().set_OffsetY(OID, ParentId, ServerObjectId,(double)value);
                                RollbackManager.Set(_fieldOffsetY, PropertyId.Fiducial_OffsetY, this);
                               _fieldOffsetY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        
                            Logger.DoLog("Fiducial:double OffsetY: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Angle as expressed in radians for offset purposes.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Angle as expressed in radians for offset purposes.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double Angle
        {
            get
            {
                return _fieldAngle;
            }
            set
            {
                // Angle is stored in radians, and AngleDegrees writes through this setter as well.
                if(_fieldAngle.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {    	
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // Server first, then the old angle is recorded for rollback, then
                               // the field changes.
                               GetChannel().set_Angle(OID, ParentId, ServerObjectId,(double)value);
                                RollbackManager.Set(_fieldAngle, PropertyId.Fiducial_Angle, this);
                               _fieldAngle = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        
                            Logger.DoLog("Fiducial:double Angle: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// True if the object will be skipped during placement process.  Default: False
        /// </summary>
        [DefaultValue(false)]
        [Documentation("True if the object will be skipped during placement process.  Default: False")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Omit
        {
            get
            {
                return _fieldOmit;
            }
            set
            {
                // A flag equal to the current value causes no server call.
                if(_fieldOmit.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {    	
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // Server first, then the old flag is recorded for rollback, then
                               // the field changes.
                               GetChannel().set_Omit(OID, ParentId, ServerObjectId,value);
                                RollbackManager.Set(_fieldOmit, PropertyId.Fiducial_Omit, this);
                               _fieldOmit = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        
                            Logger.DoLog("Fiducial:bool Omit: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Value will only be evaluated if FiducialPlacement is of type fiducial (not inkspot) and if the ToleranceMode is either Limited or AllowMultipleMeasurement.
        /// </summary>
        [RangeValue(0.1,5.0)]
        [DefaultValue(1.5)]
        [Documentation("Value will only be evaluated if FiducialPlacement is of type fiducial (not inkspot) and if the ToleranceMode is either Limited or AllowMultipleMeasurement.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double PositionTolerance
        {
            get
            {
                return _fieldPositionTolerance;
            }
            set
            {
                // Any changed value is sent as it is; the declared 0.1–5.0 range is not enforced
                // here.
                if(_fieldPositionTolerance.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {    	
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // Server first, then the old tolerance is recorded for rollback,
                               // then the field changes.
                               GetChannel().set_PositionTolerance(OID, ParentId, ServerObjectId,(double)value);
                                RollbackManager.Set(_fieldPositionTolerance, PropertyId.Fiducial_PositionTolerance, this);
                               _fieldPositionTolerance = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        
                            Logger.DoLog("Fiducial:double PositionTolerance: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Determines how the station will measure a fiducial: Default 'FieldOfView': the station will perform one measurement and use the field of view of the PCB camera to detect the fiducial. In case there are other interfering structures near to the fiducial on the PCB it is possible to reduce the tolerance by setting the ToleranceMode to 'Limited'. In case position of fiducial is very inaccurate, the mode can be switched to 'Allow multiple measurement'. This will trigger a station running station software version 707 or higher to perform several measurements with the PCB camera to cover a larger area.
        /// </summary>
        [DefaultValue(FiducialPositionToleranceMode.UseFieldOfView)]
        [Documentation("Determines how the station will measure a fiducial: Default 'FieldOfView': the station will perform one measurement and use the field of view of the PCB camera to detect the fiducial. In case there are other interfering structures near to the fiducial on the PCB it is possible to reduce the tolerance by setting the ToleranceMode to 'Limited'. In case position of fiducial is very inaccurate, the mode can be switched to 'Allow multiple measurement'. This will trigger a station running station software version 707 or higher to perform several measurements with the PCB camera to cover a larger area.")]
        [Model(true)]
        public FiducialPositionToleranceMode ToleranceMode
        {
            get
            {
                return _fieldToleranceMode;
            }
            set
            {
                // Comparing the enum values skips a no-op change without a server call.
                if(_fieldToleranceMode.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {    	
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // The mode is sent as its integer value, matching how the
                               // constructors and LoadData carry it.
                               GetChannel().set_ToleranceMode_Int(OID, ParentId, ServerObjectId,(int)value);
                                // The rollback record keeps the enum value itself, not the int.
                                RollbackManager.Set(_fieldToleranceMode, PropertyId.Fiducial_ToleranceMode, this);
                               _fieldToleranceMode = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        
                            Logger.DoLog("Fiducial:ProxyBizTypes.FiducialPositionToleranceMode ToleranceMode: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        #endregion Properties


 #region Methods

        /// <summary>
        /// Retrieves the offset vector of the fiducial. 
        /// </summary>
        /// <param name="pdX">[Out] is the offset in X direction.</param>
        /// <param name="pdY">[Out] is the offset in Y direction.</param>
        public void GetOffset(
        out double pdX,
        out double pdY)
        {
            try
            {
                // Local buffers receive the server's values by ref. The cached _fieldOffsetX and
                // _fieldOffsetY are neither read nor updated by this method.
                double pdXData = 0.0;
                double pdYData = 0.0;
                
                
                // The out parameters get a value up front; they are filled with the server values
                // only after the loop.
                pdX = 0.0;
                pdY = 0.0;
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {            
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // The service fills both buffers by reference.
                               GetChannel().GetOffset(OID, ParentId, ServerObjectId, ref pdXData, ref pdYData);
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Only communication and socket errors are handled inside the loop;
                            // anything else goes to the outer catch, which logs it and rethrows.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                    }
                    // These copies run whether the loop ended with a successful call or by
                    // reaching the retry limit; in the latter case the buffers still hold 0.0.
                    pdX = pdXData;
                    pdY = pdYData;
                    
                    transactionScope.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("Fiducial.GetOffset(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the offset vector of the fiducial. 
        /// </summary>
        /// <param name="dX">is the offset in X direction.</param>
        /// <param name="dY">is the offset in Y direction.</param>
        public void SetOffset(
        double dX,
        double dY)
        {
            try
            {
                // The casts leave the values as they are, since both are already double.
                double dXData = (double) dX;
                double dYData = (double) dY;
                
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {            
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                               // Both offsets go to the server in a single call rather than
                               // through the two setters.
                               GetChannel().SetOffset(OID, ParentId, ServerObjectId, dXData, dYData);
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                        }
                    }
                    // The transaction commits before the local fields change. The local update
                    // below therefore runs outside the scope.
                    transactionScope.Commit();
                }
                // Runs only if no exception left the block above. It writes both fields and asks
                // the session to reload this object on rollback.
                OnSetOffsetBusinessRuleCheck(dX, dY);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Fiducial.SetOffset(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


        /// <summary>
        /// Tells the server about the association id stored in _aid, sent as an int. It runs
        /// without a TransactionScope and returns on the first successful call.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial.OnUpdatedAssociation()");
            }
            
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                       // The association is sent together with the OID, parent and server object
                       // ids that locate the record.
                       GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Retried through the helper; other exceptions are logged and rethrown.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se2, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Fiducial.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
 #endregion Methods

        /// <summary>
        /// Every remote call in this class gets its service channel here. The channel is requested
        /// from SessionManager by the "IFiducial" key for this object's session on each call.
        /// </summary>
        private Service.Business.Objects.IFiducial GetChannel()
        {
            return SessionManager.GetChannel<Service.Business.Objects.IFiducial>("IFiducial", SessionInstance);
        }
        /// <summary>
        /// Exposes the same channel that the proxy itself uses.
        /// </summary>
        object IProxy.GetProxy() 
        {
            return GetChannel();            
        }

        internal override void ProcessCreateNotification(DataContractsArchitecture.Notifications.NotificationCreateSubObject notificationCreate)
        {            
            var aid = (AssociationId) notificationCreate.AID_Int;            
                       
            // The create notification is forwarded to the custom hook; the association id read on
            // the line above is not passed on.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Deletion handling is left entirely to the custom hook, and its result is returned
            // unchanged.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(DataContractsArchitecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Each packet changes one property and carries its own version. Packets are applied in
            // the order the notification lists them.
            foreach (DataContractsArchitecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 version = packet.Version;

                // Known fiducial properties are written straight into their fields through
                // SetVersionAndUpdate. This path makes no server call and no RollbackManager
                // entry.
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.Fiducial_TypeRef:
                        // For the type reference the new value is an int OID. Both the cached
                        // object and the coupler are handed over so the reference can be updated
                        // through them.
                        this.SetVersionAndUpdateReference<FiducialType>(PropertyId.Fiducial_TypeRef, version, ref _fieldType, _fieldTypeId, (Int32)packet.NewValue);
                    break;
                    case PropertyId.Fiducial_OffsetX:
                        // NewValue is unboxed to the exact type of the field, here Double; a
                        // packet carrying another boxed type would fail the cast.
                        this.SetVersionAndUpdate<Double>(PropertyId.Fiducial_OffsetX, version, ref _fieldOffsetX, (Double)packet.NewValue);
                    break;
                    case PropertyId.Fiducial_OffsetY:
                        this.SetVersionAndUpdate<Double>(PropertyId.Fiducial_OffsetY, version, ref _fieldOffsetY, (Double)packet.NewValue);
                    break;
                    case PropertyId.Fiducial_Angle:
                        this.SetVersionAndUpdate<Double>(PropertyId.Fiducial_Angle, version, ref _fieldAngle, (Double)packet.NewValue);
                    break;
                    case PropertyId.Fiducial_Omit:
                        this.SetVersionAndUpdate<Boolean>(PropertyId.Fiducial_Omit, version, ref _fieldOmit, (Boolean)packet.NewValue);
                    break;
                    case PropertyId.Fiducial_PositionTolerance:
                        this.SetVersionAndUpdate<Double>(PropertyId.Fiducial_PositionTolerance, version, ref _fieldPositionTolerance, (Double)packet.NewValue);
                    break;
                    case PropertyId.Fiducial_ToleranceMode:
                        // The mode is unboxed as the enum type itself, unlike the server calls,
                        // which send it as an int.
                        this.SetVersionAndUpdate<FiducialPositionToleranceMode>(PropertyId.Fiducial_ToleranceMode, version, ref _fieldToleranceMode, (FiducialPositionToleranceMode)packet.NewValue);
                    break;
                    default:
                       // Packets with property ids this class does not know go to the custom hook.
                       OnCustomProcessUpdateNotification(packet);
                    break;
                }
            }
        }

        /// <summary>
        /// Find an object in this <see cref="Fiducial" /> with the specified object Id via a shallow search.
        /// Only checks <see cref="Fiducial" /> proxy and its direct children; use <see cref="Fiducial.FindObjectDeep(Int32)" /> to search the entire hierarchy.
        /// </summary>
        /// <param name="nOid">The O Id.</param>
        /// <returns>IObject reference to the object.</returns>
        public override IObject FindObject(Int32 nOid)
        {
            // The result is logged in the finally block on every call, and that logging does not
            // depend on the debug level.
            IObject childObject = null;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial[{1}]:FindObject({0})", nOid, OID);
            }  

            try
            {
                // A shallow search: this object first, then whatever the hook returns.
                childObject = InternalFindObject(nOid);          
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
            finally
            {
                // If the search threw, childObject is still null here, so a "did not find" line is
                // logged after the error and before the exception propagates.
                if (childObject != null)
                {
                    Logger.DoLog("Fiducial[{2}].FindObject({0}) found object type: {1}", nOid, childObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("Fiducial[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return childObject;
        }

        /// <summary>
        /// Find an object in this <see cref="Fiducial" /> with the specified object Id via a deep search.
        /// Recursively checks <see cref="Fiducial" /> object and all children; use <see cref="Fiducial.FindObject(Int32)" /> to search only this object and its own children.        
        /// </summary>
        /// <param name="nOid">The O Id.</param>
        /// <returns>IObject reference to the object.</returns>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            // Deep variant of FindObject, with the same logging in finally.
            IObject childObject = null;

              if (Logger.IsDebugEnabled)
              {
                   Logger.DoLog("Starting Fiducial[{1}]:FindObjectDeep({0})", nOid, OID);
              }  

            try
            {
                // Unlike the shallow search, this one also walks into the referenced type and
                // resolves it if needed.
                childObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
            finally
            {
                if (childObject != null)
                {
                    Logger.DoLog("Fiducial[{2}].FindObjectDeep({0}) found object type: {1}", nOid, childObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("Fiducial[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return childObject;
        }

        /// <summary>
        /// Recursively gets the child server objects of a server object, and assigns them to the dictionary that is passed by reference.
        /// <param name="bOnlyIncludeLoaded">Specifies whether to retrieve only loaded objects (i.e., in the process of creating and loading complex objects), or to include references that would force additional DM queries (i.e., IsLoaded value should be ignored).</param>
        /// <param name="nHierarchyLevel">The hierarchy level at which the call originates.</param>
        /// <param name="dictServerObjects">Reference to the list which is to be populated with descendant server objects.</param>
        /// </summary>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            // A null dictionary is rejected before anything is logged or searched.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }    

            try
            {
                // The dictionary is filled in place, and entries already present are kept.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
            finally
            {
                // The count logged includes entries that were in the dictionary before this call.
                Logger.DoLog("Fiducial[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Recursively gets the child objects, and assigns them to the specified List that is passed by reference.
        /// </summary>
        /// <param name="childObjects">Reference to the List which is to be populated with direct descendants.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected up front; the internal method adds this object and then the
            // hook's results.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }
        /// <summary>
        /// Recursively finds and returns the server object based on the OID.
        /// </summary>
        /// <param name="nServerObjectId">The server object OID.</param>
        /// <returns>matching server object</returns>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            // Result and outcome are logged in finally, as in FindObject.
            IObject childObject = null;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }  

            try
            {
                // Compared against the coupler's OID, so a match does not need the type object to
                // be resolved first.
                childObject = InternalFindServerObject(nServerObjectId);          
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
            finally
            {
                if (childObject != null)
                {
                    Logger.DoLog("Fiducial[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, childObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("Fiducial[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return childObject;
        }

        /// <summary>
        /// Determines whether a certain OID is referenced by any object in the hierarchy.
        /// </summary>
        /// <param name="nOid">The object OID.</param>
        /// <returns>true is OID is referenced by any object in the hierarchy.</returns>
        public override Boolean IsReferencedInHierarchy(Int32 nOid)
        {
            // The answer is logged in finally whether or not the search threw.
            Boolean isReferencedInHierarchy = false;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Fiducial[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }  

            try
            {
                // Checks this object, the resolved type's hierarchy, the type itself, then the
                // hook.
                isReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);          
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
            finally
            {
                Logger.DoLog("Fiducial[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferencedInHierarchy, OID);
            }        
            return isReferencedInHierarchy;
        }


        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property in the operation is read. Its value is applied locally, and
            // nothing is sent to the server.
            UndoProperty item = operation[0];
            PropertyId propertyId = item.Id;
            Object undoValue = item.Value;

            switch (propertyId)
            {
                case PropertyId.Fiducial_TypeRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldType + "] Orig Value = [" + undoValue + "].", "Undo");
                    // The current value is saved before being overwritten so it can be written
                    // back into the operation at the end.
                    Object tempUndoValueFiducial_TypeRef = _fieldType;
                   _fieldType = (FiducialType)undoValue;
                    // The coupler is kept in line with the restored object; a null undo value
                    // clears the coupler to OID 0.
                    if (_fieldType != null)
                    {
                        _fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldTypeId.SetOID(0, SessionInstance);
                    }
                    // Swapping the values means that applying the same operation again reapplies
                    // the undone change.
                    undoValue = tempUndoValueFiducial_TypeRef;
                break;
                case PropertyId.Fiducial_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + undoValue + "].", "Undo");
                    Object tempUndoValueFiducial_OffsetX = _fieldOffsetX;
                   // Example: with OffsetX at 5 and an undo value of 2, the field becomes 2 and
                   // the operation item then holds 5.
                   _fieldOffsetX = (Double)undoValue;
                    undoValue = tempUndoValueFiducial_OffsetX;
                break;
                case PropertyId.Fiducial_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + undoValue + "].", "Undo");
                    Object tempUndoValueFiducial_OffsetY = _fieldOffsetY;
                   _fieldOffsetY = (Double)undoValue;
                    undoValue = tempUndoValueFiducial_OffsetY;
                break;
                case PropertyId.Fiducial_Angle:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + undoValue + "].", "Undo");
                    Object tempUndoValueFiducial_Angle = _fieldAngle;
                   _fieldAngle = (Double)undoValue;
                    undoValue = tempUndoValueFiducial_Angle;
                break;
                case PropertyId.Fiducial_Omit:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOmit + "] Orig Value = [" + undoValue + "].", "Undo");
                    Object tempUndoValueFiducial_Omit = _fieldOmit;
                   _fieldOmit = (Boolean)undoValue;
                    undoValue = tempUndoValueFiducial_Omit;
                break;
                case PropertyId.Fiducial_PositionTolerance:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPositionTolerance + "] Orig Value = [" + undoValue + "].", "Undo");
                    Object tempUndoValueFiducial_PositionTolerance = _fieldPositionTolerance;
                   _fieldPositionTolerance = (Double)undoValue;
                    undoValue = tempUndoValueFiducial_PositionTolerance;
                break;
                case PropertyId.Fiducial_ToleranceMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldToleranceMode + "] Orig Value = [" + undoValue + "].", "Undo");
                    Object tempUndoValueFiducial_ToleranceMode = _fieldToleranceMode;
                   // The undo value is cast straight to the enum, matching how the ToleranceMode
                   // setter records it.
                   _fieldToleranceMode = (FiducialPositionToleranceMode)undoValue;
                    undoValue = tempUndoValueFiducial_ToleranceMode;
                break;
                default:
                       // Properties not listed here are handed to the custom hook, which returns
                       // the value to store back.
                       undoValue = OnCustomUndo(propertyId, undoValue);
                    break;
            }
            // Writing the swapped value back is what turns this undo item into its redo.
            item.Value = undoValue;
           
        }

        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // Matching this object's own OID ends the search at once.
                if (OID == nOid)
                {            
                    return this;
                }
                
                IObject childObject = null;
                
                // Anything below this object is found only through the hook; the type reference is
                // not searched here.
                childObject = OnInternalFindObject(nOid);            
                return childObject;
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject childObject = null;
                

                if (OID == nOid)
                {
                    return this;
                }
                // The type is resolved from the coupler if needed, so a deep search can load it.
                if (_fieldType == null && _fieldTypeId.IsLoaded)
                {
                    _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldTypeId);
                }
                if(_fieldType != null)
                {
                    // The type's own subtree is searched before the type itself is compared.
                    childObject = ((InternalIObject)_fieldType).InternalFindObjectDeep(nOid);
                    if (childObject != null)
                    {
                        return childObject;
                    }
                    // Reached only when nothing in the type's subtree matched.
                    if (_fieldType.OID == nOid)
                    {
                        return _fieldType;
                    }
                }    
                // The hook is consulted last, after the type reference found nothing.
                childObject = OnInternalFindObjectDeep(nOid);
                return childObject;
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject childObject = null;
                

                // Matches on the coupler's OID even when _fieldType is still null, and resolves it
                // only on a hit.
                if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
                {
                    if (_fieldType == null)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldTypeId);
                    }
                    // Logs the type of the object found before returning it.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
                    return _fieldType;
                }
                
                // When the type reference does not match, the hook decides the result.
                childObject = OnInternalFindServerObject(nServerObjectId);            

                return childObject;
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                //---------------------------------------------------------
                // This measures how many hierarchical levels up the tree we are
                //---------------------------------------------------------
                nHierarchyLevel++;

                //---------------------------------------------------------
                // If the objects are not already loaded then load them now
                //---------------------------------------------------------
                if (bOnlyIncludeLoaded == false)
                {
                    // The type is resolved only when references that are not yet loaded may be
                    // pulled in. With bOnlyIncludeLoaded true, an unresolved type is skipped.
                    // Example: called with level 2, the type is recorded at level 3 and its own
                    // descendants start from 3.
                    if (_fieldType == null && _fieldTypeId.IsLoaded)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldTypeId);
                    }
                }


                //---------------------------------------------------------
                // If this object is a server object then populate the dictionary,
                // then call its GetChildServerObjects to get all descendants.
                //---------------------------------------------------------
                if (_fieldType != null && _fieldType.IsServerObject)
                {
                    //---------------------------------------------------------
                    // Add each object to the dictionary as we descend the hierarchy tree.
                    //---------------------------------------------------------
                    if (dictServerObjects.ContainsKey(_fieldType) == false)
                    {
                        // The ContainsKey test keeps Add from throwing on a type reached twice.
                        // The first level recorded for it is kept, though its descendants are
                        // still walked again.
                        dictServerObjects.Add(_fieldType, nHierarchyLevel);
                    }

                    ((InternalIObject)_fieldType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
            // The hook runs after the type reference, at the same incremented level.
            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }
       
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object counts as its own sub-object and is added before anything the hook
                // supplies.
                childObjects.Add(this);
                
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                Boolean isReferencedInHierarchy = false;
                

                // An OID equal to this object's own counts as referenced.
                if (OID == nOid)
                {
                    return true;
                }
                // Only a type already resolved is checked here; an OID still sitting only in the
                // coupler is not resolved by this method.
                if (_fieldType != null)
                {            
                    isReferencedInHierarchy = ((InternalIObject)_fieldType).InternalIsReferencedInHierarchy(nOid);
                    if (isReferencedInHierarchy)
                    {
                        return isReferencedInHierarchy;
                    }
                    // The type's own OID is checked after its hierarchy has been searched.
                    if (_fieldType.OID == nOid)
                    {
                        return true;
                    }
                }

                // The hook decides when neither this object nor its type matched.
                isReferencedInHierarchy = OnInternalIsReferencedInHierarchy(nOid);
                return isReferencedInHierarchy;
            }
            catch (Exception ex)
            {
               Logger.DoLog("Fiducial.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }
    }
}

#pragma warning restore 1591
