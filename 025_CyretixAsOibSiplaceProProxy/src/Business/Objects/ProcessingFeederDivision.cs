/*
 * Mirrors a processing feeder division record that lives in a remote service: it holds a fixed
 * flag and two optional child parameter objects, one DipFlux division and one glue division. Every
 * remote operation gets its channel from GetChannel and runs in the same retry loop: it checks the
 * session's liveness flag, calls the service, marks the session alive and breaks, and hands
 * communication and socket failures to ReliableChannelHelper. Service responses flow into
 * LoadData, which registers this object and resolves its children through the session's object
 * cache; later notifications update, create or delete the children in place. Setters record the
 * replaced value with RollbackManager so IUndo.Undo can swap it back, and the Find and GetChild
 * methods walk the DipFlux child, then the glue child, then a custom hook.
 */
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

/// <summary>
///   Model: ProcessingFeederDivision
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1204")]
[Serializable]
public sealed class ProcessingFeederDivision : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
{
    #region Fields

    /// <summary>
    /// The possible DipFlux specific parameters (can be null).
    /// </summary>
    private DipFluxDivision _fieldDipFluxDivisionParameters;

    /// <summary>
    /// The possible glue specific parameters (can be null).
    /// </summary>
    private GlueDivision _fieldGlueDivisionParameters;

    /// <summary>
    /// Determine if the settings of the division can be changed by a run of a setup optimization.
    /// </summary>
    private bool _fieldFixed = true;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor used when connecting to a single SPI adapter.
    /// </summary>
    /// <param name="bFixed">
    /// Determine if the settings of the division can be changed by a run of a setup optimization.
    /// </param>
    /// <param name="objDipFluxDivisionParameters">
    /// The CDipFluxDivision parameters. Or null if not used or not applicable.
    /// </param>
    /// <param name="objGlueDivisionParameters">
    /// The glue CGlueDivision stage parameters. Or null if not used or not applicable.
    /// </param>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessingFeederDivision(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public ProcessingFeederDivision(bool? bFixed, DipFluxDivision objDipFluxDivisionParameters, GlueDivision objGlueDivisionParameters)
    {
        // The start message is built only when debug logging is on; it is a fixed text and does
        // not contain the actual OID values.
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision(bFixed,objDipFluxDivisionParameters==null?0:objDipFluxDivisionParameters.OID,objGlueDivisionParameters==null?0:objGlueDivisionParameters.OID)");
        }

