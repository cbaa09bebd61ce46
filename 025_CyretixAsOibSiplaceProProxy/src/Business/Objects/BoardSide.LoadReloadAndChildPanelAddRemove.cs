/*
 * Keeps a BoardSide proxy in step with the BoardSide data contract sent by the server, and sends
 * child-panel dictionary edits back over the service channel. LoadData runs under LockObject. It
 * maps negative OIDs through the session, copies the simple attributes and registers the object in
 * the session cache. It then reconciles each nested object, list and dictionary with the incoming
 * data, reusing an existing proxy where the OID and type match. Reload fetches a fresh contract
 * through GetChannel, retrying as far as the session allows, and passes it to LoadData. For
 * non-resource objects, LoadData subscribes OnChildPanelsAdding and OnChildPanelsRemoving to the
 * child-panel dictionary, and each one calls the server inside a TransactionScope.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
#line 1 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_code.tpl"
#region Using directives

#line 1 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_only_service_code.tpl"
using System.Drawing;
using System.Runtime.Serialization;

#line 2 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_only_service_code.tpl"
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Net.Sockets;
using System.ServiceModel;

#line 6 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_code.tpl"
#endregion

#line 153 "Business\Objects\BoardSide.tpl"
#region Using directives

using System.Collections.Generic;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;

#endregion

#line 11 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_code.tpl"
public sealed partial class BoardSide : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
{

#line 1 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_only_service_code.tpl"
	#region Internal methods

#line 15 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_code.tpl"
	/// <summary>
	/// Refreshes this proxy from a server contract and may run many times. On the first run it
	/// creates the lists and the dictionary; on later runs it reconciles them in place, so proxies
	/// that callers already hold stay valid where the incoming data still matches them.
	/// </summary>
	internal void LoadData(Contracts.Data.Business.Objects.BoardSide data)
	{
		// Holding the lock for the whole load keeps a concurrent Reload or LoadData from
		// interleaving its field writes with this one.
		lock (LockObject)
		{
			// A resource object that has loaded once is never refreshed again; later calls return
			// at once and leave the cached state as it is.
			if (IsLoaded && IsResourceObject)
				return;

			Logger.DoLog("Loading BoardSide with OID: {0}", data.OID);

			// IsLoaded stays false until the very end, so if any step below throws, the object
			// remains marked as not loaded.
			IsLoaded = false;

			// A negative OID is looked up in the session's MapOids and replaced when a mapping
			// exists. For example, -5 mapped to 1200 rewrites data.OID to 1200 before use. An
			// unmapped negative OID is kept unchanged. The incoming contract object itself is
			// modified.
			if ((int)data.OID < 0)
			{
				if (SessionInstance.MapOids.ContainsKey(data.OID))
				{
					data.OID = SessionInstance.MapOids[data.OID];
				}
			}

			// The OID must be set before the cache registration below, because both cache entries
			// are keyed by it.
			SetOid(data.OID);

#line 1 "Business\Objects\BoardSide_FieldsLoad.tpl"
		// Simple Attributes
		_fieldOffsetZeroPointX = data.OffsetZeroPointX;
		_fieldOffsetZeroPointY = data.OffsetZeroPointY;
		_fieldOmit = data.Omit;
		_fieldColor = data.Color;
		// The enum casts do not check ranges, so an integer with no named member is stored as is
		// rather than rejected.
		_fieldCoordSys = (CoordSys)data.CoordSys_Int;
		_fieldStandoff = data.Standoff;
		_fieldPrintFrontLimit = data.PrintFrontLimit;
		_fieldPrintRearLimit = data.PrintRearLimit;
		_fieldGlobalInkSpotRef = data.GlobalInkSpotRef;
		_fieldTransparent = data.Transparent;
		_fieldDefaultBoardOrientation = (BoardOrientation)data.DefaultBoardOrientation_Int;
		_fieldGlobalDetectionInkSpotRef = data.GlobalDetectionInkSpotRef;
		_fieldInterferingEdgeZ = data.InterferingEdgeZ;
		_fieldUseExtendedFiducialSet = data.UseExtendedFiducialSet;
		_fieldWarpageMode = data.WarpageMode;
		_fieldWarpageMaximum = data.WarpageMaximum;
		_fieldComponentShortageTracking = data.ComponentShortageTracking;
		_fieldBoardGrouping = data.BoardGrouping;
		_fieldProductGroupName = data.ProductGroupName;
		_fieldGroupGuid = data.GroupGuid;
		_fieldCorrectionMethod = (PositionCorrectionMethod)data.CorrectionMethod_Int;
		_fieldProductionSequence = (BoardSideProductionSequence)data.ProductionSequence_Int;
		_fieldCountAsAssembledPCB = data.CountAsAssembledPCB;
		_fieldBoardWeightClass = (BoardWeightClass)data.BoardWeightClass_Int;
		_fieldFiducialMeasurementExpirationTime = data.FiducialMeasurementExpirationTime;
		_fieldBarcodeLocatedOnTheOtherSide = data.BarcodeLocatedOnTheOtherSide;
		_fieldEnforceMeasureOfHeightMeasurementPoints = data.EnforceMeasureOfHeightMeasurementPoints;
		_fieldName = data.Name;
#line 46 "Business\Objects\BoardSide.tpl"
		// The object is registered as both a non-server reference and a newly created object under
		// its current OID. This has to come after SetOid, or the entries would be keyed by the old
		// id.
		SessionInstance.ObjectCache.AddNonServerReference(OID, this);
		SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

		base.LoadData(data);

		// Complex Attributes
		if (data.BoardDIB != null)
		{
			// An existing BoardDIB proxy is reloaded in place only when both its OID and its
			// object type match the incoming data. Otherwise a proxy is fetched or created with
			// this object as parent. A null BoardDIB in the data clears the field.
			if (_fieldBoardDIB != null && _fieldBoardDIB.OID == data.BoardDIB.OID
				&& (int)_fieldBoardDIB.ObjectType == data.BoardDIB.ObjectType_Int)
			{
				_fieldBoardDIB.LoadData(data.BoardDIB);
			}
			else
			{
				_fieldBoardDIB = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.BoardDIB, BoardDIB>(SessionInstance, data.BoardDIB, this, AssociationId.BoardSide_m_spBoardDIB, false);
			}
		}
		else
		{
			_fieldBoardDIB = null;
		}

		// Object lists
		if (_fieldChildPanels == null)
		{
			System.Collections.Generic.List<bool> HelperBoolList = new System.Collections.Generic.List<bool>();
			HelperBoolList.Add(false);

			// Resource objects get a dictionary with no association id and no change handlers.
			// Edits to a resource dictionary therefore never reach the server callbacks in this
			// class.
			if (IsResourceObject)
			{
				_fieldChildPanels = new DictionaryProxy<string, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix>(SessionInstance, this, false, HelperBoolList);
			}
			else
			{
				_fieldChildPanels = new DictionaryProxy<string, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix>(SessionInstance, this, AssociationId.BoardSide_m_spChildPanels, false, HelperBoolList);
				// Handlers are attached only in this creation branch. Later loads reuse the same
				// dictionary, so the handlers are never subscribed twice.
				_fieldChildPanels.DictionaryAdding += OnChildPanelsAdding;
				_fieldChildPanels.DictionaryRemoving += OnChildPanelsRemoving;
				_fieldChildPanels.DictionaryClearing += OnChildPanelsClearing;
			}

			if (data.ChildPanels != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix> current in data.ChildPanels)
				{
					string key = current.Key;
					string nonGenericObject = key;
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix rhs = current.Value;
					// Each panel proxy is parented to the dictionary rather than to the BoardSide,
					// using the child-panel association id.
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix panelMatrix = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix>(SessionInstance, rhs, _fieldChildPanels, AssociationId.BoardSide_m_spChildPanels, false);
					_fieldChildPanels.AddInternal(nonGenericObject, panelMatrix, -1);
				}
			}
		}
		else
		{
			if (data.ChildPanels != null)
			{

				System.Collections.Generic.Dictionary<string, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix> keysToBeAddedOrChanged;
				// The helper returns the existing entries whose keys must be removed. Through the
				// out parameter it also returns the incoming entries that are new or changed.
				System.Collections.Generic.Dictionary<string, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<string, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix>(_fieldChildPanels, data.ChildPanels, out keysToBeAddedOrChanged);

				foreach (System.Collections.Generic.KeyValuePair<string, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix> current2 in data.ChildPanels)
				{
					string key2 = current2.Key;
					string nonGenericObject2 = key2;
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix rhs2 = current2.Value;
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix panelMatrix2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix>(SessionInstance, rhs2, _fieldChildPanels, AssociationId.BoardSide_m_spChildPanels, false);
					// A key that is not yet present is added. A present key is replaced only if
					// the helper flagged it as added or changed; otherwise the existing entry
					// stays. For example, with current keys {A,B} and incoming {B,C}: C is added,
					// B is replaced only if flagged, and A is removed afterwards.
					if (!_fieldChildPanels.ContainsKey(nonGenericObject2))
					{
						_fieldChildPanels.AddInternal(nonGenericObject2, panelMatrix2, -1);
					}
					else
					{
						if (keysToBeAddedOrChanged.ContainsKey(nonGenericObject2))
						{
							_fieldChildPanels.RemoveInternal(nonGenericObject2);
							_fieldChildPanels.AddInternal(nonGenericObject2, panelMatrix2, -1);
						}
					}
				}
				// Removals run only after every incoming entry has been handled.
				foreach (System.Collections.Generic.KeyValuePair<string, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix> current3 in keysToBeRemoved)
				{
					_fieldChildPanels.RemoveInternal(current3.Key);
				}

				// In a separate pass after all removals, each removed panel that is not null is
				// given the dictionary as parent again and added to its server-object sub-object
				// cache.
				foreach (System.Collections.Generic.KeyValuePair<string, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix> current4 in keysToBeRemoved)
				{
					if (current4.Value != null)
					{
						current4.Value.SetParent(_fieldChildPanels, false);
						current4.Value.AddToServerObjectSubObjectCache(_fieldChildPanels);
					}
				}
			}
			else
			{
				// When an existing dictionary receives a null ChildPanels, it is emptied. When the
				// dictionary is created on a load with null ChildPanels, it simply starts empty.
				_fieldChildPanels.ClearInternal();
			}
		}

		if (data.FiducialList != null)
		{
			// This uses the same reuse-or-replace rule as BoardDIB: the OID and the object type
			// must both match, or a new proxy is fetched or created; null clears the field.
			if (_fieldFiducialList != null && _fieldFiducialList.OID == data.FiducialList.OID
				&& (int)_fieldFiducialList.ObjectType == data.FiducialList.ObjectType_Int)
			{
				_fieldFiducialList.LoadData(data.FiducialList);
			}
			else
			{
				_fieldFiducialList = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FiducialList, FiducialList>(SessionInstance, data.FiducialList, this, AssociationId.BoardSide_m_spFiducialList, false);
			}
		}
		else
		{
			_fieldFiducialList = null;
		}

		if (data.InkSpotList != null)
		{
			if (_fieldInkSpotList != null && _fieldInkSpotList.OID == data.InkSpotList.OID
				&& (int)_fieldInkSpotList.ObjectType == data.InkSpotList.ObjectType_Int)
			{
				_fieldInkSpotList.LoadData(data.InkSpotList);
			}
			else
			{
				// The ink spot list uses the FiducialList proxy and contract types, with its own
				// association id to tell it apart from FiducialList.
				_fieldInkSpotList = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FiducialList, FiducialList>(SessionInstance, data.InkSpotList, this, AssociationId.BoardSide_m_spInkSpotList, false);
			}
		}
		else
		{
			_fieldInkSpotList = null;
		}

		// Object lists
		if (_fieldBarcodes == null)
		{
			if (IsResourceObject)
			{
				// Resource objects get a barcode list with no association id and no handlers.
				// Otherwise the five list events are wired once, on creation.
				_fieldBarcodes = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(SessionInstance, this, false, false);
			}
			else
			{
				_fieldBarcodes = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(SessionInstance, this, AssociationId.BoardSide_m_spBarcodes, false, false);
				_fieldBarcodes.ListAdding += OnBarcodesAdding;
				_fieldBarcodes.ListRemoving += OnBarcodesRemoving;
				_fieldBarcodes.ListClearing += OnBarcodesClearing;
				_fieldBarcodes.ListSwapping += OnBarcodesSwapping;
				_fieldBarcodes.ListMoving += OnBarcodesMoving;
			}

			if (data.Barcodes != null)
			{
				foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode current in data.Barcodes)
				{
					// Each barcode proxy is parented to the list, not to the BoardSide.
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode newItem = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(SessionInstance, current, _fieldBarcodes, AssociationId.BoardSide_m_spBarcodes, false);
					_fieldBarcodes.AddInternal(newItem, -1);
				}
			}
		}
		else
		{
			if (data.Barcodes != null)
			{
				// The helper maps positions in the incoming list to existing proxies that can be
				// reused. For example, if three barcodes arrive and the map holds positions 0 and
				// 2, those two proxies are reloaded in place and only position 1 is fetched or
				// created.
				System.Collections.Generic.Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode> newItemsIndexes = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(_fieldBarcodes, data.Barcodes);

				// The capacity is preset to the incoming count, since the rebuilt list holds
				// exactly one proxy per incoming barcode.
				System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode> newItemsList = new System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(data.Barcodes.Count);
				int num = 0;
				foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode current2 in data.Barcodes)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode barcode = null;
					if (newItemsIndexes.ContainsKey(num))
					{
						barcode = newItemsIndexes[num];
						barcode.LoadData(current2);
					}
					else
					{
						barcode = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(SessionInstance, current2, _fieldBarcodes, AssociationId.BoardSide_m_spBarcodes, false);
					}
					newItemsList.Add(barcode);
					// num is the position in the incoming list and must advance on every item, or
					// the lookups would drift out of line with the helper's map keys.
					num++;
				}
				// SyncInternal receives the complete list in incoming order, so the proxy list
				// ends up matching the server order.
				_fieldBarcodes.SyncInternal(newItemsList);
			}
			else
			{
				// When Barcodes is null in the data, an existing list is emptied rather than left
				// stale.
				_fieldBarcodes.ClearInternal();
			}
		}

		if (data.GerberData != null)
		{
			if (_fieldGerberData != null && _fieldGerberData.OID == data.GerberData.OID
				&& (int)_fieldGerberData.ObjectType == data.GerberData.ObjectType_Int)
			{
				_fieldGerberData.LoadData(data.GerberData);
			}
			else
			{
				_fieldGerberData = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.GerberData, GerberData>(SessionInstance, data.GerberData, this, AssociationId.BoardSide_m_spGerberData, false);
			}
		}
		else
		{
			_fieldGerberData = null;
		}

		// References
		_fieldSupportPinListId.SetOID(data.SupportPinList, SessionInstance);
		// Only the id of the support pin list is taken from the data. Any held SupportPinList
		// instance is dropped, so an object matching the previous id is not kept.
		_fieldSupportPinList = null;
		// Process attributes follow the barcode pattern: they are built and wired once on the
		// first load and synchronised by position on later loads.
		if (_fieldProcessAttributes == null)
		{
			if (IsResourceObject)
			{
				_fieldProcessAttributes = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(SessionInstance, this, false, false);
			}
			else
			{
				_fieldProcessAttributes = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(SessionInstance, this, AssociationId.BoardSide_m_spProcessAttributes, false, false);
				_fieldProcessAttributes.ListAdding += OnProcessAttributesAdding;
				_fieldProcessAttributes.ListRemoving += OnProcessAttributesRemoving;
				_fieldProcessAttributes.ListClearing += OnProcessAttributesClearing;
				_fieldProcessAttributes.ListSwapping += OnProcessAttributesSwapping;
				_fieldProcessAttributes.ListMoving += OnProcessAttributesMoving;
			}

			if (data.ProcessAttributes != null)
			{
				foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessAttribute current in data.ProcessAttributes)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute newItem2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessAttribute, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(SessionInstance, current, _fieldProcessAttributes, AssociationId.BoardSide_m_spProcessAttributes, false);
					_fieldProcessAttributes.AddInternal(newItem2, -1);
				}
			}
		}
		else
		{
			if (data.ProcessAttributes != null)
			{
				// Positions found in this map reuse and reload the existing ProcessAttribute. All
				// others are fetched or created, and the rebuilt list replaces the contents
				// through SyncInternal.
				System.Collections.Generic.Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute> newItemsIndexes2 = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessAttribute, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(_fieldProcessAttributes, data.ProcessAttributes);

				System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute> newItemsList2 = new System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(data.ProcessAttributes.Count);
				int num2 = 0;
				foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessAttribute current3 in data.ProcessAttributes)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute processAttribute = null;
					if (newItemsIndexes2.ContainsKey(num2))
					{
						processAttribute = newItemsIndexes2[num2];
						processAttribute.LoadData(current3);
					}
					else
					{
						processAttribute = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessAttribute, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(SessionInstance, current3, _fieldProcessAttributes, AssociationId.BoardSide_m_spProcessAttributes, false);
					}
					newItemsList2.Add(processAttribute);
					num2++;
				}
				_fieldProcessAttributes.SyncInternal(newItemsList2);
			}
			else
			{
				// When ProcessAttributes is null in the data, an existing list is emptied.
				_fieldProcessAttributes.ClearInternal();
			}
		}

		if (data.HeightMeasurementPoints != null)
		{
			// Height measurement points use the same OID-and-type check, held as a FiducialList
			// with its own association id.
			if (_fieldHeightMeasurementPoints != null && _fieldHeightMeasurementPoints.OID == data.HeightMeasurementPoints.OID
				&& (int)_fieldHeightMeasurementPoints.ObjectType == data.HeightMeasurementPoints.ObjectType_Int)
			{
				_fieldHeightMeasurementPoints.LoadData(data.HeightMeasurementPoints);
			}
			else
			{
				_fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FiducialList, FiducialList>(SessionInstance, data.HeightMeasurementPoints, this, AssociationId.BoardSide_m_spHeightMeasurementPoints, false);
			}
		}
		else
		{
			_fieldHeightMeasurementPoints = null;
		}

		// Object lists
		if (_fieldVacuumToolList == null)
		{
			if (IsResourceObject)
			{
				_fieldVacuumToolList = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(SessionInstance, this, false, false);
			}
			else
			{
				_fieldVacuumToolList = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(SessionInstance, this, AssociationId.BoardSide_m_spVacuumToolList, false, false);
				_fieldVacuumToolList.ListAdding += OnVacuumToolListAdding;
				_fieldVacuumToolList.ListRemoving += OnVacuumToolListRemoving;
				_fieldVacuumToolList.ListClearing += OnVacuumToolListClearing;
				_fieldVacuumToolList.ListSwapping += OnVacuumToolListSwapping;
				_fieldVacuumToolList.ListMoving += OnVacuumToolListMoving;
			}

			if (data.VacuumToolList != null)
			{
				foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolSettings current in data.VacuumToolList)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings newItem3 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolSettings, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(SessionInstance, current, _fieldVacuumToolList, AssociationId.BoardSide_m_spVacuumToolList, false);
					_fieldVacuumToolList.AddInternal(newItem3, -1);
				}
			}
		}
		else
		{
			if (data.VacuumToolList != null)
			{
				// Existing VacuumToolSettings at matching positions are reloaded in place; new
				// positions get fetched or created proxies.
				System.Collections.Generic.Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings> newItemsIndexes3 = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolSettings, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(_fieldVacuumToolList, data.VacuumToolList);

				System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings> newItemsList3 = new System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(data.VacuumToolList.Count);
				int num3 = 0;
				foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolSettings current4 in data.VacuumToolList)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings vacuumToolSettings = null;
					if (newItemsIndexes3.ContainsKey(num3))
					{
						vacuumToolSettings = newItemsIndexes3[num3];
						vacuumToolSettings.LoadData(current4);
					}
					else
					{
						vacuumToolSettings = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolSettings, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(SessionInstance, current4, _fieldVacuumToolList, AssociationId.BoardSide_m_spVacuumToolList, false);
					}
					newItemsList3.Add(vacuumToolSettings);
					// The counter advances once per incoming item so that it matches the helper's
					// position keys.
					num3++;
				}
				_fieldVacuumToolList.SyncInternal(newItemsList3);
			}
			else
			{
				// When VacuumToolList is null in the data, an existing list is emptied.
				_fieldVacuumToolList.ClearInternal();
			}
		}

		// References
		_fieldPlacementListId.SetOID(data.PlacementList, SessionInstance);
		// As with SupportPinList, only the id is stored and any held PlacementList instance is
		// dropped.
		_fieldPlacementList = null;
#line 240 "ProxyObject\ProxyBase\ProxyBaseClasses\proxyObject_IServerObject_code.tpl"

			// Resource objects are also added to the static non-server cache, and only after every
			// field has been loaded.
			if (IsResourceObject)
			{
				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
			}

			// The object type is set before OnLoadDataComplete runs. IsLoaded turns true only
			// after both, and only if nothing earlier threw.
			UpdateObjectType(ObjectType.BoardSide);

			OnLoadDataComplete(data);

			IsLoaded = true;
		}
	}

	#endregion

	#region IProxy Members

	/// <summary>
	/// Asks the server for the current BoardSide, identified by OID, ParentId and ServerObjectId,
	/// and loads the result. The ReliableChannelHelper calls advance retryCount by reference. Once
	/// retryCount reaches MaxNumberOfRetryAttempts, the loop ends and the method returns with the
	/// proxy unchanged. If that limit is zero or less, no call is made at all.
	/// </summary>
	public override void Reload()
	{
		// The debug flag is read once, so the start message is formatted only when debug logging
		// is enabled.
		bool debugEnabled = Logger.IsDebugEnabled;

		if (debugEnabled)
		{
			Logger.DoLog("Starting BoardSide.Reload()");
		}

		int retryCount = 0;
		while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
		{
			try
			{
				// While the service is marked dead and the session is not initializing, the loop
				// only checks whether the service is alive and makes no Reload call.
				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				{
#pragma warning disable 0618
					ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
#pragma warning restore 0618
				}
				else
				{

					Contracts.Data.Business.Objects.BoardSide returnObject = GetChannel().Reload(OID, ParentId, ServerObjectId);
					// The returned contract goes through the normal LoadData path, including the
					// early return for resource objects that are already loaded.
					LoadData(returnObject);
					// The service is marked alive only after the call and the load both succeed.
					SessionInstance.IsServiceAlive = true;
					return;
				}
			}
			catch (CommunicationException exception)
			{
#pragma warning disable 0618
				// Communication and socket failures are passed to the helper with retryCount by
				// reference, and the loop then tries again within the limit.
				ReliableChannelHelper.HandleCommunicationError(ref retryCount, exception, SessionInstance);
#pragma warning restore 0618
			}
			catch (SocketException exception)
			{
#pragma warning disable 0618
				ReliableChannelHelper.HandleCommunicationError(ref retryCount, exception, SessionInstance);
#pragma warning restore 0618
			}
			catch (Exception exception)
			{
				// Any other exception is logged at Error level and rethrown, which ends the retry
				// loop at once.
				Logger.DoLog("BoardSide.Reload(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Handles the child-panel dictionary's Adding event, which is subscribed only for non-resource
	/// objects. It returns -1 in every case. The server call runs inside a TransactionScope that is
	/// committed only if the call returns without throwing.
	/// </summary>
	int OnChildPanelsAdding(object sender, DictionaryChangeArgs args)
	{
		int retVal = -1;

		using (TransactionScope ts = new TransactionScope(SessionInstance))
		{
			// The added value is checked against this object's session before anything is sent to
			// the server.
			ValidateObjectSessionInstances(args.Value);

#pragma warning disable 253
			// Only the key and the OID of the PanelMatrix are sent, so the value must be a
			// PanelMatrix proxy; any other type makes the cast throw.
			GetChannel().ChildPanelsAdd(OID, ParentId, ServerObjectId, (string)args.Key, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix)args.Value).OID);
#pragma warning restore 253

			// Commit is reached only when ChildPanelsAdd did not throw; an exception leaves the
			// scope without being committed.
			ts.Commit();
		}
		return retVal;
	}

	/// <summary>
	/// Handles the Removing event of the child-panel dictionary; it returns -1 in every case.
	/// </summary>
	int OnChildPanelsRemoving(object sender, DictionaryChangeArgs args)
	{
		int retVal = -1;

		using (TransactionScope ts = new TransactionScope(SessionInstance))
		{
			// Only the key is sent, because the server identifies the entry to remove by its key
			// alone.
			GetChannel().ChildPanelsRemove(OID, ParentId, ServerObjectId, (string)args.Key);

			// As in the add handler, the scope is committed only if the remove call returns
			// normally.
			ts.Commit();
		}

		return retVal;
	}
#endregion
#line 48 "Business\Objects\BoardSide.tpl"

}
#line 246 "Business\Objects\BoardSide.tpl"
}
