/*
 * Copies a backend transfer object for a tray reserve type into this proxy, under the instance
 * lock. The scalar fields are copied first and then handed to the base class. After that, each
 * nested list or dictionary (fiducials, comments, assigned tray feeder types, external links,
 * pick-up-place-Y rules) is built on the first load or reconciled in place on later loads. The
 * receptacle matrix and the default feeder type references are resolved through
 * ObjectInstanceHelper. The object is registered in the session cache before nested objects are
 * created, and IsLoaded is set only once every step has finished.
 */
using System.Collections.Generic;
using System.Linq;

// ReSharper disable RedundantCast
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantUsingDirective
// ReSharper disable LocalizableElement
// ReSharper disable IdentifierTypo
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ServiceModel;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
	using global::System.Collections;
	using global::System.ComponentModel;
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.Common.Proxy.Logging;

	#region Proxy class for TrayReserveType.
	
	
	/// <summary>
	/// Class <c>TrayReserveType</c> is a proxy for the backend type <c>TrayReserveType</c>.
	/// </summary>
	public
		sealed partial class TrayReserveType : ServerObjectBase
		, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType
	{
		/// <summary>
		/// <c>LoadData</c> is called to load the simplified tree transfer objects for the types of this type's hierarchy.
		/// </summary>
		/// <param name="data">The simplified tree transfer object storing basic information about an instance of this object.</param>
		internal
		void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType data)
		{
			// The whole reload runs under LockObject, so any other code that takes the same lock
			// never sees the object half loaded. Readers that skip the lock can still see IsLoaded
			// false during a reload.
			lock (LockObject)
			{
				// Logging comes before the early-return check, so a call that is skipped still
				// leaves a log entry.
				Logger.DoLog("Loading TrayReserveType with OID: {0}", data.OID);

				// A resource object is loaded only once; later calls leave its state untouched.
				// Other objects are reloaded on every call.
				if (true == IsLoaded && true == IsResourceObject)
					return;

				// IsLoaded stays false until the final line. If any step below throws, the object
				// remains marked as not loaded.
				IsLoaded = false;

				// A negative OID marks an object the backend has since replaced with a real one.
				// If MapOids knows it, the real OID is used, for example -5 becomes 1234 when
				// MapOids[-5] is 1234. This rewrites data.OID on the caller's transfer object too.
				// An unmapped negative OID is kept as is.
				if (0 > data.OID)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				// The object enters the session's named-object cache before any nested object is
				// created, so it is already findable under its final OID while they are built.
				SessionInstance.ObjectCache.AddNamedObject(OID, this);

// Scalar properties are copied straight from the transfer object. Integer codes ending in _Int are
// cast to the proxy enums without any range check. Properties shared by all reserve types are read
// through the contract IReserveType interface.
this._fieldUsersFirstReceptacle = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.UsersFirstReceptacle)data.UsersFirstReceptacle_Int;this._fieldFirstReceptacleLocationX = data.FirstReceptacleLocationX;this._fieldFirstReceptacleLocationY = data.FirstReceptacleLocationY;this._fieldAsymmetricDefaultMarginX = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.MarginX)data.AsymmetricDefaultMarginX_Int;this._fieldAsymmetricDefaultMarginY = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.MarginY)data.AsymmetricDefaultMarginY_Int;this._fieldAsymmetricMargins = data.AsymmetricMargins;this._fieldBaseTypeID = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs)data.BaseTypeID_Int;this._fieldIncompleteTrayDescription = data.IncompleteTrayDescription;this._fieldOverallHeight = data.OverallHeight;this._fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies)((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).Species_Int;this._fieldPickUpPlaceY = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY)((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).PickUpPlaceY_Int;this._fieldCycleTime = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).CycleTime;this._fieldHeadWaitTime = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).HeadWaitTime;this._fieldSizeX = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).SizeX;this._fieldSizeY = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).SizeY;this._fieldOffsetZeroPointX = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).OffsetZeroPointX;this._fieldOffsetZeroPointY = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).OffsetZeroPointY;this._fieldColor = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).Color;this._fieldConsiderComponentHeight = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).ConsiderComponentHeight;this._fieldDefaultFeederSpeedProfile = ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).DefaultFeederSpeedProfile;this._fieldPickUpPlaceX = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX)((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).PickUpPlaceX_Int;this._fieldNIndexFirstReceptacle = data.NIndexFirstReceptacle;this._fieldMIndexFirstReceptacle = data.MIndexFirstReceptacle;
				// The base class loads its own part only after this type's scalar fields are set.
				base.LoadData(data);

				// When no list exists yet, this is the first load and the list is filled from
				// scratch. Otherwise the existing list is reconciled so that proxies already
				// handed out stay valid.
				if (null == _fieldFiducials)
				{
					// Resource objects get a list with no association id and no change handlers.
					// Other objects get the TrayReserveType_m_spFiducials association and handlers
					// for add, remove, clear, swap and move.
					if (IsResourceObject)
					{
						_fieldFiducials = new ListProxy<Fiducial>(SessionInstance,
						  this);
					}
					else
					{
						_fieldFiducials = new ListProxy<Fiducial>(SessionInstance,
						  this, Proxy.Types.AssociationId.TrayReserveType_m_spFiducials);
						_fieldFiducials.ListAdding += OnFiducialsAdding;
						_fieldFiducials.ListRemoving += OnFiducialsRemoving;
						_fieldFiducials.ListClearing += OnFiducialsClearing;
						_fieldFiducials.ListSwapping += OnFiducialsSwapping;
						_fieldFiducials.ListMoving += OnFiducialsMoving;
					}
					if (null != data.Fiducials)
					{
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial fiducialData in data.Fiducials)
						{
							
							// Each fiducial proxy is resolved with this list as its owner and the
							// fiducial association. Items are added in the order the backend sends
							// them.
							Fiducial fiducialItem = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial, Fiducial>(SessionInstance, fiducialData, _fieldFiducials, Proxy.Types.AssociationId.TrayReserveType_m_spFiducials);
							_fieldFiducials.AddInternal(fiducialItem, -1);
						}
					}
				}
				else
				{
					// collect the Backend OID's for a new dictionary with new indexes
					
					if (null != data.Fiducials)
					{

						// The helper returns a map from a position in data.Fiducials to an
						// existing proxy. Entries found there are reused and reloaded; every other
						// position gets a proxy resolved through ObjectInstanceHelper.
						Dictionary<int, Fiducial> itemsToBeUpdated = CollectionHelper.GetNewIndexesAndObjects(_fieldFiducials, 
							data.Fiducials);

						// The new contents are built in backend order. For example, if the helper
						// returns {0: B} for incoming [B', C], then B is reloaded from B', C is
						// resolved, and the list becomes [B, C].
						List<Fiducial> ListSortedByIndex = new List<Fiducial>(data.Fiducials.Count);
						int index = 0;
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial fiducialData in data.Fiducials)
						{
							Fiducial fiducialItem = null;

							if (itemsToBeUpdated.ContainsKey(index))
							{
								fiducialItem = itemsToBeUpdated[index];
								fiducialItem.LoadData(fiducialData);
							}
							else
							{
								fiducialItem = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial, Fiducial>(SessionInstance, fiducialData, _fieldFiducials, Proxy.Types.AssociationId.TrayReserveType_m_spFiducials);
							}
							ListSortedByIndex.Add(fiducialItem);
							index++;
						}

						// SyncInternal brings the list into line with the ordered list just built.
						_fieldFiducials.SyncInternal(ListSortedByIndex);
					}
					else
					{
						// A null list from the backend empties the local list. It is not treated
						// as "unchanged".
						_fieldFiducials.ClearInternal();
					}
				}
				
				if (null != data.ReceptacleMatrix)
				{
					// The current matrix proxy is reused and reloaded only if both its OID and its
					// object type match the incoming data. Any mismatch resolves a proxy through
					// the helper instead.
					if (null != _fieldReceptacleMatrix && _fieldReceptacleMatrix.OID == data.ReceptacleMatrix.OID && (int)_fieldReceptacleMatrix.ObjectType == data.ReceptacleMatrix.ObjectType_Int)
					{
						_fieldReceptacleMatrix.LoadData(data.ReceptacleMatrix);
					}
					else
					{
						
						_fieldReceptacleMatrix = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleMatrix, ReceptacleMatrix>(SessionInstance, data.ReceptacleMatrix, this, Proxy.Types.AssociationId.TrayReserveType_m_spReceptacleMatrix);
					}
				}
				else
				{
					// A missing matrix in the data clears the reference.
					_fieldReceptacleMatrix = null;
				}
				if (null == _fieldComments)
				{


					// interestingKeyInfo holds one flag for each key part. The comments key is a
					// single int, so it has one entry.
					var interestingKeyInfo = new List<bool>();

					interestingKeyInfo.Add(false);

					// The same split as for the lists: resource objects get no association and no
					// handlers.
					if (IsResourceObject)
					{
						_fieldComments = new DictionaryProxy<int, String>(SessionInstance,
						  this, interestingKeyInfo);
					}
					else
					{
						_fieldComments = new DictionaryProxy<int, String>(SessionInstance,
						  this, Proxy.Types.AssociationId.TrayReserveType_m_spComments, interestingKeyInfo);
						_fieldComments.DictionaryAdding += OnCommentsAdding;
						_fieldComments.DictionaryRemoving += OnCommentsRemoving;
						_fieldComments.DictionaryClearing += OnCommentsClearing;
					}
					// In each Comments_CR record, the outer key is the dictionary key. The value
					// pairs a collection record id (Key) with the comment text (Value). The id is
					// stored with the entry so later loads can detect changes.
					if (null != data.Comments_CR)
					{
						foreach(var record in data.Comments_CR)
						{
							var collectionIndex = record.Key;
							var key = collectionIndex;
							var stringValue = record.Value.Value;
							var collectionRecordId = record.Value.Key;
							var value = stringValue;
							_fieldComments.AddInternal(key, value, collectionRecordId);
						}
					}
				}
				else
				{
					if (null != data.Comments_CR)
					{
						// The helper returns the local keys that are to be removed. The loop below
						// then adds or replaces entries whose (key, record id) pair is not yet
						// present locally.
						var oidsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<String,int,String,int>(ref _fieldComments, data.Comments_CR);
						

						foreach(var record in data.Comments_CR)
						{
							var collectionIndex = record.Key;
							var key = collectionIndex;
							var stringValue = record.Value.Value;
							var collectionRecordId = record.Value.Key;
							var value = stringValue;

							// An entry counts as unchanged only when both its key and its record
							// id match. If the key exists with another id, the old entry is
							// removed and the key is taken off the removal list, because it is
							// about to be re-added. For example, local 1→(id 10) and incoming
							// 1→(id 12) replaces entry 1.
							if (false == _fieldComments.ContainsCollectionRecord(key, collectionRecordId))
							{
								if (_fieldComments.ContainsKey(key))
								{
									_fieldComments.RemoveInternal(key);
									oidsToBeRemoved.Remove(key);
								}
								_fieldComments.AddInternal(key, value, collectionRecordId);
							}
	
						}
						// Keys still on the list after the loop are dropped from the dictionary.
						foreach (int oid in oidsToBeRemoved)
						{
							_fieldComments.RemoveInternal(oid);
						}
					}
					else
					{
						// A null comment set from the backend empties the dictionary.
						_fieldComments.ClearInternal();
					}
				}
				
				// The default feeder type proxy is chosen by the incoming object type code. The
				// checks are independent ifs. A code that matches none of them leaves the previous
				// reference in place.
				if (null != data.DefaultFeederType)
				{
					if (39 == data.DefaultFeederType.ObjectType_Int) //LinearFeederType
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType, LinearFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType)data.DefaultFeederType);
					}
					if (28 == data.DefaultFeederType.ObjectType_Int) //MatrixTrayFeederType
					{
						// This branch resolves through GetOrCreateServer; the other four
						// default-feeder branches use GetOrCreateStatic.
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType, MatrixTrayFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType)data.DefaultFeederType);
					}
					if (36 == data.DefaultFeederType.ObjectType_Int) //TapeFeederType
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType, TapeFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType)data.DefaultFeederType);
					}
					if (33 == data.DefaultFeederType.ObjectType_Int) //TrayFeederType
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType, TrayFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType)data.DefaultFeederType);
					}
					if (369 == data.DefaultFeederType.ObjectType_Int) //ProcessingFeederType
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType, ProcessingFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType)data.DefaultFeederType);
					}
				}
				else
				{
					_fieldDefaultFeederType = null;
				}
				// Assigned tray feeder types map a feeder type proxy to its TrayFeederAssignment.
				// The key is a single part, so interestingKeyInfo has one entry.
				if (null == _fieldAssignedTrayFeederTypes)
				{

					var interestingKeyInfo = new List<bool>();
					
					interestingKeyInfo.Add(false);


					if (IsResourceObject)
					{
						_fieldAssignedTrayFeederTypes = new DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType, TrayFeederAssignment>(SessionInstance,
						  this, interestingKeyInfo);
					}
					else
					{
						_fieldAssignedTrayFeederTypes = new DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType, TrayFeederAssignment>(SessionInstance,
						  this, Proxy.Types.AssociationId.TrayReserveType_m_spAssignedTrayFeederTypes, interestingKeyInfo);
						_fieldAssignedTrayFeederTypes.DictionaryAdding += OnAssignedTrayFeederTypesAdding;
						_fieldAssignedTrayFeederTypes.DictionaryRemoving += OnAssignedTrayFeederTypesRemoving;
						_fieldAssignedTrayFeederTypes.DictionaryClearing += OnAssignedTrayFeederTypesClearing;
					}
					if (null != data.AssignedTrayFeederTypes)
					{
						foreach(KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment> idataRecord in data.AssignedTrayFeederTypes)
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType key = idataRecord.Key;
							Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType proxyKey = null;
							int oidKey = key.OID;
							
							// The key's object type code chooses the concrete feeder type proxy. A
							// code that matches none of the checks leaves proxyKey null.
							if (39 == key.ObjectType_Int) //LinearFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType, LinearFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType)key);
							}
							if (28 == key.ObjectType_Int) //MatrixTrayFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType, MatrixTrayFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType)key);
							}
							if (36 == key.ObjectType_Int) //TapeFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType, TapeFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType)key);
							}
							if (33 == key.ObjectType_Int) //TrayFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType, TrayFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType)key);
							}
							if (369 == key.ObjectType_Int) //ProcessingFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType, ProcessingFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType)key);
							}
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment idataValue = idataRecord.Value;
							// Each assignment value is resolved with the dictionary as its owner
							// and the assigned-tray-feeder-types association.
							TrayFeederAssignment proxyValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment, TrayFeederAssignment>(SessionInstance, idataValue, _fieldAssignedTrayFeederTypes, Proxy.Types.AssociationId.TrayReserveType_m_spAssignedTrayFeederTypes);
							_fieldAssignedTrayFeederTypes.AddInternal(proxyKey, proxyValue, -1);
						}
					}
				}
				else
				{
					if (null != data.AssignedTrayFeederTypes)
					{
						// This helper takes the whole incoming map, not collection records.
						// Entries are matched by key alone; no record ids are compared.
						var oidsToBeRemoved = CollectionHelper.GetItemsToBeRemoved(ref _fieldAssignedTrayFeederTypes, data.AssignedTrayFeederTypes);
						

						foreach (KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment> idataRecord in data.AssignedTrayFeederTypes)
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType key = idataRecord.Key;
							Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType proxyKey = null;
							int oidKey = key.OID;
							
							if (39 == key.ObjectType_Int) //LinearFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType, LinearFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType)key);
							}
							if (28 == key.ObjectType_Int) //MatrixTrayFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType, MatrixTrayFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType)key);
							}
							if (36 == key.ObjectType_Int) //TapeFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType, TapeFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType)key);
							}
							if (33 == key.ObjectType_Int) //TrayFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType, TrayFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType)key);
							}
							if (369 == key.ObjectType_Int) //ProcessingFeederType
							{
								proxyKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType, ProcessingFeederType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType)key);
							}
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment idataValue = idataRecord.Value;
							TrayFeederAssignment proxyValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment, TrayFeederAssignment>(SessionInstance, idataValue, _fieldAssignedTrayFeederTypes, Proxy.Types.AssociationId.TrayReserveType_m_spAssignedTrayFeederTypes);
							// On a reload, only keys not yet present are added. For keys that
							// already exist, the entry stored in the dictionary is left unchanged,
							// even though the matching value proxy was resolved above.
							if (false == _fieldAssignedTrayFeederTypes.ContainsKey(proxyKey))
							{
								_fieldAssignedTrayFeederTypes.AddInternal(proxyKey, proxyValue, -1);
							}
							else
							{}
						}
						
						// The stale keys chosen by the helper are removed after the add loop.
						foreach (var key in oidsToBeRemoved)
						{
							_fieldAssignedTrayFeederTypes.RemoveInternal(key);
						}
					}
					else
					{
						// A null map from the backend empties the dictionary.
						_fieldAssignedTrayFeederTypes.ClearInternal();
					}
				}
				// External links follow the same build-or-reconcile pattern as fiducials, under
				// the TrayReserveType_m_spExternalLinks association.
				if (null == _fieldExternalLinks)
				{
					if (IsResourceObject)
					{
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance,
						  this);
					}
					else
					{
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance,
						  this, Proxy.Types.AssociationId.TrayReserveType_m_spExternalLinks);
						_fieldExternalLinks.ListAdding += OnExternalLinksAdding;
						_fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
						_fieldExternalLinks.ListClearing += OnExternalLinksClearing;
						_fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
						_fieldExternalLinks.ListMoving += OnExternalLinksMoving;
					}
					if (null != data.ExternalLinks)
					{
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink externalLinkData in data.ExternalLinks)
						{
							
							ExternalLink externalLinkItem = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, externalLinkData, _fieldExternalLinks, Proxy.Types.AssociationId.TrayReserveType_m_spExternalLinks);
							_fieldExternalLinks.AddInternal(externalLinkItem, -1);
						}
					}
				}
				else
				{
					// collect the Backend OID's for a new dictionary with new indexes
					
					if (null != data.ExternalLinks)
					{

						// Positions present in this map reuse and reload their existing proxy.
						// Other positions get one resolved through ObjectInstanceHelper.
						Dictionary<int, ExternalLink> itemsToBeUpdated = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, 
							data.ExternalLinks);

						List<ExternalLink> ListSortedByIndex = new List<ExternalLink>(data.ExternalLinks.Count);
						int index = 0;
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink externalLinkData in data.ExternalLinks)
						{
							ExternalLink externalLinkItem = null;

							if (itemsToBeUpdated.ContainsKey(index))
							{
								externalLinkItem = itemsToBeUpdated[index];
								externalLinkItem.LoadData(externalLinkData);
							}
							else
							{
								externalLinkItem = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, externalLinkData, _fieldExternalLinks, Proxy.Types.AssociationId.TrayReserveType_m_spExternalLinks);
							}
							ListSortedByIndex.Add(externalLinkItem);
							index++;
						}

						// The list is brought into line with the backend order built above.
						_fieldExternalLinks.SyncInternal(ListSortedByIndex);
					}
					else
					{
						// A null external-link list from the backend clears the local list.
						_fieldExternalLinks.ClearInternal();
					}
				}
				// Pick-up-place-Y rules use a composite key of operator and numeric value, so
				// interestingKeyInfo has two entries, one for each key part.
				if (null == _fieldPickUpPlaceYRules)
				{


					var interestingKeyInfo = new List<bool>();

					interestingKeyInfo.Add(false);
					interestingKeyInfo.Add(false);

					if (IsResourceObject)
					{
						_fieldPickUpPlaceYRules = new DictionaryProxy<KeyValuePair<OperatorPickUpPlaceY,Double>,Double>(SessionInstance,
						  this, interestingKeyInfo);
					}
					else
					{
						_fieldPickUpPlaceYRules = new DictionaryProxy<KeyValuePair<OperatorPickUpPlaceY,Double>,Double>(SessionInstance,
						  this, Proxy.Types.AssociationId.TrayReserveType_m_spPickUpPlaceYRules, interestingKeyInfo);
						_fieldPickUpPlaceYRules.DictionaryAdding += OnPickUpPlaceYRulesAdding;
						_fieldPickUpPlaceYRules.DictionaryRemoving += OnPickUpPlaceYRulesRemoving;
						_fieldPickUpPlaceYRules.DictionaryClearing += OnPickUpPlaceYRulesClearing;
					}
					// The rules are read through the contract IReserveType interface, like the
					// other shared reserve-type properties.
					if (null != ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).PickUpPlaceYRules_Int_CR)
					{
						foreach(var record in ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).PickUpPlaceYRules_Int_CR)
						{
							// In each record, Key is a pair of the operator as an int and the
							// numeric part of the key. Value pairs the collection record id (Key)
							// with the rule value (Value). The int is cast to OperatorPickUpPlaceY
							// without a range check.
							int keyOperatorPickUpPlaceYint = record.Key.Key;
							OperatorPickUpPlaceY keyOperatorPickUpPlaceY = (OperatorPickUpPlaceY)keyOperatorPickUpPlaceYint;
							var backendValue = record.Key.Value;
							double keyDouble = (double)backendValue;
							double key = keyDouble;
							var doubleRecordValue = record.Value.Value;
							var collectionRecordId = record.Value.Key;
							double value = (double)doubleRecordValue;
							_fieldPickUpPlaceYRules.AddInternal(new KeyValuePair<OperatorPickUpPlaceY,Double>(keyOperatorPickUpPlaceY,key), value, collectionRecordId);
						}
					}
				}
				else
				{
					if (null != ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).PickUpPlaceYRules_Int_CR)
					{
						// The removal candidates are computed the same way as for comments, with
						// composite keys in place of ints.
						var oidsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<Double,KeyValuePair<OperatorPickUpPlaceY,Double>,Double,KeyValuePair<int,Double>>(ref _fieldPickUpPlaceYRules, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).PickUpPlaceYRules_Int_CR);
						

						foreach(var record in ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType)data).PickUpPlaceYRules_Int_CR)
						{
							int keyOperatorPickUpPlaceYint = record.Key.Key;
							OperatorPickUpPlaceY keyOperatorPickUpPlaceY = (OperatorPickUpPlaceY)keyOperatorPickUpPlaceYint;
							var backendValue = record.Key.Value;
							double keyDouble = (double)backendValue;
							double key = keyDouble;
							var doubleRecordValue = record.Value.Value;
							var collectionRecordId = record.Value.Key;
							double value = (double)doubleRecordValue;

							// The composite key is built once and used for the record check, the
							// removal and the add. Matching uses KeyValuePair equality over both
							// the operator and the double, so the double must be exactly equal for
							// a key to match.
							var keyToCheck = new KeyValuePair<OperatorPickUpPlaceY,Double>(keyOperatorPickUpPlaceY,key);
							if (false == _fieldPickUpPlaceYRules.ContainsCollectionRecord(keyToCheck, collectionRecordId))
							{
								// A key present with a different record id is replaced and taken
								// off the removal list, so that the next loop does not delete the
								// new entry.
								if (_fieldPickUpPlaceYRules.ContainsKey(keyToCheck))
								{
									_fieldPickUpPlaceYRules.RemoveInternal(keyToCheck);
									oidsToBeRemoved.Remove(keyToCheck);
								}
								_fieldPickUpPlaceYRules.AddInternal(keyToCheck, value, collectionRecordId);
							}
	
						}
						// The remaining stale rule keys are removed only after every incoming
						// record has been applied.
						foreach (var keyOperatorPickUpPlaceY in oidsToBeRemoved)
						{
							_fieldPickUpPlaceYRules.RemoveInternal(keyOperatorPickUpPlaceY);
						}
					}
					else
					{
						// A null rule set from the backend clears every local rule.
						_fieldPickUpPlaceYRules.ClearInternal();
					}
				}

				// The object type is set and the completion hook runs only after every field and
				// collection has been loaded, so the hook sees the finished state.
				UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.TrayReserveType);
				OnLoadDataComplete(data);

				// Setting IsLoaded last means that, for resource objects, only a load that
				// finished completely makes later calls return early.
				IsLoaded = true;
			}
		}

	}
	

	#endregion 
}
