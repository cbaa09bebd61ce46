using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Security.Cryptography;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Create a new TrayFeeder object to add to the placement machine's feeder holder.  This feeder object is a
    /// container for the trays that hold the components and provides feeding from them.  Trays are added to a
    /// feeder by associating tray reserves os the proper type with the feeder at various levels (i.e.- elevations).
    ///
    /// Multiple feeders can be combined to make a TrayFeeder.  The advantage of using a TrayFeeder vs using multiple Tray feeders is that
    /// TrayFeeders get their positions set by the optimizer
    /// </summary>
	[Serializable]
	public sealed class TrayFeeder : NonServerObjectBase
		,IFeeder
		,IObject
#region Custom Code
		,IDeserializationCallback
#endregion Custom Code
		,IProxy
		,IUndo
	{
		/// <summary>
		/// The carrier list stays null until LoadData or one of the internal constructors builds
		/// it. The lookup methods check it for null for that reason.
		/// </summary>
		private ListProxy<Carrier> _fieldCarriers;
		private double _fieldCarrierOffsetX = 0;
		private double _fieldCarrierOffsetY = 0;
		private int _fieldStartTrack = 0;
		private bool _fieldFixed = false;
		private double _fieldOffsetX = 0;
		private double _fieldOffsetY = 0;
		private double _fieldOffsetZ = 0;
		/// <summary>
		/// The default value applies only until data is loaded. After that the value comes from the
		/// service, through LoadData or update notifications.
		/// </summary>
		private FeederSpecies _fieldSpecies = FeederSpecies.Tray;
		/// <summary>
		/// The coupler holds the type's OID. The resolved proxy is cached separately in _fieldType
		/// and can be null even while the coupler is loaded.
		/// </summary>
		private readonly Architecture.Objects.Coupler _fieldTypeId = new Architecture.Objects.Coupler();
		private TrayFeederType _fieldType;

		#region TrayFeeder

		/// <summary>
		/// [OBSOLETE and included for backward compatibility]
		/// 
		/// Create a new TrayFeeder object to add to the placement machine's feeder holder.  This feeder object is a
		/// container for the trays that hold the components and provides feeding from them.  Trays are added to a
		/// feeder by associating tray reserves os the proper type with the feeder at various levels (i.e.- elevations).
		/// Multiple feeders can be combined to make a TrayFeeder.  The advantage of using a TrayFeeder vs using multiple
		/// Tray feeders is that TrayFeeders get their positions set by the optimizer.
		/// </summary>
		/// <param name="dCarrierOffsetX">[OPTIONAL] Additional carrier offset in X direction</param>
		/// <param name="dCarrierOffsetY">[OPTIONAL] Additional carrier offset in Y direction</param>
		/// <param name="nStartTrack">[OPTIONAL] Where first track feeder will begin at (0 for empty).</param>
		/// <param name="bFixed">[OPTIONAL] If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.</param>
		/// <param name="dOffsetX">[OPTIONAL] Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetY">[OPTIONAL] Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetZ">[OPTIONAL] Offset Z vector relative to the parent object.</param>
		/// <param name="objType">[OPTIONAL]Specifies the feeder type object.-no default</param>
		/// <returns>A reference to the created TrayFeeder object.</returns>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayFeeder(double? " +
			"dCarrierOffsetX,double? dCarrierOffsetY,int? nStartTrack,bool? bFixed,double? dOffsetX,double? " +
			"dOffsetY,double? dOffsetZ,ProxyBiz.TrayFeederType objType, ProxyArch.Session session) if you are " +
			"connecting to more than one adapter.")]
        public TrayFeeder(
            double? dCarrierOffsetX, double? dCarrierOffsetY, int? nStartTrack, bool? bFixed, double? dOffsetX, 
            double? dOffsetY, double? dOffsetZ, TrayFeederType objType
 )
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TrayFeeder(dCarrierOffsetX,dCarrierOffsetY,nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }
			
			// The create call runs inside a session transaction that is committed after the retry
			// loop. An exception leaves the scope without Commit, so the scope's dispose path
			// handles that case.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int numRetry = 0;
				// Each pass either returns from the service call and breaks out, or passes a
				// communication or socket failure to HandleCommunicationError, which takes
				// numRetry by reference and so controls how many attempts remain. Any other
				// exception is logged and rethrown at once, without retrying.
				while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						// This guard applies in every retry loop in this class. If the service is
 						// known to be down and the session is not initializing, ForceCheckAlive is
 						// called and may advance numRetry instead of the service call. The loop
 						// then starts again, so the call is only attempted once the service is
 						// seen as alive. During initialization the call is attempted even if the
 						// service is marked down.
 						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
 							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 							continue;
                        }        
 						// Every argument left null keeps the default value of the contract object,
 						// so the service decides it. Only arguments the caller supplied are copied
 						// into the create request.
 						Contracts.Data.Business.Objects.TrayFeeder initData = new Contracts.Data.Business.Objects.TrayFeeder();
                        if (dCarrierOffsetX != null)
                        {
                            initData.CarrierOffsetX = dCarrierOffsetX.Value;
                        }
                        if (dCarrierOffsetY != null)
                        {
                            initData.CarrierOffsetY = dCarrierOffsetY.Value;
                        }
                        if (nStartTrack != null)
                        {
                            initData.StartTrack = nStartTrack.Value;
                        }
                        if (bFixed != null)
                        {
                            initData.Fixed = bFixed.Value;
                        }
                        if (dOffsetX != null)
                        {
                            initData.OffsetX = dOffsetX.Value;
                        }
                        if (dOffsetY != null)
                        {
                            initData.OffsetY = dOffsetY.Value;
                        }
                        if (dOffsetZ != null)
                        {
                            initData.OffsetZ = dOffsetZ.Value;
                        }
                        if (objType != null)
                        {
                            // The feeder type is sent by OID only. The Type property later
                            // resolves the proxy from the OID that the loaded data returns.
                            initData.Type = objType.OID;
                        }

                        // The server's reply is loaded into this proxy, which is the step that
                        // gives the new object its OID and its carrier list.
                        LoadData(GetChannel().CreateWithInitialData(initData));
 						// A successful round trip marks the service as alive again, so the guard
 						// at the top of later loops lets calls through.
 						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(double? dCarrierOffsetX,double? dCarrierOffsetY,int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TrayFeederType objType): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }

		
		/// <summary>
		/// Create a new TrayFeeder object to add to the placement machine's feeder holder.  This feeder object is a
		/// container for the trays that hold the components and provides feeding from them.  Trays are added to a
		/// feeder by associating tray reserves os the proper type with the feeder at various levels (i.e.- elevations).
		/// Multiple feeders can be combined to make a TrayFeeder.  The advantage of using a TrayFeeder vs using multiple
		/// Tray feeders is that TrayFeeders get their positions set by the optimizer.
		/// </summary>
		/// <param name="dCarrierOffsetX">[OPTIONAL] Additional carrier offset in X direction</param>
		/// <param name="dCarrierOffsetY">[OPTIONAL] Additional carrier offset in Y direction</param>
		/// <param name="nStartTrack">[OPTIONAL] Where first track feeder will begin at (0 for empty).</param>
		/// <param name="bFixed">[OPTIONAL] If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.</param>
		/// <param name="dOffsetX">[OPTIONAL] Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetY">[OPTIONAL] Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetZ">[OPTIONAL] Offset Z vector relative to the parent object.</param>
		/// <param name="objType">[OPTIONAL]Specifies the feeder type object.-no default</param>
		/// <param name="session">Reference to the Session object</param>
		/// <returns>A reference to the created TrayFeeder object.</returns>
        public TrayFeeder(
            double? dCarrierOffsetX, double? dCarrierOffsetY, int? nStartTrack, bool? bFixed, double? dOffsetX, 
			double? dOffsetY, double? dOffsetZ, TrayFeederType objType, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TrayFeeder(dCarrierOffsetX,dCarrierOffsetY,nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }
			
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int numRetry = 0;
				while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
 							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 							continue;
                        }        
 						Contracts.Data.Business.Objects.TrayFeeder initData = new Contracts.Data.Business.Objects.TrayFeeder();
                        if (dCarrierOffsetX != null)
                        {
                            initData.CarrierOffsetX = dCarrierOffsetX.Value;
                        }
                        if (dCarrierOffsetY != null)
                        {
                            initData.CarrierOffsetY = dCarrierOffsetY.Value;
                        }
                        if (nStartTrack != null)
                        {
                            initData.StartTrack = nStartTrack.Value;
                        }
                        if (bFixed != null)
                        {
                            initData.Fixed = bFixed.Value;
                        }
                        if (dOffsetX != null)
                        {
                            initData.OffsetX = dOffsetX.Value;
                        }
                        if (dOffsetY != null)
                        {
                            initData.OffsetY = dOffsetY.Value;
                        }
                        if (dOffsetZ != null)
                        {
                            initData.OffsetZ = dOffsetZ.Value;
                        }
                        if (objType != null)
                        {
                            initData.Type = objType.OID;
                        }

                        LoadData(GetChannel().CreateWithInitialData(initData));
 						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(double? dCarrierOffsetX,double? dCarrierOffsetY,int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TrayFeederType objType, ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }

		
		/// <summary>
		/// [OBSOLETE and included for backward compatibility]
		/// 
		/// Create a new TrayFeeder object to add to the placement machine's feeder holder.  This feeder object is a
		/// container for the trays that hold the components and provides feeding from them. Trays are added to a feeder by associating tray
		/// reserves os the proper type with the feeder at various levels (i.e.- elevations). Multiple feeders can
		/// be combined to make a TrayFeeder. The advantage of using a TrayFeeder vs using multiple Tray feeders is
		/// that TrayFeeders get their positions set by the optimizer.
		/// </summary>
		/// <param name="nStartTrack">[OPTIONAL] Where first track feeder will begin at (0 for empty).</param>
		/// <param name="bFixed">[OPTIONAL] If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.</param>
		/// <param name="dOffsetX">[OPTIONAL] Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetY">[OPTIONAL] Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetZ">[OPTIONAL] Offset Z vector relative to the parent object in mm's.</param>
		/// <param name="objType">[OPTIONAL]Specifies the feeder type object.-no default</param>
		/// <returns>A reference to the created TrayFeeder object.</returns>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayFeeder(int? " +
			"nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TrayFeederType " +
			"objType, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayFeeder(
            int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ, TrayFeederType objType
)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TrayFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }
			
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int numRetry = 0;
				while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						// Unlike the overloads that take carrier offsets, this guard does not
 						// allow calls through while the session is initializing. A down service
 						// blocks creation even during initialization.
 						if (!SessionInstance.IsServiceAlive)
                        {
 							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 							continue;
                        }        
 						Contracts.Data.Business.Objects.TrayFeeder initData = new Contracts.Data.Business.Objects.TrayFeeder();
                        if (nStartTrack != null)
                        {
                            initData.StartTrack = nStartTrack.Value;
                        }
                        if (bFixed != null)
                        {
                            initData.Fixed = bFixed.Value;
                        }
                        if (dOffsetX != null)
                        {
                            initData.OffsetX = dOffsetX.Value;
                        }
                        if (dOffsetY != null)
                        {
                            initData.OffsetY = dOffsetY.Value;
                        }
                        if (dOffsetZ != null)
                        {
                            initData.OffsetZ = dOffsetZ.Value;
                        }
                        if (objType != null)
                        {
                            initData.Type = objType.OID;
                        }
						// This overload does not set IsServiceAlive after success, so the service
						// status flag is left as it was.
						LoadData(GetChannel().CreateWithInitialData(initData));
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TrayFeederType objType): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }

		
		/// <summary>
		/// Create a new TrayFeeder object to add to the placement machine's feeder holder.  This feeder object is a
		/// container for the trays that hold the components and provides feeding from them. Trays are added to a feeder by associating tray
		/// reserves os the proper type with the feeder at various levels (i.e.- elevations). Multiple feeders can
		/// be combined to make a TrayFeeder. The advantage of using a TrayFeeder vs using multiple Tray feeders is
		/// that TrayFeeders get their positions set by the optimizer.
		/// </summary>
		/// <param name="nStartTrack">[OPTIONAL] Where first track feeder will begin at (0 for empty).</param>
		/// <param name="bFixed">[OPTIONAL] If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.</param>
		/// <param name="dOffsetX">[OPTIONAL] Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetY">[OPTIONAL] Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.</param>
		/// <param name="dOffsetZ">[OPTIONAL] Offset Z vector relative to the parent object in mm's.</param>
		/// <param name="objType">[OPTIONAL]Specifies the feeder type object.-no default</param>
		/// <param name="session">Reference to the Session object</param>
		/// <returns>A reference to the created TrayFeeder object.</returns>
        public TrayFeeder(
            int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ, TrayFeederType objType, 
			Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TrayFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }
			
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int numRetry = 0;
				while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						// This guard has the same stricter check as the obsolete overload.
 						// Initialization does not bypass a service that is marked down.
 						if (!SessionInstance.IsServiceAlive)
                        {
 							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 							continue;
                        }        
 						Contracts.Data.Business.Objects.TrayFeeder initData = new Contracts.Data.Business.Objects.TrayFeeder();
                        if (nStartTrack != null)
                        {
                            initData.StartTrack = nStartTrack.Value;
                        }
                        if (bFixed != null)
                        {
                            initData.Fixed = bFixed.Value;
                        }
                        if (dOffsetX != null)
                        {
                            initData.OffsetX = dOffsetX.Value;
                        }
                        if (dOffsetY != null)
                        {
                            initData.OffsetY = dOffsetY.Value;
                        }
                        if (dOffsetZ != null)
                        {
                            initData.OffsetZ = dOffsetZ.Value;
                        }
                        if (objType != null)
                        {
                            initData.Type = objType.OID;
                        }
						LoadData(GetChannel().CreateWithInitialData(initData));
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TrayFeederType objType, ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }
		
		/// <summary>
		/// Accesser for the interface version of the type object for this Feeder
		/// </summary>

		public IFeederType IFeederType
		{
			// Both accessors go through the interface methods. So the setter calls PutFeederType,
			// with its reload, and not the Type setter with its rollback entry.
			get { return GetFeederType(); }
			set { PutFeederType(value); }
		}
		
		/// <summary>
		/// Get Table that owns this object
		/// This is an internal operation that O/IB would like to have
		/// </summary>
		public Table TableOwner
		{
			get
			{
				// The table is assumed to be exactly three parents above the feeder. If any link
				// in that chain is missing, null is returned. If the third parent is not a Table,
				// the cast throws InvalidCastException.
				if(this.Parent != null && this.Parent.Parent != null && this.Parent.Parent.Parent != null) return (Table)this.Parent.Parent.Parent;
				else return null;
			}
		}

