/*
 * Client-side proxy for one two-coordinate point that lives on a remote service and is reached
 * through an IPolygonPoint channel. Constructors either ask the service to create the point,
 * optionally with initial X and Y, or wrap data and notifications that arrive as part of a parent
 * object. Most of these paths lead into LoadData, which resolves temporary OIDs, copies the
 * coordinates and registers the object in the session's object cache. Property setters write
 * through to the service before changing the local fields and log the old value with
 * RollbackManager, while update notifications and IUndo write the fields directly. Remote calls
 * share one retry loop bounded by the session's MaxNumberOfRetryAttempts, and the find and
 * hierarchy methods check this point itself before delegating to overridable hooks.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.InteropServices;

using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.ComponentModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// Serializable so a point can travel with its parent graph; after deserialization the
  /// IDeserializationCallback implementation reattaches it to a session and, for resource objects,
  /// to the static cache.
  /// </summary>
  [Serializable()]
  public sealed class PolygonPoint : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
  {
    /// <summary>
    /// Local copy of the X coordinate; the getter reads it without a service call, and it is
    /// changed by LoadData, by the setter after the service accepts a value, by update
    /// notifications and by Undo.
    /// </summary>
    private double _fieldX = 0d;
    /// <summary>
    /// Local copy of the Y coordinate, kept up to date along the same paths as _fieldX.
    /// </summary>
    private double _fieldY = 0d;

    #region - Construction -

    /// <remarks>
    /// This constructor only works when connecting to one SPI adapter. Please use PolygonPoint(ProxyArch.Session session) if you are connecting to more than one adapter.
    /// </remarks>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PolygonPoint(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PolygonPoint(Nullable<double> dX, Nullable<double> dY)
    {
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint(dX,dY)" );
      }

      // The transaction scope wraps the whole retry loop; Commit is reached once the loop ends,
      // while a non-communication exception is rethrown from inside and leaves the scope to be
      // disposed without Commit.
      using( TransactionScope ts = new TransactionScope( SessionInstance ) )
	    {
        // Retry counter passed by reference to ReliableChannelHelper; nothing in this loop
        // increments it, so any advance that ends the loop happens inside the helper methods.
        int count = 0;
		while(count < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            // When the session marks the service as down and is not initializing, this pass only
            // probes liveness and makes no create call; the next iteration tries again if the
            // count is still below the limit.
            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
            }
            else
            {
              // A null coordinate leaves that field at whatever the data object holds by default,
              // so new PolygonPoint(2.5, null, session) sends X = 2.5 and an untouched Y.
              Contracts.Data.Business.Objects.PolygonPoint _polygonpoint = new Contracts.Data.Business.Objects.PolygonPoint();
              if(dX != null)
              {
                _polygonpoint.X = dX.Value;
              }
              if(dY != null)
              {
                _polygonpoint.Y = dY.Value;
              }
        			// The service creates the point and returns its data, which LoadData turns
        			// into this proxy's OID and fields.
        			LoadData( GetChannel().CreateWithInitialData( _polygonpoint ) );

              // A successful call marks the service alive, so later calls skip the liveness probe.
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch(System.ServiceModel.CommunicationException faultException)
          {
            // Communication and socket failures go to the helper, which receives the counter by
            // reference and so decides whether the loop retries; any other exception is logged and
            // rethrown.
            ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
          }
          catch(System.Net.Sockets.SocketException socketException)
          {
            ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
          }
          catch(Exception e)
          {
          	Logger.DoLog( "PolygonPoint(double? dX,double? dY): Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        ts.Commit();
	    }
    }

    /// <param name="session">
    /// Session to be used when connecting to the SPI proxy.
    /// </param>
    public PolygonPoint(Nullable<double> dX, Nullable<double> dY, Session session) : base (session)
    {
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint(dX,dY)" );
      }

      // Same create-with-initial-data flow as the obsolete overload, but run against the session
      // handed to the base constructor.
      using( TransactionScope ts = new TransactionScope( SessionInstance ) )
	    {
        int count = 0;
		while(count < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
            }
            else
            {
              Contracts.Data.Business.Objects.PolygonPoint _polygonpoint = new Contracts.Data.Business.Objects.PolygonPoint();
              if(dX != null)
              {
                _polygonpoint.X = dX.Value;
              }
              if(dY != null)
              {
                _polygonpoint.Y = dY.Value;
              }
        			LoadData( GetChannel().CreateWithInitialData( _polygonpoint ) );

              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch(System.ServiceModel.CommunicationException faultException)
          {
            ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
          }
          catch(System.Net.Sockets.SocketException socketException)
          {
            ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
          }
          catch(Exception e)
          {
          	Logger.DoLog( "PolygonPoint(double? dX,double? dY, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        ts.Commit();
	    }
    }

    #region ISerializable Members
      /// <summary>
      /// Runs after deserialization; the session has to be set first because the cache registration
      /// below reads _session.
      /// </summary>
      void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
      {
        // Set the static session here
        SetSessionInstance(Session.InitializingSessionForDeserialization);
        // Only resource objects are registered again; with a null session the registration is
        // skipped, but parents are still relinked.
        if(_session != null && IsResourceObject)
        {
          _session.ObjectCache.AddStaticNonServer(this.OID, this);
        }
        SetParentsAfterDeserialization();
      }
    #endregion ISerializable Members
    #endregion - Construction -

    #region - Construction -

    /// <remarks>
    /// This constructor only works when connecting to one SPI adapter. Please use PolygonPoint(ProxyArch.Session session) if you are connecting to more than one adapter.
    /// </remarks>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PolygonPoint(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PolygonPoint()
    {
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint()" );
      }

      // Creates a point with default values on the service; unlike the coordinate overloads, no
      // TransactionScope wraps this call.
      int count = 0;
      while(count < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
          }
          else
          {
			      LoadData( GetChannel().Create() );

            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch(System.ServiceModel.CommunicationException faultException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
        }
        catch(System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
        }
        catch(Exception e)
        {
        	Logger.DoLog( "PolygonPoint(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }

    /// <param name="session">
    /// Session to be used when connecting to the SPI proxy.
    /// </param>
    public PolygonPoint(Session session) : base (session)
    {
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint()" );
      }

      // Same retry flow as the parameterless overload, using the supplied session.
      int count = 0;
      while(count < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
          }
          else
          {
			      LoadData( GetChannel().Create() );

            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch(System.ServiceModel.CommunicationException faultException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
        }
        catch(System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
        }
        catch(Exception e)
        {
        	Logger.DoLog( "PolygonPoint(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }
    #endregion - Construction -
    #region - Construction -

    /// <summary>
    /// Wraps data that arrived inside a parent: the parent is set before LoadData, and the point is
    /// added to the parent's sub-object cache last, after LoadData has assigned its OID.
    /// </summary>
    internal PolygonPoint(Contracts.Data.Business.Objects.PolygonPoint data, IObject parent, Session session) : base (session)
    {
      SetParent(parent, true); 
			LoadData(data);
		AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Like the previous constructor, but it also stores the association id that
    /// OnUpdatedAssociation later sends to the service as an int.
    /// </summary>
    internal PolygonPoint(Contracts.Data.Business.Objects.PolygonPoint data, IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session) : base (session)
    {
      SetParent(parent, false); 
			LoadData(data);

		  _aid = aid;
		AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Builds a point from a create notification: the base constructor receives the notification,
    /// and any embedded update is applied through ProcessUpdateNotification so X and Y get their
    /// versioned values before the point is marked loaded.
    /// </summary>
    internal PolygonPoint(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base (session, notificationCreate)
    {      
      SetParent(parent, false); 
			UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.PolygonPoint);

      if(notificationCreate.NotificationUpdate != null)
      {
        this.ProcessUpdateNotification( notificationCreate.NotificationUpdate );
      }
      this.IsLoaded = true;
		AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates a placeholder holding only parent, type and association id; it is marked loaded at
    /// once, so X and Y stay 0 until an update notification or a reload sets them.
    /// </summary>
    internal PolygonPoint(IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session) : base (session)
    {
      SetParent( parent, false );
			UpdateObjectType( global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.PolygonPoint );

			_aid = aid;

			IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }
    #endregion - Construction -
    #region - Internal Methods -

    /// <summary>
    /// Entry point for base-class code holding untyped data; data of any other type, or null, is
    /// ignored without error.
    /// </summary>
    internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {    
      Contracts.Data.Business.Objects.PolygonPoint data1 = data as Contracts.Data.Business.Objects.PolygonPoint;
      if(data1 != null)
      {
        this.LoadData(data1);
      }
    }

    internal void LoadData( Contracts.Data.Business.Objects.PolygonPoint data )
    {
      // Loads of the same object are serialised on LockObject.
      lock( LockObject )
      {
        // The resource objects are handled in the base.LoadData()
        // So we do not want to proceed when we encounter resource objects.
        if( IsLoaded && IsResourceObject ) return;

        Logger.DoLog("Loading PolygonPoint with OID: {0}", data.OID); 
  
        // IsLoaded stays false while the fields are being replaced and is set back to true only at
        // the end.
        IsLoaded = false;

          // Negative OIDs are temporary ids; if the session has mapped one, the passed data object
          // itself is rewritten, e.g. OID -3 with MapOids[-3] = 1042 is stored as 1042, while an
          // unmapped negative OID is kept as it is.
          if(data.OID < 0)
          {
            // Map the temporary OID to the Real OID
            if(SessionInstance.MapOids.ContainsKey(data.OID))
            {
              data.OID = SessionInstance.MapOids[data.OID];
            }
          }
          SetOid( data.OID );
        _fieldX = data.X;
        _fieldY = data.Y;

        // The point is registered as newly created under its final OID before base.LoadData runs.
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

        base.LoadData(data);

        // Resource objects also go into the static cache; together with the early return above, a
        // resource object that is already loaded is not refreshed by later calls here, Reload
        // included.
        if(IsResourceObject)
        {
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        }
		UpdateObjectType( global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.PolygonPoint );
			// OnLoadDataComplete gets the same data instance, with its OID already mapped.
			OnLoadDataComplete( data );

		IsLoaded = true;
      }
    }

    public override void Reload()
    {
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint.Reload()" );
      }

      int count = 0;
      while(count < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
          }
          else
          {
            // Fetches fresh data addressed by OID, parent id and server object id, then reuses
            // LoadData, so OID mapping and cache registration run again; no TransactionScope wraps
            // this call.
            Contracts.Data.Business.Objects.PolygonPoint _polygonpoint = GetChannel().Reload( OID, ParentId, ServerObjectId );
            LoadData( _polygonpoint );

            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch(System.ServiceModel.CommunicationException faultException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
        }
        catch(System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
        }
        catch(Exception e)
        {
        	Logger.DoLog( "PolygonPoint.Reload(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }
    #endregion - Internal Methods -
    #region - Logical WCF Interface -

#region X 
/// <summary>
/// The getter returns the cached value; the setter is a write-through that sends the value to the
/// service first and changes local state only after that call succeeds.
/// </summary>
[DefaultValue(0)]  
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation( "X coordinate (length). Default: 0.0.For IPoint3d and IPoint2D, X coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk." ) ]
    [Model(true)]
    [PropertyStereoType( PropertyType.Primitive )]
    public double X
    {
      get
      {
        return _fieldX;
      }

      set
      {
        // double.Equals treats two NaN values as equal, so assigning NaN over NaN, like assigning
        // 1.5 over 1.5, makes no service call and records nothing for rollback.
        if(_fieldX.Equals(value))
        {
          // No change required
        }
        else
        {
          using(TransactionScope ts = new TransactionScope(SessionInstance))
          {
            int count = 0;
            while(count < SessionInstance.MaxNumberOfRetryAttempts)
            {
              try
              {
                if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                {
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                }
                else
                {
                  // Order matters: the service call comes first, so a failed call leaves _fieldX
                  // untouched, and RollbackManager.Set receives the old value before the
                  // assignment overwrites it.
                  GetChannel().set_X( OID, ParentId, ServerObjectId, value );
                  RollbackManager.Set(_fieldX, PropertyId.PolygonPoint_X, this);
                  _fieldX = value;

                  SessionInstance.IsServiceAlive = true;
                  break;
                }
              }
              catch(System.ServiceModel.CommunicationException faultException)
              {
                ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
              }
              catch(System.Net.Sockets.SocketException socketException)
              {
                ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
              }
              catch(Exception e)
              {
                Logger.DoLog("PolygonPoint:double X: Got exception!",Logger.LogLevel.Error, e);
                throw;
              }
            }
            // Commit runs after the loop, inside the same scope in which the rollback entry was
            // recorded.
            ts.Commit();
          }
        }
      }
    }
#endregion 
#region Y 
/// <summary>
/// Y follows the same pattern as X, using set_Y, PropertyId.PolygonPoint_Y and _fieldY.
/// </summary>
[DefaultValue(0)]  
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation( "Y coordinate (width). Default: 0.0.For IPoint3d and IPoint2D, Y coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk." ) ]
    [Model(true)]
    [PropertyStereoType( PropertyType.Primitive )]
    public double Y
    {
      get
      {
        return _fieldY;
      }

      set
      {
        if(_fieldY.Equals(value))
        {
          // No change required
        }
        else
        {
          using(TransactionScope ts = new TransactionScope(SessionInstance))
          {
            int count = 0;
            while(count < SessionInstance.MaxNumberOfRetryAttempts)
            {
              try
              {
                if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                {
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                }
                else
                {
                  // As with X, the rollback entry receives the previous Y, and the local field
                  // changes only after set_Y returns.
                  GetChannel().set_Y( OID, ParentId, ServerObjectId, value );
                  RollbackManager.Set(_fieldY, PropertyId.PolygonPoint_Y, this);
                  _fieldY = value;

                  SessionInstance.IsServiceAlive = true;
                  break;
                }
              }
              catch(System.ServiceModel.CommunicationException faultException)
              {
                ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
              }
              catch(System.Net.Sockets.SocketException socketException)
              {
                ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
              }
              catch(Exception e)
              {
                Logger.DoLog("PolygonPoint:double Y: Got exception!",Logger.LogLevel.Error, e);
                throw;
              }
            }
            ts.Commit();
          }
        }
      }
    }
#endregion 
 
/// <summary>
/// Tells the server the association changed, using this object's OID and the stored
/// association id as an int; the retry rules match the property setters.
/// </summary>
protected override void OnUpdatedAssociation()
{
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint.OnUpdatedAssociation()" );
      }

      // Unlike the property setters, no TransactionScope wraps this call.
      int count = 0;
      while(count < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
          }
          else
          {
            // The object's own OID is passed first, with the server object id in its own slot.
            GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch(System.ServiceModel.CommunicationException faultException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, faultException, SessionInstance);
        }
        catch(System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
        }
        catch(Exception e)
        {
          Logger.DoLog( "PolygonPoint.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
}

    /// <summary>
    /// A channel is requested from SessionManager on every call, keyed by the contract name and
    /// this object's session, so each retry attempt uses whatever channel the session supplies at
    /// that moment.
    /// </summary>
    private IPolygonPoint GetChannel()
    {
      return SessionManager.GetChannel<IPolygonPoint>( "IPolygonPoint", SessionInstance);
    }
    #endregion - Logical WCF Interface -

    #region - IProxy.GetProxy -
    /// <summary>
    /// Hands callers the same service channel that the proxy's own calls use.
    /// </summary>
    object IProxy.GetProxy()
    {
      return GetChannel();
    }
    #endregion - IProxy.GetProxy -

    #region - Internal Callback Methods -
    #region -- ProcessCreateNotification  --
    /// <summary>
    /// Create notifications for sub-objects are passed entirely to the custom hook.
    /// </summary>
    internal override void ProcessCreateNotification( NotificationCreateSubObject notificationCreate )
    {
      global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;

        OnCustomProcessCreateNotification( notificationCreate );
    }
    #endregion -- ProcessCreateNotification --

    #region -- ProcessDeleteSubObjectNotification  --
    /// <summary>
    /// Delete handling and its boolean result come entirely from the custom hook.
    /// </summary>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    { 		
	  return OnCustomProcessDeleteSubObjectNotification( nDeleteSubObjectOid );    
    }
		#endregion -- ProcessDeleteSubObjectNotification --
    #region -- ProcessUpdateNotification  --
    internal override void ProcessUpdateNotification( NotificationUpdate notificationUpdate )
    {
      // Each packet carries one property change together with its version; X and Y are written
      // through SetVersionAndUpdate rather than the setters, so applying a change from the server
      // never calls set_X or set_Y back on the service.
      foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
      { 
        int nVersion = packet.Version;

        switch((PropertyId)packet.PropertyId_Int)
        {   
#region X 
		      case PropertyId.PolygonPoint_X:
            // packet.NewValue is unboxed as double, so an X packet holding any other boxed type
            // throws InvalidCastException.
            SetVersionAndUpdate<double>(PropertyId.PolygonPoint_X, nVersion, ref _fieldX, (double)packet.NewValue );
            break;
#endregion 
#region Y 
		      case PropertyId.PolygonPoint_Y:
            SetVersionAndUpdate<double>(PropertyId.PolygonPoint_Y, nVersion, ref _fieldY, (double)packet.NewValue );
            break;
#endregion 
 			  // An unknown property id is not an error; the packet goes to the custom hook.
 			  default:  			  
				OnCustomProcessUpdateNotification( packet );
				break;
        }
      }
    }
    #endregion -- ProcessUpdateNotification --
    #endregion - Internal Callback Methods -

    #region - Find -

    public override IObject FindObject(int nOid)
    {
      IObject foundObject = null;
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint["+OID+"]:FindObject("+nOid+")" );
      }

      // The lookup is delegated to InternalFindObject; the finally logs the outcome on every path,
      // so when an exception is rethrown it still logs that nothing was found, because foundObject
      // is still null.
      try
      {
        foundObject = InternalFindObject(nOid);
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.FindObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        if(foundObject != null)
        {
          Logger.DoLog( "PolygonPoint[" + OID + "].FindObject(" + nOid + ") found object type: " + foundObject.GetType().Name);
        }
        else
        {
          Logger.DoLog( "PolygonPoint["+OID+"].FindObject("+nOid+") "  + "did not find Object");
        }
      }
      return foundObject;
    }
    #endregion - Find -

    #region - Find Deep -

    public override IObject FindObjectDeep(int nOid)
    {
      IObject foundObject = null;
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint["+OID+"]:FindObjectDeep("+nOid+")" );
      }

      try
      {
        // Same wrapper shape as FindObject, over InternalFindObjectDeep.
        foundObject = InternalFindObjectDeep( nOid );
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        if(foundObject != null)
        {
          Logger.DoLog( "PolygonPoint[" + OID + "].FindObjectDeep(" + nOid + ") found object type: " + foundObject.GetType().Name);
        }
        else
        {
          Logger.DoLog( "PolygonPoint["+OID+"].FindObjectDeep("+nOid+") "  + "did not find Object");
        }
      }
      return foundObject;
    }

    #endregion - Find Deep -

    #region - InternalHierarchy -

    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      // Null has to be rejected before the try, because the finally block reads
      // dictServerObjects.Count.
      if(dictServerObjects == null ) throw new ArgumentNullException( "dictServerObjects" );

      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint["+OID+"]:GetChildServerObjects("+bOnlyIncludeLoaded+","+nHierarchyLevel+")" );
      }

      try
      {
        InternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        Logger.DoLog( "PolygonPoint["+OID+"]:GetChildServerObjects("+bOnlyIncludeLoaded+","+nHierarchyLevel+") returning "+dictServerObjects.Count+ " objects.");
      }
    }

    public override void GetChildSubObjects( List<IObject> childObjects)
    {
      if(childObjects == null ) throw new ArgumentNullException( "childObjects" );

      // Unlike the other wrappers, this one writes no log entry on success.
      try
      {
        InternalGetChildSubObjects( childObjects);
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override IObject FindServerObject(int nServerObjectId)
        {
      IObject foundObject = null;
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint["+OID+"]:FindServerObject("+nServerObjectId+")" );
      }

      try
      {
        // Same logging wrapper as FindObject, delegating to InternalFindServerObject.
        foundObject = InternalFindServerObject(nServerObjectId);
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        if(foundObject != null)
        {
          Logger.DoLog( "PolygonPoint[" + OID + "].FindServerObject(" + nServerObjectId + ") found object type: " + foundObject.GetType().Name);
        }
        else
        {
          Logger.DoLog( "PolygonPoint["+OID+"].FindServerObject("+nServerObjectId+") "  + "did not find Object");
        }
      }
      return foundObject;
    }

    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool bIsReferenced = false;
      if( Logger.IsDebugEnabled )
      {
        Logger.DoLog( "Starting PolygonPoint["+OID+"]:IsReferencedInHierarchy("+nOid+")" );
      }

      try
      {
          // bIsReferenced starts as false, so if an exception is rethrown the finally logs a
          // return value of false.
          bIsReferenced = InternalIsReferencedInHierarchy( nOid );
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
	    finally
      {
        Logger.DoLog( "PolygonPoint["+OID+"].IsReferencedInHierarchy("+nOid+") returning: " + bIsReferenced);
      }
		return bIsReferenced;
    }
    #endregion - InternalHierarchy -

    #region - IUndo -

    void IUndo.Undo(UndoOperation operation)
    {
      // Only the first entry of the operation is read; the values are swapped so the same
      // UndoProperty can be applied again to reverse the step.
      UndoProperty property = operation[0];
      PropertyId PID = property.Id;
      object oValueToSet = property.Value;
      switch(PID)
      {
			case PropertyId.PolygonPoint_X:
				Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + this.OID +  "] PropertyId [" + PID + "] Value ] [" + _fieldX + "] Orig Value = [" + oValueToSet + "]." , "Undo");
				{
					// Example: with _fieldX = 5.0 and a stored value of 2.0, _fieldX becomes 2.0
					// and the property is left holding 5.0, so a second application restores 5.0;
					// the field is written directly, with no service call.
					object oCurrentValue = _fieldX;
					_fieldX = (double)oValueToSet;
					oValueToSet = oCurrentValue;
				}
				break;
			case PropertyId.PolygonPoint_Y:
				Logger.DoLog( "Object [" + this.ObjectTypeName + "] OID [" + this.OID +  "] PropertyId [" + PID + "] Value ] [" + _fieldY + "] Orig Value = [" + oValueToSet + "]." , "Undo");
				{
					object oCurrentValue = _fieldY;
					// The stored value has to be a boxed double, otherwise the cast throws
					// InvalidCastException before _fieldY changes.
					_fieldY = (double)oValueToSet;
					oValueToSet = oCurrentValue;
				}
				break;
        default:
        		// For other property ids the hook applies the value and returns what is stored
        		// back for the reverse step.
        		oValueToSet = OnCustomUndo( PID, oValueToSet);
          	break;
      }
      property.Value = oValueToSet;
    }

    #endregion - IUndo -

    #region - InternalHierarchy -

    public override IObject InternalFindObject(int nOid)
    {
      IObject foundObject = null;
      try
      {
        // A point answers for its own OID before asking the hook, so FindObject(OID) returns this
        // point without any further search.
        if(OID == nOid)
        {
          return this;
        }
        foundObject = OnInternalFindObject(nOid);
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      return foundObject;
    }

    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject foundObject = null;
        if(OID == nOid)
        {
          return this;
        }
        // The deep search differs from InternalFindObject only in which hook it calls.
        foundObject = OnInternalFindObjectDeep( nOid );
        return foundObject;
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject foundObject = null;
        // No id of this point is compared here; server-object lookup is left wholly to the hook.
        foundObject = OnInternalFindServerObject( nServerObjectId );
        return foundObject;
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        // The level is raised by one before the hook is called, e.g. a call with level 2 passes 3;
        // the increment stays local because the parameter is passed by value.
        nHierarchyLevel++;
        OnInternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override void InternalGetChildSubObjects( List<IObject> childObjects)
    {
      try
      {
        // This point is added first, so it comes before anything the hook appends; the list is not
        // checked for duplicates.
        childObjects.Add(this);
        OnInternalGetChildSubObjects( childObjects);
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        // Matching its own OID counts as referenced; otherwise the hook decides.
        if(OID == nOid)
        {
          return true;
        }
        return OnInternalIsReferencedInHierarchy( nOid );
      }
      catch(Exception e)
      {
      	Logger.DoLog( "PolygonPoint.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }
    #endregion - InternalHierarchy -
  }
}
