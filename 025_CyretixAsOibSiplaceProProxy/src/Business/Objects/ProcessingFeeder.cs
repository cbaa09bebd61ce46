/*
 * Client-side proxy for one processing feeder held by a remote service, reached through a
 * per-session channel that GetChannel looks up by contract name. The object keeps local copies of
 * the start track, fixed flag, X/Y/Z offsets, species, a type reference held by OID in a coupler,
 * and a dictionary of divisions. Property setters run a TransactionScope with a retry loop: check
 * that the session is alive, call the channel, record the old value with RollbackManager, then
 * update the field, so that IUndo.Undo can swap it back. LoadData copies a server data contract
 * into the fields and reconciles the dictionary; Reload and most constructors lead into it.
 * Server-pushed changes arrive through the Process*Notification methods, and the Find and GetChild
 * methods walk the dictionary and the type reference.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System;
    using System.ServiceModel;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using Interfaces = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Types = Cyretix.As.Oib.SiplacePro.Proxy.Types;
    
    
    /// <summary>
    /// The processing feeder class is the representation of a single feeder.  It contains methods for offsetting and fixing the location, for setting the feeder type and for accessing and copying its divisions.
    /// </summary>
    [Serializable]
    public sealed class ProcessingFeeder : ProxyArch.BaseClasses.NonServerObjectBase, Interfaces.IFeeder, ProxyArch.Interfaces.IObject, IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
    {
        #region Fields
        /// <summary>
        /// Divisions keyed by FixedProcessingFeederDivision. The field is null until LoadData or
        /// one of the notification or association constructors creates it, so the Find and GetChild
        /// methods test it before they use it.
        /// </summary>
        private ProxyArch.Collections.DictionaryProxy<FixedProcessingFeederDivision, ProcessingFeederDivision> _fieldProcessingDivisions;
        
        /// <summary>
        /// Cached object behind the Type property. It is null either because no type is set or
        /// because it has not yet been resolved from _fieldTypeId. LoadData resets it to null, so
        /// the next read of Type resolves it again.
        /// </summary>
        private ProcessingFeederType _fieldType;
        #endregion
        
        #region Access Control Fields
        /// <summary>
        /// Local copy of the server's start track. The StartTrack setter writes it only after the
        /// channel call returns. LoadData, update notifications and Undo also write it.
        /// </summary>
        private int _fieldStartTrack = 0;
        
        /// <summary>
        /// Local copy of the fixed flag. SetAllFixed and SetAllUnFixed only call the server and do
        /// not write this field themselves.
        /// </summary>
        private bool _fieldFixed = false;
        
        /// <summary>
        /// X offset as last loaded, set or notified. SetOffset sends new offsets for all three axes
        /// to the server but does not write this field or the Y and Z fields itself.
        /// </summary>
        private double _fieldOffsetX = 0.0;
        
        private double _fieldOffsetY = 0.0;
        
        /// <summary>
        /// Z offset. It is kept the same way as X and Y: through the property setter, LoadData,
        /// update packets and Undo.
        /// </summary>
        private double _fieldOffsetZ = 0.0;
        
        /// <summary>
        /// Species has no setter. It starts as Processing and is replaced from data.Species_Int in
        /// LoadData and from Species update packets.
        /// </summary>
        private Business.Types.FeederSpecies _fieldSpecies = Business.Types.FeederSpecies.Processing;
        
        /// <summary>
        /// Coupler that holds the OID of the referenced ProcessingFeederType. It is readonly, so
        /// LoadData, the Type setter and Undo all update this one instance in place through SetOID,
        /// and update notifications pass it to SetVersionAndUpdateReference.
        /// </summary>
        private readonly ProxyArch.Objects.Coupler _fieldTypeId = new ProxyArch.Objects.Coupler();
        #endregion
        
        #region Properties
        /// <summary>
        /// The divisions of the processing feeder.
        /// </summary>
        [ProxyArch.Attributes.Documentation("The divisions of the processing feeder.")]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ProxyArch.Attributes.CollectionType("FixedProcessingFeederDivision", ProxyArch.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [ProxyArch.Attributes.CollectionType("ProcessingFeederDivision", ProxyArch.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        public ProxyArch.Collections.DictionaryProxy<FixedProcessingFeederDivision, ProcessingFeederDivision> ProcessingDivisions
        {
            // Returns the live dictionary, or null before the first load. On a non-resource
            // feeder, the dictionary's Adding, Removing and Clearing events are wired to the
            // OnProcessingDivisions handlers, which forward the change to the server.
            get
            {
                return _fieldProcessingDivisions;
            }
        }
        
        /// <summary>
        /// Where first track feeder will begin at (0 for empty).
        /// </summary>
        [DefaultValue(0)]
        [ProxyArch.Attributes.Documentation("Where first track feeder will begin at (0 for empty).")]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public int StartTrack
        {
            get
            {
                return _fieldStartTrack;
            }
            set
            {
                // An equal value returns before any transaction or server call, so assigning the
                // current value costs no round trip and leaves no rollback entry.
                if (_fieldStartTrack.Equals(value))
                {
                    return;
                }
                
                // The scope groups the server write and the rollback record. Commit is only
                // reached when the loop ends normally. If an exception escapes, the using block
                // disposes the scope without calling Commit.
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    // Nothing in this block increments retry. Only the by-ref calls to
                    // ForceCheckAlive and HandleCommunicationError can change it, so those calls
                    // decide how many attempts run before retry reaches MaxNumberOfRetryAttempts.
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // When the session is marked dead and is not initializing, no channel
                            // call is made. ForceCheckAlive gets the retry counter by reference,
                            // and continue starts the next attempt.
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            // The server write comes first, so the rollback record and the local
                            // field are only touched after this call returns without throwing. A
                            // failed write leaves the proxy unchanged.
                            GetChannel().set_StartTrack(OID, ParentId, ServerObjectId, value);
                            // The old value is stored before it is overwritten, tagged with the
                            // property id that Undo switches on. Example: changing 2 to 5 stores
                            // 2, and a later Undo puts 2 back and keeps 5 for a redo.
                            RollbackManager.Set(_fieldStartTrack, Types.PropertyId.ProcessingFeeder_StartTrack, this);
                            _fieldStartTrack = value;
                            // A successful call marks the service alive again. Later calls then
                            // pass the check at the top of the loop without going through
                            // ForceCheckAlive.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            // Communication failures are not rethrown here. The helper receives
                            // retry by reference, and the loop tries again as long as retry stays
                            // below the limit.
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            // Socket failures are handled the same way as communication failures:
                            // counted through retry and retried.
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged and rethrown unchanged. This leaves
                            // the loop, skips Commit, and keeps the field at its old value.
                            Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:int StartTrack: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.
        /// </summary>
        [DefaultValue(false)]
        [ProxyArch.Attributes.Documentation("If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.")]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public bool Fixed
        {
            get
            {
                return _fieldFixed;
            }
            set
            {
                // Boolean equality check. Setting Fixed to its current value does nothing, and in
                // particular adds no rollback entry.
                if (_fieldFixed.Equals(value))
                {
                    return;
                }
                
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            // Same sequence as StartTrack: the server write, then
                            // RollbackManager.Set with the value held before this write, then the
                            // field update.
                            GetChannel().set_Fixed(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldFixed, Types.PropertyId.ProcessingFeeder_Fixed, this);
                            _fieldFixed = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:bool Fixed: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.
        /// </summary>
        [DefaultValue(0)]
        [ProxyArch.Attributes.Documentation("Offset X vector relative to the parent object in mm\'s.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public double OffsetX
        {
            get
            {
                return _fieldOffsetX;
            }
            set
            {
                // double.Equals treats 0.0 and -0.0 as equal and NaN as equal to NaN. Assigning
                // -0.0 over 0.0, or NaN over NaN, therefore returns here with no server call.
                if (_fieldOffsetX.Equals(value))
                {
                    return;
                }
                
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            // Writes only the X axis. SetOffset sends all three axes in one server
                            // call but leaves these cached fields and the rollback record alone.
                            GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetX, Types.PropertyId.ProcessingFeeder_OffsetX, this);
                            _fieldOffsetX = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:double OffsetX: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.
        /// </summary>
        [DefaultValue(0)]
        [ProxyArch.Attributes.Documentation("Offset Y vector relative to the parent object in mm\'s.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public double OffsetY
        {
            get
            {
                return _fieldOffsetY;
            }
            set
            {
                // Same equality rule as OffsetX, including the 0.0 and -0.0 case.
                if (_fieldOffsetY.Equals(value))
                {
                    return;
                }
                
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            // Y write in the same order as X: server, rollback record of the
                            // previous Y, then the field.
                            GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetY, Types.PropertyId.ProcessingFeeder_OffsetY, this);
                            _fieldOffsetY = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:double OffsetY: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// Offset Z vector relative to the parent object.
        /// </summary>
        [DefaultValue(0)]
        [ProxyArch.Attributes.Documentation("Offset Z vector relative to the parent object.")]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public double OffsetZ
        {
            get
            {
                return _fieldOffsetZ;
            }
            set
            {
                if (_fieldOffsetZ.Equals(value))
                {
                    return;
                }
                
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            // Z write in the same order as the other axes. The rollback entry uses
                            // ProcessingFeeder_OffsetZ, so Undo restores only this axis.
                            GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetZ, Types.PropertyId.ProcessingFeeder_OffsetZ, this);
                            _fieldOffsetZ = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:double OffsetZ: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// Read-only.  Categorization of feeder types that subdivides SubClass.
        /// </summary>
        [DefaultValue(Business.Types.FeederSpecies.Processing)]
        [ProxyArch.Attributes.Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
        [ProxyArch.Attributes.Model(true)]
        public Business.Types.FeederSpecies Species
        {
            // Read-only view of the species field; nothing in this class lets callers change it.
            get
            {
                return _fieldSpecies;
            }
        }

		[ProxyArch.Attributes.Model(false)]
		public Table TableOwner
		{
			// Asks the server on every read and caches nothing, so repeated reads cost one round
			// trip each. There is no TransactionScope because nothing is written.
			get
			{
				Table returnValue = null;
				Contracts.Data.Business.Objects.Table contractReturnValue = null;
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
						{
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
                        // The owner comes from get_TableOwnerNi, identified by this feeder's OID,
                        // ParentId and ServerObjectId.
                        contractReturnValue = GetChannel().get_TableOwnerNi(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
					}
					catch (Exception ex)
					{
						Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:ProxyBiz.Table TableOwner: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
					}
				}
				// A null contract gives a null Table. This includes the case where retries run out
				// before any call succeeds, because contractReturnValue stays null. Otherwise
				// GetOrCreateServer maps the contract to a Table in this session.
				if (contractReturnValue != null)
				{
					returnValue = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.Table, Table>(SessionInstance, contractReturnValue);
				}
				return returnValue; ;
			}
		}
        
        /// <summary>
        /// Reference to the type of the processing feeder.
        /// </summary>
        [ProxyArch.Attributes.Documentation("Reference to the type of the processing feeder.")]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Reference)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ProcessingFeederType Type
        {
            get
            {
                try
                {
                    // Lazy resolution: an object is built from the coupler only when nothing is
                    // cached and the coupler reports that it holds an OID. Otherwise null is
                    // returned.
                    if (_fieldType == null)
                    {
                        if (_fieldTypeId.IsLoaded)
                        {
                            // The resolved object is cached, so later reads return it without
                            // going through ObjectInstanceHelper again.
                            _fieldType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessingFeederType>(SessionInstance, _fieldTypeId);
                        }
                    }
                    return _fieldType;
                }
                catch (Exception ex)
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:ProxyBiz.ProcessingFeederType Type: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            set
            {
                // Returns early when value equals the cached object, or when the coupler holds no
                // OID and null is assigned. The first test only looks at _fieldType, so a type
                // that has not been resolved yet is written to the server even if value is the
                // same type.
                if (((_fieldType != null)
                            && _fieldType.Equals(value)) || ((_fieldTypeId.IsLoaded == false) && (value == null)))
                {
                    return;
                }
                // Called before any transaction opens, so anything it throws happens with nothing
                // sent to the server.
                ValidateObjectSessionInstances(value);
                
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            if (value != null)
                            {
                                // Setting a type sends its OID through set_TypeRef, while clearing
                                // uses set_Type with a null int?. These are two different channel
                                // calls.
                                GetChannel().set_TypeRef(OID, ParentId, ServerObjectId, value.OID);
                                // Reading Type here resolves the old reference from the coupler if
                                // it was not cached yet. The rollback entry below then receives
                                // the previous object rather than null.
                                _fieldType = Type;
                                // This must follow the read above. If the two lines were swapped,
                                // Type would resolve the new OID, and the new type would be
                                // recorded as the old one.
                                _fieldTypeId.SetOID(value.OID, SessionInstance);
                                RollbackManager.Set(_fieldType, Types.PropertyId.ProcessingFeeder_Type, this);
                                // The new object is cached directly, so the next read of Type
                                // needs no lookup.
                                _fieldType = value;
                            }
                            else
                            {
                                GetChannel().set_Type(OID, ParentId, ServerObjectId, default(int?));
                                _fieldType = Type;
                                // OID 0 stands for no type here. Undo uses the same value when it
                                // restores a null type.
                                _fieldTypeId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldType, Types.PropertyId.ProcessingFeeder_Type, this);
                                _fieldType = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder:ProxyBiz.ProcessingFeederType Type: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        #endregion

        #region Interfaces impl
        /// <summary>
        /// The getter goes through GetFeederType to Type. The setter goes through PutFeederType, a
        /// separate server operation, not the Type setter, so it records no rollback entry and does
        /// not write _fieldType or _fieldTypeId.
        /// </summary>
        public Interfaces.IFeederType IFeederType
        {
            get
            {
                return GetFeederType();
            }
            set
            {
                PutFeederType(value);
            }
        }

        /// <summary>
        /// Each business-rule hook calls BusinessRuleReload and ignores its arguments. The public
        /// operations call these hooks after their transaction is committed, outside the using
        /// block.
        /// </summary>
        private void OnSetOffsetBusinessRuleCheck(double dX, double dY, double dZ)
        {
            BusinessRuleReload();
        }
        
        private void OnSetAllFixedBusinessRuleCheck()
        {
            BusinessRuleReload();
        }
        
        private void OnPutFeederTypeBusinessRuleCheck(Interfaces.IFeederType feederType)
        {
            BusinessRuleReload();
        }
        
        private void OnSetAllUnFixedBusinessRuleCheck()
        {
            BusinessRuleReload();
        }
        
        private void OnCopyComponentsBusinessRuleCheck(Interfaces.IFeeder feeder)
        {
            BusinessRuleReload();
        }
        
        /// <summary>
        /// Passes the division through unchanged after BusinessRuleReload, so
        /// ProcessingDivisionByIndex returns exactly what it looked up.
        /// </summary>
        private ProcessingFeederDivision OnProcessingDivisionByIndexBusinessRuleCheck(ProcessingFeederDivision processingFeederDivision, int nDivision)
        {
            BusinessRuleReload();
            return processingFeederDivision;
        }
        
        private void OnCopyFeederDivisionsBusinessRuleCheck(ProcessingFeeder processingFeeder)
        {
            BusinessRuleReload();
        }
        #region Operations
        
        /// <summary>
        /// Returns Type, so the call may resolve the type from the coupler as a side effect.
        /// </summary>
        public Interfaces.IFeederType GetFeederType()
        {
            return Type;
        }
        #endregion
        #endregion
        
        #region Constructors
        /// <summary>
        /// Session Host must be used if more than one host is open
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessingFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessingFeeder(int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ) :
                this(nStartTrack, bFixed, dOffsetX, dOffsetY, dOffsetZ, (ProcessingFeederType)null)
        {
        }

        /// <summary>
        /// Null for the type is unambiguous here because only one seven-argument overload exists.
        /// The obsolete five-argument constructor above needs the (ProcessingFeederType) cast
        /// because, with six arguments, null would match both the type overload and the session
        /// overload.
        /// </summary>
        public ProcessingFeeder(int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ, ProxyArch.Objects.Session session)
            : this(nStartTrack, bFixed, dOffsetX, dOffsetY, dOffsetZ, null, session)
        {
        }

        /// <summary>
        /// Creates a new feeder on the server from optional initial values, then loads the server's
        /// reply. base(session) runs first and sets SessionInstance, which the scope and the retry
        /// loop below depend on.
        /// </summary>
        public ProcessingFeeder(int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ, ProcessingFeederType objType, ProxyArch.Objects.Session session)            
            : base(session)
        {
            // The start message is only written when debug logging is on, and it contains the
            // literal argument names, not their values.
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Starting ProcessingFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }

            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            continue;
                        }
                        // The request contract is built inside the loop after the alive check, so
                        // an attempt that is skipped because the session is dead builds nothing.
                        Contracts.Data.Business.Objects.ProcessingFeeder initStruct = new Contracts.Data.Business.Objects.ProcessingFeeder();
                        // Only arguments with HasValue are copied. Null arguments leave the
                        // contract's own defaults in place; for example, passing null for dOffsetZ
                        // sends whatever OffsetZ the new contract object starts with.
                        if (nStartTrack.HasValue)
                        {
                            initStruct.StartTrack = nStartTrack.Value;
                        }
                        if (bFixed.HasValue)
                        {
                            initStruct.Fixed = bFixed.Value;
                        }
                        if (dOffsetX.HasValue)
                        {
                            initStruct.OffsetX = dOffsetX.Value;
                        }
                        if (dOffsetY.HasValue)
                        {
                            initStruct.OffsetY = dOffsetY.Value;
                        }
                        if (dOffsetZ.HasValue)
                        {
                            initStruct.OffsetZ = dOffsetZ.Value;
                        }
                        // The type is sent by OID. A null objType leaves the request's Type
                        // untouched.
                        if (objType != null)
                        {
                            initStruct.Type = objType.OID;
                        }
                        // The feeder only gets its OID, fields and division dictionary once
                        // LoadData applies the created object returned by CreateWithInitialData.
                        LoadData(GetChannel().CreateWithInitialData(initStruct));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.ProcessingFeederType objType, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session Host must be used if more than one host is open
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessingFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.ProcessingFeederType objType, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessingFeeder(int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ, ProcessingFeederType objType)
        {
            // Uses the parameterless base constructor for SessionInstance. Instead of chaining,
            // the body repeats the steps of the seven-argument constructor, so changes to creation
            // logic need to be made in both.
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Starting ProcessingFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }

            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            continue;
                        }
                        Contracts.Data.Business.Objects.ProcessingFeeder initStruct = new Contracts.Data.Business.Objects.ProcessingFeeder();
                        if (nStartTrack.HasValue)
                        {
                            initStruct.StartTrack = nStartTrack.Value;
                        }
                        if (bFixed.HasValue)
                        {
                            initStruct.Fixed = bFixed.Value;
                        }
                        if (dOffsetX.HasValue)
                        {
                            initStruct.OffsetX = dOffsetX.Value;
                        }
                        if (dOffsetY.HasValue)
                        {
                            initStruct.OffsetY = dOffsetY.Value;
                        }
                        if (dOffsetZ.HasValue)
                        {
                            initStruct.OffsetZ = dOffsetZ.Value;
                        }
                        if (objType != null)
                        {
                            initStruct.Type = objType.OID;
                        }
                        LoadData(GetChannel().CreateWithInitialData(initStruct));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.ProcessingFeederType objType): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Runs after the serializer has restored the fields. The object is attached to the session
        /// exposed for deserialization, a resource object is registered in that session's static
        /// cache under its OID, and parent links are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
            // When no initializing session is available, _session is null and the cache
            // registration is skipped, but parents are still set.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        #region Construct via Accessing Factory (celling itself)
        /// <summary>
        /// Session Host must be used if more than one host is open
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessingFeeder(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessingFeeder()
        {            
            // Asks the server to create a feeder with no initial data and loads the reply. The
            // session comes from the parameterless base constructor.
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            continue;
                        }
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session Host must be used if more than one host is open
        /// </summary>
        public ProcessingFeeder(ProcessingFeederType initObj) : base(initObj.SessionInstance)
        {    
            // base(initObj.SessionInstance) dereferences initObj, so a null argument throws before
            // this body runs. Every step uses the type object's session, and the server creates
            // the feeder from the type's OID.
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(initObj.SessionInstance))
            {
                int retry = 0;
                while (retry < initObj.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing))
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref retry);
                            continue;
                        }
                        LoadData(GetChannel().Create(initObj.OID));
                        initObj.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, initObj.SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, initObj.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder(ProxyBiz.ProcessingFeederType initObj): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }
        
        public ProcessingFeeder(ProxyArch.Objects.Session session) : base(session)
        {
            // Same as the parameterless constructor, but against the given session instead of the
            // default one.
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            continue;
                        }
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        public ProcessingFeeder(ProcessingFeederType initObj, ProxyArch.Objects.Session session) : base(session)
        {
            // The session comes from the parameter, not from initObj. initObj is only read for its
            // OID inside the try, so a null argument ends up in the generic catch and is logged
            // before being rethrown.
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            continue;
                        }
                        LoadData(GetChannel().Create(initObj.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }
        #endregion
        #endregion

        #region Deserialize
        /// <summary>
        /// Internal constructor to deserialize aggregated object(s). Factory generated.
        /// </summary>
        internal ProcessingFeeder(Contracts.Data.Business.Objects.ProcessingFeeder data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session) : 
                base(session)
        {
            // These constructors wrap data already received from the server, so no channel call or
            // transaction is involved. The order is: parent set, data loaded, then registered in
            // the parent's sub-object cache.
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        
        internal ProcessingFeeder(Contracts.Data.Business.Objects.ProcessingFeeder data, 
                    ProxyArch.Interfaces.IObject parent, Types.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is stored after loading. OnUpdatedAssociation later sends it to
            // the server.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds a sub-object from a create notification without calling LoadData. The fields keep
        /// their initializer defaults unless the attached update notification changes them.
        /// </summary>
        internal ProcessingFeeder(ProxyArch.Interfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(Types.ObjectType.ProcessingFeeder);
            
            if (notificationCreate.NotificationUpdate != null)
            {
                // Update packets are applied before the division dictionary exists. This works
                // because the packet cases handled in ProcessUpdateNotification only touch scalar
                // fields and the type coupler.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            List<bool> defaultConfiguration = new List<bool>();
            defaultConfiguration.Add(false);

            // Same dictionary setup as the non-resource branch of LoadData: association id plus
            // the three handlers that forward changes to the server.
            _fieldProcessingDivisions = new ProxyArch.Collections.DictionaryProxy<FixedProcessingFeederDivision, ProcessingFeederDivision>(SessionInstance, this, Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions, false, defaultConfiguration);
            _fieldProcessingDivisions.DictionaryAdding += OnProcessingDivisionsAdding;
            _fieldProcessingDivisions.DictionaryRemoving += OnProcessingDivisionsRemoving;
            _fieldProcessingDivisions.DictionaryClearing += OnProcessingDivisionsClearing;

            // IsLoaded is set directly here because LoadData, which normally sets it, never ran.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty feeder under a parent for association aid. There is no server call and
        /// no update to apply, so all scalar fields keep their initializer defaults.
        /// </summary>
        internal ProcessingFeeder(ProxyArch.Interfaces.IObject parent, Types.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(Types.ObjectType.ProcessingFeeder);

            List<bool> defaultConfiguration = new List<bool>();
            defaultConfiguration.Add(false);
            
            _fieldProcessingDivisions = new ProxyArch.Collections.DictionaryProxy<FixedProcessingFeederDivision, ProcessingFeederDivision>(SessionInstance, this, Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions, false, defaultConfiguration);
            _fieldProcessingDivisions.DictionaryAdding += OnProcessingDivisionsAdding;
            _fieldProcessingDivisions.DictionaryRemoving += OnProcessingDivisionsRemoving;
            _fieldProcessingDivisions.DictionaryClearing += OnProcessingDivisionsClearing;

            _aid = aid;
            IsLoaded = true;
            
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fetches the server state and hands it to LoadData. For a resource object that is already
        /// loaded, LoadData returns at once, so Reload leaves that object's fields as they are.
        /// </summary>
        public override void Reload()
        {
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        continue;
                    }
                    Contracts.Data.Business.Objects.ProcessingFeeder data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    // Returning instead of breaking ends the method on the first successful
                    // attempt. If retries run out, the method returns without loading anything.
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type fails the as-cast and is ignored without an error.
            Contracts.Data.Business.Objects.ProcessingFeeder typeData = data as Contracts.Data.Business.Objects.ProcessingFeeder;
            if (typeData != null)
            {
                LoadData(typeData);
            }
        }
        
        internal void LoadData(Contracts.Data.Business.Objects.ProcessingFeeder data)
        {
            // Loads are serialised on LockObject, so a notification-driven load and a Reload
            // cannot interleave their field writes.
            lock (LockObject)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Loading ProcessingFeeder with OID: {0}", data.OID);

                // Resource objects load only once; any later LoadData call on a loaded resource
                // object keeps its current state.
                if (IsLoaded && IsResourceObject)
                    return;

                // IsLoaded stays false from here until the last line, while fields and the
                // dictionary are partly updated.
                IsLoaded = false;

                // Negative OIDs are looked up in the session's MapOids and replaced when a mapping
                // exists. Example: data.OID -7 with MapOids[-7] = 1234 gives SetOid(1234), and
                // data.OID itself becomes 1234. An unmapped negative OID is kept as it is.
                if ((data.OID < 0))
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);                
                _fieldStartTrack = data.StartTrack;
                
                _fieldFixed = data.Fixed;
                
                _fieldOffsetX = data.OffsetX;
                
                _fieldOffsetY = data.OffsetY;
                
                _fieldOffsetZ = data.OffsetZ;
                
                // The integer from the contract is cast to FeederSpecies without checking that it
                // is a defined member.
                _fieldSpecies = ((Business.Types.FeederSpecies)(data.Species_Int));
                
                // The object is registered as newly created under the OID just set, before
                // base.LoadData and the division load run.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                
                // First load: the dictionary is created and filled. Later loads take the else
                // branch and reconcile the existing dictionary in place, so references to
                // ProcessingDivisions held by callers stay valid.
                if (_fieldProcessingDivisions == null)
                {
                    List<bool> defaultConfiguration = new List<bool>();
                    defaultConfiguration.Add(false);
                
                    // A resource feeder gets a dictionary without association id and without the
                    // Adding, Removing and Clearing handlers. Those handlers therefore never
                    // forward changes for it to the server.
                    if (IsResourceObject)
                    {
                        _fieldProcessingDivisions = new ProxyArch.Collections.DictionaryProxy<FixedProcessingFeederDivision, ProcessingFeederDivision>(SessionInstance, this, false, defaultConfiguration);
                    }
                    else
                    {
                        _fieldProcessingDivisions = new ProxyArch.Collections.DictionaryProxy<FixedProcessingFeederDivision, ProcessingFeederDivision>(SessionInstance, this, Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions, false, defaultConfiguration);
                        _fieldProcessingDivisions.DictionaryAdding += OnProcessingDivisionsAdding;
                        _fieldProcessingDivisions.DictionaryRemoving += OnProcessingDivisionsRemoving;
                        _fieldProcessingDivisions.DictionaryClearing += OnProcessingDivisionsClearing;
                    }
                    // A null ProcessingDivisions in the contract leaves the new dictionary empty.
                    if ((data.ProcessingDivisions != null))
                    {
                        foreach(KeyValuePair<Contracts.Data.Business.Objects.FixedProcessingFeederDivision, Contracts.Data.Business.Objects.ProcessingFeederDivision> pair in data.ProcessingDivisions)
                        {
                            Contracts.Data.Business.Objects.FixedProcessingFeederDivision keyData = pair.Key;
                            // Key and value objects are obtained through GetOrCreateNonserver with
                            // the dictionary as parent and the divisions association id.
                            FixedProcessingFeederDivision item = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FixedProcessingFeederDivision, FixedProcessingFeederDivision>(SessionInstance, keyData, _fieldProcessingDivisions, Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions, false);
                            Contracts.Data.Business.Objects.ProcessingFeederDivision valueData = pair.Value;
                            ProcessingFeederDivision value = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ProcessingFeederDivision, ProcessingFeederDivision>(SessionInstance, valueData, _fieldProcessingDivisions, Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions, false);
                            _fieldProcessingDivisions.AddInternal(item, value, -1);
                        }
                    }
                }
                else
                {
                    if (data.ProcessingDivisions != null)
                    {
                        // The keys to drop are computed from the current contents before any
                        // additions below, so keys added in this pass do not affect which ones
                        // were chosen.
                        List<FixedProcessingFeederDivision> itemsToBeRemoved = ProxyArch.Collections.CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Objects.FixedProcessingFeederDivision, Contracts.Data.Business.Objects.ProcessingFeederDivision, FixedProcessingFeederDivision, ProcessingFeederDivision>(ref _fieldProcessingDivisions, data.ProcessingDivisions);
                        foreach(KeyValuePair<Contracts.Data.Business.Objects.FixedProcessingFeederDivision, Contracts.Data.Business.Objects.ProcessingFeederDivision> pair in data.ProcessingDivisions)
                        {
                            Contracts.Data.Business.Objects.FixedProcessingFeederDivision keyData = pair.Key;
                            FixedProcessingFeederDivision item = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FixedProcessingFeederDivision, FixedProcessingFeederDivision>(SessionInstance, keyData, _fieldProcessingDivisions, Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions, false);
                            Contracts.Data.Business.Objects.ProcessingFeederDivision valueData = pair.Value;
                            ProcessingFeederDivision value = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ProcessingFeederDivision, ProcessingFeederDivision>(SessionInstance, valueData, _fieldProcessingDivisions, Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions, false);
                            // Only missing keys are added. A key that already exists keeps its
                            // current value object even if the incoming value differs.
                            if ((_fieldProcessingDivisions.ContainsKey(item) == false))
                            {
                                _fieldProcessingDivisions.AddInternal(item, value, -1);
                            }
                        }
                        // Removals run after additions, so a key present both locally and in the
                        // data is never removed and re-added here.
                        foreach(FixedProcessingFeederDivision itemToBeRemoved in itemsToBeRemoved)
                        {
                            _fieldProcessingDivisions.RemoveInternal(itemToBeRemoved);
                        }
                    }
                    else
                    {
                        // A null division set from the server on a later load empties the local
                        // dictionary.
                        _fieldProcessingDivisions.ClearInternal();
                    }
                }
                
                // The coupler takes the type OID from the data, and the cached object is dropped.
                // The next read of Type then resolves it afresh instead of returning a stale
                // instance.
                _fieldTypeId.SetOID(data.Type, SessionInstance);
                _fieldType = null;
                if (IsResourceObject)
                {
                    // Resource objects are also registered as static in the cache, the same
                    // registration OnDeserialization makes.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(Types.ObjectType.ProcessingFeeder);
                OnLoadDataComplete(data);
                // IsLoaded becomes true only after OnLoadDataComplete has run.
                IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Forwards an addition to the server, keyed by the key's OID with the value's OID. There
        /// is no retry loop here, so a communication failure propagates to whoever changed the
        /// dictionary. The return value is -1 in every case.
        /// </summary>
        int OnProcessingDivisionsAdding(object sender, ProxyArch.Collections.DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // Both the key and the value are validated before the server call, so a failing
                // validation sends nothing.
                ValidateObjectSessionInstances(args.Key);
                ValidateObjectSessionInstances(args.Value);
                GetChannel().ProcessingDivisionsAdd(OID, ParentId, ServerObjectId, ((FixedProcessingFeederDivision)args.Key).OID, ((ProcessingFeederDivision)args.Value).OID);
                transactionScope.Commit();
            }
            return retVal;
        }

        int OnProcessingDivisionsRemoving(object sender, ProxyArch.Collections.DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // Removal is identified by the key's OID alone; the value is not sent.
                GetChannel().ProcessingDivisionsRemove(OID, ParentId, ServerObjectId, ((FixedProcessingFeederDivision)args.Key).OID);
                transactionScope.Commit();
            }
            return retVal;
        }

        int OnProcessingDivisionsClearing(object sender, ProxyArch.Collections.DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // Clears all divisions of this feeder on the server in one call.
                GetChannel().ProcessingDivisionsClear(OID, ParentId, ServerObjectId);
                transactionScope.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Asks the server for the current offsets instead of reading the cached fields, and does
        /// not write those fields.
        /// </summary>
        public void GetOffset(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                System.Double outpdX = 0.0D;
                System.Double outpdY = 0.0D;
                System.Double outpdZ = 0.0D;
                // The out parameters are set to zero up front, and the locals above start at zero
                // as well. If the loop runs out of retries without a successful call, the caller
                // receives 0.0 for all three.
                pdX = 0.0;
                pdY = 0.0;
                pdZ = 0.0;
        
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            // The loop has no generic catch. Any other exception goes to the outer
                            // catch, which logs and rethrows it, leaving the using block without
                            // Commit.
                            GetChannel().GetOffset(OID, ParentId, ServerObjectId,  out outpdX, out outpdY, out outpdZ);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    pdX = (double)outpdX;
                    pdY = (double)outpdY;
                    pdZ = (double)outpdZ;
                    transactionScope.Commit();
                }
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.GetOffset(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Sends all three offsets in one server call. It does not write _fieldOffsetX, Y or Z, and
        /// it records no rollback entry, so Undo cannot reverse it.
        /// </summary>
        public void SetOffset(double dX, double dY, double dZ)
        {
            try
            {
                System.Double indX = dX;
                System.Double indY = dY;
                System.Double indZ = dZ;
        
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            GetChannel().SetOffset(OID, ParentId, ServerObjectId,  indX, indY, indZ);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    transactionScope.Commit();
                }
                // Runs after Commit. If the hook throws, the server change is already committed,
                // and the exception is logged and rethrown by the outer catch.
                OnSetOffsetBusinessRuleCheck( dX,  dY,  dZ);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.SetOffset(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Server-side operation on this feeder identified by OID, ParentId and ServerObjectId.
        /// _fieldFixed is not written here.
        /// </summary>
        public void SetAllFixed()
        {
            try
            {
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            GetChannel().SetAllFixed(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    transactionScope.Commit();
                }
                OnSetAllFixedBusinessRuleCheck();
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.SetAllFixed(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        public void PutFeederType(Interfaces.IFeederType pFeederType)
        {
            try
            {
                // The argument must be an ObjectBase to supply an OID. Another IFeederType
                // implementation throws InvalidCastException, and null throws
                // NullReferenceException when .OID is read; both are logged and rethrown.
                System.Int32 inpFeederType = ((ProxyArch.BaseClasses.ObjectBase)pFeederType).OID;
        
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            GetChannel().PutFeederType(OID, ParentId, ServerObjectId,  inpFeederType);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    transactionScope.Commit();
                }
                OnPutFeederTypeBusinessRuleCheck( pFeederType);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.PutFeederType(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Counterpart of SetAllFixed, with the same retry, commit and business-rule sequence, and
        /// again no local field write.
        /// </summary>
        public void SetAllUnFixed()
        {
            try
            {
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            GetChannel().SetAllUnFixed(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    transactionScope.Commit();
                }
                OnSetAllUnFixedBusinessRuleCheck();
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.SetAllUnFixed(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        public void CopyComponents(Interfaces.IFeeder sourceFeeder)
        {
            try
            {
                // Same cast rule as PutFeederType applies to the source feeder. This feeder is the
                // target, given by its own OID, and the source is sent by OID.
                System.Int32 insourceFeeder = ((ProxyArch.BaseClasses.ObjectBase)sourceFeeder).OID;
        
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            GetChannel().CopyComponents(OID, ParentId, ServerObjectId,  insourceFeeder);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    transactionScope.Commit();
                }
                OnCopyComponentsBusinessRuleCheck( sourceFeeder);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.CopyComponents(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// The index is passed to the server unchecked. Whether a missing division gives null or an
        /// error depends on the server's reply.
        /// </summary>
        public ProcessingFeederDivision ProcessingDivisionByIndex(int nDivision)
        {
            try
            {
                System.Int32 innDivision = nDivision;
                ProcessingFeederDivision result = default(ProcessingFeederDivision);
                Contracts.Data.Business.Objects.ProcessingFeederDivision contractResult = default(Contracts.Data.Business.Objects.ProcessingFeederDivision);
        
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            contractResult = GetChannel().ProcessingDivisionByIndex(OID, ParentId, ServerObjectId,  innDivision);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    // Reload runs inside the transaction and before the result is wrapped, so the
                    // local division dictionary is refreshed from the server. It runs even when
                    // the channel call never succeeded.
                    Reload();
                    if ((contractResult != null))
                    {
                        // A null reply leaves result at its default null. Otherwise the contract
                        // is wrapped with this feeder as parent.
                        result = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ProcessingFeederDivision, ProcessingFeederDivision>(SessionInstance, contractResult, this, true);
                    }
                    transactionScope.Commit();
                }
                // The hook returns the division unchanged, so the value returned is the one just
                // wrapped or null.
                result = OnProcessingDivisionByIndexBusinessRuleCheck( result,  nDivision);
                return result;
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.ProcessingDivisionByIndex(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        public void CopyFeederDivisions(ProcessingFeeder processingFeederSource)
        {
            try
            {
                // A null source is allowed and sent as a null int?, unlike CopyComponents, which
                // needs a non-null source.
                System.Int32? inprocessingFeederSource = processingFeederSource != null ? new System.Int32?(processingFeederSource.OID) : null;
        
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                                continue;
                            }
                            GetChannel().CopyFeederDivisions(OID, ParentId, ServerObjectId,  inprocessingFeederSource);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                        }
                    }
                    transactionScope.Commit();
                }
                OnCopyFeederDivisionsBusinessRuleCheck( processingFeederSource);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.CopyFeederDivisions(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region PostProcessNotification
        /// <summary>
        /// Tells the server that the association stored in _aid changed, sending it as an int.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        continue;
                    }
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    return ;
                }
                catch (CommunicationException communicationException)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, communicationException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion

        #region GetProxy
        /// <summary>
        /// The channel is looked up on every call by contract name and session; this class caches
        /// nothing. Each retry attempt therefore asks SessionManager again.
        /// </summary>
        Contracts.Service.Business.Objects.IProcessingFeeder GetChannel()
        {
            return ProxyArch.Objects.SessionManager.GetChannel<Contracts.Service.Business.Objects.IProcessingFeeder>("IProcessingFeeder", SessionInstance);
        }
        
        /// <summary>
        /// Exposes the same channel that this class's own calls use.
        /// </summary>
        object ProxyArch.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region ProcessNotifications
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The AID in the notification selects the target: the division association goes to the
            // dictionary, and any other id goes to the custom hook.
            Types.AssociationId aid = (Types.AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                case Types.AssociationId.ProcessingFeeder_m_spProcessingDivisions:
                {
                    _fieldProcessingDivisions.ProcessCreateNotification(notificationCreate);
                    break;
                }
                default:
                {
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
                }
            }
        }
        
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The division dictionary gets the first chance at the delete; if it reports no match,
            // the custom hook decides. _fieldProcessingDivisions is read without a null check, so
            // this expects a feeder whose dictionary exists.
            if (_fieldProcessingDivisions.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. Each one carries its own version, which is passed to
            // SetVersionAndUpdate along with a ref to the matching field.
            foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                switch ((Types.PropertyId)packet.PropertyId_Int)
                {
                    case Types.PropertyId.ProcessingFeeder_StartTrack:
                    {
                        // packet.NewValue is unboxed to the exact type. A boxed long for
                        // StartTrack, for example, throws InvalidCastException instead of being
                        // converted.
                        SetVersionAndUpdate<System.Int32>(Types.PropertyId.ProcessingFeeder_StartTrack, version, ref _fieldStartTrack, ((System.Int32)(packet.NewValue)));
                        break;
                    }
                    case Types.PropertyId.ProcessingFeeder_Fixed:
                    {
                        SetVersionAndUpdate<System.Boolean>(Types.PropertyId.ProcessingFeeder_Fixed, version, ref _fieldFixed, ((System.Boolean)(packet.NewValue)));
                        break;
                    }
                    case Types.PropertyId.ProcessingFeeder_OffsetX:
                    {
                        SetVersionAndUpdate<System.Double>(Types.PropertyId.ProcessingFeeder_OffsetX, version, ref _fieldOffsetX, ((System.Double)(packet.NewValue)));
                        break;
                    }
                    case Types.PropertyId.ProcessingFeeder_OffsetY:
                    {
                        SetVersionAndUpdate<System.Double>(Types.PropertyId.ProcessingFeeder_OffsetY, version, ref _fieldOffsetY, ((System.Double)(packet.NewValue)));
                        break;
                    }
                    case Types.PropertyId.ProcessingFeeder_OffsetZ:
                    {
                        SetVersionAndUpdate<System.Double>(Types.PropertyId.ProcessingFeeder_OffsetZ, version, ref _fieldOffsetZ, ((System.Double)(packet.NewValue)));
                        break;
                    }
                    case Types.PropertyId.ProcessingFeeder_Species:
                    {
                        SetVersionAndUpdate<Business.Types.FeederSpecies>(Types.PropertyId.ProcessingFeeder_Species, version, ref _fieldSpecies, ((Business.Types.FeederSpecies)(packet.NewValue)));
                        break;
                    }
                    case Types.PropertyId.ProcessingFeeder_Type:
                    {
                        // The type reference is updated through both the cached object and the
                        // coupler, from the new OID in the packet.
                        SetVersionAndUpdateReference<ProcessingFeederType>(Types.PropertyId.ProcessingFeeder_Type, version, ref _fieldType, _fieldTypeId, ((System.Int32)(packet.NewValue)));
                        break;
                    }
                    default:
                    {
                        // Property ids not listed above go to the custom hook, so new properties
                        // can be handled there without changing this switch.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                    }
                }
            }
        }
        #endregion
        
        #region FindObject
        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block also runs when the search
        /// throws; result is then still null, so the "did not find" message is written before the
        /// exception propagates.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObject(int nOid)
        {
            ProxyArch.Interfaces.IObject result = null;
        
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Starting ProcessingFeeder[{1}]:FindObject({0})", nOid, OID);
            }
        
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    // Unlike the start message, the outcome messages in finally are written
                    // without the IsDebugEnabled check.
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return result;
        }
        #endregion

        #region FindObjectDeep
        /// <summary>
        /// Same wrapper as FindObject, around InternalFindObjectDeep, which also searches the type
        /// reference.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
        {
            ProxyArch.Interfaces.IObject result = null;
        
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Starting ProcessingFeeder[{1}]:FindObjectDeep({0})", nOid, OID);
            }
        
            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return result;
        }
        #endregion

        #region GetChildServerObjects
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before any logging or traversal.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Starting ProcessingFeeder[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
        
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // Logs the dictionary's total count after traversal, including entries the caller
                // put in before this call, not just the ones added here.
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        #endregion

        #region GetChildSubObjects()
        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            // A null list is rejected before InternalGetChildSubObjects would add to it.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region FindServerObject
        /// <summary>
        /// Wrapper with the same logging pattern, searching by server object id through
        /// InternalFindServerObject.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            ProxyArch.Interfaces.IObject result = null;

            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Starting ProcessingFeeder[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return result;
        }
        #endregion

        #region IsReferencedInHierarchy
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Starts false and only becomes true when the internal check succeeds. The finally log
            // therefore reports false when an exception is thrown.
            bool bResult = false;

            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog(@"Starting ProcessingFeeder[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                if (InternalIsReferencedInHierarchy(nOid))
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
            }
            return bResult;
        }
        #endregion

        #region Implement Interface IUndo
        void ProxyArch.Interfaces.IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
        {
            // Only the first property of the operation is handled; any further entries in
            // operation are not read here.
            ProxyArch.Rollback.UndoProperty undoProperty = operation[0];
            Types.PropertyId propertyId = undoProperty.Id;
            object origValue = undoProperty.Value;
            switch (propertyId)
            {
                case Types.PropertyId.ProcessingFeeder_StartTrack:
                {
                    // The log shows the current field value next to the recorded original before
                    // they are swapped.
                    Common.Proxy.Logging.Logger.DoLog(string.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldStartTrack, "] Orig Value = [", origValue, "]."), "Undo");
                    
                    // Swaps instead of only restoring. The current value goes back into the
                    // record, so applying the same operation again redoes the change. Example:
                    // field 5, record 2 gives field 2, record 5.
                    System.Int32 tempStartTrack = (System.Int32)origValue;
                    origValue = _fieldStartTrack;
                    _fieldStartTrack = tempStartTrack;
                    
                    break;
                }
                case Types.PropertyId.ProcessingFeeder_Fixed:
                {
                    Common.Proxy.Logging.Logger.DoLog(string.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldFixed.ToString(), "] Orig Value = [", origValue, "]."), "Undo");
                    
                    System.Boolean tempFixed = (System.Boolean)origValue;
                    origValue = _fieldFixed;
                    _fieldFixed = tempFixed;
                    
                    break;
                }
                case Types.PropertyId.ProcessingFeeder_OffsetX:
                {
                    Common.Proxy.Logging.Logger.DoLog(string.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldOffsetX, "] Orig Value = [", origValue, "]."), "Undo");
                    
                    System.Double tempOffsetX = (System.Double)origValue;
                    origValue = _fieldOffsetX;
                    _fieldOffsetX = tempOffsetX;
                    
                    break;
                }
                case Types.PropertyId.ProcessingFeeder_OffsetY:
                {
                    Common.Proxy.Logging.Logger.DoLog(string.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldOffsetY, "] Orig Value = [", origValue, "]."), "Undo");
                    
                    System.Double tempOffsetY = (System.Double)origValue;
                    origValue = _fieldOffsetY;
                    _fieldOffsetY = tempOffsetY;
                    
                    break;
                }
                case Types.PropertyId.ProcessingFeeder_OffsetZ:
                {
                    Common.Proxy.Logging.Logger.DoLog(string.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldOffsetZ, "] Orig Value = [", origValue, "]."), "Undo");
                    
                    System.Double tempOffsetZ = (System.Double)origValue;
                    origValue = _fieldOffsetZ;
                    _fieldOffsetZ = tempOffsetZ;
                    
                    break;
                }
                case Types.PropertyId.ProcessingFeeder_Type:
                {
                    Common.Proxy.Logging.Logger.DoLog(string.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldType, "] Orig Value = [", origValue, "]."), "Undo");
                    
                    // A null original value casts to a null ProcessingFeederType, which takes the
                    // else branch below and sets the coupler to OID 0.
                    ProcessingFeederType tempType = (ProcessingFeederType)origValue;
                    origValue = _fieldType;
                    _fieldType = tempType;
                    
                    // The coupler is kept in step with the restored object, so a later
                    // LoadData-free read of Type and the Find methods see the same type.
                    if (_fieldType != null)
                    {
                        _fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldTypeId.SetOID(0, SessionInstance);
                    }
                    
                    break;
                }
                default:
                {
                    // For unlisted ids the custom hook returns the value to store back into the
                    // record.
                    origValue = OnCustomUndo(propertyId, origValue);
                    break;
                }
            }
            // Writing the swapped value back into the record makes Undo its own inverse for this
            // operation.
            undoProperty.Value = origValue;
        }
        #endregion

        #region Find Children using recursion technique
        public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                ProxyArch.Interfaces.IObject oResult = null;
                // Search order: this feeder, then inside the divisions, then the dictionary object
                // itself, then the custom hook. The type reference is not searched here; only the
                // deep variant does that.
                if ((OID == nOid))
                {
                    return this;
                }
                if (_fieldProcessingDivisions != null)
                {
                    oResult = ((ProxyArch.Interfaces.InternalIObject)(_fieldProcessingDivisions)).InternalFindObject(nOid);
                    if (oResult != null)
                    {
                        return oResult;
                    }
                    if (((ProxyArch.Interfaces.IObject)(_fieldProcessingDivisions)).OID == nOid)
                    {
                        return _fieldProcessingDivisions;
                    }
                }
                
                oResult = OnInternalFindObject(nOid);
                return oResult;
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Find Children using recursion technique (Deep)
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                ProxyArch.Interfaces.IObject oResult = null;
                if ((OID == nOid))
                {
                    return this;
                }
                
                if (_fieldProcessingDivisions != null)
                {
                    oResult = ((ProxyArch.Interfaces.InternalIObject)(_fieldProcessingDivisions)).InternalFindObjectDeep(nOid);
                    if (oResult != null)
                    {
                        return oResult;
                    }
                    if (((ProxyArch.Interfaces.IObject)(_fieldProcessingDivisions)).OID == nOid)
                    {
                        return _fieldProcessingDivisions;
                    }
                }
                // The deep search resolves the type from the coupler when needed. The resolved
                // object stays cached in _fieldType as a side effect.
                if (_fieldType == null && _fieldTypeId.IsLoaded)
                {
                    _fieldType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessingFeederType>(SessionInstance, _fieldTypeId);
                }
                if (_fieldType != null)
                {
                    // The type's own subtree is searched before the type's OID is compared, the
                    // same order used for the dictionary above.
                    oResult = _fieldType.InternalFindObjectDeep(nOid);
                    if (oResult != null)
                    {
                        return oResult;
                    }
                    if (((ProxyArch.Interfaces.IObject)(_fieldType)).OID == nOid)
                    {
                        return _fieldType;
                    }
                }
                
                oResult = OnInternalFindObjectDeep(nOid);
                return oResult;
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Find by ServerObjectId
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                ProxyArch.Interfaces.IObject oResult = null;
                // This feeder's own OID is never compared here; only the divisions and the type
                // reference are checked.
                if (_fieldProcessingDivisions != null)
                {
                    oResult = ((ProxyArch.Interfaces.InternalIObject)(_fieldProcessingDivisions)).InternalFindServerObject(nServerObjectId);
                    if (oResult != null)
                    {
                        return oResult;
                    }
                }
                
                // The match is made on the coupler's OID, so the type does not have to be resolved
                // to be found. Resolution happens only after a match.
                if ((_fieldTypeId.IsLoaded && (_fieldTypeId.OID == nServerObjectId)))
                {
                    if (( _fieldType == null ))
                    {
                        _fieldType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessingFeederType>(SessionInstance, _fieldTypeId);
                    }
                    Common.Proxy.Logging.Logger.DoLog(@"FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
                    return _fieldType;
                }
                
                oResult = OnInternalFindServerObject(nServerObjectId);
                return oResult;
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Get ChildServerObjects recurively down aggregation tree. Navigable Aggregation Properties Class Type
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once before descending, so children see the caller's level
                // plus one. Example: a call with 2 passes 3 to the divisions and the type.
                nHierarchyLevel++;
                
                if (_fieldProcessingDivisions != null)
                {
                    if (!((ProxyArch.Interfaces.IObject)(_fieldProcessingDivisions)).IsResourceObject)
                    {
                        ((ProxyArch.Interfaces.InternalIObject)(_fieldProcessingDivisions)).InternalGetChildServerObjects(bOnlyIncludeLoaded,  nHierarchyLevel,  dictServerObjects);
                    }
                }
                
                // Only a type that is already cached is visited; an unresolved coupler is not
                // resolved here, so its subtree is left out.
                if (_fieldType != null)
                {
                    if (!_fieldType.IsResourceObject)
                    {
                        _fieldType.InternalGetChildServerObjects(bOnlyIncludeLoaded,  nHierarchyLevel,  dictServerObjects);
                    }
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel,  dictServerObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Get ChildSubObjects recurively down aggregation tree. Navigable Aggregation Properties Class Type
        public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            try
            {
                // This feeder is added first, then the non-resource, non-named divisions subtree,
                // then the type subtree under the same test, then the hook's additions.
                childObjects.Add(this);
                if (_fieldProcessingDivisions != null)
                {
                    if ((((ProxyArch.Interfaces.IObject)(_fieldProcessingDivisions)).IsResourceObject == false)  &&
                        (((ProxyArch.Interfaces.IObject)(_fieldProcessingDivisions)).IsNamedObject == false))
                    {
                        ((ProxyArch.Interfaces.InternalIObject)(_fieldProcessingDivisions)).InternalGetChildSubObjects(childObjects);
                    }
                }
                // As in the server-object walk, only an already cached type is included; the
                // coupler is not resolved.
                if (_fieldType != null)
                {
                    if ((((ProxyArch.Interfaces.IObject)(_fieldType)).IsResourceObject == false)  &&
                        (((ProxyArch.Interfaces.IObject)(_fieldType)).IsNamedObject == false))
                    {
                        _fieldType.InternalGetChildSubObjects(childObjects);
                    }
                }
                
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // True for this feeder itself, for anything in or equal to the division
                // dictionary, and for an already cached type or its subtree; otherwise the custom
                // hook decides.
                if ((OID == nOid))
                {
                    return true;
                }
                
                if (_fieldProcessingDivisions != null)
                {
                    if (((ProxyArch.Interfaces.InternalIObject)(_fieldProcessingDivisions)).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (((ProxyArch.Interfaces.IObject)(_fieldProcessingDivisions)).OID == nOid)
                    {
                        return true;
                    }
                }
                
                // An unresolved type reference counts as not referenced here, even when the
                // coupler holds a matching OID.
                if (_fieldType != null)
                {
                    if (_fieldType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (((ProxyArch.Interfaces.IObject)(_fieldType)).OID == nOid)
                    {
                        return true;
                    }
                }
                
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog(@"ProcessingFeeder.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
    }
}