#endregion TrayFeeder
#region BusinessRule
				
		/// <summary>
		/// The methods in this region refresh the proxy from the server after a call whose side
		/// effects on the server cannot be copied locally. They return the server's result
		/// unchanged.
		/// </summary>
		private bool OnAddTrayReserveBusinessRuleCheck(bool proxyReturn, TrayReserve pReserve, int lLevel, bool bFitReserve)
		{
 			BusinessRuleReload();
			return proxyReturn;
		}
		
		private bool OnRemoveTrayReserveBusinessRuleCheck(bool proxyReturn, TrayReserve pReserve)
		{
 			BusinessRuleReload();
			return proxyReturn;
		}
		
		private bool OnRemoveTrayReserveFromLevelIndexBusinessRuleCheck(bool proxyReturn, int lIndex, int lLevel)
		{
 			BusinessRuleReload();
			return proxyReturn;
		}
		
		private bool OnAssignComponentBusinessRuleCheck(bool proxyReturn, int lLevel, TrayReserve pReserve, Component pComponent)
		{
 			BusinessRuleReload();
			return proxyReturn;
		}

		/// <summary>
		/// The fields are updated only after the service call has returned. An exception thrown
		/// earlier leaves the local offsets unchanged.
		/// </summary>
		private void OnSetOffsetBusinessRuleCheck(double dX, double dY, double dZ)
		{
			this._fieldOffsetX = dX;
			this._fieldOffsetY = dY;
			this._fieldOffsetZ = dZ;
			// Must include this
			SessionInstance.RequiresReloadOnRollback(this);
		}
		
		private void OnSetAllFixedBusinessRuleCheck()
		{
 			BusinessRuleReload();
		}
		
		private void OnPutFeederTypeBusinessRuleCheck(IFeederType pFeederType)
		{
 			BusinessRuleReload();
		}
		
		private void OnCopyComponentsBusinessRuleCheck(IFeeder sourceFeeder)
		{
 			BusinessRuleReload();
		}
		
		private bool OnMoveTrayToLevelBusinessRuleCheck(bool proxyReturn, TrayReserve trayReserve, int nToLevel)
		{
 			BusinessRuleReload();
			return proxyReturn;
		}
		
		private bool OnAddTrayReserve2BusinessRuleCheck(bool proxyReturn, TrayReserveType trayReserveType, int nLevel, bool bFitReserve)
		{
 			BusinessRuleReload();
			return proxyReturn;
		}
#endregion BusinessRule
#region Custom Code
		/// <summary>
		/// Retrieves the current feeder's type.
		/// </summary>
		/// <returns>A reference to the associated TrayFeederType object.</returns>
	    public IFeederType GetFeederType()
        {
            return TrayFeederType;
        }

		/// <summary>
		/// This runs after the runtime has restored the serialized fields. The session has to be
		/// attached first, because the cache registration and the parent fix-up both read it.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Step 1 - Make sure the session is registered.
			this.SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Step 2 - Restore Object in the Static Cache.
			if (_session != null && this.IsResourceObject)
			{
				// Only resource objects go back into the static cache. Other restored objects are
				// not registered here.
				_session.ObjectCache.AddStaticNonServer(this.OID, this);
			}

			// Step 4 - Set the Parent Reference after datamember restoration and Object registration.
			SetParentsAfterDeserialization();
		}
		#endregion Custom Code
