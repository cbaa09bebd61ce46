/*
 * Wraps a nozzle changer position as a read-only object with a sub id, an angle and X/Y/Z offsets,
 * copied from a data contract and registered in the session's static non-server object cache under
 * its OID. Each data-taking constructor sets the parent, loads the contract and then adds the
 * object to the parent's sub-object cache. The association-id constructor does the same but reads
 * no contract. LoadData runs under LockObject, maps negative OIDs through the session's MapOids
 * and ignores later loads once the object is loaded as a resource object. The public lookup
 * methods wrap Internal* versions in logging and rethrow, and those match this object's own OID
 * before deferring to On* hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Class Section

/// <summary>
/// Values are exposed through getters only, so they change only when a data contract is loaded.
/// </summary>
[Serializable]
	public sealed class NozzleChangerPosition : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
	#region Deserialization
	/// <summary>
	/// Runs once the object graph has been deserialized: it binds to the session used for
	/// deserialization and, if there is one and this is a resource object, puts the instance back
	/// into the static non-server cache so OID lookups find it; parents are restored last.
	/// </summary>
	void IDeserializationCallback.OnDeserialization( object sender )
	{
		SetSessionInstance( Session.InitializingSessionForDeserialization );
		if (_session != null && IsResourceObject ) {
_session.ObjectCache.AddStaticNonServer( OID, this );
 }
		 SetParentsAfterDeserialization(); 
	}
	#endregion
// WARNING: Do not modify any code above this line. ModelGenEnd 0

	#region Fields

	private int _fieldSubID = 0;
	/// <summary>
	/// These fields are assigned only in LoadData; until then each stays at 0.
	/// </summary>
	private double _fieldAngle = 0;
	private double _fieldOffsetX = 0;
	private double _fieldOffsetY = 0;
	private double _fieldOffsetZ = 0;

	#endregion // Fields

	#region Constructors

	/// <summary>
	/// Creates an instance with no parent and no data, so every field keeps its default of 0.
	/// </summary>
	internal NozzleChangerPosition()
		: base()
	{
	}

	/// <summary>
	/// The parent is set and the data loaded, which assigns the OID, before the object is added to
	/// the parent's sub-object cache.
	/// </summary>
	internal NozzleChangerPosition( Contracts.Data.Business.Objects.NozzleChangerPosition data, IObject parent,
		Session session )
		: base( session )
	{
		SetParent( parent, false );

		LoadData( data );

		AddToServerObjectSubObjectCache( parent );
	}

	/// <summary>
	/// No data contract is read here, so the fields stay at 0 and the OID is not set by this
	/// constructor; IsLoaded is set to true directly rather than through LoadData.
	/// </summary>
	internal NozzleChangerPosition( IObject parent, AssociationId aid,
		Session session )
		: base( session )
	{
		SetParent( parent, false );

		_aid = aid;
		IsLoaded = true;

		AddToServerObjectSubObjectCache( parent );
	}

	internal NozzleChangerPosition( Contracts.Data.Business.Objects.NozzleChangerPosition data,
		IObject parent, AssociationId aid, Session session )
		: base( session )
	{
		SetParent( parent, false );
		LoadData( data );
		// The association id is stored after LoadData, which does not touch it; IsLoaded comes
		// from LoadData.
		_aid = aid;

		AddToServerObjectSubObjectCache( parent );
	}

	internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
	{        
		// A data object of any other contract type fails the cast and is ignored, leaving this
		// object unchanged.
		Contracts.Data.Business.Objects.NozzleChangerPosition loadData = data as Contracts.Data.Business.Objects.NozzleChangerPosition;
		if (loadData != null)
		{
			LoadData(loadData);
		}
	}

	internal void LoadData(Contracts.Data.Business.Objects.NozzleChangerPosition data)
	{
	// The whole load holds LockObject, so concurrent loads of the same instance cannot interleave
	// field writes.
	lock (LockObject)
		{

		Logger.DoLog("Loading NozzleChangerPosition with OID: {0}", data.OID );
		// Once loaded as a resource object, later data is dropped, so a second load cannot
		// overwrite the values.
		if (IsLoaded && IsResourceObject)
			return;

		// If anything below throws, IsLoaded stays false.
		IsLoaded = false;

		// Negative OIDs are looked up in the session's MapOids; e.g. -5 mapped to 1200 sets both
		// the passed contract and this object to 1200, while an unmapped negative OID is kept
		// unchanged.
		if (data.OID < 0)
		{
		    if (SessionInstance.MapOids.ContainsKey(data.OID))
		    {
			data.OID = SessionInstance.MapOids[data.OID];
		    }
		}
		SetOid(data.OID);
		_fieldSubID = data.SubID;
		_fieldAngle = data.Angle;
		_fieldOffsetX = data.OffsetX;
		_fieldOffsetY = data.OffsetY;
		_fieldOffsetZ = data.OffsetZ;

		// The base class load runs after this class's own fields are copied.
		base.LoadData( data );

		// Marking the object as a resource object here arms the early return above for any later
		// load.
		SetAsResourceObject( );
		// The OID used for the cache key is the one after any remapping.
		SessionInstance.ObjectCache.AddStaticNonServer( OID, this );
		IsLoaded = true;
		}//monitor

	}

	#endregion // Constructors

	#region Events

	#endregion // Events

	#region Methods

	/// <summary>
	/// Reloads this object from the server.
	/// </summary>
	public override void Reload()
	{
	}

	/// <summary>
	/// Gets the value of SubID.
	/// </summary>
	[ Model(	true ) ]
	[ DefaultValue( 0 ) ]
	[ Documentation("Contains the restriction id of the nozzle changer position.")]
	[PropertyStereoType(PropertyType.Primitive)]
	public int SubID
	{
		get
		{
			return _fieldSubID;
		}
	}

	/// <summary>
	/// Gets the value of Angle.
	/// </summary>
	[ Model(	true ) ]
	[ DefaultValue( 0 ) ]
	[ Documentation("Angle as expressed in radians for offset purposes. Default: 0.0Different objects have different max/min values.")]
	[PropertyStereoType(PropertyType.Primitive)]
	public double Angle
	{
		get
		{
			return _fieldAngle;
		}
	}

	/// <summary>
	/// Gets the value of OffsetX.
	/// </summary>
	[ Model(	true ) ]
	[ DefaultValue( 0 ) ]
	[ Documentation("Offset X vector relative to the parent object in mm's.")]
	[PropertyStereoType(PropertyType.Primitive)]
	public double OffsetX
	{
		get
		{
			return _fieldOffsetX;
		}
	}

	/// <summary>
	/// Gets the value of OffsetY.
	/// </summary>
	[ Model(	true ) ]
	[ DefaultValue( 0 ) ]
	[ Documentation("Offset Y vector relative to the parent object in mm's.")]
	[PropertyStereoType(PropertyType.Primitive)]
	public double OffsetY
	{
		get
		{
			return _fieldOffsetY;
		}
	}

	/// <summary>
	/// Gets the value of OffsetZ.
	/// </summary>
	[ Model(	true ) ]
	[ DefaultValue( 0 ) ]
	[ Documentation("Offset Z vector relative to the parent object.  Default: 0.0 mm")]
	[PropertyStereoType(PropertyType.Primitive)]
	public double OffsetZ
	{
		get
		{
			return _fieldOffsetZ;
		}
	}

	#endregion // Methods

	#region Operations

	private INozzleChangerPosition GetChannel()
	{
		// Asks SessionManager for a channel typed as INozzleChangerPosition for this object's
		// session.
		return SessionManager.GetChannel<INozzleChangerPosition>( "INozzleChangerPosition", SessionInstance );
	}

	object IProxy.GetProxy()
	{
		// The proxy handed out through IProxy is that same session channel.
		return GetChannel();
	}

	/// <summary>
	/// Finds an object by OID.
	/// </summary>
	public override IObject FindObject( int nOid )
	{
		IObject obj = null;

		// Only the start message depends on debug logging; the result messages in finally are
		// always written.
		if( Logger.IsDebugEnabled )
		{
			Logger.DoLog( "Starting NozzleChangerPosition[{1}]:FindObject({0})", nOid, OID );
		}

		try
		{
			obj = InternalFindObject( nOid );
		}
		catch( Exception exc )
		{
			// The exception is logged and rethrown with its stack intact; the finally block then
			// still runs and, with obj null, logs that nothing was found.
			Logger.DoLog( "NozzleChangerPosition.FindObject(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
		finally
		{
			if( obj != null )
				Logger.DoLog( "NozzleChangerPosition[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID );
			else
				Logger.DoLog( "NozzleChangerPosition[{1}].FindObject({0}) did not find Object", nOid, OID );
		}
		return obj;
	}

	/// <summary>
	/// Finds an object by OID recursing into child objects.
	/// </summary>
	public override IObject FindObjectDeep( int nOid )
	{
		IObject obj = null;

		if( Logger.IsDebugEnabled )
		{
			Logger.DoLog( "Starting NozzleChangerPosition[{1}]:FindObjectDeep({0})", nOid, OID );
		}

		try
		{
			obj = InternalFindObjectDeep( nOid );
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
		finally
		{
			if( obj != null )
				Logger.DoLog( "NozzleChangerPosition[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID );
			else
				Logger.DoLog( "NozzleChangerPosition[{1}].FindObjectDeep({0}) did not find Object", nOid, OID );
		}
		return obj;
	}

	/// <summary>
	/// Gets all child objects that are server based.
	/// </summary>
	public override void GetChildServerObjects( 
		bool bOnlyIncludeLoaded,
		int nHierarchyLevel,
		Dictionary<ServerObjectBase, int> dictServerObjects )
	{
		// Checked before the try because the finally block reads dictServerObjects.Count.
		if( dictServerObjects == null )
			throw new System.ArgumentNullException( "dictServerObjects" );

		if( Logger.IsDebugEnabled )
		{
			Logger.DoLog( "Starting NozzleChangerPosition[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID );
		}
		try
		{
			// The internal version adds nothing for this class, so the logged count is whatever
			// the caller passed in.
			InternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
		finally
		{
			Logger.DoLog( "NozzleChangerPosition[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count );
		}
	}
	/// <summary>
	/// Gets all child objects.
	/// </summary>
	public override void GetChildSubObjects( List<IObject> childObjects )
	{
		if( childObjects == null )
			throw new System.ArgumentNullException( "childObjects" );

		try
		{
			// The internal version adds nothing, so the list comes back unchanged.
			InternalGetChildSubObjects( childObjects );

		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
	}

	/// <summary>
	/// Finds a server based object
	/// </summary>
	public override IObject FindServerObject( int nServerObjectId )
	{
		IObject obj = null;

		if( Logger.IsDebugEnabled )
		{
			Logger.DoLog( "Starting NozzleChangerPosition[{1}]:FindServerObject({0})", nServerObjectId, OID );
		}

		try
		{
			// Unlike the OID lookups, no own-id match is tried; the search goes straight to the
			// hook.
			obj = InternalFindServerObject( nServerObjectId );
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
		finally
		{
			if( obj != null )
				Logger.DoLog( "NozzleChangerPosition[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID );
			else
				Logger.DoLog( "NozzleChangerPosition[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID );
		}
		return obj;
	}

	/// <summary>
	/// Check if object is referenced in structure tree
	/// </summary>
	public override bool IsReferencedInHierarchy( int nOid )
	{
		bool result = false;

		if( Logger.IsDebugEnabled )
		{
			Logger.DoLog( "Starting NozzleChangerPosition[{1}]:IsReferencedInHierarchy({0})", nOid, OID );
		}
		try
		{
			// True as soon as the OID equals this object's own; otherwise the hook decides.
			result = InternalIsReferencedInHierarchy( nOid );
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
		finally
		{
			Logger.DoLog( "NozzleChangerPosition[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID );
		}
		return result;
	}

	void IUndo.Undo( UndoOperation operation )
	{
		// Only the first property of the operation is read; its value passes through OnCustomUndo
		// and the result is written back into that same UndoProperty, not into any field here.
		UndoProperty u = operation[0];
		PropertyId key = u.Id;
		object value = u.Value;
		value = OnCustomUndo(key, value);
		u.Value = value;
	}

	#region overridden ObjectBase members
	public override IObject InternalFindObject( int nOid )
	{
		try
		{
			// A match on this object's own OID ends the search before the hook is called.
			if( OID == nOid )
			{
				return this;
			}

			IObject obj = null;

			obj = OnInternalFindObject( nOid );

			return obj;
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
	}

	public override IObject InternalFindObjectDeep( int nOid )
	{
		try
		{
			IObject obj = null;

			if( OID == nOid )
			{
				return this;
			}
			// The deep search tries its own OID first, then hands off to the deep hook.
			obj = OnInternalFindObjectDeep( nOid );

			return obj;
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
	}

	public override IObject InternalFindServerObject( int nServerObjectId )
	{
		try
		{
			IObject obj = null;

			obj = OnInternalFindServerObject( nServerObjectId );

			return obj;
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
	}

	/// <summary>
	/// Intentionally empty: this object holds no child server objects to collect.
	/// </summary>
	public override void InternalGetChildServerObjects( 
		bool bOnlyIncludeLoaded,
		int nHierarchyLevel,
		Dictionary<ServerObjectBase, int> dictServerObjects )
	{
	}

	/// <summary>
	/// Also empty: no child sub-objects are added for this type.
	/// </summary>
	public override void InternalGetChildSubObjects( List<IObject> childObjects )
	{
	}

	public override bool InternalIsReferencedInHierarchy( int nOid )
	{
		try
		{
			// Matching its own OID counts as being referenced, without consulting the hook.
			if ( OID == nOid )
			{
				return true;
			}

			 return OnInternalIsReferencedInHierarchy( nOid );
		}
		catch( Exception exc )
		{
			Logger.DoLog( "NozzleChangerPosition.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exc );
			throw;
		}
	}


	#endregion // overridden ObjectBase members
	#endregion // Operations
	#endregion // Class Section
}
}
