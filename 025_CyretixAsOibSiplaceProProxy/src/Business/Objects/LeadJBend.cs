namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Runtime.Serialization;

  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
  using Cyretix.As.Oib.Common.Proxy.Logging;
  using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
  using Cyretix.As.Oib.SiplacePro.Proxy.Types;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
  using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

  [Serializable]
  public sealed class LeadJBend : NonServerObjectBase, IDeserializationCallback, IUndo, IProxy
  {
    private System.Drawing.Color _fieldColor;
    private int _fieldReflectivity = -1;
    private double _fieldSizeTolX = 0.2;
    private double _fieldSizeTolY = 0.05;
    private double _fieldWidth = 0.3;
    private double _fieldLength = 1.6;



    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadJBend(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public LeadJBend(
        Nullable<System.Drawing.Color> objColor,
        Nullable<int> nReflectivity,
        Nullable<double> dSizeTolX,
        Nullable<double> dSizeTolY,
        Nullable<double> dWidth,
        Nullable<double> dLength
    )
    {
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting LeadJBend(objColor,nReflectivity,dSizeTolX,dSizeTolY,dWidth,dLength)");
        }
        using (TransactionScope scope = new TransactionScope(SessionInstance))
        {
            for (int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++)
            {
                try
                {
                    // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize as this is the first object used.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesUsed);
                    }
                    else
                    {
                        Contracts.Data.Business.Objects.LeadJBend data = new Contracts.Data.Business.Objects.LeadJBend();
                        if (objColor.HasValue)
                        {
                            data.Color = objColor.Value;
                        }
                        if (nReflectivity.HasValue)
                        {
                            data.Reflectivity = nReflectivity.Value;
                        }
                        if (dSizeTolX.HasValue)
                        {
                            data.SizeTolX = dSizeTolX.Value;
                        }
                        if (dSizeTolY.HasValue)
                        {
                            data.SizeTolY = dSizeTolY.Value;
                        }
                        if (dWidth.HasValue)
                        {
                            data.Width = dWidth.Value;
                        }
                        if (dLength.HasValue)
                        {
                            data.Length = dLength.Value;
                        }
                        LoadData(GetChannel().CreateWithInitialData(data));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retriesUsed, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retriesUsed, ce, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadJBend(System.Drawing.Color? objColor,int? nReflectivity,double? dSizeTolX,double? dSizeTolY,double? dWidth,double? dLength): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            scope.Commit();
        }
    }

    public LeadJBend(
        Nullable<System.Drawing.Color> objColor,
        Nullable<int> nReflectivity,
        Nullable<double> dSizeTolX,
        Nullable<double> dSizeTolY,
        Nullable<double> dWidth,
        Nullable<double> dLength,
        Session session
    ) : base(session)
    {
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting LeadJBend(objColor,nReflectivity,dSizeTolX,dSizeTolY,dWidth,dLength)");
        }
        using (TransactionScope scope = new TransactionScope(SessionInstance))
        {
            for (int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++)
            {
                try
                {
                    // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize as this is the first object used.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesUsed);
                    }
                    else
                    {
                        Contracts.Data.Business.Objects.LeadJBend data = new Contracts.Data.Business.Objects.LeadJBend();
                        if (objColor.HasValue)
                        {
                            data.Color = objColor.Value;
                        }
                        if (nReflectivity.HasValue)
                        {
                            data.Reflectivity = nReflectivity.Value;
                        }
                        if (dSizeTolX.HasValue)
                        {
                            data.SizeTolX = dSizeTolX.Value;
                        }
                        if (dSizeTolY.HasValue)
                        {
                            data.SizeTolY = dSizeTolY.Value;
                        }
                        if (dWidth.HasValue)
                        {
                            data.Width = dWidth.Value;
                        }
                        if (dLength.HasValue)
                        {
                            data.Length = dLength.Value;
                        }
                        LoadData(GetChannel().CreateWithInitialData(data));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retriesUsed, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retriesUsed, ce, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadJBend(System.Drawing.Color? objColor,int? nReflectivity,double? dSizeTolX,double? dSizeTolY,double? dWidth,double? dLength, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            scope.Commit();
        }
    }


    [Documentation("Assign the angle of rotation (degrees)")]
    [DefaultValue(90.0)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    public double AngleDegrees
    {
      get
      {
        return 90;
      }
    }


    [Documentation("Assign the angle of rotation (degrees)")]
    [DefaultValue(1.570796326795)]
    public double Angle
    {
      get
      {
        return 1.570796326795;
      }
    }

    void IDeserializationCallback.OnDeserialization(object sender)
    {
      SetSessionInstance(Session.InitializingSessionForDeserialization);
      if (_session != null && IsResourceObject)
      {
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }
      SetParentsAfterDeserialization();
    }


    #region Constructors

    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadJBend(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LeadJBend ()
		{
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog ( "Starting LeadJBend()" ) ;
			}
			
			for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
			{
				try
				{
					// Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize as this is the first object used.
					if  (	!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
					}
					else
					{
						LoadData( GetChannel().Create() );
				
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}				
				catch ( System.ServiceModel.CommunicationException ce )
				{
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
				}
        catch ( System.Net.Sockets.SocketException ce )
        {
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
        }
        catch ( Exception e )
        {
          Logger.DoLog ( "LeadJBend(): Got exception!", Logger.LogLevel.Error, e ) ;
          throw ;
        }
			}
		}

    public LeadJBend(Session session): base(session)
		{
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog ( "Starting LeadJBend()" ) ;
			}
			
			for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
			{
				try
				{
					// Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize as this is the first object used.
					if  (	!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
					}
					else
					{
						LoadData( GetChannel().Create() );
				
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}				
				catch ( System.ServiceModel.CommunicationException ce )
				{
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
				}
        catch ( System.Net.Sockets.SocketException ce )
        {
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
        }
        catch ( Exception e )
        {
          Logger.DoLog ( "LeadJBend(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e ) ;
          throw ;
        }
			}
		}

    /// <summary>
    /// create object with initial data
    /// </summary>
    internal LeadJBend(
        Contracts.Data.Business.Objects.LeadJBend data,
        IObject parent,
        Session session
    ): base(session)
    {
        SetParent(parent, true);
        LoadData(data);
        AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// create object with initial data with aid
    /// </summary>
    internal LeadJBend(
        Contracts.Data.Business.Objects.LeadJBend data,
        IObject parent,
        global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid,
        Session session
    ): base(session)
    {
        SetParent(parent, false);
        LoadData(data);
        _aid = aid;
        AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// create object with notification
    /// </summary>
    internal LeadJBend(
        IObject parent,
        NotificationCreateSubObject notificationCreate,
        Session session
    ): base(session, notificationCreate)
    {
        SetParent(parent, false);
        UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LeadJBend);
        if (notificationCreate.NotificationUpdate != null)
        {
            ProcessUpdateNotification(notificationCreate.NotificationUpdate);
        }
        IsLoaded = true;
        AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// create object with initial data with aid
    /// </summary>
    internal LeadJBend(
        IObject parent,
        global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid,
        Session session
    ): base(session)
    {
        SetParent(parent, false);
        UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LeadJBend);
        _aid = aid;
        IsLoaded = true;
        AddToServerObjectSubObjectCache(parent);
    }


    #endregion

    #region Load Data from Base


    /// <summary>
    /// This method is called from within LoadData (which is thread safe) 
    /// which does client side collection thread synchronisation
    /// This is a stub that deals with extra properties which are not part of the Common Object Model. 
    /// </summary>
    internal override void LoadDataFromBase ( Contracts.Data.Architecture.BaseClasses.ObjectBase data )
    {
      Contracts.Data.Business.Objects.LeadJBend leadData = data as Contracts.Data.Business.Objects.LeadJBend;
      if ( leadData != null )
      {
        this.LoadData ( leadData ) ;
      }
    }
    #endregion
    
    #region Load Data after retrieval from Siplace Server
    /// <summary>
    /// Loads the data after retrieval from Siplace Server.
    /// </summary>
    /// <param name="data">
    /// The data - only used internally to the SiplacePro Object Model.
    /// </param>
    internal void LoadData ( Contracts.Data.Business.Objects.LeadJBend data )
    {
      lock ( this.LockObject )
      {
        if ( this.IsLoaded && this.IsResourceObject )
        {
          return ;
        }
        
        Logger.DoLog ( "Loading LeadJBend with OID: {0}", data.OID ) ;
      
        this.IsLoaded = false ;

        #if !SERVER_NO_MAP_OIDS

        if ( data.OID < 0 )
        {
          if ( this.SessionInstance.MapOids.ContainsKey ( data.OID ) )
          {
            data.OID = this.SessionInstance.MapOids[data.OID] ;
          }
        }
        
        #endif
            SetOid(data.OID);
        
            this._fieldColor = data.Color;
            this._fieldReflectivity = data.Reflectivity;
            this._fieldSizeTolX = data.SizeTolX;
            this._fieldSizeTolY = data.SizeTolY;
            this._fieldWidth = data.Width;
            this._fieldLength = data.Length;
        
			// The object is added to the object cache after all the properties are set.
			this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

			base.LoadData(data);
			
			if ( this.IsResourceObject )
			{
				this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
			}
		
        UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LeadJBend);
        OnLoadDataComplete(data);
        this.IsLoaded = true;
        
      }
    }
    #endregion

    #region Reload

    #region Descriptions of methods from IProxy


    /**
     * The <see cref="IProxy"/> interface provides information about reloading business objects.
     * The methods are self-explanatory.
     */
    #endregion
    /**
     * Reloads this instance.
     */
    public override void Reload ( )
    {
      if ( Logger.IsDebugEnabled )
      {
        Logger.DoLog ( "Starting LeadJBend.Reload()" ) ;
      }

      for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
      {
        try
        {
          // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize as this is the first object used.
          if  (	!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
          }
          else
          {
            Contracts.Data.Business.Objects.LeadJBend data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }				
        catch ( System.ServiceModel.CommunicationException ce )
        {
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
        }
        catch ( System.Net.Sockets.SocketException ce )
        {
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
        }
        catch ( Exception e )
        {
          Logger.DoLog ( "LeadJBend.Reload(): Got exception!", Logger.LogLevel.Error, e ) ;
          throw ;
        }
      }
    }
    #endregion

    #region Properties

    #region Color
    /**
     * Color of the lead.
     */
    [Documentation ( "Color of the lead." )]
    [DefaultValue(null)]
    [Model(true)]
    [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public System.Drawing.Color Color {
      get
      { 
        return (this._fieldColor);
      }
      set
      {
        if ( this._fieldColor.Equals ( value ) ) 
        {
        	return ;
        } 
        else 

        {
          using ( TransactionScope scope = new TransactionScope ( SessionInstance ) )
          {
		        for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
		        {
		          try
		          {
		            // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize.
		            if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		              ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
		            }
		            else
		            {
		              GetChannel().set_Color ( this.OID, this.ParentId, this.ServerObjectId, value );
		              RollbackManager.Set ( this._fieldColor, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Color, this ) ;

		              this._fieldColor = value;
		              SessionInstance.IsServiceAlive = true;
		              break;
		            }
		          }				
		          catch ( System.ServiceModel.CommunicationException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( System.Net.Sockets.SocketException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( Exception e )
		          {
		            Logger.DoLog ( "LeadJBend:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, e ) ;
		            throw ;
		          }
		        }
          
	          scope.Commit();
          }  
        }
      }
    }
    
    #endregion Color
    #region Reflectivity
    /**
     * Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.
     */
    [RangeValue(-1, 100)]
    [DefaultValue(-1)]
    [Documentation ( "Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1." )]
    [Model(true)]
    [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public int Reflectivity {
      get
      { 
        return (this._fieldReflectivity);
      }
      set
      {
        if ( this._fieldReflectivity.Equals ( value ) ) 
        {
        	return ;
        } 
        else 

        {
          using ( TransactionScope scope = new TransactionScope ( SessionInstance ) )
          {
		        for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
		        {
		          try
		          {
		            // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize.
		            if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		              ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
		            }
		            else
		            {
		              GetChannel().set_Reflectivity ( this.OID, this.ParentId, this.ServerObjectId, value );
		              RollbackManager.Set ( this._fieldReflectivity, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Reflectivity, this ) ;

		              this._fieldReflectivity = value;
		              SessionInstance.IsServiceAlive = true;
		              break;
		            }
		          }				
		          catch ( System.ServiceModel.CommunicationException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( System.Net.Sockets.SocketException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( Exception e )
		          {
		            Logger.DoLog ( "LeadJBend:int Reflectivity: Got exception!", Logger.LogLevel.Error, e ) ;
		            throw ;
		          }
		        }
          
	          scope.Commit();
          }  
        }
      }
    }
    
    #endregion Reflectivity
    #region SizeTolX
    /**
     * Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
     */
    [RangeValue(0.0, 100.0)]
    [DefaultValue(0.2)]
    [Documentation ( "Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing." )]
    [Model(true)]
    [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double SizeTolX {
      get
      { 
        return (this._fieldSizeTolX);
      }
      set
      {
        if ( this._fieldSizeTolX.Equals ( value ) ) 
        {
        	return ;
        } 
        else 

        {
          using ( TransactionScope scope = new TransactionScope ( SessionInstance ) )
          {
		        for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
		        {
		          try
		          {
		            // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize.
		            if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		              ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
		            }
		            else
		            {
		              GetChannel().set_SizeTolX ( this.OID, this.ParentId, this.ServerObjectId, value );
		              RollbackManager.Set ( this._fieldSizeTolX, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolX, this ) ;

		              this._fieldSizeTolX = value;
		              SessionInstance.IsServiceAlive = true;
		              break;
		            }
		          }				
		          catch ( System.ServiceModel.CommunicationException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( System.Net.Sockets.SocketException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( Exception e )
		          {
		            Logger.DoLog ( "LeadJBend:double SizeTolX: Got exception!", Logger.LogLevel.Error, e ) ;
		            throw ;
		          }
		        }
          
	          scope.Commit();
          }  
        }
      }
    }
    
    #endregion SizeTolX
    #region SizeTolY
    /**
     * Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
     */
    [RangeValue(0.0, 100.0)]
    [DefaultValue(0.05)]
    [Documentation ( "Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing." )]
    [Model(true)]
    [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double SizeTolY {
      get
      { 
        return (this._fieldSizeTolY);
      }
      set
      {
        if ( this._fieldSizeTolY.Equals ( value ) ) 
        {
        	return ;
        } 
        else 

        {
          using ( TransactionScope scope = new TransactionScope ( SessionInstance ) )
          {
		        for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
		        {
		          try
		          {
		            // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize.
		            if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		              ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
		            }
		            else
		            {
		              GetChannel().set_SizeTolY ( this.OID, this.ParentId, this.ServerObjectId, value );
		              RollbackManager.Set ( this._fieldSizeTolY, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolY, this ) ;

		              this._fieldSizeTolY = value;
		              SessionInstance.IsServiceAlive = true;
		              break;
		            }
		          }				
		          catch ( System.ServiceModel.CommunicationException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( System.Net.Sockets.SocketException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( Exception e )
		          {
		            Logger.DoLog ( "LeadJBend:double SizeTolY: Got exception!", Logger.LogLevel.Error, e ) ;
		            throw ;
		          }
		        }
          
	          scope.Commit();
          }  
        }
      }
    }
    
    #endregion SizeTolY
    #region Width
    /**
     * Overall width of a lead, which connects a component to a pad, in mm's.
     */
    [RangeValue(0.0, 300.0)]
    [DefaultValue(0.3)]
    [Documentation ( "Overall width of a lead, which connects a component to a pad, in mm's." )]
    [Model(true)]
    [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double Width {
      get
      { 
        return (this._fieldWidth);
      }
      set
      {
        if ( this._fieldWidth.Equals ( value ) ) 
        {
        	return ;
        } 
        else 

        {
          using ( TransactionScope scope = new TransactionScope ( SessionInstance ) )
          {
		        for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
		        {
		          try
		          {
		            // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize.
		            if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		              ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
		            }
		            else
		            {
		              GetChannel().set_Width ( this.OID, this.ParentId, this.ServerObjectId, value );
		              RollbackManager.Set ( this._fieldWidth, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Width, this ) ;

		              this._fieldWidth = value;
		              SessionInstance.IsServiceAlive = true;
		              break;
		            }
		          }				
		          catch ( System.ServiceModel.CommunicationException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( System.Net.Sockets.SocketException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( Exception e )
		          {
		            Logger.DoLog ( "LeadJBend:double Width: Got exception!", Logger.LogLevel.Error, e ) ;
		            throw ;
		          }
		        }
          
	          scope.Commit();
          }  
        }
      }
    }
    
    #endregion Width
    #region Length
    /**
     * Overall length of a lead in mm's.
     */
    [RangeValue(0.0, 300.0)]
    [DefaultValue(1.6)]
    [Documentation ( "Overall length of a lead in mm's." )]
    [Model(true)]
    [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double Length {
      get
      { 
        return (this._fieldLength);
      }
      set
      {
        if ( this._fieldLength.Equals ( value ) ) 
        {
        	return ;
        } 
        else 

        {
          using ( TransactionScope scope = new TransactionScope ( SessionInstance ) )
          {
		        for ( int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++ )
		        {
		          try
		          {
		            // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize.
		            if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		              ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed ) ;
		            }
		            else
		            {
		              GetChannel().set_Length ( this.OID, this.ParentId, this.ServerObjectId, value );
		              RollbackManager.Set ( this._fieldLength, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Length, this ) ;

		              this._fieldLength = value;
		              SessionInstance.IsServiceAlive = true;
		              break;
		            }
		          }				
		          catch ( System.ServiceModel.CommunicationException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( System.Net.Sockets.SocketException ce )
		          {
		            ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
		          }
		          catch ( Exception e )
		          {
		            Logger.DoLog ( "LeadJBend:double Length: Got exception!", Logger.LogLevel.Error, e ) ;
		            throw ;
		          }
		        }
          
	          scope.Commit();
          }  
        }
      }
    }
    
    #endregion Length

    #endregion

	
    #region Association Helpers

    /**
     * Handle any AssociationUpdated events for our parent.
     */
    protected override void OnUpdatedAssociation()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog ( "Starting LeadJBend.OnUpdatedAssociation()" ) ;
      }

      for (int retriesUsed = 0; retriesUsed < SessionInstance.MaxNumberOfRetryAttempts; retriesUsed++)
      {
        try
        {
          // Check to see if the session is alive or if we are in the middle of initializing. If we are not, we have to check if we need to reinitialize as this is the first object used.
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive ( SessionInstance, ref retriesUsed) ;
          }
          else
          {
            GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid);
            
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch (System.ServiceModel.CommunicationException ce)
        {
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
        }
        catch ( System.Net.Sockets.SocketException ce )
        {
          ReliableChannelHelper.HandleCommunicationError ( ref retriesUsed, ce, SessionInstance ) ;
        }
        catch (Exception e)
        {
          Logger.DoLog ( "LeadJBend.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e ) ;
          throw;
        }
      }
    }
    #endregion
    
    #region Legacy Services Helper

    private ILeadJBend GetChannel()
    {
      return SessionManager.GetChannel<ILeadJBend>("ILeadJBend", this.SessionInstance);
    }

    #region IProxy Members

    System.Object IProxy.GetProxy()
    {
      return (GetChannel());
    }


    #endregion
		#endregion

    #region Notifications


    /**
     * This Method processes the CreateNotifications.
     */
    internal override void ProcessCreateNotification( Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate )
    {
        global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;

        OnCustomProcessCreateNotification ( notificationCreate ) ;
    }


    /**
     * This method process notifications that an object has been deleted
     */
    internal override bool ProcessDeleteSubObjectNotification( int nDeleteSubObjectOid)
    {
        return OnCustomProcessDeleteSubObjectNotification ( nDeleteSubObjectOid ) ;
    }

    /**
     * This method process updated notifications.
     */
    internal override void ProcessUpdateNotification( Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate ) 
    {
        foreach ( Contracts.Data.Architecture.Notifications.NotificationUpdatePacket updatedPacket in notificationUpdate.Packets ) 
        {
            int updatedVersion = updatedPacket.Version;
            switch ((global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)updatedPacket.PropertyId_Int)
            {
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Color:
                    this._fieldColor = updatedPacket.ColorValue;
                    break;


                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Reflectivity:
					SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Reflectivity, updatedVersion, ref this._fieldReflectivity, (Int32)updatedPacket.NewValue);
					break;

                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolX:
					SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolX, updatedVersion, ref this._fieldSizeTolX, (Double)updatedPacket.NewValue);
					break;

                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolY:
					SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolY, updatedVersion, ref this._fieldSizeTolY, (Double)updatedPacket.NewValue);
					break;

                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Width:
					SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Width, updatedVersion, ref this._fieldWidth, (Double)updatedPacket.NewValue);
					break;

                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Length:
					SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Length, updatedVersion, ref this._fieldLength, (Double)updatedPacket.NewValue);
					break;
                default:
                    OnCustomProcessUpdateNotification ( updatedPacket ) ;
                    break;
            }
        }
    }

    #endregion //Notifications
  
    #region Utility Methods

    #region FindObject
    /**
     * Internal method to find the Object based on the passed Id.
     * Searches the children looking for the object with the specified id.
     */
		public override IObject FindObject ( int nOid )
		{
			IObject foundObject = null ;
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog ( "Starting LeadJBend[{1}]:FindObject({0})", nOid, this.OID ) ;
			}
		
			try
			{
				foundObject = this.InternalFindObject( nOid ) ;
			}
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.FindObject(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
			finally
			{
				if ( foundObject != null )
				{
					Logger.DoLog ( "LeadJBend[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType ().Name, this.OID ) ;
				}
				else
				{
					Logger.DoLog ( "LeadJBend[{1}].FindObject({0}) did not find Object", nOid, this.OID ) ;
				}
			}
			return foundObject;
		} 
    #endregion

    #region FindObjectDeep
    /**
     * Internal method to find the Object based on the passed Id.
     * Searches the children looking for the object with the specified id.
     */
		public override IObject FindObjectDeep ( int nOid )
		{
			IObject foundObject = null ;
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog ( "Starting LeadJBend[{1}]:FindObjectDeep({0})", nOid, this.OID ) ;
			}
			
			try
			{
				foundObject = this.InternalFindObjectDeep(nOid);
			}
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
			finally
			{
				if ( foundObject != null )
				{  
					Logger.DoLog ( "LeadJBend[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, this.OID ) ;
				}
				else
				{  
					Logger.DoLog ( "LeadJBend[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID ) ;
				}
			}
			return foundObject;
		}
    #endregion

    #region GetChildServerObjects
    /**
     * The <see cref="GetChildServerObjects"/> method searches for all child business and collection objects and calls the
     * GetChildServerObjects method.
     *
     * <param name="nOnlyIncludeLoaded">
     * A <see cref="System.Boolean"/> value that indicates whether all the child objects
     * should be loaded or only those that are already loaded.
     * </param>
     * 
     * <param name="nHierarchyLevel">
     * A <see cref="System.Int32"/> value that indicates tree level (0 to unlimited) as search criteria.
     * </param>
     * 
     * <param name="dictServerObjects">
     * [IN/OUT] A <cref>System.Collections.Generic.IDictionary</cref> object used to collect all the
     * ServerObjects found as search results.
     * </param>
     * 
     */	
		public override void GetChildServerObjects( bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,Int32> dictServerObjects )
		{
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog ( "Starting LeadJBend[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID ) ;
			}      
			
			try
			{
				this.InternalGetChildServerObjects ( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
			}   
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
			finally
			{  
				Logger.DoLog ( "LeadJBend[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count ) ;
			}
		}
    #endregion

    #region GetChildSubObjects
    /**
     * The <see cref="GetChildSubObjects"/> method searches for all child business objects of type "BusinessObjectBase".
     *
     * <param name="childObjects">
     * A <cref>System.Collection.Generic.List </cref> object that is populated with all the
     * sub objects found.
     * </param>
     * 
     */		
		public override void GetChildSubObjects( List<IObject> childObjects )
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");			

			try
			{
				this.InternalGetChildSubObjects( childObjects );
			}   
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
		}
	#endregion

    #region FindServerObject
    /**
     * The <see cref="FindServerObject( int nServerObjectId )"/> searches for a specific <see cref="ServerObjectBase"/>
     * instance.
     * <param name="nServerObjectId">
     * An <see cref="System.Int32"/> that represents the unique Server Id to search on.
     * </param>
     * 
     * <returns>
     * An <see cref="IObject"/> object that was found by searching using the Server Id and an empty
     * object (null) if not found.
     * </returns>
     * 
     */
		
    public override IObject FindServerObject( int nServerObjectId )
		{
			IObject foundObject = null;
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog ( "Starting LeadJBend[{1}]:FindServerObject({0})", nServerObjectId, this.OID ) ;
			}
			
			try
			{
				foundObject = this.InternalFindServerObject( nServerObjectId );
			}
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.FindServerObject(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
			finally
			{
				if ( foundObject != null )
				{
					Logger.DoLog ( "LeadJBend[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType ().Name, this.OID ) ;
				}
				else
				{
					Logger.DoLog ( "LeadJBend[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID ) ;
				}
			}
			return foundObject;
		}
		#endregion

    #region IsReferencedInHierarchy
    /**
     * The <see cref="IsReferencedInHierarchy"/> module safely searches to see if
     * the OID is located in the hierarchy. The search is performed on both server and non-server objects.
     * <param name="nOid">
     * An <see cref="System.Int32"/> value that is the identity OID to search.
     * </param>
     * 
     * <returns>
     * The return is a <see cref="System.Boolean"/> that indicates that the OID was
     * found in the object hierarchy structure.
     * </returns>
     * 
     */
		
    public override bool IsReferencedInHierarchy( int nOid )
		{
			Boolean bReferenced = false;
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog ( "Starting LeadJBend[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID ) ;
			}
		
			try
			{
				bReferenced = this.InternalIsReferencedInHierarchy ( nOid );				
			}   
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
			finally
			{  
				Logger.DoLog ( "LeadJBend[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, this.OID ) ;
			}
			return bReferenced;
		}
    #endregion
    #endregion //Utility Methods

    #region IUndo
    /**
    * The Undo method is used to undo any properties that need need to be undone due to an exception.
    */
		void IUndo.Undo ( UndoOperation operation )
		{
			// IMPORTANT - Make sure you have all properties in the switch statement - otherwise you may get exceptions in some odd scenarios and/or rollbacks might not work as efficiently.

			UndoProperty undoProperty = operation[0];
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = undoProperty.Id;
			Object objectValue = undoProperty.Value;
			switch( propertyId )
			{
            case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Color:
      			  Logger.DoLog ( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldColor + "] Orig Value = [" + objectValue + "].", "Undo");
              Object swapColor = this._fieldColor;
              this._fieldColor = (System.Drawing.Color)objectValue;
              objectValue = swapColor;
        			break;


            case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Reflectivity:
      			  Logger.DoLog ( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldReflectivity + "] Orig Value = [" + objectValue + "].", "Undo");
              Object swapReflectivity = this._fieldReflectivity;
              this._fieldReflectivity = (System.Int32)objectValue;
              objectValue = swapReflectivity;
        			break;


            case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolX:
      			  Logger.DoLog ( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldSizeTolX + "] Orig Value = [" + objectValue + "].", "Undo");
              Object swapSizeTolX = this._fieldSizeTolX;
              this._fieldSizeTolX = (System.Double)objectValue;
              objectValue = swapSizeTolX;
        			break;


            case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_SizeTolY:
      			  Logger.DoLog ( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldSizeTolY + "] Orig Value = [" + objectValue + "].", "Undo");
              Object swapSizeTolY = this._fieldSizeTolY;
              this._fieldSizeTolY = (System.Double)objectValue;
              objectValue = swapSizeTolY;
        			break;


            case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Width:
      			  Logger.DoLog ( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldWidth + "] Orig Value = [" + objectValue + "].", "Undo");
              Object swapWidth = this._fieldWidth;
              this._fieldWidth = (System.Double)objectValue;
              objectValue = swapWidth;
        			break;


            case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LeadJBend_Length:
      			  Logger.DoLog ( "Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldLength + "] Orig Value = [" + objectValue + "].", "Undo");
              Object swapLength = this._fieldLength;
              this._fieldLength = (System.Double)objectValue;
              objectValue = swapLength;
        			break;

                default:
                    objectValue = this.OnCustomUndo ( propertyId, objectValue );
                    break;
			}
			undoProperty.Value = objectValue;
		}
    #endregion

    #region Internal Find / GetChild methods

    #region Internal methods
    #region InternalFindObject
    /**
     * Internal method to find the Object based on the passed Id.
     * <p>
     * <b>NOTE:</b>    this method does search in the current level and all sub-levels
     * <p> 
     *
     * <param name="nOid">
     * A <see cref="System.Int32"/> value that identifies the OID to search on.
     * </param>
     *
     * <returns>
     * An <see cref="IObject"/> value that was found in the object window search.
     * </returns>
     * 
     */
    public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if (this.OID == nOid) { return this; } ;

				IObject foundObject = null;

				foundObject = this.OnInternalFindObject ( nOid ) ;

				return foundObject ;
			}
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
		}
    #endregion

    #region InternalFindObjectDeep
    /**
     * Internal method to find the Object based on the passed Id
     * This method searches all the way down the hierarchy tree
     *
     * <param name="nOid">
     * A <see cref="System.Int32"/> value that identifies the OID to search on.
     * </param>
     *
     * <returns>
     * An <see cref="IObject"/> value that was found in the object window search.
     * </returns>
     * 
     */
		public override IObject InternalFindObjectDeep( int nOid )
		{
			try
			{
				IObject foundObject = null;
				if (this.OID == nOid) { return this; } ;

				foundObject = this.OnInternalFindObjectDeep ( nOid ) ;


				return foundObject;
			}
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
		}
    #endregion

    #region InternalFindServerObject
    /**
     * The <see cref="InternalFindServerObject(int nServerObjectId)"/> method searches in the current instance for the 
     * ServerObject for the specified ServerObjectId
     * <p>
     * <b>NOTE:</b>    this method does search in the current level and all sub-levels
     * <p> 
     *
     * <param name="nServerObjectId">
     * A <see cref="System.Int32"/> value that is the findidentity OID to search.
     * </param>
     * 
     * <returns>
     * An <see cref="IObject"/> value that found at the Server Object id search.
     * Otherwise a null value is returned.
     * </returns>
     * 
     */
		public override IObject InternalFindServerObject( int nServerObjectId )
		{
			try
			{
				IObject foundObject = null;

				foundObject = OnInternalFindServerObject ( nServerObjectId );

				return foundObject ;
			}
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
		}
    #endregion

    #region InternalGetChildServerObjects
    /**
     * The <see cref="InternalGetChildServerObjects">InternalGetChildServerObjects</see> internal method searches 
     * for all child business ServerObjects.
	   * It is called by the <see cref="GetChildServerObjects ">GetChildServerObjects</see> method.
     *
     * <param name="bOnlyIncludeLoaded">
	   * A <see cref="System.Boolean">Boolean</see> value to indicate whether all the child ojects should be loaded or 
	   * only those that are already loaded.
     * </param>
     * 
     * <param name="nHierarchyLevel">
     * A <see cref="System.Int32"/> value that indicates the levelof the proxy tree hierarchy that the
     * method should process.<br>
     * The <see cref="System.Int32"/> value starts with 1 for first level and moves down the
     * tree.
     * </param>
     * 
     * <param name="dictServerObjects">
     * [IN/OUT] A <see cref="System.Collections.Generic.IDictionary"/> collection that is populated
     * with all the ServerObjects found in the search.
     * </param>
     * 
     */
		public override void InternalGetChildServerObjects( bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,Int32> dictServerObjects )
		{
			try
			{
			    nHierarchyLevel++;

				this.OnInternalGetChildServerObjects ( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects ) ;				
			}   
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
		}
    #endregion

    #region InternalGetChildSubObjects
    /**
     * The <see cref="InternalGetChildSubObjects">InternalGetChildSubObjects</see> internal method 
     * sets the <see cref="IObject">Iobject</see> references to the current instnce plus all sub objects.
     *
     * <param name="childObjects">
     * A <see cref="System.Collections.Generic.List ">List</see> collection indicateding that 
     * this object instance, plus it's subobject instances should be populated.
     * </param>
     *
     */
		public override void InternalGetChildSubObjects( List<IObject> childObjects )
		{
			try
			{
				childObjects.Add( (IObject)this ) ;

				this.OnInternalGetChildSubObjects ( childObjects ) ;
			}   
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
		}
    #endregion

    #region InternalIsReferencedInHierarchy
    /**
     * The <see cref="InternalIsReferencedInHierarchy">InternalIsReferencedInHierarchy</see> is an
     * internal method to check whether the OID is referenced in the hierarchy.
     * <p>
     * <b>NOTE:</b>    this method does search in the current level and all sub-levels
     * <p>
     *
     * <param name="nOid">
     * A <see cref="System.Int32">Int32</see> value identifying the OID to search hierarchy
     * for. Passing the OID either reuslts in True for reference found,or false for reference not found.
     * </param>
     *
     * <returns>
     * The return is a <see cref="System.Boolean">Boolean</see> indicating whether the OID was found.
     * </returns>
     * 
     */
		public override bool InternalIsReferencedInHierarchy( int nOid )
		{
			try
			{
				if ( this.OID == nOid )
				{
					return true;
				}
				
				return this.OnInternalIsReferencedInHierarchy ( nOid ) ;
			}
			catch ( Exception e )
			{
				Logger.DoLog ( "LeadJBend.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e ) ;
				throw;
			}
		}
    #endregion

    #endregion

    #endregion //Internal Find / GetChild methods

  }
}
