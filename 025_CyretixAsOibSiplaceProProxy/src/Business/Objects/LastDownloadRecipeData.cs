/*
 * Client-side proxy for one last-download record of a recipe: it holds a local copy of fourteen
 * values and sends changes made through its setters to a remote service contract. Each setter that
 * owns a field skips an equal value, then calls the service inside a retry loop wrapped in a
 * TransactionScope; only after the call succeeds does it record the old value with RollbackManager
 * and assign the field. The creating constructors ask the server to create the record and pass the
 * returned data to LoadData, which copies the fields, remaps temporary OIDs and registers the
 * object in the session's ObjectCache. Server notifications and IUndo.Undo write the fields
 * directly with no server call. The find and child-listing methods add logging around Internal
 * variants that check this object's own OID and then defer to On-prefixed hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	
	/// <summary>
    /// Stores data about the last download recipe(s).
	/// 
	/// </summary>
	[Serializable()]
    public sealed class LastDownloadRecipeData :  NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo {
        #region Properties
		#region RecipeDisplayPath

        /// <summary>
        /// <para>Display Path of last downloaded Recipe</para>
        /// </summary>
        [Documentation("Display Path of last downloaded Recipe")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue("")]
		[RangeValue(200)]
        public string RecipeDisplayPath { 
            // Returns only the local copy and makes no server call, so the value is whatever the
            // last setter, LoadData, update notification or undo left in the field.
            get { 
                return _fieldRecipeDisplayPath; 
            } 
            // Steps run in a fixed order: the server call first, then the rollback entry, then the
            // local field. If the call fails, neither the field nor the rollback log changes, so
            // the local copy keeps the last value the server accepted.
            set {
                // When the value is already equal, the setter returns without a server round trip
                // or a rollback entry; a null field compares too.
                if (String.Equals(_fieldRecipeDisplayPath, value))
                    return;
                // The scope brackets the server call and the rollback entry. Commit below is
                // reached only when no exception escapes the loop.
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    // The counter i is passed by ref to ReliableChannelHelper, so the helper can
                    // change how many attempts remain. If MaxNumberOfRetryAttempts is zero or
                    // less, the body never runs: no call is made, the field stays as it was, and
                    // the scope still reaches Commit.
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            // While the service is marked dead and the session is not
                            // initializing, the attempt goes to a liveness check instead of the
                            // call. During initialization the call is tried even if the service is
                            // marked dead.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                // ForceCheckAlive receives the counter by ref and may adjust it.
                                // The continue then moves to the next attempt, which tests the
                                // alive flag again.
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The server addresses the object by the triple OID, ParentId and
                            // ServerObjectId. If this call throws, none of the lines below run in
                            // this attempt.
                            GetChannel().set_RecipeDisplayPath(OID, ParentId, ServerObjectId, value);
							// Records the value before the change under this property's id, the
							// same id IUndo.Undo switches on, so a rollback can put it back. This
							// must come before the assignment, or the new value would be recorded
							// instead of the old one.
							RollbackManager.Set(_fieldRecipeDisplayPath, PropertyId.LastDownloadRecipeData_RecipeDisplayPath, this );
							// The local copy changes only after both the server call and the
							// rollback entry have succeeded.
							_fieldRecipeDisplayPath = value; 
							// A successful call shows the service is reachable, so the dead flag
							// is cleared for later calls on the same session.
							SessionInstance.IsServiceAlive = true;
							// Leaves the loop after the first success, so the value is sent once.
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            // WCF communication failures are passed to the helper together with
                            // the counter, so the loop can try the call again on the next pass.
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            // Socket failures get the same retry handling as WCF communication
                            // failures.
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            // Any other exception is logged at PrettyCritical and rethrown. The
                            // bare throw keeps the original stack trace, ends the loop without a
                            // retry, and skips Commit.
                            Logger.DoLog("LastDownloadRecipeData:string RecipeDisplayPath: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					// Reached after a success, or when the loop runs out of attempts without an
					// exception escaping it.
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region DownloadTimeStamp

		/// <summary>
        /// <para>Time Stamp from current  time when last download occurred.</para>
        /// </summary>
        [Documentation("Time Stamp from current  time when last download occurred.")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue(null)]
		public DateTime DownloadTimeStamp { 
            // The field has no initializer, so until LoadData, a setter or a notification fills
            // it, this returns default(DateTime), which is DateTime.MinValue.
            get { 
                return _fieldDownloadTimeStamp; 
            } 
            set {
                // DateTime.Equals compares Ticks only and ignores Kind. A Utc value and a Local
                // value with the same ticks count as equal, so setting one over the other returns
                // here with no server call.
                if (_fieldDownloadTimeStamp.Equals(value))
                    return;
                // Same transaction, retry and order rules as the RecipeDisplayPath setter. Only
                // the channel operation and the property id differ.
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The DateTime is sent through its own typed operation. If this
                            // throws, the field keeps its old value.
                            GetChannel().set_DownloadTimeStamp(OID, ParentId, ServerObjectId, value);
							// The old value is boxed here. Undo later unboxes it with a
							// (System.DateTime) cast, so the entry must stay a DateTime.
							RollbackManager.Set(_fieldDownloadTimeStamp, PropertyId.LastDownloadRecipeData_DownloadTimeStamp, this );
							_fieldDownloadTimeStamp = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:System.DateTime DownloadTimeStamp: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region RecipeTimeStamp

		/// <summary>
        /// <para>Time Stamp of recipe when last download occurred.</para>
        /// </summary>
        [Documentation("Time Stamp of recipe when last download occurred.")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue(0)]
		public double RecipeTimeStamp { 
            get { 
                // Plain read of the local double. No server call is made.
                return _fieldRecipeTimeStamp; 
            } 
            set {
                // Double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Setting NaN
                // over NaN, or -0.0 over 0.0, therefore returns here with no server call.
                if (_fieldRecipeTimeStamp.Equals(value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The double is sent as is. Only a successful call lets the rollback
                            // entry and assignment below run.
                            GetChannel().set_RecipeTimeStamp(OID, ParentId, ServerObjectId, value);
							// The old double is stored boxed, and Undo unboxes it with (double).
							// Any other boxed numeric type under this id would fail the cast
							// there.
							RollbackManager.Set(_fieldRecipeTimeStamp, PropertyId.LastDownloadRecipeData_RecipeTimeStamp, this );
							_fieldRecipeTimeStamp = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:double RecipeTimeStamp: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region ProductionScheduleDisplayName

		/// <summary>
        /// <para>Display Name of the Production Schedule that was downloaded.</para>
        /// </summary>
        [Documentation("Display Name of the Production Schedule that was downloaded.")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue("")]
		[RangeValue(200)]
        public string ProductionScheduleDisplayName { 
            get { 
                // Local copy only, initially the empty string from the field initializer.
                return _fieldProductionScheduleDisplayName; 
            } 
            set {
                // The static String.Equals is ordinal and case-sensitive. Changing "Line1" to
                // "line1" goes to the server. Null and "" are also unequal, so assigning null over
                // the initial "" makes a server call.
                if (String.Equals(_fieldProductionScheduleDisplayName, value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The RangeValue(200) attribute is metadata only. This setter sends
                            // the string without checking its length, so any length limit is
                            // applied on the receiving side if at all.
                            GetChannel().set_ProductionScheduleDisplayName(OID, ParentId, ServerObjectId, value);
							// Records the old name under this property's id, so an undo restores
							// the name shown before this call.
							RollbackManager.Set(_fieldProductionScheduleDisplayName, PropertyId.LastDownloadRecipeData_ProductionScheduleDisplayName, this );
							_fieldProductionScheduleDisplayName = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:string ProductionScheduleDisplayName: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region ProductionScheduleElementID

		/// <summary>
        /// <para>Production Schedule element ID of the last downloaded recipe.</para>
        /// </summary>
        [Documentation("Production Schedule element ID of the last downloaded recipe.")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue("")]
		[RangeValue(200)]
        public string ProductionScheduleElementID { 
            get { 
                // Returns the stored string unchanged. No trimming or formatting is applied.
                return _fieldProductionScheduleElementID; 
            } 
            set {
                // The ID is compared and sent as an opaque string. No format check happens in this
                // proxy.
                if (String.Equals(_fieldProductionScheduleElementID, value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The server call precedes every local change, so a rejected value
                            // never reaches the field.
                            GetChannel().set_ProductionScheduleElementID(OID, ParentId, ServerObjectId, value);
							// The rollback id is specific to this property. If the id passed here,
							// the case in Undo and the case in ProcessUpdateNotification diverge,
							// the property's changes will not round-trip.
							RollbackManager.Set(_fieldProductionScheduleElementID, PropertyId.LastDownloadRecipeData_ProductionScheduleElementID, this );
							_fieldProductionScheduleElementID = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:string ProductionScheduleElementID: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region JobDisplayName

		/// <summary>
        /// <para>Display Name of the Line</para>
        /// </summary>
        [Documentation("Display Name of the Line")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue("")]
		[RangeValue(200)]
        public string JobDisplayName { 
            get { 
                // Local copy only. No server call on read.
                return _fieldJobDisplayName; 
            } 
            set {
                // Ordinal comparison: differences in case or whitespace count as changes and are
                // sent.
                if (String.Equals(_fieldJobDisplayName, value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // Each property has its own channel operation. The property id
                            // recorded next must match the one this property uses in Undo and in
                            // the notification switch.
                            GetChannel().set_JobDisplayName(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldJobDisplayName, PropertyId.LastDownloadRecipeData_JobDisplayName, this );
							_fieldJobDisplayName = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:string JobDisplayName: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region LineDisplayName

		/// <summary>
        /// <para>Display Name of the Line</para>
        /// </summary>
        [Documentation("Display Name of the Line")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue("")]
		[RangeValue(200)]
        public string LineDisplayName { 
            get { 
                // Local copy only. No server call on read.
                return _fieldLineDisplayName; 
            } 
            set {
                // Same early return as the other string setters: an equal string, including null
                // over null, makes no server call and adds no rollback entry.
                if (String.Equals(_fieldLineDisplayName, value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // Sent with the same object identity triple as every other setter. A
                            // failure leaves the field unchanged.
                            GetChannel().set_LineDisplayName(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldLineDisplayName, PropertyId.LastDownloadRecipeData_LineDisplayName, this );
							_fieldLineDisplayName = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:string LineDisplayName: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region StationDataGUID

		/// <summary>
        /// <para>GIUD of the last downloaded station data. This GUID is used to identify the data on the station interface</para>
        /// </summary>
		[PropertyStereoType( PropertyType.Primitive )]
		[Documentation("GIUD of the last downloaded station data. This GUID is used to identify the data on the station interface")]
		[Model( true )]
		[DefaultValue("")]
		[RangeValue(50)]
        public string StationDataGUID {
		    // Both accessors forward to DownloadableDeviceDataGUID. The two properties share one
		    // field, one server operation and one rollback id, and a value set through either is
		    // read back through both.
		    get { return DownloadableDeviceDataGUID; }
		    // Setting through this alias goes through the full DownloadableDeviceDataGUID setter,
		    // including its equality check, transaction and retries.
		    set { DownloadableDeviceDataGUID = value; }
		}

		#endregion
		#region DownloadableDeviceDataGUID

		/// <summary>
        /// <para>GIUD ot the last downloaded station/printer ... data. This GUID is used to identify the data on the station interface</para>
        /// </summary>
        [Documentation("GIUD ot the last downloaded station/printer ... data. This GUID is used to identify the data on the station interface")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue("")]
		[RangeValue(50)]
        public string DownloadableDeviceDataGUID { 
            get { 
                // Backs both this property and the StationDataGUID alias.
                return _fieldDownloadableDeviceDataGUID; 
            } 
            set {
                // Ordinal comparison of the GUID text. The same GUID written in different letter
                // case counts as a change and is sent.
                if (String.Equals(_fieldDownloadableDeviceDataGUID, value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The GUID travels as a string. No parsing or normalisation happens
                            // here.
                            GetChannel().set_DownloadableDeviceDataGUID(OID, ParentId, ServerObjectId, value);
							// Undo for this id restores the value seen through both properties,
							// since they share the field.
							RollbackManager.Set(_fieldDownloadableDeviceDataGUID, PropertyId.LastDownloadRecipeData_DownloadableDeviceDataGUID, this );
							_fieldDownloadableDeviceDataGUID = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:string DownloadableDeviceDataGUID: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region LineJobGUID

		/// <summary>
        /// <para>GUID that identifies uniquely a download of a job to a production line</para>
        /// </summary>
        [Documentation("GUID that identifies uniquely a download of a job to a production line")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue("")]
		[RangeValue(50)]
        public string LineJobGUID { 
            get { 
                // Local copy only. No server call on read.
                return _fieldLineJobGUID; 
            } 
            set {
                // Compared as text. An unchanged GUID string returns here with no server call.
                if (String.Equals(_fieldLineJobGUID, value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // Only a successful server call lets the rollback entry and local
                            // assignment below run.
                            GetChannel().set_LineJobGUID(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldLineJobGUID, PropertyId.LastDownloadRecipeData_LineJobGUID, this );
							_fieldLineJobGUID = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:string LineJobGUID: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region IsStopped

		/// <summary>
        /// <para>Determines whether the production of a recipe on a line has been stopped</para>
        /// </summary>
        [Documentation("Determines whether the production of a recipe on a line has been stopped")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue(false)]
		public bool IsStopped { 
            get { 
                // Local copy only. No server call on read.
                return _fieldIsStopped; 
            } 
            set {
                // Assigning the current value again returns here, so repeated writes of the same
                // flag make no server round trip and add no rollback entry.
                if (_fieldIsStopped.Equals(value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The flag is sent before any local change, so the field reflects a
                            // value the server accepted.
                            GetChannel().set_IsStopped(OID, ParentId, ServerObjectId, value);
							// The old bool is stored boxed. Undo unboxes it with (bool), so a null
							// recorded value would throw there.
							RollbackManager.Set(_fieldIsStopped, PropertyId.LastDownloadRecipeData_IsStopped, this );
							_fieldIsStopped = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:bool IsStopped: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region IsDeactivated

		/// <summary>
        /// <para>Determines whether the production of a recipe on a line has been stopped</para>
        /// </summary>
        [Documentation("Determines whether the production of a recipe on a line has been stopped")]
        [PropertyStereoType( PropertyType.Primitive )]	
        [Model( true )]
        [DefaultValue(false)]
		public bool IsDeactivated { 
            get { 
                // Local copy only. No server call on read.
                return _fieldIsDeactivated; 
            } 
            set {
                // Same early return as IsStopped, but this flag has its own field, channel
                // operation and property id.
                if (_fieldIsDeactivated.Equals(value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // Independent of IsStopped: setting one flag never changes the other.
                            GetChannel().set_IsDeactivated(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldIsDeactivated, PropertyId.LastDownloadRecipeData_IsDeactivated, this );
							_fieldIsDeactivated = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:bool IsDeactivated: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region ConveyorMode

		/// <summary>
        /// <para>Determines which conveyor mode was active when the recipe was downloaded.</para>
        /// </summary>
        [Documentation("Determines which conveyor mode was active when the recipe was downloaded.")]
        [Model( true )]
        [DefaultValue(ProxyBizTypes.ConveyorMode.Single)]
		public ProxyBizTypes.ConveyorMode ConveyorMode { 
            get { 
                // Local copy, possibly holding an int with no named enum member if the server sent
                // one through LoadData.
                return _fieldConveyorMode; 
            } 
            set {
                // Equals on the enum is true only for the same enum type and numeric value, so
                // only a different mode reaches the server.
                if (_fieldConveyorMode.Equals(value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // The enum crosses the service boundary as its int value through the
                            // _Int operation, and LoadData casts it back. Both sides must
                            // therefore agree on the numeric values of the members.
                            GetChannel().set_ConveyorMode_Int(OID, ParentId, ServerObjectId, (int)value);
							// The rollback entry keeps the typed enum, not the int that was sent,
							// and Undo casts it back to ConveyorMode.
							RollbackManager.Set(_fieldConveyorMode, PropertyId.LastDownloadRecipeData_ConveyorMode, this );
							_fieldConveyorMode = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:ProxyBizTypes.ConveyorMode ConveyorMode: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region TeachMode

		/// <summary>
        /// <para>Teach mode for job download</para>
        /// </summary>
        [Documentation("Teach mode for job download")]
        [Model( true )]
        [DefaultValue(ProxyBizTypes.RecipeDownloadTeachMode.TeachDuringProduction)]
		public ProxyBizTypes.RecipeDownloadTeachMode TeachMode { 
            get { 
                // Local copy. It starts at TeachDuringProduction from the field initializer.
                return _fieldTeachMode; 
            } 
            set {
                // An unchanged mode returns here with no server call.
                if (_fieldTeachMode.Equals(value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // Sent as an int through TeachMode_Int, matching the int form LoadData
                            // reads back.
                            GetChannel().set_TeachMode_Int(OID, ParentId, ServerObjectId, (int)value);
							RollbackManager.Set(_fieldTeachMode, PropertyId.LastDownloadRecipeData_TeachMode, this );
							_fieldTeachMode = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:ProxyBizTypes.RecipeDownloadTeachMode TeachMode: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
		#region DownloadMode

		/// <summary>
        /// <para>Determines in which mode the recipe has been down loaded (e.g. linewise, stationwise, automatically)</para>
        /// </summary>
        [Documentation("Determines in which mode the recipe has been down loaded (e.g. linewise, stationwise, automatically)")]
        [Model( true )]
        [DefaultValue(ProxyBizTypes.RecipeDownloadMode.Undefined)]
		public ProxyBizTypes.RecipeDownloadMode DownloadMode { 
            get { 
                // Local copy. It starts at Undefined from the field initializer.
                return _fieldDownloadMode; 
            } 
            set {
                // An unchanged mode returns here with no server call.
                if (_fieldDownloadMode.Equals(value))
                    return;
                using (var transactionScope = new TransactionScope(SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }
                            // Sent as an int through DownloadMode_Int. Values outside the named
                            // members are sent as their plain numbers.
                            GetChannel().set_DownloadMode_Int(OID, ParentId, ServerObjectId, (int)value);
							RollbackManager.Set(_fieldDownloadMode, PropertyId.LastDownloadRecipeData_DownloadMode, this );
							_fieldDownloadMode = value; 
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        } 	
                        catch (System.Net.Sockets.SocketException e) {                 
                            ReliableChannelHelper.HandleCommunicationError( ref i, e, SessionInstance );
                        }
                        catch (Exception e) {
                            Logger.DoLog("LastDownloadRecipeData:ProxyBizTypes.RecipeDownloadMode DownloadMode: Got exception!", Logger.LogLevel.PrettyCritical, e);
                            throw;
						}
					}
					transactionScope.Commit();
                }
            }
        }
		
		#endregion
        #endregion

	#region Protected Methods
		/// <summary>
		/// Override that pushes the current association id _aid to the server. It uses the same
		/// retry loop as the setters but has no TransactionScope and no rollback entry, so this
		/// change cannot be undone locally.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			// The start message is written only with debug logging on. The failure message below
			// is always written.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LastDownloadRecipeData.OnUpdatedAssociation()");
			}

			// Shares the ref counter rules of the setters: the helper methods can change how many
			// attempts remain.
			for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; i++)
		    {
			    try
			    {
			    	// With the service marked dead and no initialization in progress, the attempt
			    	// goes to a liveness check instead of the call.
			    	if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				    {
				    	ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref i);
				    	continue;
				    }
	                // The identity is sent as OID, ParentId and ServerObjectId, as in the setters.
	                // The association id is sent as an int.
	                GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
			    	// A successful call clears the dead flag for the session.
			    	SessionInstance.IsServiceAlive = true;
			    	break;
			    }
			    catch (System.ServiceModel.CommunicationException e)
			    {
			    	// Communication failures are retried under the helper's control.
			    	ReliableChannelHelper.HandleCommunicationError(ref i, e,SessionInstance);
			    }
			    catch(System.Net.Sockets.SocketException e)
			    {
			    	// Socket failures are retried the same way as WCF communication failures.
			    	ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e)
                {
                    // Other exceptions are logged and rethrown with the original stack trace,
                    // ending the loop at once.
                    Logger.DoLog("LastDownloadRecipeData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				    throw;
			    }
			}
		}
	#endregion

        #region Private

            /// <summary>
            /// Looks up the channel from SessionManager by the contract name and this object's
            /// session on every call. The object stores no channel of its own, so each setter,
            /// Reload and create call fetches it anew.
            /// </summary>
            private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILastDownloadRecipeData GetChannel() {
                return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILastDownloadRecipeData>( "ILastDownloadRecipeData", SessionInstance );
            }
            /// <summary>
            /// Explicit IProxy member that returns the same session-scoped channel the setters use.
            /// </summary>
            object IProxy.GetProxy() {
                return GetChannel();
            }

            /// <summary>
            /// The initial values match the DefaultValue attributes on the properties. They hold
            /// until LoadData, a setter, a notification or an undo replaces them.
            /// </summary>
            private string _fieldRecipeDisplayPath = "";
            /// <summary>
            /// No initializer, so this starts at DateTime.MinValue.
            /// </summary>
            private DateTime _fieldDownloadTimeStamp;
            private double _fieldRecipeTimeStamp = 0;
            private string _fieldProductionScheduleDisplayName = "";
            private string _fieldProductionScheduleElementID = "";
            private string _fieldJobDisplayName = "";
            private string _fieldLineDisplayName = "";
            private string _fieldDownloadableDeviceDataGUID = "";
            private string _fieldLineJobGUID = "";
            private bool _fieldIsStopped = false;
            private bool _fieldIsDeactivated = false;
            /// <summary>
            /// The enum defaults here match the DefaultValue attributes, so an object that never
            /// loads data reports the same modes as the attributes.
            /// </summary>
            private ProxyBizTypes.ConveyorMode _fieldConveyorMode = ProxyBizTypes.ConveyorMode.Single;
            private ProxyBizTypes.RecipeDownloadTeachMode _fieldTeachMode = ProxyBizTypes.RecipeDownloadTeachMode.TeachDuringProduction;
            private ProxyBizTypes.RecipeDownloadMode _fieldDownloadMode = ProxyBizTypes.RecipeDownloadMode.Undefined;

        #endregion

		#region <Constructors>

		#region Obsolete Constructors
		#region LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strDownloadableDeviceDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode, System.Nullable<ProxyBizTypes.RecipeDownloadMode> objDownloadMode)
        /// <summary>
        /// <p style="color: red;"><b>Obsolete! This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </b></p>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		/// <param name="strRecipeDisplayPath">The str recipe display path.</param>
		/// <param name="objDownloadTimeStamp">The obj download time stamp.</param>
		/// <param name="dRecipeTimeStamp">The d recipe time stamp.</param>
		/// <param name="strProductionScheduleDisplayName">The str production schedule display name.</param>
		/// <param name="strProductionScheduleElementID">The str production schedule element ID.</param>
		/// <param name="strJobDisplayName">The str job display name.</param>
		/// <param name="strLineDisplayName">The str line display name.</param>
		/// <param name="strDownloadableDeviceDataGUID">The str downloadable device data GUID.</param>
		/// <param name="strLineJobGUID">The str line job GUID.</param>
		/// <param name="bIsStopped">The b is stopped.</param>
		/// <param name="bIsDeactivated">The b is deactivated.</param>
		/// <param name="objConveyorMode">The obj conveyor mode.</param>
		/// <param name="objTeachMode">The obj teach mode.</param>
		/// <param name="objDownloadMode">The obj download mode.</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strDownloadableDeviceDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode, System.Nullable<ProxyBizTypes.RecipeDownloadMode> objDownloadMode) {
			// The start message is written only with debug logging on. It names the arguments but
			// does not print their values.
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData(strRecipeDisplayPath,objDownloadTimeStamp,dRecipeTimeStamp,strProductionScheduleDisplayName,strProductionScheduleElementID,strJobDisplayName,strLineDisplayName,strDownloadableDeviceDataGUID,strLineJobGUID,bIsStopped,bIsDeactivated,(DataContractBizTypes.ConveyorMode)(int)objConveyorMode,(DataContractBizTypes.RecipeDownloadTeachMode)(int)objTeachMode,(DataContractBizTypes.RecipeDownloadMode)(int)objDownloadMode)");
			}
			// Creation runs inside a TransactionScope here, unlike the parameterless and
			// session-only constructors, which call Create without one.
			using (var transactionScope = new TransactionScope(SessionInstance)) {
				// Same retry loop as the setters. A dead service costs an attempt for a liveness
				// check.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
					try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                            ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                            continue;
                        }
                        // A fresh contract object is built on each attempt, so a retry never
                        // reuses data from a failed one. The shorter overloads chain here, passing
                        // default(Nullable) for TeachMode and then for DownloadMode.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData();
                        // Each optional value is copied only when it is given. A null string or an
                        // empty Nullable leaves the contract member at its own default. For
                        // example, null for strJobDisplayName leaves data.JobDisplayName
                        // untouched.
                        if (strRecipeDisplayPath != null)
                        {data.RecipeDisplayPath = strRecipeDisplayPath;}
                        // The DateTime and double arrive as Nullable and are unwrapped only when
                        // HasValue is true.
                        if (objDownloadTimeStamp.HasValue)
                        {data.DownloadTimeStamp = (System.DateTime)objDownloadTimeStamp;}
                        if (dRecipeTimeStamp.HasValue)
                        {data.RecipeTimeStamp = (double)dRecipeTimeStamp;}
                        if (strProductionScheduleDisplayName != null)
                        {data.ProductionScheduleDisplayName = strProductionScheduleDisplayName;}
                        if (strProductionScheduleElementID != null)
                        {data.ProductionScheduleElementID = strProductionScheduleElementID;}
                        if (strJobDisplayName != null)
                        {data.JobDisplayName = strJobDisplayName;}
                        if (strLineDisplayName != null)
                        {data.LineDisplayName = strLineDisplayName;}
                        if (strDownloadableDeviceDataGUID != null)
                        {data.DownloadableDeviceDataGUID = strDownloadableDeviceDataGUID;}
                        if (strLineJobGUID != null)
                        {data.LineJobGUID = strLineJobGUID;}
                        // The bools follow the same rule: false is sent when given, but an empty
                        // Nullable sends nothing for that member.
                        if (bIsStopped.HasValue)
                        {data.IsStopped = (bool)bIsStopped;}
                        if (bIsDeactivated.HasValue)
                        {data.IsDeactivated = (bool)bIsDeactivated;}
                        // Enums are written to the int-typed _Int members. A value with no named
                        // member is sent as its plain number.
                        if (objConveyorMode.HasValue)
                        {data.ConveyorMode_Int = (int)objConveyorMode;}
                        if (objTeachMode.HasValue)
                        {data.TeachMode_Int = (int)objTeachMode;}
                        if (objDownloadMode.HasValue)
                        {data.DownloadMode_Int = (int)objDownloadMode;}
						// The server creates the record from the initial data and returns its
						// state. The fields are filled from that returned data through LoadData,
						// not from the arguments directly.
						LoadData(GetChannel().CreateWithInitialData(data));
						// Marks the service reachable only after creation and loading have both
						// succeeded.
						SessionInstance.IsServiceAlive = true;
						break;
					}
                    catch (System.ServiceModel.CommunicationException e) {
                        // Communication failures during creation are handled like those in the
                        // setters. A retry rebuilds the contract object from the arguments.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
					catch (Exception e) {
						Logger.DoLog("LastDownloadRecipeData(string strRecipeDisplayPath,System.DateTime? objDownloadTimeStamp,double? dRecipeTimeStamp,string strProductionScheduleDisplayName,string strProductionScheduleElementID,string strJobDisplayName,string strLineDisplayName,string strDownloadableDeviceDataGUID,string strLineJobGUID,bool? bIsStopped,bool? bIsDeactivated,ProxyBizTypes.ConveyorMode? objConveyorMode,ProxyBizTypes.RecipeDownloadTeachMode? objTeachMode,ProxyBizTypes.RecipeDownloadMode? objDownloadMode): Got exception!", Logger.LogLevel.PrettyCritical, e);
						// Exceptions other than communication or socket failures end construction
						// at once, and Commit is skipped.
						throw;
					}
				}
				// Reached after a successful create, or when the attempts run out without an
				// exception escaping.
				transactionScope.Commit();
			}
			// parameterized constructor
		}
		#endregion
		#endregion


		#region LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strDownloadableDeviceDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode, System.Nullable<ProxyBizTypes.RecipeDownloadMode> objDownloadMode, ProxyArch.Session session)
		/// <summary>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		/// <param name="strRecipeDisplayPath">The str recipe display path.</param>
		/// <param name="objDownloadTimeStamp">The obj download time stamp.</param>
		/// <param name="dRecipeTimeStamp">The d recipe time stamp.</param>
		/// <param name="strProductionScheduleDisplayName">The str production schedule display name.</param>
		/// <param name="strProductionScheduleElementID">The str production schedule element ID.</param>
		/// <param name="strJobDisplayName">The str job display name.</param>
		/// <param name="strLineDisplayName">The str line display name.</param>
		/// <param name="strDownloadableDeviceDataGUID">The str downloadable device data GUID.</param>
		/// <param name="strLineJobGUID">The str line job GUID.</param>
		/// <param name="bIsStopped">The b is stopped.</param>
		/// <param name="bIsDeactivated">The b is deactivated.</param>
		/// <param name="objConveyorMode">The obj conveyor mode.</param>
		/// <param name="objTeachMode">The obj teach mode.</param>
		/// <param name="objDownloadMode">The obj download mode.</param>
		/// <param name="session">The session to use ObjectCache and other session specific stuff from.</param>
        public LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strDownloadableDeviceDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode, System.Nullable<ProxyBizTypes.RecipeDownloadMode> objDownloadMode, Session session) 
            : base (session) {
			// Same work as the obsolete constructor above, but the object uses the given session
			// through base(session) instead of its default one.
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData(strRecipeDisplayPath,objDownloadTimeStamp,dRecipeTimeStamp,strProductionScheduleDisplayName,strProductionScheduleElementID,strJobDisplayName,strLineDisplayName,strDownloadableDeviceDataGUID,strLineJobGUID,bIsStopped,bIsDeactivated,(DataContractBizTypes.ConveyorMode)(int)objConveyorMode,(DataContractBizTypes.RecipeDownloadTeachMode)(int)objTeachMode,(DataContractBizTypes.RecipeDownloadMode)(int)objDownloadMode)");
			}
			// The scope is built on the session handed in, so transactions and retries apply to
			// that adapter connection only.
			using (var transactionScope = new TransactionScope(SessionInstance)) {
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
					try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                            ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                            continue;
                        }
                        // Rebuilt on each attempt. Null or empty arguments leave the matching
                        // contract members at their defaults.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData();
                        if (strRecipeDisplayPath != null)
                        {data.RecipeDisplayPath = strRecipeDisplayPath;}
                        // Only values that were supplied are written into the contract object.
                        if (objDownloadTimeStamp.HasValue)
                        {data.DownloadTimeStamp = (System.DateTime)objDownloadTimeStamp;}
                        if (dRecipeTimeStamp.HasValue)
                        {data.RecipeTimeStamp = (double)dRecipeTimeStamp;}
                        if (strProductionScheduleDisplayName != null)
                        {data.ProductionScheduleDisplayName = strProductionScheduleDisplayName;}
                        if (strProductionScheduleElementID != null)
                        {data.ProductionScheduleElementID = strProductionScheduleElementID;}
                        if (strJobDisplayName != null)
                        {data.JobDisplayName = strJobDisplayName;}
                        if (strLineDisplayName != null)
                        {data.LineDisplayName = strLineDisplayName;}
                        if (strDownloadableDeviceDataGUID != null)
                        {data.DownloadableDeviceDataGUID = strDownloadableDeviceDataGUID;}
                        if (strLineJobGUID != null)
                        {data.LineJobGUID = strLineJobGUID;}
                        if (bIsStopped.HasValue)
                        {data.IsStopped = (bool)bIsStopped;}
                        if (bIsDeactivated.HasValue)
                        {data.IsDeactivated = (bool)bIsDeactivated;}
                        // The enums go over as ints through the _Int members, matching the int
                        // form LoadData casts back.
                        if (objConveyorMode.HasValue)
                        {data.ConveyorMode_Int = (int)objConveyorMode;}
                        if (objTeachMode.HasValue)
                        {data.TeachMode_Int = (int)objTeachMode;}
                        if (objDownloadMode.HasValue)
                        {data.DownloadMode_Int = (int)objDownloadMode;}
						// The server's returned state, not the arguments, fills the fields, and
						// LoadData also registers the object in this session's cache.
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
					}
                    catch (System.ServiceModel.CommunicationException e) {
                        // Retries here use the counter of this loop and the given session.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
					catch (Exception e) {
						Logger.DoLog("LastDownloadRecipeData(string strRecipeDisplayPath,System.DateTime? objDownloadTimeStamp,double? dRecipeTimeStamp,string strProductionScheduleDisplayName,string strProductionScheduleElementID,string strJobDisplayName,string strLineDisplayName,string strDownloadableDeviceDataGUID,string strLineJobGUID,bool? bIsStopped,bool? bIsDeactivated,ProxyBizTypes.ConveyorMode? objConveyorMode,ProxyBizTypes.RecipeDownloadTeachMode? objTeachMode,ProxyBizTypes.RecipeDownloadMode? objDownloadMode, ProxyArch.Session session): Got exception!", Logger.LogLevel.PrettyCritical, e);
						// Non-communication exceptions propagate out of the constructor after
						// logging.
						throw;
					}
				}
				// Commits the scope on the given session once the loop ends without an escaping
				// exception.
				transactionScope.Commit();
			}
			// parameterized constructor
		}
		#endregion

        #region Obsolete Constructors
		#region LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode)
        /// <summary>
		/// <p style="color: red;"><b>Obsolete! This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </b></p>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		/// <param name="strRecipeDisplayPath">The str recipe display path.</param>
		/// <param name="objDownloadTimeStamp">The obj download time stamp.</param>
		/// <param name="dRecipeTimeStamp">The d recipe time stamp.</param>
		/// <param name="strProductionScheduleDisplayName">The str production schedule display name.</param>
		/// <param name="strProductionScheduleElementID">The str production schedule element ID.</param>
		/// <param name="strJobDisplayName">The str job display name.</param>
		/// <param name="strLineDisplayName">The str line display name.</param>
		/// <param name="strStationDataGUID">The str station data GUID.</param>
		/// <param name="strLineJobGUID">The str line job GUID.</param>
		/// <param name="bIsStopped">The b is stopped.</param>
		/// <param name="bIsDeactivated">The b is deactivated.</param>
		/// <param name="objConveyorMode">The obj conveyor mode.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode) 
            : this(strRecipeDisplayPath, objDownloadTimeStamp, dRecipeTimeStamp, strProductionScheduleDisplayName, strProductionScheduleElementID, strJobDisplayName, strLineDisplayName, strStationDataGUID, strLineJobGUID, bIsStopped, bIsDeactivated, objConveyorMode, default(System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode>)) {
		}
		#endregion
		#endregion


		#region LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, Session session)
		/// <summary>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		/// <param name="strRecipeDisplayPath">The str recipe display path.</param>
		/// <param name="objDownloadTimeStamp">The obj download time stamp.</param>
		/// <param name="dRecipeTimeStamp">The d recipe time stamp.</param>
		/// <param name="strProductionScheduleDisplayName">The str production schedule display name.</param>
		/// <param name="strProductionScheduleElementID">The str production schedule element ID.</param>
		/// <param name="strJobDisplayName">The str job display name.</param>
		/// <param name="strLineDisplayName">The str line display name.</param>
		/// <param name="strStationDataGUID">The str station data GUID.</param>
		/// <param name="strLineJobGUID">The str line job GUID.</param>
		/// <param name="bIsStopped">The b is stopped.</param>
		/// <param name="bIsDeactivated">The b is deactivated.</param>
		/// <param name="objConveyorMode">The obj conveyor mode.</param>
		/// <param name="session">The session to use ObjectCache and other session specific stuff from.</param>
        public LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, Session session) 
            : this(strRecipeDisplayPath, objDownloadTimeStamp, dRecipeTimeStamp, strProductionScheduleDisplayName, strProductionScheduleElementID, strJobDisplayName, strLineDisplayName, strStationDataGUID, strLineJobGUID, bIsStopped, bIsDeactivated, objConveyorMode, default(System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode>), session) {
		}
		#endregion
        #region Obsolete Constructors
		#region LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode)
        /// <summary>
		/// <p style="color: red;"><b>Obsolete! This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </b></p>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		/// <param name="strRecipeDisplayPath">The str recipe display path.</param>
		/// <param name="objDownloadTimeStamp">The obj download time stamp.</param>
		/// <param name="dRecipeTimeStamp">The d recipe time stamp.</param>
		/// <param name="strProductionScheduleDisplayName">The str production schedule display name.</param>
		/// <param name="strProductionScheduleElementID">The str production schedule element ID.</param>
		/// <param name="strJobDisplayName">The str job display name.</param>
		/// <param name="strLineDisplayName">The str line display name.</param>
		/// <param name="strStationDataGUID">The str station data GUID.</param>
		/// <param name="strLineJobGUID">The str line job GUID.</param>
		/// <param name="bIsStopped">The b is stopped.</param>
		/// <param name="bIsDeactivated">The b is deactivated.</param>
		/// <param name="objConveyorMode">The obj conveyor mode.</param>
		/// <param name="objTeachMode">The obj teach mode.</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode) 
            : this(strRecipeDisplayPath, objDownloadTimeStamp, dRecipeTimeStamp, strProductionScheduleDisplayName, strProductionScheduleElementID, strJobDisplayName, strLineDisplayName, strStationDataGUID, strLineJobGUID, bIsStopped, bIsDeactivated, objConveyorMode, objTeachMode, default(System.Nullable<ProxyBizTypes.RecipeDownloadMode>)) {
		}
		#endregion
		#endregion


		#region LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode, Session session)
		/// <summary>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		/// <param name="strRecipeDisplayPath">The str recipe display path.</param>
		/// <param name="objDownloadTimeStamp">The obj download time stamp.</param>
		/// <param name="dRecipeTimeStamp">The d recipe time stamp.</param>
		/// <param name="strProductionScheduleDisplayName">The str production schedule display name.</param>
		/// <param name="strProductionScheduleElementID">The str production schedule element ID.</param>
		/// <param name="strJobDisplayName">The str job display name.</param>
		/// <param name="strLineDisplayName">The str line display name.</param>
		/// <param name="strStationDataGUID">The str station data GUID.</param>
		/// <param name="strLineJobGUID">The str line job GUID.</param>
		/// <param name="bIsStopped">The b is stopped.</param>
		/// <param name="bIsDeactivated">The b is deactivated.</param>
		/// <param name="objConveyorMode">The obj conveyor mode.</param>
		/// <param name="objTeachMode">The obj teach mode.</param>
		/// <param name="session">The session to use ObjectCache and other session specific stuff from.</param>
        public LastDownloadRecipeData(string strRecipeDisplayPath, System.Nullable<DateTime> objDownloadTimeStamp, System.Nullable<double> dRecipeTimeStamp, string strProductionScheduleDisplayName, string strProductionScheduleElementID, string strJobDisplayName, string strLineDisplayName, string strStationDataGUID, string strLineJobGUID, System.Nullable<bool> bIsStopped, System.Nullable<bool> bIsDeactivated, System.Nullable<ProxyBizTypes.ConveyorMode> objConveyorMode, System.Nullable<ProxyBizTypes.RecipeDownloadTeachMode> objTeachMode, Session session) 
            : this(strRecipeDisplayPath, objDownloadTimeStamp, dRecipeTimeStamp, strProductionScheduleDisplayName, strProductionScheduleElementID, strJobDisplayName, strLineDisplayName, strStationDataGUID, strLineJobGUID, bIsStopped, bIsDeactivated, objConveyorMode, objTeachMode, default(System.Nullable<ProxyBizTypes.RecipeDownloadMode>), session) {
		}
		#endregion

        #region Deserialization

        /// <summary>
        /// Runs after the object graph is deserialized. It attaches
        /// Session.InitializingSessionForDeserialization first, then registers resource objects,
        /// then restores parent links; the session must come first because the steps after it read
        /// it.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
			SetSessionInstance( Session.InitializingSessionForDeserialization );
            // Only resource objects are put in the static non-server cache, keyed by OID. With no
            // session the registration is skipped, but parents are still restored.
            if (_session != null && IsResourceObject) {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored after the cache step, so a parent lookup can find this
            // object already registered.
            SetParentsAfterDeserialization();
		}

		#endregion
		#region LastDownloadRecipeData()
        /// <summary>
        /// <p style="color: red;"><b>Obsolete! This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </b></p>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LastDownloadRecipeData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LastDownloadRecipeData() {
			// The start message is written only with debug logging on.
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData()");
			}
			// No TransactionScope here: creation is a single Create call that adds no rollback
			// entry.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
				try {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                        continue;
                    }
                    // Create takes no initial data, so every field comes from what the server
                    // returns for a new record.
                    LoadData(GetChannel().Create());
					// Marks the service reachable after a successful create and load.
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException e) {
                    // Communication failures are handled by the helper, which may allow another
                    // attempt.
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
                catch (System.Net.Sockets.SocketException e) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e) {
					Logger.DoLog("LastDownloadRecipeData(): Got exception!", Logger.LogLevel.PrettyCritical, e);
					// Other exceptions are logged and rethrown, so no object escapes half-built.
					throw;
				}
			}
		}
		#endregion
		#region LastDownloadRecipeData(ProxyArch.Session session)
		/// <summary>
		/// Initializes a new instance of the <see cref="LastDownloadRecipeData"/> class.
		/// 
		/// </summary>
		/// <param name="session">The session to use ObjectCache and other session specific stuff from.</param>
        public LastDownloadRecipeData(Session session) 
            : base (session) {
			// Same debug message as the parameterless constructor, although this one uses the
			// given session.
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData()");
			}
			// The retry loop and liveness checks run against the session passed to base(session).
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
				try {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                        continue;
                    }
                    // The created record's returned state is loaded and cached in this session.
                    LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException e) {
                    // Communication failures are handled by the helper for this session.
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
                catch (System.Net.Sockets.SocketException e) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e) {
					Logger.DoLog("LastDownloadRecipeData(ProxyArch.Session session): Got exception!", Logger.LogLevel.PrettyCritical, e);
					// Other exceptions are logged and rethrown after the log entry.
					throw;
				}
			}
		}
		#endregion
		#region LastDownloadRecipeData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data, Interfaces.IObject parent)
		/// <summary>
		/// Builds a proxy from data already fetched, with no server call. The parent is set before
		/// LoadData, and the object is added to the parent's sub-object cache only after LoadData
		/// has set its OID.
		/// </summary>
		internal LastDownloadRecipeData (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data, IObject parent, Session session)
            : base (session)
        {
			// Passes true here, unlike the association-bound overloads below, which pass false.
			SetParent(parent, true);
			LoadData(data);
			// Called last, so the cache entry is made with the OID LoadData assigned, including
			// any remapped negative OID.
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion
		#region LastDownloadRecipeData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data, Interfaces.IObject parent, Types.AssociationId aid)
		/// <summary>
		/// Like the data-and-parent overload, but it also stores the association id in _aid, which
		/// OnUpdatedAssociation later sends to the server.
		/// </summary>
		internal LastDownloadRecipeData (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data, IObject parent, AssociationId aid, Session session)
            : base (session)
        {
			SetParent(parent, false);
			LoadData(data);
			// _aid is set after LoadData, so the data copy does not affect it.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		#region LastDownloadRecipeData(Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		/// <summary>
		/// Builds the proxy from a create notification through the base constructor that takes it.
		/// LoadData is not called, so the fields keep their initializer values unless an embedded
		/// update sets them.
		/// </summary>
		internal LastDownloadRecipeData(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base (session, notificationCreate) {
			SetParent(parent,false);
			// The object type is set by hand because LoadData, which normally sets it, does not
			// run here.
			UpdateObjectType(ObjectType.LastDownloadRecipeData);
			// The embedded update is optional. When it is present, its packets are applied before
			// IsLoaded is set, so no reader sees a loaded object with stale fields.
			if (notificationCreate.NotificationUpdate != null) {
				//Process update within create notification
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// Set by hand because the LoadData path that normally sets this flag is not used.
			IsLoaded = true;
			// Cached last, after the type and any embedded values are in place.
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		#region LastDownloadRecipeData(Interfaces.IObject parent, Types.AssociationId aid)
		/// <summary>
		/// Creates a placeholder with only parent, type and association id. The fields keep their
		/// initializer values, and IsLoaded is set to true without any data.
		/// </summary>
		internal LastDownloadRecipeData (IObject parent, AssociationId aid, Session session)
            : base (session)
        {
			SetParent(parent, false);
			UpdateObjectType(ObjectType.LastDownloadRecipeData);
			_aid = aid;
			// Marked loaded even though no data was copied. Code that checks IsLoaded will treat
			// the initializer values as real.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion
	#endregion

		#region Internal Methods
		#region LoadDataFromBase(DataContractPA.Architecture.BaseClasses.ObjectBase data)
		/// <summary>
		/// Entry point for base-typed data. An object of another contract type makes the as-cast
		/// give null, and the call then does nothing and throws nothing.
		/// </summary>
		override internal void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData objLastDownloadRecipeData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData;
			if (objLastDownloadRecipeData != null) {
				LoadData(objLastDownloadRecipeData);
			}
		}
		#endregion
		#region LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data)
        /// <summary>
        /// Copies a contract object into the fields under LockObject, so loads of the same object
        /// run one after another.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data) {
			lock (LockObject) {
				// A resource object is loaded only once. After IsLoaded is set, later calls,
				// including those from Reload, return here without touching the fields.
				if (IsLoaded && IsResourceObject)
					return;
				// Logs the incoming OID before any remapping.
				Logger.DoLog("Loading LastDownloadRecipeData with OID: {0}", data.OID);
				// Cleared for the duration of the copy. If anything below throws, the object stays
				// marked as not loaded.
				IsLoaded = false;

				//If OID < 0, then we have received notification that this object has become persistent.
				//So the OID should have changed, but client doesn't know unknown, so this mapping was preserved in SessionInstance.MapOids.
				if (data.OID < 0)
				{
					// A negative OID with no mapping is kept as is. A mapped one replaces data.OID
					// on the passed contract object itself; for example, -5 mapped to 1234 makes
					// SetOid and the caller's data both see 1234.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				// The OID must be set before the cache calls below, which key on it.
				SetOid(data.OID);

            // Strings are copied as given, so a null from the server is stored as null, not as "".
            _fieldRecipeDisplayPath = data.RecipeDisplayPath;
            _fieldDownloadTimeStamp = data.DownloadTimeStamp;
            _fieldRecipeTimeStamp = data.RecipeTimeStamp;
            _fieldProductionScheduleDisplayName = data.ProductionScheduleDisplayName;
            _fieldProductionScheduleElementID = data.ProductionScheduleElementID;
            _fieldJobDisplayName = data.JobDisplayName;
            _fieldLineDisplayName = data.LineDisplayName;
            _fieldDownloadableDeviceDataGUID = data.DownloadableDeviceDataGUID;
            _fieldLineJobGUID = data.LineJobGUID;
            _fieldIsStopped = data.IsStopped;
            _fieldIsDeactivated = data.IsDeactivated;
            // Casting an int to an enum does no validation. An int with no named member is stored
            // as that number.
            _fieldConveyorMode = (ProxyBizTypes.ConveyorMode)data.ConveyorMode_Int;
            _fieldTeachMode = (ProxyBizTypes.RecipeDownloadTeachMode)data.TeachMode_Int;
            _fieldDownloadMode = (ProxyBizTypes.RecipeDownloadMode)data.DownloadMode_Int;
				//Added to ObjectCache instantly for easier access by other objects.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				// Base data is loaded after this type's fields and after the newly-created cache
				// entry.
				base.LoadData(data);
				if (IsResourceObject) {
					// Resource objects are also registered as static non-server entries, the same
					// call the deserialization callback makes.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(ObjectType.LastDownloadRecipeData);
				// The hook receives the raw contract data before IsLoaded turns true.
				OnLoadDataComplete(data);
				// Set last, so a concurrent reader waiting on LockObject sees a complete object.
				IsLoaded = true;
			}
		}
		#endregion
		#region Reload()
		/// <summary>
		/// Fetches the current state by OID, ParentId and ServerObjectId and passes it to LoadData.
		/// For a resource object that is already loaded, LoadData returns at once and the fetched
		/// data is not applied.
		/// </summary>
		public override void Reload() {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData.Reload()");
			}
			// Same retry loop as the setters, but with no TransactionScope, since nothing is
			// recorded for rollback.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
				try {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                        continue;
                    }
                    // A fresh contract object on each successful attempt. It passes through
                    // LoadData, which may remap a negative OID.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException e) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
                catch (System.Net.Sockets.SocketException e) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e) {
					Logger.DoLog("LastDownloadRecipeData.Reload(): Got exception!", Logger.LogLevel.PrettyCritical, e);
					// Non-communication exceptions are logged and rethrown, leaving the fields as
					// they were before the reload.
					throw;
				}
			}
		}
		#endregion

		#region ProcessCreateNotification
        /// <summary>
        /// Processes the create notification. This should only be caled by clientsession
        /// </summary>
        /// <param name="notificationCreate">notification</param>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			// Create notifications go to the OnCustomProcessCreateNotification hook. This type
			// builds no sub-objects of its own here.
			OnCustomProcessCreateNotification(notificationCreate);

		}
		#endregion

		#region ProcessDeleteSubObjectNotification
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// Returns whatever the hook reports. This type has no sub-object fields of its own to
			// remove.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		#endregion
		#region ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Notifications change the fields directly: no server call, no rollback entry and no
			// TransactionScope, unlike the setters. Packets apply in list order, so a later packet
			// for the same property wins.
			foreach (var packet in notificationUpdate.Packets)
			{
				// The version travels with each packet and is handed to SetVersionAndUpdate with
				// the field.
				int version = packet.Version;
			    // The packet's int id is cast to PropertyId. Ids not listed fall to the default
			    // case and go to OnCustomProcessUpdateNotification.
			    switch ((PropertyId)packet.PropertyId_Int) { 
			        case PropertyId.LastDownloadRecipeData_RecipeDisplayPath:
			            // The field is passed by ref, so SetVersionAndUpdate decides whether to
			            // store the new value. The (string) cast accepts null.
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_RecipeDisplayPath, version, ref _fieldRecipeDisplayPath, (string)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_DownloadTimeStamp:
						// This case reads the packet's DateTimeValue instead of NewValue and
						// assigns the field directly, without passing the version.
						_fieldDownloadTimeStamp = packet.DateTimeValue;
			            break;
			        case PropertyId.LastDownloadRecipeData_RecipeTimeStamp:
			            // The (double) unboxing cast needs a boxed double. A boxed int or float
			            // would throw InvalidCastException.
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_RecipeTimeStamp, version, ref _fieldRecipeTimeStamp, (double)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_ProductionScheduleDisplayName:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_ProductionScheduleDisplayName, version, ref _fieldProductionScheduleDisplayName, (string)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_ProductionScheduleElementID:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_ProductionScheduleElementID, version, ref _fieldProductionScheduleElementID, (string)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_JobDisplayName:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_JobDisplayName, version, ref _fieldJobDisplayName, (string)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_LineDisplayName:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_LineDisplayName, version, ref _fieldLineDisplayName, (string)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_DownloadableDeviceDataGUID:
			            // Updates the field behind both DownloadableDeviceDataGUID and the
			            // StationDataGUID alias.
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_DownloadableDeviceDataGUID, version, ref _fieldDownloadableDeviceDataGUID, (string)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_LineJobGUID:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_LineJobGUID, version, ref _fieldLineJobGUID, (string)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_IsStopped:
			            // The (bool) unboxing cast throws on null or on any non-bool value.
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_IsStopped, version, ref _fieldIsStopped, (bool)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_IsDeactivated:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_IsDeactivated, version, ref _fieldIsDeactivated, (bool)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_ConveyorMode:
			            // Unboxing to the enum succeeds when NewValue holds this enum or a boxed
			            // value of its underlying integer type. Other boxed types throw.
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_ConveyorMode, version, ref _fieldConveyorMode, (ProxyBizTypes.ConveyorMode)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_TeachMode:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_TeachMode, version, ref _fieldTeachMode, (ProxyBizTypes.RecipeDownloadTeachMode)packet.NewValue); 
			        break;
			        case PropertyId.LastDownloadRecipeData_DownloadMode:
			            SetVersionAndUpdate(PropertyId.LastDownloadRecipeData_DownloadMode, version, ref _fieldDownloadMode, (ProxyBizTypes.RecipeDownloadMode)packet.NewValue); 
			        break;
			        default:
			            // Ids this type does not know are handed to the hook, packet by packet.
			            OnCustomProcessUpdateNotification(packet);
			            break;
			    }
			}
		}
		#endregion

		#region FindObject
		/// <summary>
		/// Logging wrapper around InternalFindObject. The finally block runs even when the search
		/// throws; result is then still null, so "did not find" is logged before the exception is
		/// rethrown.
		/// </summary>
		public override IObject FindObject( Int32 nOid ) {
			IObject result = null;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData[{1}]:FindObject({0})", nOid, OID);
			}
			try {
				result = InternalFindObject(nOid);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.FindObject(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
			finally {
				if (result != null) {
					// Logs the runtime type name of the object found, which can differ from this
					// class.
					Logger.DoLog("LastDownloadRecipeData[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
				} else {
					Logger.DoLog("LastDownloadRecipeData[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			
			return result;
		}
		#endregion
		#region FindObjectDeep
		/// <summary>
		/// Same wrapper pattern for the deep search, including the finally log on failure.
		/// </summary>
		public override IObject FindObjectDeep( Int32 nOid ) {
			IObject result = null;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try {
				// The deep variant checks this object's OID and then defers to
				// OnInternalFindObjectDeep.
				result = InternalFindObjectDeep(nOid);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.FindObjectDeep(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
			finally {
				if (result != null) {
					Logger.DoLog("LastDownloadRecipeData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
				} else {
					Logger.DoLog("LastDownloadRecipeData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			
			return result;
		}
		#endregion

		#region GetChildServerObjects
		/// <param name="bOnlyIncludeLoaded">flag indicating if only loaded objects should be included</param>
		/// <param name="nHierarchyLevel">The current number of recursions</param>
		/// <param name="dictServerObjects">Dict to add server objects to, associated with hierarchy level.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            // Checked before any logging, so a null dictionary fails at once. The hierarchy level
            // is passed on and incremented inside InternalGetChildServerObjects.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.GetChildServerObjects(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
			finally {
				// Written on every exit, even with debug logging off. The count is the
				// dictionary's total, including entries the caller added before this call.
				Logger.DoLog("LastDownloadRecipeData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		#endregion
		#region GetChildSubObjects
		public override void GetChildSubObjects(List<IObject> childObjects) {
			// The null check is made here; InternalGetChildSubObjects adds to the list without
			// checking.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");
			try {
                InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.GetChildSubObjects(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
		}
		#endregion

		#region FindServerObject
		/// <summary>
		/// Logging wrapper around InternalFindServerObject. The finally block logs "did not find"
		/// if the search throws.
		/// </summary>
		public override IObject FindServerObject( Int32 nServerObjectId ) {
			IObject result = null;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try {
				result = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.FindServerObject(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
			finally {
				if (result != null) {
					Logger.DoLog("LastDownloadRecipeData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
				} else {
					Logger.DoLog("LastDownloadRecipeData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			
			return result;
		}
		#endregion
		#region IsReferencedInHierarchy(Int32 nOid)
		/// <summary>
		/// Logging wrapper. On an exception, result is still false when the finally block logs it.
		/// </summary>
		public override bool IsReferencedInHierarchy( Int32 nOid ) {
			bool result = false;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting LastDownloadRecipeData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try {
				// True as soon as the OID is this object's own. Otherwise the answer comes from
				// the hook.
				result = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
			finally {
				Logger.DoLog("LastDownloadRecipeData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
			}
			
			return result;
			}
		#endregion

		#endregion

		#region Undo

		/// <summary>
		/// Applies the first UndoProperty of the operation to the local field only. No server call
		/// is made, so the server keeps the value from the last successful setter.
		/// </summary>
		void IUndo.Undo(UndoOperation operation) {
			// Only index 0 is read. Any further entries in the operation are not handled by this
			// method.
			UndoProperty undoProperty = operation[0];
			PropertyId id = undoProperty.Id;
			object value = undoProperty.Value;

			// Each case swaps values. For example, field "B" with recorded "A" becomes field "A"
			// with recorded "B", so applying the same operation again brings back "B".
			switch (id) { 
				case PropertyId.LastDownloadRecipeData_RecipeDisplayPath:
					// Logs the current field value and the recorded value before the swap.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRecipeDisplayPath + "] Orig Value = [" + value + "].", "Undo");
					object objRecipeDisplayPath = _fieldRecipeDisplayPath;
					_fieldRecipeDisplayPath = (string)value;
					// The value is swapped with the current field value and stored back into the
					// operation after the switch.
					value = objRecipeDisplayPath;
					break;
				case PropertyId.LastDownloadRecipeData_DownloadTimeStamp:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldDownloadTimeStamp + "] Orig Value = [" + value + "].", "Undo");
					object objDownloadTimeStamp = _fieldDownloadTimeStamp;
					// Unboxing casts: a null recorded value throws for the value-type cases
					// (DateTime, double, bool, the enums) but is accepted by the string cases.
					_fieldDownloadTimeStamp = (System.DateTime)value;
					value = objDownloadTimeStamp;
					break;
				case PropertyId.LastDownloadRecipeData_RecipeTimeStamp:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRecipeTimeStamp + "] Orig Value = [" + value + "].", "Undo");
					object objRecipeTimeStamp = _fieldRecipeTimeStamp;
					_fieldRecipeTimeStamp = (double)value;
					value = objRecipeTimeStamp;
					break;
				case PropertyId.LastDownloadRecipeData_ProductionScheduleDisplayName:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldProductionScheduleDisplayName + "] Orig Value = [" + value + "].", "Undo");
					object objProductionScheduleDisplayName = _fieldProductionScheduleDisplayName;
					_fieldProductionScheduleDisplayName = (string)value;
					value = objProductionScheduleDisplayName;
					break;
				case PropertyId.LastDownloadRecipeData_ProductionScheduleElementID:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldProductionScheduleElementID + "] Orig Value = [" + value + "].", "Undo");
					object objProductionScheduleElementID = _fieldProductionScheduleElementID;
					_fieldProductionScheduleElementID = (string)value;
					value = objProductionScheduleElementID;
					break;
				case PropertyId.LastDownloadRecipeData_JobDisplayName:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldJobDisplayName + "] Orig Value = [" + value + "].", "Undo");
					object objJobDisplayName = _fieldJobDisplayName;
					_fieldJobDisplayName = (string)value;
					value = objJobDisplayName;
					break;
				case PropertyId.LastDownloadRecipeData_LineDisplayName:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLineDisplayName + "] Orig Value = [" + value + "].", "Undo");
					object objLineDisplayName = _fieldLineDisplayName;
					_fieldLineDisplayName = (string)value;
					value = objLineDisplayName;
					break;
				case PropertyId.LastDownloadRecipeData_DownloadableDeviceDataGUID:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldDownloadableDeviceDataGUID + "] Orig Value = [" + value + "].", "Undo");
					object objDownloadableDeviceDataGUID = _fieldDownloadableDeviceDataGUID;
					// Restoring this field also changes what StationDataGUID returns, since both
					// share it.
					_fieldDownloadableDeviceDataGUID = (string)value;
					value = objDownloadableDeviceDataGUID;
					break;
				case PropertyId.LastDownloadRecipeData_LineJobGUID:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLineJobGUID + "] Orig Value = [" + value + "].", "Undo");
					object objLineJobGUID = _fieldLineJobGUID;
					_fieldLineJobGUID = (string)value;
					value = objLineJobGUID;
					break;
				case PropertyId.LastDownloadRecipeData_IsStopped:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldIsStopped + "] Orig Value = [" + value + "].", "Undo");
					object objIsStopped = _fieldIsStopped;
					_fieldIsStopped = (bool)value;
					value = objIsStopped;
					break;
				case PropertyId.LastDownloadRecipeData_IsDeactivated:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldIsDeactivated + "] Orig Value = [" + value + "].", "Undo");
					object objIsDeactivated = _fieldIsDeactivated;
					_fieldIsDeactivated = (bool)value;
					value = objIsDeactivated;
					break;
				case PropertyId.LastDownloadRecipeData_ConveyorMode:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldConveyorMode + "] Orig Value = [" + value + "].", "Undo");
					object objConveyorMode = _fieldConveyorMode;
					// The recorded enum is cast back without validation, as in LoadData.
					_fieldConveyorMode = (ProxyBizTypes.ConveyorMode)value;
					value = objConveyorMode;
					break;
				case PropertyId.LastDownloadRecipeData_TeachMode:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTeachMode + "] Orig Value = [" + value + "].", "Undo");
					object objTeachMode = _fieldTeachMode;
					_fieldTeachMode = (ProxyBizTypes.RecipeDownloadTeachMode)value;
					value = objTeachMode;
					break;
				case PropertyId.LastDownloadRecipeData_DownloadMode:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldDownloadMode + "] Orig Value = [" + value + "].", "Undo");
					object objDownloadMode = _fieldDownloadMode;
					_fieldDownloadMode = (ProxyBizTypes.RecipeDownloadMode)value;
					value = objDownloadMode;
					break;
				default: 
					// Unknown ids go to OnCustomUndo, whose return value is stored back like the
					// swapped values above.
					value = OnCustomUndo(id, value);
					break;
			}
			// Writing the swapped value back is what lets the same operation act as a redo.
			undoProperty.Value = value;
		}
		#endregion

		#region Internal Find and GetChildren
        #region InternalFindObject
        /// <summary>
        /// Internal Find of the object by Oid.
        /// </summary>
        /// <param name="nOid">OID of the object to find</param>
        /// <returns>Instance of the requested object</returns>
		public override IObject InternalFindObject(Int32 nOid) {
			// Matches this object by OID first, then asks the OnInternalFindObject hook. A hook
			// that returns null gives a null result.
			IObject result = null;
			try {
				// The self-match returns from inside the try, so the hook is not called in that
				// case.
				if (OID == nOid) {
					return this;
				}
				result = OnInternalFindObject(nOid);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.InternalFindObject(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
			return result;
		}
		#endregion
		#region InternalFindObjectDeep
		public override IObject InternalFindObjectDeep(Int32 nOid) {
			try {
				IObject result = null;
				// Same self-check as InternalFindObject before the deep hook is asked.
				if (OID == nOid) {
					return this;
				}
				result = OnInternalFindObjectDeep(nOid);
				return result;
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
		}
		#endregion

		#region InternalFindServerObject
		public override IObject InternalFindServerObject(int nServerObjectId) {
			try {
				IObject result = null;
				// No OID self-check here: the server-object search depends entirely on the hook.
				result = OnInternalFindServerObject(nServerObjectId);
				return result;
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.InternalFindServerObject(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
		}
		#endregion
		#region InternalGetChildServerObjects
		/// <param name="bOnlyIncludeLoaded">flag indicating if only loaded objects should be included</param>
		/// <param name="nHierarchyLevel">The current number of recursions</param>
		/// <param name="dictServerObjects">Dict to add server objects to, associated with hierarchy level.</param>
		public override void InternalGetChildServerObjects( bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects ) {
			try {
				// The level is a value parameter, so only the hook sees the increment. Called with
				// 2, the hook gets 3 and the caller still holds 2.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
		}
		#endregion
		#region InternalGetChildSubObjects
		public override void InternalGetChildSubObjects(List<IObject> childObjects) {
			try {
				// This object is added before the hook appends its sub-objects, so it comes first
				// in its part of the list. A null list throws here, since only the public wrapper
				// checks for null.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
		}
		#endregion

		#region InternalIsReferencedInHierarchy(Int32 nOid)
		public override bool InternalIsReferencedInHierarchy( Int32 nOid ) {
			try {
				// An OID equal to this object's own counts as referenced before the hook is asked.
				if (OID == nOid) {
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e) {
				Logger.DoLog("LastDownloadRecipeData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.PrettyCritical, e);
				throw;
			}
		}
		#endregion
		#endregion
	}
}
