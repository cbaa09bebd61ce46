/*
 * Keeps a client-side copy of a remote barcode object with three string properties (filter, range
 * end, barcode string), and sends every change or query to a service channel obtained through
 * GetChannel. Each remote call runs inside the same retry loop: while the session reports the
 * service down and not initializing, ReliableChannelHelper.ForceCheckAlive is tried; otherwise the
 * call is made, IsServiceAlive is set and the loop exits. Communication and socket errors go to
 * ReliableChannelHelper.HandleCommunicationError, and any other exception is logged and rethrown.
 * Server data comes in through LoadData, which also registers the object in the session's
 * ObjectCache, and later through update notifications. Property setters record the old value with
 * RollbackManager, and IUndo.Undo later swaps it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using DefaultValueAttribute = System.ComponentModel.DefaultValueAttribute;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
		/// <summary>
		/// Barcode class wrapper
		/// </summary>
		[Serializable]
		public sealed class Barcode : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
		{

			#region fields

			/// <summary>
			/// Local copies of the three remote string properties. They are written by LoadData, by
			/// the setters after a successful server call, by ProcessUpdateNotification and by
			/// IUndo.Undo. _fieldBarcodeString starts as null while the other two start as empty
			/// strings, which is what objects built without LoadData keep.
			/// </summary>
			private String _fieldBarcodeString;
			private String _fieldFilter = "";
			private String _fieldBarcodeRangeEnd = "";

			#endregion 

			#region Constructors

			/// <summary>
			/// Create a new object
			/// </summary>
		  	[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Barcode(ProxyArch.Session session) if you are connecting to more than one adapter.")]
			public Barcode(System.String strFilter, System.String strBarcodeRangeEnd, System.String strBarcodeString)
			: base()
			{
			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode(strFilter,strBarcodeRangeEnd,strBarcodeString)");
			    }
				
                // The TransactionScope wraps the whole retry loop. If an exception other than a
                // communication or socket error escapes, the using block disposes the scope
                // without reaching Commit. When the loop ends because count reached the limit,
                // Commit is still called.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    int count = 0;
                    // count is passed by reference to ForceCheckAlive and
                    // HandleCommunicationError, so those helpers decide how far each failed
                    // attempt advances it. The loop stops once count reaches
                    // MaxNumberOfRetryAttempts, or when the first successful call breaks out.
                    while (count < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // When the session has marked the service down and is not in its
                            // initializing phase, this pass only checks liveness and makes no
                            // creation call. The server call waits for a later pass.
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            else
                            {
				// The data contract is rebuilt on each pass. Null arguments are skipped, so the
				// contract keeps its own value for that property instead of receiving null.
				Contracts.Data.Business.Objects.Barcode dataBarcode = new Contracts.Data.Business.Objects.Barcode();
				if(strFilter != null)
				dataBarcode.Filter = strFilter.ToString();
				if(strBarcodeRangeEnd != null)
				dataBarcode.BarcodeRangeEnd = strBarcodeRangeEnd.ToString();
				if(strBarcodeString != null)
				dataBarcode.BarcodeString = strBarcodeString.ToString();          
				
                                // The server creates the object from the initial data and returns
                                // its data contract, which LoadData copies into the fields and
                                // registers in the cache. IsServiceAlive is set only after that
                                // has succeeded.
                                LoadData(GetChannel().CreateWithInitialData(dataBarcode));
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            // A communication or socket failure does not leave the loop.
                            // HandleCommunicationError receives count by reference, and the loop
                            // tries again while count is below MaxNumberOfRetryAttempts.
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception ends construction: it is logged and rethrown,
                            // skipping scope.Commit.
                            Logger.DoLog("Barcode(string strFilter,string strBarcodeRangeEnd,string strBarcodeString): Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
			}
			
			/// <summary>
			/// Create a new object
			/// </summary>
			public Barcode(System.String strFilter, System.String strBarcodeRangeEnd, System.String strBarcodeString, Session session) : base(session)
			{
  			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode(strFilter,strBarcodeRangeEnd,strBarcodeString)");
			    }
							
                // Same sequence as the obsolete constructor, but SessionInstance comes from the
                // session passed to the base class, so creation goes through that session's
                // channel and cache.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    int count = 0;
                    while (count < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            else
                            {
				Contracts.Data.Business.Objects.Barcode dataBarcode = new Contracts.Data.Business.Objects.Barcode();
				if(strFilter != null)
				dataBarcode.Filter = strFilter.ToString();
				if(strBarcodeRangeEnd != null)
				dataBarcode.BarcodeRangeEnd = strBarcodeRangeEnd.ToString();
				if(strBarcodeString != null)
				dataBarcode.BarcodeString = strBarcodeString.ToString();          
				
                                LoadData(GetChannel().CreateWithInitialData(dataBarcode));
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("Barcode(string strFilter,string strBarcodeRangeEnd,string strBarcodeString, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
			}

			/// <summary>
			/// The five private rule-check handlers all ignore their arguments and call
			/// BusinessRuleReload. Each runs only after the matching server call has been
			/// committed.
			/// </summary>
			private void OnSetFilterAtBusinessRuleCheck(int index, string newChar)
			{
					BusinessRuleReload();
			}

			private void OnSetFilterValidAtBusinessRuleCheck(int index)
			{
					BusinessRuleReload();
			}

			private void OnSetFilterInvalidAtBusinessRuleCheck(int index)
			{
					BusinessRuleReload();
			}

			private void OnSetValidNameBusinessRuleCheck(string barcodeString)
			{
					BusinessRuleReload();
			}

			private void OnBusinessRuleCheckSetBarcodeString()
			{
					BusinessRuleReload();
			}

			void IDeserializationCallback.OnDeserialization(Object sender)
			{
                // Deserialization does not run the constructors, so the session must be attached
                // here first. The cache registration below reads _session and OID, and parents are
                // restored last.
                SetSessionInstance(Session.InitializingSessionForDeserialization);
                // Only resource objects go into the static non-server cache, the same condition
                // LoadData uses.
                if (_session != null && IsResourceObject)
                {
                  _session.ObjectCache.AddStaticNonServer(OID, this);
                }

			    SetParentsAfterDeserialization();
			}			


			/// <summary>
			/// Create a new object
			/// </summary>
		  	[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Barcode(ProxyArch.Session session) if you are connecting to more than one adapter.")]
			public Barcode()
			: base()
			{
			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode()");
			    }
				

			
                // Unlike the constructors that take initial values, this one opens no
                // TransactionScope. The server creates a default object through Create, and
                // LoadData fills the fields from what comes back.
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        else
                        {
                            LoadData(GetChannel().Create());
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Barcode(): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
			

			}

			/// <summary>
			/// Create a new object
			/// </summary>
			public Barcode(Session session) : base(session)
			{
   			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode()");
			    }
				


                // Same as the parameterless constructor but bound to the given session's channel
                // and cache.
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        else
                        {
                            LoadData(GetChannel().Create());
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Barcode(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
			}

			/// <summary>
			/// Create a new object
			/// </summary>
			/// <remarks>
			/// Only called internally on the Proxy side
			/// </remarks>
			internal Barcode(Contracts.Data.Business.Objects.Barcode data, IObject parent, Session session) : base(session)
			{
				// SetParent gets true here, while the other three internal constructors pass
				// false. The parent is set before LoadData and the cache registration, so both run
				// with the parent already known.
				SetParent(parent, true);				

				LoadData(data);

				AddToServerObjectSubObjectCache(parent);	
			}

			/// <summary>
			/// Create a new object
			/// </summary>
			/// <remarks>
			/// Only called internally on the Proxy side		
			/// </remarks>
			internal Barcode(Contracts.Data.Business.Objects.Barcode data, IObject parent, AssociationId aid, Session session) : base(session)
			{

				SetParent(parent, false);				

				LoadData(data);
			    // _aid is assigned after LoadData, so it is not yet in place while LoadData and
			    // OnLoadDataComplete run. It is set before the sub-object cache entry is added.
			    _aid = aid;

			    AddToServerObjectSubObjectCache(parent);			    
			}


			/// <summary>
			/// Create a new object
			/// </summary>
			internal Barcode(IObject parentObject, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
							: base( session, notificationCreate )
			{
                // Built from a create notification rather than a data contract. LoadData is not
                // called, so the fields keep their initial values unless the attached update
                // carries them, and IsLoaded is set by hand afterwards.
                SetParent(parentObject, false);
                
                UpdateObjectType(ObjectType.Barcode);

                // A create notification without an update part leaves Filter and BarcodeRangeEnd
                // empty and BarcodeString null.
                if (notificationCreate.NotificationUpdate != null)
				    ProcessUpdateNotification(notificationCreate.NotificationUpdate);
                IsLoaded = true;
				AddToServerObjectSubObjectCache(parentObject);			    
			}

			/// <summary>
			/// Create a new object
			/// </summary>
			internal Barcode(IObject parentObject, AssociationId aid, Session session)
								   : base(session)
			{			  
				// Creates an object from only a parent and an association id: no server call and
				// no data. All three fields stay at their initializers, yet IsLoaded is set to
				// true.
				SetParent(parentObject, false);

                UpdateObjectType(ObjectType.Barcode);
                _aid = aid;
                IsLoaded = true;
			    
				AddToServerObjectSubObjectCache(parentObject);			    
			}

			#endregion Constructors

			#region LoadData

			/// <summary>
			/// Load from data contract
			/// </summary>
			/// <remarks>
			/// Only called internally on the Proxy side
			/// </remarks>
			internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
			{
				// Data of any other contract type makes the as-cast yield null, and the call then
				// does nothing.
				Contracts.Data.Business.Objects.Barcode cd = data as Contracts.Data.Business.Objects.Barcode;

				if (cd != null)
				{
					LoadData(cd);
				}
			}

			/// <summary>
			/// Load from data contract
			/// </summary>
			/// <remarks>
			/// Only called internally on the Proxy side
			/// </remarks>
			internal void LoadData(Contracts.Data.Business.Objects.Barcode data)
			{
				// The lock serialises loads on this object. A resource object that is already
				// loaded returns straight away, so it is filled only once. Later LoadData calls,
				// including the one from Reload, leave its fields unchanged.
				lock(LockObject)
				{
				if((IsLoaded==true)&&(IsResourceObject==true))
				return;
				Logger.DoLog("Loading Barcode with OID: {0}", data.OID);
				// IsLoaded stays false while the load runs, and stays false if any step below
				// throws.
				IsLoaded = false;
          // A negative OID that the session has a mapping for is replaced by the mapped value, and
          // the replacement is also written back into the data contract. For example, data.OID =
          // -5 with MapOids[-5] = 1042 gives the object OID 1042. An unmapped negative OID is kept
          // as it is.
          if (data.OID < 0)
          {
            if (SessionInstance.MapOids.ContainsKey(data.OID))
            {
              data.OID = SessionInstance.MapOids[data.OID];
            }
          }

				// SetOid has to come before the cache calls below, because each cache entry is
				// keyed by OID.
				SetOid(data.OID);
				_fieldFilter = data.Filter;
				_fieldBarcodeRangeEnd = data.BarcodeRangeEnd;
				_fieldBarcodeString = data.BarcodeString;
				// Every loaded object is added as newly created. Resource objects are also added
				// to the static cache, after base.LoadData.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);

				//Add our object to the cache
				if (IsResourceObject == true)
				{
				  SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
  		  // UpdateObjectType and OnLoadDataComplete run after the fields and caches are set, so
  		  // the hook sees fully loaded values. IsLoaded becomes true only at the very end.
  		  UpdateObjectType(ObjectType.Barcode);
				OnLoadDataComplete(data);
				IsLoaded = true;
				}
			}

			/// <summary>
			/// Reload from server
			/// </summary>
			public override void Reload()
			{			   
			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode.Reload()");
			    }		   

                int count = 0;
                // Reload opens no TransactionScope. It fetches current data and hands it to
                // LoadData under the same retry rules as the constructors.
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        else
                        {
                            // OID, ParentId and ServerObjectId together accompany every call on an
                            // existing object in this type.
                            Contracts.Data.Business.Objects.Barcode data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                            LoadData(data);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Barcode.Reload(): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
			}

			#endregion LoadData

			#region Properties


			/// <summary>
			/// Filter
			/// </summary>
			/// <remarks>
			/// Maximum value = 40
			/// </remarks>			
			[RangeValue(40)]
			[DefaultValue("")]
			[Documentation("A filter is a pattern through which data is passed.  Use the Filter property to use portions of existing barcodes.  The filter may only contain any combination of 1' and 0's that is equal to the length of the BarcodeString property.")]
			[Model(true)]
			[PropertyStereoType(PropertyType.Primitive)]
			public System.String Filter
			{
				// RangeValue(40) is only an attribute. This setter makes no local length check on
				// the value.
				set
				{
				  // String.Equals on two strings compares ordinally and treats two nulls as equal.
				  // Assigning the current value therefore makes no server call and records no
				  // rollback entry.
				  if (String.Equals(_fieldFilter, value))
				  {
				    return;
				  }
				  using (var scope = new TransactionScope(SessionInstance))
				  {
						int count = 0;
						while (count < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
						else
						{
									// The server is updated first. Only if that call returns is
									// the old value handed to RollbackManager and the field
									// overwritten, so a failing call leaves the local value
									// untouched. The old value must be captured before the
									// assignment for IUndo.Undo to restore it.
									GetChannel().set_Filter(OID, ParentId, ServerObjectId, value);
									RollbackManager.Set(_fieldFilter, PropertyId.Barcode_Filter, this);
										_fieldFilter = value;
								
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (CommunicationException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
							}
							catch (Exception ex)
							{
								Logger.DoLog("Barcode:string Filter: Got exception!", Logger.LogLevel.Error, ex);
	
								throw;
							}
						}	
					scope.Commit();	  
				  }
				}
				get
				{				   
							return _fieldFilter;
				}
			}


			/// <summary>
			/// BarcodeRangeEnd
			/// </summary>
			/// <remarks>
			/// Maximum value = 40
			/// </remarks>			
			[RangeValue(40)]
			[DefaultValue("")]
			[Documentation("User can assign a barcode range to a Board.  Thus, all individual boards which have a barcode from this range are manufactured according to the specifications for the board to which this range is assigned")]
			[Model(true)]
			[PropertyStereoType(PropertyType.Primitive)]
			public System.String BarcodeRangeEnd
			{
				set
				{
				  if (String.Equals(_fieldBarcodeRangeEnd, value))
				  {
				    return;
				  }
				  using (var scope = new TransactionScope(SessionInstance))
				  {
						int count = 0;
						while (count < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
						else
						{
									// Same order as Filter: server first, then the old value to
									// RollbackManager, then the field, all inside one
									// TransactionScope.
									GetChannel().set_BarcodeRangeEnd(OID, ParentId, ServerObjectId, value);
									RollbackManager.Set(_fieldBarcodeRangeEnd, PropertyId.Barcode_BarcodeRangeEnd, this);
										_fieldBarcodeRangeEnd = value;
								
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (CommunicationException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
							}
							catch (Exception ex)
							{
								Logger.DoLog("Barcode:string BarcodeRangeEnd: Got exception!", Logger.LogLevel.Error, ex);
	
								throw;
							}
						}	
					scope.Commit();	  
				  }
				}
				get
				{				   
							return _fieldBarcodeRangeEnd;
				}
			}


			/// <summary>
			/// BarcodeString
			/// </summary>
			[Model(true)]
			public System.String BarcodeString
			{
				set
				{
				  if (String.Equals(_fieldBarcodeString, value))
				  {
				    return;
				  }
				  using (var scope = new TransactionScope(SessionInstance))
				  {
						int count = 0;
						while (count < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
						else
						{
									// Same order as the other setters, so the rollback entry holds
									// the previous BarcodeString, possibly null on an object that
									// was never loaded.
									GetChannel().set_BarcodeString(OID, ParentId, ServerObjectId, value);
									RollbackManager.Set(_fieldBarcodeString, PropertyId.Barcode_BarcodeString, this);
										_fieldBarcodeString = value;
								
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (CommunicationException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
							}
							catch (Exception ex)
							{
								Logger.DoLog("Barcode:string BarcodeString: Got exception!", Logger.LogLevel.Error, ex);
	
								throw;
							}
						}	
					scope.Commit();	  
					
					// Only this setter triggers BusinessRuleReload, after Commit and still inside
					// the using block; setting Filter or BarcodeRangeEnd does not. An equal value
					// returns early and reloads nothing.
					OnBusinessRuleCheckSetBarcodeString();
				  
				   }
				}
				get
				{				   
							return _fieldBarcodeString;
				}
			}

			#endregion Properties

			#region Methods

			/// <summary>
			/// SetValidName
			/// </summary>
			public void SetValidName(System.String barcodeString)
			{
				// The outer try logs and rethrows any exception. That includes errors other than
				// communication or socket failures thrown inside the retry loop, which the inner
				// catches do not handle.
				try
				{			
					var pbarcodeString = barcodeString;
          using (var scope = new TransactionScope(SessionInstance))
          {
                    int count = 0;
                    while (count < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            else
                            {
                                // Unlike the property setters, no local field is changed and
                                // nothing is recorded with RollbackManager. The method relies on
                                // the BusinessRuleReload call made after the commit.
                                GetChannel().SetValidName(OID, ParentId, ServerObjectId, pbarcodeString);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                    }
          
             scope.Commit();
          }

					// The rule check runs only after Commit, and it is skipped if an exception
					// left the scope.
					OnSetValidNameBusinessRuleCheck(barcodeString);
				  
				
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.SetValidName(): Got exception!", Logger.LogLevel.Error, ex);

					throw;
				}
			}

			/// <summary>
			/// GetIfCharUsed
			/// </summary>
			public void GetIfCharUsed(int index, out System.String pChar)
			{
				try
				{			
					var pindex = index;
					// Both the local and the out parameter start empty because an out parameter
					// must be assigned before the method returns. If the loop ends without a
					// successful call, the caller receives an empty string.
					var ppChar = string.Empty;
					pChar = string.Empty;
          using (var scope = new TransactionScope(SessionInstance))
          {
                    int count = 0;
                    while (count < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            else
                            {
                                GetChannel().GetIfCharUsed(OID, ParentId, ServerObjectId, pindex, out ppChar);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                    }
					// The value is copied out after the loop and before Commit, so it holds the
					// result of the successful call, or the empty start value.
					pChar = ppChar;
          
             scope.Commit();
          }					
				  
				
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.GetIfCharUsed(): Got exception!", Logger.LogLevel.Error, ex);

					throw;
				}
			}

			/// <summary>
			/// SetFilterAt
			/// </summary>
			public void SetFilterAt(int index, System.String newChar)
			{
				try
				{			
					// This method does not check index or newChar itself; both are sent to the
					// server as given.
					var pindex = index;
					var pnewChar = newChar;
          using (var scope = new TransactionScope(SessionInstance))
          {
                    int count = 0;
                    while (count < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            else
                            {
                                GetChannel().SetFilterAt(OID, ParentId, ServerObjectId, pindex, pnewChar);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                    }
          
             scope.Commit();
          }

					// The rule check receives the original arguments but, as defined above, only
					// calls BusinessRuleReload.
					OnSetFilterAtBusinessRuleCheck(index, newChar);
				  
				
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.SetFilterAt(): Got exception!", Logger.LogLevel.Error, ex);

					throw;
				}
			}

			/// <summary>
			/// SetFilterValidAt
			/// </summary>
			public void SetFilterValidAt(int index)
			{
				try
				{			
					// Same flow as SetFilterAt with only a position sent to the server. No local
					// Filter value is updated here.
					var pindex = index;
          using (var scope = new TransactionScope(SessionInstance))
          {
                    int count = 0;
                    while (count < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            else
                            {
                                GetChannel().SetFilterValidAt(OID, ParentId, ServerObjectId, pindex);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                    }
          
             scope.Commit();
          }

					OnSetFilterValidAtBusinessRuleCheck(index);
				  
				
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.SetFilterValidAt(): Got exception!", Logger.LogLevel.Error, ex);

					throw;
				}
			}

			/// <summary>
			/// SetFilterInvalidAt
			/// </summary>
			public void SetFilterInvalidAt(int index)
			{
				try
				{			
					// Counterpart of SetFilterValidAt that calls SetFilterInvalidAt on the server,
					// then BusinessRuleReload through its own rule-check handler.
					var pindex = index;
          using (var scope = new TransactionScope(SessionInstance))
          {
                    int count = 0;
                    while (count < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            else
                            {
                                GetChannel().SetFilterInvalidAt(OID, ParentId, ServerObjectId, pindex);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                        }
                    }
          
             scope.Commit();
          }

					OnSetFilterInvalidAtBusinessRuleCheck(index);
				  
				
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.SetFilterInvalidAt(): Got exception!", Logger.LogLevel.Error, ex);

					throw;
				}
			}

      /// <summary>
      /// OnUpdatedAssociation
      /// </summary>
      protected override void OnUpdatedAssociation()
      {
			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode.OnUpdatedAssociation()");
			    }
   

	
                // Runs the retry loop without a TransactionScope and sends this object's current
                // _aid to the server.
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        else
                        {
                            // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                            GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);

                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Barcode.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
      }

			private SiplacePro.Contracts.Service.Business.Objects.IBarcode GetChannel()
			{	
			    // Every server call in this type goes through this method. It asks SessionManager
			    // for the IBarcode contract, by name, for this object's session, and
			    // IProxy.GetProxy below returns the same lookup.
			    return SessionManager.GetChannel<SiplacePro.Contracts.Service.Business.Objects.IBarcode>("IBarcode", SessionInstance);
			}	    

			object IProxy.GetProxy()
			{
				return GetChannel();
			}

			#endregion Methods			

			#region internal methods


			/// <summary>
			/// Process a child create notification
			/// </summary>
			internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
			{
				AssociationId association = (AssociationId)notificationCreate.AID_Int;

        OnCustomProcessCreateNotification(notificationCreate);

			}

			/// <summary>
			/// Process a child delete sub object notification
			/// </summary>
			internal override bool ProcessDeleteSubObjectNotification (int nDeleteSubObjectOid)
			{
          return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
			}
			
			/// <summary>
			/// Process an update notification
			/// </summary>
			internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
			{
				PropertyId propId;
				int version;

				// Packets are applied in the order received. The three known property ids write
				// straight into the backing fields through SetVersionAndUpdate, along with the
				// packet's version. This bypasses the setters, so no server call or rollback entry
				// results. Any other id goes to OnCustomProcessUpdateNotification.
				foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket update in notificationUpdate.Packets)
				{
					version = update.Version;
					propId = (PropertyId)update.PropertyId_Int;
					switch (propId)
					{
													case PropertyId.Barcode_Filter:
								// The (string) cast accepts null but throws InvalidCastException
								// for a NewValue of any other type.
								SetVersionAndUpdate<string>(PropertyId.Barcode_Filter, version, ref _fieldFilter, (string)update.NewValue);
								break;
							case PropertyId.Barcode_BarcodeRangeEnd:
								SetVersionAndUpdate<string>(PropertyId.Barcode_BarcodeRangeEnd, version, ref _fieldBarcodeRangeEnd, (string)update.NewValue);
								break;
							case PropertyId.Barcode_BarcodeString:
								SetVersionAndUpdate<string>(PropertyId.Barcode_BarcodeString, version, ref _fieldBarcodeString, (string)update.NewValue);
								break;
						default:
                            OnCustomProcessUpdateNotification(update);
							break;
					}
				}
			}

			/// <summary>
			/// Find an object with the given OID
			/// </summary>
			public override IObject FindObject(int nOid)
			{
				// The finally block logs the outcome even when InternalFindObject throws. In that
				// case iRet is still null, so 'did not find Object' is logged before the exception
				// goes on.
				IObject iRet = null;

			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode[{1}]:FindObject({0})", nOid, OID);
			    }

				try
				{
					iRet = InternalFindObject(nOid);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
				finally
				{				
					if (iRet != null)
						Logger.DoLog("Barcode[{2}].FindObject({0}) found object type: {1}", nOid, iRet.GetType().Name, OID);
					else
						Logger.DoLog("Barcode[{1}].FindObject({0}) did not find Object", nOid, OID);	
				}
				return iRet;
			}					

			/// <summary>
			/// Find an object with the given OID in the hierarchy of this object
			/// </summary>
			public override IObject FindObjectDeep(int nOid)
			{
				// Same logging pattern as FindObject around InternalFindObjectDeep, including the
				// 'did not find' entry on an exception.
				IObject iRet = null;

			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode[{1}]:FindObjectDeep({0})", nOid, OID);
			    }

				try
				{				    
					iRet = InternalFindObjectDeep(nOid);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
				finally
				{				
					if (iRet != null)
						Logger.DoLog("Barcode[{2}].FindObjectDeep({0}) found object type: {1}", nOid, iRet.GetType().Name, OID);
					else
						Logger.DoLog("Barcode[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);	
				}
				return iRet;
			}


			// *********************************************************************
			// * Methods for working with Finder                                   *
			// *********************************************************************
			/// <summary>
			/// Get all child ServerObjects
			/// </summary>
			public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
			{
			    // The null check must come first because the finally block reads
			    // dictServerObjects.Count.
			    if(dictServerObjects == null)
			      throw new ArgumentNullException("dictServerObjects");

			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			    }

				try
				{					
					InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);					
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}	
				finally
				{
					// The logged count is the size of the whole dictionary, including any entries
					// the caller had already put in.
					Logger.DoLog("Barcode[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
				}
			}
			
			/// <summary>
			/// Get all child ServerReference SubObjects
			/// </summary>
			public override void GetChildSubObjects(List<IObject> childObjects)
			{
			    // The list receives this object itself first, followed by whatever the hook adds;
			    // see InternalGetChildSubObjects.
			    if(childObjects == null)
			        throw new ArgumentNullException("childObjects");

				try
				{					
					InternalGetChildSubObjects(childObjects);					
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}

			/// <summary>
			/// Find an object with the given ServerObjectId
			/// </summary>
			public override IObject FindServerObject(int nServerObjectId)
			{
				// This object never matches a server object id itself, so the result comes
				// entirely from InternalFindServerObject's hook.
				IObject iRet = null;

			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode[{1}]:FindServerObject({0})", nServerObjectId, OID);
			    }

				try
				{
					iRet = InternalFindServerObject(nServerObjectId);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
				finally
				{				
					if (iRet != null)
						Logger.DoLog("Barcode[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, iRet.GetType().Name, OID);
					else
						Logger.DoLog("Barcode[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);	
				}
				return iRet;
			}					
			
			/// <summary>
			/// Is this SubObject contained in this Object's hierarchy
			/// </summary>
			public override bool IsReferencedInHierarchy(int nOid)
			{
				// The result is logged in finally, so a thrown exception logs false before it
				// propagates.
				bool bRet = false;

			    if (Logger.IsDebugEnabled)
			    {
			        Logger.DoLog("Starting Barcode[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			    }

				try
				{
					bRet = InternalIsReferencedInHierarchy(nOid);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
				finally
				{
					Logger.DoLog("Barcode[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, OID);
				}
				return bRet;
			}


			#endregion

			#region Undo property
			void IUndo.Undo(UndoOperation operation)
			{
				// Only the first UndoProperty of the operation is used. The current field value
				// and the stored value are swapped, so pi.Value then holds what was undone. For
				// example, with _fieldFilter '1100' and a stored '1111', the field becomes '1111'
				// and pi.Value '1100'; applying the same operation again restores '1100'.
				UndoProperty pi = operation[0];
				PropertyId id = pi.Id;
				object val = pi.Value;
				switch (id)
				{
										case PropertyId.Barcode_Filter: 
						// Undo changes only the local field; no server call is made here.
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFilter + "] Orig Value = [" + val + "].", "Undo");
						var filter=(string)_fieldFilter;
						_fieldFilter = (string)val;
						val=filter;
						break;
					case PropertyId.Barcode_BarcodeRangeEnd: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcodeRangeEnd + "] Orig Value = [" + val + "].", "Undo");
						var barcodeRangeEnd=(string)_fieldBarcodeRangeEnd;
						_fieldBarcodeRangeEnd = (string)val;
						val=barcodeRangeEnd;
						break;
					case PropertyId.Barcode_BarcodeString: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcodeString + "] Orig Value = [" + val + "].", "Undo");
						var barcodeString=(string)_fieldBarcodeString;
						_fieldBarcodeString = (string)val;
						val=barcodeString;
						break;
					default:
            // Unknown ids go to OnCustomUndo, whose return value is stored back into pi.Value just
            // like the swapped values above.
            val = OnCustomUndo(id, val);
						break;
				}
				pi.Value = val;
			}

			#endregion Undo

			public override IObject InternalFindObject(int nOid)
			{
				// *********************************************
				// * Check for the Object OID match            *
				// *********************************************
				try
				{
					// A match on this object's own OID wins. Otherwise the search is left to
					// OnInternalFindObject, and its result, possibly null, is returned.
					if (OID == nOid)
					{
						return this;
					}
					IObject iRet = null;

          iRet = OnInternalFindObject(nOid);
				  return iRet;
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}

			public override IObject InternalFindObjectDeep(int nOid)
			{
				try
				{
					// *********************************************
					// * Check for the Object OID match            *
					// *********************************************
					IObject iRet = null;
                    
					// Same own-OID check as InternalFindObject; after that,
					// OnInternalFindObjectDeep searches further.
					if (OID == nOid)
					{
						return this;
					}

          iRet = OnInternalFindObjectDeep(nOid);
					return iRet;
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}


			public override IObject InternalFindServerObject(int nServerObjectId)
			{
				try
				{
					IObject iRet = null;

          // There is no own-id check here; the result comes only from OnInternalFindServerObject.
          iRet = OnInternalFindServerObject(nServerObjectId);
					return iRet;
				}
				catch (Exception ex)
				{
					Logger.DoLog("Barcode.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}		  
			}

			public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
			{
			  try
			  {
			    // The increment changes only the local copy, so the hook gets one level deeper
			    // than the caller. A call with 2 passes 3 on, and the caller's value is unchanged.
			    nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			  }
			  catch (Exception ex)
			  {
			    Logger.DoLog("Barcode.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
			    throw;
			  }
			}

			public override void InternalGetChildSubObjects(List<IObject> childObjects)
			{
			  try
			  {
			    // This object is added before its hook runs, so the list always contains it, ahead
			    // of anything the hook adds.
			    childObjects.Add((IObject)this);                
                OnInternalGetChildSubObjects(childObjects);
			  }
			  catch (Exception ex)
			  {
			    Logger.DoLog("Barcode.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
			    throw;
			  }
			}

			public override bool InternalIsReferencedInHierarchy(int nOid)
			{
			  try
			  {
			    // Returns true for this object's own OID; otherwise
			    // OnInternalIsReferencedInHierarchy decides.
			    if (OID == nOid)
			    {
			        return true;
			    }
			    return OnInternalIsReferencedInHierarchy(nOid);
			  }
			  catch (Exception ex)
			  {
			    Logger.DoLog("Barcode.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
			    throw;
			  }			  
			}

		}
}
