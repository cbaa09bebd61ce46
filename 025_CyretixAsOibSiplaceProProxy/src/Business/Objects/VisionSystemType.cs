using Cyretix.As.Oib.SiplacePro.Types;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Net.Sockets;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

#region VisionSystemType
#if !ExcludeVisionSystemTypeClass
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
[Serializable]
public sealed class VisionSystemType : StaticObjectBase, IDeserializationCallback, IProxy, IUndo
{
	private ListProxy<ResourceIDs> _fieldSupportedCameraTypes;
	
	#region IDeserializationCallback Members
	
	void IDeserializationCallback.OnDeserialization(object sender)
	{
		// The Session is a NonSerializable Object and therefore it will not be deserialized for each Object.
		SetSessionInstance(Session.InitializingSessionForDeserialization);
		
		// Tell the reference implementation that we initial loaded the object and therefore it is a resource object
		if (_session != null && IsResourceObject)
			_session.ObjectCache.AddStaticObject(OID, this);
			
		// The Parent/Owner Object is NonSerializable. When it is deserialized the Parent Property will be null
		SetParentsAfterDeserialization();
	}
	#endregion
		
	#region Fields
	
	private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType _fieldVisionSysType = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType.Undefined;
	private Int32 _fieldVisionCapabilities = 0;
	#endregion
	
	#region Constructors (IDeserializationCallback, Internal, Private)
	
	public VisionSystemType()
	{
		IsLoaded = true;
	}
	#endregion
	
	#region Constructors (Internal)
	
	internal VisionSystemType(Int32 nOid, Session session) : base(session)
	{
		Load(nOid);
	}
	
	internal VisionSystemType(String strPath, Session session) : base(session)
	{
		Load(strPath);
	}
	
	internal VisionSystemType(Contracts.Data.Business.Objects.VisionSystemType data, Session session) : base(session)
	{
		LoadData(data);
	}
	
	internal VisionSystemType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
	{
		LoadData((Contracts.Data.Business.Objects.VisionSystemType)data);
	}
	#endregion

	#region Load
		
