/*
 * Keeps a client-side cache of one grid of leads that lives on a remote service, and mirrors each
 * change to that service over a channel fetched on every call. Constructors either ask the service
 * to create the object and load the returned data, or build the proxy from data, a create
 * notification or a parent association. LoadData fills the cached scalars, reconciles the
 * GroupGridsMissing list and resolves the Lead union. Setters send the value first, then record
 * the old value with RollbackManager, then update the cache, inside a TransactionScope and a retry
 * loop; IUndo.Undo swaps those recorded values back. Server notifications, the find methods and
 * the traversal methods all work through self, the missing-grid list and the lead, in that order.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

// Logging namespace
using Cyretix.As.Oib.Common.Proxy.Logging;

// Proxy base class namespaces
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Interfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Attributes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;

// Local namespaces
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

// Service contract user defined type namespaces
using System.Net.Sockets;
using System.ServiceModel;
using SIPLACEProService = global::Cyretix.As.Oib.SiplacePro.Contracts.Service;

// SIPLACEProData namespaces
using SIPLACEProData = global::Cyretix.As.Oib.SiplacePro.Contracts.Data;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Constructors
        
    /// <summary>
    /// Marked Serializable so it can cross .NET Remoting. Because of that, IDeserializationCallback
    /// reattaches a session after deserialization. IProxy hands out the service channel. IUndo lets
    /// the rollback framework put back the cached values that the setters recorded.
    /// </summary>
    [Serializable]
    public sealed class GroupGrid : NonServerObjectBase, IDeserializationCallback, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        /// <summary>
        /// Starts null and is created by LoadData or by the internal constructors. For non-resource
        /// objects its list events are wired to handlers that forward each add, remove, clear, swap
        /// and move to the service. ProcessCreateNotification and
        /// ProcessDeleteSubObjectNotification dereference it without a null check, so it must
        /// already exist when those run.
        /// </summary>
        private ListProxy<GroupGridMissing> _fieldGroupGridsMissing;
        /// <summary>
        /// LoadData casts this from the integer LeadType_Int of the data contract, and the setter
        /// sends it back with (int). The enum values must therefore match the integers the service
        /// uses.
        /// </summary>
        private Types.LeadType _fieldLeadType;
        /// <summary>
        /// Holds whichever of the twelve lead proxies listed in the UnionType attribute on Lead is
        /// attached. It is typed as ObjectBase so one field can serve every kind, and it is null
        /// when the loaded data carries no lead.
        /// </summary>
        private ObjectBase _fieldLead;
        /// <summary>
        /// These initial values equal the DefaultValue attributes on the matching properties: 0 for
        /// the angle and the offsets, 0.5 for group pitch, 0.75 for pitch, 0.15 for both pitch
        /// limits, true for symmetrical limits and 0 for alignment. Each one is overwritten when
        /// LoadData copies the service data.
        /// </summary>
        private double _fieldAngle = 0d;
        private double _fieldOffsetX = 0d;
        private double _fieldOffsetY = 0d;
        private double _fieldGroupPitch = 0.5;
        private double _fieldPitch = 0.75;
        private double _fieldPitchLimitError = 0.15;
        private double _fieldOffsetZ = 0d;
        private double _fieldPitchLimitErrorY = 0.15;
        private bool _fieldSymetricalPitchLimits = true;
        private int _fieldAlignment = 0;

        /// <summary>
        /// Constructor for named instance creation.You will receive a notification that this item was created on the server via the ProxyArchCallback.ObjectCreated event.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupGrid(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupGrid(double? dAngle, double? dOffsetX, double? dOffsetY, double? dGroupPitch, double? dPitch, double? dPitchLimitError, double? dOffsetZ, double? dPitchLimitErrorY, bool? bSymetricalPitchLimits, int? nAlignment, LeadType? objLeadType, ObjectBase objLead)
        {
            // Creates the object on the service with caller-chosen initial values. Only the
            // arguments that have a value are copied into a fresh data-contract GroupGrid, so a
            // null argument leaves that field at whatever the new data object starts with. With no
            // session argument, the parameterless base constructor supplies SessionInstance. The
            // reply from CreateWithInitialData goes to LoadData, which sets the OID, every cached
            // scalar, the list and the lead.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid(dAngle,dOffsetX,dOffsetY,dGroupPitch,dPitch,dPitchLimitError,dOffsetZ,dPitchLimitErrorY,bSymetricalPitchLimits,nAlignment,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID)");
            }

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Setup retry loop
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                {
                    // Each pass either probes a dead service or performs the create.
                    // CommunicationException and SocketException go to the helper. Any other
                    // exception is logged and rethrown, which leaves the using block before
                    // Commit, so the transaction scope is disposed without committing.
                    try
                    {
                        // Check for dead service
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // The probe runs only when the service is marked dead and the session
                            // is not initializing. During initialization the create is attempted
                            // even while IsServiceAlive is false. Passing i by reference lets the
                            // helper move the loop counter.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Replicate "Create" data type structure to send to service instance
                            SIPLACEProData.Business.Objects.GroupGrid creationData = new SIPLACEProData.Business.Objects.GroupGrid();

                            // Nullable arguments act as optional values. For example, with dAngle
                            // = 0.3 and dOffsetX = null, Angle is written as 0.3 and OffsetX is
                            // never assigned.
                            if (dAngle != null)
                            {
                                creationData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                creationData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                creationData.OffsetY = dOffsetY.Value;
                            }
                            if (dGroupPitch != null)
                            {
                                creationData.GroupPitch = dGroupPitch.Value;
                            }
                            if (dPitch != null)
                            {
                                creationData.Pitch = dPitch.Value;
                            }
                            if (dPitchLimitError != null)
                            {
                                creationData.PitchLimitError = dPitchLimitError.Value;
                            }
                            if (dOffsetZ != null)
                            {
                                creationData.OffsetZ = dOffsetZ.Value;
                            }
                            if (dPitchLimitErrorY != null)
                            {
                                creationData.PitchLimitErrorY = dPitchLimitErrorY.Value;
                            }
                            if (bSymetricalPitchLimits != null)
                            {
                                creationData.SymetricalPitchLimits = bSymetricalPitchLimits.Value;
                            }
                            if (nAlignment != null)
                            {
                                creationData.Alignment = nAlignment.Value;
                            }
                            if (objLeadType != null)
                            {
                                // The lead type travels as its integer value through LeadType_Int,
                                // not through the enum-typed property.
                                creationData.LeadType_Int = (int)objLeadType.Value;
                            }
                            if (objLead != null)
                            {
                                // Only a bare base object carrying the lead's OID is sent. The
                                // service therefore receives the lead's identity and none of its
                                // other data.
                                creationData.Lead = new SIPLACEProData.Architecture.BaseClasses.ObjectBase();
                                creationData.Lead.OID = objLead.OID;
                            }

                            // Call corresponding service method
                            LoadData(GetChannel().CreateWithInitialData(creationData));

                            // A successful create marks the service alive, and break ends the
                            // loop. Without the break, the next pass would send a second create.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication and socket failures are not rethrown here. The helper gets
                        // i by reference and can adjust the counter, so a failed pass may be
                        // followed by another attempt.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // The log text names the full parameter list so the failing overload can
                        // be told apart. The throw keeps the original stack trace.
                        Logger.DoLog("GroupGrid(double? dAngle,double? dOffsetX,double? dOffsetY,double? dGroupPitch,double? dPitch,double? dPitchLimitError,double? dOffsetZ,double? dPitchLimitErrorY,bool? bSymetricalPitchLimits,int? nAlignment,ProxyBizTypes.LeadType? objLeadType,ProxyArchBase.ObjectBase objLead): Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                // Commit is reached both when the loop ends by break and when it simply runs out
                // of passes without a rethrow.
                trans.Commit();
            }
        }
        /// <summary>
        /// Follows the same create path as the overload above. The difference is that base(session)
        /// binds the proxy to the caller's session before SessionInstance is read, instead of the
        /// session the parameterless base constructor picks.
        /// </summary>
        public GroupGrid(double? dAngle, double? dOffsetX, double? dOffsetY, double? dGroupPitch, double? dPitch, double? dPitchLimitError, double? dOffsetZ, double? dPitchLimitErrorY, bool? bSymetricalPitchLimits, int? nAlignment, LeadType? objLeadType, ObjectBase objLead, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid(dAngle,dOffsetX,dOffsetY,dGroupPitch,dPitch,dPitchLimitError,dOffsetZ,dPitchLimitErrorY,bSymetricalPitchLimits,nAlignment,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID)");
            }

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Setup retry loop
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                {
                    // Every failed pass stays inside one transaction scope, so a retried create is
                    // still committed at most once.
                    try
                    {
                        // Check for dead service
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // The alive probe shares i with the create attempts, so probes and
                            // creates draw on the same MaxNumberOfRetryAttempts budget.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Replicate "Create" data type structure to send to service instance
                            SIPLACEProData.Business.Objects.GroupGrid creationData = new SIPLACEProData.Business.Objects.GroupGrid();

                            // The fields are filled again on every pass, because creationData is
                            // built inside the else branch. A retry therefore sends a freshly
                            // built object.
                            if (dAngle != null)
                            {
                                creationData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                creationData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                creationData.OffsetY = dOffsetY.Value;
                            }
                            if (dGroupPitch != null)
                            {
                                creationData.GroupPitch = dGroupPitch.Value;
                            }
                            if (dPitch != null)
                            {
                                creationData.Pitch = dPitch.Value;
                            }
                            if (dPitchLimitError != null)
                            {
                                creationData.PitchLimitError = dPitchLimitError.Value;
                            }
                            if (dOffsetZ != null)
                            {
                                creationData.OffsetZ = dOffsetZ.Value;
                            }
                            if (dPitchLimitErrorY != null)
                            {
                                creationData.PitchLimitErrorY = dPitchLimitErrorY.Value;
                            }
                            if (bSymetricalPitchLimits != null)
                            {
                                creationData.SymetricalPitchLimits = bSymetricalPitchLimits.Value;
                            }
                            if (nAlignment != null)
                            {
                                creationData.Alignment = nAlignment.Value;
                            }
                            if (objLeadType != null)
                            {
                                // The (int) cast follows the enum's numeric value, so an enum
                                // member with no counterpart on the service still goes out as its
                                // raw integer.
                                creationData.LeadType_Int = (int)objLeadType.Value;
                            }
                            if (objLead != null)
                            {
                                creationData.Lead = new SIPLACEProData.Architecture.BaseClasses.ObjectBase();
                                // The OID must already be assigned to objLead, because it is the
                                // only thing sent to link the lead.
                                creationData.Lead.OID = objLead.OID;
                            }

                            // Call corresponding service method
                            LoadData(GetChannel().CreateWithInitialData(creationData));

                            // Setting IsServiceAlive here lets later calls in this session skip
                            // the alive probe.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // A SocketException and a CommunicationException are handled the same way,
                        // so both kinds of network failure share one retry policy.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // This message adds the session parameter to the signature, which
                        // separates it in the log from the session-less overload.
                        Logger.DoLog("GroupGrid(double? dAngle,double? dOffsetX,double? dOffsetY,double? dGroupPitch,double? dPitch,double? dPitchLimitError,double? dOffsetZ,double? dPitchLimitErrorY,bool? bSymetricalPitchLimits,int? nAlignment,ProxyBizTypes.LeadType? objLeadType,ProxyArchBase.ObjectBase objLead, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                // The commit covers the whole create, including LoadData's cache registrations
                // made inside the scope.
                trans.Commit();
            }
        }

        /// <summary>
        /// Constructor for named instance creation.You will receive a notification that this item was created on the server via the ProxyArchCallback.ObjectCreated event.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupGrid(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupGrid(double? dAngle, double? dOffsetX, double? dOffsetY, double? dGroupPitch, double? dPitch, double? dPitchLimitError, double? dOffsetZ, LeadType? objLeadType, ObjectBase objLead)
        {
            // This nine-value overload has no pitch-limit-Y, symmetric-limit or alignment
            // parameters, so those creation fields keep the data object's own starting values. It
            // also differs from the twelve-value overloads in three ways: the dead check ignores
            // IsInitializing, the lead type is written through the enum-typed LeadType property,
            // and a successful pass breaks without setting IsServiceAlive.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid(dAngle,dOffsetX,dOffsetY,dGroupPitch,dPitch,dPitchLimitError,dOffsetZ,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID)");
            }

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Setup retry loop
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                {
                    // Same pass structure as above: probe when dead, otherwise build the creation
                    // data and call CreateWithInitialData.
                    try
                    {
                        // Check for dead service
                        if (!SessionInstance.IsServiceAlive)
                        {
                            // Because IsInitializing is not consulted, a session still
                            // initializing with IsServiceAlive false goes to the probe instead of
                            // the create.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Replicate "Create" data type structure to send to service instance
                            SIPLACEProData.Business.Objects.GroupGrid creationData = new SIPLACEProData.Business.Objects.GroupGrid();

                            // Only the seven geometry values and the lead fields can be supplied
                            // through this overload.
                            if (dAngle != null)
                            {
                                creationData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                creationData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                creationData.OffsetY = dOffsetY.Value;
                            }
                            if (dGroupPitch != null)
                            {
                                creationData.GroupPitch = dGroupPitch.Value;
                            }
                            if (dPitch != null)
                            {
                                creationData.Pitch = dPitch.Value;
                            }
                            if (dPitchLimitError != null)
                            {
                                creationData.PitchLimitError = dPitchLimitError.Value;
                            }
                            if (dOffsetZ != null)
                            {
                                creationData.OffsetZ = dOffsetZ.Value;
                            }
                            if (objLeadType != null)
                            {
                                // This overload assigns the enum to the data object's LeadType
                                // property, not to the integer LeadType_Int used by the other
                                // creators.
                                creationData.LeadType = objLeadType.Value;
                            }
                            if (objLead != null)
                            {
                                creationData.Lead = new SIPLACEProData.Architecture.BaseClasses.ObjectBase();
                                creationData.Lead.OID = objLead.OID;
                            }

                            // Call corresponding service method
                            LoadData(GetChannel().CreateWithInitialData(creationData));

                            // The loop ends here without touching IsServiceAlive, so the alive
                            // flag keeps whatever value it had before the create.
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // The retry handling matches the other creators: the helper receives i by
                        // reference.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is logged and rethrown, so the transaction is
                        // disposed uncommitted.
                        Logger.DoLog("GroupGrid(double? dAngle,double? dOffsetX,double? dOffsetY,double? dGroupPitch,double? dPitch,double? dPitchLimitError,double? dOffsetZ,ProxyBizTypes.LeadType? objLeadType,ProxyArchBase.ObjectBase objLead): Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                // Commit runs after any ending of the loop that did not rethrow.
                trans.Commit();
            }
        }
        /// <summary>
        /// Session-bound form of the nine-value creator. Unlike its session-less twin, it sends the
        /// lead type as the integer LeadType_Int, but it shares that twin's dead check without
        /// IsInitializing and its break without setting IsServiceAlive.
        /// </summary>
        public GroupGrid(double? dAngle, double? dOffsetX, double? dOffsetY, double? dGroupPitch, double? dPitch, double? dPitchLimitError, double? dOffsetZ, LeadType? objLeadType, ObjectBase objLead, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid(dAngle,dOffsetX,dOffsetY,dGroupPitch,dPitch,dPitchLimitError,dOffsetZ,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID)");
            }

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Setup retry loop
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                {
                    try
                    {
                        // Check for dead service
                        if (!SessionInstance.IsServiceAlive)
                        {
                            // A dead service sends the pass to the probe even during
                            // initialization, because IsInitializing is not part of this
                            // condition.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Replicate "Create" data type structure to send to service instance
                            SIPLACEProData.Business.Objects.GroupGrid creationData = new SIPLACEProData.Business.Objects.GroupGrid();

                            if (dAngle != null)
                            {
                                creationData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                creationData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                creationData.OffsetY = dOffsetY.Value;
                            }
                            if (dGroupPitch != null)
                            {
                                creationData.GroupPitch = dGroupPitch.Value;
                            }
                            if (dPitch != null)
                            {
                                creationData.Pitch = dPitch.Value;
                            }
                            if (dPitchLimitError != null)
                            {
                                creationData.PitchLimitError = dPitchLimitError.Value;
                            }
                            if (dOffsetZ != null)
                            {
                                creationData.OffsetZ = dOffsetZ.Value;
                            }
                            if (objLeadType != null)
                            {
                                // Integer form of the lead type, matching the twelve-value
                                // creators rather than the session-less nine-value one.
                                creationData.LeadType_Int = (int)objLeadType.Value;
                            }
                            if (objLead != null)
                            {
                                creationData.Lead = new SIPLACEProData.Architecture.BaseClasses.ObjectBase();
                                creationData.Lead.OID = objLead.OID;
                            }

                            // Call corresponding service method
                            LoadData(GetChannel().CreateWithInitialData(creationData));

                            // Leaves the loop after LoadData has run; the alive flag stays
                            // unchanged.
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // The log message includes the session parameter to identify this
                        // overload.
                        Logger.DoLog("GroupGrid(double? dAngle,double? dOffsetX,double? dOffsetY,double? dGroupPitch,double? dPitch,double? dPitchLimitError,double? dOffsetZ,ProxyBizTypes.LeadType? objLeadType,ProxyArchBase.ObjectBase objLead, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                // Commits after the loop even when no pass reached the create.
                trans.Commit();
            }
        }
    
        /// <summary>
        /// Constructor for named instance creation.You will receive a notification that this item was created on the server via the ProxyArchCallback.ObjectCreated event.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupGrid(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupGrid(double? dAngle, double? dOffsetX, double? dOffsetY, double? dGroupPitch, double? dPitch, double? dPitchLimitError, double? dOffsetZ, double? dPitchLimitErrorY, bool? bSymetricalPitchLimits, LeadType? objLeadType, ObjectBase objLead)
            : this (dAngle, dOffsetX, dOffsetY, dGroupPitch, dPitch, dPitchLimitError, dOffsetZ, dPitchLimitErrorY, bSymetricalPitchLimits, null, objLeadType, objLead)
        {}
        /// <summary>
        /// Forwards to the twelve-value session constructor with null for nAlignment. Alignment is
        /// therefore never written into the creation data, and the created object keeps whatever
        /// alignment the fresh data object holds.
        /// </summary>
        public GroupGrid(double? dAngle, double? dOffsetX, double? dOffsetY, double? dGroupPitch, double? dPitch, double? dPitchLimitError, double? dOffsetZ, double? dPitchLimitErrorY, bool? bSymetricalPitchLimits, LeadType? objLeadType, ObjectBase objLead, Session session)
            : this (dAngle, dOffsetX, dOffsetY, dGroupPitch, dPitch, dPitchLimitError, dOffsetZ, dPitchLimitErrorY, bSymetricalPitchLimits, null, objLeadType, objLead, session)
        {}

        // Used for deserializing object in .NET Remoting
        void IDeserializationCallback.OnDeserialization(object sender) 
        {
            // A deserialized proxy arrives without a live session, so the session used for
            // deserialization is attached first. The cache registration and parent restoration
            // that follow both depend on it.
            SetSessionInstance(Session.InitializingSessionForDeserialization); 
            
            // If this object is a resource, it needs to be added to the session's resource cache.
            if (_session != null && IsResourceObject)
            {
                // Only resource objects go into the session's static non-server cache, keyed by
                // OID, so a later lookup by that OID finds this deserialized instance.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, once the session and cache entries are in place.
            SetParentsAfterDeserialization();            
        }

        #endregion // Constructors Region

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupGrid(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupGrid()
        {
            // Asks the service for a new object with its default values through Create, then loads
            // the reply. Unlike the initial-value constructors, it opens no TransactionScope
            // around the call.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid()");
            }

            // Setup retry loop
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
            {
                try
                {
                    // Check for dead service
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Call constructor
                        LoadData(GetChannel().Create());
                        // The alive flag is set only after LoadData succeeds, so an exception
                        // thrown by LoadData is logged and rethrown without it.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Network failures during Create are passed to the helper with the loop
                    // counter by reference.
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGrid(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Session-bound form of the default creator. base(session) must run before the loop,
        /// because every pass reads SessionInstance for the retry count, the alive flags and the
        /// channel.
        /// </summary>
        public GroupGrid(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid()");
            }

            // Setup retry loop
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
            {
                try
                {
                    // Check for dead service
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // The same dead-service probe as in the other constructors, sharing the
                        // retry budget through i.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Call constructor
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGrid(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        
        #region Element Constructor (SIPLACE Pro server created this object)
        
        /// <summary>
        /// Builds a proxy from data the service already returned. The parent is set first, then
        /// LoadData copies the data, then the object is registered in the parent's server-object
        /// subobject cache, by which point SetOid has run.
        /// </summary>
        internal GroupGrid(SIPLACEProData.Business.Objects.GroupGrid data, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Session session)
            : base(session)
        {
            // The second argument here is true, whereas every other internal constructor passes
            // false.
            SetParent(parent, true);

            LoadData(data);

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the element constructor above, and also records the association id.
        /// OnUpdatedAssociation later sends _aid to the service as an integer.
        /// </summary>
        internal GroupGrid(SIPLACEProData.Business.Objects.GroupGrid data, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, ProxyTypes.AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);

            LoadData(data);
            
            // _aid is assigned after LoadData, so nothing LoadData does can see the association
            // id.
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }
        
        #endregion // Element Constructor Region

        #region Internal Constructors
        
        // Used by post create notifications to create subobject
		internal GroupGrid(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, SIPLACEProData.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
			: base(session, notificationCreate)
        {
			// Builds the proxy from a create notification instead of full data. The base receives
			// the notification, scalar fields come only from the optional embedded update, and the
			// missing-grid list starts empty with handlers that forward changes to the service.
			SetParent(parent, false);
            
            // The object type is set explicitly, since this path skips LoadData, which is where it
            // is otherwise set.
            UpdateObjectType(ProxyTypes.ObjectType.GroupGrid);
    
            // The embedded update may be null; in that case every scalar keeps its field
            // initializer.
            if (notificationCreate.NotificationUpdate != null)
            {
                // Applies the property packets through the same versioned update path used for
                // live notifications.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            
            // The list is created after the update packets are applied. That order works because
            // ProcessUpdateNotification touches only scalar fields and never the list.
            _fieldGroupGridsMissing = new ListProxy<GroupGridMissing>(SessionInstance, this, ProxyTypes.AssociationId.GroupGrid_m_spGroupGridsMissing, false, false);
            _fieldGroupGridsMissing.ListAdding += OnGroupGridsMissingAdding;
            _fieldGroupGridsMissing.ListRemoving += OnGroupGridsMissingRemoving;
            _fieldGroupGridsMissing.ListClearing += OnGroupGridsMissingClearing;
            _fieldGroupGridsMissing.ListSwapping += OnGroupGridsMissingSwapping;
            _fieldGroupGridsMissing.ListMoving += OnGroupGridsMissingMoving;
    
            // Once IsLoaded is true, a later LoadData on a resource object returns at its first
            // check.
            IsLoaded = true;

            // Add subobject to the server object subobject cache
            AddToServerObjectSubObjectCache(parent);            
		}

		// Used when the ProxyArch.Session.OnCallbacksEnabled() method gets called.
		internal GroupGrid(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, ProxyTypes.AssociationId aid, Session session)
			: base(session)
		{            
			// Creates a loaded but empty proxy for an association. It has no data and no update,
			// so the scalars are the field initializers, _fieldLead is null and the list is empty.
			SetParent(parent, false);
            
            UpdateObjectType(ProxyTypes.ObjectType.GroupGrid);
            
            // The list is wired to the service-forwarding handlers, so edits made through it reach
            // the service even though no data was loaded.
            _fieldGroupGridsMissing = new ListProxy<GroupGridMissing>(SessionInstance, this, ProxyTypes.AssociationId.GroupGrid_m_spGroupGridsMissing, false, false);
            _fieldGroupGridsMissing.ListAdding += OnGroupGridsMissingAdding;
            _fieldGroupGridsMissing.ListRemoving += OnGroupGridsMissingRemoving;
            _fieldGroupGridsMissing.ListClearing += OnGroupGridsMissingClearing;
            _fieldGroupGridsMissing.ListSwapping += OnGroupGridsMissingSwapping;
            _fieldGroupGridsMissing.ListMoving += OnGroupGridsMissingMoving;
            
            // Stores the association id that OnUpdatedAssociation reports.
            _aid = aid;

            // The proxy is treated as loaded even though nothing came from the server.
            IsLoaded = true;

            // Add subobject to the server object subobject cache
            AddToServerObjectSubObjectCache(parent);            
		}
        
        #endregion // Internal Constructors Region


        #region LoadData Methods
        
        /// <summary>
        /// Entry point for callers that hold only the base data type. Data of any other type fails
        /// the as-cast and is silently ignored, leaving the proxy unchanged.
        /// </summary>
        internal override void LoadDataFromBase(SIPLACEProData.Architecture.BaseClasses.ObjectBase data)
        {
            SIPLACEProData.Business.Objects.GroupGrid localData = data as SIPLACEProData.Business.Objects.GroupGrid;
            if (localData != null)
            {
                LoadData(localData);
            }
        }
        
        /// <summary>
        /// Copies a full data-contract GroupGrid into this proxy under LockObject. The steps run in
        /// order: return early for an already loaded resource object; map a temporary OID; copy the
        /// scalars; register in the non-server cache; run the base load; create or reconcile the
        /// missing-grid list; resolve the lead union; register resource objects; set the object
        /// type; run the completion hook; mark loaded. The lock keeps two concurrent loads from
        /// interleaving these steps.
        /// </summary>
        internal void LoadData(SIPLACEProData.Business.Objects.GroupGrid data)
        {
            lock (LockObject)
            {
                // Check if needs to be redundantly loaded
                if (IsLoaded && IsResourceObject) return;

                // This log line is written on every load, not only when debug logging is enabled.
                Logger.DoLog("Loading GroupGrid with OID: {0}", data.OID);

                // IsLoaded stays false for the whole reload and returns to true only at the end.
                // An exception part way through leaves it false.
                IsLoaded = false;
            

                // Map the temporary new object OID to the new OID
                if (data.OID < 0)
                {
                    // Negative OIDs are temporary ids. If the session has already mapped one, the
                    // permanent id replaces it before SetOid. For example, data.OID -5 with
                    // MapOids[-5] = 1234 leads to SetOid(1234) and also rewrites data.OID. An
                    // unmapped negative id is kept as it is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // Setup OID
                SetOid(data.OID);

                // Every scalar is overwritten unconditionally, so a cached value is replaced by
                // whatever the incoming data holds.
                _fieldAngle = data.Angle;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldGroupPitch = data.GroupPitch;
                _fieldPitch = data.Pitch;
                _fieldPitchLimitError = data.PitchLimitError;
                _fieldOffsetZ = data.OffsetZ;
                _fieldPitchLimitErrorY = data.PitchLimitErrorY;
                _fieldSymetricalPitchLimits = data.SymetricalPitchLimits;
                _fieldAlignment = data.Alignment;
                // An integer from the service that matches no enum member still casts; the field
                // then holds that raw value.
                _fieldLeadType = (LeadType)data.LeadType_Int;
                // The object is registered in the non-server cache before base.LoadData, and that
                // happens on every load, not only the first.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
    
                // The base part is loaded after the scalars and before the list and the lead.
                base.LoadData(data);
                // A null list means this is the first load into this proxy. Otherwise the existing
                // list instance is reconciled in place, so a caller holding GroupGridsMissing
                // keeps the same object.
                if (_fieldGroupGridsMissing == null)
                {
                    if (IsResourceObject)
                    {
                        // A resource object's list gets no association id and no event handlers,
                        // so changes made to it locally are not forwarded to the service.
                        _fieldGroupGridsMissing = new ListProxy<GroupGridMissing>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        // Non-resource lists are tied to the GroupGridsMissing association, and
                        // each list operation triggers the matching handler below.
                        _fieldGroupGridsMissing = new ListProxy<GroupGridMissing>(SessionInstance, this, ProxyTypes.AssociationId.GroupGrid_m_spGroupGridsMissing, false, false);
                        _fieldGroupGridsMissing.ListAdding += OnGroupGridsMissingAdding;
                        _fieldGroupGridsMissing.ListRemoving += OnGroupGridsMissingRemoving;
                        _fieldGroupGridsMissing.ListClearing += OnGroupGridsMissingClearing;
                        _fieldGroupGridsMissing.ListSwapping += OnGroupGridsMissingSwapping;
                        _fieldGroupGridsMissing.ListMoving += OnGroupGridsMissingMoving;
                    }

                    // Now load the collection values
                    if (data.GroupGridsMissing != null)
                    {
                        // On a first load each incoming item is resolved through
                        // GetOrCreateNonserver, which may hand back an existing proxy for the same
                        // item, and appended in server order.
                        foreach(SIPLACEProData.Business.Objects.GroupGridMissing item in data.GroupGridsMissing)
                        {
                            // Loop through creating correct objects based on derived types.
                            GroupGridMissing newItem = ObjectInstanceHelper.GetOrCreateNonserver<SIPLACEProData.Business.Objects.GroupGridMissing, GroupGridMissing>(SessionInstance, item, _fieldGroupGridsMissing, ProxyTypes.AssociationId.GroupGrid_m_spGroupGridsMissing, false);
                            // AddInternal is used instead of the public list operations.
                            _fieldGroupGridsMissing.AddInternal(newItem);
                        }
                    }        
                }
                else
                {                    
                    // Too complicated to perform a clear and addback (each one of the objects currently
                    // in the cache need to be reparented to themselves) so we just simply re-load the 
                    // objects in the cache.
                    if (data.GroupGridsMissing != null)
                    {
                        // The helper returns, keyed by the position in the incoming data, the
                        // existing proxies that can be reused. For example, with three incoming
                        // items and keys {0, 2}, items 0 and 2 reuse existing proxies and item 1
                        // gets a new or cached proxy.
                        Dictionary <int, GroupGridMissing > dictExistingObjects = CollectionHelper.GetNewIndexesAndObjects<SIPLACEProData.Business.Objects.GroupGridMissing, GroupGridMissing>(_fieldGroupGridsMissing, data.GroupGridsMissing);
                        
                        // Create the final list
                        List< GroupGridMissing > finalList = new List<GroupGridMissing>(data.GroupGridsMissing.Count);
                    
                        // nIndex counts positions in the incoming list, so the dictionary keys
                        // line up with the items as they are enumerated.
                        int nIndex = 0;
                        foreach(SIPLACEProData.Business.Objects.GroupGridMissing item in data.GroupGridsMissing)
                        {
                            GroupGridMissing loadItem = null;
                            // A reused proxy is loaded again with the server item, so its fields
                            // follow the latest data.
                            if (dictExistingObjects.ContainsKey(nIndex))
                            {
                                // Load existing object from dictionary that we found.
                                loadItem = dictExistingObjects[nIndex];
                                
                                // Load it again with server data again (in case it's different)
                                loadItem.LoadData(item);
                            }
                            else
                            {
                                // Loop through creating correct objects based on derived types.
                                loadItem = ObjectInstanceHelper.GetOrCreateNonserver<SIPLACEProData.Business.Objects.GroupGridMissing, GroupGridMissing>(SessionInstance, item, _fieldGroupGridsMissing, ProxyTypes.AssociationId.GroupGrid_m_spGroupGridsMissing, false);
                            }
                            
                            // Put it in the "final list"
                            finalList.Add(loadItem);
                        
                            // The counter must advance for every item, including newly created
                            // ones, or later keys would shift by one.
                            nIndex++;
                        }

                        // Resync up this property with the final list
                        _fieldGroupGridsMissing.SyncInternal(finalList);
                    }            
                    else
                    {    
                        // A null incoming collection empties the existing list instead of leaving
                        // the old items in place.
                        _fieldGroupGridsMissing.ClearInternal();
                    }
                }

                // Set interface
                if (data.Lead != null)
                {
                    // The lead's ObjectType_Int picks which data-contract type and proxy type the
                    // lead is cast to, and each of the twelve codes is tested in turn. A code
                    // matching none of the branches leaves _fieldLead as it was.
                    if (data.Lead.ObjectType_Int == 209)
                    {
                        // When the cached lead already has the incoming OID, it is reloaded in
                        // place so its identity stays the same. A different OID gets a proxy from
                        // GetOrCreateUnion, with this object as parent.
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            // The explicit cast to the concrete data type throws
                            // InvalidCastException if the payload's runtime type disagrees with
                            // its type code.
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadBallCircle)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadBallCircle, LeadBallCircle>(SessionInstance, (SIPLACEProData.Business.Objects.LeadBallCircle)data.Lead, this);
                        }
                    }
                    
                    // Code 89 pairs with LeadGullwing; the same reuse-or-replace rule applies.
                    if (data.Lead.ObjectType_Int == 89)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadGullwing)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadGullwing, LeadGullwing>(SessionInstance, (SIPLACEProData.Business.Objects.LeadGullwing)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 99)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadJBend)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadJBend, LeadJBend>(SessionInstance, (SIPLACEProData.Business.Objects.LeadJBend)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 158)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadWraparound)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadWraparound, LeadWraparound>(SessionInstance, (SIPLACEProData.Business.Objects.LeadWraparound)data.Lead, this);
                        }
                    }
                    
                    // Codes 252 and 250 are tested in source order, so neither depends on the
                    // order of the numbers.
                    if (data.Lead.ObjectType_Int == 252)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadBlob)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadBlob, LeadBlob>(SessionInstance, (SIPLACEProData.Business.Objects.LeadBlob)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 250)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadColumn)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadColumn, LeadColumn>(SessionInstance, (SIPLACEProData.Business.Objects.LeadColumn)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 257)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadCorner)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadCorner, LeadCorner>(SessionInstance, (SIPLACEProData.Business.Objects.LeadCorner)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 251)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadPolygonCircle)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadPolygonCircle, LeadPolygonCircle>(SessionInstance, (SIPLACEProData.Business.Objects.LeadPolygonCircle)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 276)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadCenteringPin)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadCenteringPin, LeadCenteringPin>(SessionInstance, (SIPLACEProData.Business.Objects.LeadCenteringPin)data.Lead, this);
                        }
                    }
                    
                    // The two newest codes in this chain follow the same pattern; adding a lead
                    // kind means adding a branch here, one in ProcessCreateNotification and one
                    // entry in the UnionType attribute.
                    if (data.Lead.ObjectType_Int == 318)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadRectangle)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadRectangle, LeadRectangle>(SessionInstance, (SIPLACEProData.Business.Objects.LeadRectangle)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 393)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadPinRectangle)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadPinRectangle, LeadPinRectangle>(SessionInstance, (SIPLACEProData.Business.Objects.LeadPinRectangle)data.Lead, this);
                        }
                    }
                    
                    if (data.Lead.ObjectType_Int == 394)
                    {
                        if (_fieldLead != null && _fieldLead.OID == data.Lead.OID)
                        {
                            _fieldLead.LoadDataFromBase((SIPLACEProData.Business.Objects.LeadPinRound)data.Lead);
                        }
                        else
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateUnion<SIPLACEProData.Business.Objects.LeadPinRound, LeadPinRound>(SessionInstance, (SIPLACEProData.Business.Objects.LeadPinRound)data.Lead, this);
                        }
                    }
                }
                else
                {
                    // A null lead in the data clears the cached lead reference.
                    _fieldLead = null;
                }
            
                if (IsResourceObject)
                {
                    // Resource objects are also registered in the static non-server cache keyed by
                    // OID, mirroring what OnDeserialization does.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                
                // The object type is reasserted on every load.
                UpdateObjectType(ProxyTypes.ObjectType.GroupGrid);

                // The completion hook receives the raw data after all fields, the list and the
                // lead are in place.
                OnLoadDataComplete(data);

                // The proxy is marked loaded only now, so a resource object loaded through this
                // path skips any later LoadData calls.
                IsLoaded = true;
            }
        }
        
        #endregion // LoadData region

        #region Query Methods
        
        /// <summary>
        /// Fetches the full current data by OID, ParentId and ServerObjectId and pushes it through
        /// LoadData. No transaction is opened, because nothing is written. The business-rule
        /// methods and NewLeadType call it to pick up values the service may have derived.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid.Reload()");
            }

            // Setup retry loop
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
            {
                try
                {
                    // Check for dead service
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Call method
                        SIPLACEProData.Business.Objects.GroupGrid dataLocal = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        // For a resource object that is already loaded, LoadData returns at once,
                        // so a Reload leaves its cache untouched.
                        LoadData(dataLocal);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGrid.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }

        #endregion // Query Methods Region
        
        #region Association List Event Handlers
        
        /// <summary>
        /// Runs when an item is added to GroupGridsMissing. It checks the item's session with
        /// ValidateObjectSessionInstances, then sends the item's OID to the service. There is no
        /// retry loop here, so a communication failure reaches whoever changed the list. It returns
        /// -1 in every case.
        /// </summary>
        private int OnGroupGridsMissingAdding(object sender, ListChangeArgs args)
        {
            int retValue = -1;

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Desired functionality is to simply to be able to set the object and the framework switches change for you.
                ValidateObjectSessionInstances(args.Item); 
                
                // The cast to GroupGridMissing throws if the list hands over an item of another
                // type.
                GetChannel().GroupGridsMissingAdd(OID, ParentId, ServerObjectId, ((GroupGridMissing)args.Item).OID);

                trans.Commit();
            }
            
            return retValue;
        }
        /// <summary>
        /// The service identifies the removed item by its position, looked up in GroupGridsMissing
        /// at call time. For example, removing the second of three items sends index 1. It returns
        /// -1.
        /// </summary>
        private int OnGroupGridsMissingRemoving(object sender, ListChangeArgs args)
        {
            int retValue = -1;

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Perform service call
                GetChannel().GroupGridsMissingRemove(OID, ParentId, ServerObjectId, GroupGridsMissing.IndexOf((GroupGridMissing)args.Item));

                trans.Commit();
            }
        
            return retValue;
        }
        /// <summary>
        /// Sends a clear for the whole association; no item data is needed. It returns -1.
        /// </summary>
        private int OnGroupGridsMissingClearing(object sender, ListChangeArgs args)
        {
            int retValue = -1;

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Perform service call
                GetChannel().GroupGridsMissingClear(OID, ParentId, ServerObjectId);

                trans.Commit();
            }
            
            return retValue;            
        }
        /// <summary>
        /// Forwards args.Value1 and args.Value2 unchanged as the two swap arguments. It returns -1.
        /// </summary>
        private int OnGroupGridsMissingSwapping(object sender, ListChangeArgs args)
        {
            int retValue = -1;

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Perform service call
                GetChannel().GroupGridsMissingSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);

                trans.Commit();
            }
            
            return retValue; 
        }
        /// <summary>
        /// Forwards the two move arguments from the event args unchanged, inside a transaction, and
        /// returns -1.
        /// </summary>
        private int OnGroupGridsMissingMoving(object sender, ListChangeArgs args)
        {
            int retValue = -1;

            // Start new transaction, if not already existing
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // Perform service call
                GetChannel().GroupGridsMissingMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);

                trans.Commit();
            }
            
            return retValue;    
        }

        
        #endregion // EventHandler Region        
        
        #region Define Properties
            
        /// <summary>
        /// Angle as expressed in radians for offset purposes. Default: 0.0
        /// </summary>
        [Attributes.RangeValue(-Math.PI, Math.PI)]
        [System.ComponentModel.DefaultValue(0)]
        [Attributes.Documentation("Angle as expressed in radians for offset purposes. Default: 0.0")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double Angle
        {
            get
            {
                return _fieldAngle;
            }
            // The Equals check skips the service call for an unchanged value. Double.Equals treats
            // NaN as equal to NaN, so assigning NaN twice sends only one call.
            set
            {
                // Check if value is same as previously set
                if (_fieldAngle.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        // Order inside a pass: service call, then rollback record of the old
                        // value, then cache update. If set_Angle throws, neither the rollback log
                        // nor _fieldAngle changes, so the cache still holds the old value.
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_Angle(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldAngle, ProxyTypes.PropertyId.GroupGrid_Angle, this);
                                
                                // Set datacache value
                                _fieldAngle = value;
                                // Marking the service alive is the last step of a successful pass,
                                // after the cache holds the new value.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double Angle: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    // The rollback record is written inside this transaction scope. IUndo.Undo,
                    // case GroupGrid_Angle, later casts the recorded value back with (double).
                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.
        /// </summary>
        [Attributes.RangeValue(-300, 300)]
        [System.ComponentModel.DefaultValue(0)]
        [Attributes.Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX
        {
            get
            {
                return _fieldOffsetX;
            }
            // Same send, record, cache sequence as Angle, under PropertyId.GroupGrid_OffsetX. The
            // documented range is -300 to 300.
            set
            {
                // Check if value is same as previously set
                if (_fieldOffsetX.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // A dead service is probed before the value is sent, using the
                                // shared retry budget.
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldOffsetX, ProxyTypes.PropertyId.GroupGrid_OffsetX, this);
                                
                                // Set datacache value
                                _fieldOffsetX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double OffsetX: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.
        /// </summary>
        [Attributes.RangeValue(-300, 300)]
        [System.ComponentModel.DefaultValue(0)]
        [Attributes.Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY
        {
            get
            {
                return _fieldOffsetY;
            }
            // Follows the Angle pattern with set_OffsetY. The recorded old value is what Undo
            // writes back for GroupGrid_OffsetY.
            set
            {
                // Check if value is same as previously set
                if (_fieldOffsetY.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldOffsetY, ProxyTypes.PropertyId.GroupGrid_OffsetY, this);
                                
                                // Set datacache value
                                _fieldOffsetY = value;
                                // Reached only after the channel call, the rollback entry and the
                                // cache update have all succeeded.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double OffsetY: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// Spacing between rows of leads in mm's.
        /// </summary>
        [Attributes.RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(0.5)]
        [Attributes.Documentation("Spacing between rows of leads in mm's.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double GroupPitch
        {
            get
            {
                return _fieldGroupPitch;
            }
            // Setter for spacing between rows. A change from 0.5 to 0.8 sends 0.8 to the service,
            // records 0.5 for rollback, then caches 0.8.
            set
            {
                // Check if value is same as previously set
                if (_fieldGroupPitch.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_GroupPitch(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldGroupPitch, ProxyTypes.PropertyId.GroupGrid_GroupPitch, this);
                                
                                // Set datacache value
                                _fieldGroupPitch = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double GroupPitch: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    // Commit ends the scope that holds the GroupPitch rollback record.
                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// Link to access GroupGridMissing objects, which are used to disable rows or columns of LeadBallCircle objects.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Attributes.Documentation("Link to access GroupGridMissing objects, which are used to disable rows or columns of LeadBallCircle objects.")]
        [Attributes.Model(true)]
        [Attributes.CollectionType("GroupGridMissing", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [Attributes.PropertyStereoType(PropertyType.Collection)]
        public ListProxy<GroupGridMissing> GroupGridsMissing
        {
            // There is no setter; callers edit the list itself, and its events drive the handlers
            // above. It is null only if no constructor or load has created the list yet.
            get
            {
                return _fieldGroupGridsMissing;
            }
        }
            
        /// <summary>
        /// Spacing of the columns of leads (mm), based on the center of the lead.
        /// </summary>
        [Attributes.RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(0.75)]
        [Attributes.Documentation("Spacing of the columns of leads (mm), based on the center of the lead.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double Pitch
        {
            get
            {
                return _fieldPitch;
            }
            // Column spacing, starting at 0.75. Update notifications for GroupGrid_Pitch write the
            // same field through SetVersionAndUpdate, so a later notification can replace a value
            // set here.
            set
            {
                // Check if value is same as previously set
                if (_fieldPitch.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_Pitch(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldPitch, ProxyTypes.PropertyId.GroupGrid_Pitch, this);
                                
                                // Set datacache value
                                _fieldPitch = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double Pitch: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// The amount that the pitch can vary by before a error is reported.  For example if a lead is slightly out of position it will be fine if the distance it is off is less than the pitch limit error.
        /// </summary>
        [Attributes.RangeValue(0, 100)]
        [System.ComponentModel.DefaultValue(0.15)]
        [Attributes.Documentation("The amount that the pitch can vary by before a error is reported.  For example if a lead is slightly out of position it will be fine if the distance it is off is less than the pitch limit error.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double PitchLimitError
        {
            get
            {
                return _fieldPitchLimitError;
            }
            // Sends the X pitch tolerance, starting at 0.15. The cast in the call is to double,
            // the type the value already has.
            set
            {
                // Check if value is same as previously set
                if (_fieldPitchLimitError.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_PitchLimitError(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldPitchLimitError, ProxyTypes.PropertyId.GroupGrid_PitchLimitError, this);
                                
                                // Set datacache value
                                _fieldPitchLimitError = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double PitchLimitError: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// Vector from the lower edge of the component shape to the level where the leads of the group are located.
        /// </summary>
        [Attributes.RangeValue(-300, 300)]
        [System.ComponentModel.DefaultValue(0)]
        [Attributes.Documentation("Vector from the lower edge of the component shape to the level where the leads of the group are located.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZ
        {
            get
            {
                return _fieldOffsetZ;
            }
            // Follows the same pattern for the Z offset; ProcessUpdateNotification unboxes its
            // packet value with (double).
            set
            {
                // Check if value is same as previously set
                if (_fieldOffsetZ.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldOffsetZ, ProxyTypes.PropertyId.GroupGrid_OffsetZ, this);
                                
                                // Set datacache value
                                _fieldOffsetZ = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double OffsetZ: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// The amount that the pitch in Y direction can vary by before a error is reported.  For example if a lead is slightly out of position it will be fine if the distance it is off is less than the pitch limit error.
        /// </summary>
        [Attributes.RangeValue(0, 100)]
        [System.ComponentModel.DefaultValue(0.15)]
        [Attributes.Documentation("The amount that the pitch in Y direction can vary by before a error is reported.  For example if a lead is slightly out of position it will be fine if the distance it is off is less than the pitch limit error.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public double PitchLimitErrorY
        {
            get
            {
                return _fieldPitchLimitErrorY;
            }
            // Tolerance for Y, starting at 0.15. It is kept and sent independently of
            // PitchLimitError; nothing here copies one into the other when SymetricalPitchLimits
            // is true.
            set
            {
                // Check if value is same as previously set
                if (_fieldPitchLimitErrorY.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_PitchLimitErrorY(OID, ParentId, ServerObjectId, (double)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldPitchLimitErrorY, ProxyTypes.PropertyId.GroupGrid_PitchLimitErrorY, this);
                                
                                // Set datacache value
                                _fieldPitchLimitErrorY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:double PitchLimitErrorY: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// Determines if the pitch limit can be different in X and Y direction. Can be used in conjunction with THT pins in case the PCB has slot holes. If true the PitchLimitError and the PitchLimitErrorY will be the same. If false the PitchLimitError contains the X limit and the PitchLimitErrorY contains the Y limit.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [Attributes.Documentation("Determines if the pitch limit can be different in X and Y direction. Can be used in conjunction with THT pins in case the PCB has slot holes. If true the PitchLimitError and the PitchLimitErrorY will be the same. If false the PitchLimitError contains the X limit and the PitchLimitErrorY contains the Y limit.")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public bool SymetricalPitchLimits
        {
            get
            {
                return _fieldSymetricalPitchLimits;
            }
            // A bool setter with the same flow. The old value is recorded as a bool, which Undo
            // unboxes with (bool).
            set
            {
                // Check if value is same as previously set
                if (_fieldSymetricalPitchLimits.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_SymetricalPitchLimits(OID, ParentId, ServerObjectId, value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldSymetricalPitchLimits, ProxyTypes.PropertyId.GroupGrid_SymetricalPitchLimits, this);
                                
                                // Set datacache value
                                _fieldSymetricalPitchLimits = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:bool SymetricalPitchLimits: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        /// <summary>
        /// Additional information used for Special Position Evaluation
        /// </summary>
        [Attributes.RangeValue(0, 9999)]
        [System.ComponentModel.DefaultValue(0)]
        [Attributes.Documentation("Additional information used for Special Position Evaluation")]
        [Attributes.Model(true)]
        [Attributes.PropertyStereoType(PropertyType.Primitive)]
        public int Alignment
        {
            get
            {
                return _fieldAlignment;
            }
            // An int setter with the same flow, documented range 0 to 9999. The old value is
            // recorded as an int, which Undo unboxes with (int).
            set
            {
                // Check if value is same as previously set
                if (_fieldAlignment.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_Alignment(OID, ParentId, ServerObjectId, value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldAlignment, ProxyTypes.PropertyId.GroupGrid_Alignment, this);
                                
                                // Set datacache value
                                _fieldAlignment = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:int Alignment: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }


            }
        }
            
        
        /// <summary>
        /// Extended version of NumberOfLeads property.  Now includes som business logic.
        /// </summary>
        [Attributes.Documentation("Extended version of NumberOfLeads property.  Now includes som business logic.")]
        [Attributes.Model(false)]
        public int NumberOfLeads
        {
            // Not cached: every read is a service round trip with the retry loop. If the loop runs
            // out without a successful call and without a rethrow, the getter returns 0.
            get
            {
                int result = 0;

                // Setup retry loop
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                {
                    try
                    {
                        // Check for dead service
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Call method
                            result = GetChannel().get_NumberOfLeads(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("GroupGrid:int NumberOfLeads: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                return result;
            }
            // There is no equality check and no rollback record. Each assignment is sent, even if
            // the value is unchanged, and the business-rule step afterwards reloads the whole
            // object instead.
            set
            {


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_NumberOfLeads(OID, ParentId, ServerObjectId, value);

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:int NumberOfLeads: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }

                // Runs after the transaction commits. It reloads the object and asks the session
                // to reload it again on rollback, since no previous value was recorded.
                OnBusinessRuleCheckSetNumberOfLeads();
            }
        }
    
        
        /// <summary>
        /// Extended version of NumberOfGroups property.  Now includes som business logic.
        /// </summary>
        [Attributes.Documentation("Extended version of NumberOfGroups property.  Now includes som business logic.")]
        [Attributes.Model(false)]
        public int NumberOfGroups
        {
            // Also uncached; returns 0 if no pass reaches the service call.
            get
            {
                int result = 0;

                // Setup retry loop
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                {
                    try
                    {
                        // Check for dead service
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Call method
                            result = GetChannel().get_NumberOfGroups(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("GroupGrid:int NumberOfGroups: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                return result;
            }
            // Same flow as NumberOfLeads: send unconditionally, commit, then the business-rule
            // reload.
            set
            {


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_NumberOfGroups(OID, ParentId, ServerObjectId, value);

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:int NumberOfGroups: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }

                // The reload picks up any values the service recomputed after the group count
                // changed, such as the cached scalars and the lead.
                OnBusinessRuleCheckSetNumberOfGroups();
            }
        }
    
        /// <summary>
        /// Name has no backing field. Reads and writes go straight to the service, and writing it
        /// triggers a reload of a DIPF grandparent instead of this object.
        /// </summary>
        [Attributes.Model(false)]
        public string Name
        {
            get
            {
                // Stays null if every pass fails without a rethrow, so callers can get null from
                // this getter.
                string result = null;

                // Setup retry loop
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                {
                    try
                    {
                        // Check for dead service
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Call method
                            result = GetChannel().get_Name(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("GroupGrid:string Name: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                return result;
            }
            set
            {


                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Call corresponding service method
                                GetChannel().set_Name(OID, ParentId, ServerObjectId, value);

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:string Name: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }

                // Called after the commit, so the grandparent reload sees the committed name.
                OnBusinessRuleCheckSetName();
            }
        }
    
        /// <summary>
        /// Put the lead type
        /// </summary>
        [Attributes.Documentation("Put the lead type")]
        [Attributes.Model(true)]
        public Types.LeadType LeadType
        {
            get
            {
                return _fieldLeadType;
            }
            // Compares with the cached enum, sends it as an integer through set_LeadType_Int,
            // records the old enum for rollback, then caches the new value.
            // OnBusinessRuleCheckSetLeadType then reloads, because the service may change the lead
            // itself when the type changes.
            set
            {
                // Check if value is same as previously set
                if (_fieldLeadType.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }

                
                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        try
                        {
                            // Check for dead service
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            { 
                                // Call corresponding service method
                                GetChannel().set_LeadType_Int(OID, ParentId, ServerObjectId, (int)value);

                                // Put old value in rollback
                                RollbackManager.Set(_fieldLeadType, ProxyTypes.PropertyId.GroupGrid_LeadType, this);
                                
                                // Set datacache value
                                _fieldLeadType = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:ProxyBizTypes.LeadType LeadType: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();    
                }

                // Reloading after the commit replaces _fieldLead, by way of LoadData, with
                // whatever lead the service now reports.
                OnBusinessRuleCheckSetLeadType();
            }
        }
    
        /// <summary>
        /// Assign the angle of rotation (degrees)
        /// </summary>
        [Attributes.Documentation("Assign the angle of rotation (degrees)")]
        [System.ComponentModel.DefaultValue(0d)]
        public double AngleDegrees
        {
            // Derived, not stored: the getter scales the cached radian Angle by Globals.RADTODEG.
            get
            {
                return Globals.RADTODEG * Angle;
            }
            set
            {
                // Goes through the Angle setter, so a degree assignment gets the same no-op check,
                // service call and rollback record.
                Angle = value * Globals.DEGTORAD;
            }
        }

        /// <summary>
        /// Assign the interface
        /// </summary>
        [Attributes.Documentation("Assign the interface")]
        [Attributes.Model(true)]
        [Attributes.UnionType(new Type[]{ typeof(LeadBallCircle), typeof(LeadGullwing), typeof(LeadJBend), typeof(LeadWraparound), typeof(LeadBlob), typeof(LeadColumn), typeof(LeadCorner), typeof(LeadPolygonCircle), typeof(LeadCenteringPin), typeof(LeadRectangle), typeof(LeadPinRectangle), typeof(LeadPinRound) })]
        public ObjectBase Lead
        {
            get
            {
                return _fieldLead;
            }
            // Attaches or detaches the lead. The Equals short-circuit applies only when a lead is
            // cached, so assigning null with no lead cached still sends a null set_Lead. The
            // sequence is: validate the value's session, detach the old lead from caches, send the
            // new OID or null, record the old lead for rollback, then cache and re-parent the new
            // one. A reload follows the commit.
            set
            {
                // Check if value is same as previously set
                if (_fieldLead != null && _fieldLead.Equals(value))
                {
                    // Do nothing since value has not changed
                    return;
                }

                
                // Desired functionality is to simply to be able to set the object and the framework switches change for you.
                ValidateObjectSessionInstances(value);                

                // Start new transaction, if not already existing
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        // The probe and the set share the retry budget as in the scalar setters.
                        try
                        {
                            // Check for dead service
                            if ((!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The old lead is removed from the subobject cache and loses its
                                // parent before the service call is made.
                                if (_fieldLead != null && _fieldLead != value)
                                {
                                    _fieldLead.RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                    
                                // A non-null value is sent by OID only; the service links the lead
                                // it already knows under that id.
                                if (value != null)
                                { 
                                    // Call corresponding service method              
                                    GetChannel().set_Lead(OID, ParentId, ServerObjectId, value.OID);

                                    // Put old value in rollback
                                    RollbackManager.Set(_fieldLead, ProxyTypes.PropertyId.GroupGrid_Lead, this);
                                    
                                    // Set member variable and call setter functions
                                    _fieldLead = value;
                                    // Re-parenting and cache registration happen only after the
                                    // service accepted the link.
                                    _fieldLead.SetParent(this);
                                    _fieldLead.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    // Null unlinks the lead on the service, and the old lead
                                    // object is kept as the rollback value.
                                    GetChannel().set_Lead(OID, ParentId, ServerObjectId, null);

                                    // Put old value in rollback
                                    RollbackManager.Set(_fieldLead, ProxyTypes.PropertyId.GroupGrid_Lead, this);
                                    _fieldLead = null;
                                }

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGrid:ProxyArchBase.ObjectBase Lead: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    trans.Commit();
                }

                // The reload replaces the cached lead with the server's view, which may be a
                // different proxy instance from the one assigned.
                OnBusinessRuleCheckSetLead();
            }
        }
        
        #endregion
                                   
        #region Methods

    
        /// <summary>
        /// Asks the service to create a new lead of the given type, sent as an integer. Inside the
        /// transaction it reloads this object and converts the returned data into a union proxy
        /// parented to this object. After the commit, the business-rule step reloads again and runs
        /// BusinessRuleReload, and the converted proxy is returned, or null if the service returned
        /// nothing.
        /// </summary>
        public ObjectBase NewLeadType(Types.LeadType newVal)
        {
            try
            {
                int localVal = (int)newVal;
                
                ObjectBase proxyReturn = null;
                SIPLACEProData.Architecture.BaseClasses.ObjectBase localReturn = null;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    // Setup retry loop
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
                    {
                        // This inner try catches only network failures. Any other exception leaves
                        // the loop for the outer catch, which logs it and rethrows.
                        try
                        {
                            // Check for dead service.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The service returns the created lead as base data; the concrete
                                // type is resolved later by GetOrCreateUnionType.
                                localReturn = GetChannel().NewLeadType_Int(OID, ParentId, ServerObjectId, localVal);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                    }
            
                    // Reloading before the conversion lets LoadData register the new lead as
                    // _fieldLead first, so GetOrCreateUnionType may find that existing proxy.
                    Reload();
                    if (localReturn != null)
                    {
                        // The final true argument is passed to the union helper with this object
                        // as parent.
                        proxyReturn = (ObjectBase)ObjectInstanceHelper.GetOrCreateUnionType(SessionInstance, localReturn, this, true);
                    }

                    transaction.Commit();
                }
                
                // Runs after the commit. It reloads again and calls BusinessRuleReload, then
                // returns the proxy unchanged.
                proxyReturn = OnNewLeadType_IntBusinessRuleCheck(proxyReturn, newVal);
                return proxyReturn;
            }
            catch (Exception e)
            {
                // The log text uses the service operation name NewLeadType_Int rather than the
                // public method name.
                Logger.DoLog("GroupGrid.NewLeadType_Int(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        /// <summary>
        /// Reload then BusinessRuleReload; the returned proxy passes through unchanged.
        /// </summary>
        private ObjectBase OnNewLeadType_IntBusinessRuleCheck(ObjectBase proxyReturn, Types.LeadType newVal)
        {
            Reload();
            BusinessRuleReload();
            return proxyReturn;
        }
        
        /// <summary>
        /// A name change is reflected on a DIPF grandparent. It is reloaded and queued for reload
        /// on rollback, because the Name setter records no previous value.
        /// </summary>
        private void OnBusinessRuleCheckSetName ()
        {
			// Both parent levels must exist; otherwise nothing happens.
			if (Parent != null && Parent.Parent != null)
            {
				// The as-cast gives null for a grandparent of any other type, which skips the
				// reload.
				DIPF parentPF = Parent.Parent as DIPF;
                if(parentPF != null)
                {
                    parentPF.Reload();
                    SessionInstance.RequiresReloadOnRollback(parentPF);
                }
            }
        }
        
        /// <summary>
        /// Because this property has no rollback record, the session is told to reload this object
        /// on rollback instead.
        /// </summary>
        private void OnBusinessRuleCheckSetNumberOfLeads()
        {
            Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }
        
        private void OnBusinessRuleCheckSetNumberOfGroups()
        {
            Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }
        
        /// <summary>
        /// The Lead setter records the old lead for Undo, and it also registers this
        /// reload-on-rollback, so a rollback both swaps the field and refreshes from the server.
        /// </summary>
        private void OnBusinessRuleCheckSetLead()
        {
            Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }
                
        /// <summary>
        /// Same reload and rollback registration as the other business-rule checks.
        /// </summary>
        private void OnBusinessRuleCheckSetLeadType()
        {
            Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }
        
        #endregion    // Methods Region

        #region - Proxy Framework -

        /// <summary>
        /// Tells the service that this object's association changed, sending _aid as an integer
        /// with the retry loop and no transaction. _aid is set only by the constructors that
        /// receive an association id.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid.OnUpdatedAssociation()");
            }

            // Setup retry loop
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i += 1)
            {
                try
                {
                    // Check for dead service
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Call corresponding service method
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGrid.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }

        #region - Private -

        /// <summary>
        /// Helper method to forward service calls to the appropriate ChannelFactory
        /// </summary>
        private SIPLACEProService.Business.Objects.IGroupGrid GetChannel()
        {
            // A channel is fetched on every call by contract name and session, so each service
            // call follows the session's current channel state.
            return SessionManager.GetChannel<SIPLACEProService.Business.Objects.IGroupGrid>("IGroupGrid", SessionInstance);
        }

        /// <summary>
        /// Method used to get the IService interface - required for the IProxy interface.
        /// </summary>
        /// <returns>The IService object.</returns>
        object global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            // Exposes the same channel through the explicit IProxy implementation.
            return GetChannel();
        }

        #endregion

        #region - Notification -
        
        /// <summary>
        /// Subobject Create notification processing.
        /// </summary>
        /// <param name="notificationCreate">NotificationCreate subobject.</param>
        internal override void ProcessCreateNotification (SIPLACEProData.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Routes a subobject-create notification by association id: list items go to the list,
            // a lead is built from its type code, and anything else goes to the custom hook.
            switch((ProxyTypes.AssociationId)notificationCreate.AID_Int)
            {
                case ProxyTypes.AssociationId.GroupGrid_m_spGroupGridsMissing:
                    // The list must already exist; a notification arriving before it is created
                    // would throw NullReferenceException.
                    _fieldGroupGridsMissing.ProcessCreateNotification(notificationCreate);
                    break;
                case ProxyTypes.AssociationId.GroupGrid_m_spLead:
                    if (notificationCreate.ObjectType_Int == 209)
                    {
                        // A lead is created only when none is cached or the cached one still has
                        // OID 0. An already identified lead is left untouched, so duplicate
                        // notifications do not replace it.
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadBallCircle>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 89)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadGullwing>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 99)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadJBend>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 158)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadWraparound>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 252)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadBlob>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 250)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadColumn>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 257)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadCorner>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 251)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadPolygonCircle>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 276)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadCenteringPin>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 318)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadRectangle>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 393)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadPinRectangle>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == 394)
                    {
                        if (_fieldLead == null || _fieldLead.OID == 0)
                        {
                            _fieldLead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadPinRound>(SessionInstance, notificationCreate, this);
                        }
                    }
                    // A lead notification whose type code matches none of the twelve branches
                    // changes nothing.
                    break;
                default:
                    // Unknown associations go to OnCustomProcessCreateNotification.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Subobject Delete notification processing.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">OID of subobject(s) to be deleted.</param>
        /// <returns>true if delete was found.</returns>
        internal override bool ProcessDeleteSubObjectNotification (int nDeleteSubObjectOid)
        {
            // The list is asked first and wins if it owns the OID. Only then is the lead compared,
            // and the custom hook runs last. The method returns true as soon as one of them
            // handled the delete.
            if (_fieldGroupGridsMissing.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            if (_fieldLead != null)
            {
                if (_fieldLead.OID == nDeleteSubObjectOid)
                {
                    // Make sure this Subobject removes itself from the NamedCache
                    if (ServerParentNamed != null)
                    {
                        // The lead is removed from the named parent's cache before the reference
                        // is dropped, so the cache does not keep the deleted object.
                        ServerParentNamed.RemoveSubObject(_fieldLead);
                    }
                    
                    _fieldLead = null;
                        
                    return true;
                }
            }
            // False from the hook means no part of this object owned that OID.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid); 
        }

        /// <summary>
        /// Applies each packet in the order it arrives. Each case hands the packet's version and
        /// the field by reference to SetVersionAndUpdate, so the base can decide whether to
        /// overwrite. The list and the lead have no case here and go to the custom hook.
        /// </summary>
        internal override void ProcessUpdateNotification (SIPLACEProData.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {        
            foreach(SIPLACEProData.Architecture.Notifications.NotificationUpdatePacket np in notificationUpdate.Packets)
            {
                // The version travels with each packet, so packets for different properties carry
                // their own versions.
                int newVersion = np.Version;
                switch((ProxyTypes.PropertyId)np.PropertyId_Int)
                {
                    case ProxyTypes.PropertyId.GroupGrid_Angle:
                        // The unboxing cast requires NewValue to be a boxed double; a boxed int
                        // would throw InvalidCastException.
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_Angle, newVersion, ref _fieldAngle, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_OffsetX:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_OffsetX, newVersion, ref _fieldOffsetX, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_OffsetY:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_OffsetY, newVersion, ref _fieldOffsetY, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_GroupPitch:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_GroupPitch, newVersion, ref _fieldGroupPitch, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_Pitch:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_Pitch, newVersion, ref _fieldPitch, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_PitchLimitError:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_PitchLimitError, newVersion, ref _fieldPitchLimitError, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_OffsetZ:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_OffsetZ, newVersion, ref _fieldOffsetZ, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_PitchLimitErrorY:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GroupGrid_PitchLimitErrorY, newVersion, ref _fieldPitchLimitErrorY, (double)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_SymetricalPitchLimits:
                        // Boolean and integer properties need their exact boxed types as well.
                        SetVersionAndUpdate<bool>(ProxyTypes.PropertyId.GroupGrid_SymetricalPitchLimits, newVersion, ref _fieldSymetricalPitchLimits, (bool)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_Alignment:
                        SetVersionAndUpdate<int>(ProxyTypes.PropertyId.GroupGrid_Alignment, newVersion, ref _fieldAlignment, (int)np.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GroupGrid_LeadType:
                        // The lead type is unboxed straight to the enum, which works when the
                        // packet holds the enum or its underlying int.
                        SetVersionAndUpdate<Types.LeadType>(ProxyTypes.PropertyId.GroupGrid_LeadType, newVersion, ref _fieldLeadType, (Types.LeadType)np.NewValue);
                        break;
                    default:
                        // The custom hook receives one packet at a time.
                        OnCustomProcessUpdateNotification(np);
                        break;
                }
            }
        }
        #endregion
        
        #region - Client Graph Traversal Code -

        /// <summary>
        /// Find object using internal call.
        /// </summary>
        /// <param name="nOid">Server object ID to find.</param>
        /// <returns>ProxyArch.Interfaces.IObject object found.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            // A logging wrapper around InternalFindObject; an exception is logged and rethrown.
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                result = InternalFindObject(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                // The finally block logs the outcome even when an exception is propagating, in
                // which case result is still null and "did not find" is logged.
                if (result != null)
                {
                    Logger.DoLog("GroupGrid[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GroupGrid[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return result;
        }

        /// <summary>
        /// Find object using recursive call.
        /// </summary>
        /// <param name="nOid">Server object ID to find.</param>
        /// <returns>ProxyArch.Interfaces.IObject object found.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            // Same wrapper for the deep search. The only difference is which internal search it
            // calls.
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("GroupGrid[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GroupGrid[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return result;
        }

        /// <summary>
        /// Get all server objects that are children and subchildren of this object.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only include loaded objects in search.</param>
        /// <param name="nHierarchyLevel">Collect objects with this level of separation from the parent.</param>
        /// <param name="dictServerObjects">The collection to add the results to.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before any logging or traversal.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                // The count is logged even when the traversal threw, showing how many objects were
                // collected up to that point.
                Logger.DoLog("GroupGrid[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Get all sub-objects that are children and subchildren of this object.
        /// Recursive call.
        /// </summary>
        /// <param name="childObjects">The collection to add the results to.</param>
        public override void GetChildSubObjects(List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // The list is checked for null, then filled by the recursive
            // InternalGetChildSubObjects.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }  

        /// <summary>
        /// Find server object.
        /// </summary>
        /// <param name="nServerObjectId">ServerObjectId of object to find.(Usually determined from notifications).</param>
        /// <returns>ProxyArch.Interfaces.IObject object found.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            // A wrapper for InternalFindServerObject with the same logging of the outcome in
            // finally.
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("GroupGrid[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GroupGrid[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return result;
        }

        /// <summary>
        /// Determine if object is referenced in hierarchy.
        /// </summary>
        /// <param name="nOid">SubObject to look for.</param>
        /// <returns>True if subobject is found in the hierachy.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // A wrapper that logs the boolean result; the result stays false if the inner call
            // throws.
            bool foundSubObject = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGrid[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                foundSubObject = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                Logger.DoLog("GroupGrid[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, foundSubObject, OID);
            }
            
            return foundSubObject;
        }
        
        #endregion // Client traversal methods.

        #region IUndo
        
        /// <summary>
        /// Swaps one recorded property value with the cached field: the recorded value goes into
        /// the field and the field's current value goes back into the record, so applying Undo
        /// twice restores the state. For example, with Angle cached at 0.5 and 0.2 recorded,
        /// _fieldAngle becomes 0.2 and the record holds 0.5. Only operation[0] is read, and the
        /// service is not called.
        /// </summary>
        void global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            // Note:
            // 1. The ProxyRollbackManager only makes property value changes back in time, Attribute Collections
            // are handled by the framework.
            // 2. The code below needs to do the reverse operation of the above property setters because it's
            // changing the member variables back to a previous value.

            UndoProperty property = operation[0];
            // The property id picks the field to swap; ids this class does not know go to
            // OnCustomUndo.
            ProxyTypes.PropertyId eProperty = property.Id;
            object tempVal = property.Value;

            switch(eProperty)
            {
                case ProxyTypes.PropertyId.GroupGrid_Angle:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldAngle + "] Orig Value = [" + tempVal + "].", "Undo");
                    // The current value is boxed before the field is overwritten, because it is
                    // needed for the record afterwards.
                    object dataAngle = _fieldAngle;
                    _fieldAngle = (double)tempVal;
                    tempVal = dataAngle;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataOffsetX = _fieldOffsetX;
                    _fieldOffsetX = (double)tempVal;
                    tempVal = dataOffsetX;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataOffsetY = _fieldOffsetY;
                    _fieldOffsetY = (double)tempVal;
                    tempVal = dataOffsetY;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_GroupPitch:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldGroupPitch + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataGroupPitch = _fieldGroupPitch;
                    _fieldGroupPitch = (double)tempVal;
                    tempVal = dataGroupPitch;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_Pitch:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldPitch + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataPitch = _fieldPitch;
                    _fieldPitch = (double)tempVal;
                    tempVal = dataPitch;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_PitchLimitError:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldPitchLimitError + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataPitchLimitError = _fieldPitchLimitError;
                    _fieldPitchLimitError = (double)tempVal;
                    tempVal = dataPitchLimitError;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_OffsetZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataOffsetZ = _fieldOffsetZ;
                    _fieldOffsetZ = (double)tempVal;
                    tempVal = dataOffsetZ;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_PitchLimitErrorY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldPitchLimitErrorY + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataPitchLimitErrorY = _fieldPitchLimitErrorY;
                    _fieldPitchLimitErrorY = (double)tempVal;
                    tempVal = dataPitchLimitErrorY;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_SymetricalPitchLimits:
                    // ToString is called explicitly for the bool, while the other cases let string
                    // concatenation convert the value.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldSymetricalPitchLimits.ToString() + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataSymetricalPitchLimits = _fieldSymetricalPitchLimits;
                    _fieldSymetricalPitchLimits = (bool)tempVal;
                    tempVal = dataSymetricalPitchLimits;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_Alignment:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldAlignment + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataAlignment = _fieldAlignment;
                    _fieldAlignment = (int)tempVal;
                    tempVal = dataAlignment;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_LeadType:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldLeadType + "] Orig Value = [" + tempVal + "].", "Undo");
                    object dataLeadType = _fieldLeadType;
                    _fieldLeadType = (Types.LeadType)tempVal;
                    tempVal = dataLeadType;
                    break;
                case ProxyTypes.PropertyId.GroupGrid_Lead:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldLead + "] Orig Value = [" + tempVal + "].", "Undo");
                    
                    // A lead being replaced by a different object is detached from the subobject
                    // cache and loses its parent, matching the Lead setter.
                    if (_fieldLead != null && _fieldLead != (ObjectBase)tempVal)
                    { 
                        _fieldLead.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                
                    object dataLead = _fieldLead;
                    
                    // The cast accepts null, so undoing back to "no lead" works.
                    _fieldLead = (ObjectBase)tempVal;
                    
                    if (_fieldLead != null)
                    {
                        // The restored lead is re-parented and re-registered just as in the
                        // setter.
                        _fieldLead.SetParent(this);
                        _fieldLead.AddToServerObjectSubObjectCache(this);
                    }
                        
                    tempVal = dataLead;
                    break;
                default:
                    // The hook returns the value to store back in the record.
                    tempVal = OnCustomUndo(eProperty, tempVal);
                    break;
            }
            // Writing back the displaced value is what makes the same record usable for a later
            // redo.
            property.Value = tempVal;
        }

        #endregion

        #region InternalFindObject

        /// <summary>
        /// Find subobject on this level of hierarchy.
        /// </summary>
        /// <param name="nOid">OID of SubObject to find.</param>
        /// <returns>SubObject that has the correct OID.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            // Search order: this object, then the list's own search, then the list object itself,
            // then the lead's search, then the lead itself, then the custom hook. The first match
            // wins.
            try
            {
                // Check self
                if (OID == nOid)
                    return this;

                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;

                // Check Composite SubObjects
                if (_fieldGroupGridsMissing != null)
                {
                    // The list is searched through InternalIObject, then compared directly,
                    // because the list has an OID of its own.
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGroupGridsMissing).InternalFindObject(nOid);
                    if (result != null)
                        return result;
                    // Check the object iself that was returned from the query (without searching children).
					if (_fieldGroupGridsMissing.OID == nOid)
						return _fieldGroupGridsMissing;
                }
                // The lead is searched the same way after the list, so an OID present in both is
                // resolved to the list's match.
                if (_fieldLead != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldLead).InternalFindObject(nOid);
                    if (result != null)
                        return result;
                    // Check the object iself that was returned from the query (without searching children).
					if (_fieldLead.OID == nOid)
						return _fieldLead;
                }
            
                // OnCustomInternal...
                result = OnInternalFindObject (nOid);
                return result;
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        /// <summary>
        /// Find subobject on all levels of hierarchy.
        /// </summary>
        /// <param name="nOid">OID of SubObject to find.</param>
        /// <returns>SubObject that has the correct OID.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            // Same order as InternalFindObject but calls the deep variant on the list and the
            // lead, so their children are searched recursively.
            try
            {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;

                // Check self
                if (OID == nOid)
                    return this;

                // Check Composite SubObjects
                if (_fieldGroupGridsMissing != null)
                {
                    // A deep hit inside the list returns before the lead is looked at.
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGroupGridsMissing).InternalFindObjectDeep(nOid);
                    if (result != null)
                        return result;
                    // Check the object iself that was returned from the query (without searching children).
					if (_fieldGroupGridsMissing.OID == nOid)
						return _fieldGroupGridsMissing;
                }
                if (_fieldLead != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldLead).InternalFindObjectDeep(nOid);
                    if (result != null)
                        return result;
                    // Check the object iself that was returned from the query (without searching children).
					if (_fieldLead.OID == nOid)
						return _fieldLead;
                }
            
                // OnCustomInternal...
                result = OnInternalFindObjectDeep(nOid);
                return result;
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        /// <summary>
        /// Find server object on this level of hierarchy.
        /// </summary>
        /// <param name="nServerObjectId">ServerObjectId of object to find.(Usually determined from notifications).</param>
        /// <returns>SubObject that has the correct serverObjectId.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            // Unlike the OID searches, this one does not compare against this object itself. It
            // asks only the list, then the lead, then the custom hook.
            try
            {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;

                if (_fieldGroupGridsMissing != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGroupGridsMissing).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                        return result;
                }
                if (_fieldLead != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldLead).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                        return result;
                }
            
                // OnCustomInternal...
                result = OnInternalFindServerObject (nServerObjectId);
                return result;
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion // InternalFindObject

        #region InternalGetChildServerObjects
        /// <summary>
        /// Get all server objects that are children and subchildren of this object.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only include loaded objects in search.</param>
        /// <param name="nHierarchyLevel">Collect objects with this level of separation from the parent.</param>
        /// <param name="dictServerObjects">The collection to add the results to.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before descending, so children report one level deeper than
                // this object. Called with 0, the list and the lead are asked with 1.
                nHierarchyLevel++;

                // Resource objects are skipped, so shared resources are not collected as children.
                if (_fieldGroupGridsMissing != null && !_fieldGroupGridsMissing.IsResourceObject)
                {
                    ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGroupGridsMissing).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The lead is traversed only when attached and not a resource.
                if (_fieldLead != null && !_fieldLead.IsResourceObject)
                {
                    ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldLead).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
            
                // The hook receives the already raised level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        #endregion // InternalGetChildServerObjects

        #region InternalGetChildSubObjects

        /// <summary>
        /// Get all sub-objects that are children and subchildren of this object.
        /// Recursive call.
        /// </summary>
        /// <param name="childObjects">The collection to add the results to.</param>
        public override void InternalGetChildSubObjects(List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // Note: This method calls itself recursively
            try
            {
                // Add ourselves...
                childObjects.Add(this); 

                // Add on the collections subobjects
                if (_fieldGroupGridsMissing != null && !_fieldGroupGridsMissing.IsResourceObject && !_fieldGroupGridsMissing.IsNamedObject)
                {
                    ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGroupGridsMissing).InternalGetChildSubObjects(childObjects); 
                }
                // Named objects are skipped as well as resources, so their subtrees are not
                // gathered into this object's children. This object is always added first, before
                // any child.
                if (_fieldLead != null && !_fieldLead.IsResourceObject && !_fieldLead.IsNamedObject)
                {
                    ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldLead).InternalGetChildSubObjects(childObjects); 
                }
            
                // The custom hook runs last, after the built-in children.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);            
                throw;
            }
        }
        #endregion // InternalGetChildSubObjects

        #region InternalIsReferencedInHierarchy
        
        /// <summary>
        /// Ask this object in the proxy hierarchy if a subobject is referenced.
        /// </summary>
        /// <param name="nOid">SubObject ID to look for.</param>
        /// <returns>true if found, false if not</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            // Returns true for this object, the list or the lead, or anything referenced beneath
            // them, before falling back to the custom hook.
            try
            {
                // Check self
                if (OID == nOid)
                    return true;

                // Check Composite SubObjects
                if (_fieldGroupGridsMissing != null)
                {
                    // The list's own OID is compared only after its contents were searched.
                    if (((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGroupGridsMissing).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    // Check the object iself that was returned from the query (without searching children).
 					if (_fieldGroupGridsMissing.OID == nOid)
						return true;
               } 
                if (_fieldLead != null)
                {
                    if (((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldLead).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    // Check the object iself that was returned from the query (without searching children).
 					if (_fieldLead.OID == nOid)
						return true;
               } 
            
                // The hook decides the answer when no built-in part matched.
                return OnInternalIsReferencedInHierarchy (nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("GroupGrid.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion // InternalIsReferencedInHierarchy

        #endregion
    }
}