#region Constructors
		/// <summary>
		/// [OBSOLETE and included for backward compatibility]
		/// 
		/// Create a new TrayFeeder object to add to the placement machine's feeder holder.  This feeder object is a
		/// container for the trays that hold the components and provides feeding from them. Trays are added to a feeder by associating tray
		/// reserves os the proper type with the feeder at various levels (i.e.- elevations). Multiple feeders can
		/// be combined to make a TrayFeeder. The advantage of using a TrayFeeder vs using multiple Tray feeders is
		/// that TrayFeeders get their positions set by the optimizer.
		/// </summary>
		/// <returns>A reference to the created TrayFeeder object.</returns>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayFeeder(ProxyArch.Session " +
			"session) if you are connecting to more than one adapter.")]
        public TrayFeeder()
        {
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int numRetry = 0;
				while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
 							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 							continue;
                        }        
 						LoadData(GetChannel().Create());
 						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }

		/// <summary>
		/// Create a new TrayFeeder object of the given tray feeder type, using the session of the type object.
		/// </summary>
		/// <param name="initObj">The tray feeder type used to create the feeder.</param>
        public TrayFeeder(TrayFeederType initObj) : base(initObj.SessionInstance)
        {
			// The base class is bound to the type object's session, and every transaction, retry
			// limit and service status check in it uses that session, so initObj must not be null.
			using (TransactionScope scope = new TransactionScope(initObj.SessionInstance))
			{
				int numRetry = 0;
				while (numRetry < initObj.SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						if (!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing)
                        {
 							ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref numRetry);
 							continue;
                        }        
 						// The server creates the feeder from the type's OID, so the new feeder
 						// starts with that type.
 						LoadData(GetChannel().Create(initObj.OID));
 						initObj.SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, initObj.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, initObj.SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(ProxyBiz.TrayFeederType initObj): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }

		/// <summary>
		/// Create a new TrayFeeder object in the given session.
		/// </summary>
		/// <param name="session">Reference to the Session object</param>
        public TrayFeeder(Session session) : base(session)
        {
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int numRetry = 0;
				while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
 							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 							continue;
                        }        
 						LoadData(GetChannel().Create());
 						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }

		/// <summary>
		/// Create a new TrayFeeder object of the given tray feeder type in the given session.
		/// </summary>
		/// <param name="initObj">The tray feeder type used to create the feeder.</param>
		/// <param name="session">Reference to the Session object</param>
        public TrayFeeder(TrayFeederType initObj, Session session) : base(session)
        {
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int numRetry = 0;
				while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
 						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
 							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 							continue;
                        }        
 						// The session passed in is used for the transaction and the retries, while
 						// the type is sent only by OID.
 						LoadData(GetChannel().Create(initObj.OID));
 						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
						throw;
					}
				}
				scope.Commit();
			}
        }
		
		/// <summary>
		/// Internal only - called by clone code
		/// </summary>
		internal TrayFeeder(Contracts.Data.Business.Objects.TrayFeeder data, IObject parent, Session session) : base(session)
		{
			// The parent is set before LoadData, because LoadData and the cache registration can
			// rely on ParentId. The second argument is false in all the internal constructors.
			SetParent(parent, false);
			LoadData(data);
	
			// Registering with the parent's sub-object cache is the last step, so the object is
			// only findable after it is fully loaded.
			AddToServerObjectSubObjectCache(parent);
		}
	
		/// <summary>
		/// Internal only - called by clone code
		/// </summary>
		internal TrayFeeder(Contracts.Data.Business.Objects.TrayFeeder data, IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);
	
			// The association id is stored after loading and is later used by OnUpdatedAssociation
			// to tell the service which association of the parent changed.
			_aid = aid;
	
			AddToServerObjectSubObjectCache(parent);
		}
	
		/// <summary>
		/// Internal only - called by clone code
		/// Special constructor for creating new TrayFeeder objects from notifications
		/// </summary>
		internal TrayFeeder(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.TrayFeeder);
	
			// A create notification can carry the initial property values as an update packet set.
			// These values are applied before the carrier list exists.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
	
			// The carrier list is built here, not in LoadData, because no contract data exists for
			// this path. Its handlers are the same ones used for normal, non-resource objects.
			_fieldCarriers = new ListProxy<Carrier>(SessionInstance, this, AssociationId.TrayFeeder_m_spCarriers, false, false);
			_fieldCarriers.ListAdding += OnCarriersAdding;
			_fieldCarriers.ListRemoving += OnCarriersRemoving;
			_fieldCarriers.ListClearing += OnCarriersClearing;
			_fieldCarriers.ListSwapping += OnCarriersSwapping;
			_fieldCarriers.ListMoving += OnCarriersMoving;
	
			// With no LoadData call, IsLoaded must be set by hand, or a later LoadData would treat
			// the object as unloaded.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
	
		/// <summary>
		/// Internal only - called by clone code
		/// </summary>
		internal TrayFeeder(IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.TrayFeeder);
	
			_fieldCarriers = new ListProxy<Carrier>(SessionInstance, this, AssociationId.TrayFeeder_m_spCarriers, false, false);
			_fieldCarriers.ListAdding += OnCarriersAdding;
			_fieldCarriers.ListRemoving += OnCarriersRemoving;
			_fieldCarriers.ListClearing += OnCarriersClearing;
			_fieldCarriers.ListSwapping += OnCarriersSwapping;
			_fieldCarriers.ListMoving += OnCarriersMoving;

			// This object is created without any data from the server. Only the parent, the
			// association and an empty carrier list are set.
			_aid = aid;
	
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
	

#endregion Constructors
#region MethodsIF

		/// <summary>
		/// Force the object to Reload itself from the server
		/// </summary>
		public override void Reload()
        {
			int numRetry = 0;
			while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
 					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
 						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 						continue;
                    }        
 					// A reload is addressed by this object's OID together with its parent and
 					// server object ids, because a sub-object is identified only within its server
 					// object.
 					Contracts.Data.Business.Objects.TrayFeeder updatedData = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(updatedData);
 					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
					throw;
				}
			}
        }
		#endregion MethodsIF
