using ComponentPackageData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPackage;
using IComponentPackage = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentPackage;
using Cyretix.As.Oib.SiplacePro.Types;
using System; 
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel; 
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging; 
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ContractsData = Cyretix.As.Oib.SiplacePro.Contracts.Data;



namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{ 
   /// <summary>
   /// A data package that contains values used to modify how a component is treated when it is picked from a reserve  and placed on a board.  The data package  
   /// includes feeder properties (Comments, ToleranceX, ToleranceY, ToleranceZ, ToleranceAngle, and FiducialType), angle offsets (Angle), 
   /// and component position offsets (OffsetX, OffsetY, OffsetZ).
   /// </summary>
   [Serializable]
   [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
   public sealed class ComponentPackage : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
   {

#region Methods       

       /// <summary>	
       /// Mapping between ComponentPackages and ReserveTypes is accomplished through shared values.  Only ComponentPackages with DefaultFeederTypes 
       /// values that match ReserveTypes can be assigned to a reserve
       /// </summary>
       /// <returns>Returns ReserveTypes that correspond exactly to the DefaultFeederType(s) of this Component Package (or null if there is no
       /// corresponding ReserveType).  ReserveTypes are assigned to feeders (reserves), and when used to assign feeders to placements, the 
       /// Default Feeder Types of the COmponent Package are used.</returns>
       public Business.Interfaces.IReserveType ToReserveType()
       {
           // Only tape and linear feeder types can map to a reserve type. Tray, matrix tray and
           // processing feeder types, and a null default, all return null.
           if (DefaultFeederType is TapeFeederType)
           {
               TapeFeederType tapeType = (TapeFeederType)DefaultFeederType;
               return tapeType.ToReserveType();
           }
           else
               if (DefaultFeederType is LinearFeederType)
               {
                   LinearFeederType lineartype = (LinearFeederType)DefaultFeederType;
                   return lineartype.ToReserveType();
               }
               else
               {
                   return null;
               }
       }

#endregion Methods


#region Events Callback Handlers
       
       /// <summary>
       /// After InitializeWith changes values on the server, the business rule reload brings the
       /// local state up to date.
       /// </summary>
       private void OnInitializeWithBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType ifeederType)
       {
           BusinessRuleReload();
       }

       private void OnCopyDefaultsBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType ifeederType)
       {
           BusinessRuleReload();
       }

#endregion Events Callback Handlers

#region State Accessors

       /// <summary>
       /// Runs after binary deserialization and uses the session that is current during
       /// deserialization, because a deserialized object has none of its own.
       /// </summary>
       void IDeserializationCallback.OnDeserialization(object sender)
       {
           SetSessionInstance(Session.InitializingSessionForDeserialization);

           // Resource objects are shared, so a deserialized one is registered in the static cache
           // under its OID and later lookups reuse it.
           if (_session != null && IsResourceObject)
           {
               // resource object deserialized by BinaryFormatter... insert into cache
               _session.ObjectCache.AddStaticObject(OID, this);
           }

           // set parent pointers
           SetParentsAfterDeserialization();
       }


#endregion State Accessors

#region Class members

       double _fieldOffsetX = default(double); //Use this property to adjust the x coordinate from which a component will be picked up in a feeder (X is the direction of board travel).  Values set in this property will  overwrite values set in IFeederOffset’s ComponentLocationX property. 
       double _fieldOffsetY = default(double); //Use this property to adjust the y coordinate from which a component will be picked up in a feeder (Y is perpendicular to the direction of board travel).  Values set in this property will overwrite values set in IFeederOffset’s ComponentLocationY property
       double _fieldOffsetZ = default(double); //Use this property to adjust the Z coordinate (height) from which a component will be picked up in a feeder.  Values set in this property will overwrite values set in IFeederOffset’s ComponentLocationZ property
       double _fieldAngle = default(double); //Angle as expressed in radians to adjust for the component’s angle in a feeder. Default: 0.0.   Note: Values set in this property will overwrite values set in IFeederOffset’s Angle property.
       double _fieldToleranceX = 0.5; //Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the x axis (direction of board travel).  Values set in this property will overwrite those in IFeederOffset’s PackXTolerance.
       double _fieldToleranceY = 0.5; //Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the y axis (perpendicular to the direction of board travel).  Values set in this property will overwrite those in IFeederOffset’s PackYTolerance.
       double _fieldToleranceZ = 0.5; //Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the z axis.
       double _fieldToleranceAngle = 30d; //Acceptable angle deviation (in degrees) a component in a reserve is permitted by the vision system.  Values set in this property will overwrite those in IFeederOffset’s PackAngleTolerance.Note:  Only PackAngleTolerance (IFeederOffeset) and this property work with degrees rather than radians.
       Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType _fieldDefaultFeederType = default(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType); //Default FeederType: Can hold a TrayFeederType, MatrixTrayFeederType, LinearFeederType, TapeFeederType
       double _fieldOffsetFiducialX = default(double); //Offset Vector X of optional fiducial measured from Pickup point.
       double _fieldOffsetFiducialY = default(double); //Offset Vector Y of optional fiducial measured from Pickup point.
       readonly Coupler _fieldFiducialTypeId = new Coupler(); //Pointer to optional fiducial.
       FiducialType _fieldFiducialType = null; //Pointer to optional fiducial.
       double _fieldOffsetBarcodeFiducialX = default(double); //Offset Vector X of optional barcode fiducial measured from pickup point.
       double _fieldOffsetBarcodeFiducialY = default(double); //Offset Vector Y of optional barcode fiducial measured from pickup point.
       readonly Coupler _fieldBarcodeFiducialTypeId = new Coupler(); //Reference to the optional barcode fiducial type.
       FiducialType _fieldBarcodeFiducialType = null; //Reference to the optional barcode fiducial type.
       int _fieldBulkFeederXParameterIndex = default(int); //Index of the handling data set which should be used in case of a Bulk Feeder X.
       bool _fieldCustomWaitingTime = default(bool); //Specifies if the waiting time value is customized (always true for linear reserves, optionally on tape reserves)
       int _fieldXFeederTravelProfile = 1;
       Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<int, string> _fieldComments; //Comments
       int _fieldPitch = default(int); //Pitch (spacing between successive components).
       Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<ExternalLink> _fieldExternalLinks; //Collection which contains references to external documents.
       int _fieldWaitTime = default(int); //Time (in ms) the Head is waiting for the component to be available for pick up. Values set in this property will  overwrite values set in IFeederOffset’s WaitTime property.  Default = 0.

       #region Constructors and Loading

       [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentPackage(ProxyArch.Session session) if you are connecting to more than one adapter.")]
       public ComponentPackage()
       {
           CreateOnServer(() => GetChannel().CreateFromFolder(SessionInstance.GetTempFolder(ObjectServerType.ComponentPackage).OID), "ComponentPackage()");
       }

       [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentPackageProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
       public ComponentPackage(Folder folder)
       {
           CreateOnServer(() => GetChannel().CreateFromFolder(folder.OID), "ComponentPackage(ProxyBiz.Folder folder)");
       }

       [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentPackage(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
       public ComponentPackage(string strName, string strUserText)
       {
           CreateOnServer(() => GetChannel().CreateFromFolderWithNameUserText(SessionInstance.GetTempFolder(ObjectServerType.ComponentPackage).OID, strName, strUserText), "ComponentPackage(string strName,string strUserText)");
       }

       [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentPackage(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
       public ComponentPackage(Folder folder, string strName, string strUserText)
       {
           CreateOnServer(() => GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText), "ComponentPackage(ProxyBiz.Folder folder,string strName,string strUserText)");
       }

       [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentPackage(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
       public ComponentPackage(Folder folder, string strName)
       {
           CreateOnServer(() => GetChannel().CreateFromFolderWithName(folder.OID, strName), "ComponentPackage(ProxyBiz.Folder folder,string strName)");
       }

       public ComponentPackage(Session session) : base(session)
       {
           CreateOnServer(() => GetChannel().CreateFromFolder(SessionInstance.GetTempFolder(ObjectServerType.ComponentPackage).OID), "ComponentPackage(ProxyArch.Session session)");
       }

       public ComponentPackage(Folder folder, Session session) : base(session)
       {
           CreateOnServer(() => GetChannel().CreateFromFolder(folder.OID), "ComponentPackage(ProxyBiz.Folder folder, ProxyArch.Session session)");
       }

       public ComponentPackage(string strName, string strUserText, Session session) : base(session)
       {
           CreateOnServer(() => GetChannel().CreateFromFolderWithNameUserText(SessionInstance.GetTempFolder(ObjectServerType.ComponentPackage).OID, strName, strUserText), "ComponentPackage(string strName,string strUserText, ProxyArch.Session session)");
       }

       public ComponentPackage(Folder folder, string strName, string strUserText, Session session) : base(session)
       {
           CreateOnServer(() => GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText), "ComponentPackage(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session)");
       }

       public ComponentPackage(Folder folder, string strName, Session session) : base(session)
       {
           CreateOnServer(() => GetChannel().CreateFromFolderWithName(folder.OID, strName), "ComponentPackage(ProxyBiz.Folder folder,string strName, ProxyArch.Session session)");
       }

       internal ComponentPackage(int nOid, Session session) : base(session)
       {
           Load(nOid);
       }

       internal ComponentPackage(string strPath, Session session) : base(session)
       {
           Load(strPath);
       }

       internal ComponentPackage(ComponentPackageData data, Session session) : base(session)
       {
           LoadData(data);
       }

       internal ComponentPackage(ContractsData.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
       {
           LoadData((ComponentPackageData)data);
       }

       /// <summary>
       /// Creates the record on the server inside a transaction and loads the returned data. A
       /// CommunicationException or SocketException counts as one retry attempt; any other
       /// exception is logged and rethrown, so the transaction scope ends without Commit.
       /// </summary>
       private void CreateOnServer(Func<ComponentPackageData> createData, string strContext)
       {
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
              int nRetryCount=0;
              while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
              {
                try
                {
                    // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // ForceCheckAlive raises nRetryCount, so a dead service can only use up
                        // the retry budget and cannot loop forever.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                    }

                    LoadData(createData());
                    // A successful call proves the channel works, so the alive flag is set again
                    // for later calls.
                    SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                    break; //If we were able to send the request to server then get out of the retry loop
                }
                catch (System.ServiceModel.CommunicationException cEx)
                {
                    // HandleCommunicationError raises nRetryCount, which bounds the loop.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                    continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                }
                catch (SocketException sEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                    continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                }
                catch (Exception e)
                {
                    Logger.DoLog(strContext + ": Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
              }
              ts.Commit();
           }
       }

       /// <summary>
       /// Same retry rules as CreateOnServer but with no transaction, because a load only reads
       /// from the server.
       /// </summary>
       private void LoadFromServer(Func<ComponentPackageData> loadData, string strContext)
       {
           int nRetryCount=0;
           while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
           {
             try
             {
                 // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                 if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                 {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                     continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                 }

                 LoadData(loadData());
                 SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                 break; //If we were able to send the request to server then get out of the retry loop
             }
             catch (System.ServiceModel.CommunicationException cEx)
             {
                 ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                 continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
             }
             catch (SocketException sEx)
             {
                 ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                 continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
             }
             catch (Exception e)
             {
                 Logger.DoLog(strContext + ": Got exception!", Logger.LogLevel.ERROR, e);
                 throw;
             }
           }
       }

       private void Load(int nOid)
       {
           LoadFromServer(() => GetChannel().LoadNi(nOid), "ComponentPackage.Load(int nOid)");
       }

       private void Load(string strPath)
       {
           LoadFromServer(() => GetChannel().LoadNi(strPath), "ComponentPackage.Load(string strPath)");
       }

       /// <summary>
       /// Reload always fetches by the current OID, so a temporary id must already be mapped before
       /// this is called.
       /// </summary>
       public override void Reload()
       {
           LoadFromServer(() => GetChannel().LoadNi(OID), "ComponentPackage.Reload()");
       }

       /// <summary>
       /// Data of any other type is ignored without error.
       /// </summary>
       internal override void LoadDataFromBase(ContractsData.Architecture.BaseClasses.ObjectBase data)
       {
           ComponentPackageData componentPackageData = data as ComponentPackageData;
           if (componentPackageData != null)
           {
               LoadData(componentPackageData);
           }
       }

       internal void LoadData(ComponentPackageData data)
       {
           lock (LockObject)
           {
               Logger.DoLog("Loading ComponentPackage with OID: {0}", data.OID);
               // Resource objects are shared and loaded once; a second load of a loaded resource
               // object returns here without touching any field, so server data never overwrites
               // it.
               if (IsLoaded && IsResourceObject) return;
               // IsLoaded stays false for the whole refresh and is set true only at the end, so a
               // half-filled object never reports itself as loaded.
               IsLoaded = false;

               // map temporary oids to their server oids
               if (data.OID < 0)
               {
                   // A negative OID is a temporary client id. If the session has already mapped it
                   // to a server OID, the data record is rewritten to that id before caching, so
                   // the cache never holds the object under both ids.
                   if (SessionInstance.MapOids.ContainsKey(data.OID))
                   {
                       data.OID = SessionInstance.MapOids[data.OID];
                   }
               }
               SetOid(data.OID);
               // The object is put in the named-object cache before its sub-objects are built, so
               // lookups made while building the feeder type and collections can already find this
               // package.
               SessionInstance.ObjectCache.AddNamedObject(OID, this);

               _fieldOffsetX = data.OffsetX;
               _fieldOffsetY = data.OffsetY;
               _fieldOffsetZ = data.OffsetZ;
               _fieldAngle = data.Angle;
               _fieldToleranceX = data.ToleranceX;
               _fieldToleranceY = data.ToleranceY;
               _fieldToleranceZ = data.ToleranceZ;
               _fieldToleranceAngle = data.ToleranceAngle;
               _fieldOffsetFiducialX = data.OffsetFiducialX;
               _fieldOffsetFiducialY = data.OffsetFiducialY;
               _fieldOffsetBarcodeFiducialX = data.OffsetBarcodeFiducialX;
               _fieldOffsetBarcodeFiducialY = data.OffsetBarcodeFiducialY;
               _fieldBulkFeederXParameterIndex = data.BulkFeederXParameterIndex;
               _fieldCustomWaitingTime = data.CustomWaitingTime;
               _fieldXFeederTravelProfile = data.XFeederTravelProfile;
               _fieldPitch = data.Pitch;
               _fieldWaitTime = data.WaitTime;
               // The base class load runs after the plain fields and before the feeder type,
               // fiducial couplers and collections, which may depend on state it sets.
               base.LoadData(data);

               if (data.DefaultFeederType != null)
               {
                   // The integer object type in the data record picks the proxy class for the
                   // default feeder type. A type code not listed below leaves the previous feeder
                   // type in place instead of clearing it.
                   int nFeederObjectType = data.DefaultFeederType.ObjectType_Int;
                   if (nFeederObjectType == 39)
                   {
                       _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<ContractsData.Business.Objects.LinearFeederType, LinearFeederType>(SessionInstance, (ContractsData.Business.Objects.LinearFeederType)data.DefaultFeederType);
                   }
                   if (nFeederObjectType == 28)
                   {
                       // Only the matrix tray type is created as a server object. The other feeder
                       // types are created as static objects.
                       _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateServer<ContractsData.Business.Objects.MatrixTrayFeederType, MatrixTrayFeederType>(SessionInstance, (ContractsData.Business.Objects.MatrixTrayFeederType)data.DefaultFeederType);
                   }
                   if (nFeederObjectType == 36)
                   {
                       _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<ContractsData.Business.Objects.TapeFeederType, TapeFeederType>(SessionInstance, (ContractsData.Business.Objects.TapeFeederType)data.DefaultFeederType);
                   }
                   if (nFeederObjectType == 33)
                   {
                       _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<ContractsData.Business.Objects.TrayFeederType, TrayFeederType>(SessionInstance, (ContractsData.Business.Objects.TrayFeederType)data.DefaultFeederType);
                   }
                   if (nFeederObjectType == 369)
                   {
                       _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<ContractsData.Business.Objects.ProcessingFeederType, ProcessingFeederType>(SessionInstance, (ContractsData.Business.Objects.ProcessingFeederType)data.DefaultFeederType);
                   }
               }
               else
               {
                   _fieldDefaultFeederType = null;
               }

               // Only the fiducial OID is kept here. The cached FiducialType is cleared so the
               // getter rebuilds it lazily from the coupler after each load.
               _fieldFiducialTypeId.SetOID(data.FiducialType, SessionInstance);
               _fieldFiducialType = null;

               if (_fieldComments == null)
               {
                   // Each comment entry uses one key part, marked false here.
                   List<bool> keyFlags = new List<bool>();
                   keyFlags.Add(false);
                   // Resource packages get a comments dictionary with no association id and no
                   // change handlers, so local edits to it are never sent to the server.
                   if (IsResourceObject)
                   {
                       _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, keyFlags);
                   }
                   else
                   {
                       _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.ComponentPackage_m_spComments, false, keyFlags);
                       _fieldComments.DictionaryAdding += OnCommentsAdding;
                       _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                       _fieldComments.DictionaryClearing += OnCommentsClearing;
                   }
                   if (data.Comments_CR != null)
                   {
                       // Each entry maps a comment key to a pair of (record id, text); the record
                       // id is kept so later loads can tell whether an entry changed.
                       foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR)
                       {
                           _fieldComments.AddInternal(entry.Key, entry.Value.Value, entry.Value.Key);
                       }
                   }
               }
               else
               {
                   if (data.Comments_CR != null)
                   {
                       // Starts from the keys that are present locally but missing on the server;
                       // those are removed after the merge loop.
                       List<int> keysToRemove = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
                       foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR)
                       {
                           int nKey = entry.Key;
                           string strValue = entry.Value.Value;
                           int nRecordId = entry.Value.Key;
                           // An entry is rebuilt only when its key and record id pair is new. If
                           // the key exists with another record id, the old entry is removed and
                           // the key is taken off the removal list so it is not removed a second
                           // time.
                           if (!_fieldComments.ContainsCollectionRecord(nKey, nRecordId))
                           {
                               if (_fieldComments.ContainsKey(nKey))
                               {
                                   _fieldComments.RemoveInternal(nKey);
                                   keysToRemove.Remove(nKey);
                               }
                               _fieldComments.AddInternal(nKey, strValue, nRecordId);
                           }
                       }
                       foreach (int nKey in keysToRemove)
                       {
                           _fieldComments.RemoveInternal(nKey);
                       }
                   }
                   else
                   {
                       // A null comment set from the server means no comments, so the local
                       // dictionary is emptied.
                       _fieldComments.ClearInternal();
                   }
               }

               if (_fieldExternalLinks == null)
               {
                   // As with comments, resource packages get an external-links list that is never
                   // wired to the server.
                   if (IsResourceObject)
                   {
                       _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                   }
                   else
                   {
                       _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.ComponentPackage_m_spExternalLinks, false, false);
                       _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                       _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                       _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                       _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                       _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                   }
                   if (data.ExternalLinks != null)
                   {
                       foreach (ContractsData.Business.Objects.ExternalLink linkData in data.ExternalLinks)
                       {
                           ExternalLink link = ObjectInstanceHelper.GetOrCreateNonserver<ContractsData.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, linkData, _fieldExternalLinks, AssociationId.ComponentPackage_m_spExternalLinks, false);
                           // An index of -1 appends the link at the end, which keeps the server
                           // order.
                           _fieldExternalLinks.AddInternal(link, -1);
                       }
                   }
               }
               else
               {
                   if (data.ExternalLinks != null)
                   {
                       // Maps positions in the incoming list to link proxies that already exist,
                       // so those proxies are reloaded in place and keep their identity for
                       // callers that hold them.
                       Dictionary<int, ExternalLink> existingLinks = CollectionHelper.GetNewIndexesAndObjects<ContractsData.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                       List<ExternalLink> syncedLinks = new List<ExternalLink>(data.ExternalLinks.Count);
                       int nIndex = 0;
                       foreach (ContractsData.Business.Objects.ExternalLink linkData in data.ExternalLinks)
                       {
                           ExternalLink link = null;
                           if (existingLinks.ContainsKey(nIndex))
                           {
                               link = existingLinks[nIndex];
                               link.LoadData(linkData);
                           }
                           else
                           {
                               link = ObjectInstanceHelper.GetOrCreateNonserver<ContractsData.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, linkData, _fieldExternalLinks, AssociationId.ComponentPackage_m_spExternalLinks, false);
                           }
                           syncedLinks.Add(link);
                           nIndex++;
                       }
                       // The synced list is built in server order and applied in one call, so
                       // positions match the server even after reordering on the server.
                       _fieldExternalLinks.SyncInternal(syncedLinks);
                   }
                   else
                   {
                       _fieldExternalLinks.ClearInternal();
                   }
               }

               // The barcode fiducial is handled like the fiducial above: only its OID is stored,
               // and the cached object is cleared for lazy rebuild.
               _fieldBarcodeFiducialTypeId.SetOID(data.BarcodeFiducialType, SessionInstance);
               _fieldBarcodeFiducialType = null;

               UpdateObjectType(ObjectType.ComponentPackage);
               // The load-complete hook runs before IsLoaded is set, so it still sees the object
               // as loading.
               OnLoadDataComplete(data);
               IsLoaded = true;
           }
       }

       private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               // The server returns the value passed back to the dictionary proxy from this add
               // call.
               nResult = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
               ts.Commit();
           }
           return nResult;
       }

       private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               GetChannel().CommentsRemove(OID, (int)args.Key);
               ts.Commit();
           }
           return nResult;
       }

       private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               GetChannel().CommentsClear(OID);
               ts.Commit();
           }
           return nResult;
       }

       private int OnExternalLinksAdding(object sender, ListChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               ValidateObjectSessionInstances(args.Item);
               // The link must belong to this session; it is checked first and then sent by its
               // OID.
               GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
               ts.Commit();
           }
           return nResult;
       }

       private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               // The server removes by position, so the index is read before the link leaves the
               // local list.
               GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
               ts.Commit();
           }
           return nResult;
       }

       private int OnExternalLinksClearing(object sender, ListChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               GetChannel().ExternalLinksClear(OID);
               ts.Commit();
           }
           return nResult;
       }

       private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               // Value1 and Value2 are the two positions to swap.
               GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
               ts.Commit();
           }
           return nResult;
       }

       private int OnExternalLinksMoving(object sender, ListChangeArgs args)
       {
           int nResult = -1;
           using (TransactionScope ts = new TransactionScope(SessionInstance))
           {
               // Value1 and Value2 are the source and target positions of the move.
               GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
               ts.Commit();
           }
           return nResult;
       }

       #endregion Constructors and Loading

       #region Object Type Members

       [Documentation("Assign the angle of rotation (degrees)"), DefaultValue(0.0)]
       public double AngleDegrees
       {
           get
           {
               // Angle is kept in radians; this property converts on read and write. Example: an
               // Angle of 1.5708 rad reads as about 90 degrees.
               return Globals.RADTODEG * Angle;
           }
           set
           {
               // Writing goes through Angle, so the server call, retry and undo recording all
               // happen there.
               Angle = value * Globals.DEGTORAD;
           }
       }
        #endregion Object Type Members

       #region Other Classes Members

        [
        Model(true),
        RangeValue(-999.999, 999.999),
        Documentation("Use this property to adjust the x coordinate from which a component will be picked up in a feeder (X is the direction of board travel).  Values set in this property will  overwrite values set in IFeederOffset's ComponentLocationX property."), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double OffsetX
        {
            get 
            { 
                return _fieldOffsetX;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldOffsetX.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            // The server is updated before the local field. If the call throws,
                            // the field and the undo log keep the old value.
                            GetChannel().set_OffsetX(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldOffsetX, PropertyId.ComponentPackage_OffsetX, this);
                            _fieldOffsetX = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double OffsetX: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(-999.999, 999.999),
        Documentation("Use this property to adjust the y coordinate from which a component will be picked up in a feeder (Y is perpendicular to the direction of board travel).  Values set in this property will overwrite values set in IFeederOffset's ComponentLocationY property"), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double OffsetY
        {
            get 
            { 
                return _fieldOffsetY;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldOffsetY.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_OffsetY(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldOffsetY, PropertyId.ComponentPackage_OffsetY, this);
                            _fieldOffsetY = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double OffsetY: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(-999.999, 999.999),
        Documentation("Use this property to adjust the Z coordinate (height) from which a component will be picked up in a feeder.  Values set in this property will overwrite values set in IFeederOffset's ComponentLocationZ property"), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double OffsetZ
        {
            get 
            { 
                return _fieldOffsetZ;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldOffsetZ.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_OffsetZ(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldOffsetZ, PropertyId.ComponentPackage_OffsetZ, this);
                            _fieldOffsetZ = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double OffsetZ: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        Documentation("Angle as expressed in radians to adjust for the component's angle in a feeder. Default: 0.0.   Note: Values set in this property will overwrite values set in IFeederOffset's Angle property."), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double Angle
        {
            get 
            { 
                return _fieldAngle;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldAngle.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_Angle(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldAngle, PropertyId.ComponentPackage_Angle, this);
                            _fieldAngle = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double Angle: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(0.001, 350),
        Documentation("Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the x axis (direction of board travel).  Values set in this property will overwrite those in IFeederOffset's PackXTolerance."), 
        DefaultValue(0.5),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double ToleranceX
        {
            get 
            { 
                return _fieldToleranceX;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldToleranceX.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_ToleranceX(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldToleranceX, PropertyId.ComponentPackage_ToleranceX, this);
                            _fieldToleranceX = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double ToleranceX: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(0.001, 350),
        Documentation("Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the y axis (perpendicular to the direction of board travel).  Values set in this property will overwrite those in IFeederOffset's PackYTolerance."), 
        DefaultValue(0.5),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double ToleranceY
        {
            get 
            { 
                return _fieldToleranceY;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldToleranceY.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_ToleranceY(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldToleranceY, PropertyId.ComponentPackage_ToleranceY, this);
                            _fieldToleranceY = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double ToleranceY: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(0.001, 350),
        Documentation("Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the z axis."), 
        DefaultValue(0.5),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double ToleranceZ
        {
            get 
            { 
                return _fieldToleranceZ;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldToleranceZ.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_ToleranceZ(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldToleranceZ, PropertyId.ComponentPackage_ToleranceZ, this);
                            _fieldToleranceZ = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double ToleranceZ: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        /// <summary>
        /// The allowed range for this property is 0.01 to 35 degrees, while the field default is 30
        /// and the other tolerances are in mm.
        /// </summary>
        [
        Model(true),
        RangeValue(0.01, 35),
        Documentation("Acceptable angle deviation (in degrees) a component in a reserve is permitted by the vision system.  Values set in this property will overwrite those in IFeederOffset's PackAngleTolerance.Note:  Only PackAngleTolerance (IFeederOffeset) and this property work with degrees rather than radians."), 
        DefaultValue(30),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double ToleranceAngle
        {
            get 
            { 
                return _fieldToleranceAngle;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldToleranceAngle.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_ToleranceAngle(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldToleranceAngle, PropertyId.ComponentPackage_ToleranceAngle, this);
                            _fieldToleranceAngle = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double ToleranceAngle: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        Documentation("Default FeederType: Can hold a TrayFeederType, MatrixTrayFeederType, LinearFeederType, TapeFeederType"), 
        TypeConverter(typeof(ExpandableObjectConverter)),
        PropertyStereoType(PropertyType.Reference)
        ]
        public Business.Interfaces.IFeederType DefaultFeederType
        {
            get 
            { 
                return _fieldDefaultFeederType;
            }
            set
            {
                //only modify the values if they changed
                if ((_fieldDefaultFeederType == null) || (!_fieldDefaultFeederType.Equals(value)))
                {
                   // The new feeder type must belong to this session before it is linked.
                   ValidateObjectSessionInstances(value);
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            // The old feeder type is detached from this parent and from the
                            // sub-object cache before the new one is linked, so it is never
                            // attached to this package twice.
                            if ((_fieldDefaultFeederType != null) && (_fieldDefaultFeederType != value))
                            {
                               ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)_fieldDefaultFeederType).RemoveFromSubObjectCacheAndSetParentNull();
                            }

                            if (value != null)
                            {
                              GetChannel().set_DefaultFeederType(OID,value.OID);
                              // Add to undo for those properties that had local fields modified.
                              RollbackManager.Set(_fieldDefaultFeederType, PropertyId.ComponentPackage_DefaultFeederType, this);
                              _fieldDefaultFeederType = value;
                              ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)_fieldDefaultFeederType).SetParent(this, false);
                              ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)_fieldDefaultFeederType).AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                              
                              // A null reference is sent as null in place of an OID.
                              GetChannel().set_DefaultFeederType(OID,null);
                              // Add to undo for those properties that had local fields modified.
                              RollbackManager.Set(_fieldDefaultFeederType, PropertyId.ComponentPackage_DefaultFeederType, this);
                              _fieldDefaultFeederType = null;
                            }
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:ProxyBizi.IFeederType DefaultFeederType: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(0,100),
        Documentation("Offset Vector X of optional fiducial measured from Pickup point."), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double OffsetFiducialX
        {
            get 
            { 
                return _fieldOffsetFiducialX;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldOffsetFiducialX.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_OffsetFiducialX(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldOffsetFiducialX, PropertyId.ComponentPackage_OffsetFiducialX, this);
                            _fieldOffsetFiducialX = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double OffsetFiducialX: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(0,100),
        Documentation("Offset Vector Y of optional fiducial measured from Pickup point."), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double OffsetFiducialY
        {
            get 
            { 
                return _fieldOffsetFiducialY;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldOffsetFiducialY.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_OffsetFiducialY(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldOffsetFiducialY, PropertyId.ComponentPackage_OffsetFiducialY, this);
                            _fieldOffsetFiducialY = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double OffsetFiducialY: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        Documentation("Pointer to optional fiducial."), 
        TypeConverter(typeof(ExpandableObjectConverter)),
        SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework"), 
        DefaultValue(null),
        PropertyStereoType(PropertyType.Coupler)
        ]
        public Business.Objects.FiducialType FiducialType
        {
            get
            {
                try
                {
                   // The fiducial is resolved from the coupler only on first access, and only when
                   // the coupler holds an OID; without one the getter returns null.
                   if (_fieldFiducialType == null)
                   {
                      //if we have coupler make sure it is loaded
                      if (_fieldFiducialTypeId.IsLoaded)
                      {
                         _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldFiducialTypeId);
                      }
                   }
                   return _fieldFiducialType;
                }
                catch (Exception e)
                {
                    Logger.DoLog("ComponentPackage:ProxyBiz.FiducialType FiducialType: Got exception!", Logger.LogLevel.ERROR, e);
                    throw;                
                }
            }
            set
            {
                //only modify the values if they changed
                if ((_fieldFiducialType == null ||  !_fieldFiducialType.Equals(value)) && !(!_fieldFiducialTypeId.IsLoaded && value == null))
                {
                   ValidateObjectSessionInstances(value);
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }


                            if (value != null)
                            {
                              // The server keeps the reference by OID. The coupler is updated so
                              // the lazy getter and lookups resolve to the same object.
                              GetChannel().set_FiducialTypeRef(OID,value.OID);
                              _fieldFiducialType = FiducialType;
                              _fieldFiducialTypeId.SetOID(value.OID, SessionInstance);
                              // Add to undo for those properties that had local fields modified.
                              RollbackManager.Set(_fieldFiducialType, PropertyId.ComponentPackage_FiducialTypeRef, this);
                              _fieldFiducialType = value;
                            }
                            else
                            {
                              
                              // Clearing uses a different server call from setting by reference,
                              // and sets the coupler OID to 0.
                              GetChannel().set_FiducialType(OID,null);
                              _fieldFiducialType = FiducialType;
                              _fieldFiducialTypeId.SetOID(0, SessionInstance);
                              // Add to undo for those properties that had local fields modified.
                              RollbackManager.Set(_fieldFiducialType, PropertyId.ComponentPackage_FiducialTypeRef, this);
                              _fieldFiducialType = null;
                            }
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:ProxyBiz.FiducialType FiducialType: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }
 
        [
        Model(true),
        Documentation("Comments"), 
        TypeConverter(typeof(ExpandableObjectConverter)),
        CollectionType("int", CollectionTypeAttribute.PartType.Key,1,ObjectStereotype.Int),
        CollectionType("string", CollectionTypeAttribute.PartType.Value,1,ObjectStereotype.String),
        PropertyStereoType(PropertyType.Collection)
        ]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<int, string> Comments
        {
            get 
            {
               return _fieldComments;
            }
        }

        [
        Model(true),
        RangeValue(-500,500),
        Documentation("Offset Vector X of optional barcode fiducial measured from pickup point."), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double OffsetBarcodeFiducialX
        {
            get 
            { 
                return _fieldOffsetBarcodeFiducialX;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldOffsetBarcodeFiducialX.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_OffsetBarcodeFiducialX(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldOffsetBarcodeFiducialX, PropertyId.ComponentPackage_OffsetBarcodeFiducialX, this);
                            _fieldOffsetBarcodeFiducialX = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double OffsetBarcodeFiducialX: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(-500,500),
        Documentation("Offset Vector Y of optional barcode fiducial measured from pickup point."), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public double OffsetBarcodeFiducialY
        {
            get 
            { 
                return _fieldOffsetBarcodeFiducialY;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldOffsetBarcodeFiducialY.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_OffsetBarcodeFiducialY(OID,(double)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldOffsetBarcodeFiducialY, PropertyId.ComponentPackage_OffsetBarcodeFiducialY, this);
                            _fieldOffsetBarcodeFiducialY = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:double OffsetBarcodeFiducialY: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        Documentation("Reference to the optional barcode fiducial type."), 
        TypeConverter(typeof(ExpandableObjectConverter)),
        SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework"), 
        DefaultValue(null),
        PropertyStereoType(PropertyType.Coupler)
        ]
        public Business.Objects.FiducialType BarcodeFiducialType
        {
            get
            {
                try
                {
                   if (_fieldBarcodeFiducialType == null)
                   {
                      //if we have coupler make sure it is loaded
                      if (_fieldBarcodeFiducialTypeId.IsLoaded)
                      {
                         _fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
                      }
                   }
                   return _fieldBarcodeFiducialType;
                }
                catch (Exception e)
                {
                    Logger.DoLog("ComponentPackage:ProxyBiz.FiducialType BarcodeFiducialType: Got exception!", Logger.LogLevel.ERROR, e);
                    throw;                
                }
            }
            set
            {
                //only modify the values if they changed
                if ((_fieldBarcodeFiducialType == null ||  !_fieldBarcodeFiducialType.Equals(value)) && !(!_fieldBarcodeFiducialTypeId.IsLoaded && value == null))
                {
                   ValidateObjectSessionInstances(value);
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }


                            if (value != null)
                            {
                              GetChannel().set_BarcodeFiducialTypeRef(OID,value.OID);
                              _fieldBarcodeFiducialType = BarcodeFiducialType;
                              _fieldBarcodeFiducialTypeId.SetOID(value.OID, SessionInstance);
                              // Add to undo for those properties that had local fields modified.
                              RollbackManager.Set(_fieldBarcodeFiducialType, PropertyId.ComponentPackage_BarcodeFiducialTypeRef, this);
                              _fieldBarcodeFiducialType = value;
                            }
                            else
                            {
                              
                              GetChannel().set_BarcodeFiducialType(OID,null);
                              _fieldBarcodeFiducialType = BarcodeFiducialType;
                              _fieldBarcodeFiducialTypeId.SetOID(0, SessionInstance);
                              // Add to undo for those properties that had local fields modified.
                              RollbackManager.Set(_fieldBarcodeFiducialType, PropertyId.ComponentPackage_BarcodeFiducialTypeRef, this);
                              _fieldBarcodeFiducialType = null;
                            }
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:ProxyBiz.FiducialType BarcodeFiducialType: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(0,100),
        Documentation("Index of the handling data set which should be used in case of a Bulk Feeder X."), 
        DefaultValue(0),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public int BulkFeederXParameterIndex
        {
            get 
            { 
                return _fieldBulkFeederXParameterIndex;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldBulkFeederXParameterIndex.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_BulkFeederXParameterIndex(OID,(int)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldBulkFeederXParameterIndex, PropertyId.ComponentPackage_BulkFeederXParameterIndex, this);
                            _fieldBulkFeederXParameterIndex = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:int BulkFeederXParameterIndex: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        Documentation("Specifies if the waiting time value is customized (always true for linear reserves, optionally on tape reserves)"), 
        DefaultValue(false),
        PropertyStereoType(PropertyType.Primitive)
        ]
        public bool CustomWaitingTime
        {
            get 
            { 
                return _fieldCustomWaitingTime;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldCustomWaitingTime.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_CustomWaitingTime(OID,(bool)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldCustomWaitingTime, PropertyId.ComponentPackage_CustomWaitingTime, this);
                            _fieldCustomWaitingTime = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:bool CustomWaitingTime: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        RangeValue(1,1000),
        Documentation(""), 
        DefaultValue(1),
        ]
        public int XFeederTravelProfile
        {
            get 
            { 
                return _fieldXFeederTravelProfile;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldXFeederTravelProfile.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_XFeederTravelProfile(OID,(int)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldXFeederTravelProfile, PropertyId.ComponentPackage_XFeederTravelProfile, this);
                            _fieldXFeederTravelProfile = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:int XFeederTravelProfile: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        DefaultValue(0),
        Documentation("Pitch (spacing between successive components)."), 
        ]
        public int Pitch
        {
            get 
            { 
                return _fieldPitch;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldPitch.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_Pitch(OID,(int)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldPitch, PropertyId.ComponentPackage_Pitch, this);
                            _fieldPitch = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:int Pitch: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        [
        Model(true),
        Documentation("Collection which contains references to external documents."), 
        TypeConverter(typeof(ExpandableObjectConverter)),
        CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value,1, ObjectStereotype.Object),
        PropertyStereoType(PropertyType.Collection)
        ]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<ExternalLink> ExternalLinks
        {
            get 
            {
               return _fieldExternalLinks;
            }
        }

        /// <summary>
        /// Not cached: every read makes a round trip to the server, and a write records no undo and
        /// updates no local field.
        /// </summary>
        [Model(false)]
        public bool UseDefaultWaitTime
        {
            get
            {
                bool useDefault = false;

                int nRetryCount=0;
                while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                {
                  try
                  {
                      // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                      if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                      {
                          ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                          continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                      }

                      useDefault = GetChannel().get_UseDefaultWaitTime(OID);
                      SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                      break; //If we were able to send the request to server then get out of the retry loop
                  }
                  catch (System.ServiceModel.CommunicationException cEx)
                  {
                      ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                      continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                  }
                  catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                  {
                      ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                      continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                  }
                  catch (Exception e)
                  {
                      Logger.DoLog("ComponentPackage:bool UseDefaultWaitTime: Got exception!", Logger.LogLevel.ERROR, e);
                      throw;                           
                  }
                }
                return useDefault;
            }
            // Always sent to the server, even when the value is unchanged.
            set
            {
               using (TransactionScope ts = new TransactionScope(SessionInstance))
               {
                  int nRetryCount=0;
                  while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                  {
                    try
                    {
                        // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                        }

                        GetChannel().set_UseDefaultWaitTime(OID,(bool)value);
                        SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                        break; //If we were able to send the request to server then get out of the retry loop
                    }
                    catch (System.ServiceModel.CommunicationException cEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                        continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                    }
                    catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                        continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ComponentPackage:bool UseDefaultWaitTime: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;                           
                    }
                  }
                  ts.Commit();
               }
            }
        }

        [
        Model(true),
        DefaultValue(0),
        Documentation("Time (in ms) the Head is waiting for the component to be available for pick up. Values set in this property will  overwrite values set in IFeederOffset's WaitTime property.  Default = 0."), 
        PropertyStereoType(PropertyType.Primitive)
        ]
        public int WaitTime
        {
            get 
            { 
                return _fieldWaitTime;
            }
            set
            {
                //only modify the values if they changed
                if (!_fieldWaitTime.Equals(value))
                {
                   using (TransactionScope ts = new TransactionScope(SessionInstance))
                   {
                      int nRetryCount=0;
                      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                      {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }

                            GetChannel().set_WaitTime(OID,(int)value);

                            // Add to undo for those properties that had local fields modified.
                            RollbackManager.Set(_fieldWaitTime, PropertyId.ComponentPackage_WaitTime, this);
                            _fieldWaitTime = value;
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                            continue; //will reloop because retry is incremented in HandleCommunicationError, try this again...
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentPackage:int WaitTime: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;                           
                        }
                      }
                      ts.Commit();
                   }
                }
            }
        }

        /// <summary>
        /// Initializes this package from the given feeder type on the server.
        /// </summary>
        /// <param name="ifeederType">
        /// </param>
        public void InitializeWith(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType ifeederType)
        {
            try
            {

                 // The feeder type has to be an ObjectBase; its OID is read before the transaction
                 // starts.
                 int ifeederTypeOid = (int)(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)(ifeederType)).OID);
                 using (TransactionScope ts = new TransactionScope(SessionInstance))
                 {
                     int nRetryCount = 0;
                     while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                     {
                         try
                         {
                             // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                             {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                 continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                             }
                             GetChannel().InitializeWith(OID, ifeederTypeOid);
                             SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                             break; //If we were able to send the request to server then get out of the retry loop
                         }
                         catch (System.ServiceModel.CommunicationException cEx)
                         {
                             ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                         }
                         catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                         {
                             ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                         }
                     }
                     ts.Commit();
                 }
                 // The business rule reload runs only after the server call and the commit are
                 // done.
                 OnInitializeWithBusinessRuleCheck(ifeederType);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentPackage.InitializeWith(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        /// <summary>
        /// Copies the default values of the given feeder type into this package on the server.
        /// </summary>
        /// <param name="ifeederType">
        /// </param>
        public void CopyDefaults(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType ifeederType)
        {
            try
            {

                int ifeederTypeOid = (int)(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)(ifeederType)).OID);
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryCount = 0;
                    while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) //If we were able to send the request to server then get out of the retry loop
                    {
                        try
                        {
                            // Make this check so that the service channels are used so it will detect channel failure, if it is not alive and not in the initializing process then a reconnect attempt will be made.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                continue; //will reloop because retry is incremented in ForceCheckAlive, try this again...
                            }
                            GetChannel().CopyDefaults(OID, ifeederTypeOid);
                            SessionInstance.IsServiceAlive = true; //if we got here then we know server is alive and fine...
                            break; //If we were able to send the request to server then get out of the retry loop
                        }
                        catch (System.ServiceModel.CommunicationException cEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, cEx, SessionInstance);
                        }
                        catch (SocketException sEx)//since 'SocketException' is not CommunicationException, then CommunicationException handler won't be invoked for it, and we need to handle it
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, sEx, SessionInstance);
                        }
                    }
                    ts.Commit();
                }
                // As with InitializeWith, local state is refreshed after the commit.
                OnCopyDefaultsBusinessRuleCheck(ifeederType);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentPackage.CopyDefaults(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion Other Classes Members

   #region Non user code
   /// <summary>
   /// 
   /// </summary>
   /// <returns>
   /// IComponentPackage
   /// </returns>
   private IComponentPackage GetChannel()
   {
      // Resolves the channel through the session each time, so a channel rebuilt after reconnect
      // is picked up.
      return SessionManager.GetChannel<IComponentPackage>("IComponentPackage", SessionInstance);
   }

   object IProxy.GetProxy()
   {
      return GetChannel();
   }

   internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
   {
       // The association id in the notification says which owned collection gets the new
       // sub-object; any other id goes to the custom hook.
       var aid = (AssociationId)notificationCreate.AID_Int;
       switch(aid)
       {
           case AssociationId.ComponentPackage_m_spComments:
               _fieldComments.ProcessCreateNotification(notificationCreate);
               break;
           case AssociationId.ComponentPackage_m_spExternalLinks:
               _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
               break;
           default:
               OnCustomProcessCreateNotification(notificationCreate);
                break;
       }
   }

    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      if (_fieldDefaultFeederType != null)
      {
        // When the deleted sub-object is the default feeder type, it is removed from the named
        // parent and the reference is cleared. True stops the search.
        if (_fieldDefaultFeederType.OID == nDeleteSubObjectOid)
        {
          // By setting Object.ParentObject to null the Object will remove itself from SubObjectCache.
          if (ServerParentNamed != null)
          {             
             ServerParentNamed.RemoveSubObject(_fieldDefaultFeederType);
          }
          _fieldDefaultFeederType = null;
          return true;
        }
      }
      // The collections are asked in order, and the first one that owns the OID handles the
      // notification.
      if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
      if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

   internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
   {
       foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket np in notificationUpdate.Packets)
       {
           // Each packet carries a version, so SetVersionAndUpdate can decide whether the incoming
           // value applies.
           int version = np.Version;
           switch((PropertyId)np.PropertyId_Int)
           {
               case PropertyId.ComponentPackage_OffsetX:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_OffsetX, version, ref  _fieldOffsetX, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_OffsetY:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_OffsetY, version, ref  _fieldOffsetY, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_OffsetZ:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_OffsetZ, version, ref  _fieldOffsetZ, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_Angle:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_Angle, version, ref  _fieldAngle, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_ToleranceX:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_ToleranceX, version, ref  _fieldToleranceX, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_ToleranceY:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_ToleranceY, version, ref  _fieldToleranceY, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_ToleranceZ:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_ToleranceZ, version, ref  _fieldToleranceZ, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_ToleranceAngle:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_ToleranceAngle, version, ref  _fieldToleranceAngle, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_DefaultFeederType:
                   // The new value is a feeder type OID and is resolved to a proxy instead of
                   // being stored as a number.
                   this.SetVersionAndUpdateInterface<Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType>(PropertyId.ComponentPackage_DefaultFeederType, version, ref  _fieldDefaultFeederType, (int)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_OffsetFiducialX:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_OffsetFiducialX, version, ref  _fieldOffsetFiducialX, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_OffsetFiducialY:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_OffsetFiducialY, version, ref  _fieldOffsetFiducialY, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_FiducialTypeRef:
                   // A reference update sets both the coupler and the cached fiducial from the new
                   // OID.
                   this.SetVersionAndUpdateReference<Business.Objects.FiducialType>(PropertyId.ComponentPackage_FiducialTypeRef, version, ref _fieldFiducialType, _fieldFiducialTypeId, (int)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_OffsetBarcodeFiducialX:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_OffsetBarcodeFiducialX, version, ref  _fieldOffsetBarcodeFiducialX, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_OffsetBarcodeFiducialY:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_OffsetBarcodeFiducialY, version, ref  _fieldOffsetBarcodeFiducialY, (double)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_BarcodeFiducialTypeRef:
                   this.SetVersionAndUpdateReference<Business.Objects.FiducialType>(PropertyId.ComponentPackage_BarcodeFiducialTypeRef, version, ref _fieldBarcodeFiducialType, _fieldBarcodeFiducialTypeId, (int)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_BulkFeederXParameterIndex:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_BulkFeederXParameterIndex, version, ref  _fieldBulkFeederXParameterIndex, (int)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_CustomWaitingTime:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_CustomWaitingTime, version, ref  _fieldCustomWaitingTime, (bool)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_XFeederTravelProfile:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_XFeederTravelProfile, version, ref  _fieldXFeederTravelProfile, (int)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_Pitch:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_Pitch, version, ref  _fieldPitch, (int)(object)np.NewValue);
                  break;
               case PropertyId.ComponentPackage_WaitTime:
                   this.SetVersionAndUpdate(PropertyId.ComponentPackage_WaitTime, version, ref  _fieldWaitTime, (int)(object)np.NewValue);
                  break;
               default:
                   OnCustomProcessUpdateNotification(np);
                  break;
           }
       }
   }

   public override IObject FindObject(int nOid)
   {
        IObject objFind = null;

        if (Logger.IsDebugEnabled)
        {
           Logger.DoLog("Starting {1}:FindObject({0})", nOid,ToString());
        }
        try
        {
            objFind = InternalFindObject(nOid);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
        finally
        {
            if (objFind != null)
            {
               Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, objFind.GetType().Name,ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid,ToString());
            }  
        }

        return objFind;
   }

   public override IObject FindObjectDeep(int nOid)
   {
        IObject objFind = null;

        if (Logger.IsDebugEnabled)
        {
           Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid,ToString());
        }
        try
        {
            objFind = InternalFindObjectDeep(nOid);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
        finally
        {
            if (objFind != null)
            {
               Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, objFind.GetType().Name,ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid,ToString());
            }  
        }

        return objFind;
   }

   public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
   {
        // Checked up front because the finally block reads dictServerObjects.Count.
        if(dictServerObjects==null) throw new ArgumentNullException("dictServerObjects"); 
        if (Logger.IsDebugEnabled)
        {
           Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel,ToString());
        }
        try
        {
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
        finally
        {
            Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel,ToString(),dictServerObjects.Count);
        }
   }

   public override void GetChildSubObjects(List<IObject> childObjects)
   {
        if(childObjects==null) throw new ArgumentNullException("childObjects"); 

        try
        {
            InternalGetChildSubObjects(childObjects);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
   }

   public override IObject FindServerObject(int nServerObjectId)
   {
        IObject objFind = null;

        if (Logger.IsDebugEnabled)
        {
           Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId,ToString());
        }
        try
        {
            objFind = InternalFindServerObject(nServerObjectId);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
        finally
        {
            if (objFind != null)
            {
               Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, objFind.GetType().Name,ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId,ToString());
            }  
        }

        return objFind;
   }

   public override bool IsReferencedInHierarchy(int nOid)
   {
        bool isReferenced = false;

        if (Logger.IsDebugEnabled)
        {
           Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid,ToString());
        }
        try
        {
            isReferenced = InternalIsReferencedInHierarchy(nOid);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
        finally
        {
           Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced,ToString());
        }

        return isReferenced;
   }

    /// <summary>
    /// Undo and redo share this method: the stored value is written into the field, and the field's
    /// previous value goes back into the undo record for the opposite step.
    /// </summary>
    void IUndo.Undo(UndoOperation operation)
    {
        // all operations contain the same amount of elements
        // assuming that they all affect the same set of fields and bulk undo/redo is supported, we're skipping the UndoProperty loop
            UndoProperty up = operation[0];
            PropertyId propId = up.Id;
            // Starts as the value to restore and ends as the value being replaced.
            Object value = up.Value; // store the session original value in case we skip it

            switch (propId)
            {
               case PropertyId.ComponentPackage_OffsetX:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_OffsetX = _fieldOffsetX;
                      _fieldOffsetX = (double)value;                      
                      value = ComponentPackage_OffsetX;              
                      break;
               case PropertyId.ComponentPackage_OffsetY:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_OffsetY = _fieldOffsetY;
                      _fieldOffsetY = (double)value;                      
                      value = ComponentPackage_OffsetY;              
                      break;
               case PropertyId.ComponentPackage_OffsetZ:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_OffsetZ = _fieldOffsetZ;
                      _fieldOffsetZ = (double)value;                      
                      value = ComponentPackage_OffsetZ;              
                      break;
               case PropertyId.ComponentPackage_Angle:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_Angle = _fieldAngle;
                      _fieldAngle = (double)value;                      
                      value = ComponentPackage_Angle;              
                      break;
               case PropertyId.ComponentPackage_ToleranceX:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldToleranceX + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_ToleranceX = _fieldToleranceX;
                      _fieldToleranceX = (double)value;                      
                      value = ComponentPackage_ToleranceX;              
                      break;
               case PropertyId.ComponentPackage_ToleranceY:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldToleranceY + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_ToleranceY = _fieldToleranceY;
                      _fieldToleranceY = (double)value;                      
                      value = ComponentPackage_ToleranceY;              
                      break;
               case PropertyId.ComponentPackage_ToleranceZ:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldToleranceZ + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_ToleranceZ = _fieldToleranceZ;
                      _fieldToleranceZ = (double)value;                      
                      value = ComponentPackage_ToleranceZ;              
                      break;
               case PropertyId.ComponentPackage_ToleranceAngle:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldToleranceAngle + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_ToleranceAngle = _fieldToleranceAngle;
                      _fieldToleranceAngle = (double)value;                      
                      value = ComponentPackage_ToleranceAngle;              
                      break;
               case PropertyId.ComponentPackage_DefaultFeederType:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDefaultFeederType + "] Orig Value = [" + value + "].", "Undo");
                      // It is important to get object [_fieldDefaultFeederType] BEFORE setting [_fieldDefaultFeederType] to a new value because
                      // setting it [_fieldDefaultFeederType] will remove the linkage between [_fieldDefaultFeederType] and its parent.
                      if (_fieldDefaultFeederType != null)
                      {
                         // The current feeder type is kept before the field changes, because the
                         // detach below breaks its link to this parent.
                         Business.Interfaces.IFeederType undoDefaultFeederType = _fieldDefaultFeederType;
                         if ((_fieldDefaultFeederType != null) && (_fieldDefaultFeederType != (Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType)value))
                         {
                            // This method will nullify the parent, remove stuff from the SubObject collection of the object, ...
                            ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)_fieldDefaultFeederType).RemoveFromSubObjectCacheAndSetParentNull();
                         }
                         _fieldDefaultFeederType = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType)value;
                         value = undoDefaultFeederType;
                      }
                      else
                      {
                         _fieldDefaultFeederType = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType)value;                      
                         value = null;
                      }
                      // Whichever feeder type is restored is linked again as a sub-object of this
                      // package.
                      if (_fieldDefaultFeederType != null)
                      {
                         ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)_fieldDefaultFeederType).SetParent(this, false);
                         ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)_fieldDefaultFeederType).AddToServerObjectSubObjectCache(this);
                      }
                      break;
               case PropertyId.ComponentPackage_OffsetFiducialX:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetFiducialX + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_OffsetFiducialX = _fieldOffsetFiducialX;
                      _fieldOffsetFiducialX = (double)value;                      
                      value = ComponentPackage_OffsetFiducialX;              
                      break;
               case PropertyId.ComponentPackage_OffsetFiducialY:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetFiducialY + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_OffsetFiducialY = _fieldOffsetFiducialY;
                      _fieldOffsetFiducialY = (double)value;                      
                      value = ComponentPackage_OffsetFiducialY;              
                      break;
               case PropertyId.ComponentPackage_FiducialTypeRef:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldFiducialType + "] Orig Value = [" + value + "].", "Undo");
                      Business.Objects.FiducialType undoFiducialType = _fieldFiducialType;
                      _fieldFiducialType = (Business.Objects.FiducialType)value;
                      
                      // The coupler OID is kept in step with the restored fiducial, and 0 means
                      // none.
                      if (_fieldFiducialType != null)
                      {
                         _fieldFiducialTypeId.SetOID(_fieldFiducialType.OID, SessionInstance);
                      }
                      else
                      {
                         _fieldFiducialTypeId.SetOID(0, SessionInstance);
                      }
                      
                      value = undoFiducialType;
                      break;
               case PropertyId.ComponentPackage_OffsetBarcodeFiducialX:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetBarcodeFiducialX + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_OffsetBarcodeFiducialX = _fieldOffsetBarcodeFiducialX;
                      _fieldOffsetBarcodeFiducialX = (double)value;                      
                      value = ComponentPackage_OffsetBarcodeFiducialX;              
                      break;
               case PropertyId.ComponentPackage_OffsetBarcodeFiducialY:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetBarcodeFiducialY + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_OffsetBarcodeFiducialY = _fieldOffsetBarcodeFiducialY;
                      _fieldOffsetBarcodeFiducialY = (double)value;                      
                      value = ComponentPackage_OffsetBarcodeFiducialY;              
                      break;
               case PropertyId.ComponentPackage_BarcodeFiducialTypeRef:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldBarcodeFiducialType + "] Orig Value = [" + value + "].", "Undo");
                      Business.Objects.FiducialType undoBarcodeFiducialType = _fieldBarcodeFiducialType;
                      _fieldBarcodeFiducialType = (Business.Objects.FiducialType)value;
                      
                      if (_fieldBarcodeFiducialType != null)
                      {
                         _fieldBarcodeFiducialTypeId.SetOID(_fieldBarcodeFiducialType.OID, SessionInstance);
                      }
                      else
                      {
                         _fieldBarcodeFiducialTypeId.SetOID(0, SessionInstance);
                      }
                      
                      value = undoBarcodeFiducialType;
                      break;
               case PropertyId.ComponentPackage_BulkFeederXParameterIndex:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldBulkFeederXParameterIndex + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_BulkFeederXParameterIndex = _fieldBulkFeederXParameterIndex;
                      _fieldBulkFeederXParameterIndex = (int)value;                      
                      value = ComponentPackage_BulkFeederXParameterIndex;              
                      break;
               case PropertyId.ComponentPackage_CustomWaitingTime:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldCustomWaitingTime + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_CustomWaitingTime = _fieldCustomWaitingTime;
                      _fieldCustomWaitingTime = (bool)value;                      
                      value = ComponentPackage_CustomWaitingTime;              
                      break;
               case PropertyId.ComponentPackage_XFeederTravelProfile:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldXFeederTravelProfile + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_XFeederTravelProfile = _fieldXFeederTravelProfile;
                      _fieldXFeederTravelProfile = (int)value;                      
                      value = ComponentPackage_XFeederTravelProfile;              
                      break;
               case PropertyId.ComponentPackage_Pitch:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldPitch + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_Pitch = _fieldPitch;
                      _fieldPitch = (int)value;                      
                      value = ComponentPackage_Pitch;              
                      break;
               case PropertyId.ComponentPackage_WaitTime:
                      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldWaitTime + "] Orig Value = [" + value + "].", "Undo");
                      Object ComponentPackage_WaitTime = _fieldWaitTime;
                      _fieldWaitTime = (int)value;                      
                      value = ComponentPackage_WaitTime;              
                      break;
               default:
                   value = OnCustomUndo(propId, value);                  
                   break;
            }

            // Writing the swapped value back makes the next call do the opposite step.
            up.Value = value;  
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="nOid">
    /// 
    /// </param>
    /// <returns>
    /// 
    /// </returns>
    public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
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
           Logger.DoLog("ComponentPackage.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
    }

    public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
    {
        try
        {
            IObject objFind = null;

            if (OID == nOid)
            {
                  return this;
            }
 
            if (_fieldDefaultFeederType != null)
            {
               // The feeder type's children are searched before the feeder type's own OID is
               // compared.
               objFind = ((InternalIObject)_fieldDefaultFeederType).InternalFindObjectDeep(nOid);
               if (objFind != null) return objFind;

               if (_fieldDefaultFeederType.OID == nOid)
               {
                   return _fieldDefaultFeederType;
               }
            }
//If this is a coupler then lets make sure it is loaded
            if (_fieldFiducialType == null && _fieldFiducialTypeId.IsLoaded)
            {
               _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldFiducialTypeId);
            }

            if (_fieldFiducialType != null)
            {
               objFind = _fieldFiducialType.InternalFindObjectDeep(nOid);
               if (objFind != null) return objFind;

               if (_fieldFiducialType.OID == nOid)
               {
                   return _fieldFiducialType;
               }
            }
            if (_fieldComments != null)
            {
               objFind = _fieldComments.InternalFindObjectDeep(nOid);
               if (objFind != null) return objFind;

               if (_fieldComments.OID == nOid)
               {
                   return _fieldComments;
               }
            }
            if (_fieldExternalLinks != null)
            {
               objFind = _fieldExternalLinks.InternalFindObjectDeep(nOid);
               if (objFind != null) return objFind;

               if (_fieldExternalLinks.OID == nOid)
               {
                   return _fieldExternalLinks;
               }
            }
//If this is a coupler then lets make sure it is loaded
            if (_fieldBarcodeFiducialType == null && _fieldBarcodeFiducialTypeId.IsLoaded)
            {
               _fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
            }

            if (_fieldBarcodeFiducialType != null)
            {
               objFind = _fieldBarcodeFiducialType.InternalFindObjectDeep(nOid);
               if (objFind != null) return objFind;

               if (_fieldBarcodeFiducialType.OID == nOid)
               {
                   return _fieldBarcodeFiducialType;
               }
            }
            objFind = OnInternalFindObjectDeep(nOid);
            return objFind;
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
    }

    public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
    {
        try
        {
            IObject objFind = null;

            if (OID==nServerObjectId)
            {          
                return this;
            }

            if (_fieldDefaultFeederType != null)
            {
               objFind = ((InternalIObject)_fieldDefaultFeederType).InternalFindServerObject(nServerObjectId);
               if (objFind != null) return objFind;

            } 
//If this is a coupler then lets make sure it is loaded
            if (_fieldFiducialTypeId.IsLoaded && _fieldFiducialTypeId.OID == nServerObjectId)
            {
               //before passing the server object which is a coupler lets make sure it is loaded
               if (_fieldFiducialType == null)
               {
                  _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldFiducialTypeId);
               }
               Logger.DoLog("FindServerObject({0}) found {1}.",nServerObjectId,_fieldFiducialType.ObjectType);

               return _fieldFiducialType;
            }
            if (_fieldComments != null)
            {
               objFind = _fieldComments.InternalFindServerObject(nServerObjectId);
               if (objFind != null) return objFind;
            }
            if (_fieldExternalLinks != null)
            {
               objFind = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
               if (objFind != null) return objFind;
            }
//If this is a coupler then lets make sure it is loaded
            if (_fieldBarcodeFiducialTypeId.IsLoaded && _fieldBarcodeFiducialTypeId.OID == nServerObjectId)
            {
               //before passing the server object which is a coupler lets make sure it is loaded
               if (_fieldBarcodeFiducialType == null)
               {
                  _fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
               }
               Logger.DoLog("FindServerObject({0}) found {1}.",nServerObjectId,_fieldBarcodeFiducialType.ObjectType);

               return _fieldBarcodeFiducialType;
            }
            objFind = OnInternalFindServerObject(nServerObjectId);
            return objFind;
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
    }

    /// <summary>
    /// This virtual method can be called to describe or store all first level of children of a ServerObject. 
    /// </summary>
    /// <param name="bOnlyIncludeLoaded">
    /// If true only objects are included which are already loaded. If not true, all childobjects are included in hierarchy description. 
    /// </param>
    /// <param name="nHierarchyLevel">
    /// Number of currently processed hierarchy level 
    /// </param>
    /// <param name="dictServerObjects">
    /// Reference to the dictionary containing the references to all serverobjects which were ascertained. 
    /// int, provided together with the ServerObject defines the level of inheritance. 
    /// </param>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
    {
        try
        {
           // Children are listed one level below this package.
           nHierarchyLevel++;
           if (_fieldDefaultFeederType != null)
           {
             // Resource feeder types are shared and are not walked as children of this package.
             if (!_fieldDefaultFeederType.IsResourceObject) ((InternalIObject)_fieldDefaultFeederType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
           }

           // When only loaded objects are wanted, couplers are not resolved, so fiducials that
           // were never loaded are left out.
           if (!bOnlyIncludeLoaded)
           {
            //If this is a coupler then lets make sure it is loaded
            if (_fieldFiducialType == null && _fieldFiducialTypeId.IsLoaded)
            {
               _fieldFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldFiducialTypeId);
            }
           }
           if (_fieldFiducialType != null && _fieldFiducialType.IsServerObject)
            {
               // A fiducial reached by more than one path is added only once, at the first level
               // it was found.
               if (!dictServerObjects.ContainsKey(_fieldFiducialType))
               {
                  dictServerObjects.Add(_fieldFiducialType, nHierarchyLevel);
               }
               _fieldFiducialType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            if (_fieldComments != null)
            {
              if (!_fieldComments.IsResourceObject) _fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            if (_fieldExternalLinks != null)
            {
              if (!_fieldExternalLinks.IsResourceObject) _fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
           if (!bOnlyIncludeLoaded)
           {
            //If this is a coupler then lets make sure it is loaded
            if (_fieldBarcodeFiducialType == null && _fieldBarcodeFiducialTypeId.IsLoaded)
            {
               _fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Business.Objects.FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
            }
           }
           if (_fieldBarcodeFiducialType != null && _fieldBarcodeFiducialType.IsServerObject)
            {
               if (!dictServerObjects.ContainsKey(_fieldBarcodeFiducialType))
               {
                  dictServerObjects.Add(_fieldBarcodeFiducialType, nHierarchyLevel);
               }
               _fieldBarcodeFiducialType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
           OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
    }

    /// <summary>
    /// This virtual method can be called to describe or store all first level of references among a 
    /// ServerObjectType 
    /// </summary>
    /// <param name="childObjects">
    /// Reference of type List(Of IObject) to the dictionary containing the references to all subobject which were ascertained. 
    /// </param>
    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
        try
        {
           if (_fieldDefaultFeederType != null)
           {
    	     // Named and resource objects are separate server objects, so their children are not
    	     // gathered as sub-objects of this package.
    	     if (!_fieldDefaultFeederType.IsResourceObject && !_fieldDefaultFeederType.IsNamedObject) ((InternalIObject)_fieldDefaultFeederType).InternalGetChildSubObjects(childObjects);
           }
           if (_fieldComments != null)
           {
    	     if (!_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject) _fieldComments.InternalGetChildSubObjects(childObjects);
           }
           if (_fieldExternalLinks != null)
           {
    	     if (!_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject) _fieldExternalLinks.InternalGetChildSubObjects(childObjects);
           }
           OnInternalGetChildSubObjects(childObjects);
        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
    }

   /// <summary>
   /// This virtual method can be called to check if the object is referenced among an objecthierarchy. 
   /// All child objects will be processed. 
   /// </summary>
   /// <param name="nOid"></param>
   /// <returns></returns>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
        try
        {
            if (OID == nOid)
            {
                return true;
            }

            if (_fieldDefaultFeederType != null)
            {
               if (((InternalIObject)_fieldDefaultFeederType).InternalIsReferencedInHierarchy(nOid)) return true;

                 if (_fieldDefaultFeederType.OID == nOid)
                 {
                return true;
             }
         
            }
            // Only fiducials that have already been resolved are checked here; a reference held
            // only in the coupler is not found.
            if (_fieldFiducialType != null)
            {
               if (_fieldFiducialType.InternalIsReferencedInHierarchy(nOid)) return true;

                 if (_fieldFiducialType.OID == nOid)
                 {
                return true;
             }
         
            }
            if (_fieldComments != null)
            {
               if (_fieldComments.InternalIsReferencedInHierarchy(nOid)) return true;

                 if (_fieldComments.OID == nOid)
                 {
                return true;
             }
         
            }
            if (_fieldExternalLinks != null)
            {
               if (_fieldExternalLinks.InternalIsReferencedInHierarchy(nOid)) return true;

                 if (_fieldExternalLinks.OID == nOid)
                 {
                return true;
             }
         
            }
            if (_fieldBarcodeFiducialType != null)
            {
               if (_fieldBarcodeFiducialType.InternalIsReferencedInHierarchy(nOid)) return true;

                 if (_fieldBarcodeFiducialType.OID == nOid)
                 {
                return true;
             }
         
            }
            return OnInternalIsReferencedInHierarchy(nOid);

        }
        catch (Exception e)
        {
           Logger.DoLog("ComponentPackage.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
           throw;
        }
    }
    #endregion Non user code
  #endregion Class members

 }//Class

} //Namespace
