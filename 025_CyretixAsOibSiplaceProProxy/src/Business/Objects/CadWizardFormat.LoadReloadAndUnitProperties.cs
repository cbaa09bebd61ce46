/*
 * Keeps a local copy of a CadWizardFormat server object's settings and writes changes back to the
 * server through a channel. LoadData copies a contract data object into the private fields under
 * LockObject, registers the instance in the session's object cache and merges the two string
 * dictionaries from change records. Reload fetches fresh data from the channel and hands it to
 * LoadData, retrying communication failures. Each property setter sends the new value to the
 * server first, then records the old value with RollbackManager and updates the field, all inside
 * a TransactionScope. For non-resource objects, the dictionary event handlers forward each add,
 * remove or clear to the server.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   #region

   using System;
   using System.Collections.Generic;
   using System.ServiceModel;
   using System.Net.Sockets;
   using System.ComponentModel;
   using System.Runtime.Serialization;

   using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

   using Cyretix.As.Oib.SiplacePro.Proxy.Types;
   using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
   using Cyretix.As.Oib.Common.Proxy.Logging;

   #endregion

   public sealed partial class CadWizardFormat: ServerObjectBase, IDeserializationCallback, IProxy, IUndo
   {
      #region Non-Public Methods

      /// <summary>
      /// Method to load data
      /// </summary>
      /// <param name="data">Data object used to load all proxy fields</param>
      internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CadWizardFormat data)
      {
         // All loading runs under LockObject, so concurrent calls to LoadData on the same instance
         // run one after another and never interleave field writes.
         lock (LockObject)
         {
            Logger.DoLog("Loading CadWizardFormat with OID: {0}", data.OID);
            // An object that is already loaded and is a resource object is never refreshed; the
            // call only logs and returns, leaving every field as it was.
            if (IsLoaded && IsResourceObject)
            {
               return;
            }
            // IsLoaded stays false until the end of the method, so if any step below throws, the
            // object is left marked as not loaded.
            IsLoaded = false;

            // A negative OID is swapped for its mapped value when SessionInstance.MapOids has an
            // entry for it, e.g. data.OID -5 mapped to 1200 gives SetOid(1200); a negative OID
            // with no entry is kept as it is.
            if (data.OID < 0)
            {
               if (SessionInstance.MapOids.ContainsKey(data.OID))
               {
                  data.OID = SessionInstance.MapOids[data.OID];
               }
            }
            // The OID must be final before the cache registration, because AddNamedObject keys the
            // instance by OID.
            SetOid(data.OID);
            SessionInstance.ObjectCache.AddNamedObject(OID, this);

            // Scalar fields are assigned directly, bypassing the property setters, so loading
            // never calls the server and never creates rollback entries.
            _fieldBottomOffsetX = data.BottomOffsetX;
            _fieldBottomOffsetY = data.BottomOffsetY;
            _fieldUnitType = data.UnitType;
            _fieldUnitMultiplier = data.UnitMultiplier;
            _fieldCreateComponent = data.CreateComponent;
            _fieldCreatePackageForm = data.CreatePackageForm;
            _fieldLegalChars = data.LegalChars;
            _fieldCommentLine = data.CommentLine;
            _fieldRadix = data.Radix;
            _fieldRefDesPos = data.RefDesPos;
            _fieldComponentPos = data.ComponentPos;
            _fieldPackageFormPos = data.PackageFormPos;
            _fieldXPosition = data.XPosition;
            _fieldYPosition = data.YPosition;
            _fieldAnglePosition = data.AnglePosition;
            _fieldSidePos = data.SidePos;
            _fieldCommentPos = data.CommentPos;
            _fieldTopName = data.TopName;
            _fieldBottomName = data.BottomName;
            // The integer is cast straight to the enum; C# does not check the range, so an
            // undefined number is stored as it is.
            _fieldTopRotateDirection = (RotationDirection) data.TopRotateDirection_Int;
            _fieldBottomRotateDirection = (RotationDirection) data.BottomRotateDirection_Int;
            _fieldTopAngleOffset = data.TopAngleOffset;
            _fieldBottomAngleOffset = data.BottomAngleOffset;
            _fieldTopSideOrient = data.TopSideOrient;
            _fieldBottomSideOrient = data.BottomSideOrient;
            _fieldTCDAO = data.TCDAO;
            _fieldFieldDelimiter = data.FieldDelimiter;
            _fieldComponentFolder = data.ComponentFolder;
            _fieldPackageFormFolder = data.PackageFormFolder;
            _fieldComponentReadFolder = data.ComponentReadFolder;
            _fieldComponentShapeReadFolder = data.ComponentShapeReadFolder;
            _fieldCADShape = data.CADShape;
            _fieldCADDescription = data.CADDescription;
            _fieldComponentDescription = data.ComponentDescription;
            _fieldCADShapePos = data.CADShapePos;
            _fieldCADDescriptionPos = data.CADDescriptionPos;
            _fieldComponentDescriptionPos = data.ComponentDescriptionPos;
            _fieldLevelPos = data.LevelPos;
            _fieldOmitPos = data.OmitPos;
            _fieldExlusivePos = data.ExlusivePos;
            _fieldBarcode1Pos = data.Barcode1Pos;
            _fieldBarcode2Pos = data.Barcode2Pos;
            _fieldBarcode3Pos = data.Barcode3Pos;
            _fieldBarcode4Pos = data.Barcode4Pos;
            _fieldBarcode5Pos = data.Barcode5Pos;
            _fieldBarcode6Pos = data.Barcode6Pos;
            _fieldTransparentPos = data.TransparentPos;
            _fieldMappingDataPos = data.MappingDataPos;
            _fieldTopOffsetX = data.TopOffsetX;
            _fieldTopOffsetY = data.TopOffsetY;
            _fieldMatchComponentsRecursively = data.MatchComponentsRecursively;
            _fieldMatchComponentShapesRecursively = data.MatchComponentShapesRecursively;
            
         	// The base class loads its own part of the data after the fields of this class are
         	// set.
         	base.LoadData(data);

			// Create Proxies for Associations
			if (_fieldIllegalChars == null)
			{
				// First load: the dictionary proxy is created once and then filled; on later loads
				// the existing proxy is merged in place instead of replaced.
				var boolList = new List<bool> { false };
				// Resource objects get a proxy with no association id and no handlers, so their
				// dictionary changes are never forwarded to the server by this class.
				if (IsResourceObject)
				{
				_fieldIllegalChars = new DictionaryProxy<string, string>(SessionInstance, this, false, boolList);
			}
			else
			{
				// Other objects bind the proxy to the association id and attach the three handlers
				// below, which send each add, remove or clear to the server.
				_fieldIllegalChars = new DictionaryProxy<string, string>(SessionInstance, this, AssociationId.CadWizardFormat_m_spIllegalChars, false, boolList);
				_fieldIllegalChars.DictionaryAdding += OnIllegalCharsAdding;
				_fieldIllegalChars.DictionaryRemoving += OnIllegalCharsRemoving;
				_fieldIllegalChars.DictionaryClearing += OnIllegalCharsClearing;
			}
				// Each change record maps a dictionary key to a pair whose Key is the record state
				// and whose Value is the dictionary value; AddInternal stores both.
				if (data.IllegalChars_CR != null)
				{
					foreach (var kvp in data.IllegalChars_CR)
					{
						var myKey = kvp.Key;
						var myValue = kvp.Value.Value;
						var myState = kvp.Value.Key;
						_fieldIllegalChars.AddInternal(myKey, myValue, myState);
					}
				}
			}
			else
			{
				// Merge on reload: a null record set clears the dictionary, otherwise entries are
				// matched against the incoming records.
				if (data.IllegalChars_CR != null)
				{
					// The returned keys are removed after the loop below; it is built before the
					// loop so that keys touched in the loop can still be taken out of it.
					var itemsToRemove = CollectionHelper.GetItemsToBeRemovedSimple<string, string, string, string>(ref _fieldIllegalChars, data.IllegalChars_CR);
					foreach (var kvp in data.IllegalChars_CR)
					{
						var myKey = kvp.Key;
						var myValue = kvp.Value.Value;
						var myState = kvp.Value.Key;
						// An entry that already has the same key and state is left as it is.
						if (_fieldIllegalChars.ContainsCollectionRecord(myKey, myState)) continue;
						// A key present with a different state is removed and added again, and it
						// is taken out of itemsToRemove so the final loop does not delete the
						// fresh entry, e.g. key "x" held with state s1 but received with s2 ends
						// up as a single entry with s2.
						if (_fieldIllegalChars.ContainsKey(myKey))
						{
							_fieldIllegalChars.RemoveInternal(myKey);
							itemsToRemove.Remove(myKey);
						}
						_fieldIllegalChars.AddInternal(myKey, myValue, myState);
					}
					// Keys still in itemsToRemove are removed with RemoveInternal.
					foreach (var item in itemsToRemove)
					{
						_fieldIllegalChars.RemoveInternal(item);
					}
				}
				else
				{
					// With no incoming records, the whole dictionary is emptied locally through
					// ClearInternal.
					_fieldIllegalChars.ClearInternal();
				}
			}
			// Same create-or-merge steps as for IllegalChars, applied to the SystemIllegalChars
			// dictionary with its own association id and handlers.
			if (_fieldSystemIllegalChars == null)
			{
				var boolList = new List<bool> { false };
				if (IsResourceObject)
				{
				_fieldSystemIllegalChars = new DictionaryProxy<string, string>(SessionInstance, this, false, boolList);
			}
			else
			{
				_fieldSystemIllegalChars = new DictionaryProxy<string, string>(SessionInstance, this, AssociationId.CadWizardFormat_m_spSystemIllegalChars, false, boolList);
				_fieldSystemIllegalChars.DictionaryAdding += OnSystemIllegalCharsAdding;
				_fieldSystemIllegalChars.DictionaryRemoving += OnSystemIllegalCharsRemoving;
				_fieldSystemIllegalChars.DictionaryClearing += OnSystemIllegalCharsClearing;
			}
				if (data.SystemIllegalChars_CR != null)
				{
					foreach (var kvp in data.SystemIllegalChars_CR)
					{
						var myKey = kvp.Key;
						var myValue = kvp.Value.Value;
						var myState = kvp.Value.Key;
						_fieldSystemIllegalChars.AddInternal(myKey, myValue, myState);
					}
				}
			}
			else
			{
				if (data.SystemIllegalChars_CR != null)
				{
					var itemsToRemove = CollectionHelper.GetItemsToBeRemovedSimple<string, string, string, string>(ref _fieldSystemIllegalChars, data.SystemIllegalChars_CR);
					foreach (var kvp in data.SystemIllegalChars_CR)
					{
						var myKey = kvp.Key;
						var myValue = kvp.Value.Value;
						var myState = kvp.Value.Key;
						if (_fieldSystemIllegalChars.ContainsCollectionRecord(myKey, myState)) continue;
						if (_fieldSystemIllegalChars.ContainsKey(myKey))
						{
							_fieldSystemIllegalChars.RemoveInternal(myKey);
							itemsToRemove.Remove(myKey);
						}
						_fieldSystemIllegalChars.AddInternal(myKey, myValue, myState);
					}
					foreach (var item in itemsToRemove)
					{
						_fieldSystemIllegalChars.RemoveInternal(item);
					}
				}
				else
				{
					_fieldSystemIllegalChars.ClearInternal();
				}
			}
			// The mapping-rules association keeps only its OID; the cached object is set to null
			// so it is no longer used after the reload.
			_fieldMappingRulesId.SetOID(data.MappingRules, SessionInstance);
			_fieldMappingRules = null;
				// The object type is set after all fields and dictionaries are filled, just before
				// OnLoadDataComplete.
				UpdateObjectType(ObjectType.CadWizardFormat);	
            // OnLoadDataComplete receives the raw data after every field is set; IsLoaded becomes
            // true only after it returns.
            OnLoadDataComplete(data);
            IsLoaded = true;

         }
      }

		/// <summary>
		/// Fetches this object's current state from the server by OID and reloads every field
		/// through LoadData.
		/// </summary>
		public override void Reload()
		{
			// The counter is passed by reference to the helpers below, so the loop sees any change
			// they make to it; the loop ends once it reaches MaxNumberOfRetryAttempts.
			int retryAttemptCount = 0;

			while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
			{

				try
				{
					// While the session marks the service as down and is not initializing, no load
					// is tried; the helper checks the connection instead.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// If the loop ends because the counter reached its limit, the method
						// returns without having loaded any data and without throwing.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
					}
					else
					{
						// The channel load and LoadData run only in this branch; success marks the
						// service alive and leaves the method.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CadWizardFormat data = GetChannel().LoadNi(OID);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException ex)
				{
					// Communication and socket failures go to the shared handler, which gets the
					// counter by reference, and the loop then tries again.
					ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					// Any other exception is logged and rethrown, which ends the retry loop at
					// once.
					Logger.DoLog("CadWizardFormat.Reload(): Got exception!", Logger.LogLevel.Err, ex);
					throw;
				}
			}

		}

      #region Event Handlers
      /// <summary>
      /// Dictionary prepublish adding event executed against the machine
      /// </summary>
      /// <param name="sender">The object that sent the event</param>
      /// <param name="args">The event arguments</param>
      int OnIllegalCharsAdding(object sender, DictionaryChangeArgs args)
      {
		 // Returns whatever IllegalCharsAdd2 gives back; -1 is returned only if the call throws,
		 // and then the exception leaves the method anyway.
		 var returnValue = -1;
		 using(var scope = new TransactionScope(SessionInstance))
			{
				// Commit is reached only when the channel call returns normally; an exception
				// leaves the using block without a commit.
				returnValue = GetChannel().IllegalCharsAdd2(OID, (String)args.Key, (String)args.Value);
				scope.Commit();
			}
			return returnValue;

      }
      /// <summary>
      /// Dictionary prepublish removing event executed against the machine
      /// </summary>
      /// <param name="sender">The object that sent the event</param>
      /// <param name="args">The event arguments</param>
      int OnIllegalCharsRemoving(object sender, DictionaryChangeArgs args)
      {
		 // This handler always returns -1, because the channel remove call gives no result.
		 var returnValue = -1;
		 using(var scope = new TransactionScope(SessionInstance))
			{
				GetChannel().IllegalCharsRemove(OID, (String)args.Key);
				scope.Commit();
			}
			return returnValue;

      }
      /// <summary>
      /// Dictionary prepublish clearing event executed against the machine
      /// </summary>
      /// <param name="sender">The object that sent the event</param>
      /// <param name="args">The event arguments</param>
      int OnIllegalCharsClearing(object sender, DictionaryChangeArgs args)
      {
		 var returnValue = -1;
		 using(var scope = new TransactionScope(SessionInstance))
			{
				// Clears the whole dictionary on the server for this OID; the handler returns -1.
				GetChannel().IllegalCharsClear(OID);
				scope.Commit();
			}
			return returnValue;

      }

      /// <summary>
      /// Dictionary prepublish adding event executed against the machine
      /// </summary>
      /// <param name="sender">The object that sent the event</param>
      /// <param name="args">The event arguments</param>
      int OnSystemIllegalCharsAdding(object sender, DictionaryChangeArgs args)
      {
		 // Like OnIllegalCharsAdding, but for the SystemIllegalChars dictionary.
		 var returnValue = -1;
		 using(var scope = new TransactionScope(SessionInstance))
			{
				// The server result is passed back unchanged to the caller of the event.
				returnValue = GetChannel().SystemIllegalCharsAdd2(OID, (String)args.Key, (String)args.Value);
				scope.Commit();
			}
			return returnValue;

      }
      /// <summary>
      /// Dictionary prepublish removing event executed against the machine
      /// </summary>
      /// <param name="sender">The object that sent the event</param>
      /// <param name="args">The event arguments</param>
      int OnSystemIllegalCharsRemoving(object sender, DictionaryChangeArgs args)
      {
		 var returnValue = -1;
		 using(var scope = new TransactionScope(SessionInstance))
			{
				// Removes one key from the server-side SystemIllegalChars and always returns -1.
				GetChannel().SystemIllegalCharsRemove(OID, (String)args.Key);
				scope.Commit();
			}
			return returnValue;

      }
      /// <summary>
      /// Dictionary prepublish clearing event executed against the machine
      /// </summary>
      /// <param name="sender">The object that sent the event</param>
      /// <param name="args">The event arguments</param>
      int OnSystemIllegalCharsClearing(object sender, DictionaryChangeArgs args)
      {
		 var returnValue = -1;
		 using(var scope = new TransactionScope(SessionInstance))
			{
				// Clears the server-side SystemIllegalChars for this OID inside its own scope;
				// returns -1.
				GetChannel().SystemIllegalCharsClear(OID);
				scope.Commit();
			}
			return returnValue;

      }
      #endregion
      #endregion
      #region Properties

      /// <summary>
      /// Corrective positioning required to translate placement list x values for the bottom side of a Board imported via CAD file to SIPLACE Pro (not all Boards have bottom sides).
      /// </summary>
      [Model(true)]
      [Documentation("Corrective positioning required to translate placement list x values for the bottom side of a Board imported via CAD file to SIPLACE Pro (not all Boards have bottom sides).")]
      [DefaultValue(0)]
      [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
      public Double BottomOffsetX
      {
         // The getter returns the last loaded or written value and never calls the server.
         get{ return _fieldBottomOffsetX; }
         set
         {
            // Double.Equals compares exactly, so an unchanged value makes no server call and no
            // rollback entry, while 1.0 versus 1.0000001 still counts as a change.
            if (_fieldBottomOffsetX.Equals(value)) return;
            // The scope wraps the whole retry loop, so all retries belong to the one commit at the
            // end.
            using(var scope = new TransactionScope(SessionInstance)) 
			{
				// Same retry pattern as Reload: the service state is checked, the helpers get the
				// counter by reference, and unexpected exceptions are logged and rethrown.
				int retryAttemptCount = 0;

				while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{

					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
						}
						else
						{
							// The server is updated first; if it throws, the rollback entry and
							// the local field stay untouched.
							GetChannel().set_BottomOffsetX(OID, value);
            // RollbackManager gets the old value before the field is overwritten, so undo can
            // restore it.
            RollbackManager.Set(_fieldBottomOffsetX, PropertyId.CadWizardFormat_BottomOffsetX, this);
            _fieldBottomOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("CadWizardFormat:double BottomOffsetX: Got exception!", Logger.LogLevel.Err, ex);
						throw;
					}
				}

            // Commit runs after the loop ends by break or by the counter reaching its limit; an
            // exception thrown out of the loop skips it.
            scope.Commit();
			}

         }
      }

      /// <summary>
      /// Corrective positioning required to translate placement list y values for the bottom side of a board imported via CAD file to SIPLACE Pro (not all boards have bottom sides).
      /// </summary>
      [Model(true)]
      [Documentation("Corrective positioning required to translate placement list y values for the bottom side of a board imported via CAD file to SIPLACE Pro (not all boards have bottom sides).")]
      [DefaultValue(0)]
      [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
      public Double BottomOffsetY
      {
         get{ return _fieldBottomOffsetY; }
         set
         {
            // Same write path as BottomOffsetX: exact comparison, server call, rollback of the old
            // value, then the field.
            if (_fieldBottomOffsetY.Equals(value)) return;
            using(var scope = new TransactionScope(SessionInstance)) 
			{
				int retryAttemptCount = 0;

				while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{

					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
						}
						else
						{
							// The order of server call, rollback entry and field update must stay
							// the same so that a failed call changes nothing locally.
							GetChannel().set_BottomOffsetY(OID, value);
            RollbackManager.Set(_fieldBottomOffsetY, PropertyId.CadWizardFormat_BottomOffsetY, this);
            _fieldBottomOffsetY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("CadWizardFormat:double BottomOffsetY: Got exception!", Logger.LogLevel.Err, ex);
						throw;
					}
				}

            scope.Commit();
			}

         }
      }

      /// <summary>
      /// User-defined conversion factors for different unit formats (e.g., mm, inch, mil).  Default = 0
      /// </summary>
      [Model(true)]
      [Documentation("User-defined conversion factors for different unit formats (e.g., mm, inch, mil).  Default = 0")]
      [DefaultValue(0)]
      [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
      public Int32 UnitType
      {
         get{ return _fieldUnitType; }
         set
         {
            // Integer comparison; an equal value returns at once without opening a scope.
            if (_fieldUnitType.Equals(value)) return;
            using(var scope = new TransactionScope(SessionInstance)) 
			{
				int retryAttemptCount = 0;

				while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{

					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
						}
						else
						{
							// The value is sent unchecked; any range rule is left to the server.
							GetChannel().set_UnitType(OID, value);
            RollbackManager.Set(_fieldUnitType, PropertyId.CadWizardFormat_UnitType, this);
            _fieldUnitType = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("CadWizardFormat:int UnitType: Got exception!", Logger.LogLevel.Err, ex);
						throw;
					}
				}

            scope.Commit();
			}

         }
      }

      /// <summary>
      /// This user-defined value affects the visual representation of your data in SIPLACE Pro Desk editors by changing x and y coordinates of depicted figures.  For instance, if you desired to view a component shape with more detail, use factors greater than 1.0.
      /// </summary>
      [Model(true)]
      [Documentation("This user-defined value affects the visual representation of your data in SIPLACE Pro Desk editors by changing x and y coordinates of depicted figures.  For instance, if you desired to view a component shape with more detail, use factors greater than 1.0.")]
      [DefaultValue(1)]
      [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
      public Double UnitMultiplier
      {
         get{ return _fieldUnitMultiplier; }
         set
         {
            // The default of 1 comes from the attribute; loading overwrites it with the server
            // value, and only a different value is written back.
            if (_fieldUnitMultiplier.Equals(value)) return;
            using(var scope = new TransactionScope(SessionInstance)) 
			{
				int retryAttemptCount = 0;

				while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{

					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
						}
						else
						{
							// Server first, then rollback of the previous multiplier, then the
							// field.
							GetChannel().set_UnitMultiplier(OID, value);
            RollbackManager.Set(_fieldUnitMultiplier, PropertyId.CadWizardFormat_UnitMultiplier, this);
            _fieldUnitMultiplier = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("CadWizardFormat:double UnitMultiplier: Got exception!", Logger.LogLevel.Err, ex);
						throw;
					}
				}

            scope.Commit();
			}

         }
      }

      /// <summary>
      /// True creates a component during CAD file import.
      /// </summary>
      [Model(true)]
      [Documentation("True creates a component during CAD file import.")]
      [DefaultValue(false)]
      [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
      public Boolean CreateComponent
      {
         get{ return _fieldCreateComponent; }
         set
         {
            // A boolean setter with the same retry and rollback steps; setting the current value
            // does nothing.
            if (_fieldCreateComponent.Equals(value)) return;
            using(var scope = new TransactionScope(SessionInstance)) 
			{
				int retryAttemptCount = 0;

				while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{

					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
						}
						else
						{
							// If the service is marked down, the write waits on the alive check
							// and is sent on a later pass of the loop.
							GetChannel().set_CreateComponent(OID, value);
            RollbackManager.Set(_fieldCreateComponent, PropertyId.CadWizardFormat_CreateComponent, this);
            _fieldCreateComponent = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("CadWizardFormat:bool CreateComponent: Got exception!", Logger.LogLevel.Err, ex);
						throw;
					}
				}

            scope.Commit();
			}

         }
      }

      /// <summary>
      /// 'True' create a package form (also called component shape) during CAD file import.  User-defined values.
      /// </summary>
      [Model(true)]
      [Documentation("'True' create a package form (also called component shape) during CAD file import.  User-defined values.")]
      [DefaultValue(false)]
      [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
      public Boolean CreatePackageForm
      {
         get{ return _fieldCreatePackageForm; }
         set
         {
            // Same pattern as CreateComponent, applied to CreatePackageForm.
            if (_fieldCreatePackageForm.Equals(value)) return;
            using(var scope = new TransactionScope(SessionInstance)) 
			{
				int retryAttemptCount = 0;

				while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{

					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
						}
						else
						{
							// Rollback records the previous flag only after the server has
							// accepted the new one.
							GetChannel().set_CreatePackageForm(OID, value);
            RollbackManager.Set(_fieldCreatePackageForm, PropertyId.CadWizardFormat_CreatePackageForm, this);
            _fieldCreatePackageForm = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("CadWizardFormat:bool CreatePackageForm: Got exception!", Logger.LogLevel.Err, ex);
						throw;
					}
				}

            scope.Commit();
			}

         }
      }


      #endregion
   }
}

#pragma warning restore 1591
