#pragma warning disable 0162
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using Service = Cyretix.As.Oib.SiplacePro.Contracts.Service;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ServiceModel;
using System.Net.Sockets;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
/*!This is the AUTO-GENERATED PROXY representing PlacementRangeLimit object */
[Serializable]
public sealed class PlacementRangeLimit : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
{//Server static object
/// <summary>
/// Cached copy of the server value. It is filled by LoadData, by the setter after a successful
/// server call, by update notifications and by Undo. The getter returns it without a round trip.
/// </summary>
private double _fieldLeadingEdgeOffset = 0;
private double _fieldTrailingEdgeOffset = 0;

//=======================Constructors===============================================

/*! Calls the remote server function CreateWithInitialData then uses returned data to LoadData */
[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementRangeLimit(ProxyArch.Session session) if you are connecting to more than one adapter.")]
public PlacementRangeLimit(double? dLeadingEdgeOffset, double? dTrailingEdgeOffset)
{
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit(dLeadingEdgeOffset,dTrailingEdgeOffset)");
}
#endregion
// The transaction covers the whole create-and-load, so the server call and the proxy registration
// in LoadData are committed together. If an exception leaves the block before Commit, the scope is
// disposed without committing.
using (TransactionScope transaction = new TransactionScope(SessionInstance))
{
// Shared retry pattern. Each pass either runs a liveness check or makes the real call. Connection
// errors go to HandleCommunicationError, which gets the counter by ref and so decides how many
// attempts each failure uses up. If the counter reaches MaxNumberOfRetryAttempts, the loop ends
// without throwing and the code after it still runs.
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
// While the session is initializing, the call is made even if the service is not yet marked alive.
// Otherwise a dead service is probed first and the call waits for the next pass.
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
Data.Business.Objects.PlacementRangeLimit data = new Data.Business.Objects.PlacementRangeLimit();

// A null argument leaves the data-contract field at its default, so the server sees no value from
// the caller for that offset.
if (dLeadingEdgeOffset != null)
{
	data.LeadingEdgeOffset = (double)dLeadingEdgeOffset;
}	
if (dTrailingEdgeOffset != null)
{
	data.TrailingEdgeOffset = (double)dTrailingEdgeOffset;
}	

// The server returns the created object, and LoadData takes its OID and values from that reply,
// not from the local data object.
LoadData(GetChannel().CreateWithInitialData(data));
// A successful call marks the service alive, so the next proxy call skips the liveness probe.
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
// Socket failures are retried the same way as WCF communication errors.
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
// Any other exception is logged and rethrown at once. It uses up no retries and stops the loop.
Logger.DoLog("PlacementRangeLimit(double? dLeadingEdgeOffset,double? dTrailingEdgeOffset): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
// Commit is reached only when no exception escaped the loop.
transaction.Commit();
}
}

//Called after the graph has been completely loaded(deserialized)
void IDeserializationCallback.OnDeserialization(Object sender)
{
// Deserialized proxies have no session reference of their own, so the session being used for
// deserialization is attached before the object is cached or its parents are resolved.
SetSessionInstance(Session.InitializingSessionForDeserialization);
//Put this proxy into static list so it doesn't get cleaned up between opening and closing Discussions tab.
if (_session != null && IsResourceObject)
{
	// Resource objects go in the static list, which keeps them from being cleaned up while the
	// deserialized graph is still in use.
	_session.ObjectCache.AddStaticNonServer(OID, this);
}
// This runs last, after the session and cache are set, because the whole graph has been
// deserialized by the time this callback fires.
SetParentsAfterDeserialization();
}
/*! Constructor A: Calls the remote server function Create then uses returned data to LoadData */
[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementRangeLimit(ProxyArch.Session session) if you are connecting to more than one adapter.")]
public PlacementRangeLimit()
{
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit()");
}
#endregion
// This constructor has no transaction scope, unlike the ones that send initial data.
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
LoadData(GetChannel().Create());
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
}

/*! Constructor A: Calls the remote server function Create then uses returned data to LoadData */
public PlacementRangeLimit(Session session): base(session)
{
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit()");
}
#endregion
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
// Uses the session passed to the constructor (through the base class) and not the default session.
LoadData(GetChannel().Create());
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
}

/*! Constructor C: Calls the remote server function CreateWithInitialData then uses returned data to LoadData */
public PlacementRangeLimit(double? dLeadingEdgeOffset, double? dTrailingEdgeOffset, Session session) : base(session)

{
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit(dLeadingEdgeOffset,dTrailingEdgeOffset)");
}
#endregion
// The create and load are grouped in one transaction, as in the obsolete overload. If an exception
// leaves the block first, nothing is committed.
using (TransactionScope transaction = new TransactionScope(SessionInstance))
{
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
Data.Business.Objects.PlacementRangeLimit data = new Data.Business.Objects.PlacementRangeLimit();

if (dLeadingEdgeOffset != null)
{
	data.LeadingEdgeOffset = (double)dLeadingEdgeOffset;
}	
if (dTrailingEdgeOffset != null)
{
	data.TrailingEdgeOffset = (double)dTrailingEdgeOffset;
}	

LoadData(GetChannel().CreateWithInitialData(data));
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit(double? dLeadingEdgeOffset,double? dTrailingEdgeOffset, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
transaction.Commit();
}

}

/*! Constructor X: Sets data that has been retrieved from Server. Called from Session class */
internal PlacementRangeLimit(Data.Business.Objects.PlacementRangeLimit data, IObject parent, Session session) : base(session)
{
//parent may or may not be registered - don't increment SubObjectCount
SetParent(parent, true);
// The data already comes from the server, so there is no server call and no retry loop here.
LoadData(data);
AddToServerObjectSubObjectCache(parent);
}

/*! Function E: Called from CreateProxy in Session Class*/
internal PlacementRangeLimit(Data.Business.Objects.PlacementRangeLimit data, IObject parent, AssociationId aid, Session session) : base(session)
{
//parent may or may not be registered - don't increment SubObjectCount	
SetParent(parent, false);
LoadData(data);
// The association id is set after LoadData, so LoadData never sees the new value.
_aid = aid;
AddToServerObjectSubObjectCache(parent);
}

/*! Function J: Called from ProcessCreateNotification handler in Session class*/
internal PlacementRangeLimit(IObject parent, Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
{
//parent may or may not be registered - don't increment SubObjectCount	
SetParent(parent, false);
UpdateObjectType(ObjectType.PlacementRangeLimit);
// A create notification may carry initial property values. Applying them before IsLoaded is set
// means readers never see a loaded object with missing values.
if(notificationCreate.NotificationUpdate != null)
{
ProcessUpdateNotification(notificationCreate.NotificationUpdate);
}
// No LoadData runs on this path, so the loaded flag is set by hand.
IsLoaded = true;
AddToServerObjectSubObjectCache(parent);
}

/*! Function K: called from within back-referencing constructors*/
internal PlacementRangeLimit(IObject parent, AssociationId aid, Session session) : base(session)
{
//parent may or may not be registered - don't increment SubObjectCount	
SetParent(parent, false);
UpdateObjectType(ObjectType.PlacementRangeLimit);
_aid = aid;
// There is no server data on this path. The object is marked loaded with both offsets at 0 until
// an update notification or Reload changes them.
IsLoaded = true;
AddToServerObjectSubObjectCache(parent);
}

internal override void LoadDataFromBase(Data.Architecture.BaseClasses.ObjectBase data)
{
Data.Business.Objects.PlacementRangeLimit dataPlacementRangeLimit = data as Data.Business.Objects.PlacementRangeLimit;
// Data of any other type is ignored without an error.
if (dataPlacementRangeLimit != null)
{
LoadData(dataPlacementRangeLimit);
}
}

/*! Function A: Populates proxy with server data */
internal void LoadData(Data.Business.Objects.PlacementRangeLimit data)
{
{
// The lock is taken through a local copy, so Exit always releases the same object that Enter
// locked.
object lockObject = LockObject;
Monitor.Enter(lockObject);
try
{
// A resource object that is already loaded is never reloaded, so Reload and repeated loads leave
// its cached values as they are.
if (IsLoaded && IsResourceObject)
{
//I'm uncertain as to whether we shouldn't reload if it's a "static" object.
return;
}
Logger.DoLog("Loading PlacementRangeLimit with OID: {0}", data.OID);
// Cleared during the copy and set again only at the end. If an exception is thrown part way, the
// object stays marked not loaded.
IsLoaded = false;

#region Remap OIDs
//This only happens during create with initial data.
if(data.OID < 0)
{
// Negative OIDs are temporary client ids. When the session has a mapping, the server OID replaces
// the temporary one before anything is cached, so later lookups and deserialization find the real
// id.
if(SessionInstance.MapOids.ContainsKey(data.OID))
{
//We need to updateNonServerOids to the actual server OIDs so that deserialization resolves
data.OID = SessionInstance.MapOids[data.OID];
}
}
#endregion Remap OIDs


//Copy all data to this proxy
SetOid(data.OID);
// Values are copied after the OID is settled and before the cache registration, so a cached proxy
// never holds values without its OID.
_fieldLeadingEdgeOffset = data.LeadingEdgeOffset;
_fieldTrailingEdgeOffset = data.TrailingEdgeOffset;

//Do base stuff after server OID has been established
SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
base.LoadData(data);
if (IsResourceObject)
{
	// Resource objects are also kept in the static cache, the same list that deserialization uses.
	SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
}
UpdateObjectType(ObjectType.PlacementRangeLimit);
OnLoadDataComplete(data);
// Set only after the cache registration and OnLoadDataComplete have finished.
IsLoaded = true;
}
finally
{
Monitor.Exit(lockObject);
}
}

}

/*! Server reload of ential data */
public override void Reload()
{
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit.Reload()");
}
#endregion
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{

// Reload uses OID, ParentId and ServerObjectId together to identify the object on the server.
Data.Business.Objects.PlacementRangeLimit data = GetChannel().Reload(OID, ParentId, ServerObjectId);
// For a resource object that is already loaded, LoadData returns at once, so the reloaded values
// are dropped.
LoadData(data);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.Reload(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
}


//=======================Server Properties=======================

/*! The offset of the leading edge relative to the station origin */
[Model(true)]
[Documentation("The offset of the leading edge relative to the station origin")]
[PropertyStereoType(PropertyType.Primitive)]
[DefaultValue(0)]
public double LeadingEdgeOffset
{
get
{
return _fieldLeadingEdgeOffset;
}
set
{
// double.Equals also treats NaN as equal to NaN. Setting the current value makes no server call
// and adds no undo entry.
if (_fieldLeadingEdgeOffset.Equals(value))
return; //No need to set since already set.
using (TransactionScope transaction = new TransactionScope(SessionInstance))
{
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
// The server is updated first. If this call throws, no rollback entry is recorded and the cached
// field keeps its old value.
GetChannel().set_LeadingEdgeOffset(OID, ParentId, ServerObjectId, value);
// The old value is recorded before the field changes, so Undo can swap it back.
RollbackManager.Set(_fieldLeadingEdgeOffset, PropertyId.PlacementRangeLimit_LeadingEdgeOffset, this);
// The local field changes only after the server accepted the value.
_fieldLeadingEdgeOffset = value;
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:double LeadingEdgeOffset: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
transaction.Commit();
}

}
}
/*! The offset of the trailing edge relative to the station origin */
[Model(true)]
[Documentation("The offset of the trailing edge relative to the station origin")]
[PropertyStereoType(PropertyType.Primitive)]
[DefaultValue(0)]
public double TrailingEdgeOffset
{
get
{
return _fieldTrailingEdgeOffset;
}
set
{
if (_fieldTrailingEdgeOffset.Equals(value))
return; //No need to set since already set.
using (TransactionScope transaction = new TransactionScope(SessionInstance))
{
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
// Same order as the leading edge: server call, then rollback record of the old value, then the
// local field.
GetChannel().set_TrailingEdgeOffset(OID, ParentId, ServerObjectId, value);
RollbackManager.Set(_fieldTrailingEdgeOffset, PropertyId.PlacementRangeLimit_TrailingEdgeOffset, this);
_fieldTrailingEdgeOffset = value;
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:double TrailingEdgeOffset: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
transaction.Commit();
}

}
}
/*! The offset of the leading edge relative to the placement origin */
[Model(false)]
[Documentation("The offset of the leading edge relative to the placement origin")]
public double LeadingEdgeOffsetPlacementOrigin
{
get
{
// This value is not cached. Every read is a server round trip, and 0 is returned if the retry loop
// ends without a successful call.
double data = 0;
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
data = (double)GetChannel().get_LeadingEdgeOffsetPlacementOrigin(OID, ParentId, ServerObjectId);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:double LeadingEdgeOffsetPlacementOrigin: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
return data;

}
set
{
using (TransactionScope transaction = new TransactionScope(SessionInstance))
{
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
// No rollback entry is recorded and no local field is changed, so Undo cannot restore this value.
GetChannel().set_LeadingEdgeOffsetPlacementOrigin(OID, ParentId, ServerObjectId, value);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:double LeadingEdgeOffsetPlacementOrigin: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
transaction.Commit();
}

}
}
/*! The offset of the trailing edge relative to the placement origin */
[Model(false)]
[Documentation("The offset of the trailing edge relative to the placement origin")]
public double TrailingEdgeOffsetPlacementOrigin
{
get
{
// Not cached. Each read asks the server, and 0 is returned if every attempt failed.
double data = 0;
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
data = (double)GetChannel().get_TrailingEdgeOffsetPlacementOrigin(OID, ParentId, ServerObjectId);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:double TrailingEdgeOffsetPlacementOrigin: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
return data;

}
set
{
using (TransactionScope transaction = new TransactionScope(SessionInstance))
{
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
// Not recorded for undo, unlike the station-origin offsets.
GetChannel().set_TrailingEdgeOffsetPlacementOrigin(OID, ParentId, ServerObjectId, value);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:double TrailingEdgeOffsetPlacementOrigin: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
transaction.Commit();
}

}
}
/*! array of possible leading edge offsets in microns, previously identified by the vision */
[Model(false)]
public ArrayList LeadingEdgeSuggestions
{
get
{
// Stays null if no attempt succeeds, so callers must handle null as well as an empty list.
ArrayList data = null;
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
data = GetChannel().get_LeadingEdgeSuggestions(OID, ParentId, ServerObjectId);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:System.Collections.ArrayList LeadingEdgeSuggestions: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
return data;
}
}
/*! array of possible trailing edge offsets in microns, previously identified by the vision */
[Model(false)]
public ArrayList TrailingEdgeSuggestions
{
get
{
// Null when the retry loop ends without a successful call.
ArrayList data = null;
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
data = GetChannel().get_TrailingEdgeSuggestions(OID, ParentId, ServerObjectId);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit:System.Collections.ArrayList TrailingEdgeSuggestions: Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
return data;
}
}


//=======================Server Functions=======================


/*! Function to notify from client to server that the association has changed***/
protected override void OnUpdatedAssociation()
{
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit.OnUpdatedAssociation()");
}
#endregion
int nRetryCounter = 0;
while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
{
try
{
if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
else	
{
// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
SessionInstance.IsServiceAlive = true;
break;
}
}
catch (CommunicationException ce)
{
// If communication error, retry
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
}
catch (SocketException se)
{
ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}
}


//=======================END Custom Proxy Functions=======================

//=======================IProxy Methods=======================
/*!Returns the WCF communication channel for the object*/
private Service.Business.Objects.IPlacementRangeLimit GetChannel()
{
// Channels are fetched per call from the session, so each proxy method uses the channel of the
// session it belongs to.
return SessionManager.GetChannel<Service.Business.Objects.IPlacementRangeLimit>("IPlacementRangeLimit", this.SessionInstance);
}
object IProxy.GetProxy()
{
return GetChannel();
}

//=======================IObject Methods=======================
internal override void ProcessCreateNotification(Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
{
// The cast result is not used. Handling is left entirely to the custom hook.
AssociationId aid = (AssociationId)notificationCreate.AID_Int;
OnCustomProcessCreateNotification(notificationCreate);
}

internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
{
return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
}

internal override void ProcessUpdateNotification(Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
{
foreach(Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
{
int version = packet.Version;
// Only the two station-origin offsets are cached here. All other property ids, including the
// placement-origin offsets and suggestions, go to the custom hook.
switch ((PropertyId)packet.PropertyId_Int)
{
case PropertyId.PlacementRangeLimit_LeadingEdgeOffset:
// NewValue must be a boxed double. Unboxing any other numeric type throws InvalidCastException.
// The version is passed along so SetVersionAndUpdate can decide whether to overwrite the field.
SetVersionAndUpdate(PropertyId.PlacementRangeLimit_LeadingEdgeOffset, version, ref _fieldLeadingEdgeOffset, (Double)packet.NewValue);
break;
case PropertyId.PlacementRangeLimit_TrailingEdgeOffset:
SetVersionAndUpdate(PropertyId.PlacementRangeLimit_TrailingEdgeOffset, version, ref _fieldTrailingEdgeOffset, (Double)packet.NewValue);
break;
default:
OnCustomProcessUpdateNotification(packet);
break;
}
}
}

//=======================IObject Recursion Methods=======================
/*!Returns an object with the matching GUID within the child architecture if found,
* otherwise null. */
public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(Int32 nOid)
{
IObject returnObj = null;
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit[{1}]:FindObject({0})", nOid, OID );
}
#endregion
try
{
returnObj = InternalFindObject(nOid);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.FindObject(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
finally
{
#region LogMessage
if (returnObj != null)
{
Logger.DoLog("PlacementRangeLimit[{2}].FindObject({0}) found object type: {1}", nOid, returnObj.GetType().Name, OID);
}
else
{
Logger.DoLog("PlacementRangeLimit[{1}].FindObject({0}) did not find Object", nOid, OID);
}
#endregion
}
return returnObj;
}

/*!Internal recursive search through child architecture*/
public override Architecture.Interfaces.IObject FindObjectDeep(Int32 nOid)
{
IObject returnObj = null;
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit[{1}]:FindObjectDeep({0})", nOid, OID );
}
#endregion
try
{
returnObj = InternalFindObjectDeep(nOid);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
finally
{
#region LogMessage
if (returnObj != null)
{
Logger.DoLog("PlacementRangeLimit[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnObj.GetType().Name, OID);
}
else
{
Logger.DoLog("PlacementRangeLimit[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
}
#endregion
}
return returnObj;
}

/*!Forms a flat dictionary of child ServerObjects.
* Returns the count of the child ServerObjects with the level of the caller 
* object in the hierarchy as specified in the nHierarchyLevel variable.
* The bOnlyIncludeLoaded flag specifies if only loaded
* ServerObject proxies are to be considered.*/
public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
{
// Checked before logging, because the finally block reads dictServerObjects.Count.
if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID );
}
#endregion
try
{
InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
finally
{
#region LogMessage
// This runs even when the search throws, so the log shows how many entries the dictionary held at
// that point.
Logger.DoLog("PlacementRangeLimit[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
#endregion
}
}

/*! Forms a flat list of child subobjects. Returns the count of the child subobjects */
public override void GetChildSubObjects(List<IObject> childObjects)
{
if (childObjects == null)throw new ArgumentNullException("childObjects");
try
{
InternalGetChildSubObjects(childObjects);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}

/*! Recursively searches child architecture for IServerObject
* with the specified ServerObjectId. ReturnsNull if not found */
public override IObject FindServerObject(Int32 nServerObjectId)
{
IObject returnObj = null;
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit[{1}]:FindServerObject({0})", nServerObjectId, OID );
}
#endregion
try
{
returnObj = InternalFindServerObject(nServerObjectId);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
finally
{
#region LogMessage
if (returnObj != null)
{
Logger.DoLog("PlacementRangeLimit[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnObj.GetType().Name, OID);
}
else
{
Logger.DoLog("PlacementRangeLimit[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
}
#endregion
}
return returnObj;
}

/*!Internal recursive search for objectspecified by oid to see if it is referenced by a parent.
* Since this object can only have one parent, its check for parentID first then call children(none)
*/
public override bool IsReferencedInHierarchy(Int32 nOid)
{
bool returnVal = false;
#region LogMessage
if (Logger.IsDebugEnabled)
{
Logger.DoLog("Starting PlacementRangeLimit[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
}
#endregion
try
{
returnVal = InternalIsReferencedInHierarchy(nOid);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
finally
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnVal, OID);
#endregion
}
return returnVal;
}

#region IUndo Implementation

void IUndo.Undo(UndoOperation operation)
{
// Only the first property of the operation is applied.
UndoProperty undoProperty = operation[0];
PropertyId propertyId = undoProperty.Id;
object val = undoProperty.Value;
object currentValue = null;
switch (propertyId)
{
case PropertyId.PlacementRangeLimit_LeadingEdgeOffset:
// The log message shows the value being replaced and the value being restored.
Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLeadingEdgeOffset +  "] Orig Value = [" + val + "].", "Undo");
currentValue = _fieldLeadingEdgeOffset;
// Swaps the cached value with the recorded one, and no server call is made. The cast needs a boxed
// double, which is what the setter recorded.
_fieldLeadingEdgeOffset = (double)val;
// Here val holds the value that was replaced.
val = currentValue;
break;
case PropertyId.PlacementRangeLimit_TrailingEdgeOffset:
Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldTrailingEdgeOffset +  "] Orig Value = [" + val + "].", "Undo");
currentValue = _fieldTrailingEdgeOffset;
_fieldTrailingEdgeOffset = (double)val;
val = currentValue;
break;
default:
val = OnCustomUndo(propertyId, val);
break;
}
undoProperty.Value = val;
}
#endregion

//=====================End IObject Recursion Methods======================
//=====================IObject Internal Recursion Methods======================
public override IObject InternalFindObject(Int32 nOid)
{
try
{
// The OID is checked on this object before the search goes to the custom hook.
if (OID == nOid)
{
return this;
}
IObject returnObj = null;
returnObj = OnInternalFindObject(nOid);
return returnObj;
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}

/*!See interface for comment*/
public override Architecture.Interfaces.IObject InternalFindObjectDeep(Int32 nOid)
{
try
{
IObject returnObj = null;
if (OID == nOid)
{
return this;
}
returnObj = OnInternalFindObjectDeep(nOid);
return returnObj;
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}

/*!See interface for comment*/
public override IObject InternalFindServerObject(Int32 nServerObjectId)
{
try
{
IObject returnObj = null;

// There is no ServerObjectId comparison on this object itself. The search is left entirely to the
// hook.
returnObj = OnInternalFindServerObject(nServerObjectId);
return returnObj;
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}

/*!See interface for comment*/
public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
{
try
{
// Increments the local copy only. Children are recorded one level deeper, for example a caller at
// level 2 passes level 3, and the caller's own count does not change.
nHierarchyLevel++;
OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}

/*!See interface for comment*/
public override void InternalGetChildSubObjects(List<IObject> childObjects)
{
try
{
//Eat your own dogfood
childObjects.Add(this);
OnInternalGetChildSubObjects(childObjects);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}

/*!Internal recursive search for objectspecified by oid to see if it is referenced by a parent.
* Since this object can only have one parent, its check for parentID first then call children(none)
*/
public override bool InternalIsReferencedInHierarchy(Int32 nOid)
{
try
{
// Matching its own OID counts as being referenced.
if (OID == nOid)
{
return true;
}
return OnInternalIsReferencedInHierarchy(nOid);
}
catch (Exception e)
{
#region LogMessage
Logger.DoLog("PlacementRangeLimit.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
#endregion
throw;
}
}

//=====================IObject Internal Recursion Methods======================

}

}
#pragma warning restore 0162
