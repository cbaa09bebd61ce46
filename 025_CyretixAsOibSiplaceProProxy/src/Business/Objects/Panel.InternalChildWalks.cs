/*
 * Walks the object graph under a panel in three ways: collecting the server objects beneath it
 * with their depth, flattening the panel and its owned sub objects into a list, and searching the
 * hierarchy for an object id. Each walk visits the child panels, fiducial list, polygon points and
 * height measurement points, and each ends with an On-prefixed hook of the same name so the rest
 * of the class can extend it. Only the server walk and the id search reach the placement list, and
 * only the server walk may load it. Every failure is logged and then rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class Panel : NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
	{
		/// <summary>
		/// Fills dictServerObjects with the server objects below this panel, each mapped to its
		/// depth, by recursing through the owned children and skipping any that are resource
		/// objects.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The increment applies to the local copy, so everything found here sits one level
				// below the caller: called with 0, the placement list is recorded at 1 and its
				// children are walked from level 1.
				nHierarchyLevel++;
                // These four owned children are only walked; they are never added to the
                // dictionary themselves.
                if (_fieldChildPanels != null && !_fieldChildPanels.IsResourceObject)
                {
                    _fieldChildPanels.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldFiducialList != null && !_fieldFiducialList.IsResourceObject)
                {
                    _fieldFiducialList.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldPolygonPoints != null && !_fieldPolygonPoints.IsResourceObject)
                {
                    _fieldPolygonPoints.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldHeightMeasurementPoints != null && !_fieldHeightMeasurementPoints.IsResourceObject)
                {
                    _fieldHeightMeasurementPoints.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (!bOnlyIncludeLoaded)
                {
                    // When loading is allowed, a placement list that is not yet resolved but whose
                    // id is loaded is fetched or created through the session. It is kept in the
                    // field, so later walks reuse it.
                    if (_fieldPlacementList == null && _fieldPlacementListId.IsLoaded)
                    {
                        _fieldPlacementList = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>(this.SessionInstance, _fieldPlacementListId);
                    }
                }
                if (_fieldPlacementList != null && _fieldPlacementList.IsServerObject)
                {
                    // Add would throw on a duplicate key, so an object reached twice keeps the
                    // first depth recorded for it.
                    if (!dictServerObjects.ContainsKey(_fieldPlacementList))
                    {
                        dictServerObjects.Add(_fieldPlacementList, nHierarchyLevel);
                    }
                    // The walk continues into the placement list even when it was already in the
                    // dictionary.
                    _fieldPlacementList.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Panel.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				// A bare throw keeps the original exception and its stack trace after logging.
				throw;
			}
		}
		
		/// <summary>
		/// Appends this panel first, then the sub objects of each owned child that is neither a
		/// resource nor a named object. The placement list is not visited here.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);
                if (_fieldChildPanels != null && !_fieldChildPanels.IsResourceObject && !_fieldChildPanels.IsNamedObject)
                {
                    _fieldChildPanels.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldFiducialList != null && !_fieldFiducialList.IsResourceObject && !_fieldFiducialList.IsNamedObject)
                {
                    _fieldFiducialList.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldPolygonPoints != null && !_fieldPolygonPoints.IsResourceObject && !_fieldPolygonPoints.IsNamedObject)
                {
                    _fieldPolygonPoints.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldHeightMeasurementPoints != null && !_fieldHeightMeasurementPoints.IsResourceObject && !_fieldHeightMeasurementPoints.IsNamedObject)
                {
                    _fieldHeightMeasurementPoints.InternalGetChildSubObjects(childObjects);
                }
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Panel.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true at the first match of nOid against this panel, any of its five children, or
		/// their nested searches, and otherwise lets the hook decide. Unlike the other walks, it
		/// also searches resource and named children, and it never fetches an unloaded placement
		/// list.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}
                if (_fieldChildPanels != null)
                {
                    // The child's nested search runs before the child's own id is compared, and a
                    // match in either ends the search.
                    if (_fieldChildPanels.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldChildPanels.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldFiducialList != null)
                {
                    if (_fieldFiducialList.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldFiducialList.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldPolygonPoints != null)
                {
                    if (_fieldPolygonPoints.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldPolygonPoints.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldHeightMeasurementPoints != null)
                {
                    if (_fieldHeightMeasurementPoints.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldHeightMeasurementPoints.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldPlacementList != null)
                {
                    if (_fieldPlacementList.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldPlacementList.OID == nOid)
                    {
                        return true;
                    }
                }
				// Returns the hook's answer when no field matched, so the result is false unless
				// the hook finds a match.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Panel.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw; 
			}		
		}
	}
}
