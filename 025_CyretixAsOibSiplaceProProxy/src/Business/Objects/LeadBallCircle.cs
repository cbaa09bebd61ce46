/*
 * Client-side proxy for a lead-ball circle whose seven primitive values (colour, reflectivity,
 * diameter, diameter tolerance, X and Y offset, brightness flag) are kept on a remote service and
 * reached through a channel looked up per session. Constructors either ask the service to create
 * the object, optionally seeded with initial values, or wrap data, an association id or a create
 * notification already received for a parent. Data from the service goes through LoadData, which
 * maps negative OIDs, copies fields and registers the object in the session cache. Setters push a
 * change to the service, record the old value with the rollback manager and only then update the
 * local field, inside a session transaction. Undo swaps a recorded value back locally, and
 * ProcessUpdateNotification applies changes pushed by the service. Remote calls share one retry
 * loop driven by the session's alive flag and retry limit.
 */
#region "using" statements

using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Serializable, and re-attached to a session after deserialization through
	/// IDeserializationCallback; IProxy and IUndo are implemented explicitly, so GetProxy and Undo
	/// are reachable only through those interface types.
	/// </summary>
	[Serializable]
	public sealed class LeadBallCircle : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
	{
		/// <summary>
		/// Holds default(Color) until LoadData, a notification or the setter writes it.
		/// </summary>
		private System.Drawing.Color _fieldColor;
		/// <summary>
		/// The start values of these fields match the DefaultValue attributes of their properties
		/// (-1, 0.25, 0.005, 0, 0 and true) and stay until LoadData, a notification or a setter
		/// overwrites them.
		/// </summary>
		private int _fieldReflectivity = -1;
		private double _fieldDiameter = 0.25;
		private double _fieldDiameterTol = 0.005;
		private double _fieldOffsetX = 0d;
		private double _fieldOffsetY = 0d;
		private bool _fieldFeatureIsBright = true;

		/// <summary>
		/// Creates the object on the service with initial values; it passes no session to the base
		/// constructor, unlike the overload that takes one, but otherwise follows the same steps.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadBallCircle(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LeadBallCircle(Color? objColor, int? nReflectivity, Double? dDiameter, Double? dDiameterTol, Double? dOffsetX, Double? dOffsetY, bool? bFeatureIsBright)
		{
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle(objColor,nReflectivity,dDiameter,dDiameterTol,dOffsetX,dOffsetY,bFeatureIsBright)"); }
			// Creation runs inside a session transaction that is committed after the retry loop;
			// an exception rethrown from the loop leaves the using block without Commit, and only
			// disposal runs.
			using (TransactionScope trans = new TransactionScope(SessionInstance))
			{
				// The loop header never increments ii; it changes only through the ref argument of
				// ForceCheckAlive and HandleCommunicationError, so those helpers decide how many
				// passes run before the limit ends the loop.
				for(int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					try
						{
						// While the session is marked not alive and is not initializing, nothing
						// is sent; the helper is asked to probe the service and the pass starts
						// over.
						if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
							continue;
						}	
						{
// Only arguments that carry a value are copied into the contract object; a null argument leaves
// that member at whatever the contract type holds. Example: null for dDiameter and 0.01 for
// dDiameterTol sets DiameterTol alone.
Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle();
 {
if (objColor != null) {data.Color = objColor.Value;}
			}
 {
if (nReflectivity != null) {data.Reflectivity = nReflectivity.Value;}
			}
 {
if (dDiameter != null) {data.Diameter = dDiameter.Value;}
			}
 {
if (dDiameterTol != null) {data.DiameterTol = dDiameterTol.Value;}
			}
 {
if (dOffsetX != null) {data.OffsetX = dOffsetX.Value;}
			}
 {
if (dOffsetY != null) {data.OffsetY = dOffsetY.Value;}
			}
 {
if (bFeatureIsBright != null) {data.FeatureIsBright = bFeatureIsBright.Value;}
			}
 // The service returns the created object and LoadData takes its OID and fields from that reply,
 // so the local fields end up as the service stored them, not as the arguments were given.
 LoadData(GetChannel().CreateWithInitialData(data)); }
						// A successful call marks the session alive again, so later calls skip the
						// probe.
						SessionInstance.IsServiceAlive = true;
						break;
						}	
					catch (CommunicationException ce)
						{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
					catch (SocketException se)
						{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
					catch (Exception ex)
						{
						// Any exception other than the two communication types is logged and
						// rethrown at once, without retry, which ends construction.
						global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle(System.Drawing.Color? objColor,int? nReflectivity,double? dDiameter,double? dDiameterTol,double? dOffsetX,double? dOffsetY,bool? bFeatureIsBright): Got exception!", Logger.LogLevel.Error,ex);
						throw;
						}	
					}
				// Reached after break or after the retry counter reaches the limit; in both cases
				// the transaction is committed.
				trans.Commit();
				}
			}

		/// <summary>
		/// Same steps as the obsolete initial-value constructor, but the session is handed to the
		/// base constructor before the transaction and retry loop use SessionInstance.
		/// </summary>
		public LeadBallCircle(Color? objColor, int? nReflectivity, Double? dDiameter, Double? dDiameterTol, Double? dOffsetX, Double? dOffsetY, bool? bFeatureIsBright, ProxyArch.Objects.Session session):base(session)
		{
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle(objColor,nReflectivity,dDiameter,dDiameterTol,dOffsetX,dOffsetY,bFeatureIsBright)"); }
			using (TransactionScope trans = new TransactionScope(SessionInstance))
			{
				for(int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					try
						{
						if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
							continue;
						}	
						{
Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle();
 {
if (objColor != null) {data.Color = objColor.Value;}
			}
 {
if (nReflectivity != null) {data.Reflectivity = nReflectivity.Value;}
			}
 {
if (dDiameter != null) {data.Diameter = dDiameter.Value;}
			}
 {
if (dDiameterTol != null) {data.DiameterTol = dDiameterTol.Value;}
			}
 {
if (dOffsetX != null) {data.OffsetX = dOffsetX.Value;}
			}
 {
if (dOffsetY != null) {data.OffsetY = dOffsetY.Value;}
			}
 {
if (bFeatureIsBright != null) {data.FeatureIsBright = bFeatureIsBright.Value;}
			}
 // As in the other overload, the fields are taken from the service's reply rather than from the
 // arguments.
 LoadData(GetChannel().CreateWithInitialData(data)); }
						SessionInstance.IsServiceAlive = true;
						break;
						}	
					catch (CommunicationException ce)
						{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
					catch (SocketException se)
						{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
					catch (Exception ex)
						{
						global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle(System.Drawing.Color? objColor,int? nReflectivity,double? dDiameter,double? dDiameterTol,double? dOffsetX,double? dOffsetY,bool? bFeatureIsBright, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error,ex);
						throw;
						}	
					}
				trans.Commit();
				}
			}

		/// <summary>
		/// Runs after the formatter has filled the fields: the object is bound to the session used
		/// for deserialization, a resource object is put back into the static cache under its OID,
		/// and parent links are restored.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{		
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// The null check covers the case where no session is set for deserialization; the
			// parent fixup still runs.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			
			//Inherited Attribute fixups
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Parameterless creation on the service; unlike the initial-value constructors it opens no
		/// transaction, and every value comes back from the service through LoadData.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadBallCircle(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LeadBallCircle()
		{
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle()"); }
			for(int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
						continue;
					}	
					// Create takes no arguments, so the service alone decides the starting field
					// values.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch(CommunicationException ce)
				{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
				catch(SocketException se)
				{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
				catch(Exception ex)
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle(): Got exception!", Logger.LogLevel.Error,ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Same as the parameterless form, with the session handed to the base constructor first.
		/// </summary>
		public LeadBallCircle(ProxyArch.Objects.Session session):base(session)
		{

		if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
		{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle()"); }
		for(int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
						continue;
					}	
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
				catch (SocketException se)
				{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
				catch (Exception ex)
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error,ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps data already obtained for a parent, with no service call; it is the only internal
		/// constructor that passes true to SetParent, and it leaves _aid untouched.
		/// </summary>
		internal LeadBallCircle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
		:base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			// The object is added to the parent's sub-object cache after it has an OID from
			// LoadData.
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the previous constructor, but also records the association id under which the
		/// parent holds this object; OnUpdatedAssociation later sends that id to the service as an
		/// int.
		/// </summary>
		internal LeadBallCircle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
		:base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Built from a create notification pushed by the service: the base constructor receives
		/// the notification, and any update nested in it is applied field by field instead of
		/// through LoadData.
		/// </summary>
		internal LeadBallCircle(ProxyArch.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session):base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.LeadBallCircle);

			if (notificationCreate.NotificationUpdate != null)
			{
				// Without a nested update the fields keep their start values.
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// The object counts as loaded once the notification values are in, so a later LoadData
			// on a resource object returns early.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}		
		
		/// <summary>
		/// Creates a placeholder for an association slot: fields keep their start values and no
		/// service call is made, yet IsLoaded is set to true.
		/// </summary>
		internal LeadBallCircle(ProxyArch.Interfaces.IObject parent, AssociationId aid, ProxyArch.Objects.Session session):base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.LeadBallCircle);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Entry point used by base-class code with the general contract type; data of any other
		/// type, or null, yields null from the as-cast and is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle fullData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle;
			if (fullData != null)
			{
				LoadData(fullData);
			}

		}
		

		/// <summary>
		/// Copies service data into this proxy under LockObject, so two loads cannot interleave
		/// their field writes.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle data)
		{
			lock (LockObject)
			{
				// A resource object that is already loaded is never overwritten, so loading or
				// reloading it again changes nothing.
				if (IsLoaded && IsResourceObject)
					return;
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading LeadBallCircle with OID: {0}", data.OID);
				// IsLoaded stays false while the fields are being copied and becomes true only at
				// the end; an exception in between leaves it false.
				IsLoaded = false;
				// A negative OID is replaced by its entry in MapOids when one exists, and the
				// replacement is also written back into data. Example: data.OID -3 with
				// MapOids[-3] = 1042 gives OID 1042; -3 without an entry stays -3.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldColor = data.Color; 
				_fieldReflectivity = data.Reflectivity; 
				_fieldDiameter = data.Diameter; 
				_fieldDiameterTol = data.DiameterTol; 
				_fieldOffsetX = data.OffsetX; 
				_fieldOffsetY = data.OffsetY; 
				_fieldFeatureIsBright = data.FeatureIsBright; 
				// The object is registered as newly created before base.LoadData runs; a resource
				// object is also added to the static cache afterwards.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(ObjectType.LeadBallCircle);
				// OnLoadDataComplete runs while the lock is still held and before IsLoaded becomes
				// true.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		
		/// <summary>
		/// Fetches the current state from the service and loads it through LoadData; for a loaded
		/// resource object LoadData returns early, so the fetched values are not applied.
		/// </summary>
		public override void Reload()
		{
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle.Reload()"); }
			for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
						continue;
					}	
					// OID, ParentId and ServerObjectId together address this sub-object on the
					// service, as in every channel call in this class.
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle res = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(res);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
				catch (SocketException se)
				{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
				catch (Exception ex)
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.Reload(): Got exception!", Logger.LogLevel.Error,ex);
					throw;
				}
			}
		}
		
		#region Interface code

		#region Property Color
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		[Model(true)]
		
		[Documentation("Color of the lead.")]
		[global::System.ComponentModel.DefaultValue(null)]
		public System.Drawing.Color Color
		{
			get
			{
				return _fieldColor;
			}	
			set
			{
				// Color.Equals also compares how a colour was created, so Color.Red and
				// Color.FromArgb(255, 0, 0) count as different and the second would still be sent;
				// an equal value returns before any transaction or service call.
				if (_fieldColor.Equals(value))
					return;
				// The transaction covers the remote write and the rollback record together and is
				// committed after the loop.
				using (var trans = new TransactionScope(SessionInstance))
				{
					for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
								continue;
							}	
							
							// Order matters: the service is updated first, then the old value goes
							// to RollbackManager, then the field changes. If the call throws,
							// neither the rollback record nor the field is touched.
							GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
							// The value recorded is the field before assignment, which is what
							// Undo later swaps back in.
							RollbackManager.Set(_fieldColor, PropertyId.LeadBallCircle_Color, this);
							_fieldColor = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
						catch (SocketException se)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
						catch (Exception ex)
						{
							global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error,ex);
							throw;
						}
					}			
					trans.Commit();
				}
			}
		}
	
		#endregion

		#region Property FeatureIsBright
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		[Model(true)]
		
		[Documentation("Specifies if lead is brighter than background (contrast)")]
		[global::System.ComponentModel.DefaultValue(true)]
		public bool FeatureIsBright
		{
			get
			{
				return _fieldFeatureIsBright;
			}	
			set
			{
				if (_fieldFeatureIsBright.Equals(value))
					return;
				using (var trans = new TransactionScope(SessionInstance))
				{
					for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
								continue;
							}	
							
							// Same send, record, assign order as Color; a retry after a
							// communication error resends the same value.
							GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldFeatureIsBright, PropertyId.LeadBallCircle_FeatureIsBright, this);
							_fieldFeatureIsBright = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
						catch (SocketException se)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
						catch (Exception ex)
						{
							global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle:bool FeatureIsBright: Got exception!", Logger.LogLevel.Error,ex);
							throw;
						}
					}			
					trans.Commit();
				}
			}
		}
	
		#endregion

		#region Property Reflectivity
		/// <summary>
		/// The attribute declares -1 to 100, but the setter does no range check of its own; any int
		/// is passed to the service as given.
		/// </summary>
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		[Model(true)]
		[RangeValue(-1, 100)]
		[Documentation("Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.")]
		[global::System.ComponentModel.DefaultValue(-1)]
		public int Reflectivity
		{
			get
			{
				return _fieldReflectivity;
			}	
			set
			{
				if (_fieldReflectivity.Equals(value))
					return;
				using (var trans = new TransactionScope(SessionInstance))
				{
					for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
								continue;
							}	
							
							GetChannel().set_Reflectivity(OID, ParentId, ServerObjectId, value);
							// Example: field -1, value 60: the service receives 60, the rollback
							// record holds -1 under LeadBallCircle_Reflectivity, and the field
							// becomes 60.
							RollbackManager.Set(_fieldReflectivity, PropertyId.LeadBallCircle_Reflectivity, this);
							_fieldReflectivity = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
						catch (SocketException se)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
						catch (Exception ex)
						{
							global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle:int Reflectivity: Got exception!", Logger.LogLevel.Error,ex);
							throw;
						}
					}			
					trans.Commit();
				}
			}
		}
	
		#endregion

		#region Property Diameter
		/// <summary>
		/// The range 0 to 1000 is declared by attribute only; the setter sends any double it is
		/// given.
		/// </summary>
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		[Model(true)]
		[RangeValue(0, 1000)]
		[Documentation("Object diameter as expressed in mm's.")]
		[global::System.ComponentModel.DefaultValue(0.25)]
		public double Diameter
		{
			get
			{
				return _fieldDiameter;
			}	
			set
			{
				// double.Equals treats NaN as equal to NaN, so assigning NaN twice sends it once,
				// and 0.0 and -0.0 count as equal, so switching between them sends nothing.
				if (_fieldDiameter.Equals(value))
					return;
				using (var trans = new TransactionScope(SessionInstance))
				{
					for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
								continue;
							}	
							
							GetChannel().set_Diameter(OID, ParentId, ServerObjectId, value);
							// Example: 0.25 changed to 0.3 records 0.25 under
							// LeadBallCircle_Diameter.
							RollbackManager.Set(_fieldDiameter, PropertyId.LeadBallCircle_Diameter, this);
							_fieldDiameter = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
						catch (SocketException se)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
						catch (Exception ex)
						{
							global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle:double Diameter: Got exception!", Logger.LogLevel.Error,ex);
							throw;
						}
					}			
					trans.Commit();
				}
			}
		}
	
		#endregion

		#region Property DiameterTol
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		[Model(true)]
		[RangeValue(0, 100)]
		[Documentation("Tolerances affect the vision system search area. Typically you would adjust these properties only when dealing with leads of unusual dimensions.  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing and/or the placing of less than acceptable components.")]
		[global::System.ComponentModel.DefaultValue(0.005)]
		public double DiameterTol
		{
			get
			{
				return _fieldDiameterTol;
			}	
			set
			{
				if (_fieldDiameterTol.Equals(value))
					return;
				using (var trans = new TransactionScope(SessionInstance))
				{
					for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
								continue;
							}	
							
							// Each setter has its own channel method, and the property id given to
							// RollbackManager must be one that Undo switches on, or an undo of
							// that record goes to OnCustomUndo.
							GetChannel().set_DiameterTol(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldDiameterTol, PropertyId.LeadBallCircle_DiameterTol, this);
							_fieldDiameterTol = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
						catch (SocketException se)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
						catch (Exception ex)
						{
							global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle:double DiameterTol: Got exception!", Logger.LogLevel.Error,ex);
							throw;
						}
					}			
					trans.Commit();
				}
			}
		}
	
		#endregion

		#region Property OffsetX
		/// <summary>
		/// Declared range -100 to 100, so negative offsets are accepted, unlike the diameter
		/// values; again only the attribute states it.
		/// </summary>
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		[Model(true)]
		[RangeValue(-100, 100)]
		[Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
		[global::System.ComponentModel.DefaultValue(0)]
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
				using (var trans = new TransactionScope(SessionInstance))
				{
					for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
								continue;
							}	
							
							// A failed send leaves _fieldOffsetX at its old value, so the getter
							// keeps returning what the service last accepted.
							GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetX, PropertyId.LeadBallCircle_OffsetX, this);
							_fieldOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
						catch (SocketException se)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
						catch (Exception ex)
						{
							global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle:double OffsetX: Got exception!", Logger.LogLevel.Error,ex);
							throw;
						}
					}			
					trans.Commit();
				}
			}
		}
	
		#endregion

		#region Property OffsetY
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		[Model(true)]
		[RangeValue(-100, 100)]
		[Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
		[global::System.ComponentModel.DefaultValue(0)]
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
				using (var trans = new TransactionScope(SessionInstance))
				{
					for (int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
								continue;
							}	
							
							GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOffsetY, PropertyId.LeadBallCircle_OffsetY, this);
							_fieldOffsetY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ce)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
						catch (SocketException se)
							{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
						catch (Exception ex)
						{
							global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle:double OffsetY: Got exception!", Logger.LogLevel.Error,ex);
							throw;
						}
					}			
					trans.Commit();
				}
			}
		}
	
		#endregion

		#endregion Interface code

		#region Parent code

		/// <summary>
		/// Called by base code when the association changes; it tells the service the current
		/// association id by sending _aid cast to int, with the same retry pattern but without a
		/// transaction.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle.OnUpdatedAssociation()"); }
			for(int ii = 0; ii < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ii);
							continue;
						}	
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{ReliableChannelHelper.HandleCommunicationError(ref ii, ce, SessionInstance); continue;}
					catch(SocketException se)
					{ReliableChannelHelper.HandleCommunicationError(ref ii, se, SessionInstance); continue;}
					catch(Exception ex)
					{
						global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error,ex);
						throw;
					}
				}
		}
		#endregion
		
		/// <summary>
		/// Resolves the channel on every call from the session manager by contract name and
		/// session, so each call uses whatever channel the session holds at that moment.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILeadBallCircle GetChannel()
		{
			return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILeadBallCircle>("ILeadBallCircle",SessionInstance);
		}

		
		#region IProxy Members

		/// <summary>
		/// Hands out the raw service channel, not this proxy object.
		/// </summary>
		object ProxyArch.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}

		#endregion

		/// <summary>
		/// The create notification is passed whole to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// Returns the hook's answer unchanged.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies each packet in order; known property ids write the matching field, and other ids
		/// go to the custom hook. Color takes the typed ColorValue directly, while the other six go
		/// through SetVersionAndUpdate with the packet version and an unboxed NewValue, which must
		/// box exactly the field's type or the cast throws InvalidCastException.
		/// </summary>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (var packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
					#region Property Color
					case PropertyId.LeadBallCircle_Color:
					{
						_fieldColor = packet.ColorValue;
						break;
					}
					
					#endregion

					#region Property FeatureIsBright
					case PropertyId.LeadBallCircle_FeatureIsBright:
					{
						// No service call and no rollback record are made here; only the local
						// field is updated.
						SetVersionAndUpdate(PropertyId.LeadBallCircle_FeatureIsBright, version, ref _fieldFeatureIsBright, (bool)packet.NewValue);
						break;
					}
					
					#endregion

					#region Property Reflectivity
					case PropertyId.LeadBallCircle_Reflectivity:
					{
						SetVersionAndUpdate(PropertyId.LeadBallCircle_Reflectivity, version, ref _fieldReflectivity, (int)packet.NewValue);
						break;
					}
					
					#endregion

					#region Property Diameter
					case PropertyId.LeadBallCircle_Diameter:
					{
						SetVersionAndUpdate(PropertyId.LeadBallCircle_Diameter, version, ref _fieldDiameter, (double)packet.NewValue);
						break;
					}
					
					#endregion

					#region Property DiameterTol
					case PropertyId.LeadBallCircle_DiameterTol:
					{
						SetVersionAndUpdate(PropertyId.LeadBallCircle_DiameterTol, version, ref _fieldDiameterTol, (double)packet.NewValue);
						break;
					}
					
					#endregion

					#region Property OffsetX
					case PropertyId.LeadBallCircle_OffsetX:
					{
						SetVersionAndUpdate(PropertyId.LeadBallCircle_OffsetX, version, ref _fieldOffsetX, (double)packet.NewValue);
						break;
					}
					
					#endregion

					#region Property OffsetY
					case PropertyId.LeadBallCircle_OffsetY:
					{
						SetVersionAndUpdate(PropertyId.LeadBallCircle_OffsetY, version, ref _fieldOffsetY, (double)packet.NewValue);
						break;
					}
					
					#endregion

					// Any property id outside these seven is handed to
					// OnCustomProcessUpdateNotification.
					default:
					{
						OnCustomProcessUpdateNotification(packet);
						break;
					}
				}
			}

		}

		/// <summary>
		/// Public lookup that logs and delegates to InternalFindObject; the finally block logs the
		/// outcome even when an exception is rethrown, and then found is still null, so the log
		/// reports nothing found.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			ProxyArch.Interfaces.IObject found = null;
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle[{1}]:FindObject({0})", nOid, OID); }
			try
			{
				found = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (found != null)
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{2}].FindObject({0}) found object type: {1}", nOid, found.GetType().Name, OID);
				}
				else
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return found;
		}

		/// <summary>
		/// Same wrapper shape for the deep search, delegating to InternalFindObjectDeep.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyArch.Interfaces.IObject found = null;
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle[{1}]:FindObjectDeep({0})", nOid, OID); }
			try
			{
				found = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (found != null)
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{2}].FindObjectDeep({0}) found object type: {1}", nOid, found.GetType().Name, OID);
				}
				else
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return found;
		}

		/// <summary>
		/// The null check comes first because the finally block reads dictServerObjects.Count even
		/// after an exception.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Collects this object and any children the hook supplies into the caller's list; the list
		/// is only appended to, never cleared.
		/// </summary>
		public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}

		}

		/// <summary>
		/// This class has no own match test for server objects, so the result comes from the hook
		/// alone.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyArch.Interfaces.IObject found = null;
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle[{1}]:FindServerObject({0})", nServerObjectId, OID); }
			try
			{
				found = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (found != null)
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, found.GetType().Name, OID);
				}
				else
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return found;
		}
		/// <summary>
		/// The result is logged in finally; when an exception occurs, false is logged before the
		/// rethrow.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bFound = false;
			if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting LeadBallCircle[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }
			try
			{
				bFound = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				{ global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bFound, OID ); }
			}
			return bFound;
		}
		
		#region IUndo
		/// <summary>
		/// Undo swaps rather than restores: the field takes the recorded value and the displaced
		/// current value is written back into the record, so applying the same operation again
		/// redoes the change. Only the first property of the operation is read, and no service call
		/// is made.
		/// </summary>
		void ProxyArch.Interfaces.IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
		{
			ProxyArch.Rollback.UndoProperty property = operation[0];
			PropertyId propId = property.Id;
			object origValue = property.Value;
			switch (propId)
			{
				#region Property LeadBallCircle_Color
				case PropertyId.LeadBallCircle_Color:
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldColor + "] Orig Value = [" + origValue + "].", "Undo");
					System.Drawing.Color temp = _fieldColor;
					// The cast unboxes, so the recorded value must be a boxed Color or an
					// InvalidCastException is thrown.
					_fieldColor = (System.Drawing.Color)origValue;
					origValue = temp;
					break;
				}
				#endregion				
				#region Property LeadBallCircle_FeatureIsBright
				case PropertyId.LeadBallCircle_FeatureIsBright:
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldFeatureIsBright + "] Orig Value = [" + origValue + "].", "Undo");
					bool temp = _fieldFeatureIsBright;
					_fieldFeatureIsBright = (bool)origValue;
					origValue = temp;
					break;
				}
				#endregion				
				#region Property LeadBallCircle_Reflectivity
				case PropertyId.LeadBallCircle_Reflectivity:
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldReflectivity + "] Orig Value = [" + origValue + "].", "Undo");
					// Example: field 60, recorded -1: the field becomes -1 and the record now
					// holds 60.
					int temp = _fieldReflectivity;
					_fieldReflectivity = (int)origValue;
					origValue = temp;
					break;
				}
				#endregion				
				#region Property LeadBallCircle_Diameter
				case PropertyId.LeadBallCircle_Diameter:
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDiameter + "] Orig Value = [" + origValue + "].", "Undo");
					double temp = _fieldDiameter;
					_fieldDiameter = (double)origValue;
					origValue = temp;
					break;
				}
				#endregion				
				#region Property LeadBallCircle_DiameterTol
				case PropertyId.LeadBallCircle_DiameterTol:
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDiameterTol + "] Orig Value = [" + origValue + "].", "Undo");
					double temp = _fieldDiameterTol;
					_fieldDiameterTol = (double)origValue;
					origValue = temp;
					break;
				}
				#endregion				
				#region Property LeadBallCircle_OffsetX
				case PropertyId.LeadBallCircle_OffsetX:
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + origValue + "].", "Undo");
					double temp = _fieldOffsetX;
					_fieldOffsetX = (double)origValue;
					origValue = temp;
					break;
				}
				#endregion				
				#region Property LeadBallCircle_OffsetY
				case PropertyId.LeadBallCircle_OffsetY:
				{
					global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + origValue + "].", "Undo");
					double temp = _fieldOffsetY;
					_fieldOffsetY = (double)origValue;
					origValue = temp;
					break;
				}
				#endregion				
				// Unknown ids go to OnCustomUndo, whose return value becomes the new recorded
				// value.
				default:
				{
					origValue = OnCustomUndo(propId, origValue);
					break;
				}
			}
			// Writing the displaced value back is what makes the swap reversible.
			property.Value = origValue;
		}	
		#endregion IUndo

		/// <summary>
		/// Matches this object's OID first, then asks the hook; a null from the hook is returned as
		/// it is.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}

				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
				found = OnInternalFindObject(nOid);
				return found;
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but the deep hook is asked on a miss.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
				if (OID == nOid)
				{
					return this;
				}
				found = OnInternalFindObjectDeep(nOid);
				return found;
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
				found = OnInternalFindServerObject(nServerObjectId);
				return found;
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}

		}

		/// <summary>
		/// The level is incremented before the hook, so children are reported one level deeper:
		/// called with 0, the hook sees 1. The increment stays local because the parameter is
		/// passed by value.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so it comes before its sub-objects in
				// the list.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// True as soon as the OID matches this object; otherwise the hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LeadBallCircle.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
	}
}
