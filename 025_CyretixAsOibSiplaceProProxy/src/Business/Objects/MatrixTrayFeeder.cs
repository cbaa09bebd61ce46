/*
 * Keeps a local mirror of one matrix tray feeder held by a remote service and forwards every
 * change to it through a channel that SessionManager returns for the current session. Constructors
 * and Reload fetch a contract object and hand it to LoadData, which copies the scalar fields,
 * rebuilds the two carrier lists and stores the type only as an id that the Type getter resolves
 * on demand. Setters and business methods call the service first, inside a TransactionScope and a
 * retry loop, then record the old value with RollbackManager or request a reload, and only then
 * change local state. Server notifications and IUndo.Undo write the same fields directly, without
 * any service call.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System; 
using System.ComponentModel; 
using System.Runtime.Serialization;
using System.Collections.Generic;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes; 
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses; 
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions; 
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces; 
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects; 
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback; 
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types; 

using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business;

using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types; 
using Cyretix.As.Oib.SiplacePro.Proxy.Types; 

using Cyretix.As.Oib.Common.Proxy.Logging;
using TransactionScope = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope;

using Contract = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using BaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ServiceWcf = Cyretix.As.Oib.SiplacePro.Contracts.Service;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture; 


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// <para>MatrixTrayFeeder</para>
	/// </summary>
	[Serializable]
	public sealed class MatrixTrayFeeder : 
		NonServerObjectBase, 
		Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder,
		IObject,
		System.Runtime.Serialization.IDeserializationCallback,
		IProxy,
		IUndo
	{
		#region fields

		/// <summary>
		/// Carriers of the first tower. The list is built by the first LoadData or by the
		/// notification and placeholder constructors. For a non-resource object its change events
		/// are wired to the OnTower1Carriers handlers, so edits made through the list are sent to
		/// the service; a resource object's list gets no handlers.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier> _fieldTower1Carriers = null;
		/// <summary>
		/// Second-tower carriers; every path that builds the first list builds this one in the same
		/// way, with the tower 2 association id and handlers.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier> _fieldTower2Carriers = null;
		/// <summary>
		/// Cached type object. The Type getter, InternalFindObjectDeep and InternalFindServerObject
		/// fill it lazily from _fieldTypeId; LoadData sets it back to null so the next read
		/// resolves it again from the fresh id.
		/// </summary>
		private MatrixTrayFeederType _fieldType = null;
		/// <summary>
		/// Scalar mirrors of the server values. They change only through LoadData, the property
		/// setters after a successful service call, update notifications and Undo; the three
		/// offsets also change through SetOffset's post hook.
		/// </summary>
		private double _fieldAccelerationZ = 0;
		private double _fieldAccelerationY = 0;
		private bool _fieldMultipleTraysPerLevel = false;
		/// <summary>
		/// Start track as last received or set; the client keeps whatever int the service or caller
		/// supplied, with no range check.
		/// </summary>
		private int _fieldStartTrack = 0;
		private bool _fieldFixed = false;
		private double _fieldOffsetX = 0;
		private double _fieldOffsetY = 0;
		private double _fieldOffsetZ = 0;
		/// <summary>
		/// Starts as MatrixTray but LoadData overwrites it from data.Species_Int and update
		/// notifications can change it; there is no setter, so callers cannot change it.
		/// </summary>
		private FeederSpecies _fieldSpecies = FeederSpecies.MatrixTray;
		/// <summary>
		/// Holds the type's OID instead of the object; IsLoaded tells whether an id has been set.
		/// The field is readonly, so the same coupler is updated in place with SetOID and never
		/// replaced.
		/// </summary>
		private readonly Coupler _fieldTypeId = new Coupler();
		#endregion

		#region constructors

		#region constructors without session parameter


		/// <summary>
		/// <para>Initializes a new MatrixTrayFeeder instance.</para>
		/// <para>Note: MatrixTrayFeeder is a non-server object that does not support multiple SPI conversations.  If you use this
		/// constructor in a multiple SPI conversation environment, you will receive SessionInvalidForResourceObjectException.</para>
		/// </summary>
		/// <param name="dAccelerationZ">A value representing 'AccelerationZ'.</param>
		/// <param name="dAccelerationY">A value representing 'AccelerationY'.</param>
		/// <param name="bMultipleTraysPerLevel">A value representing 'MultipleTraysPerLevel'.</param>
		/// <param name="nStartTrack">A value representing 'StartTrack'.</param>
		/// <param name="bFixed">A value representing 'Fixed'.</param>
		/// <param name="dOffsetX">A value representing 'OffsetX'.</param>
		/// <param name="dOffsetY">A value representing 'OffsetY'.</param>
		/// <param name="dOffsetZ">A value representing 'OffsetZ'.</param>
		/// <param name="objType">A value representing 'Type'.</param>
		[ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use MatrixTrayFeeder(double? dAccelerationZ,double? dAccelerationY,bool? bMultipleTraysPerLevel,int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.MatrixTrayFeederType objType, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public MatrixTrayFeeder(double? dAccelerationZ,double? dAccelerationY,bool? bMultipleTraysPerLevel,int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,MatrixTrayFeederType objType)
		{
			// Debug trace only; the message is a single literal, so the argument values themselves
			// are not written to the log.
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting MatrixTrayFeeder(dAccelerationZ,dAccelerationY,bMultipleTraysPerLevel,nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
			// Creation and the retry loop run inside one transaction scope. Commit is reached only
			// when the loop finishes without an exception leaving it, so a rethrown error skips
			// the commit.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Retry loop shared by every service call in this class: each pass either checks
				// liveness or makes the call and breaks. ForceCheckAlive and
				// HandleCommunicationError both receive loopCount by reference and so can change
				// how many passes remain.
				for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					// While the session is marked dead and is not initializing, no call is made;
					// the pass is spent on the liveness check instead.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
						// Only arguments that have a value are copied, so a null leaves the
						// contract object's own default in place. Example: dOffsetX = 2.5 with
						// every other argument null sends a contract whose OffsetX is 2.5 and
						// whose other members are untouched.
						Contract::Business.Objects.MatrixTrayFeeder data = new Contract::Business.Objects.MatrixTrayFeeder();
						if (dAccelerationZ != null)
							data.AccelerationZ = (double)dAccelerationZ;
						if (dAccelerationY != null)
							data.AccelerationY = (double)dAccelerationY;
						if (bMultipleTraysPerLevel != null)
							data.MultipleTraysPerLevel = (bool)bMultipleTraysPerLevel;
						if (nStartTrack != null)
							data.StartTrack = (int)nStartTrack;
						if (bFixed != null)
							data.Fixed = (bool)bFixed;
						if (dOffsetX != null)
							data.OffsetX = (double)dOffsetX;
						if (dOffsetY != null)
							data.OffsetY = (double)dOffsetY;
						if (dOffsetZ != null)
							data.OffsetZ = (double)dOffsetZ;
						// The type is sent as its OID only; the object itself is not kept here,
						// and LoadData later stores the returned id in the coupler.
						if (objType != null)
							data.Type = objType.OID;
					// The service creates the object from the initial data and returns its
					// contract form, which LoadData copies into this proxy: OID, scalar fields,
					// both carrier lists and the type id.
					LoadData(GetChannel().CreateWithInitialData(data));
					// A successful call marks the service alive again, so later calls skip the
					// liveness check; break then ends the retry loop.
					SessionInstance.IsServiceAlive = true;
					break;
				}
			}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					// Communication and socket failures are not rethrown here; the helper decides,
					// through the by-reference loopCount, whether another pass follows.
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
				catch (System.Exception e)
				{
					// Any other exception is logged and rethrown at once, with no further pass and
					// without committing the transaction scope.
					Logger.DoLog("MatrixTrayFeeder(double? dAccelerationZ,double? dAccelerationY,bool? bMultipleTraysPerLevel,int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.MatrixTrayFeederType objType): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
				transactionScope.Commit();
			}
		}

		#endregion

		#region constructors with session parameter

		/// <summary>
		/// <para>Initializes a new MatrixTrayFeeder instance.</para>
		/// </summary>
		/// <param name="dAccelerationZ">A value representing 'AccelerationZ'.</param>
		/// <param name="dAccelerationY">A value representing 'AccelerationY'.</param>
		/// <param name="bMultipleTraysPerLevel">A value representing 'MultipleTraysPerLevel'.</param>
		/// <param name="nStartTrack">A value representing 'StartTrack'.</param>
		/// <param name="bFixed">A value representing 'Fixed'.</param>
		/// <param name="dOffsetX">A value representing 'OffsetX'.</param>
		/// <param name="dOffsetY">A value representing 'OffsetY'.</param>
		/// <param name="dOffsetZ">A value representing 'OffsetZ'.</param>
		/// <param name="objType">A value representing 'Type'.</param>
		/// <param name="session">The Session instance.</param>
		public MatrixTrayFeeder(double? dAccelerationZ,double? dAccelerationY,bool? bMultipleTraysPerLevel,int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,MatrixTrayFeederType objType,Session session) : base (session)
		{
			// Same steps as the session-less overload, but the base constructor binds the given
			// session, so SessionInstance, the retry limit and GetChannel all use it.
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting MatrixTrayFeeder(dAccelerationZ,dAccelerationY,bMultipleTraysPerLevel,nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
						Contract::Business.Objects.MatrixTrayFeeder data = new Contract::Business.Objects.MatrixTrayFeeder();
						if (dAccelerationZ != null)
							data.AccelerationZ = (double)dAccelerationZ;
						if (dAccelerationY != null)
							data.AccelerationY = (double)dAccelerationY;
						if (bMultipleTraysPerLevel != null)
							data.MultipleTraysPerLevel = (bool)bMultipleTraysPerLevel;
						if (nStartTrack != null)
							data.StartTrack = (int)nStartTrack;
						if (bFixed != null)
							data.Fixed = (bool)bFixed;
						if (dOffsetX != null)
							data.OffsetX = (double)dOffsetX;
						if (dOffsetY != null)
							data.OffsetY = (double)dOffsetY;
						if (dOffsetZ != null)
							data.OffsetZ = (double)dOffsetZ;
						if (objType != null)
							data.Type = objType.OID;
					// The returned contract may carry a different OID than any temporary id;
					// LoadData maps and stores whatever the service returns.
					LoadData(GetChannel().CreateWithInitialData(data));
					SessionInstance.IsServiceAlive = true;
					break;
				}
			}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
				catch (System.Exception e)
				{
					Logger.DoLog("MatrixTrayFeeder(double? dAccelerationZ,double? dAccelerationY,bool? bMultipleTraysPerLevel,int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.MatrixTrayFeederType objType, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
				transactionScope.Commit();
			}
		}

		#endregion

		#endregion

		#region properties

		/// <summary>
		/// <para>Read/write. Interface to access extra data for feeder type </para>
		/// </summary>
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType IFeederType 
		{
			// Reads through GetFeederType and TrayFeederType down to the Type getter, so the first
			// read after a load may resolve the type from its stored id.
			get 
			{
				return GetFeederType();
			} 
			// Writes through PutFeederType, not through the Type setter: no RollbackManager entry
			// is recorded and no local field is changed directly; afterwards only
			// BusinessRuleReload runs.
			set 
			{
				PutFeederType(value);
			} 
		}

		/// <summary>
		/// <para>Returns the table that is the owner of this object.</para>
		/// </summary>
		public Table TableOwner
		{
			get 
			{
				// The owning table sits three parent levels up. If any level is missing the result
				// is null; the cast is a direct one, so a great-grandparent of another type raises
				// InvalidCastException instead of returning null.
				if (Parent != null && Parent.Parent != null && Parent.Parent.Parent != null)
					return (Table)(Parent.Parent.Parent);
				return null;
			} 
		}

		#endregion

		#region methods

		#region C#

		#region business rule check methods

		/// <summary>
		/// Post-call hooks for the business methods below. Each runs after the transaction has been
		/// committed, calls BusinessRuleReload and returns the service result unchanged; apart from
		/// the result, the arguments are not used except where noted.
		/// </summary>
		private bool OnAddTrayReserveBusinessRuleCheck(bool proxyReturn ,TrayReserve pReserve,int lTower,int lLevel,bool bFitReserve)
		{
			BusinessRuleReload();
			return proxyReturn ;
		}
		private bool OnRemoveTrayReserveFromLevelIndexBusinessRuleCheck(bool proxyReturn ,int lTower,int lIndex,int lLevel)
		{
			BusinessRuleReload();
			return proxyReturn ;
		}
		private bool OnRemoveTrayReserveBusinessRuleCheck(bool proxyReturn ,TrayReserve pReserve)
		{
			BusinessRuleReload();
			return proxyReturn ;
		}
		private bool OnAssignComponentBusinessRuleCheck(bool proxyReturn ,int lTower,int lLevel,TrayReserve pReserve,Component pComponent)
		{
			BusinessRuleReload();
			return proxyReturn ;
		}
		/// <summary>
		/// Unlike the other hooks this one does not reload: it writes the three offsets straight
		/// into the local fields and asks the session to reload this object on rollback, because
		/// SetOffset records no RollbackManager entry for them.
		/// </summary>
		private void OnSetOffsetBusinessRuleCheck(double dX,double dY,double dZ)
		{
			_fieldOffsetX = (double)(dX);
			_fieldOffsetY = (double)(dY);
			_fieldOffsetZ = (double)(dZ);
			SessionInstance.RequiresReloadOnRollback(this);
		}
		private void OnSetAllFixedBusinessRuleCheck()
		{
			BusinessRuleReload();
		}
		/// <summary>
		/// The feeder type argument is not used; PutFeederType changes the type only on the
		/// service, and this hook relies on BusinessRuleReload afterwards.
		/// </summary>
		private void OnPutFeederTypeBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType pFeederType)
		{
			BusinessRuleReload();
		}
		private void OnCopyComponentsBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder sourceFeeder)
		{
			BusinessRuleReload();
		}
		private bool OnMoveTrayToLevelBusinessRuleCheck(bool proxyReturn ,TrayReserve trayReserve,int nTower,int nToLevel)
		{
			BusinessRuleReload();
			return proxyReturn ;
		}
		/// <summary>
		/// Besides the reload of this feeder, the tray reserve type passed in is reloaded and
		/// registered for reload on rollback. The hook dereferences trayReserveType, so this
		/// overload needs a non-null argument even though the service call accepts a null OID.
		/// </summary>
		private bool OnAddTrayReserve2BusinessRuleCheck(bool proxyReturn ,TrayReserveType trayReserveType,int nTower,int nLevel,bool bFitReserve)
		{
			BusinessRuleReload();
			trayReserveType.Reload();
			SessionInstance.RequiresReloadOnRollback(trayReserveType);
			return proxyReturn ;
		}
		#endregion


		#region methods (platform-agnostic)

		/// <summary>
		/// <para>Return reference to extra data for feeder type</para>
		/// </summary>
		/// <returns>Reference to feeder type extra data.</returns>
		public IFeederType GetFeederType()
		{
			// Returns the same object as the Type getter, resolving it from the stored id if
			// needed; null when no type id is loaded.
			return this.TrayFeederType;
		}

		/// <summary>
		/// Binds the object to Session.InitializingSessionForDeserialization first, because the
		/// cache registration and parent fixing below both go through the session.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects are put in the static non-server cache, keyed by their OID;
			// when _session is null this step is skipped.
			if ((_session != null) && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, after the session and the cache entry are in place.
			SetParentsAfterDeserialization();
		}

		#endregion

		#region constructors without session parameter

		/// <summary>
		/// <para>Initializes a new MatrixTrayFeeder instance.</para>
		/// <para>Note: MatrixTrayFeeder is a non-server object that does not support multiple SPI conversations.  If you use this
		/// constructor in a multiple SPI conversation environment, you will receive SessionInvalidForResourceObjectException.</para>
		/// </summary>
		[ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use MatrixTrayFeeder(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public MatrixTrayFeeder()
		{
			// Asks the service to create a feeder with default values and loads the returned
			// contract; it uses the same transaction and retry pattern as the other constructors.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
			}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
				catch (System.Exception e)
				{
					Logger.DoLog("MatrixTrayFeeder(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// <para>Reads the factory repository of the MatrixTrayFeeder instance.</para>
		/// </summary>
		/// <param name="initObj">This object will have its values copied into the resource object.</param>
		public MatrixTrayFeeder(MatrixTrayFeederType initObj) : base(initObj.SessionInstance)
		{
			// The transaction scope, the alive checks and GetChannel all use the session of
			// initObj, to which the base class is bound.
			using (TransactionScope transactionScope = new TransactionScope(initObj.SessionInstance))
			{
				for (int loopCount = 0; loopCount < initObj.SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref loopCount);
					}
					else 
					{
						// The service creates the new feeder from the type's OID; only that id
						// crosses the channel. initObj must be non-null, since it is already
						// dereferenced in the base constructor call before this body runs.
						LoadData(GetChannel().Create(initObj.OID));
						initObj.SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, initObj.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, initObj.SessionInstance);
				}
				catch (System.Exception e)
				{
					Logger.DoLog("MatrixTrayFeeder(ProxyBiz.MatrixTrayFeederType initObj): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
				transactionScope.Commit();
			}
		}

		#endregion
        
		#region constructors with session parameter

		/// <summary>
		/// <para>Initializes a new MatrixTrayFeeder instance.</para>
		/// </summary>
		/// <param name="session">The Session instance.</param>
		public MatrixTrayFeeder(Session session) : base (session)
		{
			// Same as the parameterless constructor, but bound to the given session through the
			// base constructor.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
			}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
				catch (System.Exception e)
				{
					Logger.DoLog("MatrixTrayFeeder(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// <para>Initializes a new MatrixTrayFeeder instance.</para>
		/// </summary>
		/// <param name="initObj">The values of this object will be copied to the new instance.</param>
		/// <param name="session">The Session instance.</param>
		public MatrixTrayFeeder(MatrixTrayFeederType initObj, Session session) : base (session)
		{
			// Creates from a type like the single-argument overload, but the session comes from
			// the argument rather than from initObj; only initObj.OID is read, and a null initObj
			// raises NullReferenceException inside the try, which is logged and rethrown.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
					LoadData(GetChannel().Create(initObj.OID));
					SessionInstance.IsServiceAlive = true;
					break;
				}
			}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
				catch (System.Exception e)
				{
					Logger.DoLog("MatrixTrayFeeder(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
				transactionScope.Commit();
			}
		}

		#endregion
    
		#region constructors used internally by proxy

        
		/// <summary>
		/// Wraps contract data that arrived as part of a parent's data, with no service call.
		/// SetParent runs before LoadData, and the registration in the parent's sub-object cache
		/// runs after it, once the OID has been set from the data.
		/// </summary>
		internal MatrixTrayFeeder(Contract::Business.Objects.MatrixTrayFeeder data, IObject parent, Session session) : base (session)
		{
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		internal MatrixTrayFeeder(Contract::Business.Objects.MatrixTrayFeeder data, IObject parent, AssociationId aid, Session session) : base (session)
		{
			SetParent(parent, false);
			LoadData(data);
			// Records which association of the parent holds this object; OnUpdatedAssociation
			// later sends it to the service as an int.
			_aid = (ProxyTypes::AssociationId)aid;
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Builds the proxy from a create notification rather than from contract data: the base
		/// constructor receives the notification, the object type is set explicitly, and any
		/// attached update packet is applied before the carrier lists exist.
		/// </summary>
		internal MatrixTrayFeeder(IObject parent, BaseData::Notifications.NotificationCreateSubObject notificationCreate, Session session) : base (session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes::ObjectType.MatrixTrayFeeder);
			// The shown cases of ProcessUpdateNotification touch only scalar fields and the type
			// reference, so applying the packet before the lists are built does not need them.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
				}
			// Both lists start empty with handlers wired, as for a non-resource object; carriers
			// arrive later through ProcessCreateNotification with the matching association id.
			_fieldTower1Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower1Carriers, false, false);
			_fieldTower1Carriers.ListAdding += OnTower1CarriersAdding;
			_fieldTower1Carriers.ListRemoving += OnTower1CarriersRemoving;
			_fieldTower1Carriers.ListClearing += OnTower1CarriersClearing;
			_fieldTower1Carriers.ListSwapping += OnTower1CarriersSwapping;
			_fieldTower1Carriers.ListMoving += OnTower1CarriersMoving;
			_fieldTower2Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower2Carriers, false, false);
			_fieldTower2Carriers.ListAdding += OnTower2CarriersAdding;
			_fieldTower2Carriers.ListRemoving += OnTower2CarriersRemoving;
			_fieldTower2Carriers.ListClearing += OnTower2CarriersClearing;
			_fieldTower2Carriers.ListSwapping += OnTower2CarriersSwapping;
			_fieldTower2Carriers.ListMoving += OnTower2CarriersMoving;
			// Marked loaded even though no contract data was read; field values are those from the
			// update packet or the field initializers.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		
		/// <summary>
		/// Creates an empty placeholder child: default field values, empty carrier lists with
		/// handlers, the given association id, and IsLoaded set without any service call.
		/// </summary>
		internal MatrixTrayFeeder(IObject parent, AssociationId aid, Session session) : base (session)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes::ObjectType.MatrixTrayFeeder);
			_fieldTower1Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower1Carriers, false, false);
			_fieldTower1Carriers.ListAdding += OnTower1CarriersAdding;
			_fieldTower1Carriers.ListRemoving += OnTower1CarriersRemoving;
			_fieldTower1Carriers.ListClearing += OnTower1CarriersClearing;
			_fieldTower1Carriers.ListSwapping += OnTower1CarriersSwapping;
			_fieldTower1Carriers.ListMoving += OnTower1CarriersMoving;
			_fieldTower2Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower2Carriers, false, false);
			_fieldTower2Carriers.ListAdding += OnTower2CarriersAdding;
			_fieldTower2Carriers.ListRemoving += OnTower2CarriersRemoving;
			_fieldTower2Carriers.ListClearing += OnTower2CarriersClearing;
			_fieldTower2Carriers.ListSwapping += OnTower2CarriersSwapping;
			_fieldTower2Carriers.ListMoving += OnTower2CarriersMoving;
			_aid = (ProxyTypes::AssociationId)aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion

		#region isloaded methods

		/// <summary>
		/// <para>Call this function to reload the MatrixTrayFeeder object with its current values from the database.  This
		/// call does not make any changes to the database.  The data to reload the object is retrieved using the current
		/// object's OID, ParentId, and ServerObjectID properties.</para>
		/// </summary>
		public override void Reload()
		{
			// Fetches the current data by OID, ParentId and ServerObjectId and passes it through
			// LoadData; no transaction scope is opened because nothing is changed on the service.
			// For a resource object that is already loaded, LoadData returns at once, so its
			// fields stay as they were.
			for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
			try
			{
				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				{
					ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
				}
				else 
				{
					Contract::Business.Objects.MatrixTrayFeeder data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
			}
			catch (System.ServiceModel.CommunicationException commEx_)
			{
				ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
			}
			catch (System.Net.Sockets.SocketException sockEx_)
			{
				ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
			}
			catch (System.Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Entry point for base-class code that holds a contract object of unknown type; data of
		/// any other type, or null, is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(BaseData::BaseClasses.ObjectBase data)
		{
			Contract::Business.Objects.MatrixTrayFeeder contractObject = data as Contract::Business.Objects.MatrixTrayFeeder;
			if (contractObject != null)
			{
				LoadData(contractObject);
			}
		}

		internal void LoadData(Contract::Business.Objects.MatrixTrayFeeder data)
		{
			// All loading happens under LockObject, so two LoadData calls on this object cannot
			// interleave their field and list writes.
			lock (LockObject)
			{
				Logger.DoLog("Loading MatrixTrayFeeder with OID: {0}", data.OID);
			// Resource objects are loaded only once; later calls return here without reading the
			// data, even if it differs.
			if (IsLoaded && IsResourceObject)
				return;
			// IsLoaded stays false until the very end, so an exception part way through leaves the
			// object marked as not loaded.
			IsLoaded = false;
			// Negative OIDs are looked up in SessionInstance.MapOids and replaced when found, and
			// the replacement is written into the contract object too. Example: data.OID -4 with a
			// map entry -4 → 1207 leads to SetOid(1207); -4 with no entry is kept as is.
			if (data.OID < 0)
			{
				if (SessionInstance.MapOids.ContainsKey(data.OID))
				{
					data.OID = SessionInstance.MapOids[data.OID];
				}
			}
			SetOid(data.OID);
				_fieldAccelerationZ = data.AccelerationZ;
				_fieldAccelerationY = data.AccelerationY;
				_fieldMultipleTraysPerLevel = data.MultipleTraysPerLevel;
				_fieldStartTrack = data.StartTrack;
				_fieldFixed = data.Fixed;
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				_fieldOffsetZ = data.OffsetZ;
				// Species arrives as an int and is cast to the enum without a range check, so an
				// undefined number is kept as that number.
				_fieldSpecies = (FeederSpecies)data.Species_Int;
							// Registered as newly created under the final OID before base.LoadData
							// runs.
							SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
			base.LoadData(data);
				// First load: the list is built here. A resource object gets a list with no
				// association id and no handlers, so its edits are not forwarded; otherwise the
				// five handlers are attached and AddInternal fills the list.
				if (_fieldTower1Carriers == null)
				{
					if (IsResourceObject)
					{
						_fieldTower1Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, false, false);
					}
					else
					{
						_fieldTower1Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower1Carriers, false, false);
						_fieldTower1Carriers.ListAdding += OnTower1CarriersAdding;
						_fieldTower1Carriers.ListRemoving += OnTower1CarriersRemoving;
						_fieldTower1Carriers.ListClearing += OnTower1CarriersClearing;
						_fieldTower1Carriers.ListSwapping += OnTower1CarriersSwapping;
						_fieldTower1Carriers.ListMoving += OnTower1CarriersMoving;
					}
				// A null carrier list in the data leaves the new list empty.
				if (data.Tower1Carriers != null)
				{
						foreach (Contract::Business.Objects.Carrier tmpContract in data.Tower1Carriers)
						{
						// Each carrier is fetched from the session or created, with the list as
						// its parent and the tower 1 association id.
						Carrier tmpObject = ObjectInstanceHelper.GetOrCreateNonserver<Contract::Business.Objects.Carrier, Carrier>(SessionInstance, tmpContract, _fieldTower1Carriers, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower1Carriers, false);
							_fieldTower1Carriers.AddInternal(tmpObject);
						}
				}
			}
			else
			{
				// Later loads keep existing Carrier proxies where possible. The helper maps
				// positions in the incoming list to proxies that can be reused; those are reloaded
				// in place, the rest are fetched or created, and SyncInternal replaces the list
				// contents. Example: incoming [c0, c1, c2] with map {0: A, 2: C} gives [A reloaded
				// from c0, proxy for c1, C reloaded from c2].
				if (data.Tower1Carriers != null)
				{
				Dictionary<int, Carrier> objects = CollectionHelper.GetNewIndexesAndObjects<Contract::Business.Objects.Carrier, Carrier>(_fieldTower1Carriers, data.Tower1Carriers);
					List<Carrier> newList = new List<Carrier>(data.Tower1Carriers.Count);
					int index = 0;
					foreach (Contract::Business.Objects.Carrier tmpContract in data.Tower1Carriers)
					{
						Carrier tmpObject = null;
						if (objects.ContainsKey(index))
						{
							tmpObject = objects[index];
							tmpObject.LoadData(tmpContract);
						}
						else
						{
							tmpObject = ObjectInstanceHelper.GetOrCreateNonserver<Contract::Business.Objects.Carrier, Carrier>(SessionInstance, tmpContract, _fieldTower1Carriers, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower1Carriers, false);
						}
						newList.Add(tmpObject);
						index++;
					}
					_fieldTower1Carriers.SyncInternal(newList);
				}
				else
				{
					// Data without a tower 1 list empties the local list.
					_fieldTower1Carriers.ClearInternal();
				}
			}
			// Tower 2 follows exactly the same create-or-sync rules as tower 1.
			if (_fieldTower2Carriers == null)
			{
				if (IsResourceObject)
				{
					_fieldTower2Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, false, false);
				}
				else
				{
					_fieldTower2Carriers = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier>(SessionInstance, this, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower2Carriers, false, false);
					_fieldTower2Carriers.ListAdding += OnTower2CarriersAdding;
					_fieldTower2Carriers.ListRemoving += OnTower2CarriersRemoving;
					_fieldTower2Carriers.ListClearing += OnTower2CarriersClearing;
					_fieldTower2Carriers.ListSwapping += OnTower2CarriersSwapping;
					_fieldTower2Carriers.ListMoving += OnTower2CarriersMoving;
				}
				if (data.Tower2Carriers != null)
				{
						foreach (Contract::Business.Objects.Carrier tmpContract in data.Tower2Carriers)
						{
						Carrier tmpObject = ObjectInstanceHelper.GetOrCreateNonserver<Contract::Business.Objects.Carrier, Carrier>(SessionInstance, tmpContract, _fieldTower2Carriers, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower2Carriers, false);
							_fieldTower2Carriers.AddInternal(tmpObject);
						}
				}
			}
			else
			{
				if (data.Tower2Carriers != null)
				{
				Dictionary<int, Carrier> objects = CollectionHelper.GetNewIndexesAndObjects<Contract::Business.Objects.Carrier, Carrier>(_fieldTower2Carriers, data.Tower2Carriers);
					List<Carrier> newList = new List<Carrier>(data.Tower2Carriers.Count);
					int index = 0;
					foreach (Contract::Business.Objects.Carrier tmpContract in data.Tower2Carriers)
					{
						Carrier tmpObject = null;
						if (objects.ContainsKey(index))
						{
							tmpObject = objects[index];
							tmpObject.LoadData(tmpContract);
						}
						else
						{
							tmpObject = ObjectInstanceHelper.GetOrCreateNonserver<Contract::Business.Objects.Carrier, Carrier>(SessionInstance, tmpContract, _fieldTower2Carriers, ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower2Carriers, false);
						}
						newList.Add(tmpObject);
						index++;
					}
					_fieldTower2Carriers.SyncInternal(newList);
				}
				else
				{
					_fieldTower2Carriers.ClearInternal();
				}
			}
				// Only the type id is stored; the cached object is dropped so that the Type getter
				// resolves it again from the new id, even when the id is unchanged.
				_fieldTypeId.SetOID(data.Type, SessionInstance);
				_fieldType = null;

			// Resource objects are also added to the static cache, in addition to the
			// newly-created entry added above.
			if (IsResourceObject)
			{
						SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
			}
			UpdateObjectType(ProxyTypes::ObjectType.MatrixTrayFeeder);
			// OnLoadDataComplete sees all fields and lists set, while IsLoaded is still false.
			OnLoadDataComplete(data);
			IsLoaded = true;
		}
		}

		#endregion
		#region collection change event handlers
	
		/// <summary>
		/// List change handler: one service call in its own transaction scope, with no retry loop,
		/// so a communication error propagates straight to the ListProxy caller. Every handler in
		/// this group returns the same -1.
		/// </summary>
		private int OnTower1CarriersAdding (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Rejects a carrier bound to another session before anything is sent; the carrier
				// is identified to the service by its OID only.
				ValidateObjectSessionInstances(args.Item);
				GetChannel().Tower1CarriersAdd(OID, ParentId, ServerObjectId, ((Carrier)args.Item).OID);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower1CarriersRemoving (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Removal is sent as the carrier's position, read from Tower1Carriers at the time
				// this handler runs, not as its OID.
				GetChannel().Tower1CarriersRemove(OID, ParentId, ServerObjectId, Tower1Carriers.IndexOf((Carrier)args.Item));
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower1CarriersClearing (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Clears the whole tower 1 list on the service; no item data is sent.
				GetChannel().Tower1CarriersClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower1CarriersSwapping (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Swap forwards args.Value1 and args.Value2 exactly as given; the handler does no
				// range check of its own.
				GetChannel().Tower1CarriersSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower1CarriersMoving (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Move likewise forwards Value1 and Value2 unchanged; their meaning is fixed by
				// ListProxy and the service operation.
				GetChannel().Tower1CarriersMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		/// <summary>
		/// Tower 2 handlers mirror the tower 1 ones, calling the Tower2 channel operations with the
		/// same arguments.
		/// </summary>
		private int OnTower2CarriersAdding (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().Tower2CarriersAdd(OID, ParentId, ServerObjectId, ((Carrier)args.Item).OID);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower2CarriersRemoving (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// As for tower 1, the position is taken from Tower2Carriers when the handler runs.
				GetChannel().Tower2CarriersRemove(OID, ParentId, ServerObjectId, Tower2Carriers.IndexOf((Carrier)args.Item));
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower2CarriersClearing (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().Tower2CarriersClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower2CarriersSwapping (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().Tower2CarriersSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
			
		private int OnTower2CarriersMoving (object sender, ListChangeArgs args)
		{
			int newServerObjectId = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().Tower2CarriersMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return newServerObjectId;
		}
		#endregion

		#region property methods (platform-agnostic)

		/// <value>
		/// <para>Read-only.  A collection of carriers.</para>
		/// </value>
		[Documentation("Enables you to work with up to 40 carriers (levels) in the first tower of a matrix tray changer.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("Carrier", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
			public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier> Tower1Carriers
		{
			get
			{
			// Returns the live list, which is null until LoadData or an internal constructor has
			// built it. Changes made through it reach the service through the list handlers; the
			// property itself has no setter.
			return _fieldTower1Carriers;
			}
		}

		/// <value>
		/// <para>Acceleration in Z direction (up and down). Default: 0.0 mm</para>
		/// </value>
		[DefaultValue(0)]
		[Documentation("Acceleration in Z direction (up and down). Default: 0.0 mm")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double AccelerationZ
		{
			get
			{
					return _fieldAccelerationZ;
			}
			set
			{
				// Setting the current value returns at once, with no service call and no rollback
				// entry. double.Equals treats NaN as equal to NaN, so writing NaN over NaN is
				// skipped too.
				if (_fieldAccelerationZ.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							// Order matters: the service call comes first, so if it throws,
							// neither the rollback entry nor the local field changes.
							// RollbackManager.Set receives the old value, which is read before the
							// field is overwritten on the next lines.
							GetChannel().set_AccelerationZ(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldAccelerationZ, ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationZ, this);
					_fieldAccelerationZ = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:double AccelerationZ: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>Acceleration in Y direction (perpendicular to conveyor). Default: 0.0 mm</para>
		/// </value>
		[DefaultValue(0)]
		[Documentation("Acceleration in Y direction (perpendicular to conveyor). Default: 0.0 mm")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double AccelerationY
		{
			get
			{
					return _fieldAccelerationY;
			}
			set
			{
				// Same pattern as AccelerationZ: skip on an equal value, call the service, record
				// the old value for rollback, then update the local field.
				if (_fieldAccelerationY.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							GetChannel().set_AccelerationY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldAccelerationY, ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationY, this);
					_fieldAccelerationY = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:double AccelerationY: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>Read-only.  A collection of carriers.</para>
		/// </value>
		[Documentation("Enables you to work with up to 40 carriers (levels) in the second tower of a matrix tray changer.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("Carrier", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
			public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Carrier> Tower2Carriers
		{
			get
			{
			return _fieldTower2Carriers;
			}
		}

		/// <value>
		/// <para>Allow the optimizer to setup more than one tray on a level of a tower.</para>
		/// </value>
		[DefaultValue(false)]
		[Documentation("Allow the optimizer to setup more than one tray on a level of a tower.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool MultipleTraysPerLevel
		{
			get
			{
					return _fieldMultipleTraysPerLevel;
			}
			set
			{
				// Same skip, call, rollback entry and local update as the other scalar setters.
				if (_fieldMultipleTraysPerLevel.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							GetChannel().set_MultipleTraysPerLevel(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldMultipleTraysPerLevel, ProxyTypes::PropertyId.MatrixTrayFeeder_MultipleTraysPerLevel, this);
					_fieldMultipleTraysPerLevel = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:bool MultipleTraysPerLevel: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>Where first track feeder will begin at (0 for empty).</para>
		/// </value>
		[DefaultValue(0)]
		[Documentation("Where first track feeder will begin at (0 for empty).")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int StartTrack
		{
			get
			{
					return _fieldStartTrack;
			}
			set
			{
				// No range check on the client; any int is sent to the service and stored here
				// only after the call returns.
				if (_fieldStartTrack.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							GetChannel().set_StartTrack(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldStartTrack, ProxyTypes::PropertyId.MatrixTrayFeeder_StartTrack, this);
					_fieldStartTrack = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:int StartTrack: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.</para>
		/// </value>
		[DefaultValue(false)]
		[Documentation("If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool Fixed
		{
			get
			{
					return _fieldFixed;
			}
			set
			{
				// Changes only this feeder's own flag; SetAllFixed is a separate service operation
				// and does not go through this setter.
				if (_fieldFixed.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							GetChannel().set_Fixed(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldFixed, ProxyTypes::PropertyId.MatrixTrayFeeder_Fixed, this);
					_fieldFixed = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:bool Fixed: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.</para>
		/// </value>
		[DefaultValue(0)]
		[Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetX
		{
			get
			{
					return _fieldOffsetX;
			}
			set
			{
				// Single-axis change: unlike SetOffset, this records a RollbackManager entry for
				// OffsetX, which Undo can restore without a reload.
				if (_fieldOffsetX.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetX, ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetX, this);
					_fieldOffsetX = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:double OffsetX: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.</para>
		/// </value>
		[DefaultValue(0)]
		[Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetY
		{
			get
			{
					return _fieldOffsetY;
			}
			set
			{
				// Same single-axis pattern as OffsetX, with its own rollback entry.
				if (_fieldOffsetY.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetY, ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetY, this);
					_fieldOffsetY = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:double OffsetY: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>Offset Z vector relative to the parent object.</para>
		/// </value>
		[DefaultValue(0)]
		[Documentation("Offset Z vector relative to the parent object.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZ
		{
			get
			{
					return _fieldOffsetZ;
			}
			set
			{
				// Same single-axis pattern as OffsetX, with its own rollback entry.
				if (_fieldOffsetZ.Equals(value))
					return;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
							GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetZ, ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetZ, this);
					_fieldOffsetZ = value;
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:double OffsetZ: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// <para>Read-only.  Categorization of feeder types that subdivides SubClass.</para>
		/// </value>
		[DefaultValue(FeederSpecies.MatrixTray)]
		[Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
		[Model(true)]
		public FeederSpecies Species
		{
			get
			{
			// Read-only mirror, set only by LoadData and by update notifications.
			return _fieldSpecies;
			}
		}

		#region C#

		/// <value>
		/// <para>Read/Write.  An alias for 'Type'.</para>
		/// </value>
		[Model(false)]
		public MatrixTrayFeederType TrayFeederType 
		{
			get 
			{ 
				// Plain alias: both get and set go through Type, including its lazy resolve and
				// its rollback entry.
				return Type; 
			}
			set 
			{ 
				Type = value; 
			}
		}

		/// <value>
		/// <para>Obtain the feeder type (raw)</para>
		/// </value>
		[Documentation("Obtain the feeder type (raw)")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		public MatrixTrayFeederType Type 
		{
			get
			{
				try
				{
					// The type is resolved from the coupler only on the first read after a load;
					// with no id loaded the getter returns null without any lookup.
					if (_fieldType == null)
					{
                        if (_fieldTypeId.IsLoaded)
                        {
						    _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<MatrixTrayFeederType>(SessionInstance, _fieldTypeId);
                        }
					}
				}
				catch (System.Exception e)
				{
					// Lookup errors are logged and rethrown; _fieldType stays null, so the next
					// read tries again.
					Logger.DoLog("MatrixTrayFeeder:ProxyBiz.MatrixTrayFeederType Type: Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			return _fieldType;
			}
			set
			{  
				// Returns early when the value equals the cached object, or when no type is set
				// and null is requested. If the type has not been resolved yet, the equality
				// shortcut cannot apply and the call below goes to the service.
				if (( _fieldType != null && _fieldType.Equals(value)) || ( !_fieldTypeId.IsLoaded && value == null))
					return;
				// Rejects a type bound to another session before any service call.
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
					}
					else 
					{
						// A non-null type is sent by OID through set_TypeRef; a null type goes
						// through set_Type with null.
						if (value != null)
						{
							GetChannel().set_TypeRef(OID, ParentId, ServerObjectId, value.OID);
							// The coupler id is updated before the rollback entry, but the entry
							// still gets the old object, resolved from the old id first.
							_fieldType = Type;
							_fieldTypeId.SetOID(value.OID, SessionInstance);
							RollbackManager.Set(_fieldType, ProxyTypes::PropertyId.MatrixTrayFeeder_Type, this);
							// The cache now holds the new object directly, so the next read needs
							// no lookup.
							_fieldType = value;
						}
						else 
						{
							GetChannel().set_Type(OID, ParentId, ServerObjectId, null);
							_fieldType = Type;
							// Id 0 stands for no type here; Undo writes the same 0 when it
							// restores a null type.
							_fieldTypeId.SetOID(0, SessionInstance);
							RollbackManager.Set(_fieldType, ProxyTypes::PropertyId.MatrixTrayFeeder_Type, this);
							_fieldType = null;
						}
					SessionInstance.IsServiceAlive = true;
					break;
				}
				}
				catch (System.ServiceModel.CommunicationException commEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx_)
				{
					ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
				}
						catch (System.Exception e)
						{
							Logger.DoLog("MatrixTrayFeeder:ProxyBiz.MatrixTrayFeederType Type: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					transactionScope.Commit();
				}
			}
		}

		#endregion

		/// <summary>
		/// Sends the reserve's OID (null for a null reserve), tower, level and fit flag to the
		/// service and returns its boolean result after the post hook has reloaded this feeder.
		/// </summary>
		public bool AddTrayReserve(TrayReserve pReserve,int lTower,int lLevel,bool bFitReserve)
		{
			try
			{
				int? lContract_pReserve = pReserve != null ? (int?)pReserve.OID : null;
				int lContract_lTower = lTower;
				int lContract_lLevel = lLevel;
				bool lContract_bFitReserve = bFitReserve;
				bool proxyReturn = false;
				bool _result = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					// The inner loop catches only communication and socket errors; any other
					// exception leaves the using block without Commit and is logged and rethrown
					// by the outer catch.
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().AddTrayReserve(OID, ParentId, ServerObjectId, lContract_pReserve, lContract_lTower, lContract_lLevel, lContract_bFitReserve);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					// Stays false when no pass reached the service call.
					proxyReturn = _result;
				transactionScope.Commit();
			}
				// The hook runs after Commit, outside the transaction scope, so its reload is not
				// part of that transaction.
				proxyReturn = OnAddTrayReserveBusinessRuleCheck(proxyReturn, pReserve, lTower, lLevel, bFitReserve);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.AddTrayReserve(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Removes by the reserve's OID, null for a null argument; the post hook reloads this
		/// feeder after commit.
		/// </summary>
		public bool RemoveTrayReserve(TrayReserve pReserve)
		{
			try
			{
				int? lContract_pReserve = pReserve != null ? (int?)pReserve.OID : null;
				bool proxyReturn = false;
				bool _result = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().RemoveTrayReserve(OID, ParentId, ServerObjectId, lContract_pReserve);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					proxyReturn = _result;
				transactionScope.Commit();
			}
				proxyReturn = OnRemoveTrayReserveBusinessRuleCheck(proxyReturn, pReserve);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.RemoveTrayReserve(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Removes by position rather than by object: tower, index and level are sent as given,
		/// with no client-side checks.
		/// </summary>
		public bool RemoveTrayReserveFromLevelIndex(int lTower,int lIndex,int lLevel)
		{
			try
			{
				int lContract_lTower = lTower;
				int lContract_lIndex = lIndex;
				int lContract_lLevel = lLevel;
				bool proxyReturn = false;
				bool _result = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().RemoveTrayReserveFromLevelIndex(OID, ParentId, ServerObjectId, lContract_lTower, lContract_lIndex, lContract_lLevel);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					proxyReturn = _result;
				transactionScope.Commit();
			}
				proxyReturn = OnRemoveTrayReserveFromLevelIndexBusinessRuleCheck(proxyReturn, lTower, lIndex, lLevel);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.RemoveTrayReserveFromLevelIndex(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Either reference may be null and is then sent as a null OID; tower and level go through
		/// unchanged.
		/// </summary>
		public bool AssignComponent(int lTower,int lLevel,TrayReserve pReserve,Component pComponent)
		{
			try
			{
				int lContract_lTower = lTower;
				int lContract_lLevel = lLevel;
				int? lContract_pReserve = pReserve != null ? (int?)pReserve.OID : null;
				int? lContract_pComponent = pComponent != null ? (int?)pComponent.OID : null;
				bool proxyReturn = false;
				bool _result = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().AssignComponent(OID, ParentId, ServerObjectId, lContract_lTower, lContract_lLevel, lContract_pReserve, lContract_pComponent);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					proxyReturn = _result;
				transactionScope.Commit();
			}
				proxyReturn = OnAssignComponentBusinessRuleCheck(proxyReturn, lTower, lLevel, pReserve, pComponent);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.AssignComponent(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Reads the offsets from the service, not from the local fields, so the result reflects
		/// the server even if OffsetX, OffsetY or OffsetZ here are out of date. The out values are
		/// zeroed first because C# requires them to be assigned on every normal exit.
		/// </summary>
		public void GetOffset(out double pdX,out double pdY,out double pdZ)
		{
			try
			{
				double lContract_pdX = 0;
				double lContract_pdY = 0;
				double lContract_pdZ = 0;
				pdX = 0;
				pdY = 0;
				pdZ = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								GetChannel().GetOffset(OID, ParentId, ServerObjectId, ref lContract_pdX, ref lContract_pdY, ref lContract_pdZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					// Copied to the out parameters after the loop; if no call succeeded they stay
					// 0.
					pdX = lContract_pdX;
					pdY = lContract_pdY;
					pdZ = lContract_pdZ;
				transactionScope.Commit();
			}
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.GetOffset(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Sets all three offsets in one service call. There is no equal-value shortcut, and the
		/// local fields change only in the post hook, after Commit.
		/// </summary>
		public void SetOffset(double dX,double dY,double dZ)
		{
			try
			{
				double lContract_dX = (double)dX;
				double lContract_dY = (double)dY;
				double lContract_dZ = (double)dZ;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								GetChannel().SetOffset(OID, ParentId, ServerObjectId, lContract_dX, lContract_dY, lContract_dZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
				transactionScope.Commit();
			}
				// Local offsets are updated here, with a reload request on rollback in place of
				// RollbackManager entries.
				OnSetOffsetBusinessRuleCheck(dX, dY, dZ);
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.SetOffset(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Sends one call carrying only this object's ids; the local Fixed field is not set here,
		/// and only BusinessRuleReload runs afterwards.
		/// </summary>
		public void SetAllFixed()
		{
			try
			{
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								GetChannel().SetAllFixed(OID, ParentId, ServerObjectId);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
				transactionScope.Commit();
			}
				OnSetAllFixedBusinessRuleCheck();
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.SetAllFixed(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		public void PutFeederType(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType pFeederType)
		{
			try
			{
				// pFeederType must be a non-null ObjectBase: the cast happens before any service
				// call, so null raises NullReferenceException and another type
				// InvalidCastException, both logged and rethrown by the outer catch.
				int lContract_pFeederType = ((ObjectBase) pFeederType).OID;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								GetChannel().PutFeederType(OID, ParentId, ServerObjectId, lContract_pFeederType);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
				transactionScope.Commit();
			}
				OnPutFeederTypeBusinessRuleCheck(pFeederType);
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.PutFeederType(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		public void CopyComponents(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder sourceFeeder)
		{
			try
			{
				// Same cast rule for sourceFeeder; only its OID is sent, so the copy itself
				// happens on the service side.
				int lContract_sourceFeeder = ((ObjectBase) sourceFeeder).OID;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								GetChannel().CopyComponents(OID, ParentId, ServerObjectId, lContract_sourceFeeder);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
				transactionScope.Commit();
			}
				OnCopyComponentsBusinessRuleCheck(sourceFeeder);
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.CopyComponents(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Sends the reserve by OID, null for a null reserve, with tower and target level
		/// unchanged; the result passes through a hook that reloads this feeder.
		/// </summary>
		public bool MoveTrayToLevel(TrayReserve trayReserve,int nTower,int nToLevel)
		{
			try
			{
				int? nContract_trayReserve = trayReserve != null ? (int?)trayReserve.OID : null;
				int nContract_nTower = nTower;
				int nContract_nToLevel = nToLevel;
				bool proxyReturn = false;
				bool _result = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().MoveTrayToLevel(OID, ParentId, ServerObjectId, nContract_trayReserve, nContract_nTower, nContract_nToLevel);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					proxyReturn = _result;
				transactionScope.Commit();
			}
				proxyReturn = OnMoveTrayToLevelBusinessRuleCheck(proxyReturn, trayReserve, nTower, nToLevel);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.MoveTrayToLevel(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Query without a post hook: the service result is returned as is, though the call still
		/// runs inside a transaction scope that is committed.
		/// </summary>
		public int GetLevel(CarrierType carrierType,int nTower)
		{
			try
			{
				int? lContract_carrierType = carrierType != null ? (int?)carrierType.OID : null;
				int lContract_nTower = nTower;
				int proxyReturn = 0;
				int _result = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().GetLevel(OID, ParentId, ServerObjectId, lContract_carrierType, lContract_nTower);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					proxyReturn = _result;
				transactionScope.Commit();
			}
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.GetLevel(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Carrier overload of GetLevel; it calls the GetLevel2 channel operation and returns its
		/// result unchanged.
		/// </summary>
		public int GetLevel(Carrier carrier,int nTower)
		{
			try
			{
				int? lContract_carrier = carrier != null ? (int?)carrier.OID : null;
				int lContract_nTower = nTower;
				int proxyReturn = 0;
				int _result = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().GetLevel2(OID, ParentId, ServerObjectId, lContract_carrier, lContract_nTower);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					proxyReturn = _result;
				transactionScope.Commit();
			}
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.GetLevel2(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// TrayReserveType overload of AddTrayReserve; it calls the AddTrayReserve2 operation, and
		/// its hook also reloads the reserve type.
		/// </summary>
		public bool AddTrayReserve(TrayReserveType trayReserveType,int nTower,int nLevel,bool bFitReserve)
		{
			try
			{
				int? lContract_trayReserveType = trayReserveType != null ? (int?)trayReserveType.OID : null;
				int lContract_nTower = nTower;
				int lContract_nLevel = nLevel;
				bool lContract_bFitReserve = bFitReserve;
				bool proxyReturn = false;
				bool _result = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
							}
							else
							{
								_result = GetChannel().AddTrayReserve2(OID, ParentId, ServerObjectId, lContract_trayReserveType, lContract_nTower, lContract_nLevel, lContract_bFitReserve);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException commEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx_)
						{
							ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
						}
					}
					proxyReturn = _result;
				transactionScope.Commit();
			}
				proxyReturn = OnAddTrayReserve2BusinessRuleCheck(proxyReturn, trayReserveType, nTower, nLevel, bFitReserve);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("MatrixTrayFeeder.AddTrayReserve2(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion
		#region support for collections

		#region methods

		/// <summary>
		/// <para>The method called to update a new aggregation association this object may have.</para>
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			// Tells the service which association now holds this object by sending _aid as an int;
			// it runs the retry loop without a transaction scope.
			for (int loopCount = 0; loopCount < SessionInstance.MaxNumberOfRetryAttempts; loopCount++)
			try
			{
				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				{
					ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref loopCount);
				}
				else 
				{
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid); 
					SessionInstance.IsServiceAlive = true;
					break;
				}
			}
			catch (System.ServiceModel.CommunicationException commEx_)
			{
				ReliableChannelHelper.HandleCommunicationError(ref loopCount, commEx_, SessionInstance);
			}
			catch (System.Net.Sockets.SocketException sockEx_)
			{
				ReliableChannelHelper.HandleCommunicationError(ref loopCount, sockEx_, SessionInstance);
			}
			catch (System.Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IMatrixTrayFeeder GetChannel()
		{
			// Asks SessionManager for the IMatrixTrayFeeder channel of this object's session on
			// every call; this class keeps no channel of its own.
			return (SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IMatrixTrayFeeder>("IMatrixTrayFeeder", SessionInstance));
		}

		#endregion
		#endregion

		/// <summary>
		/// <para>Method for IProxy interface.</para>
		/// </summary>
		object IProxy.GetProxy()
		{
			// Exposes that same channel through IProxy, fetched anew on each call.
			return GetChannel();
		}

		internal override void ProcessCreateNotification(BaseData::Notifications.NotificationCreateSubObject notificationCreate)
		{
			// Routes a sub-object creation to the carrier list whose association id matches; any
			// other id goes to OnCustomProcessCreateNotification.
			switch ((ProxyTypes::AssociationId)notificationCreate.AID_Int)
			{
				case  ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower1Carriers:
					_fieldTower1Carriers.ProcessCreateNotification(notificationCreate);
					break;
				case  ProxyTypes::AssociationId.MatrixTrayFeeder_m_spTower2Carriers:
					_fieldTower2Carriers.ProcessCreateNotification(notificationCreate);
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The first list that recognises the OID handles the deletion; tower 2 is asked only
			// if tower 1 did not, then the custom hook.
			if (_fieldTower1Carriers.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			if (_fieldTower2Carriers.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(BaseData::Notifications.NotificationUpdate notificationUpdate)
		{
			// Each packet is applied on its own, its version passed to SetVersionAndUpdate
			// together with the field by reference. NewValue is unboxed to the field's type, so a
			// packet carrying a value of another boxed type throws InvalidCastException.
			foreach (BaseData::Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
			switch ((ProxyTypes::PropertyId)packet.PropertyId_Int)
			{
				case ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationZ:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationZ, version, ref _fieldAccelerationZ, (double)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationY:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationY, version, ref _fieldAccelerationY, (double)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_MultipleTraysPerLevel:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_MultipleTraysPerLevel, version, ref _fieldMultipleTraysPerLevel, (bool)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_StartTrack:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_StartTrack, version, ref _fieldStartTrack, (int)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_Fixed:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_Fixed, version, ref _fieldFixed, (bool)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetX:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetX, version, ref _fieldOffsetX, (double)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetY:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetY, version, ref _fieldOffsetY, (double)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetZ:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetZ, version, ref _fieldOffsetZ, (double)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_Species:
					SetVersionAndUpdate(ProxyTypes::PropertyId.MatrixTrayFeeder_Species, version, ref _fieldSpecies, (FeederSpecies)packet.NewValue);
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_Type:
					// The type packet carries an int OID; the helper receives both the cached
					// object and the coupler so it can update the reference.
					SetVersionAndUpdateReference(ProxyTypes::PropertyId.MatrixTrayFeeder_Type, version, ref _fieldType, _fieldTypeId, (int)packet.NewValue);
					break;
				default:
					OnCustomProcessUpdateNotification(packet);
					break;
			}
			}
		}

		/// <summary>
		/// <para>Search children hierarchy for a Object with OID matching the nOid parameter.</para>
		/// </summary>
		/// <param name="nOid">OID of the object to find.</param>
		/// <returns>Reference to the found child SPI object, or null if not found.</returns>
		public override IObject FindObject(int nOid)
		{
			// Wrapper around InternalFindObject that logs the outcome in finally, so when an
			// exception is thrown the finally block also logs that nothing was found before the
			// exception propagates.
			IObject objectRef = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting MatrixTrayFeeder[{1}]:FindObject({0})", nOid, OID);
				try
				{
				objectRef = InternalFindObject(nOid);
				}
				catch (Exception e)
				{
				Logger.DoLog("MatrixTrayFeeder.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (objectRef != null)
					Logger.DoLog("MatrixTrayFeeder[{2}].FindObject({0}) found object type: {1}", nOid, objectRef.GetType().Name, OID);
				else
					Logger.DoLog("MatrixTrayFeeder[{1}].FindObject({0}) did not find Object", nOid, OID);
			}
			return objectRef;
		}

		/// <summary>
		/// <para>Search hierarchy for a Object with OID matching the nOid parameter.</para>
		/// </summary>
		/// <param name="nOid">OID of the object to find.</param>
		/// <returns>Reference to the found SPI object, or null if not found.</returns>
		public override IObject FindObjectDeep(int nOid)
		{
			// Same logging wrapper around the deep search, which additionally looks inside the
			// type.
			IObject objectRef = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting MatrixTrayFeeder[{1}]:FindObjectDeep({0})", nOid, OID);
				try
				{
				objectRef = InternalFindObjectDeep(nOid);
				}
				catch (Exception e)
				{
				Logger.DoLog("MatrixTrayFeeder.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (objectRef != null)
					Logger.DoLog("MatrixTrayFeeder[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectRef.GetType().Name, OID);
				else
					Logger.DoLog("MatrixTrayFeeder[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
			}
			return objectRef;
		}

		/// <summary>
		/// <para>Search children hierarchy for all server side Objects.</para>
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">If true, only include isLoaded objects in the list.</param>
		/// <param name="nHierarchyLevel">Current object-model hierarchy level. Typically one would pass 1 into this
		/// method initially.</param>
		/// <param name="dictServerObjects">Dictionary to hold Object(s) matching the ObjectType.
		/// The value is the hierarchy level where the object is located.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary is rejected before the debug trace. Results are added to the
			// caller's dictionary, and the final log reports its whole count, including entries
			// that were already there.
			if (dictServerObjects == null) 
				throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting MatrixTrayFeeder[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				Logger.DoLog("MatrixTrayFeeder[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// <para>Search children hierarchy for all SubObjects.</para>
		/// </summary>
		/// <param name="childObjects">List of child objects for given SPI Object.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// A null list is rejected up front; InternalGetChildSubObjects appends to the caller's
			// list without clearing it.
			if (childObjects == null) 
				throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// <para>Search hierarchy for a ServerObject with ServerObjectId matching the parameter.</para>
		/// </summary>
		/// <param name="nServerObjectId">ServerObjectId of the Object to find.</param>
		/// <returns>Reference to the found IObject, or null if not found.</returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			// Logging wrapper around InternalFindServerObject; the result is null when neither the
			// lists, the type id nor custom code match.
			IObject objectRef = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting MatrixTrayFeeder[{1}]:FindServerObject({0})", nServerObjectId, OID);
			try
			{
				objectRef = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (objectRef != null)
					Logger.DoLog("MatrixTrayFeeder[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objectRef.GetType().Name, OID);
				else
					Logger.DoLog("MatrixTrayFeeder[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
			}
			return objectRef;
		}

		/// <summary>
		/// <para>Search hierarchy for a Object with OID matching the parameter.</para>
		/// </summary>
		/// <param name="nOid">OID of the Object to find.</param>
		/// <returns>True if found, false if not.</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// Logging wrapper around InternalIsReferencedInHierarchy; the finally block logs the
			// current result even when an exception leaves it false.
			bool refFound = false;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting MatrixTrayFeeder[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
				try
				{
				refFound = InternalIsReferencedInHierarchy(nOid);
				}
				catch (Exception e)
				{
				Logger.DoLog("MatrixTrayFeeder.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				Logger.DoLog("MatrixTrayFeeder[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, refFound, OID);
			}
			return refFound;
		}

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is applied. The current and stored values
			// are swapped, and the replaced value is written back into prop.Value on the last
			// line, so applying the same operation again restores the state before this undo.
			UndoProperty prop = operation[0];
			PropertyId id = prop.Id;
			object val = prop.Value;
			switch (id)
			{
				case ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationZ:
					// Logs the current value and the stored value before the swap.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldAccelerationZ +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_AccelerationZ = _fieldAccelerationZ;
					// The stored value is unboxed to double; the field is written directly, with
					// no service call and no new rollback entry.
					_fieldAccelerationZ = (double)val;
					val = MatrixTrayFeeder_AccelerationZ;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_AccelerationY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldAccelerationY +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_AccelerationY = _fieldAccelerationY;
					_fieldAccelerationY = (double)val;
					val = MatrixTrayFeeder_AccelerationY;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_MultipleTraysPerLevel:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldMultipleTraysPerLevel +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_MultipleTraysPerLevel = _fieldMultipleTraysPerLevel;
					_fieldMultipleTraysPerLevel = (bool)val;
					val = MatrixTrayFeeder_MultipleTraysPerLevel;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_StartTrack:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldStartTrack +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_StartTrack = _fieldStartTrack;
					_fieldStartTrack = (int)val;
					val = MatrixTrayFeeder_StartTrack;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_Fixed:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldFixed +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_Fixed = _fieldFixed;
					_fieldFixed = (bool)val;
					val = MatrixTrayFeeder_Fixed;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldOffsetX +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_OffsetX = _fieldOffsetX;
					_fieldOffsetX = (double)val;
					val = MatrixTrayFeeder_OffsetX;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldOffsetY +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_OffsetY = _fieldOffsetY;
					_fieldOffsetY = (double)val;
					val = MatrixTrayFeeder_OffsetY;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_OffsetZ:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldOffsetZ +  "] Orig Value = [" + val + "].", "Undo");
					object MatrixTrayFeeder_OffsetZ = _fieldOffsetZ;
					_fieldOffsetZ = (double)val;
					val = MatrixTrayFeeder_OffsetZ;
					break;
				case ProxyTypes::PropertyId.MatrixTrayFeeder_Type:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +  "] Value ] [" + _fieldType +  "] Orig Value = [" + val + "].", "Undo");
					// For the type, both the cached object and the coupler id are restored; a null
					// stored value resets the id to 0, matching the setter.
					object MatrixTrayFeeder_Type = _fieldType;
					_fieldType = (MatrixTrayFeederType)val;
					if( _fieldType != null)
					{
						_fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
					}
					else
					{
						_fieldTypeId.SetOID(0, SessionInstance);
					}
					val = MatrixTrayFeeder_Type;
					break;
				default:
					// Unknown ids go to OnCustomUndo, whose return value is stored back into
					// prop.Value like the others.
					val = OnCustomUndo(id, val);
					break;
			}
			prop.Value = val;
		}

		/// <summary>
		/// Shallow search: this object, then each carrier list's contents and the list itself, then
		/// custom code. The type is not searched here; InternalFindObjectDeep adds it.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// Check OID of this object.
				IObject objectRef = null;
				if (OID == nOid)
				{
					return this;
				}

				// Search resource child LightWeight collection proxy objects.
				if (_fieldTower1Carriers != null)
				{
					// Items inside the list are checked before the list's own OID.
					objectRef = ((InternalIObject)_fieldTower1Carriers).InternalFindObject(nOid);
					if (objectRef != null)
						return objectRef;
					if (_fieldTower1Carriers.OID == nOid)
						return _fieldTower1Carriers;
				}
				if (_fieldTower2Carriers != null)
				{
					objectRef = ((InternalIObject)_fieldTower2Carriers).InternalFindObject(nOid);
					if (objectRef != null)
						return objectRef;
					if (_fieldTower2Carriers.OID == nOid)
						return _fieldTower2Carriers;
				}

				// Search custom code.
				objectRef = OnInternalFindObject(nOid);
				return objectRef;
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				// Check OID of this object.
				IObject objectRef = null;
				if (OID == nOid)
				{
					return this;
				}

				// Search resource child LightWeight collection proxy objects.
				if (_fieldTower1Carriers != null)
				{
					objectRef = ((InternalIObject)_fieldTower1Carriers).InternalFindObjectDeep(nOid);
					if (objectRef != null)
						return objectRef;
					if (_fieldTower1Carriers.OID == nOid)
						return _fieldTower1Carriers;
				}
				if (_fieldTower2Carriers != null)
				{
					objectRef = ((InternalIObject)_fieldTower2Carriers).InternalFindObjectDeep(nOid);
					if (objectRef != null)
						return objectRef;
					if (_fieldTower2Carriers.OID == nOid)
						return _fieldTower2Carriers;
				}

				// Search child object hierarchy.
                if ((_fieldType == null) && _fieldTypeId.IsLoaded)
                {
                    // Resolving the type here fills the _fieldType cache as a side effect of the
                    // search.
                    _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<MatrixTrayFeederType>(SessionInstance, _fieldTypeId);
                }
                if (_fieldType != null)
                {
                    objectRef = ((InternalIObject)_fieldType).InternalFindObjectDeep(nOid);
                    if (objectRef != null)
                        return objectRef;
                    if (_fieldType.OID == nOid)
                        return _fieldType;
                }

				// Search custom code.
				objectRef = OnInternalFindObjectDeep(nOid);
				return objectRef;
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				// Search children first.
				IObject objectRef;
				// Carrier lists are searched first, then the type id held in the coupler, then
				// custom code.
				if (_fieldTower1Carriers != null)
				{
					objectRef = ((InternalIObject)_fieldTower1Carriers).InternalFindServerObject(nServerObjectId);
					if (objectRef != null)
						return objectRef;
				}
				if (_fieldTower2Carriers != null)
				{
					objectRef = ((InternalIObject)_fieldTower2Carriers).InternalFindServerObject(nServerObjectId);
					if (objectRef != null)
						return objectRef;
				}

				// Check if a child property matches this ServerObjectId.
				if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
				{
					// The type matches when its coupler OID equals the requested server object id;
					// it is resolved on demand so that a match can be returned without an earlier
					// Type read.
					if (_fieldType == null)
					{
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<MatrixTrayFeederType>(SessionInstance, _fieldTypeId);
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
					return _fieldType;
				}

				// Search custom code.
				objectRef = OnInternalFindServerObject(nServerObjectId);
				return objectRef;
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Every child is reported one level deeper: called with 1, the carrier lists and the type
		/// receive 2. Resource children are skipped, and the type is included only if it is already
		/// resolved; it is not looked up from its id here.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// All child IObject objects increment nHierarchyLevel by one.
				nHierarchyLevel++;

				// Search resource children.
				if (_fieldTower1Carriers != null && !_fieldTower1Carriers.IsResourceObject) 
				{
					((InternalIObject)_fieldTower1Carriers).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldTower2Carriers != null && !_fieldTower2Carriers.IsResourceObject) 
				{
					((InternalIObject)_fieldTower2Carriers).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// Search child objects.
				if (_fieldType != null && !_fieldType.IsResourceObject) 
				{
					((InternalIObject)_fieldType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// Search custom code.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Adds this object first, then the sub-objects of both lists and of the type, skipping
		/// resource and named ones; the type counts only if it has already been resolved.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);

				// Add child LightWeight collection proxy objects.
				if (_fieldTower1Carriers != null && !_fieldTower1Carriers.IsResourceObject && !_fieldTower1Carriers.IsNamedObject)
				{
					((InternalIObject)_fieldTower1Carriers).InternalGetChildSubObjects(childObjects);
				}
				if (_fieldTower2Carriers != null && !_fieldTower2Carriers.IsResourceObject && !_fieldTower2Carriers.IsNamedObject)
				{
					((InternalIObject)_fieldTower2Carriers).InternalGetChildSubObjects(childObjects);
				}

				// Add child object.
				if (_fieldType != null && !_fieldType.IsResourceObject && !_fieldType.IsNamedObject) 
				{
					((InternalIObject)_fieldType).InternalGetChildSubObjects(childObjects);
				}

				// Search custom code.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject plus the type, returning true or false; the type is
		/// checked only when it is already resolved, unlike InternalFindObjectDeep, which resolves
		/// it first.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Check OID of this object.
				if (OID == nOid)
				{
					return true;
				}

				// Search resource child LightWeight collection proxy objects.
				if (_fieldTower1Carriers != null)
				{
					if (((InternalIObject)_fieldTower1Carriers).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldTower1Carriers.OID == nOid)
						return true;
				}
				if (_fieldTower2Carriers != null)
				{
					if (((InternalIObject)_fieldTower2Carriers).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldTower2Carriers.OID == nOid)
						return true;
				}

				// Search child object hierarchy.
				if (_fieldType != null)
				{
					if (((InternalIObject)_fieldType).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldType.OID == nOid)
						return true;
				}

				// Search custom code.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("MatrixTrayFeeder.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

      #endregion
      #endregion
    }
}
