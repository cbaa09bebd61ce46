using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using DataIdentity = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    public partial class Alias
    {
        internal Alias(int oid, string name, int folderId)
        {
            OID = oid;
            Name = name;
            FolderId = folderId;
        }
    }

    /// <summary>
    /// Client-side identity of a server object (or folder): its OID, type and the aliases
    /// (name + folder) it is shown under. Alias 0 is the one the object is created with; the
    /// default alias gives Name and FullPath.
    /// </summary>
    public partial class Identity : Interfaces.IObject
    {
        readonly List<Alias> _aliases = new List<Alias>();
        // Set for the identity of a folder: its own folder object, not looked up by id.
        readonly Folder _ownFolder;

        /// <summary>Identity of a folder; its single alias is the folder's name in its parent folder.</summary>
        public Identity(Session session, Folder folder)
        {
            SessionInstance = session;
            _ownFolder = folder;
            OID = folder.OID;
            FolderType = folder.TypeOfFolder;
            ObjectType = ObjectType.Folder;
            ObjectServerType = ObjectServerType.Folder;
            _aliases.Add(new Alias(folder.OID, folder.Name, folder.ParentId));
        }

        /// <summary>Identity read from the server.</summary>
        public Identity(Session session, DataIdentity dataIdentity, bool bAddToIdentityCache)
        {
            SessionInstance = session;
            Load(dataIdentity);
            if (bAddToIdentityCache)
                session.IdentityCache.Add(OID, this);
        }

        void Load(DataIdentity dataIdentity)
        {
            OID = dataIdentity.OID;
            ObjectServerType = (ObjectServerType)(int)dataIdentity.ObjectServerType_Int;
            ObjectType = dataIdentity.ObjectType_Int == null ? default(ObjectType) : (ObjectType)(int)dataIdentity.ObjectType_Int;
            FolderType = dataIdentity.FolderType_Int == null ? default(FolderType) : (FolderType)(int)dataIdentity.FolderType_Int;
            UserText = dataIdentity.UserText;
            _aliases.Clear();
            if (dataIdentity.Aliases != null)
            {
                foreach (var dataAlias in dataIdentity.Aliases)
                    _aliases.Add(new Alias(dataAlias));
            }
            DefaultDisplayNameIndex = dataIdentity.DefaultAliasIndex;
            UpdateTimeStamps(dataIdentity.LastUpdated, dataIdentity.ObjectCreated, dataIdentity.ServerVersion);
        }

        /// <summary>Identity of an object another client (or this one) just created.</summary>
        public Identity(Session session, NotificationCreateObject createObject, bool isLocalUpdate)
        {
            SessionInstance = session;
            OID = createObject.OID;
            ObjectType = (ObjectType)(int)createObject.ObjectType_Int;
            FolderType = (FolderType)(int)createObject.FolderType_Int;
            ObjectServerType = Globals.ToObjectServerType(FolderType);
            _aliases.Add(new Alias(createObject.AliasID, createObject.AliasName, (int)createObject.FolderID));
        }

        public Session SessionInstance { get; private set; }
        public int OID { get; private set; }
        public ObjectType ObjectType { get; set; }
        public ObjectServerType ObjectServerType { get; set; }
        public FolderType FolderType { get; set; }
        public string UserText { get; set; }
        public int DefaultDisplayNameIndex { get; set; }
        public DateTime LastUpdated { get; private set; }
        public DateTime ObjectCreated { get; private set; }
        public int ServerVersion { get; private set; }

        public int AliasCount { get { return _aliases.Count; } }
        public int DisplayNameCount { get { return _aliases.Count; } }

        Alias DefaultAlias
        {
            get
            {
                if (_aliases.Count == 0) return null;
                var index = DefaultDisplayNameIndex >= 0 && DefaultDisplayNameIndex < _aliases.Count ? DefaultDisplayNameIndex : 0;
                return _aliases[index];
            }
        }

        public string Name { get { return DefaultAlias?.Name ?? string.Empty; } }

        /// <summary>Folder the object is shown in under its default alias (for a folder: its parent).</summary>
        public Folder Folder
        {
            get
            {
                if (_ownFolder != null) return _ownFolder.ParentFolder;
                var alias = DefaultAlias;
                return alias == null ? null : SessionInstance.FolderCache.GetFolder(alias.FolderId);
            }
        }

        public string FullPath { get { return GetDisplayPath(_aliases.IndexOf(DefaultAlias)); } }

        public string FullTypePath { get { return ObjectServerType + ":" + FullPath; } }

        public string GetDisplayName(int index)
        {
            return index >= 0 && index < _aliases.Count ? _aliases[index].Name : Name;
        }

        public int GetAliasId(int index)
        {
            return index >= 0 && index < _aliases.Count ? _aliases[index].OID : 0;
        }

        public Folder GetDisplayFolder(int index)
        {
            if (_ownFolder != null) return _ownFolder.ParentFolder;
            return index >= 0 && index < _aliases.Count ? SessionInstance.FolderCache.GetFolder(_aliases[index].FolderId) : null;
        }

        public string GetDisplayPath(int index)
        {
            if (_ownFolder != null) return _ownFolder.FullPath;
            var folder = GetDisplayFolder(index);
            var name = GetDisplayName(index);
            return folder == null || folder.FullPath.Length == 0 ? name : folder.FullPath + @"\" + name;
        }

        public Alias GetAlias(int aliasId)
        {
            return _aliases.Find(a => a.OID == aliasId);
        }

        public void UpdateOidOfIdentity(int nOid)
        {
            OID = nOid;
        }

        internal void UpdateAliasName(int index, string name)
        {
            if (index >= 0 && index < _aliases.Count) _aliases[index].Name = name;
        }

        internal void UpdateFolderId(int folderId)
        {
            if (_aliases.Count > 0) _aliases[0].FolderId = folderId;
        }

        /// <summary>Re-reads the folder of every alias on next use (after folder OIDs were remapped).</summary>
        public void UpdateFolderRef()
        {
            foreach (var alias in _aliases)
            {
                if (alias.FolderId < 0 && SessionInstance.MapOids.ContainsKey(alias.FolderId))
                    alias.FolderId = SessionInstance.MapOids[alias.FolderId];
            }
        }

        public void UpdateTimeStamps(dynamic lastUpdated, dynamic objectCreated, dynamic serverVersion)
        {
            if (lastUpdated != null) LastUpdated = (DateTime)lastUpdated;
            if (objectCreated != null) ObjectCreated = (DateTime)objectCreated;
            if (serverVersion != null) ServerVersion = (int)serverVersion;
        }

        /// <summary>Applies an alias change (rename, move, new default, delete) sent by the server.</summary>
        public void ProcessUpdateNotification(NotificationUpdateIdentity update)
        {
            var alias = GetAlias(update.AliasID);
            switch ((OperationType)(int)update.OperationType_Int)
            {
                case OperationType.RenameAlias:
                    if (alias != null) alias.Name = update.AliasName;
                    else _aliases.Add(new Alias(update.AliasID, update.AliasName, (int)update.FolderID));
                    break;
                case OperationType.MoveAlias:
                    if (alias != null) alias.FolderId = (int)update.FolderID;
                    break;
                case OperationType.DeleteAlias:
                    if (alias != null) _aliases.Remove(alias);
                    break;
                case OperationType.SetDefaultAlias:
                    if (alias != null) DefaultDisplayNameIndex = _aliases.IndexOf(alias);
                    break;
            }
            if (update.IsDefault && alias != null && _aliases.Contains(alias))
                DefaultDisplayNameIndex = _aliases.IndexOf(alias);
            UpdateTimeStamps(update.LastUpdated, update.ObjectCreated, update.ServerVersion);
        }

        /// <summary>Reads the identity again from the server and takes over its names and user text.</summary>
        public void Reload()
        {
            foreach (var dataIdentity in SessionInstance.GetChannel().GetIdentities(FullTypePath))
            {
                if (dataIdentity.OID == OID)
                {
                    Load(dataIdentity);
                    return;
                }
            }
        }

        public DataIdentity ToDataContract()
        {
            return new DataIdentity { OID = OID, ObjectServerType_Int = (int)ObjectServerType };
        }

        // An identity stands for its server object where objects and identities are mixed
        // (e.g. time-stamp queries): it is its own server parent and has no sub-objects.
        bool Interfaces.IObject.IsNamedObject { get { return true; } }
        bool Interfaces.IObject.IsResourceObject { get { return false; } }
        Interfaces.IObject Interfaces.IObject.Parent { get { return null; } }
        Interfaces.IObject Interfaces.IObject.FindServerObject(int nServerObjectId) { return nServerObjectId == OID ? this : null; }
        AssociationId Interfaces.IObject.AssociationId { get { return AssociationId.Null; } }
        Interfaces.IObject Interfaces.IObject.ServerParent { get { return this; } }
        int Interfaces.IObject.ServerParentOID { get { return OID; } }
        void Interfaces.IObject.GetChildSubObjects(List<Interfaces.IObject> childObjects) { }
        bool Interfaces.IObject.Remodeled { get { return false; } }
        BaseClasses.NamedObjectBase Interfaces.IObject.ServerParentNamed { get { return SessionInstance.ObjectCache.GetServerObject(OID); } }

        public override string ToString()
        {
            return FullTypePath;
        }
    }
}