#region MethodsInternal
		/// <summary>
		/// Loads this object with values from the given Contracts.Data
		/// Called from the contruction and Clone of objects that have Contract.Data class objects
		/// NOTE: We pass in the whole object because we want to stay with consistent qualification added to these items.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
			var typedValue = data as Contracts.Data.Business.Objects.TrayFeeder;

			if(typedValue != null)
			{
				LoadData(typedValue);
			}
		}
		
		/// <summary>
		/// Loads this object with values from the given Contracts.Data
		/// Called from the contruction and Clone of objects that have Contract.Data class objects
		/// NOTE: We pass in the whole object because we want to stay with consistent qualification added to these items.
		/// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.TrayFeeder data)
        {
			// All field assignments and the carrier list rebuild happen under LockObject, so a
			// notification or reload on another thread cannot interleave with them.
			lock (LockObject)
			{
					Logger.DoLog("Loading TrayFeeder with OID: {0}",data.OID);
				// Resource objects are shared, static, cached instances. Once such an object is
				// loaded, later loads are ignored so it keeps the state it first received. Every
				// other object is reloaded every time.
				if (IsLoaded && IsResourceObject)
					return;

				// IsLoaded stays false for the whole refresh and is set back to true only at the
				// end. Code that checks it during a reload therefore never sees a half-copied
				// object.
				IsLoaded = false;
			
				// A negative OID marks an object the client created before the server assigned it
				// a real one. If the session has already recorded a mapping for it, the incoming
				// data is rewritten to the server OID so that SetOid, the cache entries and the
				// child lookups below all use the same key. With no mapping, the negative OID is
				// kept as is.
				if (data.OID < 0)
				{
					int newOid;
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						newOid = SessionInstance.MapOids[data.OID];
						data.OID = newOid;
					}
				}

				SetOid(data.OID);
				_fieldCarrierOffsetX = data.CarrierOffsetX;
				_fieldCarrierOffsetY = data.CarrierOffsetY;
				_fieldStartTrack = data.StartTrack;
				_fieldFixed = data.Fixed;
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				_fieldOffsetZ = data.OffsetZ;
				_fieldSpecies = (FeederSpecies)data.Species_Int;
				// The object is registered under its final OID, after any remapping, so lookups by
				// the server OID find this proxy.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				// The base class load runs after this class's fields are copied and before the
				// carrier list is built. Keep this order if the base load depends on the OID or on
				// these fields.
				base.LoadData(data);
				// The first load creates the carrier list. Later loads reconcile the existing list
				// in place, so that Carrier proxies held elsewhere stay valid.
				if (_fieldCarriers == null)
				{
					// A resource object gets a list with no association id and no change handlers,
					// so edits to its carriers are never pushed to the service.
					if (IsResourceObject)
					{
						_fieldCarriers = new ListProxy<Carrier>(SessionInstance, this, false, false);
					}
					else
					{
						// On a normal object, the list handlers forward Add, Remove, Clear, Swap
						// and Move to the service. The list must be fully wired before any
						// carriers are added.
						_fieldCarriers = new ListProxy<Carrier>(SessionInstance, this, AssociationId.TrayFeeder_m_spCarriers, false, false);
						_fieldCarriers.ListAdding += OnCarriersAdding;
						_fieldCarriers.ListRemoving += OnCarriersRemoving;
						_fieldCarriers.ListClearing += OnCarriersClearing;
						_fieldCarriers.ListSwapping += OnCarriersSwapping;
						_fieldCarriers.ListMoving += OnCarriersMoving;
					}

					if (data.Carriers != null)
					{
						foreach (Contracts.Data.Business.Objects.Carrier element in data.Carriers)
						{
							Carrier newVal = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Carrier, Carrier>(SessionInstance, element, this._fieldCarriers, AssociationId.TrayFeeder_m_spCarriers);
							// AddInternal fills the list without raising the ListAdding event.
							// Loading data from the server therefore never echoes a CarriersAdd
							// call back to the server.
							_fieldCarriers.AddInternal(newVal);
						}
					}
				}
				else
				{
					if (data.Carriers != null)
					{
						// This maps the index of each incoming carrier to the proxy already in the
						// list that matches it. Matched proxies are refreshed in place, and only
						// unmatched entries get a new or cached proxy.
						var dictIndexToObject = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.Carrier, Carrier>(_fieldCarriers, data.Carriers);
						var newValues = new List<Carrier>(data.Carriers.Count);

						int index = 0;
						foreach (Contracts.Data.Business.Objects.Carrier element in data.Carriers)
						{
							Carrier newVal = null;
							if (dictIndexToObject.ContainsKey(index))
							{
								newVal = dictIndexToObject[index];
								// The existing proxy is reused and reloaded, so anyone holding a
								// reference to it sees the new values.
								newVal.LoadData(element);
							}
							else
							{
 								newVal = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Carrier, Carrier>(SessionInstance, element, this._fieldCarriers, AssociationId.TrayFeeder_m_spCarriers);
							}
							newValues.Add(newVal);
							index++;
						}
						// SyncInternal replaces the list contents with newValues in the server's
						// order, without raising change events. For example, if the server sends
						// carriers [B, A] and the list holds [A], then A is reused, B is created,
						// and the list becomes [B, A].
						_fieldCarriers.SyncInternal(newValues);
					}
					else
					{
						// If the server sends a null carrier collection, the local list is
						// emptied. No clear request is sent to the service.
						_fieldCarriers.ClearInternal();
					}
				}
				// Only the type's OID is stored. Setting _fieldType to null forces the Type getter
				// to resolve the proxy again from the coupler the next time it is read, so a stale
				// type object is never returned after a reload.
				_fieldTypeId.SetOID(data.Type, SessionInstance);
				_fieldType = null;
				
				if (IsResourceObject)
				{
					// A resource object is also placed in the static cache, which is the same step
					// OnDeserialization repeats for objects restored from a stream.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				// The object type is set and OnLoadDataComplete runs before IsLoaded becomes true.
				// Any hook that runs on completion still sees the object as loading.
				UpdateObjectType(ObjectType.TrayFeeder);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion MethodsInternal
#region DoCollection
		#region _fieldCarriers
		private int OnCarriersAdding(object sender, ListChangeArgs args)
		{
            int nRetVal = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				// A carrier is linked by OID, so its session is checked first. A carrier from
				// another session would otherwise be linked under a foreign OID.
				GetChannel().CarriersAdd(OID, ParentId,ServerObjectId, ((Carrier)args.Item).OID);
				scope.Commit();
			}
			// Every carrier handler returns -1. The list proxy defines what this return value
			// means.
			return nRetVal;
		}
		
		private int OnCarriersRemoving(object sender, ListChangeArgs args)
		{
			int nRetVal  = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// Removal is sent by index, and the index is taken from the list before the item
				// is removed. This handler therefore has to run before the local list changes.
				GetChannel().CarriersRemove(OID, ParentId,ServerObjectId, Carriers.IndexOf((Carrier)args.Item));
				scope.Commit();
			}
			return nRetVal;
		}
		
		private int OnCarriersClearing(object sender, ListChangeArgs args)
		{
			int nRetVal = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().CarriersClear(OID, ParentId,ServerObjectId);
				scope.Commit();
			}
			return nRetVal;
		}

		private int OnCarriersSwapping(object sender, ListChangeArgs args)
		{
            int nRetVal = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// For swap and move, Value1 and Value2 are passed straight through as given by the
				// list proxy.
				GetChannel().CarriersSwap(OID, ParentId,ServerObjectId, args.Value1, args.Value2);
				scope.Commit();
			}
			return nRetVal;
		}
		
		private int OnCarriersMoving(object sender, ListChangeArgs args)
		{
			int nRetVal = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().CarriersMove(OID, ParentId,ServerObjectId, args.Value1, args.Value2);
				scope.Commit();
			}
			return nRetVal;
		}
		#endregion _fieldCarriers
