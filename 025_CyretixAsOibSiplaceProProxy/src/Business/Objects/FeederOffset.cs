/*
 * Acts as the client-side proxy for a feeder offset record held by a service. Fields cache the
 * record's values, and changes and queries go through the IFeederOffset channel from GetChannel.
 * Public constructors have the service create the record, either standalone, under a
 * ComponentPackage or from nullable initial values, and copy the returned data in through
 * LoadData. Every remote call uses the same retry pattern: it checks session liveness, passes
 * communication and socket failures to ReliableChannelHelper and, for writes, commits a
 * TransactionScope. Model setters call the service, then record the old value with
 * RollbackManager, then update the field. Notifications and IUndo.Undo change fields locally, and
 * both fiducial-type references are Coupler OIDs that are resolved on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Enumerations
    #endregion

    #region Exceptions
    #endregion

    /// <summary>
    /// [Serializable] together with IDeserializationCallback lets an instance go through binary
    /// serialization. Fields are written as they stand, and OnDeserialization rebinds the session,
    /// the cache entry and the parents afterwards. IProxy and IUndo are implemented explicitly, so
    /// GetProxy and Undo can only be reached through references of those interface types.
    /// </summary>
    [Serializable]

    public sealed class FeederOffset : NonServerObjectBase,
        IDeserializationCallback,
        IProxy
        , IUndo

    {

        #region Fields

        /// <summary>
        /// Holds the resolved FiducialType object for _fieldFiducialTypeId. Null means either that
        /// nothing has been fetched yet or that there is no reference. LoadData clears it, and the
        /// FiducialType getter and the find methods refill it from the coupler when they need the
        /// object.
        /// </summary>
        private FiducialType _fieldFiducialType;
        /// <summary>
        /// Same lazy cache for the barcode fiducial type, paired with _fieldBarcodeFiducialTypeId
        /// and cleared by LoadData in the same way.
        /// </summary>
        private FiducialType _fieldBarcodeFiducialType;
        /// <summary>
        /// The initial values here mirror the DefaultValue attributes on the properties: 30 for
        /// this tolerance, 4 for the cut-off count, 15 for the changing time, 1 for the travel
        /// profile and 0.5 for both pack tolerances. LoadData overwrites all nineteen primitive
        /// fields. A proxy that receives no data, such as one built from just a parent and an
        /// AssociationId, keeps these values.
        /// </summary>
        private double _fieldPackAngleTolerance = 30;
        private double _fieldComponentLocationX = 0;
        private double _fieldComponentLocationY = 0;
        private double _fieldComponentLocationZ = 0;
        private int _fieldComponentCutOffCount = 4;
        private double _fieldOffsetFiducialX = 0;
        private double _fieldOffsetFiducialY = 0;
        /// <summary>
        /// Coupler that holds the OID of the referenced FiducialType. The getter resolves an object
        /// from it only when its IsLoaded is true. The field is readonly and reused: LoadData, the
        /// setter and Undo change its OID through SetOID, and OID 0 is written when the reference
        /// is cleared.
        /// </summary>
        private readonly Coupler _fieldFiducialTypeId = new Coupler();
        private int _fieldComponentChangingTime = 15;
        private int _fieldUserDefinedTapeFeederPickUpPosition = 0;
        private double _fieldOffsetBarcodeFiducialX = 0;
        private double _fieldOffsetBarcodeFiducialY = 0;
        /// <summary>
        /// Barcode counterpart of _fieldFiducialTypeId. LoadData, the BarcodeFiducialType setter,
        /// Undo and the find and hierarchy methods all handle it the same way.
        /// </summary>
        private readonly Coupler _fieldBarcodeFiducialTypeId = new Coupler();
        private int _fieldBulkFeederXParameterIndex = 0;
        private bool _fieldCustomWaitingTime = false;
        private int _fieldXFeederTravelProfile = 1;
        private int _fieldPitch = 0;
        private double _fieldPackXTolerance = 0.5;
        private double _fieldPackYTolerance = 0.5;
        /// <summary>
        /// Stored in radians. AngleDegrees reads this value and writes through the Angle property,
        /// so a change made in degrees reaches the service by the same path as a change made in
        /// radians.
        /// </summary>
        private double _fieldAngle = 0;
        private int _fieldWaitTime = 0;

        #endregion

        #region Constructors

        #region Create

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,bool? bCustomWaitingTime,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle,int? nWaitTime, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,bool? bCustomWaitingTime,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle,int? nWaitTime, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nBulkFeederXParameterIndex, Nullable<bool> bCustomWaitingTime, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle, Nullable<Int32> nWaitTime)
        {
            // The debug message is a fixed string that names the parameters. No argument values
            // are formatted into it, so the log shows that creation started but not with which
            // values.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FeederOffset(dPackAngleTolerance,dComponentLocationX,dComponentLocationY,dComponentLocationZ,nComponentCutOffCount,dOffsetFiducialX,dOffsetFiducialY,objFiducialType==null?0:objFiducialType.OID,nComponentChangingTime,nUserDefinedTapeFeederPickUpPosition,dOffsetBarcodeFiducialX,dOffsetBarcodeFiducialY,objBarcodeFiducialType==null?0:objBarcodeFiducialType.OID,nBulkFeederXParameterIndex,bCustomWaitingTime,nXFeederTravelProfile,nPitch,dPackXTolerance,dPackYTolerance,dAngle,nWaitTime)"); }

            // A single TransactionScope on the session wraps all attempts. If an exception escapes
            // the loop, the using block disposes the scope without reaching Commit.
            using (var tx = new TransactionScope(SessionInstance))
            {

                // attempts is passed by ref to both ReliableChannelHelper methods, so they can
                // change how many tries remain. The loop ends either by break after a successful
                // call or when attempts reaches MaxNumberOfRetryAttempts.
                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        // While the session is marked dead and is not initializing, this pass is
                        // spent on ForceCheckAlive instead of the create call. A session that is
                        // still initializing goes straight to the service even when IsServiceAlive
                        // is false.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            // Builds the contract object that is sent to the service. A nullable
                            // argument is copied only when it has a value, so a null leaves
                            // whatever the contract type holds by default. For example, nPitch = 8
                            // sets Pitch to 8, while nPitch = null leaves Pitch untouched.
                            var initialData = new Contracts.Data.Business.Objects.FeederOffset();
                            if (dPackAngleTolerance != null) initialData.PackAngleTolerance = dPackAngleTolerance.Value;
                            if (dComponentLocationX != null) initialData.ComponentLocationX = dComponentLocationX.Value;
                            if (dComponentLocationY != null) initialData.ComponentLocationY = dComponentLocationY.Value;
                            if (dComponentLocationZ != null) initialData.ComponentLocationZ = dComponentLocationZ.Value;
                            if (nComponentCutOffCount != null) initialData.ComponentCutOffCount = nComponentCutOffCount.Value;
                            if (dOffsetFiducialX != null) initialData.OffsetFiducialX = dOffsetFiducialX.Value;
                            if (dOffsetFiducialY != null) initialData.OffsetFiducialY = dOffsetFiducialY.Value;
                            // Only the OID of the FiducialType is sent to the service. A null
                            // object leaves the contract's FiducialType field as it was.
                            if (objFiducialType != null) initialData.FiducialType = objFiducialType.OID;
                            if (nComponentChangingTime != null) initialData.ComponentChangingTime = nComponentChangingTime.Value;
                            if (nUserDefinedTapeFeederPickUpPosition != null) initialData.UserDefinedTapeFeederPickUpPosition = nUserDefinedTapeFeederPickUpPosition.Value;
                            if (dOffsetBarcodeFiducialX != null) initialData.OffsetBarcodeFiducialX = dOffsetBarcodeFiducialX.Value;
                            if (dOffsetBarcodeFiducialY != null) initialData.OffsetBarcodeFiducialY = dOffsetBarcodeFiducialY.Value;
                            if (objBarcodeFiducialType != null) initialData.BarcodeFiducialType = objBarcodeFiducialType.OID;
                            if (nBulkFeederXParameterIndex != null) initialData.BulkFeederXParameterIndex = nBulkFeederXParameterIndex.Value;
                            if (bCustomWaitingTime != null) initialData.CustomWaitingTime = bCustomWaitingTime.Value;
                            if (nXFeederTravelProfile != null) initialData.XFeederTravelProfile = nXFeederTravelProfile.Value;
                            if (nPitch != null) initialData.Pitch = nPitch.Value;
                            if (dPackXTolerance != null) initialData.PackXTolerance = dPackXTolerance.Value;
                            if (dPackYTolerance != null) initialData.PackYTolerance = dPackYTolerance.Value;
                            if (dAngle != null) initialData.Angle = dAngle.Value;
                            if (nWaitTime != null) initialData.WaitTime = nWaitTime.Value;
                            // The service returns the created record, and LoadData copies it into
                            // the fields. The proxy therefore gets its OID here and ends up
                            // holding the service's values, which need not equal the arguments.
                            LoadData(GetChannel().CreateWithInitialData(initialData));
                            // Marks the session alive after a successful call, so later operations
                            // skip the ForceCheckAlive branch until something marks the session
                            // dead again.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        // Communication and socket failures are not rethrown here. The helper
                        // receives attempts by ref, and the loop condition then decides from the
                        // counter whether another try follows.
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception ends the constructor at once. It is logged with the
                        // full signature and rethrown, which leaves the TransactionScope
                        // uncommitted and the object without data.
                        Logger.DoLog("FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,bool? bCustomWaitingTime,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle,int? nWaitTime): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                // Reached after a successful break, or when the counter has run out without any
                // exception escaping the loop.
                tx.Commit();
            }  //using
        }

        /// <summary>
        /// Session-aware form of the constructor that takes twenty-one values. It passes session to
        /// the base constructor and then runs the same create-and-load sequence through
        /// SessionInstance. The other session overloads below reorder or pad their arguments and
        /// end up here.
        /// </summary>
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nBulkFeederXParameterIndex, Nullable<bool> bCustomWaitingTime, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle, Nullable<Int32> nWaitTime, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FeederOffset(dPackAngleTolerance,dComponentLocationX,dComponentLocationY,dComponentLocationZ,nComponentCutOffCount,dOffsetFiducialX,dOffsetFiducialY,objFiducialType==null?0:objFiducialType.OID,nComponentChangingTime,nUserDefinedTapeFeederPickUpPosition,dOffsetBarcodeFiducialX,dOffsetBarcodeFiducialY,objBarcodeFiducialType==null?0:objBarcodeFiducialType.OID,nBulkFeederXParameterIndex,bCustomWaitingTime,nXFeederTravelProfile,nPitch,dPackXTolerance,dPackYTolerance,dAngle,nWaitTime)"); }

            using (var tx = new TransactionScope(SessionInstance))
            {

                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            var initialData = new Contracts.Data.Business.Objects.FeederOffset();
                            if (dPackAngleTolerance != null) initialData.PackAngleTolerance = dPackAngleTolerance.Value;
                            if (dComponentLocationX != null) initialData.ComponentLocationX = dComponentLocationX.Value;
                            if (dComponentLocationY != null) initialData.ComponentLocationY = dComponentLocationY.Value;
                            if (dComponentLocationZ != null) initialData.ComponentLocationZ = dComponentLocationZ.Value;
                            if (nComponentCutOffCount != null) initialData.ComponentCutOffCount = nComponentCutOffCount.Value;
                            if (dOffsetFiducialX != null) initialData.OffsetFiducialX = dOffsetFiducialX.Value;
                            if (dOffsetFiducialY != null) initialData.OffsetFiducialY = dOffsetFiducialY.Value;
                            if (objFiducialType != null) initialData.FiducialType = objFiducialType.OID;
                            if (nComponentChangingTime != null) initialData.ComponentChangingTime = nComponentChangingTime.Value;
                            if (nUserDefinedTapeFeederPickUpPosition != null) initialData.UserDefinedTapeFeederPickUpPosition = nUserDefinedTapeFeederPickUpPosition.Value;
                            if (dOffsetBarcodeFiducialX != null) initialData.OffsetBarcodeFiducialX = dOffsetBarcodeFiducialX.Value;
                            if (dOffsetBarcodeFiducialY != null) initialData.OffsetBarcodeFiducialY = dOffsetBarcodeFiducialY.Value;
                            if (objBarcodeFiducialType != null) initialData.BarcodeFiducialType = objBarcodeFiducialType.OID;
                            if (nBulkFeederXParameterIndex != null) initialData.BulkFeederXParameterIndex = nBulkFeederXParameterIndex.Value;
                            if (bCustomWaitingTime != null) initialData.CustomWaitingTime = bCustomWaitingTime.Value;
                            if (nXFeederTravelProfile != null) initialData.XFeederTravelProfile = nXFeederTravelProfile.Value;
                            if (nPitch != null) initialData.Pitch = nPitch.Value;
                            if (dPackXTolerance != null) initialData.PackXTolerance = dPackXTolerance.Value;
                            if (dPackYTolerance != null) initialData.PackYTolerance = dPackYTolerance.Value;
                            if (dAngle != null) initialData.Angle = dAngle.Value;
                            if (nWaitTime != null) initialData.WaitTime = nWaitTime.Value;
                            LoadData(GetChannel().CreateWithInitialData(initialData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The logged signature includes the session parameter, which separates
                        // failures of this overload from those of the sessionless one in the error
                        // log.
                        Logger.DoLog("FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,bool? bCustomWaitingTime,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle,int? nWaitTime, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                tx.Commit();
            }  //using
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,bool? bCustomWaitingTime,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,bool? bCustomWaitingTime,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nBulkFeederXParameterIndex, Nullable<bool> bCustomWaitingTime, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, dOffsetBarcodeFiducialX, dOffsetBarcodeFiducialY, objBarcodeFiducialType, nBulkFeederXParameterIndex, bCustomWaitingTime, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle, nWaitTime) { }

        /// <summary>
        /// Takes the same values with nWaitTime as the fifth parameter. It only reorders the
        /// arguments and forwards to the primary session constructor, where nWaitTime comes last.
        /// </summary>
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nBulkFeederXParameterIndex, Nullable<bool> bCustomWaitingTime, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle, Session session)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, dOffsetBarcodeFiducialX, dOffsetBarcodeFiducialY, objBarcodeFiducialType, nBulkFeederXParameterIndex, bCustomWaitingTime, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle, nWaitTime, session)
        { }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nWaitTime, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, (double)0, (double)0, (FiducialType)null, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle) { }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nWaitTime, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, dOffsetBarcodeFiducialX, dOffsetBarcodeFiducialY, objBarcodeFiducialType, null, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle) { }

        /// <summary>
        /// Shorter form without the barcode fields, nBulkFeederXParameterIndex or
        /// bCustomWaitingTime. It forwards (double)0 for both barcode offsets and a null barcode
        /// fiducial type. The zeros become nullable doubles that have values, so initialData
        /// receives OffsetBarcodeFiducialX = 0 and OffsetBarcodeFiducialY = 0 explicitly, while the
        /// null type is skipped. Two more overloads follow in the chain and add nulls for the bulk
        /// index and the custom waiting flag.
        /// </summary>
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle, Session session)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nWaitTime, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, (double)0, (double)0, (FiducialType)null, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle, session)
        { }

        /// <summary>
        /// Adds null for nBulkFeederXParameterIndex and forwards the rest. When initialData is
        /// filled, that null is skipped, so the contract's default bulk index remains.
        /// </summary>
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle, Session session)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nWaitTime, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, dOffsetBarcodeFiducialX, dOffsetBarcodeFiducialY, objBarcodeFiducialType, null, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle, session)
        { }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederOffset(double? dPackAngleTolerance,double? dComponentLocationX,double? dComponentLocationY,double? dComponentLocationZ,int? nWaitTime,int? nComponentCutOffCount,double? dOffsetFiducialX,double? dOffsetFiducialY,ProxyBiz.FiducialType objFiducialType,int? nComponentChangingTime,int? nUserDefinedTapeFeederPickUpPosition,double? dOffsetBarcodeFiducialX,double? dOffsetBarcodeFiducialY,ProxyBiz.FiducialType objBarcodeFiducialType,int? nBulkFeederXParameterIndex,int? nXFeederTravelProfile,int? nPitch,double? dPackXTolerance,double? dPackYTolerance,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nBulkFeederXParameterIndex, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, dOffsetBarcodeFiducialX, dOffsetBarcodeFiducialY, objBarcodeFiducialType, nBulkFeederXParameterIndex, null, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle, nWaitTime) { }

        /// <summary>
        /// Adds null for bCustomWaitingTime and moves nWaitTime from fifth to last place, which
        /// matches the parameter order of the primary session constructor.
        /// </summary>
        public FeederOffset(Nullable<double> dPackAngleTolerance, Nullable<double> dComponentLocationX, Nullable<double> dComponentLocationY, Nullable<double> dComponentLocationZ, Nullable<Int32> nWaitTime, Nullable<Int32> nComponentCutOffCount, Nullable<double> dOffsetFiducialX, Nullable<double> dOffsetFiducialY, FiducialType objFiducialType, Nullable<Int32> nComponentChangingTime, Nullable<Int32> nUserDefinedTapeFeederPickUpPosition, Nullable<double> dOffsetBarcodeFiducialX, Nullable<double> dOffsetBarcodeFiducialY, FiducialType objBarcodeFiducialType, Nullable<Int32> nBulkFeederXParameterIndex, Nullable<Int32> nXFeederTravelProfile, Nullable<Int32> nPitch, Nullable<double> dPackXTolerance, Nullable<double> dPackYTolerance, Nullable<double> dAngle, Session session)
            : this(dPackAngleTolerance, dComponentLocationX, dComponentLocationY, dComponentLocationZ, nComponentCutOffCount, dOffsetFiducialX, dOffsetFiducialY, objFiducialType, nComponentChangingTime, nUserDefinedTapeFeederPickUpPosition, dOffsetBarcodeFiducialX, dOffsetBarcodeFiducialY, objBarcodeFiducialType, nBulkFeederXParameterIndex, null, nXFeederTravelProfile, nPitch, dPackXTolerance, dPackYTolerance, dAngle, nWaitTime, session)
        { }

        #endregion   //Create

        #endregion

        #region Business Rule Properties

        /// <summary>
        /// Assign the angle of rotation (degrees)
        ///
        /// </summary>
        [Documentation("Assign the angle of rotation (degrees)")]
        [DefaultValue(0.0)]
        public double AngleDegrees
        {
            // Reads Angle, which is stored in radians, and multiplies it by Globals.RADTODEG. No
            // service call is made on read.
            get { return Globals.RADTODEG * Angle; }
            // Scales the value by Globals.DEGTORAD and assigns it through the Angle setter. A
            // degree value therefore gets the same equality check, service call and rollback entry
            // as a direct Angle assignment. For example, setting 180 sends 180 × DEGTORAD.
            set { Angle = value * Globals.DEGTORAD; }
        }
        #endregion

        #region Business Rule Methods

        /// <summary>
        /// Called after the SetFeederTolerances(Component) transaction commits. Its single step is
        /// BusinessRuleReload, because the server call itself updates none of this proxy's fields.
        /// </summary>
        private void OnSetFeederTolerancesBusinessRuleCheck(Component component)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Counterpart for the ComponentShape overload, run after SetFeederTolerances2 commits. It
        /// likewise reduces to BusinessRuleReload.
        /// </summary>
        private void OnSetFeederTolerances2BusinessRuleCheck(ComponentShape componentShape)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Asks the service to set this offset's tolerances from a Component. The component is sent
        /// only as its OID, and the service call runs in a committed transaction before the proxy
        /// reloads through the business-rule check.
        /// </summary>
        public void SetFeederTolerances(Component component)
        {
            try
            {
                // paraIncl is an int?, so a null component is sent as a missing value instead of
                // failing here. A component with OID 42 sends 42.
                var paraIncl = (component == null) ? default(int?) : component.OID;
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                // OID, ParentId and ServerObjectId identify this sub-object to the
                                // service. Every channel call in this class passes the same
                                // triple, except the create calls.
                                GetChannel().SetFeederTolerances(OID, ParentId, ServerObjectId, paraIncl);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }

                    } //for

                    // Commit follows the loop. The rule check below runs only once the transaction
                    // has been committed.
                    tx.Commit();
                }  //using
                // Reached only when no exception escaped. After a failed call BusinessRuleReload
                // is skipped, so the proxy is not refreshed.
                OnSetFeederTolerancesBusinessRuleCheck(component);
            }
            catch (Exception ex)
            {
                // Unlike the constructors, this method has no catch-all inside the retry loop. Any
                // non-communication exception, including one from Commit or BusinessRuleReload, is
                // logged here and rethrown.
                Logger.DoLog("FeederOffset:SetFeederTolerances(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same flow as the Component overload, but the channel method is SetFeederTolerances2 and
        /// the ComponentShape's OID is sent. The log text names SetFeederTolerances2 after the
        /// channel method, not after this overload.
        /// </summary>
        public void SetFeederTolerances(ComponentShape componentShape)
        {
            try
            {
                // A null componentShape becomes a null OID, the same as in the Component overload.
                var paraIncl = (componentShape == null) ? default(int?) : componentShape.OID;
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().SetFeederTolerances2(OID, ParentId, ServerObjectId, paraIncl);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }

                    } //for

                    tx.Commit();
                }  //using
                // Runs the ComponentShape hook, which reloads in the same way after the commit.
                OnSetFeederTolerances2BusinessRuleCheck(componentShape);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset:SetFeederTolerances2(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs after SetXFeederTravelProfile commits and reloads through BusinessRuleReload. That
        /// method does not write _fieldXFeederTravelProfile itself.
        /// </summary>
        private void OnSetXFeederTravelProfileBusinessRuleCheck(int xFeederTravelProfile)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Empty hook that receives the pick point by ref. GetFeederPickpoint calls it after
        /// copying the server's coordinates out, so as written the caller receives the server
        /// values unchanged.
        /// </summary>
        private void OnGetFeederPickpointBusinessRuleCheck(DIPF pDipf, ref double dXPoint, ref double dYPoint) {}

        /// <summary>
        /// The formatter calls this once the object graph has been deserialized. The proxy is bound
        /// to the session used for deserialization before anything else, because the cache
        /// registration that follows goes through _session.
        /// </summary>
        void IDeserializationCallback.OnDeserialization( object sender )
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null)
            {
                // Resource objects are registered in the static non-server cache under their OID,
                // the same registration that LoadData performs. A deserialized resource can then
                // be found through the session cache.
                if (IsResourceObject)
                    _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are reattached last, once the session and the cache entry are in place.
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Initializator Strategies

        #region Common Methods By Strategies
        #endregion

        #region BaseObject

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use FeederOffset(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederOffset(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FeederOffset()
        {
            // Sessionless constructor. No session is passed to the base, so SessionInstance is
            // whatever the base provides by default. The service creates a record from its own
            // defaults through Create(), and LoadData copies that record in.
            using (var tx = new TransactionScope(SessionInstance))
            {

                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            // Create() takes no parent OID, so the record is made standalone
                            // rather than under a package.
                            LoadData(GetChannel().Create());
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset(): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                tx.Commit();
            }  //using
        }

        #endregion BaseObject

        #region ParentObject

        /// <summary>
        /// Creates the record under a ComponentPackage. Liveness checks, retry bookkeeping and the
        /// transaction all use initObj.SessionInstance, and the service receives the package OID as
        /// the parent. A null initObj throws NullReferenceException at the first line, before any
        /// service call.
        /// </summary>
        public FeederOffset(ComponentPackage initObj)
        {
            using (var tx = new TransactionScope(initObj.SessionInstance))
            {

                for (int attempts = 0; attempts < initObj.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (initObj.SessionInstance.IsServiceAlive == false && initObj.SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref attempts);
                        else
                        {
                            // Create(initObj.OID) returns the new child record. LoadData then sets
                            // this proxy's OID and fields from it.
                            LoadData(GetChannel().Create(initObj.OID));
                            initObj.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, initObj.SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, initObj.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset(ProxyBiz.ComponentPackage initObj): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                tx.Commit();
            }  //using
        }

        #endregion ParentObject

        #region FlatObject

        /// <summary>
        /// Creates a standalone record through Create() against the given session. This is the
        /// session-aware counterpart of the parameterless constructor.
        /// </summary>
        public FeederOffset(Session session) //change - create - single object
            : base(session)
        {
            using (var tx = new TransactionScope(SessionInstance))
            {

                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            LoadData(GetChannel().Create());
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                tx.Commit();
            }  //using
        }

        /// <summary>
        /// Creates the record under initObj, but unlike the single-argument form it uses the
        /// session argument for the transaction and the retries. initObj supplies only its OID, so
        /// a null initObj fails when the create call reads initObj.OID, and that failure is logged
        /// and rethrown.
        /// </summary>
        public FeederOffset(ComponentPackage initObj, Session session) //SpecificParent //change - create - single object
            : base(session)
        {
            using (var tx = new TransactionScope(SessionInstance))
            {

                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            LoadData(GetChannel().Create(initObj.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                tx.Commit();
            }  //using
        }
        #endregion FlatObject

        #region Internal Object

        /// <summary>
        /// Wraps data the service has already returned for a child, so no service call is made. The
        /// parent is set first, then LoadData fills the fields, then the proxy is added to the
        /// parent's sub-object cache.
        /// </summary>
        internal FeederOffset(Contracts.Data.Business.Objects.FeederOffset data, IObject parent, Session session) //add - GetChild
            : base(session)
        {
            // The parent is attached before LoadData, so it is already in place when LoadData and
            // the cache call run. The false flag is passed to SetParent as it stands.
            SetParent(parent, false);
            LoadData(data);
            // Cache registration comes last, after the OID and fields have been loaded.
            AddToServerObjectSubObjectCache(parent);
        }

        internal FeederOffset(Contracts.Data.Business.Objects.FeederOffset data, IObject parent, AssociationId aid, Session session) //add - GetChild
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid records the AssociationId given by the caller. OnUpdatedAssociation later sends
            // it to the service cast to int.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification instead of from data. The base receives the
        /// notification, the type is fixed to FeederOffset, and any bundled update packets are
        /// applied through ProcessUpdateNotification before the object is marked as loaded.
        /// </summary>
        internal FeederOffset(IObject parent, NotificationCreateSubObject notificationCreate, Session session) //Notification - OnCreatedNotification
            : base(session, notificationCreate)
        {
            SetParent(parent, false);

            UpdateObjectType(ObjectType.FeederOffset);

            // NotificationUpdate may be null. In that case no packets are applied and the fields
            // keep their initializer defaults.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // IsLoaded is set before the cache call, so the object counts as loaded whether or not
            // update packets arrived.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Makes a child proxy for the parent without a service call or data. The fields keep their
        /// initializer values, for example PackAngleTolerance 30 and ComponentCutOffCount 4, and
        /// the object is still flagged IsLoaded.
        /// </summary>
        internal FeederOffset(IObject parent, AssociationId aid, Session session)  //CreateAndLoadChildFromParent
            : base(session)
        {
            SetParent(parent, false);

            UpdateObjectType(ObjectType.FeederOffset);

            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion Internal

        #endregion Initializator Strategies

        #region Reload

        /// <summary>
        /// Fetches the current record again and overwrites the fields through LoadData. There is no
        /// TransactionScope, because nothing is written, and a successful call leaves by return
        /// instead of break.
        /// </summary>
        public override void Reload() //NonHierarchicalCreatable I
        {
            for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                    else
                    {
                        var resultSet = GetChannel().Reload(OID, ParentId, ServerObjectId);

                        // LoadData returns early for a resource object that is already loaded, so
                        // Reload leaves such an object's fields unchanged.
                        LoadData(resultSet);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                }
                catch (SocketException soex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FeederOffset.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            } //for
        }  //Reload

        #endregion Reload

        #region LoadData

        /// <summary>
        /// Entry point for base-class code that holds a general ObjectBase. Data of any other
        /// contract type is ignored without an exception and without any change.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var descendantData = data as Contracts.Data.Business.Objects.FeederOffset;
            if (descendantData != null)
            {
                LoadData(descendantData);
            }
        }

        /// <summary>
        /// Copies a contract record into the proxy under LockObject, so two loads cannot
        /// interleave. The order matters: OID first, then the primitive fields, then cache
        /// registration and base data, then the couplers, and IsLoaded last.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.FeederOffset data)
        {
            lock (LockObject)
            {
                // data.OID is read here before any check, so a null data throws
                // NullReferenceException inside the lock.
                Logger.DoLog("Loading FeederOffset with OID: {0}", data.OID);

                // A resource object that is already loaded is not overwritten. A non-resource
                // object is reloaded on every call.
                if (IsLoaded && IsResourceObject) return;
                // IsLoaded stays false while the fields are replaced and becomes true again only
                // at the end. An exception in between leaves it false.
                IsLoaded = false;

                //Re-map OIDs, if required (used after offline checkin of "add(ed) objects")
                if (data.OID < 0)
                {
                    // A negative OID that has an entry in MapOids is replaced by the mapped OID.
                    // For example, -3 mapped to 1507 makes the proxy's OID 1507. A negative OID
                    // without an entry is kept. The incoming data object itself is modified.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }

                // SetOid runs before the cache calls below, which key the proxy by OID.
                SetOid(data.OID);

                _fieldPackAngleTolerance = data.PackAngleTolerance;
                _fieldComponentLocationX = data.ComponentLocationX;
                _fieldComponentLocationY = data.ComponentLocationY;
                _fieldComponentLocationZ = data.ComponentLocationZ;
                _fieldComponentCutOffCount = data.ComponentCutOffCount;
                _fieldOffsetFiducialX = data.OffsetFiducialX;
                _fieldOffsetFiducialY = data.OffsetFiducialY;
                _fieldComponentChangingTime = data.ComponentChangingTime;
                _fieldUserDefinedTapeFeederPickUpPosition = data.UserDefinedTapeFeederPickUpPosition;
                _fieldOffsetBarcodeFiducialX = data.OffsetBarcodeFiducialX;
                _fieldOffsetBarcodeFiducialY = data.OffsetBarcodeFiducialY;
                _fieldBulkFeederXParameterIndex = data.BulkFeederXParameterIndex;
                _fieldCustomWaitingTime = data.CustomWaitingTime;
                _fieldXFeederTravelProfile = data.XFeederTravelProfile;
                _fieldPitch = data.Pitch;
                _fieldPackXTolerance = data.PackXTolerance;
                _fieldPackYTolerance = data.PackYTolerance;
                _fieldAngle = data.Angle;
                _fieldWaitTime = data.WaitTime;

                // Registers the proxy as a newly created non-server object under its OID before
                // base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // The coupler receives the referenced OID and the cached object is cleared. The
                // FiducialType getter then resolves the object again on its next read instead of
                // keeping one from an earlier load.
                _fieldFiducialTypeId.SetOID(data.FiducialType, SessionInstance);
                _fieldFiducialType = null;

                // Same reset for the barcode reference.
                _fieldBarcodeFiducialTypeId.SetOID(data.BarcodeFiducialType, SessionInstance);
                _fieldBarcodeFiducialType = null;

                // Resource objects also go into the static non-server cache, which
                // OnDeserialization fills as well.
                if (IsResourceObject)
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                UpdateObjectType(ObjectType.FeederOffset);

                // OnLoadDataComplete still sees IsLoaded as false. It turns true right after this
                // call.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        #endregion



        #region Properties

        #region Normal Properties
        #endregion

        #region Has Properties
        #endregion

        #region Has One Attribute Setup Properties

        #region Get

        #endregion Get

        #region Set

        #endregion Set

        #endregion Has One Attribute Setup Properties

        #region Has One Properties

        /// <summary>
        /// Acceptable angle deviation (in degrees) a component in a reserve is permitted by the vision system. Values set in ComponentPackage's ToleranceAngle property will overwrite values set in this property.Note:  Only PackAngleTolerance and ToleranceAngle (ComponentPackage) work with degrees rather than radians.
        /// </summary>
        [RangeValue(0.01, 35.0)]

        [DefaultValue(30)]

        [Documentation("Acceptable angle deviation (in degrees) a component in a reserve is permitted by the vision system. Values set in ComponentPackage's ToleranceAngle property will overwrite values set in this property.Note:  Only PackAngleTolerance and ToleranceAngle (ComponentPackage) work with degrees rather than radians.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double PackAngleTolerance
        {
            get
            {
                 return _fieldPackAngleTolerance;
            }

            // Pattern shared by the primitive model setters: return if the value is equal, open a
            // transaction, call the service, record the old value with RollbackManager, then
            // assign. Because the service call comes first, a failure leaves both the field and
            // the rollback log untouched.
            set
            {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so repeating
                // either assignment is a no-op with no service call.
                if (_fieldPackAngleTolerance.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                // The RangeValue bounds of 0.01 to 35 are not checked here. The
                                // value goes to the service as given, so 40 would be sent
                                // unchanged.
                                GetChannel().set_PackAngleTolerance( OID, ParentId, ServerObjectId, value );

                                // RollbackManager receives the value from before the change, keyed
                                // by PropertyId.FeederOffset_PackAngleTolerance. IUndo.Undo later
                                // restores it into this field by the same id.
                                RollbackManager.Set( _fieldPackAngleTolerance, PropertyId.FeederOffset_PackAngleTolerance, this );
                                _fieldPackAngleTolerance = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Non-communication failures stop the setter at once, and the
                            // transaction is left uncommitted.
                            Logger.DoLog("FeederOffset:double PackAngleTolerance: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Use this property to adjust the X coordinate from which a component will be picked up in a feeder (X is the direction of board travel).    Values set in ComponentPackage's Offset X property will overwrite values set those set in this property.
        /// </summary>
        [RangeValue(-999.999, 999.999)]

        [DefaultValue(0)]

        [Documentation("Use this property to adjust the X coordinate from which a component will be picked up in a feeder (X is the direction of board travel).    Values set in ComponentPackage's Offset X property will overwrite values set those set in this property.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double ComponentLocationX
        {
            get
            {
                 return _fieldComponentLocationX;
            }

            // Same pattern for the X pick-up offset. The declared range of -999.999 to 999.999 is
            // left to the service, as in the other setters.
            set
            {
                if (_fieldComponentLocationX.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_ComponentLocationX( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldComponentLocationX, PropertyId.FeederOffset_ComponentLocationX, this );
                                // The field changes only after both the service call and the
                                // rollback entry have succeeded. A value for which the service
                                // call threw is therefore not shown by the getter.
                                _fieldComponentLocationX = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double ComponentLocationX: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Use this property to adjust the Y coordinate from which a component will be picked up in a feeder (Y is perpendicular to the direction of board travel).  Values set in ComponentPackage's Offset Y property will overwrite values set those set in this property.
        /// </summary>
        [RangeValue(-999.999, 999.999)]

        [DefaultValue(0)]

        [Documentation("Use this property to adjust the Y coordinate from which a component will be picked up in a feeder (Y is perpendicular to the direction of board travel).  Values set in ComponentPackage's Offset Y property will overwrite values set those set in this property.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double ComponentLocationY
        {
            get
            {
                 return _fieldComponentLocationY;
            }

            // Same flow for Y. The X, Y and Z location setters differ only in the channel method
            // and the PropertyId.
            set
            {
                if (_fieldComponentLocationY.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_ComponentLocationY( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldComponentLocationY, PropertyId.FeederOffset_ComponentLocationY, this );
                                _fieldComponentLocationY = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double ComponentLocationY: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Use this property to adjust the Z coordinate from which a component will be picked up in a feeder. By setting this property to 1.0, for example, ensures a component will be picked up 1 mm above its nominal position.  Values set in ComponentPackage's Offset Z property will overwrite values set those set in this property.
        /// </summary>
        [RangeValue(-999.999, 999.999)]

        [DefaultValue(0)]

        [Documentation("Use this property to adjust the Z coordinate from which a component will be picked up in a feeder. By setting this property to 1.0, for example, ensures a component will be picked up 1 mm above its nominal position.  Values set in ComponentPackage's Offset Z property will overwrite values set those set in this property.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double ComponentLocationZ
        {
            get
            {
                 return _fieldComponentLocationZ;
            }

            // The Z setter follows the same order. Equals compares exactly, so 1.0 and
            // 1.0000000001 count as different and trigger a service call.
            set
            {
                if (_fieldComponentLocationZ.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_ComponentLocationZ( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldComponentLocationZ, PropertyId.FeederOffset_ComponentLocationZ, this );
                                _fieldComponentLocationZ = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double ComponentLocationZ: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// No of components on the tape after which the tape will be cut
        /// </summary>
        [RangeValue(1, 255)]

        [DefaultValue(4)]

        [Documentation("No of components on the tape after which the tape will be cut")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public int ComponentCutOffCount
        {
            get
            {
                 return _fieldComponentCutOffCount;
            }

            // int.Equals is plain equality. The declared range is 1 to 255, but the setter would
            // still send 0 to the service.
            set
            {
                if (_fieldComponentCutOffCount.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_ComponentCutOffCount( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldComponentCutOffCount, PropertyId.FeederOffset_ComponentCutOffCount, this );
                                _fieldComponentCutOffCount = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int ComponentCutOffCount: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Offset Vector X of optional fiducial measured from Pickup point.
        /// </summary>
        [RangeValue(0, 100)]

        [DefaultValue(0)]

        [Documentation("Offset Vector X of optional fiducial measured from Pickup point.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double OffsetFiducialX
        {
            get
            {
                 return _fieldOffsetFiducialX;
            }

            // Declared range 0 to 100, narrower than the barcode offsets' -500 to 500. Neither
            // range is checked in the setter.
            set
            {
                if (_fieldOffsetFiducialX.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_OffsetFiducialX( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldOffsetFiducialX, PropertyId.FeederOffset_OffsetFiducialX, this );
                                _fieldOffsetFiducialX = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double OffsetFiducialX: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Offset Vector Y of optional fiducial measured from Pickup point.
        /// </summary>
        [RangeValue(0, 100)]

        [DefaultValue(0)]

        [Documentation("Offset Vector Y of optional fiducial measured from Pickup point.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double OffsetFiducialY
        {
            get
            {
                 return _fieldOffsetFiducialY;
            }

            // Y counterpart of OffsetFiducialX, with the same range and flow.
            set
            {
                if (_fieldOffsetFiducialY.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_OffsetFiducialY( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldOffsetFiducialY, PropertyId.FeederOffset_OffsetFiducialY, this );
                                _fieldOffsetFiducialY = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double OffsetFiducialY: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Use TypeRef object property to maintain a connection to a live 'type' object (e.g., StationType for Station).
        ///
        /// </summary>
        [Documentation("Use TypeRef object property to maintain a connection to a live 'type' object (e.g., StationType for Station).")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]

        [DefaultValue((string)null)]

        [PropertyStereoType(PropertyType.Coupler)]
        [Model(true)]
        public FiducialType FiducialType
        {
            // Resolves the reference lazily. When no object is cached and the coupler is loaded,
            // GetOrCreateServerFromCoupler produces the FiducialType and the result is kept in
            // _fieldFiducialType. When the coupler is not loaded, the getter returns null.
            get
            {
                try
                {
                    if(_fieldFiducialType== null)
                    {
                        if (_fieldFiducialTypeId.IsLoaded)
                        {
                            _fieldFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                        }
                    }
                    return _fieldFiducialType;
                }
                catch(Exception ex)
                {
                    Logger.DoLog("FeederOffset:ProxyBiz.FiducialType FiducialType: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            set
            {
                // The early exit covers two cases: the cached object equals value, or the coupler
                // is not loaded and value is null. A null cache with a loaded coupler matches
                // neither case, so assigning the current object before the getter has resolved it
                // still makes a service call.
                if (((_fieldFiducialType != null) && (_fieldFiducialType.Equals(value)) || ((_fieldFiducialTypeId.IsLoaded == false) && (value == null)))) return;

                // ValidateObjectSessionInstances runs before the transaction opens, so the session
                // check on value happens before any service call.
                ValidateObjectSessionInstances(value);

                using (var tx = new TransactionScope(SessionInstance))
                {
                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                if (value != null)
                                {
                                    // A non-null value is sent as its OID through
                                    // set_FiducialTypeRef. The coupler is updated before the
                                    // rollback entry, and the cached object after it.
                                    GetChannel().set_FiducialTypeRef(OID, ParentId, ServerObjectId, value.OID);

                                    _fieldFiducialTypeId.SetOID(value.OID, SessionInstance);
                                    // The rollback entry stores the previously cached object. Undo
                                    // casts it back to FiducialType and resets the coupler's OID
                                    // from it.
                                    RollbackManager.Set(_fieldFiducialType, PropertyId.FeederOffset_FiducialTypeRef, this);
                                    _fieldFiducialType = value;
                                }
                                else
                                {
                                    // Clearing uses a different channel method, set_FiducialType
                                    // with null, and the coupler is then set to OID 0.
                                    GetChannel().set_FiducialType(OID, ParentId, ServerObjectId, null);

                                    _fieldFiducialTypeId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(_fieldFiducialType, PropertyId.FeederOffset_FiducialTypeRef, this);
                                    _fieldFiducialType = null;
                                }

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:ProxyBiz.FiducialType FiducialType: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// This time describes the time needed to switch from another component sort to this one. (e.g. level change.) This time is introduced to enable the user to adjust the timing for the wafer feeder.
        /// </summary>
        [RangeValue(0, 9999)]

        [DefaultValue(15)]

        [Documentation("This time describes the time needed to switch from another component sort to this one. (e.g. level change.) This time is introduced to enable the user to adjust the timing for the wafer feeder.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public int ComponentChangingTime
        {
            get
            {
                 return _fieldComponentChangingTime;
            }

            // Range 0 to 9999 with an initial value of 15. Because the service is called first, a
            // failed call leaves the current value in the field.
            set
            {
                if (_fieldComponentChangingTime.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_ComponentChangingTime( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldComponentChangingTime, PropertyId.FeederOffset_ComponentChangingTime, this );
                                _fieldComponentChangingTime = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int ComponentChangingTime: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Contains the pick up position value of a tape feeder, in case it had been changed from the calculated default value. 0 represents an unchanged value.
        /// </summary>
        [RangeValue(0, 999)]

        [DefaultValue(0)]

        [Documentation("Contains the pick up position value of a tape feeder, in case it had been changed from the calculated default value. 0 represents an unchanged value.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public int UserDefinedTapeFeederPickUpPosition
        {
            get
            {
                 return _fieldUserDefinedTapeFeederPickUpPosition;
            }

            // Holds the user override, for which 0 is the documented unchanged value. The
            // effective positions are read separately through TapeFeederPickUpPosition and
            // AutomaticTapeFeederPickUpPosition, which query the service on each read.
            set
            {
                if (_fieldUserDefinedTapeFeederPickUpPosition.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_UserDefinedTapeFeederPickUpPosition( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldUserDefinedTapeFeederPickUpPosition, PropertyId.FeederOffset_UserDefinedTapeFeederPickUpPosition, this );
                                _fieldUserDefinedTapeFeederPickUpPosition = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int UserDefinedTapeFeederPickUpPosition: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Offset Vector X of optional barcode fiducial measured from pickup point.
        /// </summary>
        [RangeValue(-500, 500)]

        [DefaultValue(0)]

        [Documentation("Offset Vector X of optional barcode fiducial measured from pickup point.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double OffsetBarcodeFiducialX
        {
            get
            {
                 return _fieldOffsetBarcodeFiducialX;
            }

            // Declared range -500 to 500, so negative offsets are expected here, unlike
            // OffsetFiducialX. The flow is the same as the other primitive setters.
            set
            {
                if (_fieldOffsetBarcodeFiducialX.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_OffsetBarcodeFiducialX( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldOffsetBarcodeFiducialX, PropertyId.FeederOffset_OffsetBarcodeFiducialX, this );
                                _fieldOffsetBarcodeFiducialX = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double OffsetBarcodeFiducialX: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Offset Vector Y of optional barcode fiducial measured from pickup point.
        /// </summary>
        [RangeValue(-500, 500)]

        [DefaultValue(0)]

        [Documentation("Offset Vector Y of optional barcode fiducial measured from pickup point.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public double OffsetBarcodeFiducialY
        {
            get
            {
                 return _fieldOffsetBarcodeFiducialY;
            }

            // Y counterpart of OffsetBarcodeFiducialX.
            set
            {
                if (_fieldOffsetBarcodeFiducialY.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_OffsetBarcodeFiducialY( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldOffsetBarcodeFiducialY, PropertyId.FeederOffset_OffsetBarcodeFiducialY, this );
                                _fieldOffsetBarcodeFiducialY = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double OffsetBarcodeFiducialY: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Reference to the optional barcode fiducial type.
        /// </summary>
        [Documentation("Reference to the optional barcode fiducial type.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]

        [DefaultValue((string)null)]

        [PropertyStereoType(PropertyType.Coupler)]
        [Model(true)]
        public FiducialType BarcodeFiducialType
        {
            // Mirrors the FiducialType getter, using the barcode coupler and cache. Errors raised
            // while resolving the coupler are logged and rethrown.
            get
            {
                try
                {
                    if(_fieldBarcodeFiducialType== null)
                    {
                        if (_fieldBarcodeFiducialTypeId.IsLoaded)
                        {
                            _fieldBarcodeFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
                        }
                    }
                    return _fieldBarcodeFiducialType;
                }
                catch(Exception ex)
                {
                    Logger.DoLog("FeederOffset:ProxyBiz.FiducialType BarcodeFiducialType: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            set
            {
                // Same early-exit rules as the FiducialType setter, applied to the barcode cache
                // and coupler.
                if (((_fieldBarcodeFiducialType != null) && (_fieldBarcodeFiducialType.Equals(value)) || ((_fieldBarcodeFiducialTypeId.IsLoaded == false) && (value == null)))) return;

                ValidateObjectSessionInstances(value);

                using (var tx = new TransactionScope(SessionInstance))
                {
                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                if (value != null)
                                {
                                    // An object is sent through set_BarcodeFiducialTypeRef.
                                    // Clearing uses set_BarcodeFiducialType with null and sets the
                                    // coupler to OID 0.
                                    GetChannel().set_BarcodeFiducialTypeRef(OID, ParentId, ServerObjectId, value.OID);

                                    _fieldBarcodeFiducialTypeId.SetOID(value.OID, SessionInstance);
                                    RollbackManager.Set(_fieldBarcodeFiducialType, PropertyId.FeederOffset_BarcodeFiducialTypeRef, this);
                                    _fieldBarcodeFiducialType = value;
                                }
                                else
                                {
                                    GetChannel().set_BarcodeFiducialType(OID, ParentId, ServerObjectId, null);

                                    _fieldBarcodeFiducialTypeId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(_fieldBarcodeFiducialType, PropertyId.FeederOffset_BarcodeFiducialTypeRef, this);
                                    _fieldBarcodeFiducialType = null;
                                }

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:ProxyBiz.FiducialType BarcodeFiducialType: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Index of the handling data set which should be used in case of a Bulk Feeder X.
        /// </summary>
        [RangeValue(0, 100)]

        [DefaultValue(0)]

        [Documentation("Index of the handling data set which should be used in case of a Bulk Feeder X.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public int BulkFeederXParameterIndex
        {
            get
            {
                 return _fieldBulkFeederXParameterIndex;
            }

            // Declared range 0 to 100 and initial value 0. The flow is the same service-first
            // order with a rollback entry.
            set
            {
                if (_fieldBulkFeederXParameterIndex.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_BulkFeederXParameterIndex( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldBulkFeederXParameterIndex, PropertyId.FeederOffset_BulkFeederXParameterIndex, this );
                                _fieldBulkFeederXParameterIndex = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int BulkFeederXParameterIndex: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Specifies if the waiting time value is customized (always true for linear reserves, optionally on tape reserves)
        /// </summary>
        [DefaultValue(false)]

        [Documentation("Specifies if the waiting time value is customized (always true for linear reserves, optionally on tape reserves)")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public bool CustomWaitingTime
        {
            get
            {
                 return _fieldCustomWaitingTime;
            }

            // bool.Equals makes a repeated true or false a no-op. This setter does not touch
            // WaitTime or UseDefaultWaitTime, which are set separately.
            set
            {
                if (_fieldCustomWaitingTime.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_CustomWaitingTime( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldCustomWaitingTime, PropertyId.FeederOffset_CustomWaitingTime, this );
                                _fieldCustomWaitingTime = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:bool CustomWaitingTime: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Declared range 1 to 1000, with the field initialised to 1. SetXFeederTravelProfile is a
        /// separate service operation that does not go through this property.
        /// </summary>
        [RangeValue(1, 1000)]

        [DefaultValue(1)]

        [Documentation("")]
        [Model(true)]
        public int XFeederTravelProfile
        {
            get
            {
                 return _fieldXFeederTravelProfile;
            }

            // Writes through set_XFeederTravelProfile and records a rollback entry.
            // SetXFeederTravelProfile records none and leaves the field to BusinessRuleReload.
            set
            {
                if (_fieldXFeederTravelProfile.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_XFeederTravelProfile( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldXFeederTravelProfile, PropertyId.FeederOffset_XFeederTravelProfile, this );
                                _fieldXFeederTravelProfile = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int XFeederTravelProfile: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Pitch (spacing between successive components).  The pitch values defined in the IFeederOffset of a component overrides the one which is defined in the IFeederOffset of a ComponentShape.
        /// </summary>
        [RangeValue(0, 999)]

        [DefaultValue(0)]

        [Lookup("SupportedPitches")]
        [Documentation("Pitch (spacing between successive components).  The pitch values defined in the IFeederOffset of a component overrides the one which is defined in the IFeederOffset of a ComponentShape.")]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
        [Model(true)]
        public int Pitch
        {
            get
            {
                 return _fieldPitch;
            }

            // Editors offer values from the SupportedPitches lookup, but this setter accepts any
            // int and sends it on. The declared range is 0 to 999.
            set
            {
                if (_fieldPitch.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_Pitch( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldPitch, PropertyId.FeederOffset_Pitch, this );
                                _fieldPitch = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int Pitch: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the x axis (direction of board travel).  Values set in ComponentPackage's ToleranceX property will overwrite values set in this property.
        /// </summary>
        [RangeValue(0.001, 350.0)]

        [DefaultValue(0.5)]

        [Documentation("Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the x axis (direction of board travel).  Values set in ComponentPackage's ToleranceX property will overwrite values set in this property.")]
        [Model(true)]
        public double PackXTolerance
        {
            get
            {
                 return _fieldPackXTolerance;
            }

            // Initial value 0.5, declared range 0.001 to 350. A 0 passes the Equals check when it
            // differs from the current value and goes to the service as given.
            set
            {
                if (_fieldPackXTolerance.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_PackXTolerance( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldPackXTolerance, PropertyId.FeederOffset_PackXTolerance, this );
                                _fieldPackXTolerance = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double PackXTolerance: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the Y axis (perpendicular to the direction of board travel).  Values set in ComponentPackage's ToleranceY property will overwrite values set in this property.
        /// </summary>
        [RangeValue(0.001, 350.0)]

        [DefaultValue(0.5)]

        [Documentation("Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the Y axis (perpendicular to the direction of board travel).  Values set in ComponentPackage's ToleranceY property will overwrite values set in this property.")]
        [Model(true)]
        public double PackYTolerance
        {
            get
            {
                 return _fieldPackYTolerance;
            }

            // Y counterpart of PackXTolerance, with the same default and range.
            set
            {
                if (_fieldPackYTolerance.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_PackYTolerance( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldPackYTolerance, PropertyId.FeederOffset_PackYTolerance, this );
                                _fieldPackYTolerance = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double PackYTolerance: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }
        /// <summary>
        /// Angle as expressed in radians to adjust for the component's angle in a feeder. Note: Values set in this property will be overwritten by values set in ComponentPackage's Angle property.
        /// </summary>

        [DefaultValue(0)]

        [Documentation("Angle as expressed in radians to adjust for the component's angle in a feeder. Note: Values set in this property will be overwritten by values set in ComponentPackage's Angle property.")]
        [Model(true)]
        public double Angle
        {
            get
            {
                 return _fieldAngle;
            }

            // The value is in radians, and AngleDegrees also writes through this setter. No
            // RangeValue is declared, so any double, including one beyond a full turn, is sent.
            set
            {
                if (_fieldAngle.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_Angle( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldAngle, PropertyId.FeederOffset_Angle, this );
                                _fieldAngle = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:double Angle: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }

        /// <summary>
        /// Computed by the service and not cached, so each read is a remote call. It has no field,
        /// no PropertyId and no rollback entry.
        /// </summary>
        [Model(false)]
        public bool CanOverrideAutomaticTapeFeederPickUpPosition
        {
            get
            {
                // _ret starts as false, and the getter returns false if the loop ends without a
                // successful call.
                var _ret = false;
                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            _ret = GetChannel().get_CanOverrideAutomaticTapeFeederPickUpPosition(OID, ParentId, ServerObjectId);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset:bool CanOverrideAutomaticTapeFeederPickUpPosition: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                return _ret;
            }
        }

        /// <summary>
        /// Both reading and writing go to the service. There is no local field, so the next read
        /// after a write fetches the value again.
        /// </summary>
        [Model(false)]
        public bool UseAutomaticTapeFeederPickupPosition
        {
            get
            {
                var _ret = false;
                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            _ret = GetChannel().get_UseAutomaticTapeFeederPickupPosition(OID, ParentId, ServerObjectId);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset:bool UseAutomaticTapeFeederPickupPosition: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                return _ret;
            }
            // There is no Equals check and no RollbackManager entry. Each assignment, even of the
            // current value, costs a transaction and a service call, and Undo has no record of it.
            set
            {
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                               GetChannel().set_UseAutomaticTapeFeederPickupPosition( OID, ParentId, ServerObjectId, value );

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:bool UseAutomaticTapeFeederPickupPosition: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }

        /// <summary>
        /// The getter returns 0 if the loop ends without a successful call, since _ret starts at 0.
        /// </summary>
        [Model(false)]
        public int TapeFeederPickUpPosition
        {
            get
            {
                var _ret = 0;
                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            _ret = GetChannel().get_TapeFeederPickUpPosition(OID, ParentId, ServerObjectId);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset:int TapeFeederPickUpPosition: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                return _ret;
            }
            // Writes through set_TapeFeederPickUpPosition. This setter updates neither
            // _fieldUserDefinedTapeFeederPickUpPosition nor any other field.
            set
            {
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                               GetChannel().set_TapeFeederPickUpPosition( OID, ParentId, ServerObjectId, value );

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int TapeFeederPickUpPosition: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }

        /// <summary>
        /// Read-only query for the position computed by the service. It returns 0 when no call
        /// succeeds, and there is no local copy.
        /// </summary>
        [Model(false)]
        public int AutomaticTapeFeederPickUpPosition
        {
            get
            {
                var _ret = 0;
                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                        else
                        {
                            _ret = GetChannel().get_AutomaticTapeFeederPickUpPosition(OID, ParentId, ServerObjectId);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset:int AutomaticTapeFeederPickUpPosition: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                return _ret;
            }
        }

        /// <summary>
        /// Time (in ms) the Head is waiting for the component to be available for pick up. Values set in ComponentPackage's WaitTime property will overwrite values set those set in this property.
        /// </summary>
        [RangeValue(0, 360000)]

        [DefaultValue(0)]

        [Documentation("Time (in ms) the Head is waiting for the component to be available for pick up. Values set in ComponentPackage's WaitTime property will overwrite values set those set in this property.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public int WaitTime
        {
            get
            {
                 return _fieldWaitTime;
            }

            // Time in milliseconds, declared range 0 to 360000. It follows the same service-first
            // setter order with a rollback entry under FeederOffset_WaitTime.
            set
            {
                if (_fieldWaitTime.Equals(value)) return;

                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().set_WaitTime( OID, ParentId, ServerObjectId, value );

                                RollbackManager.Set( _fieldWaitTime, PropertyId.FeederOffset_WaitTime, this );
                                _fieldWaitTime = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:int WaitTime: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }

        /// <summary>
        /// Read and written only through the service, like UseAutomaticTapeFeederPickupPosition.
        /// The getter returns false when no call succeeds.
        /// </summary>
        [Model(false)]
        public bool UseDefaultWaitTime
        {
            get
            {
                var _ret = false;
                for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                       else
                        {
                            _ret = GetChannel().get_UseDefaultWaitTime(OID, ParentId, ServerObjectId);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                    }
                    catch (SocketException soex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FeederOffset:bool UseDefaultWaitTime: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                } //for

                return _ret;
            }
            // Has no equality check and no rollback entry, so each assignment reaches the service
            // and cannot be undone through IUndo.
            set
            {
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                               GetChannel().set_UseDefaultWaitTime( OID, ParentId, ServerObjectId, value );

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FeederOffset:bool UseDefaultWaitTime: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }

                    } //for

                    tx.Commit();
                }  //using
            }
        }

        #endregion Has One Properties

        #endregion Properties

        #region Other Methods

        /// <summary>
        /// Sends the current values of both ref arguments to the service and returns what it writes
        /// back. The arguments are copied into locals first and written back only after the commit,
        /// so an exception leaves the caller's variables as they were.
        /// </summary>
        public void CalculateFeederTolerances(DIPF pDipf, ref double dblXYTolerance,ref double dblAngleTolerance)
        {
            try
            {
                // pDipf is sent as its OID, and null sends no OID.
                var paraInfo_0 = (pDipf == null) ? default(int?) : pDipf.OID;
                var paraInfo_1 = (double)dblXYTolerance;
                var paraInfo_2 = (double)dblAngleTolerance;
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                // The channel method fills paraInfo_1 and paraInfo_2 by ref.
                                // Unlike SetFeederTolerances, no business-rule reload follows.
                                GetChannel().CalculateFeederTolerances(OID, ParentId, ServerObjectId, paraInfo_0, ref paraInfo_1, ref paraInfo_2);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }

                    } //for

                    tx.Commit();
                }  //using
                // Copied back after the commit. If the loop ended without a successful call, the
                // caller gets its own inputs back unchanged.
                dblXYTolerance = paraInfo_1;
                dblAngleTolerance = paraInfo_2;
            }
            catch (Exception ex)
            {
                // A single catch-all wraps the whole operation, so a non-communication error from
                // the channel or from Commit is logged here and rethrown.
                Logger.DoLog("FeederOffset.CalculateFeederTolerances(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same ref round trip for a pick point. X and Y go to the service with the DIPF's OID,
        /// come back after the commit, and are then handed to
        /// OnGetFeederPickpointBusinessRuleCheck.
        /// </summary>
        public void GetFeederPickpoint(DIPF pDipf, ref double dXPoint,ref double dYPoint)
        {
            try
            {
                var paraInfo_0 = (pDipf == null) ? default(int?) : pDipf.OID;
                var paraInfo_1 = (double)dXPoint;
                var paraInfo_2 = (double)dYPoint;
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().GetFeederPickpoint(OID, ParentId, ServerObjectId, paraInfo_0, ref paraInfo_1, ref paraInfo_2);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }

                    } //for

                    tx.Commit();
                }  //using
                dXPoint = paraInfo_1;
                dYPoint = paraInfo_2;
                // The hook runs only after the values have been copied into dXPoint and dYPoint.
                OnGetFeederPickpointBusinessRuleCheck(pDipf, ref dXPoint,ref dYPoint);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.GetFeederPickpoint(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Service operation that takes an int and is distinct from the XFeederTravelProfile
        /// property. It has no equality check, no rollback entry and no direct field update, and
        /// BusinessRuleReload runs after the commit.
        /// </summary>
        public void SetXFeederTravelProfile(int xFeederTravelProfile)
        {
            try
            {
                var paraIncl = xFeederTravelProfile;
                using (var tx = new TransactionScope(SessionInstance))
                {

                    for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                            else
                            {
                                GetChannel().SetXFeederTravelProfile(OID, ParentId, ServerObjectId, paraIncl);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                        }
                        catch (SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                        }

                    } //for

                    tx.Commit();
                }  //using
                OnSetXFeederTravelProfileBusinessRuleCheck(xFeederTravelProfile);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.SetXFeederTravelProfile(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion Other Methods

        #region Notifications

        #region Associations

        /// <summary>
        /// Tells the service that this child's association changed. The call runs without a
        /// transaction and returns nothing. Success leaves by return, and a non-communication error
        /// is logged and rethrown.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            for (int attempts = 0; attempts < SessionInstance.MaxNumberOfRetryAttempts; attempts++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempts);
                    else
                    {
                        // The object's own OID, its parent and its server object are sent,
                        // together with the association id as an int.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid );

                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, cex, SessionInstance);
                }
                catch (SocketException soex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, soex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FeederOffset.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }

            } //for
        }  //AssociationChanged

        /// <summary>
        /// Looks the channel up in SessionManager under the contract name "IFeederOffset" for this
        /// proxy's session. Nothing is stored in the proxy, so each retry attempt asks
        /// SessionManager again.
        /// </summary>
        private IFeederOffset GetChannel()
        {
            return SessionManager.GetChannel<IFeederOffset>( "IFeederOffset", SessionInstance );
        }

        /// <summary>
        /// Exposes the same channel through IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region Update, Create, Delete Notifications

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            var paraAssociation = (AssociationId)notificationCreate.AID_Int;
            // Does no handling of its own: the notification goes to the
            // OnCustomProcessCreateNotification hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }



        /// <summary>
        /// Returns the hook's result unchanged. This class keeps no sub-object collections of its
        /// own to remove from.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies server-side changes to the local fields without any service call or rollback
        /// entry. Packets are processed in order, so the SetVersionAndUpdate calls for one
        /// notification run one after another on the same fields.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket iow in notificationUpdate.Packets)
            {
                // The version is taken per packet and passed to the update helper together with
                // the field.
                int version = iow.Version;

                // PropertyId_Int is cast to PropertyId. Ids that are not listed in this switch go
                // to OnCustomProcessUpdateNotification.
                switch ((PropertyId)iow.PropertyId_Int) //PropertyId
                {
                case PropertyId.FeederOffset_PackAngleTolerance:
                    // The field is passed by ref, so the helper can write it directly together
                    // with the version for this PropertyId.
                    SetVersionAndUpdate(PropertyId.FeederOffset_PackAngleTolerance, version, ref _fieldPackAngleTolerance, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_ComponentLocationX:
                    SetVersionAndUpdate(PropertyId.FeederOffset_ComponentLocationX, version, ref _fieldComponentLocationX, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_ComponentLocationY:
                    SetVersionAndUpdate(PropertyId.FeederOffset_ComponentLocationY, version, ref _fieldComponentLocationY, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_ComponentLocationZ:
                    SetVersionAndUpdate(PropertyId.FeederOffset_ComponentLocationZ, version, ref _fieldComponentLocationZ, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_ComponentCutOffCount:
                    SetVersionAndUpdate(PropertyId.FeederOffset_ComponentCutOffCount, version, ref _fieldComponentCutOffCount, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_OffsetFiducialX:
                    SetVersionAndUpdate(PropertyId.FeederOffset_OffsetFiducialX, version, ref _fieldOffsetFiducialX, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_OffsetFiducialY:
                    SetVersionAndUpdate(PropertyId.FeederOffset_OffsetFiducialY, version, ref _fieldOffsetFiducialY, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_FiducialTypeRef:
                    // Reference changes use SetVersionAndUpdateReference. It receives the cached
                    // object by ref and the coupler, with the new OID as an int.
                    SetVersionAndUpdateReference<FiducialType>(PropertyId.FeederOffset_FiducialTypeRef, version, ref _fieldFiducialType, _fieldFiducialTypeId, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_ComponentChangingTime:
                    SetVersionAndUpdate(PropertyId.FeederOffset_ComponentChangingTime, version, ref _fieldComponentChangingTime, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_UserDefinedTapeFeederPickUpPosition:
                    SetVersionAndUpdate(PropertyId.FeederOffset_UserDefinedTapeFeederPickUpPosition, version, ref _fieldUserDefinedTapeFeederPickUpPosition, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_OffsetBarcodeFiducialX:
                    SetVersionAndUpdate(PropertyId.FeederOffset_OffsetBarcodeFiducialX, version, ref _fieldOffsetBarcodeFiducialX, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_OffsetBarcodeFiducialY:
                    SetVersionAndUpdate(PropertyId.FeederOffset_OffsetBarcodeFiducialY, version, ref _fieldOffsetBarcodeFiducialY, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_BarcodeFiducialTypeRef:
                    SetVersionAndUpdateReference<FiducialType>(PropertyId.FeederOffset_BarcodeFiducialTypeRef, version, ref _fieldBarcodeFiducialType, _fieldBarcodeFiducialTypeId, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_BulkFeederXParameterIndex:
                    SetVersionAndUpdate(PropertyId.FeederOffset_BulkFeederXParameterIndex, version, ref _fieldBulkFeederXParameterIndex, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_CustomWaitingTime:
                    SetVersionAndUpdate(PropertyId.FeederOffset_CustomWaitingTime, version, ref _fieldCustomWaitingTime, (bool)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_XFeederTravelProfile:
                    SetVersionAndUpdate(PropertyId.FeederOffset_XFeederTravelProfile, version, ref _fieldXFeederTravelProfile, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_Pitch:
                    SetVersionAndUpdate(PropertyId.FeederOffset_Pitch, version, ref _fieldPitch, (int)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_PackXTolerance:
                    SetVersionAndUpdate(PropertyId.FeederOffset_PackXTolerance, version, ref _fieldPackXTolerance, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_PackYTolerance:
                    SetVersionAndUpdate(PropertyId.FeederOffset_PackYTolerance, version, ref _fieldPackYTolerance, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_Angle:
                    SetVersionAndUpdate(PropertyId.FeederOffset_Angle, version, ref _fieldAngle, (double)iow.NewValue);
                    break;
                case PropertyId.FeederOffset_WaitTime:
                    SetVersionAndUpdate(PropertyId.FeederOffset_WaitTime, version, ref _fieldWaitTime, (int)iow.NewValue);
                    break;
                default:
                    OnCustomProcessUpdateNotification(iow);
                    break;
                } // switch (iow.PropertyId_Int)
            } // foreach (NotificationUpdatePacket iow in notificationUpdate.Packets)
        } // ProcessUpdateNotification

        #endregion

        #endregion

        #region Find and Related

        #region Find Objects

        /// <summary>
        /// Logging wrapper around InternalFindObject. The finally block logs the outcome even while
        /// an exception is being rethrown, in which case returnObj is still null and "did not find"
        /// is logged after the error.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject returnObj = null;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FeederOffset[{1}]:FindObject({0})", nOid, OID); }

            try
            {
                returnObj = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnObj != null)
                    Logger.DoLog("FeederOffset[{2}].FindObject({0}) found object type: {1}", nOid, returnObj.GetType().Name, OID);
                else
                    Logger.DoLog("FeederOffset[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
            return returnObj;
        }

        /// <summary>
        /// Same wrapper around InternalFindObjectDeep. Because the deep search resolves couplers,
        /// this call can fetch FiducialType objects.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject returnObj = null;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FeederOffset[{1}]:FindObjectDeep({0})", nOid, OID); }

            try
            {
                returnObj = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnObj != null)
                    Logger.DoLog("FeederOffset[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnObj.GetType().Name, OID);
                else
                    Logger.DoLog("FeederOffset[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return returnObj;
        }

        /// <summary>
        /// The dictionary is checked before any logging, so a null dictionary throws
        /// ArgumentNullException with no log entry. The finally block logs the dictionary's count,
        /// which includes entries the caller had already put in.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FeederOffset[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("FeederOffset[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// After the null check, InternalGetChildSubObjects adds this proxy and whatever the hook
        /// adds to the caller's list.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Wrapper around InternalFindServerObject with the same finally-block logging as
        /// FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject returnObj = null;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FeederOffset[{1}]:FindServerObject({0})", nServerObjectId, OID); }

            try
            {
                returnObj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnObj != null)
                    Logger.DoLog("FeederOffset[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnObj.GetType().Name, OID);
                else
                    Logger.DoLog("FeederOffset[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
            return returnObj;
        }

        /// <summary>
        /// The finally block logs bReturnValue, which is still false when an exception is rethrown.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReturnValue = false;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting FeederOffset[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }

            try
            {
               bReturnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("FeederOffset[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturnValue, OID);
            }
            return bReturnValue;
        }

        #endregion  //Find Objects

        #region Find Objects Internal

        /// <summary>
        /// Reverses one property change recorded by RollbackManager, without calling the service.
        /// Only operation[0] is read. For example, undoing a Pitch change from 4 to 8 sets the
        /// field back to 4.
        /// </summary>
        void IUndo.Undo( UndoOperation operation )
        {
            UndoProperty iow = operation[0];
            PropertyId propId = iow.Id;
            // value is an object, so each (double), (int) or (bool) cast below is an unboxing that
            // needs the exact boxed type. A boxed int arriving for a double property would throw
            // InvalidCastException.
            object value = iow.Value;

            switch ( propId )
            {
                case PropertyId.FeederOffset_PackAngleTolerance:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldPackAngleTolerance + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_PackAngleTolerance = _fieldPackAngleTolerance;

                     _fieldPackAngleTolerance = (double)value;

                    // The displaced current value replaces the stored one. Applying the same
                    // operation again therefore swaps back, so after undoing Pitch from 8 to 4,
                    // iow.Value holds 8.
                    value = valueFeederOffset_PackAngleTolerance;
                    break;

                case PropertyId.FeederOffset_ComponentLocationX:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldComponentLocationX + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_ComponentLocationX = _fieldComponentLocationX;

                     _fieldComponentLocationX = (double)value;

                    value = valueFeederOffset_ComponentLocationX;
                    break;

                case PropertyId.FeederOffset_ComponentLocationY:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldComponentLocationY + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_ComponentLocationY = _fieldComponentLocationY;

                     _fieldComponentLocationY = (double)value;

                    value = valueFeederOffset_ComponentLocationY;
                    break;

                case PropertyId.FeederOffset_ComponentLocationZ:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldComponentLocationZ + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_ComponentLocationZ = _fieldComponentLocationZ;

                     _fieldComponentLocationZ = (double)value;

                    value = valueFeederOffset_ComponentLocationZ;
                    break;

                case PropertyId.FeederOffset_ComponentCutOffCount:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldComponentCutOffCount + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_ComponentCutOffCount = _fieldComponentCutOffCount;

                     _fieldComponentCutOffCount = (int)value;

                    value = valueFeederOffset_ComponentCutOffCount;
                    break;

                case PropertyId.FeederOffset_OffsetFiducialX:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetFiducialX + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_OffsetFiducialX = _fieldOffsetFiducialX;

                     _fieldOffsetFiducialX = (double)value;

                    value = valueFeederOffset_OffsetFiducialX;
                    break;

                case PropertyId.FeederOffset_OffsetFiducialY:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetFiducialY + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_OffsetFiducialY = _fieldOffsetFiducialY;

                     _fieldOffsetFiducialY = (double)value;

                    value = valueFeederOffset_OffsetFiducialY;
                    break;

                case PropertyId.FeederOffset_FiducialTypeRef:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldFiducialType + "] Orig Value = [" + value + "].", "Undo" );
                    // For references, the cached object is swapped and the coupler's OID is reset
                    // to match, or to 0 when the restored reference is null. The getter and the
                    // find methods then agree with the restored object.
                    var value_fieldFiducialType = _fieldFiducialType;

                     _fieldFiducialType = (FiducialType)value;
                    if( _fieldFiducialType != null )
                        _fieldFiducialTypeId.SetOID( _fieldFiducialType.OID, SessionInstance );
                    else
                        _fieldFiducialTypeId.SetOID( 0, SessionInstance );

                    value = value_fieldFiducialType;
                    break;

                case PropertyId.FeederOffset_ComponentChangingTime:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldComponentChangingTime + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_ComponentChangingTime = _fieldComponentChangingTime;

                     _fieldComponentChangingTime = (int)value;

                    value = valueFeederOffset_ComponentChangingTime;
                    break;

                case PropertyId.FeederOffset_UserDefinedTapeFeederPickUpPosition:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldUserDefinedTapeFeederPickUpPosition + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_UserDefinedTapeFeederPickUpPosition = _fieldUserDefinedTapeFeederPickUpPosition;

                     _fieldUserDefinedTapeFeederPickUpPosition = (int)value;

                    value = valueFeederOffset_UserDefinedTapeFeederPickUpPosition;
                    break;

                case PropertyId.FeederOffset_OffsetBarcodeFiducialX:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetBarcodeFiducialX + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_OffsetBarcodeFiducialX = _fieldOffsetBarcodeFiducialX;

                     _fieldOffsetBarcodeFiducialX = (double)value;

                    value = valueFeederOffset_OffsetBarcodeFiducialX;
                    break;

                case PropertyId.FeederOffset_OffsetBarcodeFiducialY:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetBarcodeFiducialY + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_OffsetBarcodeFiducialY = _fieldOffsetBarcodeFiducialY;

                     _fieldOffsetBarcodeFiducialY = (double)value;

                    value = valueFeederOffset_OffsetBarcodeFiducialY;
                    break;

                case PropertyId.FeederOffset_BarcodeFiducialTypeRef:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldBarcodeFiducialType + "] Orig Value = [" + value + "].", "Undo" );
                    var value_fieldBarcodeFiducialType = _fieldBarcodeFiducialType;

                     // Same swap for the barcode reference, including the coupler reset.
                     _fieldBarcodeFiducialType = (FiducialType)value;
                    if( _fieldBarcodeFiducialType != null )
                        _fieldBarcodeFiducialTypeId.SetOID( _fieldBarcodeFiducialType.OID, SessionInstance );
                    else
                        _fieldBarcodeFiducialTypeId.SetOID( 0, SessionInstance );

                    value = value_fieldBarcodeFiducialType;
                    break;

                case PropertyId.FeederOffset_BulkFeederXParameterIndex:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldBulkFeederXParameterIndex + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_BulkFeederXParameterIndex = _fieldBulkFeederXParameterIndex;

                     _fieldBulkFeederXParameterIndex = (int)value;

                    value = valueFeederOffset_BulkFeederXParameterIndex;
                    break;

                case PropertyId.FeederOffset_CustomWaitingTime:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldCustomWaitingTime + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_CustomWaitingTime = _fieldCustomWaitingTime;

                     _fieldCustomWaitingTime = (bool)value;

                    value = valueFeederOffset_CustomWaitingTime;
                    break;

                case PropertyId.FeederOffset_XFeederTravelProfile:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldXFeederTravelProfile + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_XFeederTravelProfile = _fieldXFeederTravelProfile;

                     _fieldXFeederTravelProfile = (int)value;

                    value = valueFeederOffset_XFeederTravelProfile;
                    break;

                case PropertyId.FeederOffset_Pitch:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldPitch + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_Pitch = _fieldPitch;

                     _fieldPitch = (int)value;

                    value = valueFeederOffset_Pitch;
                    break;

                case PropertyId.FeederOffset_PackXTolerance:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldPackXTolerance + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_PackXTolerance = _fieldPackXTolerance;

                     _fieldPackXTolerance = (double)value;

                    value = valueFeederOffset_PackXTolerance;
                    break;

                case PropertyId.FeederOffset_PackYTolerance:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldPackYTolerance + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_PackYTolerance = _fieldPackYTolerance;

                     _fieldPackYTolerance = (double)value;

                    value = valueFeederOffset_PackYTolerance;
                    break;

                case PropertyId.FeederOffset_Angle:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldAngle + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_Angle = _fieldAngle;

                     _fieldAngle = (double)value;

                    value = valueFeederOffset_Angle;
                    break;

                case PropertyId.FeederOffset_WaitTime:
                    Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldWaitTime + "] Orig Value = [" + value + "].", "Undo" );
                    var valueFeederOffset_WaitTime = _fieldWaitTime;

                     _fieldWaitTime = (int)value;

                    value = valueFeederOffset_WaitTime;
                    break;
				
                // Ids not handled here go to OnCustomUndo, and its return value is stored back
                // just like the swapped values above.
                default:
                    value = OnCustomUndo(propId, value);
                    break;

            }

            // Writing the displaced value back is what makes the operation reversible.
            iow.Value = value;
        }

        /// <summary>
        /// Shallow search. It matches this proxy's own OID and otherwise defers to
        /// OnInternalFindObject, without examining the fiducial references.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                IObject returnObj = null;



                if (OID == nOid)
                {
                    return this;
                }

                returnObj = OnInternalFindObject(nOid);

                return returnObj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Deep search in this order: own OID, the fiducial type, the barcode fiducial type, then
        /// the hook. Each coupler is resolved to an object when needed, so a search can create or
        /// fetch FiducialType objects as a side effect.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject returnObj = null;



                if (OID == nOid)
                {
                    return this;
                }

                if (_fieldFiducialType == null && _fieldFiducialTypeId.IsLoaded)
                {
                    _fieldFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                }

                if (_fieldFiducialType != null)
                {
                    // The referenced object's own hierarchy is searched before its OID is
                    // compared, so a match inside it is returned first.
                    returnObj = (_fieldFiducialType as InternalIObject).InternalFindObjectDeep(nOid);

                    if (returnObj != null)
                    {
                        return returnObj;
                    }

                    if (_fieldFiducialType.OID == nOid)
                    {
                        return _fieldFiducialType;
                    }

                }
                // Same resolve, descend and compare steps for the barcode reference, which runs
                // only when the normal fiducial type gave no match.
                if (_fieldBarcodeFiducialType == null && _fieldBarcodeFiducialTypeId.IsLoaded)
                {
                    _fieldBarcodeFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
                }

                if (_fieldBarcodeFiducialType != null)
                {
                    returnObj = (_fieldBarcodeFiducialType as InternalIObject).InternalFindObjectDeep(nOid);

                    if (returnObj != null)
                    {
                        return returnObj;
                    }

                    if (_fieldBarcodeFiducialType.OID == nOid)
                    {
                        return _fieldBarcodeFiducialType;
                    }

                }


                returnObj = OnInternalFindObjectDeep(nOid);

                return returnObj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Compares the coupler OIDs directly and resolves an object only on a match, so a miss
        /// costs no lookup. The normal fiducial type is checked before the barcode one, which
        /// decides the result when both hold the same OID.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject returnObj = null;

                if(_fieldFiducialTypeId.IsLoaded && _fieldFiducialTypeId.OID == nServerObjectId)
                {
                    if(_fieldFiducialType == null)
                    {
                        _fieldFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldFiducialType.ObjectType);
                    return _fieldFiducialType;
                }
                if(_fieldBarcodeFiducialTypeId.IsLoaded && _fieldBarcodeFiducialTypeId.OID == nServerObjectId)
                {
                    if(_fieldBarcodeFiducialType == null)
                    {
                        _fieldBarcodeFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldBarcodeFiducialType.ObjectType);
                    return _fieldBarcodeFiducialType;
                }

                returnObj = OnInternalFindServerObject(nServerObjectId);

                return returnObj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Collects referenced server objects together with their depth. The level is raised first,
        /// so a call with level 0 records the fiducial types at level 1 and passes 1 down to their
        /// own walk.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                ++nHierarchyLevel;
                // With bOnlyIncludeLoaded false the coupler is resolved, which may fetch the
                // object. With true, only an object that is already cached is considered.
                if(!bOnlyIncludeLoaded)
                {
                    if (_fieldFiducialType == null && _fieldFiducialTypeId.IsLoaded)
                    {
                        _fieldFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldFiducialTypeId);
                    }
                }
                // Only an object whose IsServerObject is true is recorded and descended into.
                if(_fieldFiducialType != null && _fieldFiducialType.IsServerObject)
                {
                    // ContainsKey keeps the first level recorded for an object. If both references
                    // point to the same FiducialType, it is added once but its children are walked
                    // twice.
                    if(!dictServerObjects.ContainsKey(_fieldFiducialType))
                    {
                        dictServerObjects.Add(_fieldFiducialType, nHierarchyLevel);
                    }

                    (_fieldFiducialType as InternalIObject).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // Same optional resolution for the barcode reference, at the same raised level.
                if(!bOnlyIncludeLoaded)
                {
                    if (_fieldBarcodeFiducialType == null && _fieldBarcodeFiducialTypeId.IsLoaded)
                    {
                        _fieldBarcodeFiducialType = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
                    }
                }
                if(_fieldBarcodeFiducialType != null && _fieldBarcodeFiducialType.IsServerObject)
                {
                    if(!dictServerObjects.ContainsKey(_fieldBarcodeFiducialType))
                    {
                        dictServerObjects.Add(_fieldBarcodeFiducialType, nHierarchyLevel);
                    }

                    (_fieldBarcodeFiducialType as InternalIObject).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The hook receives the raised level as well.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // The flat child list starts with this proxy itself, followed by anything the hook
                // adds.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks its own OID, then each cached fiducial reference's hierarchy and OID, and finally
        /// the hook. Unlike the find methods, it does not resolve the couplers, so a reference
        /// whose object has not been fetched yet is seen only if the hook reports it.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                if(_fieldFiducialType != null)
                {
                    if((_fieldFiducialType as InternalIObject).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (_fieldFiducialType.OID == nOid)
                    {
                        return true;
                    }

                }
                if(_fieldBarcodeFiducialType != null)
                {
                    if((_fieldBarcodeFiducialType as InternalIObject).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (_fieldBarcodeFiducialType.OID == nOid)
                    {
                        return true;
                    }

                }

                // Reached when neither cached reference matched, so the hook's answer becomes the
                // result.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FeederOffset.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion // Find Objects Internal

        #endregion

    }
} // namespace
