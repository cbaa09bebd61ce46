/*
 * Keeps a client-side copy of a server folder: its name, type, parent id and security entries.
 * Changes are sent to the server through an IFolder channel obtained from the session. The Name
 * and ParentFolder setters run inside a TransactionScope with a retry loop. They call the server
 * first, then record the old value with RollbackManager, then update the local field, so
 * IUndo.Undo can swap the value back. Data pushed from the server arrives through the
 * constructors, LoadData, LoadSecurity and the Process*Notification methods, which write fields
 * directly without server calls or rollback records. The parent is held as an id and resolved
 * lazily through the session's folder cache; the search and hierarchy methods walk up that parent
 * chain and into the security dictionary.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Text;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.Common.Utilities;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using DCBizObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

    /// <summary>
    /// <para>A <see cref="Folder"/> is a SIPLACE Pro object that groups file system objects such as components, boards, recipes or security information.
    /// <see cref="Folder"/> objects can contain child <see cref="Folder"/> objects. The type of a folder determines which kind of objects it holds.</para>
    /// </summary>
    /// <remarks>
    /// Ownership: Internal
    /// </remarks>
    [Serializable]
    public sealed partial class Folder : ServerObjectBase, IEquatable<Folder>, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Set only by the notification constructor. When true, the Name and ParentFolder setters
        /// and the security handlers throw. ParentFolder and ChildFolders return null, and the
        /// CanAdd methods return false.
        /// </summary>
        readonly bool _isDeletedFolder;
        /// <summary>
        /// Holds the parent's OID. ParentFolder resolves it to an object on demand, while ParentId
        /// reads it directly.
        /// </summary>
        readonly Coupler _fieldParentId = new Coupler();

        /// <summary>
        /// Cached parent object, filled lazily by the ParentFolder getter. An update notification
        /// sets it back to null so the next read resolves the new parent id.
        /// </summary>
        Folder _fieldParentFolder;

        string _fieldName = string.Empty;
        /// <summary>
        /// Stays null until LoadSecurity runs, so every search and notification method checks it
        /// for null before use.
        /// </summary>
        DictionaryProxy<UserGroup, int> _fieldSecurityInfo;
        /// <summary>
        /// Starts at 1 and is read and written only through ObjectNameSeed; nothing in this class
        /// changes it otherwise.
        /// </summary>
        int _newObjectNameSeed = 1;

        /// <summary>
        /// Gets whether the type of this folder is a defined <see cref="FolderType"/> value.
        /// </summary>
        public bool IsDefined { get; private set; } = true;

        /// <summary>
        /// <para>Constructs a new <see cref="Folder"/> instance.</para>
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Folder(Session session) if you are connecting to more than one adapter.")]
        public Folder()
        {
            // The base class's parameterless constructor runs implicitly, so no session or data is
            // supplied to this instance here.
            Logger.DoLog("Folder() called.");
        }

        /// <summary>
        /// Forwards to the internal data constructor with loadSecurity set to true, so security
        /// entries load along with the other fields.
        /// </summary>
        [Obsolete("Please do not use this constructor, it should be internal only.")]
        public Folder(Contracts.Data.Business.Objects.Folder dcValue, Session session) : this(session, dcValue, true)
        {
            Logger.DoLog("Folder({0}, session) called.", dcValue);
        }

        /// <summary>
        /// <para>Constructs a new <see cref="Folder"/> instance.</para>
        /// </summary>
        public Folder(Session session) : base(session)
        {
            Logger.DoLog("Folder(session) called.");
        }

        /// <summary>
        /// <para>Constructs a new <see cref="Folder"/> instance.</para>
        /// </summary>
        internal Folder(Session session, NotificationCreateObject createObjNotification, bool isDeleted) : base(session)
        {
            Logger.DoLog("Folder(session, {0}, {1}) called.", createObjNotification, isDeleted);

            // The flag is readonly, so a folder built from a deleted-object notification stays
            // deleted for its whole lifetime.
            _isDeletedFolder = isDeleted;

            // The notification carries the type as an int. A value outside the FolderType enum is
            // still stored, and IsDefined is cleared so callers can tell.
            TypeOfFolder = (FolderType) createObjNotification.FolderType_Int;

            if (!Enum.IsDefined(typeof (FolderType), TypeOfFolder))
            {
                IsDefined = false;
            }

            _fieldName = createObjNotification.AliasName;
            // Only the parent id is stored; the Folder object is looked up later by the
            // ParentFolder getter.
            _fieldParentId.SetOID(createObjNotification.FolderID, SessionInstance);

            LoadData(createObjNotification);
        }

        /// <summary>
        /// <para>Constructs a new <see cref="Folder"/> instance.</para>
        /// </summary>
        internal Folder(Session session, DCBizObjects.Folder data, bool loadSecurity) : base(session)
        {
            Logger.DoLog("Folder(session, {0}, {1}) called.", data, loadSecurity);

            // The type is set here and not inside LoadData, so a later reload through
            // LoadDataFromBase keeps the type this object already holds.
            TypeOfFolder = (FolderType) data.TypeOfFolder_Int;

            LoadData(data, loadSecurity);
        }

        /// <summary>
        /// <para>Returns a constant identifying the designated server/static object type in a folder.  Read only.(package form, component, Folder, ...)</para>
        /// </summary>
        [DefaultValue(FolderType.Null)]
        [Documentation("Returns a constant identifying the designated server/static object type in a folder.  Read only.(package form, component, Folder, ...)")]
        public FolderType TypeOfFolder { get; private set; }

        /// <summary>
        /// <para>Returns a constant identifying the designated server/static object type in a folder.  Read only.(package form, component, Folder, ...)</para>
        /// </summary>
        [DefaultValue(ObjectServerType.Null)]
        [Documentation("Returns a constant identifying the designated server/static object type in a folder.  Read only.(package form, component, Folder, ...)")]
        public ObjectServerType ObjectServerType
        {
            // Subtracts a fixed offset of 1000 from the folder type's numeric value. For example,
            // a folder type with value 1007 yields server type 7. If the result is not a defined
            // ObjectServerType member, the cast still succeeds and carries the raw number.
            get { return (ObjectServerType) ((int) TypeOfFolder - 1000); }
        }

        /// <summary>
        /// <para>Gets the full path of this <see cref="Folder"/> object in the file hierarchy, starting with the root folder and separating each folder in the name by backslashes.  Read only.</para>
        /// </summary>
        /// <remarks>
        /// Ownership: Internal
        /// </remarks>
        public string FullPath
        {
            get
            {
                // Builds the path from the leaf upward, prepending each ancestor's name. For a
                // folder "Top" under "Boards" under a root with an empty name, the loop produces
                // "Boards\Top" and skips the root. The loop ends when ParentFolder returns null,
                // which the getter guarantees for a parent that resolves to this folder itself.
                var path = Name;

                var current = ParentFolder;
                while (current != null)
                {
                    if (current.Name.Length != 0)
                        path = current.Name + @"\" + path;

                    current = current.ParentFolder;
                }

                return path;
            }
        }

        [RangeValue(125)]
        [DefaultValue(" ")]
        public string Name
        {
            get { return _fieldName; }
            set
            {
                // Checked first, so a deleted folder never reaches the server.
                if (_isDeletedFolder) throw new Exception("Cannot modify a deleted folder!");

                // An unchanged name (ordinal comparison) returns without opening a transaction or
                // calling the server.
                if (String.Equals(_fieldName, value))
                    return;

                using (var scope = new TransactionScope(SessionInstance))
                {
                    // The loop header has no increment. The counter changes only through the ref
                    // arguments passed to ReliableChannelHelper, and a successful call leaves
                    // through break.
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // While the session marks the service as down and is not initializing,
                            // no server call is made. ForceCheckAlive receives the counter
                            // instead, and the loop starts over.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The server is updated first. If this call throws, the rollback
                            // record and the local field below are left untouched.
                            GetChannel().set_Name(OID, value);

                            // Records the previous name before it is overwritten, so IUndo.Undo
                            // with Folder_DisplayName can restore it.
                            RollbackManager.Set(_fieldName, PropertyId.Folder_DisplayName, this);
                            _fieldName = value;

                            // A successful call marks the service alive again, which lets later
                            // calls skip the ForceCheckAlive branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication and socket errors go to the retry helper with the
                            // counter. Any other exception is logged and rethrown, which leaves
                            // the using block without reaching Commit.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("Folder:string Name: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// <para>Returns whether this folder is a system folder.  Read only.</para>
        /// </summary>
        public bool IsSystemFolder
        {
            get
            {
                // A fixed list of types. Every other value, including undefined ones where
                // IsDefined is false, counts as not a system folder.
                switch (TypeOfFolder)
                {
                    case FolderType.VisionDataManager:
                    case FolderType.SecurityManager:
                    case FolderType.Blob:
                    case FolderType.VisionSystemType:
                    case FolderType.AttachableHeadType:
                    case FolderType.MatrixTrayFeederType:
                    case FolderType.TableType:
                    case FolderType.ScannerType:
                    case FolderType.NozzleChangerType:
                    case FolderType.LinearReserveType:
                    case FolderType.TrayFeederType:
                    case FolderType.StationType:
                    case FolderType.TapeFixedReserveType:
                    case FolderType.TapeFeederType:
                    case FolderType.CameraType:
                    case FolderType.LinearFeederType:
                    case FolderType.ConveyorSystemType:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// <para>Gets whether this folder is a  folder for hybrid (combined) mounters.</para>
        /// </summary>
        public bool IsHybridFolder
        {
            get
            {
                // A separate fixed list from IsSystemFolder. Any type not named here, defined or
                // not, returns false.
                switch (TypeOfFolder)
                {
                    case FolderType.NozzleType:
                    case FolderType.FiducialType:
                    case FolderType.TrayReserveType:
                    case FolderType.SupportPinType:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Alias for Name. Reads and writes go through the same field, server call and rollback
        /// path.
        /// </summary>
        public string DisplayName
        {
            get { return Name; }
            set { Name = value; }
        }

        public int ParentId
        {
            // Reads the stored id directly without resolving the parent object. It therefore still
            // returns the loaded id when ParentFolder returns null, for example on a deleted
            // folder.
            get { return _fieldParentId.OID; }
        }

        [Documentation("Required to grant access to SIPLACE Pro resources (e.g., Recipe, Board, and Component objects, Optimization, import/export wizards, folders, etc.) based on SIPLACEPro user groups (no access is available to individual users of a group).")]
        [Model(true)]
        public IDictionary<UserGroup, SecurityAccesRightHelper> SecurityInfoAccessRightsReadOnly
        {
            // Builds a new dictionary on every read, wrapping each stored int in a
            // SecurityAccesRightHelper. Adding or removing entries in the result does not change
            // SecurityInfo.
            get { return SecurityInfo.ToDictionary(pair => pair.Key, pair => new SecurityAccesRightHelper(pair.Value)); }
        }

        /// <summary>
        /// <para>Gets the <see cref="Folder"/> reference of this folder's parent folder.</para>
        /// </summary>
        public Folder ParentFolder
        {
            get
            {
                // A deleted folder reports no parent, even though _fieldParentId may still hold an
                // id from its notification.
                if (_isDeletedFolder) return null;

                try
                {
                    // The lookup runs only while the cached parent is null and an id is loaded. If
                    // no id is loaded, null is returned without caching anything, so a later read
                    // tries again.
                    if (_fieldParentFolder == null)
                    {
                        if (_fieldParentId.IsLoaded)
                        {
                            // Looks the parent up in the session's folder cache. When the cache
                            // has no entry, it falls back to the root folder for this folder's
                            // type.
                            _fieldParentFolder = SessionInstance.FolderCache.GetFolder(_fieldParentId) ?? SessionInstance.GetRootFolder(TypeOfFolder);

                            // A parent that resolves to this folder itself is dropped. Otherwise
                            // FullPath and IsFolderInParentHierarchy would keep stepping to the
                            // same folder and never end.
                            if (_fieldParentFolder != null && OID == _fieldParentFolder.OID)
                            {
                                _fieldParentFolder = null;
                            }

                            Logger.DoLog("Folder.ParentFolder filled out _fieldParentFolder: " + _fieldParentFolder);
                        }
                    }

                    return _fieldParentFolder;
                }
                catch (Exception e)
                {
                    Logger.DoLog("ComponentPlacement:ProxyBiz.Folder ParentFolder getter: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            set
            {
                if (_isDeletedFolder) throw new Exception("Cannot modify a deleted folder!");

                // Equality goes through Folder.Equals, which defers to the base class. Assigning
                // the same parent, or null while the cached parent is null, returns early with no
                // server call.
                if ((_fieldParentFolder != null && _fieldParentFolder.Equals(value)) || (_fieldParentFolder == null && value == null))
                    return;

                ValidateObjectSessionInstances(value);

                // Rejects any assignment that would create a cycle, such as moving a folder under
                // one of its own descendants. Moving a folder under itself is checked separately,
                // because IsFolderInParentHierarchy starts from the candidate's parent.
                if (value != null && (value.Equals(this) || value.IsFolderInParentHierarchy(this)))
                {
                    throw new ArgumentException("Cannot assign a parent folder that is a sub-folder of the current folder.");
                }

                // Reached only when the cached parent is non-null, because a null value with a
                // null cache already returned early above.
                if (value == null)
                {
                    throw new ArgumentNullException("value", @"Please assign a valid non null ParentFolder");
                }

                using (var scope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Order is server first, then the rollback record, then both the id
                            // and the cached object. Both must change together, because
                            // ParentFolder reads the cache and ParentId reads the id.
                            GetChannel().set_ParentFolderRef(OID, value.OID);

                            // The rollback stores the previous Folder object, not its id; Undo
                            // casts it back and derives the id from it.
                            RollbackManager.Set(_fieldParentFolder, PropertyId.Folder_ParentFolderRef, this);
                            _fieldParentId.SetOID(value.OID, SessionInstance);
                            _fieldParentFolder = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("Folder:ParentFolder setter: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Plain access to the seed field with no validation; any int, including zero or negative
        /// values, is stored as given.
        /// </summary>
        internal int ObjectNameSeed
        {
            get { return _newObjectNameSeed; }
            set { _newObjectNameSeed = value; }
        }

        /// <summary>
        /// <para>Gets a list of Folder instances.</para>
        /// </summary>
        public List<Folder> ChildFolders
        {
            get
            {
                // Deleted folders return null rather than an empty list, so callers must check for
                // null.
                if (_isDeletedFolder) return null; //Deleted Folders do not have child folders!

                try
                {
                    // Asks the session on every read; the result is not cached in this object.
                    var folders = SessionInstance.GetChildFolders(this);
                    return folders;
                }
                catch (Exception e)
                {
                    Logger.DoLog("Folder:GetChildFolders(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        public bool CanAddFolder(string name)
        {
            // Returns true only when the folder is not deleted and the session finds no folder of
            // that name directly under this one.
            if (_isDeletedFolder) return false; //Deleted Folders do not have child folders so it is impossible to add anything!

            var folder = SessionInstance.GetFolder(name, this, false);
            if (folder != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks by the identity's name only. A null ident throws when its Name is read, unless
        /// the folder is deleted, which returns first.
        /// </summary>
        public bool CanAddIdentity(Identity ident)
        {
            if (_isDeletedFolder) return false; //Deleted Folders do not have child folders so it is impossible to add anything!

            var folder = SessionInstance.GetIdentity(ident.Name, this, false);
            if (folder != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check as the Identity overload, but takes the name directly.
        /// </summary>
        public bool CanAddIdentity(string name)
        {
            if (_isDeletedFolder) return false; //Deleted Folders do not have child folders so it is impossible to add anything!

            var folder = SessionInstance.GetIdentity(name, this, false);
            if (folder != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A non-Folder argument becomes null through the as cast and is still passed on, so the
        /// result then comes from base.Equals(null).
        /// </summary>
        public override bool Equals(object obj)
        {
            var folder = obj as Folder;
            return Equals(folder);
        }

        public bool Equals(Folder other)
        {
            // Equality is entirely the base class's. GetHashCode below also defers to the base, so
            // hashing stays consistent with equality.
            return base.Equals(other);
        }

        /// <summary>
        /// Public entry point that adds logging around InternalFindObject. The finally block logs
        /// the outcome even when an exception is rethrown; objectFound is then still null, so the
        /// miss message is written.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject objectFound = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }

            try
            {
                objectFound = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (objectFound != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, objectFound.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }
            }

            return objectFound;
        }

        /// <summary>
        /// Same logging wrapper, around InternalFindObjectDeep, which also searches the parent
        /// chain.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objectFound = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }

            try
            {
                objectFound = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (objectFound != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, objectFound.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }

            return objectFound;
        }

        /// <summary>
        /// Same logging wrapper, around InternalFindServerObject, which checks only the direct
        /// parent.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objectFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }

            try
            {
                objectFound = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (objectFound != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, objectFound.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
                }
            }

            return objectFound;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes first because the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Null check before delegating. Unlike the find methods, no start or result logging
            // happens here.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Matches this folder's own OID first, then defers to InternalFindSubObject for
                // anything below it.
                if (OID == nOid)
                {
                    return this;
                }

                return InternalFindSubObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject returnObject;
                // The variable is unused. Reading ParentFolder fills _fieldParentFolder lazily, so
                // the check below sees a resolved parent.
                var parent = ParentFolder;

                if (_fieldParentFolder != null)
                {
                    // Recurses up the ancestor chain. Each ancestor checks its own OID, its parent
                    // and its security entries, so a match anywhere above is returned; for a
                    // folder two levels below the root, an OID matching the root is found two
                    // recursive calls up.
                    returnObject = _fieldParentFolder.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldParentFolder.OID == nOid)
                    {
                        return _fieldParentFolder;
                    }
                }

                // Security entries are searched only after the whole parent chain, so a match
                // among the ancestors is returned first.
                if (_fieldSecurityInfo != null)
                {
                    returnObject = _fieldSecurityInfo.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldSecurityInfo.OID == nOid)
                    {
                        return _fieldSecurityInfo;
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                if (OID == nServerObjectId)
                {
                    return this;
                }

                // Unlike the deep search, only the direct parent is compared, not further
                // ancestors.
                var parent = ParentFolder;
                if (parent != null && parent.OID == nServerObjectId)
                {
                    return parent;
                }

                if (_fieldSecurityInfo != null)
                {
                    var returnObject = _fieldSecurityInfo.InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldSecurityInfo.OID == nServerObjectId)
                    {
                        return _fieldSecurityInfo;
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level passed down is one more than this folder's. Starting at 0, the parent
                // is recorded at 1 and the grandparent at 2.
                nHierarchyLevel++;
                if (!bOnlyIncludeLoaded)
                {
                    // The lazy lookup is forced only when unloaded objects are wanted. With
                    // bOnlyIncludeLoaded set, a parent that has not been resolved yet is skipped
                    // along with everything above it.
                    var parent = ParentFolder;
                }

                if (_fieldParentFolder != null)
                {
                    // Each folder is added once. If it is already in the dictionary, its first
                    // recorded level is kept, but the walk still continues upward from it.
                    if (!dictServerObjects.ContainsKey(_fieldParentFolder))
                    {
                        Logger.DoLog("GetChildServerObjects() added {1}:{0} with OID {2}.", _fieldParentFolder.FullPath, _fieldParentFolder.ObjectType, _fieldParentFolder.OID);
                        dictServerObjects.Add(_fieldParentFolder, nHierarchyLevel);
                    }

                    _fieldParentFolder.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // Security entries are walked only when the dictionary is not a resource object;
                // InternalGetChildSubObjects applies the same condition.
                if (_fieldSecurityInfo != null && !_fieldSecurityInfo.IsResourceObject)
                {
                    _fieldSecurityInfo.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            if (_fieldSecurityInfo != null && !_fieldSecurityInfo.IsResourceObject)
            {
                _fieldSecurityInfo.InternalGetChildSubObjects(childObjects);
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Checks only this folder and its security entries; parent folders are not
                // consulted here.
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldSecurityInfo != null)
                {
                    if (_fieldSecurityInfo.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldSecurityInfo.OID == nOid)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public bool IsFolderInParentHierarchy(Folder folder)
        {
            // Starts at this folder's parent, so passing this folder returns true only if one of
            // its ancestors equals it.
            var parent = ParentFolder;
            while (parent != null)
            {
                if (parent.Equals(folder))
                {
                    return true;
                }
                parent = parent.ParentFolder;
            }
            return false;
        }

        /// <summary>
        /// Logging wrapper around InternalIsReferencedInHierarchy. The finally block logs the
        /// result, which is still false if an exception was thrown.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            var exists = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }

            try
            {
                exists = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Folder:IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, exists, ToString());
            }

            return exists;
        }

        public static bool operator ==(Folder left, Folder right)
        {
            // object.Equals handles null on either side and otherwise calls the overridden Equals,
            // so == and Equals agree.
            return Equals(left, right);
        }

        public static bool operator !=(Folder left, Folder right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            // Produces "Folder: type:'path'[oid]", prefixed with "DELETED " for deleted folders.
            // If anything throws partway, the text built so far is returned.
            var ret = new StringBuilder();
            try
            {
                if (_isDeletedFolder) ret.Append("DELETED ");
                ret.AppendFormatSafe("Folder: {0}:'{1}'[{2}]", TypeOfFolder, FullPath, OID);
            }
            catch
            {
                // Influenced by NullReferenceException in a log statement.  Log message is obviously not going to matter that much.
            }
            return ret.ToString();
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // A deserialized folder takes whatever session
            // Session.InitializingSessionForDeserialization holds at the moment deserialization
            // completes.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
        }

        object IProxy.GetProxy()
        {
            // Returns the same channel that GetChannel returns.
            return GetChannel();
        }

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is applied.
            var op1 = operation[0];
            var id1 = op1.Id;
            var value1 = op1.Value;

            switch (id1)
            {
                case PropertyId.Folder_DisplayName:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id1 + "] Value ] [" + _fieldName + "] Orig Value = [" + value1 + "].", "Undo");
                    // Each case swaps: the stored value goes into the field and the current value
                    // into op1.Value, so applying the same operation again reverses the undo. For
                    // example, after a rename from "A" to "B", undo sets the name to "A" and
                    // leaves "B" in op1.Value.
                    object tmpName = _fieldName;
                    _fieldName = (string)value1;
                    value1 = tmpName;
                    break;

                case PropertyId.Folder_TypeOfFolder:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id1 + "] Value ] [" + TypeOfFolder + "] Orig Value = [" + value1 + "].", "Undo");
                    object tmpType = TypeOfFolder;
                    TypeOfFolder = (FolderType)value1;
                    value1 = tmpType;
                    break;

                case PropertyId.Folder_ParentFolderRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id1 + "] Value ] [" + _fieldParentId + "] Orig Value = [" + value1 + "].", "Undo");
                    var tmp = _fieldParentFolder;
                    // The stored value is the previous Folder object. Its OID becomes the parent
                    // id, or 0 when it is null.
                    _fieldParentFolder = (Folder)value1;
                    _fieldParentId.SetOID((_fieldParentFolder == null) ? 0 : _fieldParentFolder.OID, SessionInstance);
                    value1 = tmp;
                    break;
            }

            op1.Value = value1;
        }

        internal IFolder GetChannel()
        {
            // A channel is requested from SessionManager on every call, keyed by the interface
            // name and this object's session.
            return SessionManager.GetChannel<IFolder>(typeof(IFolder).Name, SessionInstance);
        }

        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other type is ignored. This path never loads security entries.
            var server = data as DCBizObjects.Folder;
            if (server != null)
            {
                LoadData(server, false);
            }
        }

        internal void LoadSecurity(DCBizObjects.Folder data)
        {
            // The first load creates the dictionary and wires the three handlers that send
            // user-side changes to the server. Later loads take the else branch and reconcile with
            // the new data.
            if (_fieldSecurityInfo == null)
            {
                var orderedIncluders = new List<bool> { true };
                _fieldSecurityInfo = new DictionaryProxy<UserGroup, int>(SessionInstance, this, AssociationId.Folder_m_spSecurityInfo, false, orderedIncluders);
                _fieldSecurityInfo.DictionaryAdding += OnSecurityInfoAdding;
                _fieldSecurityInfo.DictionaryRemoving += OnSecurityInfoRemoving;
                _fieldSecurityInfo.DictionaryClearing += OnSecurityInfoClearing;

                if (data.SecurityInfo_CR != null)
                {
                    foreach (var i in data.SecurityInfo_CR)
                    {
                        var key = i.Key;
                        var item = ObjectInstanceHelper.GetOrCreateNonserverReference<DCBizObjects.UserGroup, UserGroup>(SessionInstance, key, _fieldSecurityInfo, SessionInstance.SecurityManagerNoLoad);

                        // Each value is a pair: its Key is used as the entry's OID and its Value
                        // as the stored access rights.
                        var accessRightsToRead = i.Value.Value;
                        var oidToUse = i.Value.Key;
                        var orderSpecifierToUse = accessRightsToRead;
                        // A group already present is skipped, so duplicate groups in the data add
                        // only one entry.
                        if (!_fieldSecurityInfo.ContainsKey(item))
                        {
                            _fieldSecurityInfo.AddInternal(item, orderSpecifierToUse, oidToUse);
                        }
                    }
                }
            }
            else
            {
                // Null data on a later load clears every entry; on the first load it leaves the
                // new dictionary empty. The removal list is computed before any additions, so it
                // reflects the dictionary as it was before this load.
                if (data.SecurityInfo_CR != null)
                {
                    // Items to be removed from the DictionaryProxy
                    var itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldSecurityInfo, data.SecurityInfo_CR);

                    // Add to the DictionaryProxy
                    foreach (var i in data.SecurityInfo_CR)
                    {
                        var key = i.Key;
                        var item = ObjectInstanceHelper.GetOrCreateNonserverReference<DCBizObjects.UserGroup, UserGroup>(SessionInstance, key, _fieldSecurityInfo, SessionInstance.SecurityManagerNoLoad);

                        var accessRightsToRead = i.Value.Value;
                        var oidToUse = i.Value.Key;
                        var orderSpecifierToUse = accessRightsToRead;
                        // Groups already in the dictionary are left as they are, including their
                        // stored rights; only groups not yet present are added.
                        if (!_fieldSecurityInfo.ContainsKey(item))
                        {
                            _fieldSecurityInfo.AddInternal(item, orderSpecifierToUse, oidToUse);
                        }
                    }

                    // Remove from the DictionaryProxy
                    foreach (var i in itemsToBeRemoved)
                    {
                        // Removals run last, after all additions from the new data.
                        _fieldSecurityInfo.RemoveInternal(i);
                    }
                }
                else
                {
                    _fieldSecurityInfo.ClearInternal();
                }
            }
        }

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Only security-info sub-object creations are handled; every other association id is
            // ignored.
            var associationId = (AssociationId)notificationCreate.AID_Int;
            switch (associationId)
            {
                case AssociationId.Folder_m_spSecurityInfo:
                    if (SecurityInfo != null) _fieldSecurityInfo.ProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (SecurityInfo != null)
            {
                // Returns true only when the security dictionary reports that it handled the
                // deleted sub-object.
                if (_fieldSecurityInfo.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                {
                    return true;
                }
            }

            return false;
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Applies server-pushed changes directly to the fields, without a server call or a
            // rollback record.
            foreach (var packet in notificationUpdate.Packets)
            {
                switch (packet.PropertyId_Int)
                {
                    case (int) PropertyId.Folder_DisplayName:
                        _fieldName = (string)packet.NewValue;
                        // The new name is also passed to the related Identity, when one exists.
                        Identity?.UpdateAliasName(0, _fieldName);
                        break;
                    case (int)PropertyId.Folder_TypeOfFolder:
                        TypeOfFolder = (FolderType)packet.NewValue;

                        // IsDefined is only ever cleared here, never set back to true. Once an
                        // undefined type has been seen, it stays false even if a later update
                        // brings a defined one.
                        if (!Enum.IsDefined(typeof(FolderType), TypeOfFolder))
                        {
                            IsDefined = false;
                        }

                        break;

                    case (int) PropertyId.Folder_ParentFolderRef:
                        _fieldParentId.SetOID((int) packet.NewValue, SessionInstance);
                        // Dropping the cached object makes the next ParentFolder read resolve the
                        // new id through the folder cache.
                        _fieldParentFolder = null;

                        Identity?.UpdateFolderId((int) packet.NewValue);

                        break;
                }
            }
        }

        void LoadData(DCBizObjects.Folder data, bool loadSecurity)
        {
            // The data constructor assigns TypeOfFolder from data before calling LoadData, so
            // this check sees that value. Other callers check the value the property already
            // holds.
            if (!Enum.IsDefined(typeof (FolderType), TypeOfFolder))
            {
                IsDefined = false;
            }

            // Name and parent id are stored first, then the base data and, when requested, the
            // security entries.
            _fieldName = data.Name;
            _fieldParentId.SetOID(data.ParentId, SessionInstance);
            LoadOBData(data);

            if (loadSecurity)
            {
                LoadSecurity(data);
            }

            var backEndOid = data.ParentId;
            // Only a negative parent id that the session has a mapping for is remapped. For
            // example, with MapOids holding -5 mapped to 42, data.ParentId becomes 42. If the
            // cache has no folder under 42 but has one under -5, UpdateObjectIdAndCache is called
            // with -5 and 42.
            if (backEndOid < 0 && SessionInstance.MapOids.ContainsKey(backEndOid))
            {
                var symbolicOid = SessionInstance.MapOids[backEndOid];

                //Update data, the list in MapOids uses the symbolicId as value and the calling code uses data.ParentId
                data.ParentId = symbolicOid;

                var folder = SessionInstance.FolderCache.GetFolder(symbolicOid);
                if (folder == null)
                {
                    folder = SessionInstance.FolderCache.GetFolder(backEndOid);
                    if (folder == null)
                    {
                        Logger.DoLog("Parent Folder was not found SymbolicId: {0}, Id: {1}", backEndOid, symbolicOid);
                    }
                    else
                    {
                        SessionInstance.FolderCache.UpdateObjectIdAndCache(backEndOid, symbolicOid);
                    }
                }
            }
        }

        int OnSecurityInfoAdding(object sender, DictionaryChangeArgs args)
        {
            // Adding a security entry to a deleted folder throws before any transaction or server
            // call.
            if (_isDeletedFolder) throw new Exception("Cannot modify a deleted folder!");

            int symbolicId;

            using (var scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Key);

                // The casts require args.Key to be a UserGroup and args.Value an int. The id the
                // server returns is handed back to whoever raised the event.
                symbolicId = GetChannel().SecurityInfoAdd2(OID, ((UserGroup) args.Key).OID, (int) args.Value);
                scope.Commit();
            }

            return symbolicId;
        }

        int OnSecurityInfoClearing(object sender, DictionaryChangeArgs args)
        {
            if (_isDeletedFolder) throw new Exception("Cannot modify a deleted folder!");

            using (var scope = new TransactionScope(SessionInstance))
            {
                // Clears every security entry of this folder on the server in a single call.
                GetChannel().SecurityInfoClear(OID);
                scope.Commit();
            }

            return -1; // Clear has no BackEnd OID
        }

        int OnSecurityInfoRemoving(object sender, DictionaryChangeArgs args)
        {
            if (_isDeletedFolder) throw new Exception("Cannot modify a deleted folder!");

            using (var scope = new TransactionScope(SessionInstance))
            {
                // The entry is removed on the server by the group's OID.
                GetChannel().SecurityInfoRemove(OID, ((UserGroup) args.Key).OID);
                scope.Commit();
            }

            return -1; // Remove has no backend OID
        }
    }
}
