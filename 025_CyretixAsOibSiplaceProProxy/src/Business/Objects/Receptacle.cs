/*
 * Mirrors one receptacle object held by a remote service: the proxy keeps local copies of its
 * zero-point offsets, sizes and color, and forwards every create, read, write and reload through a
 * typed channel obtained from the session. Each remote call runs inside the same retry loop. When
 * the session thinks the service is down, that loop first asks for a liveness check; otherwise it
 * calls the channel and marks the service alive. Writes run inside a session transaction scope.
 * The offset and color setters record the old value with the rollback manager, and IUndo.Undo
 * later swaps it back. Server notifications update the same cached fields, and the hierarchy
 * lookups test this object's own id before handing the search to base-class hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Imports

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Threading;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

     #endregion

    
    /// <summary>
    /// Serializable, so a session can be written out and read back; after deserialization,
    /// OnDeserialization re-binds the instance to the session being restored. IUndo lets a
    /// rolled-back transaction restore the cached offsets and color, and IProxy gives callers the
    /// raw service channel behind this object.
    /// </summary>
    [Serializable]
    public sealed class Receptacle : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo

    {
        //-----------------------------------------------------------------------------
        // fields
        //-----------------------------------------------------------------------------

        private double _fieldOffsetZeroPointX = 0;
        /// <summary>
        /// Together with the X field above, these offset fields are the local cache that the
        /// OffsetZeroPoint getters return without a server call. They change only through LoadData,
        /// the offset setters, the rule check run by SetOffsetZeroPoint, update notifications and
        /// Undo.
        /// </summary>
        private double _fieldOffsetZeroPointY = 0;
        private double _fieldOffsetZeroPointZ = 0;
        /// <summary>
        /// The size fields are filled only by LoadData, and the Size getters return them only for
        /// resource objects. Other objects read sizes from the server on every access, and the Size
        /// setters, SetSize and the notification switch never write these fields.
        /// </summary>
        private double _fieldSizeX = 0;
        private double _fieldSizeY = 0;
        private double _fieldSizeZ = 0;
        /// <summary>
        /// Cached like the offsets; it holds the default Color value, which is Color.Empty, until
        /// LoadData or a notification copies a server value into it.
        /// </summary>
        private System.Drawing.Color _fieldColor;



        /// <summary>
        /// Creates a new server-side receptacle seeded with whichever arguments are non-null. It
        /// relies on SessionInstance as prepared by the parameterless base constructor, which is
        /// why the attribute steers callers to the overload that takes a session.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Receptacle(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Receptacle(double? dOffsetZeroPointX, double? dOffsetZeroPointY, double? dOffsetZeroPointZ, double? dSizeX, double? dSizeY, double? dSizeZ, System.Drawing.Color? objColor)
        {

            // Guarded so the message is formatted only when debug logging is switched on.
            if (Logger.IsDebugEnabled)  { Logger.DoLog("Starting {0}", "Receptacle(dOffsetZeroPointX,dOffsetZeroPointY,dOffsetZeroPointZ,dSizeX,dSizeY,dSizeZ,objColor)"); }

		    // The scope groups the create call into one session transaction and is committed after
		    // the retry loop; an exception escaping the loop skips Commit before the scope is
		    // disposed.
		    using (TransactionScope ts = new TransactionScope(SessionInstance))

		    {
                // The loop has no increment: the attempt counter moves only through the ref
                // argument passed to ForceCheckAlive and HandleCommunicationError, and a
                // successful create leaves through break. When the counter reaches
                // MaxNumberOfRetryAttempts without success, the loop ends and Commit below still
                // runs.
                for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
			        try
			        {
		                // When the session believes the service is down and is not initializing,
		                // this pass only triggers a liveness check and does not call the channel.
		                // During initialization the create goes ahead even when IsServiceAlive is
		                // false.
		                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					    {
						    // The helper receives the counter by ref, so any attempts it uses
						    // count against the same limit as failed calls.
						    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					    }
					    else
					    {
						      // A fresh data contract object carries the seed values. A null
						      // argument leaves that member as the contract's constructor set it;
						      // for example, dSizeX 5.0 with dSizeZ null sends SizeX 5.0 and an
						      // untouched SizeZ.
						      Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle();

                              if (dOffsetZeroPointX != null)
                                  data.OffsetZeroPointX = (double) dOffsetZeroPointX;

                              if (dOffsetZeroPointY != null)
                                  data.OffsetZeroPointY = (double) dOffsetZeroPointY;

                              if (dOffsetZeroPointZ != null)
                                  data.OffsetZeroPointZ = (double) dOffsetZeroPointZ;

                              if (dSizeX != null)
                                  data.SizeX = (double) dSizeX;

                              if (dSizeY != null)
                                  data.SizeY = (double) dSizeY;

                              if (dSizeZ != null)
                                  data.SizeZ = (double) dSizeZ;

                              if (objColor != null)
                                  data.Color = (System.Drawing.Color) objColor;

                              
						      // The server creates the object from the seed and returns its full
						      // state. LoadData copies that state into the cached fields, sets the
						      // OID and registers the proxy in the session's object cache.
						      LoadData(GetChannel().CreateWithInitialData(data));

						      // A successful round trip marks the service alive, so the next call
						      // from any proxy on this session skips the liveness check.
						      SessionInstance.IsServiceAlive = true;

						    // Leaving with break rather than return lets Commit run after the
						    // loop.
						    break;
					    }
			        }
			        catch (System.ServiceModel.CommunicationException e)
			        {
				        // Communication failures are handed to the helper with the counter and the
				        // loop tries again; this catch must stay ahead of the general Exception
				        // catch, or these errors would be logged and rethrown instead of retried.
				        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			        }
			        catch (System.Net.Sockets.SocketException e)
			        {
				        // Socket errors take the same retry path as communication errors.
				        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			        }
			        catch (Exception e)
			        {
                        Logger.DoLog("Receptacle(double? dOffsetZeroPointX,double? dOffsetZeroPointY,double? dOffsetZeroPointZ,double? dSizeX,double? dSizeY,double? dSizeZ,System.Drawing.Color? objColor): Got exception!", Logger.LogLevel.Error, e);

				        // Any other exception is logged and rethrown at once, with no retry; it
				        // leaves the using block without Commit.
				        throw;
			        }
                }

                // Reached both after a successful create and when the attempts ran out; in the
                // latter case LoadData never ran, so the proxy has no OID from the server.
                ts.Commit();
		    }
        }


        /// <summary>
        /// Follows the same seeded-create flow as the obsolete overload, but the given session is
        /// handed to the base constructor, so every SessionInstance use below refers to it.
        /// </summary>
        public Receptacle(double? dOffsetZeroPointX, double? dOffsetZeroPointY, double? dOffsetZeroPointZ, double? dSizeX, double? dSizeY, double? dSizeZ, System.Drawing.Color? objColor, Session session)
                : base(session)
        {
            
            if (Logger.IsDebugEnabled)  { Logger.DoLog("Starting {0}", "Receptacle(dOffsetZeroPointX,dOffsetZeroPointY,dOffsetZeroPointZ,dSizeX,dSizeY,dSizeZ,objColor)"); }

    		// As in the other seeded constructor, the create call and its commit share one session
    		// transaction.
    		using (TransactionScope ts = new TransactionScope(SessionInstance))

    		{
                // The counter is advanced only by the helper calls through ref; success leaves via
                // break.
                for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
    			    try
    			    {
    		            // Same liveness rule as elsewhere: the channel is skipped only when the
    		            // service is marked down and the session is not initializing.
    		            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
    					{
    						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
    					}
    					else
    					{
    						  // Members whose argument is null keep the contract's own defaults,
    						  // so callers can seed any subset of the seven values.
    						  Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle();

                              if (dOffsetZeroPointX != null)
                                  data.OffsetZeroPointX = (double) dOffsetZeroPointX;

                              if (dOffsetZeroPointY != null)
                                  data.OffsetZeroPointY = (double) dOffsetZeroPointY;

                              if (dOffsetZeroPointZ != null)
                                  data.OffsetZeroPointZ = (double) dOffsetZeroPointZ;

                              if (dSizeX != null)
                                  data.SizeX = (double) dSizeX;

                              if (dSizeY != null)
                                  data.SizeY = (double) dSizeY;

                              if (dSizeZ != null)
                                  data.SizeZ = (double) dSizeZ;

                              // The color is nullable here only so that null can mean keeping the
                              // contract's default color; a non-null value is unwrapped and sent.
                              if (objColor != null)
                                  data.Color = (System.Drawing.Color) objColor;

                              
    						  // The server's returned state, not the seed, is what ends up in the
    						  // cached fields, so any adjustments the server made are reflected
    						  // locally.
    						  LoadData(GetChannel().CreateWithInitialData(data));

    						  SessionInstance.IsServiceAlive = true;

    						break;
    					}
    			    }
    			    catch (System.ServiceModel.CommunicationException e)
    			    {
    				    // Retried like the other constructors; the helper decides through the
    				    // counter whether another attempt follows.
    				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
    			    }
    			    catch (System.Net.Sockets.SocketException e)
    			    {
    				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
    			    }
    			    catch (Exception e)
    			    {
                        // The logged signature includes the session parameter, which tells the two
                        // seeded constructors apart in the log.
                        Logger.DoLog("Receptacle(double? dOffsetZeroPointX,double? dOffsetZeroPointY,double? dOffsetZeroPointZ,double? dSizeX,double? dSizeY,double? dSizeZ,System.Drawing.Color? objColor, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);

    				    throw;
    			    }
                }

                // Commit runs whether the create succeeded or the attempts ran out without an
                // exception.
                ts.Commit();
    		}
        }

        
        //-----------------------------------------------------------------------------
        // Methods
        //-----------------------------------------------------------------------------


        private void OnSetOffsetZeroPointBusinessRuleCheck(double dX, double dY, double dZ)
        {
            // Called only from SetOffsetZeroPoint after its server call and commit. It overwrites
            // the cached offsets directly instead of going through the property setters, so no
            // extra server call or per-property rollback entry is made.
            _fieldOffsetZeroPointX = dX;
            _fieldOffsetZeroPointY = dY;
            _fieldOffsetZeroPointZ = dZ;


            // Instead of recording old values with RollbackManager, this hands the whole object to
            // the session's RequiresReloadOnRollback, so a rollback of a combined offset change is
            // handled per object rather than per property.
            SessionInstance.RequiresReloadOnRollback(this);
        }

        

        /// <summary>
        /// SetSize calls this after its server call. The body is empty, so SetSize leaves every
        /// cached field unchanged.
        /// </summary>
        private void OnSetSizeBusinessRuleCheck(double dX, double dY, double dZ)
        {
          //Does not apply 
        }

        
        /// <summary>
        /// Runs after the serializer has rebuilt the object graph. The session comes from
        /// Session.InitializingSessionForDeserialization, so that property must be set before
        /// deserializing, and _session is null-checked because it may still be missing.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Needed to Reestablish the link to the session

            SetSessionInstance(Session.InitializingSessionForDeserialization);
            
            // do a few things for serialization/deserialization, 
            // otherwise the object cache of the session will miss some static-non-server objects
            if(_session != null && this.IsResourceObject)
            {
                // Deserialization runs no constructor and no LoadData, which is where the
                // static-cache registration normally happens. Without this step, a restored
                // resource object would be missing from the session's object cache under its OID.
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            // Parent links are restored last, after the session is attached and the cache entry
            // exists.
            SetParentsAfterDeserialization();

        }

        //-----------------------------------------------------------------------------
        // Constructors
        //-----------------------------------------------------------------------------
        /// <summary>
        /// <para>
        /// Constructor (parameterless): Creates a new <c>Receptacle</c> object in the server and returns a proxy object for it.  
        /// It is recommended that you make use of the Session object while using the .NET Proxy API. <see cref ="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session"/> 
        /// </para>
        /// </summary>      

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Receptacle(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Receptacle()
        {
            // Creates an empty receptacle on the server with no seed values and loads the returned
            // state. Unlike the seeded constructors, no transaction scope is opened, and success
            // leaves the constructor with return.
            if (Logger.IsDebugEnabled)  { Logger.DoLog("Starting {0}", "Receptacle()"); }


		    for(int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;) 
		    {
			    try
			    {
							
		            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					}
					else
					{
                        // Create takes no arguments, so all values come back as the server's
                        // defaults and are cached by LoadData.
                        LoadData(GetChannel().Create());
			            SessionInstance.IsServiceAlive = true;

					    // If the attempts run out instead, the constructor still finishes
					    // normally, but LoadData has not run.
					    return;
				    }
			    }
			    catch (System.ServiceModel.CommunicationException e)
			    {
				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			    }
			    catch (System.Net.Sockets.SocketException e)
			    {
				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			    }
			    catch (Exception e)
			    {
                    Logger.DoLog("Receptacle(): Got exception!", Logger.LogLevel.Error, e);

				    throw;
			    }
		    }
        }

        /// <summary>
        /// Session-bound counterpart of the parameterless constructor; it follows the same retry
        /// path, only on the given session.
        /// </summary>
        public Receptacle(Session session)
            : base(session)
        {
            // The debug text names the parameterless form, so log lines from both no-seed
            // constructors look alike.
            if (Logger.IsDebugEnabled)  { Logger.DoLog("Starting {0}", "Receptacle()"); }


		    for(int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;) 
		    {
			    try
			    {
							
		            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					}
					else
					{
                        // The create runs on the given session's channel, since GetChannel
                        // resolves the channel through SessionInstance.
                        LoadData(GetChannel().Create());
			            SessionInstance.IsServiceAlive = true;

					    return;
				    }
			    }
			    catch (System.ServiceModel.CommunicationException e)
			    {
				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			    }
			    catch (System.Net.Sockets.SocketException e)
			    {
				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			    }
			    catch (Exception e)
			    {
                    // Non-communication failures are logged under the session-overload name and
                    // rethrown, aborting construction.
                    Logger.DoLog("Receptacle(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);

				    throw;
			    }
		    }
        }

        /// <summary>
        /// Wraps data the server has already supplied for a child of parent, so no server call is
        /// made. The parent is set with true here, while the other internal constructors pass
        /// false.
        /// </summary>
        internal Receptacle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle data, IObject parent, Session session )
        : base(session)
        {
            // The parent is set before LoadData, so base-class code that runs during the load can
            // already see it.
            SetParent(parent,true);
            LoadData(data);
    
            // Added to the parent's sub-object cache after LoadData, so the OID has been set by
            // then.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same wrapping as the constructor above, but it also keeps the association id, which
        /// OnUpdatedAssociation later sends to the server as an int.
        /// </summary>
        internal Receptacle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle data, IObject parent, AssociationId aid, Session session )
        : base(session)
        {
            SetParent(parent,false);
            LoadData(data);
            // The association id is stored after LoadData, so the load cannot overwrite it.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification. The object type is fixed before the
        /// embedded update is applied, and nothing is fetched from the server.
        /// </summary>
        internal Receptacle(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
        : base(session, notificationCreate)
        {
            SetParent(parent,false);
            
            UpdateObjectType(ObjectType.Receptacle);
            
            // Load Initial Values
            
            if (notificationCreate.NotificationUpdate!= null)
            {
                // An embedded update, when present, fills the cached offsets and color packet by
                // packet. Without one, the fields keep their zero and Color.Empty defaults.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            
            // Marked loaded even though only notification values were applied; for a resource
            // object this makes later LoadData calls return early.
            IsLoaded  = true; // well, we dont need any additional loading...

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an association placeholder: only the parent, type and association id are set,
        /// the cached fields keep their defaults, and the object is marked loaded.
        /// </summary>
        internal Receptacle(IObject parent, AssociationId aid, Session session)
        : base(session)
        {
            SetParent(parent,false);
            UpdateObjectType(ObjectType.Receptacle);
            // Load Initial Values
            _aid = aid;

            IsLoaded  = true; // well, we dont need any additional loading...

            AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Entry point for base-class code holding a generic data object. Anything that is not a
        /// receptacle contract, null included, is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle d = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle;

            if (d != null)
            {
                this.LoadData(d);
            }
        }

        /// <summary>
        /// Copies server state into the proxy while holding LockObject, so two loads of the same
        /// proxy cannot interleave. It hides the base LoadData, which is still called explicitly
        /// below.
        /// </summary>
        internal new void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle data)
        {
            Monitor.Enter(LockObject);
            try
            {
                // A resource object that is already loaded is never overwritten. For example,
                // Reload on such an object fetches data from the server, and it is discarded here.
                if (IsLoaded && IsResourceObject)
                    return;

                // Logged at the default level on every load, not only when debug logging is
                // enabled.
                Logger.DoLog("Loading {0} with OID: {1}", "Receptacle", data.OID);


                // IsLoaded stays false while the fields are half-copied. It turns true only at the
                // end, so an exception in between leaves it false.
                IsLoaded = false;


			    // A negative OID that has an entry in the session's MapOids is replaced in the
			    // data itself before use. For example, -3 mapped to 1201 makes the proxy, its
			    // caches and the base load all use 1201; an unmapped negative OID is kept as it
			    // is.
			    if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                       data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID must be set before the cache calls below, because both of them key on
                // it.
                SetOid(data.OID);


                _fieldOffsetZeroPointX = data.OffsetZeroPointX;
                _fieldOffsetZeroPointY = data.OffsetZeroPointY;
                _fieldOffsetZeroPointZ = data.OffsetZeroPointZ;
                _fieldSizeX = data.SizeX;
                _fieldSizeY = data.SizeY;
                _fieldSizeZ = data.SizeZ;
                _fieldColor = data.Color;
                // Every load adds the proxy to the newly-created non-server cache. Resource
                // objects are also added to the static cache once the base data has been loaded.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base-class fields are loaded after the receptacle fields and before
                // IsResourceObject is tested for the static cache.
                base.LoadData(data); // Load data into BASE...



		        if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }


			    // The object type is stamped on every load, after the base load has run.
			    UpdateObjectType(ObjectType.Receptacle);

                // Hook for extra handling of the same data; it runs while the lock is still held
                // and before IsLoaded turns true.
                OnLoadDataComplete(data);

                 
                
                // Only now may the early-return check at the top skip later loads of a resource
                // object.
                IsLoaded = true;

            }
            finally
            {
                // Released in finally, so an exception during loading cannot leave the lock held.
                Monitor.Exit(LockObject);
            }


        }
        
        /// <summary>
        /// Fetches the current state by OID, parent id and server object id and applies it through
        /// LoadData. No transaction scope is used, since nothing is written to the server.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)  { Logger.DoLog("Starting {0}", "Receptacle.Reload()"); }

		    for(int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;) 
		    {
			    try
			    {
							
		            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					}
					else
					{
                        // All three ids are sent because the channel addresses a non-server object
                        // through its owning server object and parent.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                        LoadData(data);
			            // As in the constructors, a successful reload marks the service alive;
			            // running out of attempts leaves the old cached state in place.
			            SessionInstance.IsServiceAlive = true;

					    return;
				    }
			    }
			    catch (System.ServiceModel.CommunicationException e)
			    {
				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			    }
			    catch (System.Net.Sockets.SocketException e)
			    {
				    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
			    }
			    catch (Exception e)
			    {
                    Logger.DoLog("Receptacle.Reload(): Got exception!", Logger.LogLevel.Error, e);

				    throw;
			    }
		    }
        }

                
        /// <summary>
        /// The range and default are metadata on the property; the setter below passes the value to
        /// the server as given.
        /// </summary>
        [RangeValue(-999.999, 999.999)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).              IBoardside\tIPanel\tIReceptacle\tITrayReserveTypeMax\t 508.0\t 508.0\t 999.999\t                   999.999Min\t-508.0\t-508.0\t-999.999\t                  -999.999Default\t 0.0\t 0.0\t 0.0\t                   0.0Refer to online help for more extensive offset information.")]
        public double OffsetZeroPointX
        {
            // Returns the cached value with no server round trip, whether or not the object is a
            // resource object.
            get
            {
              
                return _fieldOffsetZeroPointX;
            }
            set
            {
                // The equality test skips the server call and the rollback record when the value
                // is unchanged. Because double.Equals treats NaN as equal to NaN, setting NaN
                // twice also returns here.
                if (_fieldOffsetZeroPointX.Equals(value))
                    return;

			    // The write and its rollback record belong to one session transaction, committed
			    // after the loop.
			    using (TransactionScope ts = new TransactionScope(SessionInstance))

			    {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
				        try
				        {
				            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					        {
						         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					        }
					        else
					        {
						        // The server is updated first. Only after it returns is the old
						        // value recorded with RollbackManager and the field changed, so a
						        // failed call leaves both untouched. For example, with a cached
						        // 1.5 and a new value of 2.0, the rollback entry holds 1.5 and the
						        // field becomes 2.0.
						        GetChannel().set_OffsetZeroPointX(OID, ParentId, ServerObjectId, (double) value);
			                    // The value recorded here is the one Undo writes back into
			                    // _fieldOffsetZeroPointX when the transaction is rolled back.
			                    RollbackManager.Set(_fieldOffsetZeroPointX, PropertyId.Receptacle_OffsetZeroPointX, this);
			                    _fieldOffsetZeroPointX = value;
						        SessionInstance.IsServiceAlive = true;
                                    break;
					        }
				        }
				        catch (System.ServiceModel.CommunicationException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (Exception e)
				        {
                            Logger.DoLog("Receptacle:double OffsetZeroPointX: Got exception!", Logger.LogLevel.Error, e);

					        // A non-communication failure is rethrown before the rollback record
					        // is made, so no Undo entry exists for a write that never reached the
					        // server.
					        throw;
				        }
                    }

                    // Commit also runs when the attempts ran out without the server call
                    // succeeding; the field then still holds the old value.
                    ts.Commit();
			    }
            }
        }
                
        [RangeValue(-999.999, 999.999)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).                IBoardside\tIPanel\tIReceptacle\tITrayReserveTypeMax\t480.0\t480.0\t999.999\t                  999.999Min\t-480.0\t-480.0\t-999.999\t                 -999.999Default\t0.0\t0.0\t0.0\t                  0.0Refer to online help for more extensive offset information. Refer to OffsetZeroPointY Property for a code example.")]
        public double OffsetZeroPointY
        {
            get
            {
              
                return _fieldOffsetZeroPointY;
            }
            set
            {
                // Same unchanged-value shortcut as the X setter, with the same NaN behavior.
                if (_fieldOffsetZeroPointY.Equals(value))
                    return;

			    using (TransactionScope ts = new TransactionScope(SessionInstance))

			    {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
				        try
				        {
				            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					        {
						         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					        }
					        else
					        {
						        // Server first, then the rollback record of the old Y value, then
						        // the cache, in the same order as the X setter and for the same
						        // reason.
						        GetChannel().set_OffsetZeroPointY(OID, ParentId, ServerObjectId, (double) value);
			                    RollbackManager.Set(_fieldOffsetZeroPointY, PropertyId.Receptacle_OffsetZeroPointY, this);
			                    _fieldOffsetZeroPointY = value;
						        SessionInstance.IsServiceAlive = true;
                                    break;
					        }
				        }
				        catch (System.ServiceModel.CommunicationException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (Exception e)
				        {
                            Logger.DoLog("Receptacle:double OffsetZeroPointY: Got exception!", Logger.LogLevel.Error, e);

					        throw;
				        }
                    }

                    // Committed even when no attempt reached the server; the cached Y is then
                    // unchanged.
                    ts.Commit();
			    }
            }
        }
                
        [RangeValue(-999.999, 999.999)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation("Offset Z vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only. Refer to online help for more extensive offset information.")]
        public double OffsetZeroPointZ
        {
            get
            {
              
                return _fieldOffsetZeroPointZ;
            }
            set
            {
                // Same unchanged-value shortcut as the X and Y setters.
                if (_fieldOffsetZeroPointZ.Equals(value))
                    return;

			    using (TransactionScope ts = new TransactionScope(SessionInstance))

			    {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
				        try
				        {
				            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					        {
						         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					        }
					        else
					        {
						        GetChannel().set_OffsetZeroPointZ(OID, ParentId, ServerObjectId, (double) value);
			                    // The old Z value is recorded under its own property id, and Undo
			                    // uses that id to restore _fieldOffsetZeroPointZ.
			                    RollbackManager.Set(_fieldOffsetZeroPointZ, PropertyId.Receptacle_OffsetZeroPointZ, this);
			                    _fieldOffsetZeroPointZ = value;
						        SessionInstance.IsServiceAlive = true;
                                    break;
					        }
				        }
				        catch (System.ServiceModel.CommunicationException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (Exception e)
				        {
                            Logger.DoLog("Receptacle:double OffsetZeroPointZ: Got exception!", Logger.LogLevel.Error, e);

					        throw;
				        }
                    }

                    ts.Commit();
			    }
            }
        }
                
        /// <summary>
        /// Unlike the offsets and the color, SizeX is marked Model(false), and its getter goes to
        /// the server for non-resource objects.
        /// </summary>
        [RangeValue(0, 999.999)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(false)]
        [Documentation(@"The overall x dimensions (length) of the clear (e.g., not filled with solder paste) area of the stencil aperture. Default: 0.0")]
        public double SizeX
        {
            get
            {
                // Resource objects answer from the field filled by LoadData; every other object
                // asks the server, so each read costs a round trip.
                if (IsResourceObject)
                    return _fieldSizeX;

                // If all attempts end without a successful call and without a rethrown exception,
                // the getter returns this initial 0.
                double returnVal = 0;
                for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                        }
                        else
                        {
                            // The server value is returned but not stored, so _fieldSizeX keeps
                            // the value from the last LoadData.
                            returnVal = GetChannel().get_SizeX(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Receptacle:double SizeX: Got exception!", Logger.LogLevel.Error, e);

                        throw;
                    }
                }

                return returnVal;
            }
            set
            {
                // There is no equality shortcut and no rollback record: every assignment calls the
                // server, and the cached _fieldSizeX is not updated here.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                            }
                            else
                            {
                                // Only the server receives the value; for a resource object, the
                                // getter keeps returning the loaded field.
                                GetChannel().set_SizeX(OID, ParentId, ServerObjectId, (double) value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("Receptacle:double SizeX: Got exception!", Logger.LogLevel.Error, e);

                            throw;
                        }
                    }

                    // Committed whether or not the server call succeeded within the attempt limit.
                    ts.Commit();
                }
            }
        }
                
        [RangeValue(0, 999.999)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(false)]
        [Documentation(@"The overall y dimension of the clear (e.g., not filled with solder paste) area of the stencil aperture. Default: 0.0")]
        public double SizeY
        {
            get
            {
                // Same split as SizeX: resource objects read the loaded field, and all others read
                // from the server.
                if (IsResourceObject)
                    return _fieldSizeY;

                double returnVal = 0;
                for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                        }
                        else
                        {
                            // Fetched per access and not cached.
                            returnVal = GetChannel().get_SizeY(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Receptacle:double SizeY: Got exception!", Logger.LogLevel.Error, e);

                        throw;
                    }
                }

                return returnVal;
            }
            set
            {
                // Like the SizeX setter, this writes only to the server and records nothing for
                // Undo.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                            }
                            else
                            {
                                GetChannel().set_SizeY(OID, ParentId, ServerObjectId, (double) value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("Receptacle:double SizeY: Got exception!", Logger.LogLevel.Error, e);

                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }
                
        [RangeValue(0, 999.999)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(false)]
        [Documentation(@"Read only. Z dimensions (height) of an object.")]
        public double SizeZ
        {
            get
            {
                // Same split as the other Size getters; the documented read-only status is not
                // reflected in the code, which also provides a setter below.
                if (IsResourceObject)
                    return _fieldSizeZ;

                double returnVal = 0;
                for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                        }
                        else
                        {
                            // Returned straight from the server without updating _fieldSizeZ.
                            returnVal = GetChannel().get_SizeZ(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Receptacle:double SizeZ: Got exception!", Logger.LogLevel.Error, e);

                        throw;
                    }
                }

                return returnVal;
            }
            set
            {
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                            }
                            else
                            {
                                // Sent to the server inside the transaction scope; the cached
                                // field and the rollback manager are not involved.
                                GetChannel().set_SizeZ(OID, ParentId, ServerObjectId, (double) value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("Receptacle:double SizeZ: Got exception!", Logger.LogLevel.Error, e);

                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }
                
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation(@"Changes an object's color in SIPLACE Pro Desk.")]
        [DefaultValue(null)]
        public System.Drawing.Color Color
        {
            get
            {
              
                // Returns the cached color, with no server call.
                return _fieldColor;
            }
            set
            {
                // Color.Equals compares the whole struct, name state included, not just ARGB. A
                // named color and an ARGB color with the same components therefore count as
                // different and are still sent to the server.
                if (_fieldColor.Equals(value))
                    return;

			    using (TransactionScope ts = new TransactionScope(SessionInstance))

			    {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
				        try
				        {
				            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					        {
						         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					        }
					        else
					        {
						        // The color is sent without a cast because the channel takes a
						        // Color. The old color is recorded for Undo only after the server
						        // accepts the new one.
						        GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
			                    RollbackManager.Set(_fieldColor, PropertyId.Receptacle_Color, this);
			                    _fieldColor = value;
						        SessionInstance.IsServiceAlive = true;
                                    break;
					        }
				        }
				        catch (System.ServiceModel.CommunicationException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (Exception e)
				        {
                            Logger.DoLog("Receptacle:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, e);

					        throw;
				        }
                    }

                    // Committed even when the attempts ran out, in which case _fieldColor keeps
                    // its old value.
                    ts.Commit();
			    }
            }
        }
                
        
        
        /// <summary>
        /// Reads all three offsets from the server in one call; the cached offset fields are
        /// neither consulted nor updated.
        /// </summary>
        public void GetOffsetZeroPoint(out double pdX , out double pdY , out double pdZ )
        {


           try {

                double _pdX_=0;
                double _pdY_=0;
                double _pdZ_=0;

                // The out parameters are assigned first so that every path leaving the method has
                // set them. If the attempts run out, the caller receives 0, 0, 0.
                pdX=0;
                pdY=0;
                pdZ=0;
			    // A transaction scope wraps even this read and is committed after the outputs are
			    // copied.
			    using (TransactionScope ts = new TransactionScope(SessionInstance))

			    {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
				        try
				        {
				            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					        {
						         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					        }
					        else
					        {
						        // The channel fills the locals by ref; they are copied to the
						        // outputs after the loop.
						        GetChannel().GetOffsetZeroPoint(OID, ParentId, ServerObjectId, ref _pdX_, ref _pdY_, ref _pdZ_  );
						        SessionInstance.IsServiceAlive = true;
                                    break;
					        }
				        }
				        catch (System.ServiceModel.CommunicationException e)
				        {
					        // Only communication and socket errors are retried here. Any other
					        // exception escapes to the outer catch, which logs it and rethrows.
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
                    }

                    // These copies run once the loop ends, so the outputs hold whatever the last
                    // successful call wrote, or the zero defaults.
                    pdX = (double) _pdX_;
                    pdY = (double) _pdY_;
                    pdZ = (double) _pdZ_;
                    ts.Commit();
			    }
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, e);
			    throw;
            }


        }
        
        /// <summary>
        /// Sends all three offsets in one server call. Once the scope has committed, it updates the
        /// cache through the rule-check method.
        /// </summary>
        public void SetOffsetZeroPoint(double dX , double dY , double dZ )
        {


            try {

                // The arguments are copied to locals that match the channel's parameters; the
                // originals go to the rule check afterwards.
                double _dX_=(double) dX;
                double _dY_=(double) dY;
                double _dZ_=(double) dZ;
                using (TransactionScope ts = new TransactionScope(SessionInstance))

                {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                            }
                            else
                            {
                                // One call carries X, Y and Z, so nothing is recorded per property
                                // with RollbackManager; rollback is arranged by the rule check
                                // instead.
                                GetChannel().SetOffsetZeroPoint(OID, ParentId, ServerObjectId, _dX_, _dY_, _dZ_  );
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                    }

                    ts.Commit();
                }

            // Runs after the scope has been disposed whenever the loop ended without an exception,
            // including when the attempts ran out. For example, SetOffsetZeroPoint(1, 2, 3) leaves
            // the cache at 1, 2, 3 in either case.
            OnSetOffsetZeroPointBusinessRuleCheck( dX, dY, dZ);
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.SetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, e);
			    throw;
            }


        }
        
                                                                                                                    
        /// <summary>
        /// Reads the three sizes from the server in one call, regardless of IsResourceObject, and
        /// leaves the cached size fields untouched.
        /// </summary>
        public void GetSize(out double pdX , out double pdY , out double pdZ )
        {


           try {

                double _pdX_=0;
                double _pdY_=0;
                double _pdZ_=0;

                // Zero defaults are what the caller receives if no attempt reaches the server.
                pdX=0;
                pdY=0;
                pdZ=0;
			    using (TransactionScope ts = new TransactionScope(SessionInstance))

			    {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
				        try
				        {
				            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					        {
						         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
					        }
					        else
					        {
						        // The channel writes into the locals by ref; they are copied to
						        // the outputs once the loop ends.
						        GetChannel().GetSize(OID, ParentId, ServerObjectId, ref _pdX_, ref _pdY_, ref _pdZ_  );
						        SessionInstance.IsServiceAlive = true;
                                    break;
					        }
				        }
				        catch (System.ServiceModel.CommunicationException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
				        catch (System.Net.Sockets.SocketException e)
				        {
					        ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
				        }
                    }

                    // Copied after the loop, inside the scope, before Commit.
                    pdX = (double) _pdX_;
                    pdY = (double) _pdY_;
                    pdZ = (double) _pdZ_;
                    ts.Commit();
			    }
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.GetSize(): Got exception!", Logger.LogLevel.Error, e);
			    throw;
            }


        }
        
        /// <summary>
        /// Sends all three sizes to the server in one call. The rule check that follows is empty,
        /// so the cache keeps its loaded sizes.
        /// </summary>
        public void SetSize(double dX , double dY , double dZ )
        {


            try {

                double _dX_=(double) dX;
                double _dY_=(double) dY;
                double _dZ_=(double) dZ;
                using (TransactionScope ts = new TransactionScope(SessionInstance))

                {
                    for (int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                            }
                            else
                            {
                                // One call for all three sizes; no rollback record is made, unlike
                                // the offset and color setters.
                                GetChannel().SetSize(OID, ParentId, ServerObjectId, _dX_, _dY_, _dZ_  );
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                        }
                    }

                    // Committed whether or not the call got through within the attempt limit.
                    ts.Commit();
                }

            // Called on every run that ends without an exception; with its empty body it has no
            // effect.
            OnSetSizeBusinessRuleCheck( dX, dY, dZ);
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.SetSize(): Got exception!", Logger.LogLevel.Error, e);
			    throw;
            }


        }
        
                                        
        /// <summary>
        /// Base-class callback when the association changes. It reports the current association id
        /// to the server as an int, retrying like the other calls, without a transaction scope.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)  { Logger.DoLog("Starting {0}", "Receptacle.OnUpdatedAssociation()"); }	
            for(int nretryAttempts = 0; nretryAttempts < SessionInstance.MaxNumberOfRetryAttempts;) 
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nretryAttempts);
                            }
                            else
                            {
                                // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                                GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) _aid);
                                // Marks the service alive before returning; if the attempts run
                                // out, the method simply ends.
                                SessionInstance.IsServiceAlive = true;

                                return;
                            }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nretryAttempts, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Receptacle.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);

                    throw;
                }
            }
        }

        /// <summary>
        /// Resolves the typed service channel from the contract name and this proxy's session on
        /// every call; every remote operation in the class goes through it.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IReceptacle GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IReceptacle>("IReceptacle", SessionInstance);
        }

        /// <summary>
        /// Gives code that knows the object only as an IProxy the same channel that the proxy
        /// itself uses.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Create notifications for this object are handled entirely by the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Common Create handling
            OnCustomProcessCreateNotification(notificationCreate);
        }
                
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Deleting a sub-object by OID is left to the custom hook, and its result is passed
            // back unchanged.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, so a later packet for the same property overwrites an
            // earlier one, subject to SetVersionAndUpdate's version handling.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                // Process packets for this Object

               int version   = packet.Version; 
                
                // The packet's integer property id is cast to PropertyId. Ids this switch does not
                // list, the sizes included, go to the custom hook.
                switch ((PropertyId) packet.PropertyId_Int)
                {
                    case PropertyId.Receptacle_OffsetZeroPointX:

						// The offsets go through SetVersionAndUpdate with the packet version,
						// which updates the field by ref. NewValue is unboxed as double, so a
						// packet holding any other boxed type throws InvalidCastException.
						this.SetVersionAndUpdate(PropertyId.Receptacle_OffsetZeroPointX, version, ref _fieldOffsetZeroPointX, (double) packet.NewValue);
						break;
                    case PropertyId.Receptacle_OffsetZeroPointY:

						this.SetVersionAndUpdate(PropertyId.Receptacle_OffsetZeroPointY, version, ref _fieldOffsetZeroPointY, (double) packet.NewValue);
						break;
                    case PropertyId.Receptacle_OffsetZeroPointZ:

						this.SetVersionAndUpdate(PropertyId.Receptacle_OffsetZeroPointZ, version, ref _fieldOffsetZeroPointZ, (double) packet.NewValue);
						break;
                    case PropertyId.Receptacle_Color:

                        // The color is taken from ColorValue and assigned directly, with no
                        // version passed and no version check.
                        _fieldColor=packet.ColorValue;
                        break;


                    default:

                        // Unlisted properties are not an error; the hook decides what to do with
                        // them.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Public wrapper that logs and delegates to InternalFindObject. The finally block always
        /// logs the outcome; when an exception is rethrown, returnVal is still null, so "did not
        /// find" is logged as well.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
           IObject returnVal = null;
           
		if (Logger.IsDebugEnabled) 
		    { 
		        Logger.DoLog("Starting {0}[{1}]:FindObject({2})", "Receptacle", OID, nOid); 
		    }
           try {
              returnVal = InternalFindObject(nOid);  
           }
           catch (Exception e) {
                Logger.DoLog("Receptacle.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
           }
           finally {
              if( returnVal != null)
              {
                  Logger.DoLog("{2}[{3}].FindObject({0}) found object type: {1}", nOid, returnVal.GetType().Name, "Receptacle", OID);
              }
              else
              {
                  Logger.DoLog("{1}[{2}].FindObject({0}) did not find Object", nOid,"Receptacle", OID);
              }
           }

           return returnVal ;
        }
        
        /// <summary>
        /// Same wrapper shape as FindObject, delegating to InternalFindObjectDeep, with the same
        /// logging in finally.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
           IObject returnVal = null;
           
		if (Logger.IsDebugEnabled) 
		    { 
		        Logger.DoLog("Starting {0}[{1}]:FindObjectDeep({2})", "Receptacle", OID, nOid); 
		    }
           try {
              returnVal = InternalFindObjectDeep(nOid);  
           }
           catch (Exception e) {
                Logger.DoLog("Receptacle.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
           }
           finally {
              if( returnVal != null)
              {
                  Logger.DoLog("{2}[{3}].FindObjectDeep({0}) found object type: {1}", nOid, returnVal.GetType().Name, "Receptacle", OID);
              }
              else
              {
                  Logger.DoLog("{1}[{2}].FindObjectDeep({0}) did not find Object", nOid,"Receptacle", OID);
              }
           }

           return returnVal ;
        }
        
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects )
        {
           // The null dictionary is rejected before any logging, because the finally block below
           // reads its Count.
           if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
           
		if (Logger.IsDebugEnabled) 
		    { 
		        Logger.DoLog("Starting {0}[{1}]:GetChildServerObjects({2},{3})", "Receptacle", OID, bOnlyIncludeLoaded, nHierarchyLevel); 
		    }
           try {
              InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );  
           }
           catch (Exception e) {
                Logger.DoLog("Receptacle.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
           }
           finally {
              // The count includes any entries the caller had already put in the dictionary, not
              // only those added by this call.
              Logger.DoLog("{2}[{3}]:GetChildServerObjects({0},{1}) returning {4} objects.", bOnlyIncludeLoaded, nHierarchyLevel,"Receptacle", OID, dictServerObjects.Count);
           }

        }
        
        /// <summary>
        /// Rejects a null list, then fills it through InternalGetChildSubObjects, with this object
        /// first.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
           if (childObjects == null) throw new ArgumentNullException("childObjects");
           
           try {
              InternalGetChildSubObjects(childObjects );  
           }
           catch (Exception e) {
                Logger.DoLog("Receptacle.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
           }
        }
        
        /// <summary>
        /// Unlike FindObject, the internal search here never compares this object's own id, so only
        /// the hook can return a result.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
           IObject returnVal = null;
           
		if (Logger.IsDebugEnabled) 
		    { 
		        Logger.DoLog("Starting {0}[{1}]:FindServerObject({2})", "Receptacle", OID, nServerObjectId); 
		    }
           try {
              returnVal = InternalFindServerObject(nServerObjectId);  
           }
           catch (Exception e) {
                Logger.DoLog("Receptacle.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
           }
           finally {
              if( returnVal != null)
              {
                  Logger.DoLog("{2}[{3}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnVal.GetType().Name, "Receptacle", OID);
              }
              else
              {
                  Logger.DoLog("{1}[{2}].FindServerObject({0}) did not find Object", nServerObjectId,"Receptacle", OID);
              }
           }

           return returnVal ;
        }
        
        /// <summary>
        /// Logs the result in finally every time; if an exception is rethrown, the logged value is
        /// the initial false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
           bool returnVal=false;
           
		if (Logger.IsDebugEnabled) 
		    { 
		        Logger.DoLog("Starting {0}[{1}]:IsReferencedInHierarchy({2})", "Receptacle", OID, nOid); 
		    }
           try {
              returnVal = InternalIsReferencedInHierarchy(nOid);  
           }
           catch (Exception e) {
                Logger.DoLog("Receptacle.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
           }
           finally {
               Logger.DoLog("{2}[{3}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnVal, "Receptacle", OID);
           }

           return returnVal ;
        }



       //-----------------------------------------------------------------------------
        // Dynamic Rollback
        //-----------------------------------------------------------------------------
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is handled. After the swap below,
            // undoProperty holds the value that was current before Undo. For example, field 2.0
            // with stored 1.5 becomes field 1.5 with stored 2.0, so applying the operation again
            // restores 2.0.
            UndoProperty undoProperty = operation[0];

            PropertyId propertyId = undoProperty.Id;
            object value = undoProperty.Value;

            switch (propertyId)
            {
                case PropertyId.Receptacle_OffsetZeroPointX:
                    // Logs both the value being replaced and the value being restored, under the
                    // "Undo" category.
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + value + "].", "Undo");
                    var tempOffsetZeroPointX = _fieldOffsetZeroPointX;
                    // The stored value is unboxed as double; an entry of any other type throws
                    // InvalidCastException before the field changes.
                    _fieldOffsetZeroPointX = (double) value;
                    value = tempOffsetZeroPointX;
                    break;
                case PropertyId.Receptacle_OffsetZeroPointY:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + value + "].", "Undo");
                    var tempOffsetZeroPointY = _fieldOffsetZeroPointY;
                    _fieldOffsetZeroPointY = (double) value;
                    value = tempOffsetZeroPointY;
                    break;
                case PropertyId.Receptacle_OffsetZeroPointZ:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZeroPointZ + "] Orig Value = [" + value + "].", "Undo");
                    var tempOffsetZeroPointZ = _fieldOffsetZeroPointZ;
                    _fieldOffsetZeroPointZ = (double) value;
                    value = tempOffsetZeroPointZ;
                    break;
                case PropertyId.Receptacle_Color:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
                    var tempColor = _fieldColor;
                    // Same swap for the color; the stored value must be a boxed Color.
                    _fieldColor = (System.Drawing.Color) value;
                    value = tempColor;
                    break;

                default:
                    // Properties not cached here, such as the sizes, are passed to the custom
                    // hook, whose return value becomes the stored value.
                    value = OnCustomUndo(propertyId, value);
                    break;
            }
            // The swapped value is written back into the operation, so undo and redo alternate on
            // the same record.
            undoProperty.Value = value;
        }

       //-----------------------------------------------------------------------------
       // Hierarchy Methods
       //-----------------------------------------------------------------------------
        
        public override IObject InternalFindObject(int nOid)
        {
            try 
            {
                // A match on this object's OID returns at once; otherwise the hook searches
                // further and may return null.
                if (OID== nOid)  { return this;}
                IObject returnVal = null;
                
                
                returnVal = OnInternalFindObject(nOid);
                
                return returnVal ;
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
       
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try 
            {
                IObject returnVal = null;
                // Same self-check as InternalFindObject, then the deep hook takes over the search.
                if (OID == nOid)  { return this;}
                
                
                returnVal = OnInternalFindObjectDeep(nOid);
                
                return returnVal ;
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
       
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try 
            {
                IObject returnVal = null;
                
                
                // No self-check is made here, so the result depends entirely on the hook.
                returnVal = OnInternalFindServerObject(nServerObjectId);
                
                return returnVal ;
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
       
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects )
        {
            try 
            {
                // The level is raised by one before the hook, so children are reported one level
                // deeper: called with 2, the hook receives 3. The caller's own variable is
                // unchanged, because the int is passed by value.
                nHierarchyLevel ++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
       
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try 
            {
                // This object is added before its children, so the list comes out in parent-first
                // order; a null list throws here and is logged by the catch.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects );
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
       
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try 
            {
                // A match on this object's own OID counts as referenced; otherwise the hook
                // decides.
                if (OID== nOid)  { return true;}
                
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("Receptacle.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

    }
}