        // The transaction scope wraps the whole retry loop and is committed only after the loop
        // ends; an exception that escapes the loop leaves the using block without reaching Commit.
        using (var ts = new TransactionScope(this.SessionInstance))
        {
            // The counter is passed by reference to both helpers, so they can move it and change
            // how many passes remain; inside this loop, only break after a successful call or a
            // rethrown exception ends it early.
            for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
            {
                try
                {
                    // While the session is marked dead and is not initializing, a pass only probes
                    // the service and creates nothing; the create is tried on a later pass once
                    // the session counts as alive again.
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                    }
                    else
                    {
                        // Create a CreateInitialData() structure holding the parameters
                        var objCreateInitialData = new Contracts.Data.Business.Objects.ProcessingFeederDivision();

                        // A null bFixed leaves Fixed on the contract object untouched, so the
                        // service receives whatever value that object starts with rather than a
                        // value chosen here.
                        if (bFixed.HasValue)
                        {
                            objCreateInitialData.Fixed = bFixed.Value;
                        }

                        // Only the OID of each child proxy is copied into the request; its other
                        // values are not sent. For example, a DipFlux division with OID 42 becomes
                        // a fresh contract object whose only set value is OID 42.
                        if (null != objDipFluxDivisionParameters)
                        {
                            objCreateInitialData.DipFluxDivisionParameters = new Contracts.Data.Business.Objects.DipFluxDivision { OID = objDipFluxDivisionParameters.OID };
                        }

                        if (null != objGlueDivisionParameters)
                        {
                            objCreateInitialData.GlueDivisionParameters = new Contracts.Data.Business.Objects.GlueDivision { OID = objGlueDivisionParameters.OID };
                        }

                        // Create new object
                        this.LoadData(this.GetChannel().CreateWithInitialData(objCreateInitialData));

                        // A successful round trip shows the service is reachable, so the flag is
                        // set again for all later calls on the same session before leaving the
                        // loop.
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    // Communication faults are handed to the helper instead of being rethrown
                    // here; through the shared counter, the helper decides whether another pass
                    // follows.
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                }
                catch (Exception exp)
                {
                    // Any other exception ends construction: it is logged with the constructor
                    // signature and rethrown unchanged, so the transaction scope is disposed
                    // without Commit.
                    Logger.DoLog("ProcessingFeederDivision(bool? bFixed,ProxyBiz.DipFluxDivision objDipFluxDivisionParameters,ProxyBiz.GlueDivision objGlueDivisionParameters): Got exception!", Logger.LogLevel.Error, exp);
                    throw;
                }
            }

            // Reached after a successful create and also when the loop runs out of passes without
            // an exception; in both cases the scope is committed.
            ts.Commit();
        }
    } // End of ProcessingFeederDivision

    /// <summary>
    /// Constructor used when connecting to multiple SPI adapters.
    /// </summary>
    /// <param name="bFixed">
    /// Determine if the settings of the division can be changed by a run of a setup optimization.
    /// </param>
    /// <param name="objDipFluxDivisionParameters">
    /// The CDipFluxDivision parameters. Or null if not used or not applicable.
    /// </param>
    /// <param name="objGlueDivisionParameters">
    /// The glue CGlueDivision stage parameters. Or null if not used or not applicable.
    /// </param>
    /// <param name="session">
    /// The session.
    /// </param>
    public ProcessingFeederDivision(bool? bFixed, DipFluxDivision objDipFluxDivisionParameters, GlueDivision objGlueDivisionParameters, Session session)
        : base(session)
    {
        // Same creation flow as the obsolete overload, but the base class is bound to the given
        // session, so SessionInstance, the channel and the object cache all belong to that
        // session.
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision(bFixed,objDipFluxDivisionParameters==null?0:objDipFluxDivisionParameters.OID,objGlueDivisionParameters==null?0:objGlueDivisionParameters.OID)");
        }

        using (var ts = new TransactionScope(this.SessionInstance))
        {
            for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
            {
                try
                {
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                    }
                    else
                    {
                        // Create a CreateInitialData() structure holding the parameters
                        // The service constructor on the other hand will take these values as separate parameters
                        var objCreateInitialData = new Contracts.Data.Business.Objects.ProcessingFeederDivision();

                        if (bFixed.HasValue)
                        {
                            objCreateInitialData.Fixed = bFixed.Value;
                        }

                        if (null != objDipFluxDivisionParameters)
                        {
                            objCreateInitialData.DipFluxDivisionParameters = new Contracts.Data.Business.Objects.DipFluxDivision { OID = objDipFluxDivisionParameters.OID };
                        }

                        if (null != objGlueDivisionParameters)
                        {
                            objCreateInitialData.GlueDivisionParameters = new Contracts.Data.Business.Objects.GlueDivision { OID = objGlueDivisionParameters.OID };
                        }

                        // Create new object
                        this.LoadData(this.GetChannel().CreateWithInitialData(objCreateInitialData));

                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                }
                catch (Exception exp)
                {
                    // The logged signature names the session overload, so log entries tell the two
                    // creating constructors apart.
                    Logger.DoLog("ProcessingFeederDivision(bool? bFixed,ProxyBiz.DipFluxDivision objDipFluxDivisionParameters,ProxyBiz.GlueDivision objGlueDivisionParameters, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exp);
                    throw;
                }
            }

            ts.Commit();
        }
    } // End of ProcessingFeederDivision

    /// <summary>
    /// deserialization callback method
    /// </summary>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
        // The session is assigned first; the cache step below only runs when _session is not null
        // afterwards.
        this.SetSessionInstance(Session.InitializingSessionForDeserialization);

        // Add to cache.
        if (_session != null && this.IsResourceObject)
        {
            // Only resource objects are registered in the static non-server cache, keyed by their
            // deserialized OID.
            _session.ObjectCache.AddStaticNonServer(OID, this);
        }

        // Parent links are restored last, after the session and the cache entry are in place.
        this.SetParentsAfterDeserialization();
    } // End of OnDeserialization

    /// <summary>
    /// Asks the service for a new object with the service's own defaults and loads the result.
    /// Unlike the overloads that take values, it runs without a TransactionScope.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessingFeederDivision(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public ProcessingFeederDivision()
    {
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision()");
        }

        for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
        {
            try
            {
                if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                {
                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                }
                else
                {
                    // Create takes no initial data; the returned data supplies the new OID, the
                    // Fixed value and any children through LoadData.
                    this.LoadData(this.GetChannel().Create());

                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ProcessingFeederDivision(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }
    } // End of ProcessingFeederDivision

    /// <summary>
    /// Session-bound counterpart of the parameterless constructor, with the same retry loop and no
    /// transaction scope.
    /// </summary>
    public ProcessingFeederDivision(Session session)
        : base(session)
    {
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision()");
        }

        for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
        {
            try
            {
                if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                {
                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                }
                else
                {
                    this.LoadData(this.GetChannel().Create());

                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ProcessingFeederDivision(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }
    } // End of ProcessingFeederDivision

    /// <summary>
    /// Wraps data already received from the service for a child of parent, without any remote call.
    /// The parent is set before LoadData, and the cache registration runs after it, once SetOid has
    /// given the object its OID.
    /// </summary>
    internal ProcessingFeederDivision(Contracts.Data.Business.Objects.ProcessingFeederDivision data, IObject parent, Session session)
        : base(session)
    {
        this.SetParent(parent, true);
        this.LoadData(data);

        // Add subobject to cache.
        this.AddToServerObjectSubObjectCache(parent);
    } // End of ProcessingFeederDivision

    /// <summary>
    /// Variant for an object reached through a known association: it stores aid so that
    /// OnUpdatedAssociation can later report changes under it, and it passes false to SetParent
    /// where the constructor above passes true.
    /// </summary>
    internal ProcessingFeederDivision(
        Contracts.Data.Business.Objects.ProcessingFeederDivision data, IObject parent, AssociationId aid, Session session)
        : base(session)
    {
        this.SetParent(parent, false);
        this.LoadData(data);
        _aid = aid;

        // Add subobject to cache.
        this.AddToServerObjectSubObjectCache(parent);
    } // End of ProcessingFeederDivision

    /// <summary>
    /// Builds the proxy from a create notification instead of from service data. LoadData never
    /// runs, so the object type is set explicitly, and the fields keep their declared defaults
    /// (Fixed true, no children) until the embedded update, if any, overwrites them.
    /// </summary>
    internal ProcessingFeederDivision(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
        : base(session, notificationCreate)
    {
        this.SetParent(parent, false);
        this.UpdateObjectType(ObjectType.ProcessingFeederDivision);

        // Without an embedded update, all three fields stay at their defaults.
        if (notificationCreate.NotificationUpdate != null)
        {
            this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
        }

        // Set by hand because LoadData, which normally sets this flag, is not called on this path.
        this.IsLoaded = true;

        // Add subobject to cache.
        this.AddToServerObjectSubObjectCache(parent);
    } // End of ProcessingFeederDivision

    /// <summary>
    /// Proxy with no data at all: it is marked loaded with the default field values and the given
    /// association id, so Fixed reads true and both parameter properties read null until a
    /// notification or load changes them.
    /// </summary>
    internal ProcessingFeederDivision(IObject parent, AssociationId aid, Session session)
        : base(session)
    {
        this.SetParent(parent, false);
        this.UpdateObjectType(ObjectType.ProcessingFeederDivision);
        _aid = aid;

        this.IsLoaded = true;

        // Add subobject to cache.
        this.AddToServerObjectSubObjectCache(parent);
    } // End of ProcessingFeederDivision

    #endregion

    #region Static load

    /// <summary>
    ///   Loads the data from base.
    /// </summary>
    /// <param name="data">The data.</param>
    internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
        // Data of any other contract type is ignored silently and leaves this proxy unchanged.
        var dataTyped = data as Contracts.Data.Business.Objects.ProcessingFeederDivision;
        if (dataTyped != null)
        {
            this.LoadData(dataTyped);
        }
    }

    /// <summary>
    ///   Loads the data.
    /// </summary>
    /// <param name="data">The data.</param>
    internal void LoadData(Contracts.Data.Business.Objects.ProcessingFeederDivision data)
    {
        // The whole load runs under the object's lock, so two loads of the same proxy cannot
        // interleave their field updates.
        lock (this.LockObject) //ProcessingFeederDivision.LoadData
        {
            // Resource objects load only once: after the first completed load, every later call,
            // including the one made by Reload, returns here without touching the fields.
            if (this.IsLoaded && this.IsResourceObject)
            {
                return;
            }

            // Logged on every load that gets past the early return, without the IsDebugEnabled
            // guard used elsewhere.
            Logger.DoLog("Loading ProcessingFeederDivision with OID: {0}", data.OID);

            // IsLoaded stays false for the whole load and becomes true only at the end; an
            // exception part way through leaves it false.
            this.IsLoaded = false;

            // Negative OIDs are looked up in the session's MapOids table. For example, with
            // MapOids holding -7 to 1520, data with OID -7 is rewritten to 1520 before use, and an
            // unmapped negative OID is kept as it is. The rewrite also changes the caller's data
            // object.
            if (data.OID < 0)
            {
                if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                {
                    data.OID = this.SessionInstance.MapOids[data.OID];
                }
            }

            this.SetOid(data.OID);
            _fieldFixed = data.Fixed;

            // Registered in the cache under the OID just set, before the base data and the
            // children are loaded.
            this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

            // base.LoadData runs after the OID and Fixed are set and before the children are
            // resolved.
            base.LoadData(data);

            // An existing child is reused only when both its OID and its object type match the
            // incoming data; it is then refreshed in place and keeps its identity. Any mismatch
            // replaces the reference with an instance fetched or created through
            // ObjectInstanceHelper under the DipFlux association id.
            if (data.DipFluxDivisionParameters != null)
            {
                if (_fieldDipFluxDivisionParameters != null
                    && _fieldDipFluxDivisionParameters.OID == data.DipFluxDivisionParameters.OID
                    && _fieldDipFluxDivisionParameters.ObjectType == (ObjectType)data.DipFluxDivisionParameters.ObjectType_Int)
                {
                    _fieldDipFluxDivisionParameters.LoadData(data.DipFluxDivisionParameters);
                }
                else
                {
                    _fieldDipFluxDivisionParameters =
                        ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.DipFluxDivision,
                            DipFluxDivision>(
                            this.SessionInstance,
                            data.DipFluxDivisionParameters,
                            this,
                            AssociationId.ProcessingFeederDivision_m_spDipFluxDivisionParameters,
                            false);
                }
            }
            else
            {
                // Null in the data only drops the reference; unlike the setter, this path does not
                // detach the old child from the cache or from its parent.
                _fieldDipFluxDivisionParameters = null;
            }

            // The glue child follows the same reuse rule as the DipFlux child, under the glue
            // association id.
            if (data.GlueDivisionParameters != null)
            {
                if (_fieldGlueDivisionParameters != null
                    && _fieldGlueDivisionParameters.OID == data.GlueDivisionParameters.OID
                    && _fieldGlueDivisionParameters.ObjectType == (ObjectType)data.GlueDivisionParameters.ObjectType_Int)
                {
                    _fieldGlueDivisionParameters.LoadData(data.GlueDivisionParameters);
                }
                else
                {
                    _fieldGlueDivisionParameters =
                        ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.GlueDivision, GlueDivision>(
                            this.SessionInstance,
                            data.GlueDivisionParameters,
                            this,
                            AssociationId.ProcessingFeederDivision_m_spGlueDivisionParameters,
                            false);
                }
            }
            else
            {
                _fieldGlueDivisionParameters = null;
            }

            // Add static objects to cache.
            if (this.IsResourceObject)
            {
                // Added to the static cache after the children are resolved, in addition to the
                // newly-created registration made earlier.
                this.SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Update object type
            this.UpdateObjectType(ObjectType.ProcessingFeederDivision);

            // Allow custom code after LoadData has completed
            this.OnLoadDataComplete(data);

            this.IsLoaded = true;
        }
    } // End of LoadData

    #endregion

    #region Object Services

    /// <summary>
    ///   Reloads this instance.
    /// </summary>
    public override void Reload()
    {
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision.Reload()");
        }

        // Reload uses the same retry loop without a transaction scope; the object is addressed by
        // its OID, its parent id and its server object id, like every other channel call in this
        // class.
        for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
        {
            try
            {
                if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                {
                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                }
                else
                {
                    // The reloaded data goes through LoadData, so an already loaded resource
                    // object keeps its current values.
                    var data = this.GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);

                    // Load data
                    this.LoadData(data);
                    this.SessionInstance.IsServiceAlive = true;

                    break;
                }
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ProcessingFeederDivision.Reload(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }
    } // End of Reload
#endregion

    #region Properties

    /// <summary>
    /// The setter sends the new value to the service first and changes the local field only after
    /// that call returns, so a failing call leaves the field unchanged. Assigning the current value
    /// returns at once, with no remote call and no rollback record.
    /// </summary>
    [Documentation("Determine if the settings of the division can be changed by a run of a setup optimization.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [DefaultValue(true)]
    public bool Fixed
    {
        get
        {
            return _fieldFixed;
        }

        set
        {
            if (_fieldFixed.Equals(value)) // Check Equals in case the property is a struct
            {
                return;
            }

            // Each assignment opens its own transaction scope, committed after the retry loop.
            using (var ts = new TransactionScope(this.SessionInstance))
            {
                for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                        }
                        else
                        {
                            // The order is remote set, then the rollback record, then the local
                            // change; RollbackManager therefore receives the value being replaced,
                            // not the new one.
                            this.GetChannel().SetFixed(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldFixed, PropertyId.ProcessingFeederDivision_Fixed, this);
                            _fieldFixed = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                    }
                    catch (Exception exp)
                    {
                        Logger.DoLog("ProcessingFeederDivision:bool Fixed: Got exception!", Logger.LogLevel.Error, exp);
                        throw;
                    }
                }

                ts.Commit();
            }
        }
    }

    /// <summary>
    /// Aggregate child reference. A replaced child is detached from the sub-object cache and loses
    /// its parent; the new child is sent to the service by OID, attached to this object and cached
    /// under it.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Documentation("Contains DipFlux specific parameters. Can be null.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Aggregate)]
    public DipFluxDivision DipFluxDivisionParameters
    {
        get
        {
            return _fieldDipFluxDivisionParameters;
        }

        set
        {
            // The early return requires an existing child equal to value; when there is no current
            // child, every assignment, null included, reaches the service.
            if (_fieldDipFluxDivisionParameters != null && _fieldDipFluxDivisionParameters.Equals(value))
            {
                return;
            }

            // value is checked against this object's session before the transaction starts and
            // before any remote call.
            this.ValidateObjectSessionInstances(value);
            using (var ts = new TransactionScope(this.SessionInstance))
            {
                for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                        }
                        else
                        {
                            // The old child is detached before the service call, whether value is
                            // null or another child.
                            if (_fieldDipFluxDivisionParameters != null && _fieldDipFluxDivisionParameters != value)
                            {
                                _fieldDipFluxDivisionParameters.RemoveFromSubObjectCacheAndSetParentNull();
                            }

                            if (value != null)
                            {
                                // Only the OID of value crosses the channel; the child proxy
                                // itself stays local.
                                this.GetChannel().SetDipFluxDivisionParameters(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                // The rollback entry holds the child being replaced, which
                                // IUndo.Undo reattaches to this object if the change is undone.
                                RollbackManager.Set(
                                    _fieldDipFluxDivisionParameters, PropertyId.ProcessingFeederDivision_DipFluxDivisionParameters, this);
                                _fieldDipFluxDivisionParameters = value;
                                // The parent link and cache entry are set after the field, so the
                                // new child can be reached both through this property and through
                                // the cache.
                                _fieldDipFluxDivisionParameters.SetParent(this, false);
                                _fieldDipFluxDivisionParameters.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                // Clearing sends null to the service, and the rollback entry again
                                // stores the old child.
                                this.GetChannel().SetDipFluxDivisionParameters(this.OID, this.ParentId, this.ServerObjectId, null);
                                RollbackManager.Set(
                                    _fieldDipFluxDivisionParameters, PropertyId.ProcessingFeederDivision_DipFluxDivisionParameters, this);
                                _fieldDipFluxDivisionParameters = null;
                            }

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                    }
                    catch (Exception exp)
                    {
                        Logger.DoLog("ProcessingFeederDivision:DipFluxDivision DipFluxDivisionParameters: Got exception!", Logger.LogLevel.Error, exp);
                        throw;
                    }
                }

                ts.Commit();
            }
        }
    }

    /// <summary>
    /// Same rules as DipFluxDivisionParameters: an equality early return, a remote set by OID, a
    /// rollback record of the old child, a detach of the replaced child and an attach of the new
    /// one.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Documentation("Contains Glue specific parameters. Can be null.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Aggregate)]
    public GlueDivision GlueDivisionParameters
    {
        get
        {
            return _fieldGlueDivisionParameters;
        }

        set
        {
            if (_fieldGlueDivisionParameters != null && _fieldGlueDivisionParameters.Equals(value))
            {
                return;
            }

            this.ValidateObjectSessionInstances(value);
            using (var ts = new TransactionScope(this.SessionInstance))
            {
                for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                        }
                        else
                        {
                            if (_fieldGlueDivisionParameters != null && _fieldGlueDivisionParameters != value)
                            {
                                _fieldGlueDivisionParameters.RemoveFromSubObjectCacheAndSetParentNull();
                            }

                            if (value != null)
                            {
                                // The glue child has its own channel method,
                                // SetGlueDivisionParameters, which is addressed with the same
                                // three ids as the DipFlux setter.
                                this.GetChannel().SetGlueDivisionParameters(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                RollbackManager.Set(
                                    _fieldGlueDivisionParameters, PropertyId.ProcessingFeederDivision_GlueDivisionParameters, this);
                                _fieldGlueDivisionParameters = value;
                                _fieldGlueDivisionParameters.SetParent(this, false);
                                _fieldGlueDivisionParameters.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                this.GetChannel().SetGlueDivisionParameters(this.OID, this.ParentId, this.ServerObjectId, null);
                                RollbackManager.Set(
                                    _fieldGlueDivisionParameters, PropertyId.ProcessingFeederDivision_GlueDivisionParameters, this);
                                _fieldGlueDivisionParameters = null;
                            }

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                    }
                    catch (Exception exp)
                    {
                        Logger.DoLog("ProcessingFeederDivision:GlueDivision GlueDivisionParameters: Got exception!", Logger.LogLevel.Error, exp);
                        throw;
                    }
                }

                ts.Commit();
            }
        }
    }

    /// <summary>
    /// Not cached: every read asks the service for the parent and then resolves the result to a
    /// proxy through ObjectInstanceHelper.
    /// </summary>
    [Model(false)]
    public ProcessingFeeder ParentProcessingFeeder
    {
        get
        {
            ProcessingFeeder returnValue = null;

            Contracts.Data.Business.Objects.ProcessingFeeder data = null;
            for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
            {
                try
                {
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                    }
                    else
                    {
                        data = this.GetChannel().GetParentProcessingFeederNi(this.OID, this.ParentId, this.ServerObjectId);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
                }
                catch (Exception exp)
                {
                    Logger.DoLog(this.GetType().Name + "(): Got exception!", Logger.LogLevel.Error, exp);
                    throw;
                }
            }

            // data stays null when the service returns null, and also when the loop ends without a
            // successful call and without an exception; the getter then returns null.
            if (data != null)
            {
                // Unlike the child lookups in LoadData, this lookup passes no association id and
                // passes true as the last argument.
                returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ProcessingFeeder, ProcessingFeeder>(this.SessionInstance, data, this, true);
            }

            return returnValue;
        }
    }

    #endregion

    /// <summary>
    /// Called when association has updated.
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision.OnUpdatedAssociation()");
        }

        // Reports the association change to the service with the same retry loop as the setters,
        // but without a transaction scope. This class assigns _aid only in the constructors that
        // take an association id.
        for (var attempts = 0; attempts < this.SessionInstance.MaxNumberOfRetryAttempts; attempts++)
        {
            try
            {
                if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                {
                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref attempts);
                }
                else
                {
                    // The first argument is this object's OID, together with the association
                    // id that was kept from construction.
                    this.GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid);

                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                ReliableChannelHelper.HandleCommunicationError(ref attempts, ex, this.SessionInstance);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ProcessingFeederDivision.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }
    }

    #region Internal methods

    /// <summary>
    ///   Miscellaneous code to create a channel to the Services
    /// </summary>
    private Contracts.Service.Business.Objects.IProcessingFeederDivision GetChannel()
    {
        // A channel is requested from SessionManager on every call, keyed by the contract name and
        // this object's session, so each proxy talks to the service of its own session.
        return SessionManager.GetChannel<Contracts.Service.Business.Objects.IProcessingFeederDivision>("IProcessingFeederDivision", this.SessionInstance);
    }

    /// <summary>
    /// IProxy.GetProxy implementation
    /// </summary>
    /// <returns> The proxy object.</returns>
    object IProxy.GetProxy()
    {
        // Exposes the same channel that the proxy uses for its own calls.
        return this.GetChannel();
    }

    /// <summary>
    /// Internal ProcessCreateNotification.
    /// PropertyStereoType is Composite.
    /// </summary>
    /// <param name="notificationCreate">
    /// The notification create.
    /// </param>
    internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
    {
        // Only the two aggregate associations are handled here; notifications for any other
        // association id go to the custom hook.
        switch ((AssociationId)notificationCreate.AID_Int)
        {
            case AssociationId.ProcessingFeederDivision_m_spDipFluxDivisionParameters:
                // A child is created only when none exists yet or the existing one has OID 0; a
                // notification for a known child with a nonzero OID leaves that child in place.
                if (_fieldDipFluxDivisionParameters == null || _fieldDipFluxDivisionParameters.OID == 0)
                {
                    _fieldDipFluxDivisionParameters = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<DipFluxDivision>(this.SessionInstance, notificationCreate, this);
                }

                break;

            case AssociationId.ProcessingFeederDivision_m_spGlueDivisionParameters:
                if (_fieldGlueDivisionParameters == null || _fieldGlueDivisionParameters.OID == 0)
                {
                    _fieldGlueDivisionParameters = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<GlueDivision>(this.SessionInstance, notificationCreate, this);
                }

                break;

            default:
                this.OnCustomProcessCreateNotification(notificationCreate);
                break;
        }
    } // End of ProcessCreateNotification

    /// <summary>
    ///   Deletes the subobject.
    ///   PropertyStereoType is Composite.
    /// </summary>
    /// <param name="nDeleteSubObjectOid">The n delete sub object oid.</param>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
        // The deleted OID is compared with the DipFlux child first and then with the glue child;
        // the first match is cleared and true is returned, so at most one child is removed per
        // call.
        if (_fieldDipFluxDivisionParameters != null)
        {
            if (_fieldDipFluxDivisionParameters.OID == nDeleteSubObjectOid)
            {
                // When a named server parent exists, it also drops the child; the local field is
                // cleared in either case.
                if (this.ServerParentNamed != null)
                {
                    this.ServerParentNamed.RemoveSubObject(_fieldDipFluxDivisionParameters);
                }

                _fieldDipFluxDivisionParameters = null;
                return true;
            }
        }

        if (_fieldGlueDivisionParameters != null)
        {
            if (_fieldGlueDivisionParameters.OID == nDeleteSubObjectOid)
            {
                if (this.ServerParentNamed != null)
                {
                    this.ServerParentNamed.RemoveSubObject(_fieldGlueDivisionParameters);
                }

                _fieldGlueDivisionParameters = null;
                return true;
            }
        }

        // When neither child matches, the custom hook decides, and its result is returned
        // unchanged.
        return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    } // End of ProcessDeleteSubObjectNotification

    /// <summary>
    /// Internal ProcessUpdateNotification.
    /// PropertyStereoType is Composite.
    /// </summary>
    /// <param name="notificationUpdate">
    /// The notification Update.
    /// </param>
    internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
    {
        // Packets are applied in order, and each packet carries its own version, which is passed
        // to SetVersionAndUpdate together with the new value.
        foreach (var packet in notificationUpdate.Packets)
        {
            var nversion = packet.Version;
            switch ((PropertyId)packet.PropertyId_Int)
            {
                case PropertyId.ProcessingFeederDivision_Fixed:
                    // NewValue is unboxed to bool, so a packet with any other payload, null
                    // included, throws and stops the remaining packets from being applied.
                    this.SetVersionAndUpdate(PropertyId.ProcessingFeederDivision_Fixed, nversion, ref _fieldFixed, (bool)packet.NewValue);
                    break;

                case PropertyId.ProcessingFeederDivision_DipFluxDivisionParameters:
                    // A reference cast accepts null, so a packet can clear the child; a payload of
                    // another type throws InvalidCastException.
                    this.SetVersionAndUpdate(
                        PropertyId.ProcessingFeederDivision_DipFluxDivisionParameters,
                        nversion,
                        ref _fieldDipFluxDivisionParameters,
                        (DipFluxDivision)packet.NewValue);
                    break;

                case PropertyId.ProcessingFeederDivision_GlueDivisionParameters:
                    this.SetVersionAndUpdate(
                        PropertyId.ProcessingFeederDivision_GlueDivisionParameters,
                        nversion,
                        ref _fieldGlueDivisionParameters,
                        (GlueDivision)packet.NewValue);
                    break;

                default:
                    // Unknown property ids are passed to the custom hook one packet at a time.
                    this.OnCustomProcessUpdateNotification(packet);
                    break;
            }
        }
    } // End of ProcessUpdateNotification

    /// <summary>
    ///   Searches for an object.
    /// </summary>
    /// <param name="nOid">The id of requested object.</param>
    /// <returns>The requested object or null if not found.</returns>
    public override IObject FindObject(int nOid)
    {
        IObject returnValue = null;

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision[{1}]:FindObject({0})", nOid, this.OID);
        }

        // Thin public wrapper: InternalFindObject does the search, and this method adds logging
        // around it.
        try
        {
            returnValue = this.InternalFindObject(nOid);
        }
        catch (Exception exp)
        {
            Logger.DoLog("ProcessingFeederDivision.FindObject(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
        finally
        {
            // The finally block also runs when the search throws; returnValue is still null then,
            // so the failed search is logged as not found as well.
            if (returnValue != null)
            {
                Logger.DoLog("ProcessingFeederDivision[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.OID);
            }
            else
            {
                Logger.DoLog("ProcessingFeederDivision[{1}].FindObject({0}) did not find Object", nOid, this.OID);
            }
        }

        return returnValue;
    } // End of FindObject

    /// <summary>
    ///   Searches for an object deep, which also covers Named Properties.
    /// </summary>
    /// <param name="nOid">The id of requested object.</param>
    /// <returns>The requested object or null if not found.</returns>
    public override IObject FindObjectDeep(int nOid)
    {
        IObject returnValue = null;

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision[{1}]:FindObjectDeep({0})", nOid, this.OID);
        }

        try
        {
            // Same wrapper pattern as FindObject, delegating to InternalFindObjectDeep.
            returnValue = this.InternalFindObjectDeep(nOid);
        }
        catch (Exception exp)
        {
            Logger.DoLog("ProcessingFeederDivision.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
        finally
        {
            if (returnValue != null)
            {
                Logger.DoLog("ProcessingFeederDivision[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.OID);
            }
            else
            {
                Logger.DoLog("ProcessingFeederDivision[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
            }
        }

        return returnValue;
    } // End of FindObjectDeep

    /// <summary>
    ///   Gets all child server objects. Server objects are those with resource status true.
    /// </summary>
    /// <param name="bOnlyIncludeLoaded">Only include the objects that have a value.</param>
    /// <param name="nHierarchyLevel">Hierarchy level</param>
    /// <param name="dictServerObjects">
    ///   Dictionary of server objects,the int
    ///   parameter denotes its hierarchy level.
    /// </param>
    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
    {
        // Null is rejected before logging, so the finally block below, which reads
        // dictServerObjects.Count, never sees null.
        if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
        }

        try
        {
            this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        catch (Exception exp)
        {
            Logger.DoLog("ProcessingFeederDivision.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
        finally
        {
            // The count logged here is the size of the whole dictionary, including any entries the
            // caller added before this call.
            Logger.DoLog("ProcessingFeederDivision[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
        }
    } // End of GetChildServerObjects

    /// <summary>
    ///   Gets all child sub objects.
    /// </summary>
    /// <param name="childObjects">The list of child objects.</param>
    public override void GetChildSubObjects(List<IObject> childObjects)
    {
        // Null is rejected up front because the internal walk adds to the list without checking
        // it.
        if (childObjects == null) throw new ArgumentNullException("childObjects");

        try
        {
            this.InternalGetChildSubObjects(childObjects);
        }
        catch (Exception exp)
        {
            Logger.DoLog(this.GetType().Name + ".GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
    }

    /// <summary>
    ///   Searches for a server object in the hierarchy.
    /// </summary>
    /// <param name="nServerObjectId">The id of requested server object.</param>
    /// <returns>The requested server object or null if not found.</returns>
    public override IObject FindServerObject(int nServerObjectId)
    {
        IObject returnValue = null;

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
        }

        try
        {
            // Delegates to InternalFindServerObject, which never matches this object itself.
            returnValue = this.InternalFindServerObject(nServerObjectId);
        }
        catch (Exception exp)
        {
            Logger.DoLog("ProcessingFeederDivision.FindServerObject(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
        finally
        {
            if (returnValue != null)
            {
                Logger.DoLog("ProcessingFeederDivision[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, this.OID);
            }
            else
            {
                Logger.DoLog("ProcessingFeederDivision[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
            }
        }

        return returnValue;
    } // End of FindServerObject

    /// <summary>
    ///   Determines weather an object is in hierarchy.
    /// </summary>
    /// <param name="nOid">The id of object to check for.</param>
    public override bool IsReferencedInHierarchy(int nOid)
    {
        bool returnValue = false;

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting ProcessingFeederDivision[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
        }

        try
        {
            returnValue = this.InternalIsReferencedInHierarchy(nOid);
        }
        catch (Exception exp)
        {
            Logger.DoLog("ProcessingFeederDivision.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
        finally
        {
            // Logs the returned value, which is still false when the search threw.
            Logger.DoLog("ProcessingFeederDivision[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, this.OID);
        }

        return returnValue;
    } // End of IsReferencedInHierarchy

    /// <summary>
    ///   <see cref="IUndo.Undo(UndoOperation)"/>
    /// </summary>
    /// <param name="operation">The operation.</param>
    void IUndo.Undo(UndoOperation operation)
    {
        // Only the first property of the operation is used; its id selects which field is swapped.
        var undoProperty = operation[0];

        var eId = undoProperty.Id;
        var value = undoProperty.Value;

        switch (eId)
        {
            case PropertyId.ProcessingFeederDivision_Fixed: // [bool]
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + eId + "] Value ] [" + _fieldFixed + "] Orig Value = [" + value + "].", new object[] { "Undo" });

                // The values are swapped: after the current value is restored from the operation,
                // the previous current value is written back into value.
                var objTmpFixed = _fieldFixed;
                _fieldFixed = (bool)value;
                value = objTmpFixed;
                break;

            // Undo for a child reference: a current child that differs from the stored one is
            // detached, the stored child is put back and reattached to this object, and the
            // displaced child is written into the operation. For example, undoing a change from
            // child A to child B detaches B, restores A and leaves B in the operation.
            case PropertyId.ProcessingFeederDivision_DipFluxDivisionParameters: // [Proxy.DipFluxDivision]
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + eId + "] Value ] [" + _fieldDipFluxDivisionParameters + "] Orig Value = [" + value + "].", new object[] { "Undo" });


                // Remove this on cancel
                if (_fieldDipFluxDivisionParameters != null && _fieldDipFluxDivisionParameters != (DipFluxDivision)value)
                {
                    _fieldDipFluxDivisionParameters.RemoveFromSubObjectCacheAndSetParentNull();
                }

                var objTmpDipFluxDivisionParameters = _fieldDipFluxDivisionParameters;
                _fieldDipFluxDivisionParameters = (DipFluxDivision)value;
                if (_fieldDipFluxDivisionParameters != null)
                {
                    // Add this on cancel
                    _fieldDipFluxDivisionParameters.SetParent(this, false);
                    _fieldDipFluxDivisionParameters.AddToServerObjectSubObjectCache(this);
                }

                value = objTmpDipFluxDivisionParameters;
                break;
            // The glue child follows the same detach, restore, reattach and swap steps as the
            // DipFlux child.
            case PropertyId.ProcessingFeederDivision_GlueDivisionParameters: // [Proxy.GlueDivision]
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + eId + "] Value ] [" + _fieldGlueDivisionParameters + "] Orig Value = [" + value + "].", new object[] { "Undo" });


                // Remove this on cancel
                if (_fieldGlueDivisionParameters != null && _fieldGlueDivisionParameters != (GlueDivision)value)
                {
                    _fieldGlueDivisionParameters.RemoveFromSubObjectCacheAndSetParentNull();
                }

                var objTmpGlueDivisionParameters = _fieldGlueDivisionParameters;
                _fieldGlueDivisionParameters = (GlueDivision)value;
                if (_fieldGlueDivisionParameters != null)
                {
                    // Add this on cancel
                    _fieldGlueDivisionParameters.SetParent(this, false);
                    _fieldGlueDivisionParameters.AddToServerObjectSubObjectCache(this);
                }

                value = objTmpGlueDivisionParameters;
                break;

            default:
                // Properties not handled here are swapped by the custom hook, which returns the
                // value to store back into the operation.
                value = this.OnCustomUndo(eId, value);
                break;
        }
        // Writing the displaced value back makes the operation reversible: applying it a second
        // time restores the value that was current before the first call.
        undoProperty.Value = value;
    }

    /// <summary>
    /// Depth-first search by OID: this object, then the DipFlux child's subtree, then the glue
    /// child's subtree, then the custom hook. The first hit wins, so if both subtrees hold the same
    /// OID, the DipFlux side is returned.
    /// </summary>
    public override IObject InternalFindObject(int nOid)
    {
        try
        {
            // Find in child properties marked with <Aggregate>
            if (this.OID == nOid)
            {
                return this;
            }

            IObject returnValue = null;

            if (_fieldDipFluxDivisionParameters != null)
            {
                returnValue = _fieldDipFluxDivisionParameters.InternalFindObject(nOid);
                if (returnValue != null)
                {
                    return returnValue;
                }

                // The child's own OID is tested only if its subtree search returned null.
                if (_fieldDipFluxDivisionParameters.OID == nOid)
                {
                    return _fieldDipFluxDivisionParameters;
                }
            }

            if (_fieldGlueDivisionParameters != null)
            {
                returnValue = _fieldGlueDivisionParameters.InternalFindObject(nOid);
                if (returnValue != null)
                {
                    return returnValue;
                }

                if (_fieldGlueDivisionParameters.OID == nOid)
                {
                    return _fieldGlueDivisionParameters;
                }
            }


            returnValue = this.OnInternalFindObject(nOid);
            return returnValue;
        }
        catch (Exception exp)
        {
            Logger.DoLog(this.GetType().Name + ".InternalFindObject(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
    } // End of InternalFindObject

    /// <summary>
    /// Same order as InternalFindObject, but each child is searched with its deep variant and the
    /// fallback is the deep hook.
    /// </summary>
    public override IObject InternalFindObjectDeep(int nOid)
    {
        try
        {
            IObject returnValue = null;

            // Find in self
            if (this.OID == nOid)
            {
                return this;
            }

            // Find in child properties marked with <Aggregate>
            if (_fieldDipFluxDivisionParameters != null)
            {
                returnValue = _fieldDipFluxDivisionParameters.InternalFindObjectDeep(nOid);
                if (returnValue != null)
                {
                    return returnValue;
                }

                if (_fieldDipFluxDivisionParameters.OID == nOid)
                {
                    return _fieldDipFluxDivisionParameters;
                }
            }

            if (_fieldGlueDivisionParameters != null)
            {
                returnValue = _fieldGlueDivisionParameters.InternalFindObjectDeep(nOid);
                if (returnValue != null)
                {
                    return returnValue;
                }

                if (_fieldGlueDivisionParameters.OID == nOid)
                {
                    return _fieldGlueDivisionParameters;
                }
            }


            returnValue = this.OnInternalFindObjectDeep(nOid);
            return returnValue;
        }
        catch (Exception exp)
        {
            Logger.DoLog(this.GetType().Name + ".InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
    } // End of InternalFindObjectDeep

    /// <summary>
    /// Unlike the other searches, this one never tests this object: a server object id is looked
    /// for only inside the two children and then in the custom hook.
    /// </summary>
    public override IObject InternalFindServerObject(int nServerObjectId)
    {
        try
        {
            // Find in child properties marked with <Aggregate>
            IObject returnValue = null;

            if (_fieldDipFluxDivisionParameters != null)
            {
                returnValue = _fieldDipFluxDivisionParameters.InternalFindServerObject(nServerObjectId);
                if (returnValue != null)
                {
                    return returnValue;
                }
            }

            if (_fieldGlueDivisionParameters != null)
            {
                returnValue = _fieldGlueDivisionParameters.InternalFindServerObject(nServerObjectId);
                if (returnValue != null)
                {
                    return returnValue;
                }
            }


            returnValue = this.OnInternalFindServerObject(nServerObjectId);
            return returnValue;
        }
        catch (Exception exp)
        {
            Logger.DoLog(this.GetType().Name + ".InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
    } // End of InternalFindServerObject

    /// <summary>
    /// Collects server objects below this one, skipping children that are resource objects. The
    /// level is raised by one before descending, and because it is passed by value, the caller's
    /// level is unchanged. For example, a call with level 2 passes 3 to both children and to the
    /// hook.
    /// </summary>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
    {
        try
        {
            nHierarchyLevel++;

            // Check <ChildModelProperties>
            if (
                _fieldDipFluxDivisionParameters != null
                && !_fieldDipFluxDivisionParameters.IsResourceObject 
            )
            {
                _fieldDipFluxDivisionParameters.InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            if (
                _fieldGlueDivisionParameters != null
                && !_fieldGlueDivisionParameters.IsResourceObject 
            )
            {
                _fieldGlueDivisionParameters.InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }

            this.OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        catch (Exception exp)
        {
            Logger.DoLog(this.GetType().Name + ".InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
    } // End of InternalGetChildServerObjects

    /// <summary>
    /// Adds this object first, then the subtrees of children that are neither resource nor named
    /// objects, then whatever the hook adds, so the list ends up in pre-order.
    /// </summary>
    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
        try
        {
            childObjects.Add(this);

            // Check <ChildModelProperties>               
            if (
                _fieldDipFluxDivisionParameters != null
                && !_fieldDipFluxDivisionParameters.IsResourceObject
                && !_fieldDipFluxDivisionParameters.IsNamedObject
            )
            {
                _fieldDipFluxDivisionParameters.InternalGetChildSubObjects(childObjects);
            }
            if (
                _fieldGlueDivisionParameters != null
                && !_fieldGlueDivisionParameters.IsResourceObject
                && !_fieldGlueDivisionParameters.IsNamedObject
            )
            {
                _fieldGlueDivisionParameters.InternalGetChildSubObjects(childObjects);
            }

            this.OnInternalGetChildSubObjects(childObjects);
        }
        catch (Exception exp)
        {
            Logger.DoLog(this.GetType().Name + ".InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
    } // End of InternalGetChildSubObjects

    /// <summary>
    /// True when nOid is this object, lies anywhere in a child's subtree or is one of the children;
    /// otherwise the custom hook decides. The DipFlux side is checked first, but the result does
    /// not depend on that order.
    /// </summary>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
        try
        {
            if (this.OID == nOid)
            {
                return true;
            }

            // Search child properties marked with <Aggregate>
            if (_fieldDipFluxDivisionParameters != null)
            {
                if (_fieldDipFluxDivisionParameters.InternalIsReferencedInHierarchy(nOid))
                {
                    return true;
                }

                if (_fieldDipFluxDivisionParameters.OID == nOid)
                {
                    return true;
                }
            }
            if (_fieldGlueDivisionParameters != null)
            {
                if (_fieldGlueDivisionParameters.InternalIsReferencedInHierarchy(nOid))
                {
                    return true;
                }

                if (_fieldGlueDivisionParameters.OID == nOid)
                {
                    return true;
                }
            }


            return this.OnInternalIsReferencedInHierarchy(nOid);
        }
        catch (Exception exp)
        {
            Logger.DoLog(this.GetType().Name + ".InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exp);
            throw;
        }
    } // End of InternalIsReferencedInHierarchy

    #endregion
}