#endregion DoCollection
#region PropProp
		#region _fieldCarriers
		/// <summary>
		/// Link to a list of waffle pack/matrix tray carriers.
		/// If possible refrain from dynamic modifications of this list since these changes will not be saved when recipe goes offline.
		/// </summary>
		[Model(true)]
		[CollectionType("Carrier",CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[Documentation("Link to a list of waffle pack/matrix tray carriers.")]
		[PropertyStereoType(Architecture.Types.PropertyType.Collection)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ListProxy<Carrier> Carriers
		  { get { return _fieldCarriers; } }		
		#endregion _fieldCarriers
		
		#region _fieldCarrierOffsetX
		/// <summary>
		/// Additional carrier offset in X direction
		/// Or link to a matrix tray used for feeding
		/// </summary>
		[DefaultValue(0)]
		[Model(true)]
		[Documentation("Additional carrier offset in X direction")]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double CarrierOffsetX
		{
			get
			{
				return _fieldCarrierOffsetX;
			}
            set
            {
			    // Setting a value equal to the current one returns early with no service call and
			    // no rollback entry. Equals is used instead of == so that NaN counts as equal to
			    // NaN and does not cause repeated calls.
			    if (_fieldCarrierOffsetX.Equals(value))
				    return;
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							// The order is: the server is changed first, then the old value is
 							// recorded for rollback, and only then is the local field changed. If
 							// the service call throws, both the rollback log and the field stay
 							// untouched.
 							GetChannel().set_CarrierOffsetX(OID, ParentId, ServerObjectId, value);
							// RollbackManager stores the previous value under this property id.
							// IUndo.Undo swaps it back in under the same id, so the ids here and
							// in Undo must match.
							RollbackManager.Set(_fieldCarrierOffsetX, PropertyId.TrayFeeder_CarrierOffsetX, this);
                            _fieldCarrierOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:double CarrierOffsetX: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion _fieldCarrierOffsetX
		
		#region _fieldCarrierOffsetY
		/// <summary>
		/// Additional carrier offset in Y direction
		/// Or link to the second matrix tray used for feeding
		/// </summary>
		[DefaultValue(0)]
		[Model(true)]
		[Documentation("Additional carrier offset in Y direction")]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double CarrierOffsetY
		{
			get
			{
				return _fieldCarrierOffsetY;
			}
            set
            {
			    if (_fieldCarrierOffsetY.Equals(value))
				    return;
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().set_CarrierOffsetY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldCarrierOffsetY, PropertyId.TrayFeeder_CarrierOffsetY, this);
                            _fieldCarrierOffsetY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:double CarrierOffsetY: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion _fieldCarrierOffsetY
		
		#region _fieldStartTrack
		/// <summary>
		/// Where first track feeder will begin at (0 for empty).
		/// </summary>
		[DefaultValue(0)]
		[Model(true)]
		[Documentation("Where first track feeder will begin at (0 for empty).")]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public int StartTrack
		{
			get
			{
				return _fieldStartTrack;
			}
            set
            {
			    // The track number is sent without any range check. Zero means that no start track
			    // is set, according to the property documentation.
			    if (_fieldStartTrack == value)
				    return;
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().set_StartTrack(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldStartTrack, PropertyId.TrayFeeder_StartTrack, this);
                            _fieldStartTrack = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:int StartTrack: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion _fieldStartTrack
		
		#region _fieldFixed
		/// <summary>
		/// If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.
		/// </summary>
		[DefaultValue(false)]
		[Model(true)]
		[Documentation("If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.")]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public bool Fixed
		{
			get
			{
				return _fieldFixed;
			}
            set
            {
			    if (_fieldFixed == value)
				    return;
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().set_Fixed(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldFixed, PropertyId.TrayFeeder_Fixed, this);
                            _fieldFixed = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:bool Fixed: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion _fieldFixed
		
		#region _fieldOffsetX
		/// <summary>
		/// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.
		/// </summary>
		[DefaultValue(0)]
		[Model(true)]
		[Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double OffsetX
		{
			get
			{
				return _fieldOffsetX;
			}
            set
            {
			    if (_fieldOffsetX.Equals(value))
				    return;
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetX, PropertyId.TrayFeeder_OffsetX, this);
                            _fieldOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:double OffsetX: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion _fieldOffsetX
		
		#region _fieldOffsetY
		/// <summary>
		/// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.
		/// </summary>
		[DefaultValue(0)]
		[Model(true)]
		[Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double OffsetY
		{
			get
			{
				return _fieldOffsetY;
			}
            set
            {
			    if (_fieldOffsetY.Equals(value))
				    return;
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetY, PropertyId.TrayFeeder_OffsetY, this);
                            _fieldOffsetY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:double OffsetY: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion _fieldOffsetY
		
		#region _fieldOffsetZ
		/// <summary>
		/// Offset Z vector relative to the parent object.
		/// </summary>
		[DefaultValue(0)]
		[Model(true)]
		[Documentation("Offset Z vector relative to the parent object.")]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double OffsetZ
		{
			get
			{
				return _fieldOffsetZ;
			}
            set
            {
			    if (_fieldOffsetZ.Equals(value))
				    return;
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetZ, PropertyId.TrayFeeder_OffsetZ, this);
                            _fieldOffsetZ = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:double OffsetZ: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion _fieldOffsetZ
		
		#region _fieldSpecies
		/// <summary>
		/// Read-only.  Categorization of feeder types that subdivides SubClass.
		/// </summary>
		[DefaultValue(FeederSpecies.Tray)]
		[Model(true)]
		[Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
		public FeederSpecies Species
		{
			get
			{
				return _fieldSpecies;
			}
		}

		#endregion _fieldSpecies
		
		#region TrayFeederType
		/// <summary>
		/// Associated TrayFeederType object.
		/// </summary>
		[Model(false)]
		public TrayFeederType TrayFeederType
		{
			get
			{
				return Type;
			}
		    set
		    {
				Type = value;
		    }
		}
		#endregion TrayFeederType
		
		#region Type
		/// <summary>
		/// The Type for the TrayFeeder.
		/// </summary>
    	[Model(true)]
        public TrayFeederType Type
        {
			get
			{
				try
				{
					// The type proxy is resolved lazily from the coupler and cached in _fieldType.
					// If the coupler has no OID loaded, the getter returns null instead of
					// throwing.
					if (this._fieldType == null)
					{
						if (_fieldTypeId.IsLoaded)
						{
							_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TrayFeederType>(SessionInstance, _fieldTypeId);
						}
					}
					return _fieldType;
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:ProxyBiz.TrayFeederType Type: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
					throw;
				}
			}
            set
            {
				// Setting the same type again returns early. So does setting null when no type id
				// is loaded, because the feeder already has no type.
				if ((this._fieldType != null && this._fieldType.Equals(value)) || (!_fieldTypeId.IsLoaded && value == null))
				    return;
				
				// Before any server call, the new type is checked against this feeder's session.
				// The check is done before the transaction starts.
				ValidateObjectSessionInstances(value);
				
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
							if (value != null)
							{
 								// A non-null type is sent by OID with set_TypeRef, and a null type
 								// is sent with set_Type. In both cases the coupler is updated
 								// before the rollback entry is recorded, and the cached proxy
 								// afterwards.
 								GetChannel().set_TypeRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldType = Type;
								_fieldTypeId.SetOID(value.OID, SessionInstance);
								// The previous proxy object, not its OID, is recorded for
								// rollback. Undo casts the value back to TrayFeederType and
								// rebuilds the coupler from it.
								RollbackManager.Set(_fieldType, PropertyId.TrayFeeder_Type, this);
								this._fieldType = value;
							}
							else
							{
 								GetChannel().set_Type(OID, ParentId, ServerObjectId, null);
								// Zero is the coupler value used for "no type". Undo restores the
								// same value when it swaps a null type back in.
								_fieldType = Type;
								_fieldTypeId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldType, PropertyId.TrayFeeder_Type, this);
								this._fieldType = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder:ProxyBiz.TrayFeederType Type: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		#endregion Type
		
		#endregion PropProp
#region MethodsProxy
		#region AddTrayReserve
		/// <summary>
		/// Adds a tray reserve to this feeder at the level/elevation indicated.  This means that the feeder
		/// object can now feed components of the type contained in the trays that belong to the tray reserve.
		/// If fit_tray_reserve is true and a tray reserve of the same type already exists, the components in
		/// the buffer of the most recently inserted similar tray reserve will be added to the buffer of the
		/// tray reserve that has just been inserted, up to the limit of the buffer capacity determined by the
		/// tray reserve type.
		/// </summary>
		/// <param name="pReserve">The tray reserve to add.</param>
		/// <param name="lLevel">The level or elevation at which to associate the tray reserve with the feeder.</param>
		/// <param name="bFitReserve">[OPTIONAL]If true allows at most one reserves of the this type at the specified level.
		/// Overflow components may be added to the buffer. Default: False.</param>
		/// <returns>TRUE if the associated tray reserve is inserted. FALSE if not inserted, for example, the
		/// tray reserve already exists in this feeder.</returns>
        public bool AddTrayReserve(TrayReserve pReserve, int lLevel, bool bFitReserve)
        {
			try
			{
				// A null tray reserve is sent as a null OID instead of causing a local error, so
				// the service decides how to answer.
				int?	nCheckingFormpReserve = (pReserve != null ? (int?)pReserve.OID : null);
				int		pCheckinglLevel = lLevel;
				bool	pCheckingbFitReserve = bFitReserve;
				bool	retValue = false;
				bool	retValueFromProxy = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							// The methods in this region have no catch-all inside the retry loop.
 							// Other exceptions pass to the outer catch, which logs them and
 							// rethrows them.
 							retValueFromProxy = GetChannel().AddTrayReserve(OID, ParentId,ServerObjectId, nCheckingFormpReserve, pCheckinglLevel, pCheckingbFitReserve);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					// The server's result is committed first. The business rule check then reloads
					// this proxy, because adding a reserve changes server state that is not
					// mirrored in local fields.
					retValue = retValueFromProxy; scope.Commit();
				}
				// If the reload in the business rule check throws, the outer catch logs it and
				// rethrows it after the transaction has already been committed.
				retValue = OnAddTrayReserveBusinessRuleCheck(retValue, pReserve, lLevel, bFitReserve);
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.AddTrayReserve(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion AddTrayReserve
		

		#region RemoveTrayReserve
		/// <summary>
		/// Removes a tray reserve from this feeder object if the tray reserve is already associated with this feeder.
		/// If fit_tray_reserve was true when the tray reserve was inserted and there are other equivalent tray reserves
		/// already inserted, the components in the buffer for this tray reserve are returned to the buffer of the
		/// most recently inserted similar tray reserve.
		/// </summary>
		/// <param name="pReserve">The tray reserve to remove.</param>
		/// <returns>TRUE iff the associated tray reserve is removed. FALSE if not, typically because the tray
		/// reserve is not already associated with this feeder.</returns>
        public bool RemoveTrayReserve(TrayReserve pReserve)
        {
			try
			{
				int?	nCheckingFormpReserve = (pReserve != null ? (int?)pReserve.OID : null);
				bool	retValue = false;
				bool	retValueFromProxy = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							retValueFromProxy = GetChannel().RemoveTrayReserve(OID, ParentId,ServerObjectId, nCheckingFormpReserve);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					retValue = retValueFromProxy; scope.Commit();
				}
				retValue = OnRemoveTrayReserveBusinessRuleCheck(retValue, pReserve);
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.RemoveTrayReserve(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion RemoveTrayReserve
		
		#region RemoveTrayReserveFromLevelIndex
		/// <summary>
		/// Removes a tray reserve from this feeder at a specific index at a specified level.
		/// </summary>
		/// <param name="lIndex">Index of tray reserve to be removed.</param>
		/// <param name="lLevel">Level from which the tray reserve should be removed.</param>
		/// <returns>TRUE iff the associated tray reserve is removed. FALSE if not, typically because
		/// there is no tray reserve already associated with this feeder and level.</returns>
        public bool RemoveTrayReserveFromLevelIndex(int lIndex, int lLevel)
        {
			try
			{
				int		pCheckinglIndex = lIndex;
				int		pCheckinglLevel = lLevel;
				bool	retValue = false;
				bool	retValueFromProxy = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							retValueFromProxy = GetChannel().RemoveTrayReserveFromLevelIndex(OID, ParentId,ServerObjectId, pCheckinglIndex, pCheckinglLevel);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					retValue = retValueFromProxy; scope.Commit();
				}
				retValue = OnRemoveTrayReserveFromLevelIndexBusinessRuleCheck(retValue, lIndex, lLevel);
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.RemoveTrayReserveFromLevelIndex(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion RemoveTrayReserveFromLevelIndex
		
		#region AssignComponent
		/// <summary>
		/// Associates the specific component with the specified tray reserve at the elevation specified.
		/// If you specify a component that already exists in the tray reserve at that level, no changes
		/// are made and the function still returns TRUE.  Add your Tray Reserve to this feeder BEFORE
		/// you attempt to assign any components to that level/tray reserve.
		/// </summary>
		/// <param name="lLevel">The elevation of the tray reserve on which to assign the component.</param>
		/// <param name="pReserve">The tray reserve on which to assign the component.</param>
		/// <param name="pComponent">The component.</param>
		/// <returns>TRUE iff the associated tray reserve is removed. FALSE if not, typically because the tray
		/// reserve is not already associated with this feeder.</returns>
        public bool AssignComponent(int lLevel, TrayReserve pReserve, Component pComponent)
        {
			try
			{
				int		pCheckinglLevel = lLevel;
				int?	nCheckingFormpReserve = (pReserve != null ? (int?)pReserve.OID : null);
				int?	nCheckingForpComponent = (pComponent != null ? (int?)pComponent.OID : null);
				bool	retValue = false;
				bool	retValueFromProxy = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							retValueFromProxy = GetChannel().AssignComponent(OID, ParentId,ServerObjectId, pCheckinglLevel, nCheckingFormpReserve, nCheckingForpComponent);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					retValue = retValueFromProxy; scope.Commit();
				}
				retValue = OnAssignComponentBusinessRuleCheck(retValue, lLevel, pReserve, pComponent);
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.AssignComponent(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion AssignComponent
		
		#region GetOffset
		/// <summary>
		/// Retrieves this feeder's offset with respect to parent.
		/// </summary>
		/// <param name="pdX">X offset.</param>
		/// <param name="pdY">Y offset.</param>
		/// <param name="pdZ">Z offset.</param>
        public void GetOffset(out double pdX, out double pdY, out double pdZ)
        {
			try
			{
				double	pCheckingpdX = 0;
				double	pCheckingpdY = 0;
				double	pCheckingpdZ = 0;
				// The out parameters must be assigned before any exit. They are zeroed first, so a
				// path that ends without a reply still leaves them as 0, 0, 0.
				pdX = 0; pdY = 0; pdZ = 0;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							// The offset is read from the server, not from the local offset
 							// fields, so it reflects changes that have not yet reached this proxy.
 							GetChannel().GetOffset(OID, ParentId,ServerObjectId, ref pCheckingpdX, ref pCheckingpdY, ref pCheckingpdZ);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					pdX = pCheckingpdX; pdY = pCheckingpdY; pdZ = pCheckingpdZ;
					scope.Commit();
				}
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.GetOffset(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion GetOffset
		
		#region SetOffset
		/// <summary>
		/// Sets the offset of this placement object to the given vector.
		/// </summary>
		/// <param name="dX">X offset.</param>
		/// <param name="dY">Y offset.</param>
		/// <param name="dZ">Z offset.</param>
        public void SetOffset(double dX, double dY, double dZ)
        {
			try
			{
				double	pCheckingdX = dX;
				double	pCheckingdY = dY;
				double	pCheckingdZ = dZ;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							// All three axes are sent in a single call. The local fields are
 							// updated only after commit, through OnSetOffsetBusinessRuleCheck.
 							GetChannel().SetOffset(OID, ParentId,ServerObjectId, pCheckingdX, pCheckingdY, pCheckingdZ);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					scope.Commit();
				}
				OnSetOffsetBusinessRuleCheck(dX, dY, dZ); 
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.SetOffset(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion SetOffset
		
		#region SetAllFixed
		/// <summary>
		/// Sets all feeders's Fixed property (refer to Fixed above) to true.
		/// If there are non-fixed feeders left after this call (e.g. need single lane optimization),
		/// change the 'Fixed' property of fixed feeders to indicate that only one feeder can be fixed at a time.
		/// </summary>
        public void SetAllFixed()
        {
			try
			{
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().SetAllFixed(OID, ParentId,ServerObjectId);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					scope.Commit();
				}
				// Because SetAllFixed can change the Fixed flag of other feeders on the server,
				// this proxy is reloaded afterwards and not patched locally.
				OnSetAllFixedBusinessRuleCheck(); 
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.SetAllFixed(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion SetAllFixed
		
		#region PutFeederType
		/// <summary>
		/// Assigns/associates a tray feeder type to this feeder.
		/// </summary>
		/// <param name="pFeederType">A reference to the tray feeder type object.</param>
        public void PutFeederType(IFeederType pFeederType)
        {
			try
			{
				// The cast to ObjectBase throws if the argument does not derive from ObjectBase. A
				// null argument fails here with a NullReferenceException, before any transaction
				// starts.
				int		pCheckingpFeederType = ((ObjectBase)pFeederType).OID;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							// PutFeederType calls its own service operation, not the Type setter,
 							// so it records no rollback entry. Instead the business rule check
 							// reloads the proxy, and that reload also clears the cached type.
 							GetChannel().PutFeederType(OID, ParentId,ServerObjectId, pCheckingpFeederType);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					scope.Commit();
				}
				OnPutFeederTypeBusinessRuleCheck(pFeederType); 
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.PutFeederType(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion PutFeederType
		
		#region CopyComponents
		/// <summary>
		/// Copies the components from another Tray Feeder to this one.
		/// </summary>
		/// <param name="sourceFeeder">A reference to the the source tray feeder from which to copy.</param>
        public void CopyComponents(IFeeder sourceFeeder)
        {
			try
			{
				// The source feeder is sent by OID, so it has to derive from ObjectBase and must
				// not be null.
				int		pCheckingsourceFeeder = ((ObjectBase)sourceFeeder).OID;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							GetChannel().CopyComponents(OID, ParentId,ServerObjectId, pCheckingsourceFeeder);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					scope.Commit();
				}
				OnCopyComponentsBusinessRuleCheck(sourceFeeder); 
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.CopyComponents(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion CopyComponents
		
		#region GetLevel
		/// <summary>
		/// Retrieves the tray feeder level based on a passed tray carrier type.
		/// </summary>
		/// <param name="carrierType">Tray carrier type used to extract the feeder level.</param>
		/// <returns>Returns the level/elevation as an integer.</returns>
        public int GetLevel(CarrierType carrierType)
        {
			try
			{
				// A null carrier type is sent as a null OID. The service's answer is returned as
				// is, and 0 is returned if no reply was stored.
				int?	nCheckingFormcarrierType = (carrierType != null ? (int?)carrierType.OID : null);
				int		retValue = 0;
				int		retValueFromProxy = 0;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							retValueFromProxy = GetChannel().GetLevel(OID, ParentId,ServerObjectId, nCheckingFormcarrierType);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					retValue = retValueFromProxy; scope.Commit();
				}
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.GetLevel(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion GetLevel
		
		#region GetLevel
		/// <summary>
		/// Extracts the tray feeder level based on the carrier linked to this feeder.
		/// </summary>
		/// <param name="carrier">The tray carrier for which to extract an associated level.</param>
		/// <returns>Returns the level/elevation as an integer.</returns>
        public int GetLevel(Carrier carrier)
        {
			try
			{
				int?	nCheckingFormcarrier = (carrier != null ? (int?)carrier.OID : null);
				int		retValue = 0;
				int		retValueFromProxy = 0;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							// The overload that takes a Carrier calls GetLevel2 on the service,
 							// because both overloads cannot share one name on the service
 							// contract.
 							retValueFromProxy = GetChannel().GetLevel2(OID, ParentId,ServerObjectId, nCheckingFormcarrier);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					retValue = retValueFromProxy; scope.Commit();
				}
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.GetLevel2(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion GetLevel
		
		#region MoveTrayToLevel
		/// <summary>
		/// Move an existing tray reserve to the specified level. If the specified level already contains a tray
		/// reserve where this feeder has components for feeding, the function returns false.
		/// </summary>
		/// <param name="trayReserve">Specify a tray reserve object that shall move.</param>
		/// <param name="nToLevel">Specify the target level where the tray shall move.</param>
		/// <returns>TRUE if the associated tray reserve is moved. FALSE if no tray reserve is associated
		/// with the specified level for feeding.</returns>
        public bool MoveTrayToLevel(TrayReserve trayReserve, int nToLevel)
        {
			try
			{
				int?	nCheckingFormtrayReserve = (trayReserve != null ? (int?)trayReserve.OID : null);
				int		pCheckingnToLevel = nToLevel;
				bool	retValue = false;
				bool	retValueFromProxy = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							retValueFromProxy = GetChannel().MoveTrayToLevel(OID, ParentId,ServerObjectId, nCheckingFormtrayReserve, pCheckingnToLevel);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					retValue = retValueFromProxy; scope.Commit();
				}
				retValue = OnMoveTrayToLevelBusinessRuleCheck(retValue, trayReserve, nToLevel);
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.MoveTrayToLevel(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion MoveTrayToLevel
		
		#region AddTrayReserve2
		/// <summary>
		/// Create a new tray reserve on the specified level, based on the attributes of the specified tray reserve type.
		/// If fit_tray_reserve is true and a tray reserve of the same type with empty buffer already exits,
		/// the components in the buffer of the most recently inserted similar tray reserve will be added to the
		/// buffer of the new tray reserve object, up to the limit of the buffer capacity determined by the tray
		/// reserve type.
		/// </summary>
		/// <param name="trayReserveType">Specify a tray reserve type to be used for creating the tray reserve.</param>
		/// <param name="nLevel">Specify the level for the new tray reserve.</param>
		/// <param name="bFitReserve">[OPTIONAL]If true allows at most one reserves of the this type at the specified level.
		/// Overflow components may be added to the buffer. Default: False.</param>
		/// <returns>TRUE if the associated tray reserve is inserted. FALSE if not inserted, for example, the
		/// tray reserve already exists in this feeder.</returns>
        public bool AddTrayReserve(TrayReserveType trayReserveType, int nLevel, bool bFitReserve)
        {
			try
			{
				// This overload creates the reserve on the server from a reserve type, and calls
				// the service operation AddTrayReserve2 under a different name.
				int?	nCheckingFormtrayReserveType = (trayReserveType != null ? (int?)trayReserveType.OID : null);
				int		pCheckingnLevel = nLevel;
				bool	pCheckingbFitReserve = bFitReserve;
				bool	retValue = false;
				bool	retValueFromProxy = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetry = 0;
					while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
 							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
 								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 								continue;
                            }        
 							retValueFromProxy = GetChannel().AddTrayReserve2(OID, ParentId,ServerObjectId, nCheckingFormtrayReserveType, pCheckingnLevel, pCheckingbFitReserve);
 							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
						}
					}
					retValue = retValueFromProxy; scope.Commit();
				}
				retValue = OnAddTrayReserve2BusinessRuleCheck(retValue, trayReserveType, nLevel, bFitReserve);
				return retValue;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.AddTrayReserve2(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		#endregion AddTrayReserve2
		
		#endregion MethodsProxy
#region Associations
		/// <summary>
		/// Notification that an ASSOCIATION has been changed on the Service side.  This occurs when an object changes in a
		/// way that its association point changes (i.e.- based on index, reference, value, etc.).
		/// </summary>
		protected override void OnUpdatedAssociation()
        {
			int numRetry = 0;
			while (numRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
 					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
 						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetry);
 						continue;
                    }        
 					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
 					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
 					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref numRetry, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref numRetry, se, SessionInstance);
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.OnUpdatedAssociation(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
					throw;
				}
			}
        }
#endregion Associations
#region Channel
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITrayFeeder GetChannel()
		{
			// The channel is looked up on each call for this session by the contract name. It is
			// never stored, so a channel rebuilt after a communication failure is used
			// automatically.
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITrayFeeder>("ITrayFeeder", SessionInstance);
		}
		
		object Architecture.Interfaces.IProxy.GetProxy()
		{
			return this.GetChannel();
		}
#endregion Channel
#region Notification
		/// <summary>
		/// Create the specified subobject from a create notification
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
			// Only the carrier association is handled here. Any other association id goes to the
			// custom hook, so new sub-object associations must either get a case here or be
			// handled in that hook.
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			switch (aid)
			{
				case AssociationId.TrayFeeder_m_spCarriers:
					_fieldCarriers.ProcessCreateNotification(notificationCreate);
				break;
				default:
					// Let the Derived Classes call their own function since everything else has been processed.
					OnCustomProcessCreateNotification(notificationCreate);
				break;
			}
		}
		
		/// <summary>
		/// Delete the specified subobject from a create notification
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The carriers are checked first. A true result means that the deleted OID belonged to
			// this list, and the search stops there.
			if (_fieldCarriers.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
			// Let the Derived Classes call their own function since everything else has been checked.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
		/// <summary>
		/// Update the object from an update packet
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				// Each packet carries its own version. SetVersionAndUpdate takes it together with
				// the property id and the new value for that field.
				int updatedProperyVersion = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.TrayFeeder_CarrierOffsetX: 
						// NewValue is unboxed with a direct cast, so the packet's boxed type must
						// match the field type exactly. For example, an int boxed for a double
						// field would throw InvalidCastException.
						SetVersionAndUpdate(PropertyId.TrayFeeder_CarrierOffsetX, updatedProperyVersion, ref _fieldCarrierOffsetX, (double)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_CarrierOffsetY: 
						SetVersionAndUpdate(PropertyId.TrayFeeder_CarrierOffsetY, updatedProperyVersion, ref _fieldCarrierOffsetY, (double)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_StartTrack: 
						SetVersionAndUpdate(PropertyId.TrayFeeder_StartTrack, updatedProperyVersion, ref _fieldStartTrack, (int)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_Fixed: 
						SetVersionAndUpdate(PropertyId.TrayFeeder_Fixed, updatedProperyVersion, ref _fieldFixed, (bool)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_OffsetX: 
						SetVersionAndUpdate(PropertyId.TrayFeeder_OffsetX, updatedProperyVersion, ref _fieldOffsetX, (double)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_OffsetY: 
						SetVersionAndUpdate(PropertyId.TrayFeeder_OffsetY, updatedProperyVersion, ref _fieldOffsetY, (double)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_OffsetZ: 
						SetVersionAndUpdate(PropertyId.TrayFeeder_OffsetZ, updatedProperyVersion, ref _fieldOffsetZ, (double)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_Species: 
						// Species has no setter and changes only through notifications or
						// LoadData.
						SetVersionAndUpdate(PropertyId.TrayFeeder_Species, updatedProperyVersion, ref _fieldSpecies, (FeederSpecies)packet.NewValue); 
					break;
					case PropertyId.TrayFeeder_Type: 
						// The type reference arrives as an OID. The coupler is updated together
						// with the cached proxy.
						this.SetVersionAndUpdateReference(PropertyId.TrayFeeder_Type, updatedProperyVersion, ref _fieldType, _fieldTypeId, (int)packet.NewValue); 
					break;
					default:
						// Let the Derived Classes call their own function since everything else has been processed.
						OnCustomProcessUpdateNotification(packet);
					break;
				}
			}
		}
#endregion Notification
#region InternalFind
		/// <summary>
		/// Finds the Proxy Object that has the same OID as the parameter, aka Server SubObjectId
		/// </summary>
		public override IObject FindObject(int nOid)
        {
			IObject internalFindObjectReturnValue = null;
			
			if (Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrayFeeder[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				internalFindObjectReturnValue = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
			finally
			{
				// The result is logged in finally, so both a hit and a miss are logged, and a null
				// result after an exception is logged as not found.
				if (internalFindObjectReturnValue != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{2}].FindObject({0}) found object type: {1}", nOid, internalFindObjectReturnValue.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return internalFindObjectReturnValue;
		}
		
	
		/// <summary>
		/// Finds the Proxy Object that has the same OID as the parameter, aka Server SubObjectId
		/// This function WILL create the Proxy for the Object *IF* it is located in this hierarchy but unloaded.  The
		/// unloaded SubObject will ONLY be created of the CORRECT TYPE.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
        {
			IObject internalFindObjectDeepReturnValue = null;
			
			if (Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrayFeeder[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				internalFindObjectDeepReturnValue = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
			finally
			{
				if (internalFindObjectDeepReturnValue != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{2}].FindObjectDeep({0}) found object type: {1}", nOid, internalFindObjectDeepReturnValue.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return internalFindObjectDeepReturnValue;
		}
		
		/// <summary>
		/// Returns ALL ServerObject's Loaded in this hierarchy, in the Dictionary
		/// <param name="bOnlyIncludeLoaded">BOOL, indicating whether to include all child server objects or just
		/// those that have been loaded</param>
		/// <param name="nHierarchyLevel">INT referancing the current Hierarchy, since this state is deep in the recursion.</param>
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
			// Verify input
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
		
			if (Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrayFeeder[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
			finally
			{
				// The count in this log message includes entries that were already in the
				// dictionary before the call.
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Retrieves all SubObjects that are children and grand children of this object.  This add the child objects
		/// to the list if they are not already in the list.  This function WILL create the proxies for these child
		/// SubObject instances that is the correct concrete type if they do not already exists.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
        {
			// Verify input
			if (childObjects == null) throw new ArgumentNullException("childObjects");
		
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
	
		/// <summary>
		/// Return the found Server Object[ProxyBase] that has the same ID
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
        {
			IObject internalFindServerObjectReturnValue = null;
			
			if (Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrayFeeder[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				internalFindServerObjectReturnValue = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception exc)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, exc);
				throw;
			}
			finally
			{
				if (internalFindServerObjectReturnValue != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, internalFindServerObjectReturnValue.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return internalFindServerObjectReturnValue;
		}
		
		/// <summary>
		/// public API.
		/// Checks to see if the provided object is referenced by this ITris object or any SubObjects within it.
		/// </summary>
		/// <param name="nOid">OID of the object to check for references to.</param>
		public override bool IsReferencedInHierarchy(int nOid)
        {
			bool isReferencedInHierarchyReturnValue = false;
			
			if (Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrayFeeder[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				isReferencedInHierarchyReturnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
			finally
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferencedInHierarchyReturnValue, OID);
			}
			return isReferencedInHierarchyReturnValue;
		}
#endregion InternalFind
#region Undo
		/// <summary>
		/// Undo implementation
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
        {
			// Only the first property in the operation is handled. The current value is written
			// back into the operation, so applying the same operation again redoes the change,
			// swapping the two values once more.
			UndoProperty undoProperty = operation[0];
			PropertyId	property = undoProperty.Id;
			object value = undoProperty.Value;
			
			switch (property)
			{
				case PropertyId.TrayFeeder_CarrierOffsetX: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldCarrierOffsetX + "] Orig Value = [" + value + "].", "Undo");
					var tempCarrierOffsetX = _fieldCarrierOffsetX; 
					this._fieldCarrierOffsetX = (double)value; 
					value = tempCarrierOffsetX; 
				break;
				case PropertyId.TrayFeeder_CarrierOffsetY: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldCarrierOffsetY + "] Orig Value = [" + value + "].", "Undo");
					var tempCarrierOffsetY = _fieldCarrierOffsetY; 
					this._fieldCarrierOffsetY = (double)value; 
					value = tempCarrierOffsetY; 
				break;
				case PropertyId.TrayFeeder_StartTrack: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldStartTrack + "] Orig Value = [" + value + "].", "Undo");
					var tempStartTrack = _fieldStartTrack; 
					this._fieldStartTrack = (int)value; 
					value = tempStartTrack; 
				break;
				case PropertyId.TrayFeeder_Fixed: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldFixed + "] Orig Value = [" + value + "].", "Undo");
					var tempFixed = _fieldFixed; 
					this._fieldFixed = (bool)value; 
					value = tempFixed; 
				break;
				case PropertyId.TrayFeeder_OffsetX: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
					var tempOffsetX = _fieldOffsetX; 
					this._fieldOffsetX = (double)value; 
					value = tempOffsetX; 
				break;
				case PropertyId.TrayFeeder_OffsetY: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
					var tempOffsetY = _fieldOffsetY; 
					this._fieldOffsetY = (double)value; 
					value = tempOffsetY; 
				break;
				case PropertyId.TrayFeeder_OffsetZ: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldOffsetZ + "] Orig Value = [" + value + "].", "Undo");
					var tempOffsetZ = _fieldOffsetZ; 
					this._fieldOffsetZ = (double)value; 
					value = tempOffsetZ; 
				break;
				case PropertyId.TrayFeeder_Type: 
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + property + "] Value ] [" + this._fieldType + "] Orig Value = [" + value + "].", "Undo");
					var tempType = _fieldType; 
					this._fieldType = (TrayFeederType)value; 
					// The coupler is kept in step with the restored proxy, and a null type is
					// restored as OID 0, matching what the Type setter does.
					if (_fieldType != null)
					{
						_fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
					}
					else
					{
						_fieldTypeId.SetOID(0, SessionInstance);
					}
					value = tempType; 
				break;
				default:
					// Properties not listed above are passed to the custom hook, which returns the
					// value to store for the next swap.
					value = OnCustomUndo(property, value);
				break;
			}
			
			// Writing the displaced value back into the operation is what makes undo and redo
			// symmetric.
			undoProperty.Value = value;
		}
#endregion Undo
#region InternalFind
		/// <summary>
		/// Finds the Proxy Object that has the same OID as the parameter, aka Server SubObjectId
		/// </summary>
		public override IObject InternalFindObject(int nOid)
        {
			try
			{
				IObject returnVal = null;

				// Check for OID match
				if (this.OID == nOid)
				{
					return this;
				}
				if (_fieldCarriers != null)
				{
				// The child Collection SubObject Carriers MUST be checked for the OID, while the Collection itself
				// can not be checked because this function uses the OID as the identifying field.  THEREFORE we must
				// check the Collection SubObject in the context of it's parent.
					returnVal = _fieldCarriers.InternalFindObject(nOid);
					if (returnVal != null)
					{
						return returnVal;
					}
					// The list itself is checked only after its members, so a carrier that has the
					// same OID as the list is returned in preference to the list.
					if (_fieldCarriers.OID == nOid)
					{
						return _fieldCarriers;
					}
				}
				returnVal = OnInternalFindObject(nOid);
				return returnVal;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
	

		/// <summary>
		/// This function is the same as the above except that it WILL create the requested SubObject to return if it is found
		/// below it in the hierarchy.  THIS IS DANGEROUS: This function is only intended to be used when re-connecting to the
		/// server objects and re-association the SubObjects to their parent or giving back references.  DO NOT USE THIS FUNCTION
		/// unless you are ABSOLUTELY sure you know what you are doing!!!!
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
        {
			try
			{
				IObject returnVal = null;

				// Check for OID match
				if (this.OID == nOid)
				{
					return this;
				}
				if (_fieldCarriers != null)
				{
				// The child Collection SubObject Carriers MUST be checked for the OID, while the Collection itself
				// can not be checked because this function uses the OID as the identifying field.  THEREFORE we must
				// check the Collection SubObject in the context of it's parent.
					returnVal = _fieldCarriers.InternalFindObjectDeep(nOid);
					if (returnVal != null)
					{
						return returnVal;
					}
					if (_fieldCarriers.OID == nOid)
					{
						return _fieldCarriers;
					}
				}
				// Resolve and reference
				if (_fieldType == null && _fieldTypeId.IsLoaded)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TrayFeederType>(SessionInstance, _fieldTypeId);
				}
				if (_fieldType != null)
				{
					returnVal = _fieldType.InternalFindObjectDeep(nOid);
					if (returnVal != null)
					{
						return returnVal;
					}
					if (_fieldType.OID == nOid)
					{
						return _fieldType;
					}
				}
				returnVal = OnInternalFindObjectDeep(nOid);
				return returnVal;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
	

		/// <summary>
		/// Return the found Server Object[ProxyBase] that has the same ID
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
        {
			try
			{
				IObject returnVal = null;

				// Check ALL Children to determine the Server Object
				if (_fieldCarriers != null)
				{
					returnVal = _fieldCarriers.InternalFindServerObject(nServerObjectId);
					if (returnVal != null)
					{
						return returnVal;
					}
				}
				// A server object search matches the type by the coupler's OID without creating
				// the proxy first, and creates it only when the OID matches.
				if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
				{
					if (_fieldType == null)
					{
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TrayFeederType>(SessionInstance, _fieldTypeId);
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
					return _fieldType;
				}
				returnVal = OnInternalFindServerObject(nServerObjectId);
				return returnVal;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
		
		/// <summary>
		/// Returns ALL ServerObject's Loaded in this hierarchy, in the Dictionary
		/// <param name="bOnlyIncludeLoaded">BOOL, indicating whether to include all child server objects or just
		/// those that have been loaded</param>
		/// <param name="nHierarchyLevel">INT referancing the current Hierarchy, since this state is deep in the recursion.</param>
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
			try
			{
				// The level is incremented once for this object, and the incremented value is
				// passed to every child, so all children are recorded one level below this feeder.
				nHierarchyLevel++;
				// Resource objects are skipped, so shared static instances are never collected as
				// children of this feeder.
				if (_fieldCarriers != null && !_fieldCarriers.IsResourceObject)
				{
					_fieldCarriers.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldType != null && !_fieldType.IsResourceObject)
				{
					_fieldType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}

		/// <summary>
		/// Retrieves all SubObjects that are children and grand children of this object.  This add the child objects
		/// to the list if they are not already in the list.  This function WILL create the proxies for these child
		/// SubObject instances that is the correct concrete type if they do not already exists.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
			try
			{
				// This object is added to the list before its children, so the parents always come
				// before their sub-objects. Named objects and resource objects are not descended
				// into.
				childObjects.Add(this);
				if (_fieldCarriers != null && !_fieldCarriers.IsResourceObject && !_fieldCarriers.IsNamedObject)
				{
					_fieldCarriers.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldType != null && !_fieldType.IsResourceObject && !_fieldType.IsNamedObject)
				{
					_fieldType.InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}

		/// <summary>
		/// private helper.
		/// Checks to see if the provided object is referenced by this ITris object or any SubObjects within it.
		/// </summary>
		/// <param name="nOid">ID of the object to check for references to.</param>
		public override bool InternalIsReferencedInHierarchy(int nOid)
        {
			try
			{
				// Look to see if the hierarchy already has OID as one of is children
				if (OID == nOid)
				{
					return true;
				}
				if (_fieldCarriers != null)
				{
					if (_fieldCarriers.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					// The child Collection SubObject Carriers OID must be checked, since using the Collection itself cannot be qualified by OID, only index.
					if (_fieldCarriers.OID == nOid)
					{
						return true;
					}
				}
				// Only a type proxy that has already been resolved is checked. A type known only
				// by its coupler OID does not count as referenced here.
				if (_fieldType != null)
				{
					if (_fieldType.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldType.OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrayFeeder.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.WARN, e);
				throw;
			}
		}
#endregion InternalFind
	}
}
