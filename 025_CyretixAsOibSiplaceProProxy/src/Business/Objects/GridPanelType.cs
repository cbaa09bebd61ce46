/*
 * Keeps a client-side copy of one grid panel type held by a remote service and forwards changes to
 * it over a per-session channel. Constructors and Reload pass a data-contract snapshot to
 * LoadData, which copies the scalar fields, reloads or rebuilds four sub-objects and registers the
 * object in the session cache. Setters call the service, then record the old value with
 * RollbackManager, then update the field, inside a TransactionScope and a ReliableChannelHelper
 * retry loop. Create, update and delete notifications change the same fields. IUndo.Undo swaps
 * recorded values back locally. The Find and GetChild methods walk the sub-objects in one fixed
 * order.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using DataContractProxy = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using DataContractArchBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

using Cyretix.As.Oib.SiplacePro.Proxy.Types;


using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.Common.Proxy;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Sealed and marked Serializable, so instances can be serialized with their fields, and
	/// IDeserializationCallback.OnDeserialization reattaches a restored instance to a session.
	/// IProxy exposes the service channel, and IUndo lets a recorded property change be swapped
	/// back into a local field.
	/// </summary>
	[Serializable]
	public sealed class GridPanelType : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Variables

		/// <summary>
		/// Backing fields hold the last values known from the service or from a successful setter;
		/// getters of the model properties read only these fields and make no service call.
		/// </summary>
		private System.Drawing.Color _fieldColor;
		/// <summary>
		/// Fiducials and HeightMeasurementPoints share the FiducialList type but are separate
		/// sub-objects with their own association ids. LoadData, the notification handlers and the
		/// Find methods treat each one on its own, and each may be null when the service sends
		/// none.
		/// </summary>
		private FiducialList _fieldFiducials;
		/// <summary>
		/// Package types keyed by a single char. The dictionary is created once, in a constructor
		/// or on the first LoadData, and later loads merge into that same instance instead of
		/// replacing it.
		/// </summary>
		private DictionaryProxy<char, GridPackageType> _fieldPackageTypes;
		private GridPackageMap _fieldPackageArray;
		private FiducialList _fieldHeightMeasurementPoints;
		/// <summary>
		/// The initial values 5, 5, 4 and 4 match the DefaultValue attributes on the properties.
		/// They hold only until LoadData overwrites every scalar field from the service data.
		/// </summary>
		private double _fieldRowPitch = 5;
		private double _fieldColumnPitch = 5;
		private double _fieldPackageSizeX = 4;
		private double _fieldPackageSizeY = 4;
		/// <summary>
		/// Enum fields start at Undefined and travel to and from the service as ints, through
		/// CorrectionMethod_Int and Shape_Int. An int that the enum does not name still casts
		/// without error and is stored as it is.
		/// </summary>
		private ProxyBizTypes.PositionCorrectionMethod _fieldCorrectionMethod = ProxyBizTypes.PositionCorrectionMethod.Undefined;
		private bool _fieldTransparent = false;
		/// <summary>
		/// Transparency level starts at 50, inside the 0 to 100 range declared on
		/// TransparencyLevel. That range is only an attribute, and nothing in this class checks it.
		/// </summary>
		private int _fieldTransparencyLevel = 50;
		private ProxyBizTypes.GridOutlineShape _fieldShape = ProxyBizTypes.GridOutlineShape.Undefined;
		private double _fieldOutlineSizeX = 0;
		private double _fieldOutlineSizeY = 0;
		private double _fieldPackageArrayOffsetX = 0;
		private double _fieldPackageArrayOffsetY = 0;
		#endregion

		/// <summary>
		/// Creates a new object on the service from whichever arguments have a value, using the
		/// session chosen by the parameterless base constructor. A null argument leaves that
		/// contract member as the contract class initializes it, so the service decides that value.
		/// Passing all nulls still sends CreateWithInitialData with an untouched contract. It does
		/// not use the plain Create call.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GridPanelType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GridPanelType(
									Nullable<double> dRowPitch,
									Nullable<double> dColumnPitch,
									Nullable<System.Drawing.Color> objColor,
									Nullable<double> dPackageSizeX,
									Nullable<double> dPackageSizeY,
									Nullable<ProxyBizTypes.PositionCorrectionMethod> objCorrectionMethod,
									Nullable<bool> bTransparent,
									Nullable<int> nTransparencyLevel,
									Nullable<ProxyBizTypes.GridOutlineShape> objShape,
									Nullable<double> dOutlineSizeX,
									Nullable<double> dOutlineSizeY,
									Nullable<double> dPackageArrayOffsetX,
									Nullable<double> dPackageArrayOffsetY) : base()
		{

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GridPanelType(dRowPitch,dColumnPitch,objColor,dPackageSizeX,dPackageSizeY," +
							 "(DataContractBizTypes.PositionCorrectionMethod)(int)objCorrectionMethod,bTransparent,nTransparencyLevel," +
							 "(DataContractBizTypes.GridOutlineShape)(int)objShape,dOutlineSizeX,dOutlineSizeY,dPackageArrayOffsetX,dPackageArrayOffsetY)");
			}

			// The whole create runs in one TransactionScope. Commit is reached only when the loop
			// finishes without an exception. A rethrown error leaves the using block without a
			// Commit.
			using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
			{
				int nAttempts = 0;
				// Retry loop used by the service calls in this class. Nothing in the loop body
				// increments nAttempts itself. It changes only through the ref argument handed to
				// ForceCheckAlive or HandleCommunicationError, and otherwise the loop exits
				// through break or a rethrow.
				while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// When the session has marked the service as not alive and is not
						// initializing, no call is attempted. ForceCheckAlive receives the attempt
						// counter, and continue restarts the loop, so the liveness test runs again
						// before the next try.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
							continue;
						}

						// Each Nullable argument is copied only when it has a value. Example:
						// dRowPitch = 7.5 with every other argument null gives a contract whose
						// RowPitch is 7.5 and whose other members keep their contract defaults.
						DataContractProxy.GridPanelType dataObject = new DataContractProxy.GridPanelType();
						if (dRowPitch != null)
							dataObject.RowPitch = dRowPitch.Value;
						if (dColumnPitch != null)
							dataObject.ColumnPitch = dColumnPitch.Value;
						if (objColor != null)
							dataObject.Color = objColor.Value;
						if (dPackageSizeX != null)
							dataObject.PackageSizeX = dPackageSizeX.Value;
						if (dPackageSizeY != null)
							dataObject.PackageSizeY = dPackageSizeY.Value;
						if (objCorrectionMethod != null)
							dataObject.CorrectionMethod_Int = (int)objCorrectionMethod.Value;
						if (bTransparent != null)
							dataObject.Transparent = bTransparent.Value;
						if (nTransparencyLevel != null)
							dataObject.TransparencyLevel = nTransparencyLevel.Value;
						if (objShape != null)
							dataObject.Shape_Int = (int)objShape.Value;
						if (dOutlineSizeX != null)
							dataObject.OutlineSizeX = dOutlineSizeX.Value;
						if (dOutlineSizeY != null)
							dataObject.OutlineSizeY = dOutlineSizeY.Value;
						if (dPackageArrayOffsetX != null)
							dataObject.PackageArrayOffsetX = dPackageArrayOffsetX.Value;
						if (dPackageArrayOffsetY != null)
							dataObject.PackageArrayOffsetY = dPackageArrayOffsetY.Value;

						// The service returns the created object's data, and LoadData fills this
						// instance from it, including the OID, the sub-objects and the cache
						// registration. Without this step the fields would keep only their
						// initializers.
						LoadData(GetChannel().CreateWithInitialData(dataObject));
						// A successful round-trip marks the service alive again, so later calls
						// skip the ForceCheckAlive branch.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException Exp)
					{
						// Communication and socket failures go to HandleCommunicationError with
						// the counter passed by reference. They lead to another pass of the loop
						// rather than out of the constructor while the counter stays below
						// MaxNumberOfRetryAttempts.
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (SocketException Exp)
					{
						//In the case of using local WSDualHttpBinding we get a socket exception
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (Exception exp)
					{
						// Any other exception type is logged with the full constructor signature
						// and rethrown unchanged. That ends the loop and skips Commit.
						Logger.DoLog(
							"GridPanelType(double? dRowPitch,double? dColumnPitch,System.Drawing.Color? objColor,double? dPackageSizeX,double? dPackageSizeY," +
							"ProxyBizTypes.PositionCorrectionMethod? objCorrectionMethod,bool? bTransparent,int? nTransparencyLevel,ProxyBizTypes.GridOutlineShape? objShape," +
							"double? dOutlineSizeX,double? dOutlineSizeY,double? dPackageArrayOffsetX,double? dPackageArrayOffsetY): Got exception!", Logger.LogLevel.ERROR, exp);
						throw;
					}
				}

				objTransactionScope.Commit();
			}
		}

		/// <summary>
		/// Same creation path as the obsolete overload above, but the session is passed in through
		/// base(session). SessionInstance, the TransactionScope and the channel from GetChannel all
		/// belong to that session, which is what callers with several sessions open need.
		/// </summary>
		public GridPanelType(
									Nullable<double> dRowPitch,
									Nullable<double> dColumnPitch,
									Nullable<System.Drawing.Color> objColor,
									Nullable<double> dPackageSizeX,
									Nullable<double> dPackageSizeY,
									Nullable<ProxyBizTypes.PositionCorrectionMethod> objCorrectionMethod,
									Nullable<bool> bTransparent,
									Nullable<int> nTransparencyLevel,
									Nullable<ProxyBizTypes.GridOutlineShape> objShape,
									Nullable<double> dOutlineSizeX,
									Nullable<double> dOutlineSizeY,
									Nullable<double> dPackageArrayOffsetX,
									Nullable<double> dPackageArrayOffsetY,
									ProxyArch.Session session) : base(session)
		{

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GridPanelType(dRowPitch,dColumnPitch,objColor,dPackageSizeX,dPackageSizeY," +
							 "(DataContractBizTypes.PositionCorrectionMethod)(int)objCorrectionMethod,bTransparent,nTransparencyLevel," +
							 "(DataContractBizTypes.GridOutlineShape)(int)objShape,dOutlineSizeX,dOutlineSizeY,dPackageArrayOffsetX,dPackageArrayOffsetY)");
			}

			using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
			{
				int nAttempts = 0;
				while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
							continue;
						}

						DataContractProxy.GridPanelType dataObject = new DataContractProxy.GridPanelType();
						if (dRowPitch != null)
							dataObject.RowPitch = dRowPitch.Value;
						if (dColumnPitch != null)
							dataObject.ColumnPitch = dColumnPitch.Value;
						if (objColor != null)
							dataObject.Color = objColor.Value;
						if (dPackageSizeX != null)
							dataObject.PackageSizeX = dPackageSizeX.Value;
						if (dPackageSizeY != null)
							dataObject.PackageSizeY = dPackageSizeY.Value;
						if (objCorrectionMethod != null)
							dataObject.CorrectionMethod_Int = (int)objCorrectionMethod.Value;
						if (bTransparent != null)
							dataObject.Transparent = bTransparent.Value;
						if (nTransparencyLevel != null)
							dataObject.TransparencyLevel = nTransparencyLevel.Value;
						if (objShape != null)
							dataObject.Shape_Int = (int)objShape.Value;
						if (dOutlineSizeX != null)
							dataObject.OutlineSizeX = dOutlineSizeX.Value;
						if (dOutlineSizeY != null)
							dataObject.OutlineSizeY = dOutlineSizeY.Value;
						if (dPackageArrayOffsetX != null)
							dataObject.PackageArrayOffsetX = dPackageArrayOffsetX.Value;
						if (dPackageArrayOffsetY != null)
							dataObject.PackageArrayOffsetY = dPackageArrayOffsetY.Value;

						LoadData(GetChannel().CreateWithInitialData(dataObject));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException Exp)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (SocketException Exp)
					{
						//In the case of using local WSDualHttpBinding we get a socket exception
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (Exception exp)
					{
						Logger.DoLog(
							"GridPanelType(double? dRowPitch,double? dColumnPitch,System.Drawing.Color? objColor,double? dPackageSizeX,double? dPackageSizeY," +
							"ProxyBizTypes.PositionCorrectionMethod? objCorrectionMethod,bool? bTransparent,int? nTransparencyLevel,ProxyBizTypes.GridOutlineShape? objShape," +
							"double? dOutlineSizeX,double? dOutlineSizeY,double? dPackageArrayOffsetX,double? dPackageArrayOffsetY, " +
							"ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, exp);
						throw;
					}
				}

				objTransactionScope.Commit();
			}
		}

		/// <summary>
		/// Notification handler for business rule CheckResize
		/// </summary>
		private void OnSetGridSizeBusinessRuleCheck(int lRows, int lColumns)
		{
			// lRows and lColumns are not read. The handler refetches the whole object with Reload,
			// then registers it with the session through RequiresReloadOnRollback. Reload must
			// come first so the fresh data is in place before the registration.
			Reload();
			SessionInstance.RequiresReloadOnRollback(this);
		}

		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// Runs after the formatter has restored the fields. The session is set to
			// InitializingSessionForDeserialization before anything else, because the cache
			// registration and parent fix-up that follow go through the session.
			SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
			// Only resource objects are put in the static non-server cache here. If _session is
			// still null after the assignment above, registration is skipped.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, once the session and cache entry are in place.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Creates an object on the service with the argument-free Create and loads the returned
		/// data, using the default session of the parameterless base constructor. Unlike the
		/// initial-data constructors, no TransactionScope wraps this call.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GridPanelType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GridPanelType() : base()
		{

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GridPanelType()");
			}

			int nAttempts = 0;
			while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
						continue;
					}

					// Create takes no arguments, so every field value comes from the data the
					// service returns for the new object.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException Exp)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (SocketException Exp)
				{
					//In the case of using local WSDualHttpBinding we get a socket exception
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (Exception exp)
				{
					Logger.DoLog("GridPanelType(): Got exception!", Logger.LogLevel.ERROR, exp);
					throw;
				}
			}
		}

		/// <summary>
		/// Session-specific form of the parameterless constructor. It also issues a plain Create
		/// with no TransactionScope, and the error log names this overload.
		/// </summary>
		public GridPanelType(ProxyArch.Session session) : base(session)
		{

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GridPanelType()");
			}

			int nAttempts = 0;
			while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException Exp)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (SocketException Exp)
				{
					//In the case of using local WSDualHttpBinding we get a socket exception
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (Exception exp)
				{
					Logger.DoLog("GridPanelType(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, exp);
					throw;
				}
			}
		}

		/// <summary>
		/// Internal constructor used by server
		/// </summary>
		internal GridPanelType(DataContractProxy.GridPanelType data, IObject parent, ProxyArch.Session session)
			: base(session)
		{
			// Wraps data already obtained from the service for a child of parent, with no service
			// call. The parent is set before LoadData. The sub-object cache registration comes
			// last, after LoadData has assigned the OID.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		internal GridPanelType(DataContractProxy.GridPanelType data, IObject parent, AssociationId aid, ProxyArch.Session session)
			: base(session)
		{
			// Like the previous overload, but SetParent receives false and an explicit association
			// id is kept. _aid is assigned after LoadData, so it is not yet set while LoadData
			// runs.
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		internal GridPanelType(IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Session session) :
			base(session, notificationCreate)
		{
			// Built from a create notification instead of fetched data. The base constructor
			// receives the notification, the object type is fixed, and any update bundled with the
			// notification is applied before the package-type dictionary exists.
			SetParent(parent, false);
			
			UpdateObjectType(ObjectType.GridPanelType);
			if (notificationCreate.NotificationUpdate != null) // and now loading it (if it exists)
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);

			List<bool> parentNamedChain = new List<bool>();
			parentNamedChain.Add(false);
			// The dictionary is built here because this path never calls LoadData. The Adding,
			// Removing and Clearing handlers are attached so that later edits through PackageTypes
			// reach the service. parentNamedChain holds a single false entry, as in the other
			// places this dictionary is built.
			_fieldPackageTypes = new DictionaryProxy<char, GridPackageType>(SessionInstance, this, AssociationId.GridPanelType_m_spPackageTypes, false, parentNamedChain);
			_fieldPackageTypes.DictionaryAdding += new DictionaryChangeEvent(OnPackageTypesAdding);
			_fieldPackageTypes.DictionaryRemoving += new DictionaryChangeEvent(OnPackageTypesRemoving);
			_fieldPackageTypes.DictionaryClearing += new DictionaryChangeEvent(OnPackageTypesClearing);

			// IsLoaded is set to true without fetching any data. A later LoadData on a resource
			// object would therefore return at its first check.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This constructor is for a new object.
		/// </summary>
		internal GridPanelType(IObject parent, AssociationId aid, ProxyArch.Session session) : base(session)
		{
			// Builds a new object locally for parent under association aid, with no service call.
			// The dictionary and its handlers are set up as in the notification constructor, and
			// _aid is stored before IsLoaded is set.
			SetParent(parent, false);

			UpdateObjectType(ObjectType.GridPanelType);

			List<bool> parentNamedChain = new List<bool>();
			parentNamedChain.Add(false);
			_fieldPackageTypes = new DictionaryProxy<char, GridPackageType>(SessionInstance, this, AssociationId.GridPanelType_m_spPackageTypes, false, parentNamedChain);
			_fieldPackageTypes.DictionaryAdding += new DictionaryChangeEvent(OnPackageTypesAdding);
			_fieldPackageTypes.DictionaryRemoving += new DictionaryChangeEvent(OnPackageTypesRemoving);
			_fieldPackageTypes.DictionaryClearing += new DictionaryChangeEvent(OnPackageTypesClearing);

			_aid = aid;

			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		internal override void LoadDataFromBase(DataContractArchBase.ObjectBase data)
		{
			// Entry point for base-class code that knows only ObjectBase. Data of another contract
			// type is ignored silently, and null data also falls through because the as-cast
			// yields null.
			DataContractProxy.GridPanelType typedData = data as DataContractProxy.GridPanelType;
			if (typedData != null)
				LoadData(typedData);
		}

		internal void LoadData(DataContractProxy.GridPanelType data)
		{
			// LockObject serializes LoadData calls, so two loads of the same instance cannot
			// interleave their field writes.
			lock (LockObject)
			{
				// An already loaded resource object is not overwritten. The incoming data is
				// dropped, and nothing is logged.
				if(IsLoaded && IsResourceObject)
					return;

				Logger.DoLog("Loading GridPanelType with OID: {0}", data.OID);

				// IsLoaded stays false for the whole load and becomes true only at the end. An
				// exception partway through leaves it false.
				IsLoaded = false;
				// Only negative OIDs are looked up in MapOids. When the session holds a mapping,
				// data.OID itself is overwritten, so the caller's contract object also carries the
				// mapped id afterwards. Example: data.OID = -4 with MapOids[-4] = 1310 makes this
				// object's OID 1310, while -4 with no entry stays -4.
				if(data.OID < 0)//Precaution if this object already exists new object id will be mapped and used.
				{
					if(SessionInstance.MapOids.ContainsKey(data.OID) == true) //It is a new object known only by proxy.
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// SetOid runs before the cache registrations below because those entries are keyed
				// by OID.
				SetOid(data.OID);
				_fieldRowPitch = data.RowPitch;
				_fieldColumnPitch = data.ColumnPitch;
				_fieldColor = data.Color;
				_fieldPackageSizeX = data.PackageSizeX;
				_fieldPackageSizeY = data.PackageSizeY;
				_fieldCorrectionMethod = (ProxyBizTypes.PositionCorrectionMethod)data.CorrectionMethod_Int;
				_fieldTransparent = data.Transparent;
				_fieldTransparencyLevel = data.TransparencyLevel;
				_fieldShape = (ProxyBizTypes.GridOutlineShape)data.Shape_Int;
				_fieldOutlineSizeX = data.OutlineSizeX;
				_fieldOutlineSizeY = data.OutlineSizeY;
				_fieldPackageArrayOffsetX = data.PackageArrayOffsetX;
				_fieldPackageArrayOffsetY = data.PackageArrayOffsetY;

				// The object is registered both as a non-server reference and as newly created
				// under its OID. Both happen before base.LoadData and before the sub-objects are
				// built.
				SessionInstance.ObjectCache.AddNonServerReference(OID, this);
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);
				// Same sub-object rule for Fiducials, PackageArray and HeightMeasurementPoints. If
				// the current child has the same OID and object type as the incoming data, it is
				// reloaded in place. Otherwise GetOrCreateNonserver supplies a child that replaces
				// the field. Null data sets the field to null.
				if (data.Fiducials != null)
				{
					if (_fieldFiducials != null && _fieldFiducials.OID == data.Fiducials.OID && (int)_fieldFiducials.ObjectType == data.Fiducials.ObjectType_Int)
						_fieldFiducials.LoadData(data.Fiducials);
				else
					_fieldFiducials = ObjectInstanceHelper.GetOrCreateNonserver<DataContractProxy.FiducialList, FiducialList>(SessionInstance, data.Fiducials, this, AssociationId.GridPanelType_m_spFiducials, false);
				}
				else 
				{
					_fieldFiducials = null;
					
				}
			

				// First load: the dictionary is built and filled from data.PackageTypes. A null
				// collection leaves it empty.
				if (_fieldPackageTypes == null)
				{
					List<bool> parentNamedChain = new List<bool>();
					parentNamedChain.Add(false);
					// A resource object's dictionary is built without an association id and
					// without the Adding, Removing and Clearing handlers. Edits to it are
					// therefore not forwarded to the service by this class.
					if (IsResourceObject)
					{
						_fieldPackageTypes = new DictionaryProxy<char, GridPackageType>(SessionInstance, this, false, parentNamedChain);
					}
					else
					{
						_fieldPackageTypes = new DictionaryProxy<char, GridPackageType>(SessionInstance, this, AssociationId.GridPanelType_m_spPackageTypes, false, parentNamedChain);
						_fieldPackageTypes.DictionaryAdding += new DictionaryChangeEvent(OnPackageTypesAdding);
						_fieldPackageTypes.DictionaryRemoving += new DictionaryChangeEvent(OnPackageTypesRemoving);
						_fieldPackageTypes.DictionaryClearing += new DictionaryChangeEvent(OnPackageTypesClearing);
					}
					
					if(data.PackageTypes != null)
					{
						foreach (var item in data.PackageTypes)
						{
							char key = item.Key;
							char dataItemKey = key;
							DataContractProxy.GridPackageType dataItemValue = item.Value;
							// Each value is looked up or created with the dictionary as its
							// parent, not this object, and inserted through AddInternal with index
							// -1.
							GridPackageType item_value = ObjectInstanceHelper.GetOrCreateNonserver<DataContractProxy.GridPackageType, GridPackageType>(SessionInstance, dataItemValue, _fieldPackageTypes, AssociationId.GridPanelType_m_spPackageTypes, false);
							_fieldPackageTypes.AddInternal(dataItemKey, item_value, -1);
						}
						
					}
				}
				else
				{
					// Later loads merge into the existing dictionary instead of replacing it, so
					// references obtained through PackageTypes remain the same instance after
					// Reload.
					if(data.PackageTypes != null)
					{
						Dictionary<char, DataContractProxy.GridPackageType> itemsThatAlreadyExistCache;

						// Compares the current contents with the incoming data. The return value
						// holds the entries to remove, and itemsThatAlreadyExistCache receives the
						// entries the helper reports as already existing.
						Dictionary<char, GridPackageType> itemsToBeRemovedCache = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<char, GridPackageType, DataContractProxy.GridPackageType>( _fieldPackageTypes, data.PackageTypes, out itemsThatAlreadyExistCache);

						foreach (var item in data.PackageTypes)
						{
							char key = item.Key;
							char dataItemKey = key;
							DataContractProxy.GridPackageType dataItemValue = item.Value;
							GridPackageType item_value = ObjectInstanceHelper.GetOrCreateNonserver<DataContractProxy.GridPackageType, GridPackageType>(SessionInstance, dataItemValue, _fieldPackageTypes, AssociationId.GridPanelType_m_spPackageTypes, false);
							// Each incoming key falls into one of three cases. If it is missing
							// locally, it is added. If it is present and listed in
							// itemsThatAlreadyExistCache, the old entry is removed and replaced by
							// the freshly resolved value. If it is present but not listed, the
							// local entry stays.
							if(!_fieldPackageTypes.ContainsKey(dataItemKey))
							{
								_fieldPackageTypes.AddInternal(dataItemKey, item_value, -1);
							}
							else if (itemsThatAlreadyExistCache.ContainsKey(dataItemKey))
							{
								_fieldPackageTypes.RemoveInternal(dataItemKey);
								_fieldPackageTypes.AddInternal(dataItemKey, item_value, -1);
							}
						else if(_fieldPackageTypes.ContainsKey(dataItemKey))
							{
								//An item already has been added via notification create.
							}      
						
						}

						// Removals happen only after all additions and replacements, and use only
						// the keys in itemsToBeRemovedCache.
						foreach (var item in itemsToBeRemovedCache)
						{
							_fieldPackageTypes.RemoveInternal(item.Key);
						}

						//after every thing we need to set parent
						foreach (var item in itemsToBeRemovedCache)
						{
							// Null values in the removal set are skipped. Each non-null one gets
							// the dictionary as parent and is added to the dictionary's
							// server-object sub-object cache.
							if (item.Value != null)
							{
								item.Value.SetParent(_fieldPackageTypes, false);
								item.Value.AddToServerObjectSubObjectCache(_fieldPackageTypes);
							}
						}
					}
					else
					{
						// On a later load, a null PackageTypes in the data empties the dictionary
						// with ClearInternal. On the first load, a null collection just leaves the
						// new dictionary empty.
						_fieldPackageTypes.ClearInternal();
					}
				}
				if (data.PackageArray != null)
				{
					if (_fieldPackageArray != null && _fieldPackageArray.OID == data.PackageArray.OID && (int)_fieldPackageArray.ObjectType == data.PackageArray.ObjectType_Int)
						_fieldPackageArray.LoadData(data.PackageArray);
				else
					_fieldPackageArray = ObjectInstanceHelper.GetOrCreateNonserver<DataContractProxy.GridPackageMap, GridPackageMap>(SessionInstance, data.PackageArray, this, AssociationId.GridPanelType_m_spPackageArray, false);
				}
				else 
				{
					_fieldPackageArray = null;
					
				}
			
				if (data.HeightMeasurementPoints != null)
				{
					if (_fieldHeightMeasurementPoints != null && _fieldHeightMeasurementPoints.OID == data.HeightMeasurementPoints.OID && (int)_fieldHeightMeasurementPoints.ObjectType == data.HeightMeasurementPoints.ObjectType_Int)
						_fieldHeightMeasurementPoints.LoadData(data.HeightMeasurementPoints);
				else
					_fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserver<DataContractProxy.FiducialList, FiducialList>(SessionInstance, data.HeightMeasurementPoints, this, AssociationId.GridPanelType_m_spHeightMeasurementPoints, false);
				}
				else 
				{
					_fieldHeightMeasurementPoints = null;
					
				}
			

				// Resource objects are also placed in the static non-server cache, the same
				// registration OnDeserialization performs.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				// The object type is set once all data is in place. OnLoadDataComplete then
				// receives the raw data, and only after that does IsLoaded become true.
				UpdateObjectType(ObjectType.GridPanelType);

				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Refetches this object and passes the result to LoadData. For a resource object that is
		/// already loaded, LoadData drops the result. No TransactionScope wraps the call.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GridPanelType.Reload()");
			}

			int nAttempts = 0;
			while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
						continue;
					}

					// The object is identified by OID, ParentId and ServerObjectId, the same three
					// values the per-object channel calls below send.
					DataContractProxy.GridPanelType objData = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(objData);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException Exp)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (SocketException Exp)
				{
					//In the case of using local WSDualHttpBinding we get a socket exception
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (Exception exp)
				{
					Logger.DoLog("GridPanelType.Reload(): Got exception!", Logger.LogLevel.ERROR, exp);
					throw;
				}
			}
		}

		/// <summary>
		/// Notification handler for inserting items
		/// </summary>
		private int OnPackageTypesAdding(object sender, DictionaryChangeArgs args)
		{
			// Handler for the dictionary's DictionaryAdding event. The value must belong to this
			// object's session, then the service receives the char key and the value's OID. A
			// value that is not a GridPackageType makes the cast throw InvalidCastException. The
			// returned index is -1.
			int nNewIndex = -1;
			using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Value);
				// Unlike the property setters, these handlers have no retry loop. A communication
				// error propagates to whoever changed the dictionary, and the TransactionScope is
				// left without Commit.
				GetChannel().PackageTypesAdd(OID, ParentId, ServerObjectId, (char)args.Key, ((GridPackageType)args.Value).OID);
				objTransactionScope.Commit();
			}
			return nNewIndex;
		}

		/// <summary>
		/// Notification handler for removing items
		/// </summary>
		private int OnPackageTypesRemoving(object sender, DictionaryChangeArgs args)
		{
			int nRemovedIndex = -1;
			using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
			{
				// Removal sends only the char key and returns -1.
				GetChannel().PackageTypesRemove(OID, ParentId, ServerObjectId, (char)args.Key);
				objTransactionScope.Commit();
			}
			return nRemovedIndex;
		}

		/// <summary>
		/// Notification handler for clearing items
		/// </summary>
		private int OnPackageTypesClearing(object sender, DictionaryChangeArgs args)
		{
			int nRemovedIndex = -1;
			using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
			{
				// Clearing sends one call with no keys and also returns -1.
				GetChannel().PackageTypesClear(OID, ParentId, ServerObjectId);
				objTransactionScope.Commit();
			}
			return nRemovedIndex;
		}
		/// <summary>
		/// Pitch of the rows (in Y direction) in mm.
		/// </summary>
		[RangeValue(0.000000, 99999.000000)]
		[DefaultValue(5)]
		[Documentation("Pitch of the rows (in Y direction) in mm.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double RowPitch
		{
			get
			{
				return _fieldRowPitch;
			}
			// Setter pattern shared by every writable scalar property. It skips an equal value;
			// otherwise it calls the service, records the previous value and then stores the new
			// one.
			set
			{
				// double.Equals treats NaN as equal to NaN, so assigning NaN over a NaN field also
				// returns early. An unchanged value causes neither a service call nor a rollback
				// entry.
				if (_fieldRowPitch.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							// The service is called before anything changes locally, so if it
							// throws, no rollback entry is written and the field keeps its old
							// value. Example: RowPitch is 5 and 7 is assigned. set_RowPitch sends
							// 7, RollbackManager records 5, and the field becomes 7.
							GetChannel().set_RowPitch(OID, ParentId, ServerObjectId, value);
							// The old value is captured while _fieldRowPitch still holds it.
							// Swapping this line with the next would record the new value instead.
							RollbackManager.Set(_fieldRowPitch, PropertyId.GridPanelType_RowPitch, this);
							_fieldRowPitch = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double RowPitch: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					// No range check is made against the RangeValue of 0 to 99999; any double
					// reaches the service.
					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Pitch of the columns (in X direction) in mm.
		/// </summary>
		[RangeValue(0.000000, 99999.000000)]
		[DefaultValue(5)]
		[Documentation("Pitch of the columns (in X direction) in mm.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double ColumnPitch
		{
			get
			{
				return _fieldColumnPitch;
			}
			// ColumnPitch follows the RowPitch setter step by step. Only the channel method, the
			// PropertyId and the log text differ.
			set
			{
				if (_fieldColumnPitch.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_ColumnPitch(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldColumnPitch, PropertyId.GridPanelType_ColumnPitch, this);
							_fieldColumnPitch = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double ColumnPitch: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Changes an object's color in SIPLACE Pro Desk.
		/// </summary>
		[DefaultValue(null)]
		[Documentation("Changes an object's color in SIPLACE Pro Desk.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public System.Drawing.Color Color
		{
			get
			{
				return _fieldColor;
			}
			set
			{
				// System.Drawing.Color.Equals compares more than the ARGB value. A named color and
				// an ARGB-built color with the same channels are unequal, so such an assignment
				// still calls set_Color and adds a rollback entry.
				if (_fieldColor.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
							// The rollback entry stores the Color struct that was in the field,
							// and Undo casts it back to System.Drawing.Color.
							RollbackManager.Set(_fieldColor, PropertyId.GridPanelType_Color, this);
							_fieldColor = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:System.Drawing.Color Color: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Size of a package in X
		/// </summary>
		[RangeValue(0.000000, 99999.000000)]
		[DefaultValue(4)]
		[Documentation("Size of a package in X")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double PackageSizeX
		{
			get
			{
				return _fieldPackageSizeX;
			}
			// Package size X uses the same setter flow. Its RangeValue of 0 to 99999 is
			// declarative only.
			set
			{
				if (_fieldPackageSizeX.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_PackageSizeX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldPackageSizeX, PropertyId.GridPanelType_PackageSizeX, this);
							_fieldPackageSizeX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double PackageSizeX: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Size of the package itself in Y direction.
		/// </summary>
		[RangeValue(0.000000, 99999.000000)]
		[DefaultValue(4)]
		[Documentation("Size of the package itself in Y direction.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double PackageSizeY
		{
			get
			{
				return _fieldPackageSizeY;
			}
			// Package size Y uses the same flow with PropertyId.GridPanelType_PackageSizeY, the id
			// Undo switches on to restore it.
			set
			{
				if (_fieldPackageSizeY.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_PackageSizeY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldPackageSizeY, PropertyId.GridPanelType_PackageSizeY, this);
							_fieldPackageSizeY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double PackageSizeY: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Determines the position correction method the station will use to correct the component positions while placing.
		/// </summary>
		[DefaultValue(ProxyBizTypes.PositionCorrectionMethod.Undefined)]
		[Documentation("Determines the position correction method the station will use to correct the component positions while placing.")]
		[Model(true)]
		public ProxyBizTypes.PositionCorrectionMethod CorrectionMethod
		{
			get
			{
				return _fieldCorrectionMethod;
			}
			set
			{
				if (_fieldCorrectionMethod.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							// The enum goes to the service as an int, but the rollback entry keeps
							// the enum value itself, which Undo casts back to
							// PositionCorrectionMethod.
							GetChannel().set_CorrectionMethod_Int(OID, ParentId, ServerObjectId, (int)value);
							RollbackManager.Set(_fieldCorrectionMethod, PropertyId.GridPanelType_CorrectionMethod, this);
							_fieldCorrectionMethod = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:ProxyBizTypes.PositionCorrectionMethod CorrectionMethod: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Defines all fiducials of the grid panel type
		/// </summary>
		[Documentation("Defines all fiducials of the grid panel type")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public FiducialList Fiducials
		{
			// Read-only. The reference is replaced only by LoadData and the notification handlers,
			// and it is null when no fiducial list was loaded.
			get { return _fieldFiducials; }
		}
		/// <summary>
		/// Determines whether the grid panel type is shown transparent in SIPLACE Pro Desk.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Determines whether the grid panel type is shown transparent in SIPLACE Pro Desk.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool Transparent
		{
			get
			{
				return _fieldTransparent;
			}
			// Transparent is a bool handled by the same flow. Assigning the current value does
			// nothing.
			set
			{
				if (_fieldTransparent.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_Transparent(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldTransparent, PropertyId.GridPanelType_Transparent, this);
							_fieldTransparent = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:bool Transparent: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// The level of transparency. Is evaluated if Transparent property is set to true.
		/// </summary>
		[RangeValue(0.000000, 100.000000)]
		[DefaultValue(50)]
		[Documentation("The level of transparency. Is evaluated if Transparent property is set to true.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int TransparencyLevel
		{
			get
			{
				return _fieldTransparencyLevel;
			}
			// TransparencyLevel is an int. Values outside 0 to 100 are not refused here and go to
			// the service unchanged.
			set
			{
				if (_fieldTransparencyLevel.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_TransparencyLevel(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldTransparencyLevel, PropertyId.GridPanelType_TransparencyLevel, this);
							_fieldTransparencyLevel = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:int TransparencyLevel: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Map of package types
		/// </summary>
		[Documentation("Map of package types")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("char", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Char)]
		[CollectionType("GridPackageType", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<char, GridPackageType> PackageTypes
		{
			// Returns the live dictionary instance. On a non-resource object, its change events
			// are wired to the three OnPackageTypes handlers above.
			get { return _fieldPackageTypes; }
		}
		/// <summary>
		/// Defines the distribution of the package types on the grid panel type.
		/// </summary>
		[Documentation("Defines the distribution of the package types on the grid panel type.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public GridPackageMap PackageArray
		{
			// Package map sub-object. It is null when none was loaded, or after a delete
			// notification matched its OID.
			get { return _fieldPackageArray; }
		}
		/// <summary>
		/// Defines the shape of the grid outline
		/// </summary>
		[DefaultValue(ProxyBizTypes.GridOutlineShape.Undefined)]
		[Documentation("Defines the shape of the grid outline")]
		[Model(true)]
		public ProxyBizTypes.GridOutlineShape Shape
		{
			get
			{
				return _fieldShape;
			}
			// Shape is sent as an int through set_Shape_Int, while the rollback entry keeps the
			// GridOutlineShape value.
			set
			{
				if (_fieldShape.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_Shape_Int(OID, ParentId, ServerObjectId, (int)value);
							RollbackManager.Set(_fieldShape, PropertyId.GridPanelType_Shape, this);
							_fieldShape = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:ProxyBizTypes.GridOutlineShape Shape: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Size of the outline shape in X direction.
		/// </summary>
		[RangeValue(0.000000, 2000.000000)]
		[DefaultValue(0)]
		[Documentation("Size of the outline shape in X direction.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OutlineSizeX
		{
			get
			{
				return _fieldOutlineSizeX;
			}
			// OutlineSizeX has a narrower declared range, 0 to 2000, which the setter does not
			// check.
			set
			{
				if (_fieldOutlineSizeX.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_OutlineSizeX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOutlineSizeX, PropertyId.GridPanelType_OutlineSizeX, this);
							_fieldOutlineSizeX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double OutlineSizeX: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Size of the outline shape in Y direction.
		/// </summary>
		[RangeValue(0.000000, 2000.000000)]
		[DefaultValue(0)]
		[Documentation("Size of the outline shape in Y direction.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OutlineSizeY
		{
			get
			{
				return _fieldOutlineSizeY;
			}
			// OutlineSizeY mirrors OutlineSizeX with its own channel method and PropertyId.
			set
			{
				if (_fieldOutlineSizeY.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_OutlineSizeY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOutlineSizeY, PropertyId.GridPanelType_OutlineSizeY, this);
							_fieldOutlineSizeY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double OutlineSizeY: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Shifts the package array by an X offset
		/// </summary>
		[RangeValue(-2000.000000, 2000.000000)]
		[DefaultValue(0)]
		[Documentation("Shifts the package array by an X offset")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double PackageArrayOffsetX
		{
			get
			{
				return _fieldPackageArrayOffsetX;
			}
			// PackageArrayOffsetX may be negative; its declared range is -2000 to 2000.
			set
			{
				if (_fieldPackageArrayOffsetX.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_PackageArrayOffsetX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldPackageArrayOffsetX, PropertyId.GridPanelType_PackageArrayOffsetX, this);
							_fieldPackageArrayOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double PackageArrayOffsetX: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Shifts the package array by an Y offset
		/// </summary>
		[RangeValue(-2000.000000, 2000.000000)]
		[DefaultValue(0)]
		[Documentation("Shifts the package array by an Y offset")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double PackageArrayOffsetY
		{
			get
			{
				return _fieldPackageArrayOffsetY;
			}
			// PackageArrayOffsetY mirrors the X offset, with its own PropertyId for rollback and
			// Undo.
			set
			{
				if (_fieldPackageArrayOffsetY.Equals(value))
				{
					return;
				}

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_PackageArrayOffsetY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldPackageArrayOffsetY, PropertyId.GridPanelType_PackageArrayOffsetY, this);
							_fieldPackageArrayOffsetY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:double PackageArrayOffsetY: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// List of fiducial placements which are used for height measurement and not for vision system.
		/// </summary>
		[Documentation("List of fiducial placements which are used for height measurement and not for vision system.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public FiducialList HeightMeasurementPoints
		{
			// Height measurement points are a second FiducialList that is loaded, replaced and
			// searched independently of Fiducials.
			get { return _fieldHeightMeasurementPoints; }
		}

		/// <summary>
		/// Name has no backing field and is marked Model(false). Every get and every set is a
		/// service round-trip.
		/// </summary>
		[Model(false)]
		public string Name
		{
			get
			{
				// strResult starts as null and is returned as it is if the loop ends without a
				// successful call.
				string strResult = null;
				int nAttempts = 0;
				while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
							continue;
						}

						strResult = GetChannel().get_Name(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException Exp)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (SocketException Exp)
					{
						//In the case of using local WSDualHttpBinding we get a socket exception
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (Exception exp)
					{
						Logger.DoLog("GridPanelType:string Name: Got exception!", Logger.LogLevel.ERROR, exp);
						throw;
					}
				}
				return strResult;
			}
			// The Name setter has no equality check and passes nothing to RollbackManager. Each
			// assignment, even of the current name, goes to the service.
			set
			{
				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							GetChannel().set_Name(OID, ParentId, ServerObjectId, value);

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (Exception exp)
						{
							Logger.DoLog("GridPanelType:string Name: Got exception!", Logger.LogLevel.ERROR, exp);
							throw;
						}
					}
					objTransactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// SizeX is computed by the service and fetched on every read. Nothing is cached locally,
		/// and 0 is returned if no call succeeds.
		/// </summary>
		[Model(false)]
		public double SizeX
		{
			get
			{
				double dResult = 0;
				int nAttempts = 0;
				while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
							continue;
						}

						dResult = (double)GetChannel().get_SizeX(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException Exp)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (SocketException Exp)
					{
						//In the case of using local WSDualHttpBinding we get a socket exception
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (Exception exp)
					{
						Logger.DoLog("GridPanelType:double SizeX: Got exception!", Logger.LogLevel.ERROR, exp);
						throw;
					}
				}
				return dResult;
			}
		}

		/// <summary>
		/// SizeY behaves like SizeX, calling get_SizeY on each read.
		/// </summary>
		[Model(false)]
		public double SizeY
		{
			get
			{
				double dResult = 0;
				int nAttempts = 0;
				while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
							continue;
						}

						dResult = (double)GetChannel().get_SizeY(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException Exp)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (SocketException Exp)
					{
						//In the case of using local WSDualHttpBinding we get a socket exception
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (Exception exp)
					{
						Logger.DoLog("GridPanelType:double SizeY: Got exception!", Logger.LogLevel.ERROR, exp);
						throw;
					}
				}
				return dResult;
			}
		}

		/// <summary>
		/// Number of rows (m) in this matrix. Rows represent Packages with respect to the y-Axis.
		/// </summary>
		[RangeValue(1, 999999)]
		[DefaultValue(1)]
		[Documentation("Number of rows (m) in this matrix. Rows represent Packages with respect to the y-Axis.")]
		[Model(false)]
		public int Rows
		{
			// The row count is read from the service on each access and has no setter here.
			// nResult starts at 0 and is returned as it is if no call succeeds.
			get
			{
				int nResult = 0;
				int nAttempts = 0;
				while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
							continue;
						}

						nResult = GetChannel().get_Rows(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException Exp)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (SocketException Exp)
					{
						//In the case of using local WSDualHttpBinding we get a socket exception
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (Exception exp)
					{
						Logger.DoLog("GridPanelType:int Rows: Got exception!", Logger.LogLevel.ERROR, exp);
						throw;
					}
				}
				return nResult;
			}
		}

		/// <summary>
		/// Number of columns (n) in this matrix. Rows represent Packages with respect to the x-Axis.
		/// </summary>
		[RangeValue(1, 999999)]
		[DefaultValue(1)]
		[Documentation("Number of columns (n) in this matrix. Rows represent Packages with respect to the x-Axis.")]
		[Model(false)]
		public int Columns
		{
			// The column count uses the same fetch-on-read pattern as Rows, calling get_Columns.
			get
			{
				int nResult = 0;
				int nAttempts = 0;
				while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
							continue;
						}

						nResult = GetChannel().get_Columns(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException Exp)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (SocketException Exp)
					{
						//In the case of using local WSDualHttpBinding we get a socket exception
						ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
					}
					catch (Exception exp)
					{
						Logger.DoLog("GridPanelType:int Columns: Got exception!", Logger.LogLevel.ERROR, exp);
						throw;
					}
				}
				return nResult;
			}
		}

		/// <summary>
		/// Asks the service which package type sits at a grid cell and what its offsets are. The
		/// inputs are copied into temporaries, and the results return through ref arguments. They
		/// are then turned into a proxy object and the out parameters.
		/// </summary>
		public void GetPackage(int lRow,int lColumn,out GridPackageType packageType,out double dOffsetX,out double dOffsetY)
		{
			try
			{
				int lRowTemp = lRow;
				int lColumnTemp = lColumn;
				DataContractProxy.GridPackageType packageTypeTemp = null;
				double dOffsetXTemp = 0;
				double dOffsetYTemp = 0;
				// The out parameters are assigned first, so they hold definite values on a normal
				// return even when the loop ends without a successful call.
				packageType = null;
				dOffsetX = 0;
				dOffsetY = 0;

				using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
				{
					int nAttempts = 0;
					while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
								continue;
							}

							// Row and column go by value and the three results by ref. This loop
							// has no catch for other exception types; those reach the outer catch,
							// which logs them and rethrows.
							GetChannel().GetPackage(OID, ParentId, ServerObjectId, lRowTemp, lColumnTemp, ref packageTypeTemp, ref dOffsetXTemp, ref dOffsetYTemp);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException Exp)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
						catch (SocketException Exp)
						{
							//In the case of using local WSDualHttpBinding we get a socket exception
							ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
						}
					}

					// A package type is turned into a proxy only when ServerParentNamed exists and
					// the service returned one. Otherwise packageType stays null while the offsets
					// are still copied.
					if (ServerParentNamed != null && packageTypeTemp != null)
					{
						packageType = ObjectInstanceHelper.GetOrCreateNonserver<DataContractProxy.GridPackageType, GridPackageType>(SessionInstance, packageTypeTemp, this, false);
					}
					dOffsetX = (double) dOffsetXTemp;
					dOffsetY = (double)dOffsetYTemp;
					objTransactionScope.Commit();
				}
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.GetPackage(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}

		/// <summary>
		/// Tells the service that this object's association changed, sending _aid as an int. Only
		/// the retry loop surrounds the call, with no TransactionScope.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GridPanelType.OnUpdatedAssociation()");
			}

			int nAttempts = 0;
			while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
						continue;
					}

					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException Exp)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (SocketException Exp)
				{
					//In the case of using local WSDualHttpBinding we get a socket exception
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, Exp, SessionInstance);
				}
				catch (Exception exp)
				{
					Logger.DoLog("GridPanelType.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, exp);
					throw;
				}
			}
		}
		/// <summary>
		/// The channel is looked up by the contract name string and the session, so each object
		/// talks to the service of its own SessionInstance.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGridPanelType GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGridPanelType>("IGridPanelType", SessionInstance);
		}
		/// <summary>
		/// IProxy hands out the service channel rather than this object.
		/// </summary>
		object IProxy.GetProxy() { return GetChannel(); }

		/// <summary>
		/// Create notifications are dispatched on the association id. For the three single
		/// sub-objects, a child is created only when the field is null or its OID is 0, so a child
		/// already loaded with a real OID is kept.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			switch ((AssociationId)notificationCreate.AID_Int)
			{
				case AssociationId.GridPanelType_m_spFiducials:
					if (_fieldFiducials == null || _fieldFiducials.OID == 0)
					{
						_fieldFiducials = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.GridPanelType_m_spPackageTypes:
					// Package-type creations are passed to the dictionary, which must already
					// exist when the notification arrives.
					_fieldPackageTypes.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.GridPanelType_m_spPackageArray:
					if (_fieldPackageArray == null || _fieldPackageArray.OID == 0)
					{
						_fieldPackageArray = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<GridPackageMap>(SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.GridPanelType_m_spHeightMeasurementPoints:
					if (_fieldHeightMeasurementPoints == null || _fieldHeightMeasurementPoints.OID == 0)
					{
						_fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(SessionInstance, notificationCreate, this);
					}
					break;
				default:
					// Association ids not listed here go to OnCustomProcessCreateNotification.
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}
		/// <summary>
		/// Delete notifications are matched by OID against each sub-object in turn: Fiducials, the
		/// package-type dictionary, PackageArray, HeightMeasurementPoints, then the custom hook.
		/// The first match ends the search with true.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if ((_fieldFiducials != null))
			{
				// A matching child is first removed from ServerParentNamed when there is one, then
				// the field is cleared, so the Find methods no longer reach it.
				if (_fieldFiducials.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldFiducials);
					}
					_fieldFiducials = null;
					return true;
				}
			}
			// The dictionary checks its own entries for the OID and reports whether it handled the
			// deletion.
			if (_fieldPackageTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if ((_fieldPackageArray != null))
			{
				if (_fieldPackageArray.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldPackageArray);
					}
					_fieldPackageArray = null;
					return true;
				}
			}
			if ((_fieldHeightMeasurementPoints != null))
			{
				if (_fieldHeightMeasurementPoints.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldHeightMeasurementPoints);
					}
					_fieldHeightMeasurementPoints = null;
					return true;
				}
			}
			// If no sub-object matched, the result comes from
			// OnCustomProcessDeleteSubObjectNotification.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		/// <summary>
		/// An update notification may carry several packets. They are applied in order, each keyed
		/// by its property id, with the packet version passed along with a reference to the backing
		/// field.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int nPacketVersion = packet.Version;
				switch((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.GridPanelType_RowPitch:
						// packet.NewValue is unboxed to the field's exact type. A value of another
						// type throws InvalidCastException, and the remaining packets are not
						// applied.
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_RowPitch, nPacketVersion, ref _fieldRowPitch, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_ColumnPitch:
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_ColumnPitch, nPacketVersion, ref _fieldColumnPitch, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_Color:
						// Color is read from the packet's ColorValue member instead of NewValue
						// and assigned directly, with no version passed.
						_fieldColor = packet.ColorValue;
						break;
					case PropertyId.GridPanelType_PackageSizeX:
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_PackageSizeX, nPacketVersion, ref _fieldPackageSizeX, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_PackageSizeY:
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_PackageSizeY, nPacketVersion, ref _fieldPackageSizeY, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_CorrectionMethod:
						SetVersionAndUpdate<ProxyBizTypes.PositionCorrectionMethod>(PropertyId.GridPanelType_CorrectionMethod, nPacketVersion, ref _fieldCorrectionMethod, (ProxyBizTypes.PositionCorrectionMethod)packet.NewValue);
						break;
					case PropertyId.GridPanelType_Fiducials:
						// A sub-object packet replaces the whole Fiducials reference through the
						// same versioned update used for scalars.
						SetVersionAndUpdate<FiducialList>(PropertyId.GridPanelType_Fiducials, nPacketVersion, ref _fieldFiducials, (FiducialList)packet.NewValue);
						break;
					case PropertyId.GridPanelType_Transparent:
						SetVersionAndUpdate<bool>(PropertyId.GridPanelType_Transparent, nPacketVersion, ref _fieldTransparent, (bool)packet.NewValue);
						break;
					case PropertyId.GridPanelType_TransparencyLevel:
						SetVersionAndUpdate<int>(PropertyId.GridPanelType_TransparencyLevel, nPacketVersion, ref _fieldTransparencyLevel, (int)packet.NewValue);
						break;

					case PropertyId.GridPanelType_PackageArray:
						SetVersionAndUpdate<GridPackageMap>(PropertyId.GridPanelType_PackageArray, nPacketVersion, ref _fieldPackageArray, (GridPackageMap)packet.NewValue);
						break;
					case PropertyId.GridPanelType_Shape:
						SetVersionAndUpdate<ProxyBizTypes.GridOutlineShape>(PropertyId.GridPanelType_Shape, nPacketVersion, ref _fieldShape, (ProxyBizTypes.GridOutlineShape)packet.NewValue);
						break;
					case PropertyId.GridPanelType_OutlineSizeX:
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_OutlineSizeX, nPacketVersion, ref _fieldOutlineSizeX, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_OutlineSizeY:
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_OutlineSizeY, nPacketVersion, ref _fieldOutlineSizeY, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_PackageArrayOffsetX:
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_PackageArrayOffsetX, nPacketVersion, ref _fieldPackageArrayOffsetX, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_PackageArrayOffsetY:
						SetVersionAndUpdate<double>(PropertyId.GridPanelType_PackageArrayOffsetY, nPacketVersion, ref _fieldPackageArrayOffsetY, (double)packet.NewValue);
						break;
					case PropertyId.GridPanelType_HeightMeasurementPoints:
						SetVersionAndUpdate<FiducialList>(PropertyId.GridPanelType_HeightMeasurementPoints, nPacketVersion, ref _fieldHeightMeasurementPoints, (FiducialList)packet.NewValue);
						break;
					default:
						// Property ids not listed, including PackageTypes, go to
						// OnCustomProcessUpdateNotification.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		/// <summary>
		/// Public wrapper around InternalFindObject that adds debug and result logging. The finally
		/// block also runs when the search throws. In that case it logs that nothing was found
		/// before the exception propagates.
		/// </summary>
		public override IObject FindObject(Int32 nOid)
		{
			IObject objResult = null;

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GridPanelType[{1}]:FindObject({0})", nOid, OID);

			try
			{
				objResult = InternalFindObject(nOid);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.FindObject(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
			finally
			{
				if(objResult != null)
				{
					Logger.DoLog("GridPanelType[{2}].FindObject({0}) found object type: {1}", nOid, objResult.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("GridPanelType[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return objResult;
		}
		
		/// <summary>
		/// This method will try to find object by its OID. It will search the current server object as well as deep search. 
		/// </summary>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			// Same wrapper shape as FindObject, delegating to InternalFindObjectDeep and logging
			// in finally.
			IObject objResult = null;

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GridPanelType[{1}]:FindObjectDeep({0})", nOid, OID);

			try
			{
				objResult = InternalFindObjectDeep(nOid);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
			finally
			{
				if(objResult != null)
				{
					Logger.DoLog("GridPanelType[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objResult.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("GridPanelType[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return objResult;
		}
		
		/// <summary>
		/// Finds all direct child objects including resource objects. 
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try block. A null dictionary therefore throws
			// ArgumentNullException without the error log and before the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) 
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GridPanelType[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
			finally
			{
				// The logged count is the size of the whole dictionary, which can include entries
				// that were there before this call.
				Logger.DoLog("GridPanelType[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		
		/// <summary>
		/// Finds all sub object children (excluding resouce objects) which are NOT associated with a server object (and are not the source of an association). 
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// childObjects must be non-null because the internal walk adds to it in place.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}

		/// <summary>
		/// Find an server object (object that is associated in hierarchy) by its server object id. 
		/// </summary>
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			// Wrapper around InternalFindServerObject, which searches only the sub-objects and not
			// this object itself.
			IObject objResult = null;

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GridPanelType[{1}]:FindServerObject({0})", nServerObjectId, OID);

			try
			{
				objResult = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
			finally
			{
				if(objResult != null)
				{
					Logger.DoLog("GridPanelType[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objResult.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("GridPanelType[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return objResult;
		}
		
		public override Boolean IsReferencedInHierarchy(Int32 nOid)
		{
			// Wrapper around InternalIsReferencedInHierarchy. The finally block logs the result,
			// which is still false if the search threw.
			bool bIsReferencedInHierarchy = false;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GridPanelType[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			
			try
			{
				 bIsReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
			finally
			{
				Logger.DoLog("GridPanelType[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferencedInHierarchy, OID);
			}
			return bIsReferencedInHierarchy;
		}

		#region IUndo Members

		/// <summary>
		/// Applies one recorded property change to the local field without contacting the service,
		/// then stores the replaced value back into the operation. Because it swaps, applying the
		/// same operation twice restores the starting value. Example: RowPitch is 7 and the
		/// operation holds 5; afterwards the field is 5 and op.Value is 7.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// Any later elements of the operation are left untouched by this method.
			UndoProperty op = operation[0]; //only one property will be set at a time............
			PropertyId id = op.Id;
			object value = op.Value;

			switch(id)
			{
				case PropertyId.GridPanelType_RowPitch:
					// The log shows the current field value first and the value being restored
					// second.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRowPitch + "] Orig Value = [" + value + "].", "Undo");
					// The current value is boxed into a local before being overwritten so it can
					// become the operation's new value.
					object objRowPitch = _fieldRowPitch;
					// The cast needs a boxed double. The setter passes the double _fieldRowPitch
					// to RollbackManager.Set for this id.
					_fieldRowPitch = (double)value;
					value = objRowPitch;
					break;
				case PropertyId.GridPanelType_ColumnPitch:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldColumnPitch + "] Orig Value = [" + value + "].", "Undo");
					object objColumnPitch = _fieldColumnPitch;
					_fieldColumnPitch = (double)value;
					value = objColumnPitch;
					break;
				case PropertyId.GridPanelType_Color:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
					object objColor = _fieldColor;
					_fieldColor = (System.Drawing.Color)value;
					value = objColor;
					break;
				case PropertyId.GridPanelType_PackageSizeX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPackageSizeX + "] Orig Value = [" + value + "].", "Undo");
					object objPackageSizeX = _fieldPackageSizeX;
					_fieldPackageSizeX = (double)value;
					value = objPackageSizeX;
					break;
				case PropertyId.GridPanelType_PackageSizeY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPackageSizeY + "] Orig Value = [" + value + "].", "Undo");
					object objPackageSizeY = _fieldPackageSizeY;
					_fieldPackageSizeY = (double)value;
					value = objPackageSizeY;
					break;
				case PropertyId.GridPanelType_CorrectionMethod:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCorrectionMethod + "] Orig Value = [" + value + "].", "Undo");
					object objCorrectionMethod = _fieldCorrectionMethod;
					// Enum ids are cast back to the enum type, matching the enum value, not the
					// int, that the setter recorded.
					_fieldCorrectionMethod = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PositionCorrectionMethod)value;
					value = objCorrectionMethod;
					break;
				case PropertyId.GridPanelType_Transparent:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTransparent + "] Orig Value = [" + value + "].", "Undo");
					object objTransparent = _fieldTransparent;
					_fieldTransparent = (bool)value;
					value = objTransparent;
					break;
				case PropertyId.GridPanelType_TransparencyLevel:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTransparencyLevel + "] Orig Value = [" + value + "].", "Undo");
					object objTransparencyLevel = _fieldTransparencyLevel;
					_fieldTransparencyLevel = (int)value;
					value = objTransparencyLevel;
					break;
				case PropertyId.GridPanelType_Shape:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldShape + "] Orig Value = [" + value + "].", "Undo");
					object objShape = _fieldShape;
					_fieldShape = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GridOutlineShape)value;
					value = objShape;
					break;
				case PropertyId.GridPanelType_OutlineSizeX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOutlineSizeX + "] Orig Value = [" + value + "].", "Undo");
					object objOutlineSizeX = _fieldOutlineSizeX;
					_fieldOutlineSizeX = (double)value;
					value = objOutlineSizeX;
					break;
				case PropertyId.GridPanelType_OutlineSizeY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOutlineSizeY + "] Orig Value = [" + value + "].", "Undo");
					object objOutlineSizeY = _fieldOutlineSizeY;
					_fieldOutlineSizeY = (double)value;
					value = objOutlineSizeY;
					break;
				case PropertyId.GridPanelType_PackageArrayOffsetX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPackageArrayOffsetX + "] Orig Value = [" + value + "].", "Undo");
					object objPackageArrayOffsetX = _fieldPackageArrayOffsetX;
					_fieldPackageArrayOffsetX = (double)value;
					value = objPackageArrayOffsetX;
					break;
				case PropertyId.GridPanelType_PackageArrayOffsetY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPackageArrayOffsetY + "] Orig Value = [" + value + "].", "Undo");
					object objPackageArrayOffsetY = _fieldPackageArrayOffsetY;
					_fieldPackageArrayOffsetY = (double)value;
					value = objPackageArrayOffsetY;
					break;
				default:
					// Ids without a case here, such as the sub-object properties, go to
					// OnCustomUndo, whose return value becomes the operation's value.
					value = OnCustomUndo(id, value);
					break;
			}
			// Writing the swapped value back is what lets a second application reverse the first.
			op.Value = value;
		}

		#endregion

		/// <summary>
		/// Depth-first search by OID. It checks this object first, then for each sub-object in
		/// order its subtree and then the sub-object itself, then the custom hook. The first hit
		/// wins, so an OID found in two places resolves to the earlier one.
		/// </summary>
		public override IObject InternalFindObject(Int32 nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				IObject objFoundObject = null;
				if ( _fieldFiducials != null)
				{
					// The child's subtree is searched before the child's own OID is compared.
					objFoundObject = _fieldFiducials.InternalFindObject(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldFiducials.OID == nOid)
						return _fieldFiducials;
				}
				if ( _fieldPackageTypes != null)
				{
					objFoundObject = _fieldPackageTypes.InternalFindObject(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldPackageTypes.OID == nOid)
						return _fieldPackageTypes;
				}
				if ( _fieldPackageArray != null)
				{
					objFoundObject = _fieldPackageArray.InternalFindObject(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldPackageArray.OID == nOid)
						return _fieldPackageArray;
				}
				if ( _fieldHeightMeasurementPoints != null)
				{
					objFoundObject = _fieldHeightMeasurementPoints.InternalFindObject(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldHeightMeasurementPoints.OID == nOid)
						return _fieldHeightMeasurementPoints;
				}
				// When nothing matched in the four sub-objects, the result is whatever
				// OnInternalFindObject returns, null included.
				objFoundObject = OnInternalFindObject(nOid);
				return objFoundObject;
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}

		/// <summary>
		/// Deep variant with the same order and first-hit rule, calling InternalFindObjectDeep on
		/// each child.
		/// </summary>
		public override IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
				IObject objFoundObject = null;
				if (OID == nOid)
				{
					return this;
				}
				if ( _fieldFiducials != null)
				{
					objFoundObject = _fieldFiducials.InternalFindObjectDeep(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldFiducials.OID == nOid)
						return _fieldFiducials;
				}
				if ( _fieldPackageTypes != null)
				{
					objFoundObject = _fieldPackageTypes.InternalFindObjectDeep(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldPackageTypes.OID == nOid)
						return _fieldPackageTypes;
				}
				if ( _fieldPackageArray != null)
				{
					objFoundObject = _fieldPackageArray.InternalFindObjectDeep(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldPackageArray.OID == nOid)
						return _fieldPackageArray;
				}
				if ( _fieldHeightMeasurementPoints != null)
				{
					objFoundObject = _fieldHeightMeasurementPoints.InternalFindObjectDeep(nOid);
					if (objFoundObject != null)
						return objFoundObject;
					if (_fieldHeightMeasurementPoints.OID == nOid)
						return _fieldHeightMeasurementPoints;
				}
				objFoundObject = OnInternalFindObjectDeep(nOid);
				return objFoundObject;
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}

		/// <summary>
		/// Only children are searched, in the same order as the other walks. This object's own ids
		/// are not compared.
		/// </summary>
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
				IObject objFoundObject = null;
				if ( _fieldFiducials != null)
				{
					objFoundObject = _fieldFiducials.InternalFindServerObject(nServerObjectId);
					if (objFoundObject != null)
						return objFoundObject;
				}
				if ( _fieldPackageTypes != null)
				{
					objFoundObject = _fieldPackageTypes.InternalFindServerObject(nServerObjectId);
					if (objFoundObject != null)
						return objFoundObject;
				}
				if ( _fieldPackageArray != null)
				{
					objFoundObject = _fieldPackageArray.InternalFindServerObject(nServerObjectId);
					if (objFoundObject != null)
						return objFoundObject;
				}
				if ( _fieldHeightMeasurementPoints != null)
				{
					objFoundObject = _fieldHeightMeasurementPoints.InternalFindServerObject(nServerObjectId);
					if (objFoundObject != null)
						return objFoundObject;
				}
				objFoundObject = OnInternalFindServerObject(nServerObjectId);
				return objFoundObject;
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}
		
		/// <summary>
		/// Finds all effective child server objects.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded,int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// nHierarchyLevel is a value parameter, so the increment gives each child level
				// plus one without changing the caller's variable. Example: called with 2, each
				// child walk receives 3.
				nHierarchyLevel++;
				// Resource objects are skipped, so their subtrees add nothing to
				// dictServerObjects.
				if (_fieldFiducials != null && _fieldFiducials.IsResourceObject == false)
				{
					_fieldFiducials.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldPackageTypes != null && _fieldPackageTypes.IsResourceObject == false)
				{
					_fieldPackageTypes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldPackageArray != null && _fieldPackageArray.IsResourceObject == false)
				{
					_fieldPackageArray.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldHeightMeasurementPoints != null && _fieldHeightMeasurementPoints.IsResourceObject == false)
				{
					_fieldHeightMeasurementPoints.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}

		/// <summary>
		/// Finds all direct sub object children. 
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object adds itself before its children, so the list comes out in pre-order.
				childObjects.Add(this);
				// Children that are resource objects or named objects are neither descended into
				// nor added.
				if (_fieldFiducials != null && _fieldFiducials.IsResourceObject == false && _fieldFiducials.IsNamedObject == false )
				{
					_fieldFiducials.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldPackageTypes != null && _fieldPackageTypes.IsResourceObject == false && _fieldPackageTypes.IsNamedObject == false )
				{
					_fieldPackageTypes.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldPackageArray != null && _fieldPackageArray.IsResourceObject == false && _fieldPackageArray.IsNamedObject == false )
				{
					_fieldPackageArray.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldHeightMeasurementPoints != null && _fieldHeightMeasurementPoints.IsResourceObject == false && _fieldHeightMeasurementPoints.IsNamedObject == false )
				{
					_fieldHeightMeasurementPoints.InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}

		/// <summary>
		/// Same traversal as InternalFindObject, but it only answers whether the OID occurs,
		/// returning true at the first hit.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(Int32 nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}
				if ( _fieldFiducials != null)
				{
					if(_fieldFiducials.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldFiducials.OID == nOid)
						return true;
				}
				if ( _fieldPackageTypes != null)
				{
					if(_fieldPackageTypes.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldPackageTypes.OID == nOid)
						return true;
				}
				if ( _fieldPackageArray != null)
				{
					if(_fieldPackageArray.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldPackageArray.OID == nOid)
						return true;
				}
				if ( _fieldHeightMeasurementPoints != null)
				{
					if(_fieldHeightMeasurementPoints.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldHeightMeasurementPoints.OID == nOid)
						return true;
				}
				// Falls back to OnInternalIsReferencedInHierarchy when no sub-object matched.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exp)
			{
				Logger.DoLog("GridPanelType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exp);
				throw;
			}
		}
	}
}
