/*
 * Holds part of the BoardSide proxy: print limits, ink-spot names, transparency, default
 * orientation, interfering edge, Gerber data, fiducial choice, support pin list and warpage mode.
 * Each getter returns a cached field. SupportPinList is the exception: it first turns a coupler id
 * into an object and caches it. Each setter follows the same path. It returns early if the value
 * is unchanged, then opens a TransactionScope on SessionInstance and runs a retry loop. That loop
 * calls the remote channel with OID, ParentId and ServerObjectId, records the old value in
 * RollbackManager, and then updates the cached field. Every setter shares the session's
 * IsServiceAlive and IsInitializing flags and its MaxNumberOfRetryAttempts limit.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using Cyretix.As.Oib.Common.Proxy;
    using Cyretix.As.Oib.Common.Proxy.Logging;

    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business;

    /// <summary>
    /// BoardSide properties.
    /// </summary>
    public sealed partial class BoardSide : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the print_front_limit part of this BoardSide.
        /// Sets the distance from the front edge of the board to the
        /// print area.Note: With ProFlow fitted, the minimum value is 0mm.
        /// </summary>
        /// <value>The print front limit.</value>
        [RangeValue(0, 510)]
        [DefaultValue(0)]
        [Documentation("Sets the distance from the front edge of the board to the print area.Note: With ProFlow fitted, the minimum value is 0mm.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double PrintFrontLimit
        {
            // Reads the cached field only. A read makes no transaction and no server call, so it
            // reflects whatever a successful set last stored.
            get
            {
                return _fieldPrintFrontLimit;
            }
            
            set
            {
                // double.Equals treats two NaN values as equal, and treats 0.0 and -0.0 as equal.
                // So setting NaN twice, or setting -0.0 over 0.0, returns here without a server
                // call, a transaction or a rollback entry.
                if (_fieldPrintFrontLimit.Equals(value))
                {
                    return;
                }
                
                // The scope wraps the whole retry loop, so every attempt belongs to one
                // transaction on this session. Commit is reached only when the loop ends normally.
                // An exception rethrown from the last catch leaves the using block without Commit.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        // The loop header has no increment. retryAttempt changes only through the
                        // ref arguments of the ReliableChannelHelper calls, so those calls decide
                        // how many passes run before MaxNumberOfRetryAttempts ends the loop. If
                        // that maximum is 0 or less, the loop body never runs and the field keeps
                        // its old value.
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                // The alive check is skipped while the session is initializing, so
                                // during initialization the channel call is tried directly. After
                                // ForceCheckAlive, continue starts the next pass without calling
                                // the server in this one.
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // The value goes to the server as given: the RangeValue bounds of 0 to
                            // 510 are not checked in this setter, so 600 reaches the channel
                            // unchanged. The server is called first and local state changes
                            // second. If this call throws, no rollback entry is made and the
                            // cached field keeps its old value.
                            GetChannel().set_PrintFrontLimit(this.OID, ParentId, this.ServerObjectId, value);

                            // The old value is boxed and handed to RollbackManager before the
                            // field is overwritten. Swapping this line with the next would record
                            // the new value instead. Example: changing 5.0 to 12.5 records 5.0
                            // under BoardSide_PrintFrontLimit.
                            RollbackManager.Set((object)_fieldPrintFrontLimit, PropertyId.BoardSide_PrintFrontLimit, this);
                            _fieldPrintFrontLimit = value;        
                            
                            // Marks the shared session alive after a successful call. Every setter
                            // here reads this flag, so the next set on any property of this
                            // session skips the ForceCheckAlive branch.
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            // WCF communication failures go to the helper together with the
                            // session and the ref counter. The loop then goes round again if
                            // retryAttempt is still below the limit.
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            // Socket failures are handled the same way as communication failures,
                            // so both kinds of transport error are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged and rethrown with throw;, which keeps
                            // the original stack trace. It is not retried, and Commit is not
                            // reached.
                            Logger.DoLog("BoardSide:double PrintFrontLimit: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the print_rear_limit part of this BoardSide.
        /// Sets the distance from the rear edge of the board to the
        /// print area.Note: With ProFlow fitted, the minimum value is 0mm.
        /// </summary>
        /// <value>The print rear limit.</value>
        [RangeValue(0, 510)]
        [DefaultValue(0)]
        [Documentation("Sets the distance from the rear edge of the board to the print area.Note: With ProFlow fitted, the minimum value is 0mm.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double PrintRearLimit
        {
            // Returns the cached rear limit, which is separate from the front limit above.
            get
            {
                return _fieldPrintRearLimit;
            }
            
            set
            {
                // The same double.Equals rule applies as for the front limit. When the cached
                // value is 0, assigning -0.0 returns here.
                if (_fieldPrintRearLimit.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // Sends the rear limit with the same three identifiers every setter
                            // here uses: this.OID, ParentId and ServerObjectId. Only the channel
                            // method name differs per property.
                            GetChannel().set_PrintRearLimit(this.OID, ParentId, this.ServerObjectId, value);

                            // The entry is recorded under BoardSide_PrintRearLimit, so it is tied
                            // to this property id. This keeps it apart from the front limit, even
                            // though both are doubles with the same declared range.
                            RollbackManager.Set((object)_fieldPrintRearLimit, PropertyId.BoardSide_PrintRearLimit, this);
                            _fieldPrintRearLimit = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            // A communication error here does not touch _fieldPrintRearLimit, so a
                            // retry sends the same value against the same unchanged cache.
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // The log text names the property. It is what tells the log reader
                            // which of these otherwise identical setters failed.
                            Logger.DoLog("BoardSide:double PrintRearLimit: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the global_inkspot_ref part of this BoardSide.
        /// Stores a reference to a global inkspot via its name.
        /// </summary>
        /// <value>The global ink spot ref.</value>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Stores a reference to a global inkspot via its name.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string GlobalInkSpotRef
        {
            get
            {
                // Returns the stored name, which may be null if null was set, rather than the
                // declared default "".
                return _fieldGlobalInkSpotRef;
            }
            
            set
            {
                // The stored string may be null. The default is "". Passing null
                // compares as unequal and goes to the server.
                if (String.Equals(_fieldGlobalInkSpotRef, value))
                {
                    return;
                }
                
                // The static String.Equals above compares ordinally and case-sensitively. So
                // changing "Spot1" to "spot1" opens a transaction and calls the server. The
                // RangeValue of 50 is not enforced here, so a longer name is passed on unchanged.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // value may be null. It is passed to the channel as is, and after a
                            // successful call null is stored in the field and returned by the
                            // getter.
                            GetChannel().set_GlobalInkSpotRef(this.OID, ParentId, this.ServerObjectId, value);

                            // RollbackManager receives the previous string, which may itself be
                            // null.
                            RollbackManager.Set((object)_fieldGlobalInkSpotRef, PropertyId.BoardSide_GlobalInkSpotRef, this);
                            _fieldGlobalInkSpotRef = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Errors other than communication or socket errors end the set at
                            // once. The ink-spot name stays as it was.
                            Logger.DoLog("BoardSide:string GlobalInkSpotRef: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the transparent part of this BoardSide.
        /// If a user overlays a bitmap on a board in order to position 
        /// components on the board, the board side needs to be transparent; 
        /// otherwise, the bitmap would be obscured.  True if the board side is 
        /// Transparent. Default = False.
        /// </summary>
        /// <value><c>true</c> if transparent; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        [Documentation("If a user overlays a bitmap on a board in order to position components on the board, the board side needs to be transparent; otherwise, the bitmap would be obscured.  True if the board side is Transparent. Default = False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Transparent
        {
            get
            {
                // Returns the cached flag with no server round trip.
                return _fieldTransparent;
            }
            
            set
            {
                // For a bool, only a real flip from false to true or from true to false passes
                // this check. Assigning the current value does nothing.
                if (_fieldTransparent.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // The flag is sent before anything changes locally. If the server
                            // rejects it with a non-communication exception, the cached flag keeps
                            // its old value.
                            GetChannel().set_Transparent(this.OID, ParentId, this.ServerObjectId, value);

                            // The previous flag is boxed as an object for RollbackManager under
                            // BoardSide_Transparent.
                            RollbackManager.Set((object)_fieldTransparent, PropertyId.BoardSide_Transparent, this);
                            _fieldTransparent = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardSide:bool Transparent: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the default_board_orientation part of this BoardSide.
        /// Dictates how board will oriented during placement operations.
        /// </summary>
        /// <value>The default board orientation.</value>
        [DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardOrientation.Value0)]
        [Documentation("Dictates how board will oriented during placement operations.")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardOrientation DefaultBoardOrientation
        {
            get
            {
                // Returns the enum value as cached. The server side receives it only as an
                // integer.
                return _fieldDefaultBoardOrientation;
            }
            
            set
            {
                // Enum Equals compares the underlying values, so only a different member value
                // goes on to the server.
                if (_fieldDefaultBoardOrientation.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // The enum is cast to int and sent through the _Int channel method.
                            // The cast does not check that value is a defined member, so an
                            // integer cast to BoardOrientation outside its members is sent as that
                            // integer.
                            GetChannel().set_DefaultBoardOrientation_Int(this.OID, ParentId, this.ServerObjectId, (int)value);

                            // The rollback entry and the field keep the enum type. Only the
                            // channel call sees the int.
                            RollbackManager.Set((object)_fieldDefaultBoardOrientation, PropertyId.BoardSide_DefaultBoardOrientation, this);
                            _fieldDefaultBoardOrientation = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // The log text uses a ProxyBizTypes prefix for the type, unlike the C#
                            // type name in the property declaration.
                            Logger.DoLog("BoardSide:ProxyBizTypes.BoardOrientation DefaultBoardOrientation: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the globaldetection_inkspot_ref part of this BoardSide.
        /// Stores a reference to a PCB detection inkspot via its name
        /// </summary>
        /// <value>The global detection ink spot ref.</value>
        [RangeValue(200)]
        [DefaultValue("")]
        [Documentation("Stores a reference to a PCB detection inkspot via its name")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string GlobalDetectionInkSpotRef
        {
            get
            {
                // Returns the stored detection ink-spot name, which is kept separately from
                // GlobalInkSpotRef.
                return _fieldGlobalDetectionInkSpotRef;
            }
            
            set
            {
                // The same comparison is used as for GlobalInkSpotRef. null equals null, and null
                // differs from "". So setting null twice makes one server call, and setting ""
                // after null makes another.
                if (String.Equals(_fieldGlobalDetectionInkSpotRef, value))
                {
                    return;
                }
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // The name goes to the server as given. The declared length of 200 is
                            // not checked in this setter.
                            GetChannel().set_GlobalDetectionInkSpotRef(this.OID, ParentId, this.ServerObjectId, value);

                            // The previous name is recorded under
                            // BoardSide_GlobalDetectionInkSpotRef before the new one replaces it.
                            RollbackManager.Set((object)_fieldGlobalDetectionInkSpotRef, PropertyId.BoardSide_GlobalDetectionInkSpotRef, this);
                            _fieldGlobalDetectionInkSpotRef = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardSide:string GlobalDetectionInkSpotRef: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the interfering_edge_z part of this BoardSide.
        /// An additional interfering edge in Z direction on the boardside, 
        /// which has to taken into account, when the placement head moves over 
        /// the board in order to prevent from a collision.
        /// </summary>
        /// <value>The interfering edge z.</value>
        [RangeValue(0, 1000)]
        [DefaultValue(0)]
        [Documentation("An additional interfering edge in Z direction on the boardside, which has to taken into account, when the placement head moves over the board in order to prevent from a collision.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double InterferingEdgeZ
        {
            get
            {
                // Returns the cached interfering edge height.
                return _fieldInterferingEdgeZ;
            }
            
            set
            {
                // double.Equals lets a repeated identical value return early. For example,
                // assigning 3.0 while the field holds 3.0 makes no server call.
                if (_fieldInterferingEdgeZ.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // The RangeValue of 0 to 1000 is not checked here, so a negative
                            // height such as -1.0 reaches the channel unchanged.
                            GetChannel().set_InterferingEdgeZ(this.OID, ParentId, this.ServerObjectId, value);

                            // The old height is kept for rollback before the field changes. If the
                            // channel call above throws, this line is never reached.
                            RollbackManager.Set((object)_fieldInterferingEdgeZ, PropertyId.BoardSide_InterferingEdgeZ, this);
                            _fieldInterferingEdgeZ = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // The error is logged with the property name and rethrown to the
                            // caller of the setter.
                            Logger.DoLog("BoardSide:double InterferingEdgeZ: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets the gerber_data part of this BoardSide.
        /// Gerber data
        /// </summary>
        /// <value>The gerber data.</value>
        [Documentation("Gerber data")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.GerberData GerberData
        {
            // GerberData has a getter only. There is no setter, transaction or server call for it
            // in this part, and the cached instance is returned as is.
            get
            {
                return _fieldGerberData;
            }
        }

        /// <summary>
        /// Gets or sets the use_extended_fiducial_set part of this BoardSide.
        /// If True, the optimizer chooses initial (locator) fiducials from all 
        /// fiducials on the board, regardless if these are belonging to 
        /// panels, that don't have a component placement position. 
        /// </summary>
        /// <value><c>true</c> if [use extended fiducial set]; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        [Documentation("If True, the optimizer chooses initial (locator) fiducials from all fiducials on the board, regardless if these are belonging to panels, that don't have a component placement position.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool UseExtendedFiducialSet
        {
            get
            {
                // Returns the cached fiducial-set flag.
                return _fieldUseExtendedFiducialSet;
            }
            
            set
            {
                // Only a change of the flag continues. Repeating the current value is a no-op.
                if (_fieldUseExtendedFiducialSet.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // The flag is sent first. Rollback and the cached field change only
                            // after the server accepts it.
                            GetChannel().set_UseExtendedFiducialSet(this.OID, ParentId, this.ServerObjectId, value);

                            // Recorded under BoardSide_UseExtendedFiducialSet, so undoing it is
                            // kept apart from the other bool properties here.
                            RollbackManager.Set((object)_fieldUseExtendedFiducialSet, PropertyId.BoardSide_UseExtendedFiducialSet, this);
                            _fieldUseExtendedFiducialSet = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Errors that are not communication or socket errors are not retried.
                            // They leave the flag unchanged.
                            Logger.DoLog("BoardSide:bool UseExtendedFiducialSet: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the support_pin_list part of this BoardSide.
        /// The support pin list defines a set of support pin postions that are 
        /// used to produce this board side.
        /// </summary>
        /// <value>The support pin list.</value>
        [Documentation("The support pin list defines a set of support pin postions that are used to produce this board side.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.SupportPinList SupportPinList
        {
            get
            {
                // The getter resolves the list lazily. The first read after the coupler id is
                // loaded turns it into an object and caches it, so later reads return that object
                // without another lookup.
                try
                {
                    if (_fieldSupportPinList == null)
                    {
                        // When loaded from a file, the fieldSupportPinListId contains a valid OID value.
                        // In that case, get or create the server object.
                        if (_fieldSupportPinListId.IsLoaded)
                        {
                            // Runs only while the field is null and the id is loaded. If the id is
                            // not loaded, the getter returns null.
                            _fieldSupportPinList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinList>(this.SessionInstance, _fieldSupportPinListId);
                        }
                    }
                
                    return _fieldSupportPinList;
                }
                catch (Exception ex)
                {
                    // Lookup failures are logged with the same text as the setter's failures, then
                    // rethrown. The field stays null, so the next read tries again.
                    Logger.DoLog("BoardSide:ProxyBiz.SupportPinList SupportPinList: Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }

            set
            {
                // Nothing to do if unchanged, or if value is null and no coupler has been loaded from file
                if ((_fieldSupportPinList != null && _fieldSupportPinList.Equals(value)) || 
                    (_fieldSupportPinListId.IsLoaded == false && value == null))
                {
                    return;
                }
                
                // The early-return check uses the cached field, not the getter. A list that is
                // loaded but not yet resolved therefore counts as different, and the call goes on.
                // This validation runs before the transaction opens, on every set that passed the
                // check, including a null value.
                ValidateObjectSessionInstances(value);
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                // As in the other setters, the alive check takes precedence over
                                // the reference change. No coupler id is touched until a pass
                                // reaches the channel call.
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // if we are trying to set a non null object then we need to set it explicitly.
                            if (value != null)
                            {
                                // A non-null list is sent by its OID through the Ref channel
                                // method. The coupler id is then set to the same OID, so the id
                                // and the object field refer to the same list.
                                GetChannel().set_SupportPinListRef(this.OID, ParentId, this.ServerObjectId, value.OID);
                                _fieldSupportPinListId.SetOID(value.OID, this.SessionInstance);

                                // The rollback entry holds the previous object field, not the id.
                                // If the list was never resolved through the getter, that field is
                                // null and null is what gets recorded.
                                RollbackManager.Set((object)_fieldSupportPinList, PropertyId.BoardSide_SupportPinListRef, this);
                                _fieldSupportPinList = value;
                            }
                            // Otherwise we are reseting it so simply pass null.
                            else
                            {
                                // Clearing uses a different channel method: set_SupportPinList
                                // with null, not the Ref method with an OID. The coupler id is set
                                // to 0.
                                GetChannel().set_SupportPinList(this.OID, ParentId, this.ServerObjectId, null);
                                _fieldSupportPinListId.SetOID(0, this.SessionInstance);

                                RollbackManager.Set((object)_fieldSupportPinList, PropertyId.BoardSide_SupportPinListRef, this);
                                // The field is cleared only after the server call and the id
                                // reset, so a failed clear leaves both field and id as they were.
                                _fieldSupportPinList = null;
                            }
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // The setter uses the same log text as the getter. Any non-transport
                            // error ends the set without Commit.
                            Logger.DoLog("BoardSide:ProxyBiz.SupportPinList SupportPinList: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the warpage_mode part of this BoardSide.
        /// Enables the measuring of the warpage on the station.
        /// </summary>
        /// <value><c>true</c> if [warpage mode]; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        [Documentation("Enables the measuring of the warpage on the station.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool WarpageMode
        {
            get
            {
                // Returns the cached warpage flag.
                return _fieldWarpageMode;
            }
            
            set
            {
                // Only a real change of the flag opens a transaction.
                if (_fieldWarpageMode.Equals(value))
                {
                    return;
                }
                
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {                                       
                    // Try as often as retry is enabled
                    for (int retryAttempt = 0; retryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check and recreate alive connection, if possible
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempt);
                                continue;
                            }    
                            
                            // The flag goes to the server before any local change. A transport
                            // error here leads to another pass of the loop, within the retry
                            // limit.
                            GetChannel().set_WarpageMode(this.OID, ParentId, this.ServerObjectId, value);

                            // The previous flag is recorded under BoardSide_WarpageMode before the
                            // field is overwritten on the next line.
                            RollbackManager.Set((object)_fieldWarpageMode, PropertyId.BoardSide_WarpageMode, this);
                            _fieldWarpageMode = value;        
                            
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, socketEx, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Logged with the property name and rethrown. The scope is left
                            // without Commit and the flag is unchanged.
                            Logger.DoLog("BoardSide:bool WarpageMode: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }    
                    
                    // Finally complete this transaction
                    scope.Commit();
                }
            }
        }

        #endregion
    }
}
