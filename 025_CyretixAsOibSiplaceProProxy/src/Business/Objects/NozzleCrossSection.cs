/*
 * Keeps a local copy of one nozzle cross section (shape, inner and outer width and length,
 * separation count) and keeps it in step with a remote service channel. Each setter, constructor,
 * reload and association update runs the same retry loop. If the session is flagged not alive and
 * is not initializing, the loop calls ForceCheckAlive. Otherwise it calls the channel and, on
 * success, marks the session alive. Communication and socket failures go to ReliableChannelHelper,
 * which advances the attempt counter. Setters also record the old value with RollbackManager
 * inside a TransactionScope, so IUndo.Undo can swap it back. LoadData, notifications and Undo
 * write the backing fields directly, without any channel call.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using System.Collections.Generic;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using DataContractBizObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using DataContractBaseClasses = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    
    
    /// <summary>
    ///This object describes an actual cross section of a nozzle.
    ///</summary>
    [Serializable]
    public sealed class NozzleCrossSection : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// The backing fields hold the value last confirmed by the channel, loaded by LoadData, or
        /// written by a notification or by Undo. The initializers (Rectangle, zeros, 2) match the
        /// DefaultValue attributes. They stay in effect only until LoadData, a notification or a
        /// setter replaces them.
        /// </summary>
        private ProxyBizTypes.NozzleCrossSectionShape _fieldShape = ProxyBizTypes.NozzleCrossSectionShape.Rectangle;
        private double _fieldInnerWidth = 0d;
        private double _fieldInnerLength = 0d;
        private double _fieldOuterWidth = 0d;
        private double _fieldOuterLength = 0d;
        /// <summary>
        /// The separation count starts at 2, not 0, which matches the DefaultValue(2) attribute on
        /// SeparationNumber below.
        /// </summary>
        private int _fieldSeparationNumber = 2;
        
        /// <summary>
        /// Shape goes to the server as its integer value through set_Shape_Int, and LoadData reads
        /// it back from Shape_Int. The enum's numeric values are therefore what both sides
        /// exchange.
        /// </summary>
        [System.ComponentModel.DefaultValue(ProxyBizTypes.NozzleCrossSectionShape.Rectangle)]
        [Documentation("Cross section shape, Body shape assigned to nozzle cross section.  (0 -- rectangle, 1 -- ellipse/circle,  2 -- user defined)")]
        [Model(true)]
        public ProxyBizTypes.NozzleCrossSectionShape Shape
        {
            get
            {
                // The getter returns the cached field and never contacts the server; Reload is the
                // way to fetch a fresh value.
                return _fieldShape;
            }
            set
            {
                // An equal value returns before any transaction or network call, so reassigning
                // the current shape leaves no rollback entry behind.
                if(_fieldShape.Equals(value))
                {
                    return;
                }
                
                // The TransactionScope is bound to this object's session. A rethrown exception
                // leaves the using block before Commit is reached.
                using (TransactionScope tx = new TransactionScope(SessionInstance))
                {
                    // The for statement has no increment. nIndex moves only when ForceCheckAlive
                    // or HandleCommunicationError change it through ref, so those helpers decide
                    // how many passes run before MaxNumberOfRetryAttempts ends the loop.
                    for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // A session flagged dead is probed again unless it is still
                            // initializing. During initialization the call goes straight to the
                            // channel even though IsServiceAlive is false.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                                // continue re-tests the loop condition, so the channel call is
                                // attempted again only if the probe left nIndex below the limit.
                                continue;
                            }
                            // The order is server first, rollback record second, field third. If
                            // the channel call throws, neither RollbackManager nor _fieldShape has
                            // changed, so the local copy never holds a value the server did not
                            // accept.
                            GetChannel().set_Shape_Int(OID, ParentId, ServerObjectId, (int)value);
                            // RollbackManager receives the old value, which is still in the field
                            // at this point, together with the property id. Undo later matches
                            // that id to pick the field it restores.
                            RollbackManager.Set(_fieldShape, ProxyTypes.PropertyId.NozzleCrossSection_Shape, this);
                            _fieldShape = value;
                            // A successful call marks the service alive again, which lets the next
                            // operation on this session skip the ForceCheckAlive probe.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // A WCF CommunicationException is handed to the helper with nIndex by
                            // reference, and the loop then repeats instead of surfacing the error.
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                            continue;
                        }
                        catch (System.Net.Sockets.SocketException sockEx)
                        {
                            // Raw socket failures get the same retry treatment as WCF
                            // communication errors, through the same helper and counter.
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged at Fatal and rethrown. That ends the
                            // loop at once with no retry and skips tx.Commit.
                            Logger.DoLog("NozzleCrossSection:ProxyBizTypes.NozzleCrossSectionShape Shape: Got exception!", Logger.LogLevel.Fatal ,  ex );
                            throw;
                        }
                    }
                    // Commit is reached only when the loop ends without a rethrown exception.
                    tx.Commit();
                }
            }
        }
        
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Inner width of a nozzle cross section. Default: 0.0For rectangle, it stands for the width of the inner contour;for ellipse/circle, it stands for the 1st diameter of the inner contour")]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double InnerWidth
        {
            get
            {
                return _fieldInnerWidth;
            }
            set
            {
                // double.Equals treats two NaN values as equal and 0.0 as equal to -0.0. So
                // setting NaN over NaN, or -0.0 over 0.0, returns here with no server call and no
                // rollback entry.
                if(_fieldInnerWidth.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope tx = new TransactionScope(SessionInstance))
                {
                    // This is the same retry loop as in Shape: the counter only advances inside
                    // the helper calls that receive it by reference.
                    for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                                continue;
                            }
                            // The width goes to set_InnerWidth as a double. The rollback record
                            // and the field update follow only after that call returns.
                            GetChannel().set_InnerWidth(OID, ParentId, ServerObjectId, (double)value);
                            RollbackManager.Set(_fieldInnerWidth, ProxyTypes.PropertyId.NozzleCrossSection_InnerWidth, this);
                            // The field is written last, so a reader that sees the new width knows
                            // the server call completed and the old width is already recorded for
                            // undo.
                            _fieldInnerWidth = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                            continue;
                        }
                        catch (System.Net.Sockets.SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // The log text names the property, so a Fatal entry can be traced to
                            // this setter before the exception propagates to the caller.
                            Logger.DoLog("NozzleCrossSection:double InnerWidth: Got exception!", Logger.LogLevel.Fatal ,  ex );
                            throw;
                        }
                    }
                    tx.Commit();
                }
            }
        }
        
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Inner length of a nozzle cross section. Default: 0.0For rectangle, it stands for the length of the inner contour;for ellipse/circle, it stands for the 2nd diameter of the inner contour.(if it is circle, the two diameters are the same)")]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double InnerLength
        {
            get
            {
                return _fieldInnerLength;
            }
            set
            {
                // The early exit uses the same double.Equals rule as InnerWidth, so NaN and signed
                // zero compare as equal here too.
                if(_fieldInnerLength.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope tx = new TransactionScope(SessionInstance))
                {
                    for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                                continue;
                            }
                            // The documentation expects both diameters of a circle to be the same,
                            // but this setter does not check that. Changing a circle means setting
                            // InnerWidth and InnerLength separately, each opening its own
                            // TransactionScope.
                            GetChannel().set_InnerLength(OID, ParentId, ServerObjectId, (double)value);
                            // The rollback record is tied to the InnerLength property id. Undoing
                            // it restores only this field, leaving InnerWidth unchanged.
                            RollbackManager.Set(_fieldInnerLength, ProxyTypes.PropertyId.NozzleCrossSection_InnerLength, this);
                            _fieldInnerLength = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                            continue;
                        }
                        catch (System.Net.Sockets.SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NozzleCrossSection:double InnerLength: Got exception!", Logger.LogLevel.Fatal ,  ex );
                            throw;
                        }
                    }
                    tx.Commit();
                }
            }
        }
        
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Outer width of a nozzle cross section. Default: 0.0For rectangle, it stands for the width of the outer contour;for ellipse/circle, it stands for the 1st diameter of the outer contour")]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double OuterWidth
        {
            get
            {
                return _fieldOuterWidth;
            }
            set
            {
                // Reassigning the current outer width is a no-op that makes no channel call.
                if(_fieldOuterWidth.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope tx = new TransactionScope(SessionInstance))
                {
                    for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                                continue;
                            }
                            // Nothing here compares outer and inner contours or rejects negative
                            // numbers. Any double, for example an outer width smaller than the
                            // inner width, is forwarded unchanged.
                            GetChannel().set_OuterWidth(OID, ParentId, ServerObjectId, (double)value);
                            RollbackManager.Set(_fieldOuterWidth, ProxyTypes.PropertyId.NozzleCrossSection_OuterWidth, this);
                            _fieldOuterWidth = value;
                            // The alive flag is set only after the local field and rollback entry
                            // are updated. A failure in either of those steps counts as a
                            // non-communication exception and is rethrown.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                            continue;
                        }
                        catch (System.Net.Sockets.SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NozzleCrossSection:double OuterWidth: Got exception!", Logger.LogLevel.Fatal ,  ex );
                            throw;
                        }
                    }
                    tx.Commit();
                }
            }
        }
        
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Outer length of a nozzle cross section. Default: 0.0For rectangle, it stands for the length of the outer contour;for ellipse/circle, it stands for the 2nd diameter of the outer contour.(if it's circle, the two diameters are the same)")]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double OuterLength
        {
            get
            {
                return _fieldOuterLength;
            }
            set
            {
                // The early exit happens before the transaction opens, so an unchanged outer
                // length creates no TransactionScope at all.
                if(_fieldOuterLength.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope tx = new TransactionScope(SessionInstance))
                {
                    for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                                continue;
                            }
                            // As with InnerLength, a circle's second outer diameter is not kept
                            // equal to OuterWidth here; each property is sent on its own.
                            GetChannel().set_OuterLength(OID, ParentId, ServerObjectId, (double)value);
                            RollbackManager.Set(_fieldOuterLength, ProxyTypes.PropertyId.NozzleCrossSection_OuterLength, this);
                            _fieldOuterLength = value;
                            SessionInstance.IsServiceAlive = true;
                            // break leaves the loop right after the first successful call, so
                            // tx.Commit below runs once per changed value.
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                            continue;
                        }
                        catch (System.Net.Sockets.SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NozzleCrossSection:double OuterLength: Got exception!", Logger.LogLevel.Fatal ,  ex );
                            throw;
                        }
                    }
                    tx.Commit();
                }
            }
        }
        
        [System.ComponentModel.DefaultValue(2)]
        [Documentation("Number of separations in the nozzle suction area.  Below are two different nozzle cross sections, the first with two separations and the second with none. Default: 2")]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int SeparationNumber
        {
            get
            {
                return _fieldSeparationNumber;
            }
            set
            {
                // int.Equals is plain equality, so setting the current count, e.g. 2 over the
                // default 2, makes no call.
                if(_fieldSeparationNumber.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope tx = new TransactionScope(SessionInstance))
                {
                    for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                                continue;
                            }
                            // The int is passed without a cast or a range check. Zero (no
                            // separations) and negative counts both reach the server as given.
                            GetChannel().set_SeparationNumber(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldSeparationNumber, ProxyTypes.PropertyId.NozzleCrossSection_SeparationNumber, this);
                            _fieldSeparationNumber = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                            continue;
                        }
                        catch (System.Net.Sockets.SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NozzleCrossSection:int SeparationNumber: Got exception!", Logger.LogLevel.Fatal ,  ex );
                            throw;
                        }
                    }
                    tx.Commit();
                }
            }
        }
        
        ///<summary>Initializes a new instance of the NozzleCrossSection.</summary> 
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleCrossSection(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleCrossSection(
            System.Nullable<ProxyBizTypes.NozzleCrossSectionShape> objShape,  
            System.Nullable<double> dInnerWidth,  
            System.Nullable<double> dInnerLength,  
            System.Nullable<double> dOuterWidth,  
            System.Nullable<double> dOuterLength,  
            System.Nullable<int> nSeparationNumber) 
        {
            // The start message is built only when debug logging is on.
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection((DataContractBizTypes.NozzleCrossSectionShape)(int)objShape,dInnerWidth,dInnerLength,dOuterWidth,dOuterLength,nSeparationNumber)");
            }
            // Unlike the parameterless constructors, creation with initial data runs inside a
            // TransactionScope that is committed after the loop.
            using (TransactionScope tx = new TransactionScope(SessionInstance))
            {
                for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                            continue;
                        }
                        // A fresh data contract is built on every pass, so a retry after a
                        // communication failure sends the same initial values again.
                        DataContractBizObjects.NozzleCrossSection initialData = new DataContractBizObjects.NozzleCrossSection();
                        // Only arguments that have a value are copied into the contract. For
                        // example, passing only dInnerWidth = 1.5 sets just InnerWidth and leaves
                        // every other member of initialData untouched.
                        if (objShape.HasValue)
                        {
                            // The shape travels as Shape_Int, the integer value of the enum,
                            // matching how the Shape setter sends it.
                            initialData.Shape_Int = (int)objShape.Value;
                        }
                        if (dInnerWidth.HasValue)
                        {
                            initialData.InnerWidth = dInnerWidth.Value;
                        }
                        if (dInnerLength.HasValue)
                        {
                            initialData.InnerLength = dInnerLength.Value;
                        }
                        if (dOuterWidth.HasValue)
                        {
                            initialData.OuterWidth = dOuterWidth.Value;
                        }
                        if (dOuterLength.HasValue)
                        {
                            initialData.OuterLength = dOuterLength.Value;
                        }
                        if (nSeparationNumber.HasValue)
                        {
                            initialData.SeparationNumber = nSeparationNumber.Value;
                        }
                        // The server creates the object from initialData and returns its data.
                        // LoadData then sets the OID and all six fields from that reply, so the
                        // fields hold what the server returned, not the raw arguments.
                        this.LoadData(GetChannel().CreateWithInitialData(initialData));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleCrossSection(ProxyBizTypes.NozzleCrossSectionShape? objShape,double? dInnerWidth,double? dInnerLength,double? dOuterWidth,double? dOuterLength,int? nSeparationNumber): Got exception!" , Logger.LogLevel.Fatal ,  ex );
                        throw;
                    }
                }
                tx.Commit();
            }
        }
        
        ///<summary>Initializes a new instance of the NozzleCrossSection.</summary> 
        public NozzleCrossSection(
            System.Nullable<ProxyBizTypes.NozzleCrossSectionShape> objShape, 
            System.Nullable<double> dInnerWidth, 
            System.Nullable<double> dInnerLength, 
            System.Nullable<double> dOuterWidth, 
            System.Nullable<double> dOuterLength, 
            System.Nullable<int> nSeparationNumber, Session session)
            :base (session)
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection((DataContractBizTypes.NozzleCrossSectionShape)(int)objShape,dInnerWidth,dInnerLength,dOuterWidth,dOuterLength,nSeparationNumber)");
            }
            // This matches the obsolete overload, but SessionInstance here is the session passed
            // to the base constructor, so the transaction and channel belong to that session.
            using (TransactionScope tx = new TransactionScope(SessionInstance))
            {
                for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                            continue;
                        }
                        // Null arguments again leave their contract members unset, so the server
                        // reply decides their values.
                        DataContractBizObjects.NozzleCrossSection initialData = new DataContractBizObjects.NozzleCrossSection();
                        if (objShape.HasValue)
                        {
                            initialData.Shape_Int = (int)objShape.Value;
                        }
                        if (dInnerWidth.HasValue)
                        {
                            initialData.InnerWidth = dInnerWidth.Value;
                        }
                        if (dInnerLength.HasValue)
                        {
                            initialData.InnerLength = dInnerLength.Value;
                        }
                        if (dOuterWidth.HasValue)
                        {
                            initialData.OuterWidth = dOuterWidth.Value;
                        }
                        if (dOuterLength.HasValue)
                        {
                            initialData.OuterLength = dOuterLength.Value;
                        }
                        if (nSeparationNumber.HasValue)
                        {
                            initialData.SeparationNumber = nSeparationNumber.Value;
                        }
                        // Besides filling the fields, LoadData registers the new object in this
                        // session's ObjectCache, so the object can be found there once
                        // construction returns.
                        this.LoadData(GetChannel().CreateWithInitialData(initialData));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // The log text includes the session parameter, which tells the two
                        // creation overloads apart in the log.
                        Logger.DoLog("NozzleCrossSection(ProxyBizTypes.NozzleCrossSectionShape? objShape,double? dInnerWidth,double? dInnerLength,double? dOuterWidth,double? dOuterLength,int? nSeparationNumber, ProxyArch.Session session): Got exception!" , Logger.LogLevel.Fatal ,  ex );
                        throw;
                    }
                }
                tx.Commit();
            }
        }
        
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) 
        {
            // A deserialized instance has no live session. It is attached to the shared
            // InitializingSessionForDeserialization before any cache work, which also makes
            // _session available for the check below.
            this.SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
            // Only resource objects go into the static non-server cache, keyed by the OID restored
            // from the stream.
            if ((((_session != null) 
                        && this.IsResourceObject)))
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }
            // Parent links are rebuilt last, after the session has been set.
            this.SetParentsAfterDeserialization();
        }
        
        ///<summary>Initializes a new instance of the NozzleCrossSection.</summary> 
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleCrossSection(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleCrossSection() 
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection()");
            }
            // No TransactionScope here. Creating with server defaults is a single Create call,
            // retried in this loop.
            for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                        continue;
                    }
                    // Create takes no arguments and returns the server's data for the new object,
                    // which LoadData copies into the fields and the cache.
                    this.LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    // return is used instead of break because nothing follows the loop. If the
                    // loop ends without success, the constructor finishes without LoadData having
                    // run.
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection(): Got exception!" , Logger.LogLevel.Fatal ,  ex );
                    throw;
                }
            }
        }
        
        ///<summary>Initializes a new instance of the NozzleCrossSection.</summary> 
        public NozzleCrossSection(ProxyArch.Session session) 
            :base(session)
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection()");
            }
            // This has the same flow as the parameterless constructor, but the retry checks and
            // the channel come from the session given to the base constructor.
            for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                        continue;
                    }
                    this.LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection(ProxyArch.Session session): Got exception!" , Logger.LogLevel.Fatal ,  ex );
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Builds a proxy from data that has already been received, so no channel call is made.
        /// SetParent gets true here and false in the other internal overloads.
        /// </summary>
        internal NozzleCrossSection(DataContractBizObjects.NozzleCrossSection data, IObject parent, ProxyArch.Session session)
            :base(session)
        {
            this.SetParent(parent, true);
            this.LoadData(data);
            // Registration in the parent's sub-object cache runs after LoadData, when the OID is
            // already set.
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// This works like the previous constructor but also stores the association id in _aid.
        /// OnUpdatedAssociation later sends _aid to the server as an int.
        /// </summary>
        internal NozzleCrossSection(DataContractBizObjects.NozzleCrossSection data, IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session)
            :base(session)
        {
            this.SetParent(parent, false);
            this.LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Builds the proxy from a create notification. The base receives the notification, the
        /// object type is set explicitly, and any bundled update packets are applied before the
        /// object is marked loaded.
        /// </summary>
        internal NozzleCrossSection(IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Session session)
            :base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ProxyTypes.ObjectType.NozzleCrossSection);
            if ((notificationCreate.NotificationUpdate != null))
            {
                // Update packets write straight into the backing fields through
                // SetVersionAndUpdate; properties with no packet keep their initializer values.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // IsLoaded is set directly because LoadData is never called on this path.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Creates an object with no data at all. The fields keep their initializer values
        /// (Rectangle, zeros, 2) until a notification, setter or Reload changes them, yet IsLoaded
        /// is already true.
        /// </summary>
        internal NozzleCrossSection(IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session)
            :base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ProxyTypes.ObjectType.NozzleCrossSection);
            _aid = aid;

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        internal override void LoadDataFromBase(DataContractBaseClasses.ObjectBase data)
        {
            // The as cast yields null for any other runtime type, and that data is then ignored
            // without error.
            DataContractBizObjects.NozzleCrossSection dataConverted = data as DataContractBizObjects.NozzleCrossSection;
            if ((dataConverted != null))
            {
                LoadData(dataConverted);
            }
        }
        internal void LoadData(DataContractBizObjects.NozzleCrossSection data)
        {
            // The lock serializes concurrent loads of this instance on LockObject, so fields, OID
            // and IsLoaded change as one step.
            lock(LockObject)
            {
                // A resource object that is already loaded is never overwritten. A Reload or
                // second LoadData on it leaves its fields as they are.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }
                Logger.DoLog("Loading NozzleCrossSection with OID: {0}" , data.OID);
                // IsLoaded stays false from here until the last line. If anything below throws,
                // the object remains marked as not loaded.
                IsLoaded = false;
                
                // Only negative OIDs are looked up in the session's MapOids, and only an id with
                // an entry is replaced. For example, with -7 mapped to 4120, both this object and
                // the passed data end up with 4120. An unmapped negative id is kept as it is.
                if(0 >data.OID)
                {
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // This writes into the caller's data object as well as feeding SetOid, so
                        // the mapped id is visible to base.LoadData and OnLoadDataComplete too.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                
                SetOid(data.OID);

                // The integer is cast to the enum without validation. An unlisted value such as 7
                // is stored as (NozzleCrossSectionShape)7 rather than rejected.
                _fieldShape = (ProxyBizTypes.NozzleCrossSectionShape)data.Shape_Int;

                _fieldInnerWidth = data.InnerWidth;

                _fieldInnerLength = data.InnerLength;

                _fieldOuterWidth = data.OuterWidth;

                _fieldOuterLength = data.OuterLength;

                _fieldSeparationNumber = data.SeparationNumber;

                // The object is registered as a newly created non-server object before
                // base.LoadData runs. Resource objects are also added to the static cache
                // afterwards.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);

                
                if (this.IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                // The object type is set after the base load. OnLoadDataComplete then sees the
                // (possibly OID-mapped) data before IsLoaded turns true.
                UpdateObjectType(ProxyTypes.ObjectType.NozzleCrossSection);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        
        /// <summary>
        /// This method refreshes the data for this object and all its children from the server.
        /// </summary>
        public override void Reload() 
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection.Reload()");
            }
            for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                        continue;
                    }
                    // Reload passes the same OID, ParentId and ServerObjectId as the setters and
                    // hands the reply to LoadData.
                    DataContractBizObjects.NozzleCrossSection objNewData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    // For a resource object that is already loaded, LoadData returns early, so the
                    // fetched values are not applied.
                    LoadData(objNewData);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection.Reload(): Got exception!" , Logger.LogLevel.Fatal ,  ex );
                    throw;
                }
            }
        }
        protected override void OnUpdatedAssociation()
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection.OnUpdatedAssociation()");
            }
            // This uses the same retry loop as the setters but needs no transaction, since it only
            // reports the association to the server and changes no local field.
            for (int nIndex = 0; nIndex < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nIndex);
                        continue;
                    }
                    // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(OID, ParentId , ServerObjectId , (int)_aid);
                    // Success is a single call, after which the method returns and the session is
                    // flagged alive.
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nIndex, sockEx, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection.OnUpdatedAssociation(): Got exception!" , Logger.LogLevel.Fatal ,  ex );
                    throw;
                }
            }
        }
        
        private INozzleCrossSection GetChannel()
        {
            // A channel is requested from SessionManager on every call, keyed by the contract name
            // and this object's session. The instance keeps no reference to it.
            return SessionManager.GetChannel<INozzleCrossSection>("INozzleCrossSection", SessionInstance);
        }
        object IProxy.GetProxy()
        {
            // IProxy hands out the same per-session channel that the setters and Reload use.
            return GetChannel();
        }
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Create notifications for this type are handed as a whole to
            // OnCustomProcessCreateNotification.
            ProxyTypes.AssociationId aidAssociationId = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Whether a deleted sub object was handled is decided entirely by the custom hook, and
            // its bool result is returned unchanged.
            return(OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid));
        }
        
        ///<summary>Process the update notification data to be processed.</summary> 
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order they appear. Each one passes its own version and a
            // ref to the matching field into SetVersionAndUpdate, so the field is written without
            // any channel call or rollback record.
            foreach(NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
            {
                int iVersion = notificationUpdatePacket.Version;
                // The wire property id is an int converted to PropertyId. Ids that are not one of
                // this class's six properties fall through to the default branch.
                switch ((ProxyTypes.PropertyId)notificationUpdatePacket.PropertyId_Int)
                {
                    case ProxyTypes.PropertyId.NozzleCrossSection_Shape:
                        this.SetVersionAndUpdate<ProxyBizTypes.NozzleCrossSectionShape>(ProxyTypes.PropertyId.NozzleCrossSection_Shape, iVersion, ref _fieldShape, (ProxyBizTypes.NozzleCrossSectionShape)notificationUpdatePacket.NewValue);
                        break;
                    case ProxyTypes.PropertyId.NozzleCrossSection_InnerWidth:
                        // (double)NewValue is an unboxing conversion, so the packet must carry a
                        // boxed double. A boxed int or float would throw InvalidCastException here
                        // rather than be converted.
                        this.SetVersionAndUpdate<double>(ProxyTypes.PropertyId.NozzleCrossSection_InnerWidth, iVersion, ref _fieldInnerWidth, (double)notificationUpdatePacket.NewValue);
                        break;
                    case ProxyTypes.PropertyId.NozzleCrossSection_InnerLength:
                        this.SetVersionAndUpdate<double>(ProxyTypes.PropertyId.NozzleCrossSection_InnerLength, iVersion, ref _fieldInnerLength, (double)notificationUpdatePacket.NewValue);
                        break;
                    case ProxyTypes.PropertyId.NozzleCrossSection_OuterWidth:
                        this.SetVersionAndUpdate<double>(ProxyTypes.PropertyId.NozzleCrossSection_OuterWidth, iVersion, ref _fieldOuterWidth, (double)notificationUpdatePacket.NewValue);
                        break;
                    case ProxyTypes.PropertyId.NozzleCrossSection_OuterLength:
                        this.SetVersionAndUpdate<double>(ProxyTypes.PropertyId.NozzleCrossSection_OuterLength, iVersion, ref _fieldOuterLength, (double)notificationUpdatePacket.NewValue);
                        break;
                    case ProxyTypes.PropertyId.NozzleCrossSection_SeparationNumber:
                        // The same unboxing rule applies here: SeparationNumber needs a boxed int,
                        // and a boxed long or short would throw.
                        this.SetVersionAndUpdate<int>(ProxyTypes.PropertyId.NozzleCrossSection_SeparationNumber, iVersion, ref _fieldSeparationNumber, (int)notificationUpdatePacket.NewValue);
                        break;
                    default:
                        // Unknown ids are passed to the custom hook one packet at a time, and the
                        // loop then continues with the next packet.
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }
            }
        }
        
        ///<summary>This method will search the object hierarchy (down from this object) starting from a given object identification number to find a proxy object representation</summary> 
        public override IObject FindObject(int nOid)
        {
            IObject poResultObject = null;
            // The start message is gated on IsDebugEnabled, but the result lines in finally are
            // written regardless of that setting.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection[{1}]:FindObject({0})", nOid,OID);
            }
            try
            {
                try
                {
                    poResultObject = InternalFindObject(nOid);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection.FindObject(): Got exception!", Logger.LogLevel.Fatal, ex );
                    throw;
                }
            }
            finally
            {
                // Because this runs in finally, a "did not find" line is still written when
                // InternalFindObject throws, and the exception then propagates.
                if (poResultObject != null)
                {
                    Logger.DoLog("NozzleCrossSection[{2}].FindObject({0}) found object type: {1}", nOid, poResultObject.GetType().Name, OID );
                }
                else
                {
                    Logger.DoLog("NozzleCrossSection[{1}].FindObject({0}) did not find Object", nOid,OID );
                }
            }
            return poResultObject;
        }
        
        ///<summary>This method will search the entire object tree (down from this object) starting from a given object identification number to find a proxy object representation</summary> 
        public override IObject FindObjectDeep(int nOid)
        {
            IObject poResultObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection[{1}]:FindObjectDeep({0})", nOid,OID);
            }
            try
            {
                try
                {
                    // This differs from FindObject only in calling InternalFindObjectDeep, which
                    // checks this OID first and then the deep-search hook.
                    poResultObject = InternalFindObjectDeep(nOid);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection.FindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, ex );
                    throw;
                }
            }
            finally
            {
                if (poResultObject != null)
                {
                    Logger.DoLog("NozzleCrossSection[{2}].FindObjectDeep({0}) found object type: {1}", nOid, poResultObject.GetType().Name, OID );
                }
                else
                {
                    Logger.DoLog("NozzleCrossSection[{1}].FindObjectDeep({0}) did not find Object", nOid,OID );
                }
            }
            return poResultObject;
        }
        
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try block because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded,nHierarchyLevel,OID);
            }
            try
            {
                try
                {
                    // The caller's hierarchy level is passed unchanged;
                    // InternalGetChildServerObjects adds one before consulting the hook.
                    InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection.GetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, ex );
                    throw;
                }
            }
            finally
            {
                    // The logged count covers every entry in the dictionary, including any it held
                    // before this call, not only those added here.
                    Logger.DoLog("NozzleCrossSection[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count );
            }
        }
        
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");
            try
            {
                // The list first receives this object itself and then whatever the hook adds, so
                // it is never left empty by a successful call.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleCrossSection.GetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, ex );
                throw;
            }
        }
        
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject poResultObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection[{1}]:FindServerObject({0})", nServerObjectId,OID);
            }
            try
            {
                try
                {
                    // No comparison with this object's own id is made; the server-object search
                    // goes straight to the hook.
                    poResultObject = InternalFindServerObject(nServerObjectId);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection.FindServerObject(): Got exception!", Logger.LogLevel.Fatal, ex );
                    throw;
                }
            }
            finally
            {
                if ((poResultObject != null))
                {
                    Logger.DoLog("NozzleCrossSection[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, poResultObject.GetType().Name, OID );
                }
                else
                {
                    Logger.DoLog("NozzleCrossSection[{1}].FindServerObject({0}) did not find Object", nServerObjectId,OID );
                }
            }
            return poResultObject;
        }
        
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool blResult = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NozzleCrossSection[{1}]:IsReferencedInHierarchy({0})", nOid,OID);
            }
            try
            {
                try
                {
                    // The result is true when nOid equals this object's OID or when the hook
                    // reports a reference further down.
                    blResult = InternalIsReferencedInHierarchy(nOid);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NozzleCrossSection.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, ex );
                    throw;
                }
            }
            finally
            {
                // The result is logged in finally; if the search throws, the logged value is the
                // initial false.
                Logger.DoLog("NozzleCrossSection[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blResult, OID );
            }
            return blResult;
        }
        
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty in the operation is read. Its Id selects the field, and
            // its Value is the value to restore.
            UndoProperty op = operation[0];
            ProxyTypes.PropertyId p = op.Id;
            object origValue = op.Value;
            // Undo changes the local field only. There is no channel call, transaction or
            // RollbackManager entry, so nothing is sent to the server here.
            switch (p)
            {
                case ProxyTypes.PropertyId.NozzleCrossSection_Shape:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                        p + "] Value ] [" + _fieldShape + "] Orig Value = [" + origValue +
                        "].", "Undo");
                    // The current value is swapped with the recorded one, and origValue is stored
                    // back into the operation as the redo value.
                    object tempShape = _fieldShape;
                    _fieldShape = (ProxyBizTypes.NozzleCrossSectionShape)origValue;
                    origValue = tempShape;
                    break;
                // Worked example: with InnerWidth at 3.0 and a recorded value of 1.5, the field
                // becomes 1.5 and op.Value becomes 3.0. Running the same operation again restores
                // 3.0.
                case ProxyTypes.PropertyId.NozzleCrossSection_InnerWidth:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                        p + "] Value ] [" + _fieldInnerWidth + "] Orig Value = [" + origValue +
                        "].", "Undo");
                    object tempInnerWidth = _fieldInnerWidth;
                    // The unbox to double succeeds only if the recorded value is a boxed double.
                    _fieldInnerWidth = (double)origValue;
                    origValue = tempInnerWidth;
                    break;
                case ProxyTypes.PropertyId.NozzleCrossSection_InnerLength:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                        p + "] Value ] [" + _fieldInnerLength + "] Orig Value = [" + origValue +
                        "].", "Undo");
                    object tempInnerLength = _fieldInnerLength;
                    _fieldInnerLength = (double)origValue;
                    origValue = tempInnerLength;
                    break;
                case ProxyTypes.PropertyId.NozzleCrossSection_OuterWidth:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                        p + "] Value ] [" + _fieldOuterWidth + "] Orig Value = [" + origValue +
                        "].", "Undo");
                    object tempOuterWidth = _fieldOuterWidth;
                    _fieldOuterWidth = (double)origValue;
                    origValue = tempOuterWidth;
                    break;
                case ProxyTypes.PropertyId.NozzleCrossSection_OuterLength:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                        p + "] Value ] [" + _fieldOuterLength + "] Orig Value = [" + origValue +
                        "].", "Undo");
                    object tempOuterLength = _fieldOuterLength;
                    _fieldOuterLength = (double)origValue;
                    origValue = tempOuterLength;
                    break;
                case ProxyTypes.PropertyId.NozzleCrossSection_SeparationNumber:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                        p + "] Value ] [" + _fieldSeparationNumber + "] Orig Value = [" + origValue +
                        "].", "Undo");
                    object tempSeparationNumber = _fieldSeparationNumber;
                    // The separation count is restored the same way, and the previous count
                    // becomes the redo value.
                    _fieldSeparationNumber = (int)origValue;
                    origValue = tempSeparationNumber;
                    break;
                default:
                    // Ids this class does not know go to OnCustomUndo, and its return value
                    // becomes the value stored back into the operation.
                    origValue = OnCustomUndo(p, origValue);
                    break;
            }
            // Writing back op.Value makes the same operation its own reverse, so applying it twice
            // leaves the field as it was.
            op.Value = origValue;
        }
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // An exact OID match returns this object without consulting the hook; any other id
                // is searched by OnInternalFindObject, which may return null.
                if (this.OID == nOid)
                {
                    return this;
                }
                IObject poResultObject = null;
                poResultObject = OnInternalFindObject(nOid);
                return poResultObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleCrossSection.InternalFindObject(): Got exception!", Logger.LogLevel.Fatal, ex );
                throw;
            }
        }
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject poResultObject = null;
                // Like InternalFindObject, this checks this object's own OID before delegating to
                // the deep-search hook.
                if (this.OID == nOid)
                {
                    return this;
                }
                poResultObject = OnInternalFindObjectDeep(nOid);
                return poResultObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleCrossSection.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, ex );
                throw;
            }
        }
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject poResultObject = null;
                // There is no own-id check here, so a NozzleCrossSection finds server objects only
                // through OnInternalFindServerObject.
                poResultObject = OnInternalFindServerObject(nServerObjectId);
                return poResultObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleCrossSection.InternalFindServerObject(): Got exception!", Logger.LogLevel.Fatal, ex );
                throw;
            }
        }
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // nHierarchyLevel is a value parameter, so the increment affects only what the
                // hook receives. A call with 0 passes 1 to OnInternalGetChildServerObjects, and
                // the caller's variable stays 0.
                nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleCrossSection.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, ex );
                throw;
            }
        }
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Adding this object before the hook means the list order is parent first, then
                // whatever the hook appends.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleCrossSection.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, ex );
                throw;
            }
        }
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this object's own OID counts as referenced without asking the hook.
                if (this.OID == nOid)
                {
                    return true;
                }
                return (OnInternalIsReferencedInHierarchy(nOid));
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleCrossSection.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, ex );
                throw;
            }
        }
    }
}
