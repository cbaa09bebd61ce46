namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;

    using System.ComponentModel;
    using System.Windows;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

    using global::System.Runtime.Serialization;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
    
            /// <summary>
            /// LeadRectangle class
            /// Lead contrast definition.
            /// </summary>
            [Serializable]
            public sealed class LeadRectangle: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
            {
                #region declarations

                /// <summary>
                /// Local cache of the server values. These initializers match the DefaultValue
                /// attributes on the matching properties and are only seen until LoadData or an
                /// update notification overwrites them.
                /// </summary>
                private bool _fieldFeatureIsBright = true;     //default value 
                private double _fieldSizeX = 2;     //default value 
                private double _fieldSizeY = 0.15;     //default value 
                private double _fieldSizeTolX = 0.2;     //default value 
                private double _fieldSizeTolY = 0.05;     //default value 
                /// <summary>
                /// No initializer, so this holds default(Color), the empty color, until data is
                /// loaded; the DefaultValue(null) attribute on Color is metadata only and does not
                /// set it.
                /// </summary>
                private System.Drawing.Color _fieldColor ;
                #endregion

        #region constructors

    #region public ctors

                /// <summary>
                /// Creates the object on the service from the arguments that have values. Unlike
                /// the overload that takes a session, it passes no session to the base constructor,
                /// so SessionInstance comes from whatever the base's parameterless construction
                /// sets up.
                /// </summary>
                [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadRectangle(ProxyArch.Session session) if you are connecting to more than one adapter.")]            public LeadRectangle(System.Nullable<bool>  bFeatureIsBright, System.Nullable<double>  dSizeX, System.Nullable<double>  dSizeY, System.Nullable<double>  dSizeTolX, System.Nullable<double>  dSizeTolY, System.Nullable<System.Drawing.Color>  objColor)
            {
                if (Logger.IsDebugEnabled)
                {
                   Logger.DoLog("Starting LeadRectangle(bFeatureIsBright,dSizeX,dSizeY,dSizeTolX,dSizeTolY,objColor)");
                }

                // Commit is reached whenever the loop ends, whether by the break after a
                // successful call or by the counter reaching MaxNumberOfRetryAttempts; when an
                // exception escapes the loop, the using block disposes the scope without Commit.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // The loop header never increments i. The counter changes only through the ref
                    // arguments passed to ReliableChannelHelper, and a successful call leaves the
                    // loop through the break.
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // While the session marks the service as down and is not initializing,
                            // the liveness check runs instead of the call, and continue starts the
                            // attempt over. During initialization the call is tried even when
                            // IsServiceAlive is false.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                 continue;
                            }
                            
                            // A new data contract. Each nullable argument that has a value is
                            // copied into it; a null argument leaves the contract's own value for
                            // that field, so passing all nulls sends a contract with its defaults
                            // untouched.
                            var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle();

               if (bFeatureIsBright.HasValue)
               { 
                  data.FeatureIsBright = bFeatureIsBright.Value;
               }
               if (dSizeX.HasValue)
               { 
                  data.SizeX = dSizeX.Value;
               }
               if (dSizeY.HasValue)
               { 
                  data.SizeY = dSizeY.Value;
               }
               if (dSizeTolX.HasValue)
               { 
                  data.SizeTolX = dSizeTolX.Value;
               }
               if (dSizeTolY.HasValue)
               { 
                  data.SizeTolY = dSizeTolY.Value;
               }
               if (objColor.HasValue)
               { 
                  // Color is a struct wrapped in Nullable here, so only an explicit color
                  // overrides the contract's value; null and Color.Empty are different inputs.
                  data.Color = objColor.Value;
               }
                            // The service answers with its own view of the new object, which
                            // LoadData copies into the fields along with the OID. The cached
                            // values therefore reflect what the service returned, not only the
                            // arguments.
                            LoadData(GetChannel().CreateWithInitialData(     
                               data));
                            
                            // A successful round trip marks the service alive again, so later
                            // calls in this session skip the liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                             // Communication and socket failures are passed to the helper together
                             // with the counter by ref. The loop then repeats unless that counter
                             // has reached MaxNumberOfRetryAttempts.
                             ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                             ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged and rethrown unchanged, which also
                            // leaves the transaction scope without Commit.
                            Logger.DoLog("LeadRectangle(bool? bFeatureIsBright,double? dSizeX,double? dSizeY,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor): Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }

                                            transactionScope.Commit();
                }
            }

            /// <summary>
            /// Same create-with-initial-data flow as the obsolete overload, except that the given
            /// session is handed to the base constructor before any service call is made.
            /// </summary>
            public LeadRectangle(System.Nullable<bool>  bFeatureIsBright, System.Nullable<double>  dSizeX, System.Nullable<double>  dSizeY, System.Nullable<double>  dSizeTolX, System.Nullable<double>  dSizeTolY, System.Nullable<System.Drawing.Color>  objColor, ProxyArch.Session session) :base(session)
            {
                if (Logger.IsDebugEnabled)
                {
                   Logger.DoLog("Starting LeadRectangle(bFeatureIsBright,dSizeX,dSizeY,dSizeTolX,dSizeTolY,objColor)");
                }

                // Same transaction and retry pattern as the session-less overload, now running
                // against the session passed in.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                 continue;
                            }
                            
                            // Null arguments are skipped in the same way, leaving those fields at
                            // the contract's own values.
                            var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle();

               if (bFeatureIsBright.HasValue)
               { 
                  data.FeatureIsBright = bFeatureIsBright.Value;
               }
               if (dSizeX.HasValue)
               { 
                  data.SizeX = dSizeX.Value;
               }
               if (dSizeY.HasValue)
               { 
                  data.SizeY = dSizeY.Value;
               }
               if (dSizeTolX.HasValue)
               { 
                  data.SizeTolX = dSizeTolX.Value;
               }
               if (dSizeTolY.HasValue)
               { 
                  data.SizeTolY = dSizeTolY.Value;
               }
               if (objColor.HasValue)
               { 
                  data.Color = objColor.Value;
               }
                            // The returned contract, not the arguments, determines the final field
                            // values and the OID.
                            LoadData(GetChannel().CreateWithInitialData(     
                               data));
                            
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                             ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                             ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // The log text names the session parameter, which lets log readers
                            // tell the two data constructors apart.
                            Logger.DoLog("LeadRectangle(bool? bFeatureIsBright,double? dSizeX,double? dSizeY,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }

                                            transactionScope.Commit();
                }
            }

            #region deserialization

            /// <summary>
            /// Runs after the formatter has rebuilt the object graph. It binds the object to the
            /// session used for deserialization, registers resource objects as static entries in
            /// that session's cache, and then restores parent links.
            /// </summary>
            void IDeserializationCallback.OnDeserialization(object sender)            {
                this.SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);

                // The cache step is skipped when _session is null; parent links are restored
                // either way.
                if (this._session != null)
                {
                    if (this.IsResourceObject)
                    {
                        this._session.ObjectCache.AddStaticNonServer(this.OID, this);
                    }
                }

                this.SetParentsAfterDeserialization();
            }

            #endregion /* deserialization */

           /// <summary>
           /// Creates an empty object on the service with Create() and loads the returned data.
           /// Unlike the data constructors, this one has no TransactionScope around the call.
           /// </summary>
           [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadRectangle(ProxyArch.Session session) if you are connecting to more than one adapter.")]        public LeadRectangle()
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting LeadRectangle()");
                }

                
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                             continue;
                        }
                        
                        // Create() takes no arguments, so every field value, including the OID,
                        // comes from the service's answer.
                        LoadData(GetChannel().Create());
                        
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                         ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                         ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("LeadRectangle(): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }


            }


            /// <summary>
            /// Session-aware form of the empty constructor: the base gets the session first, then
            /// the same create-and-load retry loop runs.
            /// </summary>
            public LeadRectangle(ProxyArch.Session session) : base(session)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting LeadRectangle()");
                }

                
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                             continue;
                        }
                        
                        LoadData(GetChannel().Create());
                        
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                         ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                         ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Log text differs from the obsolete overload, so a failure can be traced
                        // to the constructor that was used.
                        Logger.DoLog("LeadRectangle(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }


            }

    #endregion

    #region internal ctors

            #region deserialization

            /// <summary>
            /// Constructs a <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadRectangle"/> instance that associates 
            /// the passed parent object with the newly created object,
            /// and initializes the object with the given data.
            /// </summary>
            /// <param name="data">An instance of <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle"/>
            /// containing the initialization data.</param>
            /// <param name="parent">Parent object in the object hierarchy.</param>
            /// <param name="session">The session to create this object in.</param>
            internal LeadRectangle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle data, IObject parent, ProxyArch.Session session) : base(session)
            {
                // The parent is set before LoadData, and the cache registration runs last, after
                // LoadData has assigned the OID. The second SetParent argument is true here but
                // false in the overload that takes an association id.
                SetParent(parent, true);
                this.LoadData(data);
                AddToServerObjectSubObjectCache(parent);
            }

            /// <summary>
            /// Constructs a <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadRectangle"/> instance that associates 
            /// the passed parent object with the newly created object,
            /// and initializes the object with the given data.
            /// </summary>
            /// <param name="data">An instance of <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle"/>
            /// containing the initialization data.</param>
            /// <param name="parent">Parent object in the object hierarchy.</param>
            /// <param name="aid">Association between the parent and the created object.</param>
            /// <param name="session">The session to create this object in.</param>
            internal LeadRectangle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle data, IObject parent, AssociationId aid, ProxyArch.Session session) : base(session)
            {
                // Same sequence as the overload above, but SetParent gets false and the
                // association id is stored after the data load.
                SetParent(parent, false);
                this.LoadData(data);
                // This stored id is the value that OnUpdatedAssociation sends to the service as an
                // integer.
                _aid = aid;
                AddToServerObjectSubObjectCache(parent);
            }

            #endregion /* deserialization */
            /// <summary>
            /// Constructs a <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadRectangle"/> instance that associates 
            /// the passed parent object with the newly created object.
            /// </summary>
            /// <param name="parent">Parent object in the object hierarchy.</param>
            /// <param name="notificationCreate">Data received with the create notification.</param>
            /// <param name="session">The session to create this object in.</param>
            internal LeadRectangle(IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Session session) : base(session, notificationCreate)
            {
                // Built from a create notification with no service call. The base receives the
                // notification, the object type is fixed, any bundled update packets are applied,
                // and then the object is marked loaded.
                SetParent(parent, false);
                this.UpdateObjectType(ObjectType.LeadRectangle);

                // A create notification may carry no update; the fields then keep their
                // initializer values.
                if (notificationCreate.NotificationUpdate != null)
                {
                    this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
                }

                // IsLoaded is set before the cache registration, so the object is already marked
                // loaded when it becomes reachable through the parent's cache.
                this.IsLoaded = true;
                AddToServerObjectSubObjectCache(parent);
            }

            /// <summary>
            /// Constructs a <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadRectangle"/> instance that associates 
            /// the passed parent object with the newly created object.
            /// </summary>
            /// <param name="parent">Parent object in the object hierarchy.</param>
            /// <param name="aid">Association between the parent and this object.</param>
            /// <param name="session">The session to create this object in.</param>
            internal LeadRectangle(IObject parent, AssociationId aid, ProxyArch.Session session) : base(session)
            {
                // Placeholder built from field initializers only; nothing is fetched. IsLoaded is
                // still set to true, so for a resource object a later LoadData returns early.
                SetParent(parent, false);
                this.UpdateObjectType(ObjectType.LeadRectangle);
                _aid = aid;
                this.IsLoaded = true;
                AddToServerObjectSubObjectCache(parent);
            }

    #endregion
        #endregion  // Constructors

                #region Data Load Methods

        /// <summary>
        /// Loads the data from a data contract. This only 
        /// loads the data from all base classes to contain class.
        /// </summary>
        /// <param name="data">The data contract used to load the object data.</param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Receives a base-typed contract. The as cast makes a contract of another type fall
            // through silently instead of throwing.
            var temp = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle;

            if (temp != null)
            {
                this.LoadData(temp);
            }
        }

        /// <summary>
        /// Loads the data from a data contract. It will clear the current data
        /// and load the properties from the given data contract.
        /// </summary>
        /// <param name="data">The data contract used to load the object data.</param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle data)
        {
            // The lock serializes loads on one instance. IsLoaded stays false from here until the
            // last step, so an exception partway through leaves the object marked unloaded.
            lock (this.LockObject)
            {
                //
                // Do Nothing is the object is being loaded again and we are in a resource object.
                //
                if (this.IsLoaded && this.IsResourceObject) return;
    
                Logger.DoLog("Loading LeadRectangle with OID: {0}", data.OID);
                this.IsLoaded = false;
                
                //
                // Re-map the Oid of the object if it is an instance of a temp oid that we created.
                //
                if (data.OID < 0)
                {
                    // Example: with MapOids holding -3 → 1200, a contract carrying -3 is rewritten
                    // to 1200 before SetOid, and the caller's contract object is changed as well.
                    // An unmapped negative OID is kept as is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
    
                //
                // Initialize the oid, and add it to the cache.
                //
                this.SetOid(data.OID);

                // Values are copied straight into the fields, bypassing the setters, so loading
                // makes no service call and adds no rollback entry.
                _fieldFeatureIsBright = data.FeatureIsBright;
        
                _fieldSizeX = data.SizeX;
        
                _fieldSizeY = data.SizeY;
        
                _fieldSizeTolX = data.SizeTolX;
        
                _fieldSizeTolY = data.SizeTolY;
        
                _fieldColor = data.Color;
        
                // Registered in the newly-created cache before base.LoadData runs; resource
                // objects are then also added to the static cache.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
                
                //
                // Load the data from all base classes into this class's properties.
                //
                base.LoadData(data);
                
                if (this.IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }
    
                //
                // Update the model's object type for this object.
                //
                this.UpdateObjectType(ObjectType.LeadRectangle);
                
                //
                // Raise the load data complete event.
                //
                this.OnLoadDataComplete(data);
                // Set only after OnLoadDataComplete has returned, so handlers of that event still
                // see IsLoaded as false.
                this.IsLoaded = true;
            }
        }

        #endregion // Data Load Methods

        #region method reload

        /// <summary>
        /// Fetches the current state by OID, parent id and server-object id, then reloads it
        /// through LoadData. For a resource object that is already loaded, LoadData returns at
        /// once, so the fetched values are dropped. No TransactionScope is used here.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting LeadRectangle.Reload()");
            }
            
            
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                         continue;
                    }

                                    // ParentId and ServerObjectId travel with each call alongside
                                    // the OID, matching the arguments the property setters send.
                                    var result = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                    
                    // Goes through the same OID remapping and cache registration as a first load.
                    this.LoadData(result);
                    
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ce)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LeadRectangle.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        #endregion

        #region properties

            
    /// <summary>
    /// Getter returns the cached field without a service call; the setter pushes a change to the
    /// service and records it for rollback.
    /// </summary>
    [System.ComponentModel.DefaultValue(true)]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Specifies if lead is brighter than background (contrast)")]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]                [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
            public bool FeatureIsBright
            {
                get
                {
                return this._fieldFeatureIsBright;
                }

                set
                {
                    // Setting the current value returns before anything else happens: no
                    // transaction, no service call and no rollback entry.
                    if (_fieldFeatureIsBright.Equals(value))
                    {
                        return;
                    }
                    
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                 {
                                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                    continue;
                                }
                                
                                // The service is updated first. The rollback record and the field
                                // change follow only when this call returns, so a failed attempt
                                // leaves the cached value unchanged.
                                GetChannel().set_FeatureIsBright(this.OID, this.ParentId, this.ServerObjectId, value);

                                            // The old value is recorded under this PropertyId, the
                                            // same id that IUndo.Undo switches on when it restores
                                            // a value.
                                            this.RollbackManager.Set(this._fieldFeatureIsBright, PropertyId.LeadRectangle_FeatureIsBright, this);
                                            _fieldFeatureIsBright = value;
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            catch (CommunicationException ce)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException se)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("LeadRectangle:bool FeatureIsBright: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }

                                                    // Commit also runs when the retries run out without
                                                    // a successful call; the field then still holds its
                                                    // previous value.
                                                    transactionScope.Commit();
                    }
                }
            }
            
    /// <summary>
    /// The setter does not check the RangeValue(0, 1000) bounds itself; a value such as 1500 is
    /// sent to the service unchanged.
    /// </summary>
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 1000)]  [System.ComponentModel.DefaultValue(2)]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Length of the lead")]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]                [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
            public double SizeX
            {
                get
                {
                return this._fieldSizeX;
                }

                set
                {
                    // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so
                    // repeating either value makes no second service call.
                    if (_fieldSizeX.Equals(value))
                    {
                        return;
                    }
                    
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                 {
                                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                    continue;
                                }
                                
                                // Same call order as FeatureIsBright: service first, then the
                                // rollback record, then the local field.
                                GetChannel().set_SizeX(this.OID, this.ParentId, this.ServerObjectId, value);

                                            this.RollbackManager.Set(this._fieldSizeX, PropertyId.LeadRectangle_SizeX, this);
                                            _fieldSizeX = value;
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            catch (CommunicationException ce)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException se)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("LeadRectangle:double SizeX: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }

                                                    transactionScope.Commit();
                    }
                }
            }
            
    /// <summary>
    /// Same pattern as SizeX: RangeValue(0, 1000) is metadata only, and a changed value goes to the
    /// service before the field is updated.
    /// </summary>
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 1000)]  [System.ComponentModel.DefaultValue(0.15)]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Width of the lead.")]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]                [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
            public double SizeY
            {
                get
                {
                return this._fieldSizeY;
                }

                set
                {
                    if (_fieldSizeY.Equals(value))
                    {
                        return;
                    }
                    
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                 {
                                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                    continue;
                                }
                                
                                // A failure here goes through the retry loop; only a call that
                                // returns updates _fieldSizeY.
                                GetChannel().set_SizeY(this.OID, this.ParentId, this.ServerObjectId, value);

                                            this.RollbackManager.Set(this._fieldSizeY, PropertyId.LeadRectangle_SizeY, this);
                                            _fieldSizeY = value;
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            catch (CommunicationException ce)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException se)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("LeadRectangle:double SizeY: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }

                                                    transactionScope.Commit();
                    }
                }
            }
            
    /// <summary>
    /// Tolerance property, RangeValue(0, 100) as metadata; the setter follows the same
    /// service-then-rollback-then-field order.
    /// </summary>
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]  [System.ComponentModel.DefaultValue(0.2)]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]                [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
            public double SizeTolX
            {
                get
                {
                return this._fieldSizeTolX;
                }

                set
                {
                    if (_fieldSizeTolX.Equals(value))
                    {
                        return;
                    }
                    
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                 {
                                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                    continue;
                                }
                                
                                // On success the old tolerance is recorded under
                                // LeadRectangle_SizeTolX before the field is overwritten.
                                GetChannel().set_SizeTolX(this.OID, this.ParentId, this.ServerObjectId, value);

                                            this.RollbackManager.Set(this._fieldSizeTolX, PropertyId.LeadRectangle_SizeTolX, this);
                                            _fieldSizeTolX = value;
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            catch (CommunicationException ce)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException se)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("LeadRectangle:double SizeTolX: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }

                                                    transactionScope.Commit();
                    }
                }
            }
            
    /// <summary>
    /// Same pattern as SizeTolX; for example 0.05 → 0.08 sends 0.08, records 0.05 for rollback,
    /// then stores 0.08.
    /// </summary>
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 100)]  [System.ComponentModel.DefaultValue(0.05)]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]                [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
            public double SizeTolY
            {
                get
                {
                return this._fieldSizeTolY;
                }

                set
                {
                    if (_fieldSizeTolY.Equals(value))
                    {
                        return;
                    }
                    
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                 {
                                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                    continue;
                                }
                                
                                GetChannel().set_SizeTolY(this.OID, this.ParentId, this.ServerObjectId, value);

                                            this.RollbackManager.Set(this._fieldSizeTolY, PropertyId.LeadRectangle_SizeTolY, this);
                                            _fieldSizeTolY = value;
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            catch (CommunicationException ce)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException se)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("LeadRectangle:double SizeTolY: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }

                                                    transactionScope.Commit();
                    }
                }
            }

    /// <summary>
    /// Color.Equals compares the stored ARGB value and also the named or known-color state, so
    /// setting Color.Red over an equal FromArgb(255, 255, 0, 0) value still makes a service call.
    /// </summary>
    [System.ComponentModel.DefaultValue(null)]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Color of the lead.")]                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]                [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
            public System.Drawing.Color Color
            {
                get
                {
                return this._fieldColor;
                }

                set
                {
                    if (_fieldColor.Equals(value))
                    {
                        return;
                    }
                    
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                 {
                                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                    continue;
                                }
                                
                                // The whole Color struct goes to the service; after success the
                                // previous color is recorded for rollback.
                                GetChannel().set_Color(this.OID, this.ParentId, this.ServerObjectId, value);

                                            this.RollbackManager.Set(this._fieldColor, PropertyId.LeadRectangle_Color, this);
                                            _fieldColor = value;
                                
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            catch (CommunicationException ce)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException se)
                            {
                                 ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("LeadRectangle:System.Drawing.Color Color: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }

                                                    transactionScope.Commit();
                    }
                }
            }
            #endregion // Properties

            #region overrides

        #region OnUpdatedAssociation

        /// <summary>
        /// Called when the address of something is set.
        /// Tell the service the association has changed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
               {
                  Logger.DoLog("Starting LeadRectangle.OnUpdatedAssociation()");
               }
            // Pushes the stored association id using the same retry pattern, but without a
            // TransactionScope or a RollbackManager call.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                                
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                         continue;
                    }
                    
                    // The first argument is OID, as in the property setters;
                    // the association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)(_aid));
                    
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ce)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LeadRectangle.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
        #endregion

        #region GetChannel

        /// <summary>
        /// Fetches the channel from SessionManager on every call, keyed by the interface name and
        /// this session, so each retry attempt asks for a channel again.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILeadRectangle GetChannel()
        {
            return  SessionManager.GetChannel<ILeadRectangle>("ILeadRectangle", SessionInstance);
        }

        #endregion

        #region IProxy

        /// <summary>
        /// Exposes the raw service channel through IProxy; no call is made on it here.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region ProcessCreateNotification

        /// <summary>
        /// This is the method that parses the CreateNotification received from the service.
        /// It raises the necessary event for the Create Notification.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // This class adds nothing of its own; the notification goes straight to the custom
            // hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Raised when the associated parent signals that a subobject has been removed.
        /// </summary>
        /// <param name="nDeleteSubObjectOid"></param>
        /// <returns></returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The hook's return value is passed back unchanged to the caller.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        #endregion

        #region ProcessUpdateNotification

        /// <summary>
        /// This is the method that parses the UpdateNotification received from the service.
        /// It raises the necessary event for the Update Notification.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, so when two packets carry the same property, the later
            // one is applied after the earlier.
            foreach (var packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                // The integer id is cast to PropertyId. Ids that match none of the six cases,
                // including those of other classes, go to OnCustomProcessUpdateNotification.
                switch ((PropertyId) packet.PropertyId_Int)
                {
            
                                        case PropertyId.LeadRectangle_FeatureIsBright: 
                           
                            // SetVersionAndUpdate receives the packet version and the field by
                            // ref. This path makes no service call and no rollback entry, and
                            // NewValue must hold a boxed bool or the cast throws.
                            this.SetVersionAndUpdate(PropertyId.LeadRectangle_FeatureIsBright, version, ref _fieldFeatureIsBright, (System.Boolean)(packet.NewValue)); 
                        break;
                                        case PropertyId.LeadRectangle_SizeX: 
                           
                            // The (System.Double) unboxing needs a boxed double in NewValue; a
                            // boxed int would throw InvalidCastException.
                            this.SetVersionAndUpdate(PropertyId.LeadRectangle_SizeX, version, ref _fieldSizeX, (System.Double)(packet.NewValue)); 
                        break;
                                        case PropertyId.LeadRectangle_SizeY: 
                           
                            this.SetVersionAndUpdate(PropertyId.LeadRectangle_SizeY, version, ref _fieldSizeY, (System.Double)(packet.NewValue)); 
                        break;
                                        case PropertyId.LeadRectangle_SizeTolX: 
                           
                            this.SetVersionAndUpdate(PropertyId.LeadRectangle_SizeTolX, version, ref _fieldSizeTolX, (System.Double)(packet.NewValue)); 
                        break;
                                        case PropertyId.LeadRectangle_SizeTolY: 
                           
                            this.SetVersionAndUpdate(PropertyId.LeadRectangle_SizeTolY, version, ref _fieldSizeTolY, (System.Double)(packet.NewValue)); 
                        break;
                                        case PropertyId.LeadRectangle_Color: 
                           
                            // Color is read from ColorValue rather than NewValue and assigned
                            // directly, without passing the packet version.
                            _fieldColor = packet.ColorValue; 
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #region FindObject
        /// <summary>
        /// Finds the object with the given object id. 
        /// Only looks at the direct children of the object.
        /// </summary>
        /// <param name="nOid">OID of object to search for.</param>
        /// <returns>Null if the object was not found, otherwise returns the object.</returns>
        public override IObject FindObject(int nOid)
        {
            // Logs around InternalFindObject and returns its result; null means the object was not
            // found.
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting LeadRectangle[{1}]:FindObject({0})", nOid, this.OID);
            }

            try
            {
                objFound = this.InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // The finally block also runs when InternalFindObject throws; objFound is then
                // still null, so "did not find" is logged before the exception is rethrown.
                if (objFound != null)
                {
                       Logger.DoLog("LeadRectangle[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, this.OID);
                }
                else
                {
                        Logger.DoLog("LeadRectangle[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }

            return objFound;
        }

        /// <summary>
        /// Finds the object with the given object id. 
        /// Looks at all child and sub-children objects in the tree.
        /// </summary>
        /// <param name="nOid">OID of object to search for.</param>
        /// <returns>Null if the object was not found, otherwise returns the object.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            // Deep variant: same logging shape, delegating to InternalFindObjectDeep.
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting LeadRectangle[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }

            try
            {
                objFound = this.InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // As in FindObject, an exception leads to the not-found log line before the
                // rethrow.
                if (objFound != null)
                {
                       Logger.DoLog("LeadRectangle[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, this.OID);
                }
                else
                {
                        Logger.DoLog("LeadRectangle[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }

            return objFound;
        }
        #endregion

        #region GetChildServerObjects

        /// <summary>
        /// Gets a list of all server object children.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">If this is true, only objects currently in the object cache are returned. Otherwise all possible objects are returned.</param>
        /// <returns>A list of server object children</returns>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before any logging, since the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting LeadRectangle[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }

            try
            {
                // Results go into the caller's dictionary, which maps each server object to a
                // hierarchy level; nothing is returned.
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // Logged in finally, so the count is written even when the call fails, reflecting
                // whatever was added before the exception.
                Logger.DoLog("LeadRectangle[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        #endregion

        #region GetChildSubObjects

        /// <summary>
        /// Gets the list of child sub objects.
        /// </summary>
        /// <returns>The list of child sub objects.</returns>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Null list is rejected up front; the internal method adds to it without checking.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
            try
            {
                this.InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #region FindServerObject

        /// <summary>
        /// Finds the server object in the node hierarchy.
        /// </summary>
        /// <param name="nServerObjectId">Object id of the object to search for.</param>
        /// <returns>The object found in the hierarchy.</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Same logging wrapper, delegating to InternalFindServerObject.
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting LeadRectangle[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }

            try
            {
                objFound = this.InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                       Logger.DoLog("LeadRectangle[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, this.OID);
                }
                else
                {
                        Logger.DoLog("LeadRectangle[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }

            return objFound;
        }
        #endregion

        #region IsReferencedInHierarchy

        /// <summary>
        /// Determines if the object with the given OID is referenced somewhere in the hierarchy.
        /// This includes children that have been created in the local proxy that have not been sent
        /// to the service side.
        /// </summary>
        /// <param name="nOid">Oid to see if it is referenced in the hierarchy.</param>
        /// <returns>True if the object is in the hierarchy, otherwise false.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Defaults to false, so the finally log reports false when the internal check throws.
            bool bResults = false;
            if (Logger.IsDebugEnabled)
            {
               Logger.DoLog("Starting LeadRectangle[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }

            try
            {
                bResults = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                   Logger.DoLog("LeadRectangle[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResults, this.OID);
            }

            return bResults;
        }
        #endregion

        #region IUndo
        /// <summary>
        /// Sets property values from the saved values in the undo operation.
        /// </summary>
        /// <param name="operation">Operation containing the set of operations to undo.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // use the first operation (operation does not need to be a list -- just this value)
            UndoProperty command = operation[0];
            // Swap: the saved value goes into the field and the replaced value is written back
            // into command.Value. Example: SizeX set 2 → 3 records 2; Undo sets the field to 2 and
            // command.Value to 3, so applying the operation again redoes the change.
            PropertyId id = command.Id;
            object value = command.Value;

            switch (id)
            {
            
                                    case PropertyId.LeadRectangle_FeatureIsBright:
                        
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" 
                            + id + "] Value ] [" + this._fieldFeatureIsBright.ToString() + "] Orig Value = [" + value + "].", "Undo");
                        
                        object oldFeatureIsBrightValue = _fieldFeatureIsBright;
                        // Only local fields change; Undo makes no service call. The unboxing
                        // throws InvalidCastException if the stored value is not a bool.
                        _fieldFeatureIsBright = (bool)value;
                        value = oldFeatureIsBrightValue;
                        break;
                                    case PropertyId.LeadRectangle_SizeX:
                        
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" 
                            + id + "] Value ] [" + this._fieldSizeX + "] Orig Value = [" + value + "].", "Undo");
                        
                        object oldSizeXValue = _fieldSizeX;
                        // (double)value needs a boxed double; a boxed int such as 2 would throw.
                        _fieldSizeX = (double)value;
                        value = oldSizeXValue;
                        break;
                                    case PropertyId.LeadRectangle_SizeY:
                        
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" 
                            + id + "] Value ] [" + this._fieldSizeY + "] Orig Value = [" + value + "].", "Undo");
                        
                        object oldSizeYValue = _fieldSizeY;
                        _fieldSizeY = (double)value;
                        value = oldSizeYValue;
                        break;
                                    case PropertyId.LeadRectangle_SizeTolX:
                        
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" 
                            + id + "] Value ] [" + this._fieldSizeTolX + "] Orig Value = [" + value + "].", "Undo");
                        
                        object oldSizeTolXValue = _fieldSizeTolX;
                        _fieldSizeTolX = (double)value;
                        value = oldSizeTolXValue;
                        break;
                                    case PropertyId.LeadRectangle_SizeTolY:
                        
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" 
                            + id + "] Value ] [" + this._fieldSizeTolY + "] Orig Value = [" + value + "].", "Undo");
                        
                        object oldSizeTolYValue = _fieldSizeTolY;
                        _fieldSizeTolY = (double)value;
                        value = oldSizeTolYValue;
                        break;
                                    case PropertyId.LeadRectangle_Color:
                        
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" 
                            + id + "] Value ] [" + this._fieldColor + "] Orig Value = [" + value + "].", "Undo");
                        
                        object oldColorValue = _fieldColor;
                        // The stored value must be a boxed Color; the previous color is boxed into
                        // oldColorValue for the swap.
                        _fieldColor = (System.Drawing.Color)value;
                        value = oldColorValue;
                        break;
                default:
                    // Ids this class does not know go to OnCustomUndo, whose return value is
                    // stored back the same way.
                    value = OnCustomUndo(id, value);
                    break;
            }
            // Writing back into the command is what makes the same operation usable for redo.
            command.Value = value;
        }
        #endregion

        #region internals

        #region InternalFindObject

        /// <summary>
        /// Finds the object with the given object id. 
        /// Only looks at the direct children of the object.
        /// </summary>
        /// <param name="nOid">OID of object to search for.</param>
        /// <returns>Null if the object was not found, otherwise returns the object.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Own OID is matched first, so a search for this object never reaches the child
                // hook.
                if (this.OID == nOid)
                {
                    return (this);
                }

                        IObject objFound = null;
                        objFound = OnInternalFindObject(nOid);

                        return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        #endregion

        #region InternalFindObjectDeep

        /// <summary>
        /// Finds the object with the given object id. 
        /// Looks at all child and sub-children objects in the tree.
        /// </summary>
        /// <param name="nOid">OID of object to search for.</param>
        /// <returns>Null if the object was not found, otherwise returns the object.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objFound = null;
                // Same own-OID check as InternalFindObject, followed by the deep hook for children
                // and their descendants.
                if (this.OID == nOid)
                {
                    return (this);
                }

                        objFound = OnInternalFindObjectDeep(nOid);
                        return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #region InternalFindServerObject

        /// <summary>
        /// Finds the server object in the node hierarchy.
        /// </summary>
        /// <param name="nServerObjectId">Object id of the object to search for.</param>
        /// <returns>The object found in the hierarchy.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            // No own-id check here: this class's server-object id is never compared, and the
            // result comes entirely from the hook.
            try
            {
                        IObject objFound = null;
                        objFound = OnInternalFindServerObject(nServerObjectId);
                        return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #region InternalGetChildServerObjects

        /// <summary>
        /// Gets a list of all server object children.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">If this is true, only objects currently in the object cache are returned. Otherwise all possible objects are returned.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Only the local copy is incremented, so children are recorded one level deeper.
                // Called with 2, the hook receives 3, and the caller's value is unchanged.
                nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #region InternalGetChildSubObjects

        /// <summary>
        /// Internal method to get the sub child objects.
        /// </summary>
        /// <returns>List of sub child objects. Does not include view objects (tracked by server objects).</returns>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the list starts with it and is in
                // parent-first order.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #region InternalIsReferencedInHierarchy

        /// <summary>
        /// Determines if the object with the given OID is referenced somewhere in the hierarchy.
        /// This includes children that have been created in the local proxy that have not been sent
        /// to the service side.
        /// </summary>
        /// <param name="nOid">Oid to see if it is referenced in the hierarchy.</param>
        /// <returns>True if the object is in the hierarchy, otherwise false.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this object's own OID counts as referenced; otherwise the hook
                // decides, including for children not yet sent to the service.
                if (this.OID == nOid)
                {
                    return (true);
                }

                        return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LeadRectangle.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #endregion

        #endregion
    }
    }