	private void Load(Int32 nOid)
	{
		Int32 nAttempts = 0;
		while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
		{
			try
			{
				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				{
					ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
					continue;
				}
				
				
				LoadData(GetChannel().LoadNi(nOid));
				SessionInstance.IsServiceAlive = true;
				break;
			}
			catch (CommunicationException e)
			{
				ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
			}
			catch (SocketException e)
			{
				ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
			}
			catch (Exception e)
			{
				Logger.DoLog("VisionSystemType.Load(int nOid): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}
	}
	
	private void Load(String strPath)
	{
		Int32 nAttempts = 0;
		while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
		{
			try
			{
				LoadData(GetChannel().LoadNi(strPath));
				SessionInstance.IsServiceAlive = true;
				break;
			}
			catch (CommunicationException e)
			{
				ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
				continue;
			}
			catch (SocketException e)
			{
				ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
				continue;
			}
			catch (Exception e)
			{
				Logger.DoLog("VisionSystemType.Load(string strPath): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}
	}
	
	internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
	{
		Contracts.Data.Business.Objects.VisionSystemType dataAsT = data as Contracts.Data.Business.Objects.VisionSystemType;
		if (dataAsT != null)
			LoadData(dataAsT);
	}
		
	internal void LoadData(Contracts.Data.Business.Objects.VisionSystemType data)
	{
		lock (LockObject)
		{
			Logger.DoLog("Loading VisionSystemType with OID: {0}", data.OID);
			if (IsLoaded && IsResourceObject)
				 return;
			
			IsLoaded = false;
		
			if (data.OID < 0)
			{
				if (SessionInstance.MapOids.ContainsKey(data.OID))
				{
					data.OID = SessionInstance.MapOids[data.OID];
				}
			}	
			
			SetOid(data.OID);
			
			_fieldVisionSysType = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType)data.VisionSysType_Int;
			_fieldVisionCapabilities = data.VisionCapabilities;
				
			base.LoadData(data);

			SetAsResourceObject();
		
			SessionInstance.ObjectCache.AddNamedObject(OID, this);
		
			// Create list proxy objects 
			_fieldSupportedCameraTypes = new ListProxy<ResourceIDs>(SessionInstance, this, false, true);
			
			// Load lists data
			if (data.SupportedCameraTypes_Int != null)
			{
				foreach (Int32 oidRef in data.SupportedCameraTypes_Int)
				{
					_fieldSupportedCameraTypes.AddInternal((ResourceIDs)oidRef, -1);
				}
			}
			UpdateObjectType(ObjectType.VisionSystemType);
			OnLoadDataComplete(data);
			IsLoaded = true;
		}
	}
	#endregion

	#region Reload
	
	public override void Reload()
	{
		Int32 nAttempts = 0;
		while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts)
		{
			try
			{
				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				{
					ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
					continue;
				}
				
				Contracts.Data.Business.Objects.VisionSystemType data = GetChannel().LoadNi(OID);
				LoadData(data);
				
				SessionInstance.IsServiceAlive = true;
				break;
			}
			catch (CommunicationException e)
			{
				ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
			}
			catch (SocketException e)
			{
				ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
			}
			catch (Exception e)
			{
				Logger.DoLog("VisionSystemType.Reload(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}
	}
	
		
	#endregion
	
	#region IVisionSystemType Members
	
		
	[DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType.Undefined)] 
	[Documentation("Links to VisionSystemType object.  A placement station vision system (MVS) generates the correct offset information based on raw data processed by the dedicated placement machine camera.  At the current time, there are two vision systems implemented.Note: HS50 uses 2 VisionSystemTypes simultaneously.")]	
	[Model(true)]
	public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType VisionSysType
	{
		get { return _fieldVisionSysType; }
	}
	
	[DefaultValue(0)] 
	[Documentation("Vision Capabilities (bit packed)")]
	[Model(true)]
	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
	public Int32 VisionCapabilities
	{
		get { return _fieldVisionCapabilities; }
	}
	
	
	[Documentation("Associated collection")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Model(true)]
	[CollectionType("ResourceIDs", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
	[PropertyStereoType(Architecture.Types.PropertyType.Collection)]
	public ListProxy<ResourceIDs> SupportedCameraTypes
	{
		get { return _fieldSupportedCameraTypes; }
	}
	#endregion
		
	#region Service
	
	private IVisionSystemType GetChannel()
	{
		return SessionManager.GetChannel<IVisionSystemType>("IVisionSystemType", SessionInstance);
	}
	
	#endregion
	
	#region IProxy Members
    
	object IProxy.GetProxy()
	{
		return GetChannel();
	}
    
	#endregion
	
	#region IObject operations
	
	public override IObject FindObject(Int32 nOid)
	{
		IObject ret = null;
		
		if (Logger.IsDebugEnabled)
		{
			Logger.DoLog("Starting {1}:FindObject({0})", nOid, this);
		}
		
		try
		{
			ret = InternalFindObject(nOid);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.FindObject(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
		finally
		{
			if (ret != null)
			{
				Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, ret.GetType().Name, this);
			}
			else
			{
				Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this);
			}
		}
		return ret;
	}
	
	public override IObject FindObjectDeep(Int32 nOid)
	{
		IObject ret = null;
		
		if (Logger.IsDebugEnabled)
		{
			Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this);
		}
		
		try
		{
			ret = InternalFindObjectDeep(nOid);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.FindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
		finally
		{
			if (ret != null)
			{
				Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, ret.GetType().Name, this);
			}
			else
			{
				Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this);
			}
		}
		return ret;	
	}
	
	public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
	{
		if (dictServerObjects == null)
			throw new ArgumentNullException("dictServerObjects");
			
		if (Logger.IsDebugEnabled)
		{
			Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this);
		}
		
		try
		{
			InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
		finally
		{
			Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this, dictServerObjects.Count);
		}
	}
		
	public override void GetChildSubObjects(List<IObject> childObjects)
	{
		if (childObjects == null)
			throw new ArgumentNullException("childObjects");
		
		try
		{
			InternalGetChildSubObjects(childObjects);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
	}
	
	public override IObject FindServerObject(Int32 nServerObjectId)
	{
		IObject ret = null;
		
		if (Logger.IsDebugEnabled)
		{
			Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this);
		}
		
		try
		{
			ret = InternalFindServerObject(nServerObjectId);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.FindServerObject(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
		finally
		{
			if (ret != null)
			{
				Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, ret.GetType().Name, this);
			}
			else
			{
				Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this);
			}
		}
		return ret;
	}
	
	public override Boolean IsReferencedInHierarchy(Int32 nOid)
	{
		Boolean bRet = false;
		
		if (Logger.IsDebugEnabled)
		{
			Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this);
		}
		
		try
		{
			bRet = InternalIsReferencedInHierarchy(nOid);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
		finally
		{
			Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, this);
		}
		return bRet;
	}
	
	#endregion
	
	#region IUndo Members
	
	
	void IUndo.Undo(UndoOperation operation)
	{
		UndoProperty up = operation[0];
		
		// Perform custom undo
		PropertyId propId = up.Id;
		Object value = up.Value;
		
		
			value = OnCustomUndo(propId, value);
		
		// Writeback potentially updated value
		up.Value = value;
	}
	
	#endregion
	
	#region Internal find operations

	public override IObject InternalFindObject(Int32 nOid)
	{
		try
		{
			if (OID == nOid)
			{
				return this;
			}
			
			return InternalFindSubObject(nOid);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.InternalFindObject(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
	}
	
	public override IObject InternalFindObjectDeep(Int32 nOid)
	{
		try
		{
			IObject ret = null;

			if (OID == nOid)
			{
				return this;
			}
			
			if (_fieldSupportedCameraTypes != null)
			{
				ret = ((InternalIObject)_fieldSupportedCameraTypes).InternalFindObjectDeep(nOid);
				if (ret != null)
					return ret;
				
				if (((IObject)_fieldSupportedCameraTypes).OID == nOid)
					return _fieldSupportedCameraTypes;
			}
			
			
			ret = OnInternalFindObjectDeep(nOid);
			return ret;
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
	}
	
	public override IObject InternalFindServerObject(Int32 nServerObjectId)
	{
		try
		{
			IObject ret = null;
        
			if (OID == nServerObjectId)
			{
				return this;
			}
			if (_fieldSupportedCameraTypes != null)
			{
				ret = ((InternalIObject)_fieldSupportedCameraTypes).InternalFindServerObject(nServerObjectId);
				if (ret != null)
					return ret;
			}
			
			
			ret = OnInternalFindServerObject(nServerObjectId);
			return ret;
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
	}
	
	public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
    {
    	
    	
    }
    
	public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
    	
    }
    
	public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
	{
		try
		{
			if (OID == nOid)
			{
				return true;
			}			
			if (_fieldSupportedCameraTypes != null)
			{
				if (((InternalIObject)_fieldSupportedCameraTypes).InternalIsReferencedInHierarchy(nOid))
					return true;
				
				if (((IObject)_fieldSupportedCameraTypes).OID == nOid)
					return true;
			}
			
			
			return OnInternalIsReferencedInHierarchy(nOid);
		}
		catch (Exception e)
		{
			Logger.DoLog("VisionSystemType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, e);
			throw;
		}
	}
	#endregion
}

#endif
#endregion
}
