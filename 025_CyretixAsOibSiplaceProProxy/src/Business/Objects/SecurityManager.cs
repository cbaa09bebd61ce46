/*
 * Acts as the client-side proxy for a remote security manager. It holds the user groups,
 * privileges and current-user reference sent by the server, and forwards logon, group creation and
 * privilege queries over a per-session channel. LoadData builds or resynchronises the two
 * ListProxy collections and the current-user coupler from a data object; Reload, LogonUser and
 * CreateUserGroup refetch that data after server calls so local state follows the server. Edits
 * made through non-resource lists raise events whose handlers repeat the change on the server
 * inside a TransactionScope. The Find, GetChild and IsReferenced methods walk the hierarchy in a
 * fixed order: the manager, user groups, current user, privileges, then an OnInternal hook.
 */
using IContract = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ISecurityManager;
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   #region Using

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.ServiceModel;
using DA = Cyretix.As.Oib.SiplacePro.Contracts.Data;

using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;
using BD = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

   #endregion Using

   #region Partial Class Business.Objects.SecurityManager

   #region Partial Class Head

   [
   Serializable
   ]
   public sealed partial class SecurityManager : NamedObjectBase, IProxy, IUndo
   {
      #region Methods

      #region Methods - AllUsers


      /// <summary>
      /// Queries the session's identity list on every read, so the result reflects the session at
      /// that moment rather than any state cached in this object.
      /// </summary>
      public System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> AllUsers
      
      
      {
         get
         {
            // The pattern string selects identities by path; whatever GetIdentities returns is the
            // list that is then edited and handed to the caller.
            System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> allUsers = SessionInstance.IdentityList.GetIdentities(@"User:\System\*");

            // remove internal "SIPLACE Application" user:
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity internalAppUser = SessionInstance.GetIdentityNoRetry(SecurityManager.OIDOfSIPLACEApplicationUser);
            // Both checks must pass before the identity is removed. The fixed OID alone is not
            // trusted: if the identity at that OID has a different name, nothing is removed and
            // the message below is logged instead.
            if (internalAppUser != null && internalAppUser.Name == "SIPLACE Application")
            {
               allUsers.Remove(internalAppUser);
            }
            else
            {
               Logger.DoLog("Internal Application User Account could not be found!");
            }
            return allUsers;
         }
      }


      #endregion Methods - AllUsers
      #region Methods - AvailableUsers


      /// <summary>
      /// Builds on AllUsers, so the internal application account is already excluded. Then each
      /// user already in any group of UserGroups is taken out. Example: AllUsers gives A, B, C and
      /// one group holds B; the result is A, C.
      /// </summary>
      public System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> AvailableUsers
      
      
      {
         get
         {
            // loads ALL users from the DB:
            System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> allUsers = this.AllUsers;
            // remove all users that are already assigned to a different user group:
            foreach (UserGroup ug in this.UserGroups) 
            {
               // Groups are compared by their User.Identity. A user in several groups is removed
               // once and then skipped by the Contains check.
               foreach (User u in ug.Users) 
               {
                  // check if this user is available for selection:
                  if (allUsers.Contains(u.Identity))
                     allUsers.Remove(u.Identity);
               }
            }
            return allUsers;
         }
      }


      #endregion Methods - AvailableUsers
      #region Methods - DBCheckSecurity


         /// <summary>
         /// In SIPLACE X the check security was removed. This property zhould delivered always the value true
         /// </summary>
         [DefaultValue(true)]
         [
         Documentation("Not currently supported."),
         Model(false)
         ]
      [System.Obsolete]
      public bool DBCheckSecurity
      {
         get
         {
            // In SIPLACE X the check security was removed. This property zhould delivered always the value true
            return true;
         }
         set
         {
            
         }
      }


      #endregion Methods - DBCheckSecurity
      #region Methods - LogonUser


      /// <summary>
      /// Ignores the user ID, password and check-only flag. It reloads the manager from the server,
      /// so state such as CurrentUser reflects the logon, and returns the server's answer
      /// unchanged. The reload also happens when the logon returned false.
      /// </summary>
      private bool OnLogonUserBusinessRuleCheck(bool proxyReturn, string bstrUserID, string bstrPassword, bool bJustCheckPassword)
      {
         Reload();
         return proxyReturn;
      }


      #endregion Methods - LogonUser
      #region Methods - CreateUserGroup


      /// <summary>
      /// Reloads the manager so its UserGroups list includes the new group, then passes the created
      /// group through unchanged, null included.
      /// </summary>
      private UserGroup OnCreateUserGroupBusinessRuleCheck(UserGroup proxyReturn, string bstrParams)
      {
         Reload();
         return proxyReturn;
      }


      #endregion Methods - CreateUserGroup

      #endregion Methods

   }


   #endregion Partial Class Head

   #region Partial Class Body

   public sealed partial class SecurityManager : IProxy, IUndo
   {
   }


   #endregion Partial Class Body

   #endregion Business.Objects.SecurityManager

   #region Partial Class Business.Objects.SecurityManager

   #region Partial Class Head

   public sealed partial class SecurityManager : NamedObjectBase, IProxy, IUndo
   {
      #region Constructors

      /// <summary>
      /// The base constructor binds the session first because LoadData uses SessionInstance. On
      /// this first load the list fields are still null, so LoadData takes the path that creates
      /// the ListProxy instances.
      /// </summary>
      internal SecurityManager(BD.SecurityManager data, Session session) : base(session)
      {
         LoadData(data);
      }


      #endregion Constructors

      #region Methods

      #region Methods - Auto Generated

      #region Methods - Auto Generated - Data

      /// <summary>
      /// Accepts any base data object but loads only a BD.SecurityManager. Data of any other type
      /// is ignored without an error.
      /// </summary>
      internal override void LoadDataFromBase(DA.Architecture.BaseClasses.ObjectBase data)
      {
         BD.SecurityManager tData = data as BD.SecurityManager;
         if(tData != null)
         {
            LoadData(tData);
         }
      }
      /// <summary>
      /// The whole load runs under LockObject, so concurrent reloads of the same instance are
      /// serialised. IsLoaded stays false from the start of the load until the last step; if an
      /// exception escapes midway, the object remains marked as not loaded.
      /// </summary>
      internal void LoadData(BD.SecurityManager data)
      {
         lock(LockObject)
         {
            Logger.DoLog("Loading SecurityManager with OID: {0}", data.OID);

            // Resource objects should never be reloaded.
            if(IsLoaded && IsResourceObject)
               return;

            IsLoaded = false;

            #region Step #1: Map the object OID

            // Map the incoming data object OID if needed.
            if(data.OID < 0)
            {
               // A negative OID is replaced by its mapped value when the session knows it. The
               // incoming data object itself is changed. Example: data.OID = -5 with MapOids[-5] =
               // 1234 leads to SetOid(1234). A negative OID with no mapping is kept as it is.
               if(SessionInstance.MapOids.ContainsKey(data.OID))
               {
                  data.OID = SessionInstance.MapOids[data.OID];
               }
            }

            #endregion Step #1: Map the object OID

            #region Step #2: Load the object Oid

            SetOid(data.OID);

            #endregion Step #2: Load the object Oid

            #region Step #3: Load non-couplers with non-rule property methods in the definition

            // Load Object/Collection properties (note: we first set the list to use pushdown and then re-enable lazyloading).
            base.LoadData(data);
            // A null field means this is the first load, so the list is built here. On later loads
            // the existing instance is kept and resynchronised in the else branch, which keeps
            // references held by callers valid.
            if(this._fieldUserGroups==null)
            {
               // Object was not partially constructed.
               if(IsResourceObject)
               {
                  // Resource objects get a list with no association id and no event handlers, so
                  // edits to it are not forwarded to the server.
                  this._fieldUserGroups = new ListProxy<UserGroup>(SessionInstance, this, false, false);
               }
               else
               {
                  // For normal objects each list change raises an event, and the On*Adding,
                  // Removing, Clearing, Swapping and Moving handlers below replay that change
                  // through the channel.
                  this._fieldUserGroups = new ListProxy<UserGroup>(SessionInstance, this, AssociationId.SecurityManager_m_spUserGroups, false, false);
                  this._fieldUserGroups.ListAdding += new ListChangeEvent(OnUserGroupsAdding);
                  this._fieldUserGroups.ListRemoving += new ListChangeEvent(OnUserGroupsRemoving);
                  this._fieldUserGroups.ListClearing += new ListChangeEvent(OnUserGroupsClearing);
                  this._fieldUserGroups.ListSwapping += new ListChangeEvent(OnUserGroupsSwapping);
                  this._fieldUserGroups.ListMoving += new ListChangeEvent(OnUserGroupsMoving);
               }
               // On the first load a null collection simply leaves the new list empty. Each item
               // is resolved or created through ObjectInstanceHelper and appended with
               // AddInternal, keeping the server's order.
               if(data.UserGroups != null)
               {
                  foreach(DA.Business.Objects.UserGroup item in data.UserGroups)
                  {
                     UserGroup newObj = ObjectInstanceHelper.GetOrCreateNonserver<BD.UserGroup, UserGroup>(SessionInstance, item, this._fieldUserGroups, AssociationId.SecurityManager_m_spUserGroups, false);
                     this._fieldUserGroups.AddInternal(newObj, -1);
                  }
               }
            }
            else
            {
               if(data.UserGroups != null)
               {
                  // The dictionary maps positions in the incoming collection to objects already
                  // held in the list. Those objects are refreshed in place with LoadData, and
                  // every other position is resolved through ObjectInstanceHelper, so existing
                  // instances are reused where possible.
                  Dictionary<int, UserGroup> dictNewUserGroups = CollectionHelper.GetNewIndexesAndObjects(this._fieldUserGroups, data.UserGroups);
                  List<UserGroup> tempList = new List<UserGroup>(data.UserGroups.Count);
                  int index = 0;
                  foreach(DA.Business.Objects.UserGroup item in data.UserGroups)
                  {
                     UserGroup userGroup = null;
                     if(dictNewUserGroups.ContainsKey(index))
                     {
                        userGroup = dictNewUserGroups[index];
                        userGroup.LoadData(item);
                     }
                     else
                     {
                        userGroup = ObjectInstanceHelper.GetOrCreateNonserver<BD.UserGroup, UserGroup>(SessionInstance, item, this._fieldUserGroups, AssociationId.SecurityManager_m_spUserGroups, false);
                     }
                     tempList.Add(userGroup);
                     ++index;
                  }
                  // tempList holds the complete new contents in server order, and SyncInternal
                  // makes the list match it in one step.
                  this._fieldUserGroups.SyncInternal(tempList);
               }
               else
               {
                  // On a reload, a null collection from the server empties the existing list.
                  this._fieldUserGroups.ClearInternal();
               }
            }
            // Only the OID of the current user is stored here. The User object is resolved lazily
            // by the CurrentUser getter and the Internal* walkers.
            this._fieldCurrentUserId.SetOID(data.CurrentUser, SessionInstance);
            // Drops the cached User so the next access resolves it again from the coupler's new
            // OID instead of returning the previous user.
            this._fieldCurrentUser = null;
            // Same first-load or resync logic as for UserGroups, applied to the privileges
            // collection and its handlers.
            if(this._fieldPrivileges==null)
            {
               // Object was not partially constructed.
               if(IsResourceObject)
               {
                  this._fieldPrivileges = new ListProxy<Privilege>(SessionInstance, this, false, false);
               }
               else
               {
                  this._fieldPrivileges = new ListProxy<Privilege>(SessionInstance, this, AssociationId.SecurityManager_m_spPrivileges, false, false);
                  this._fieldPrivileges.ListAdding += new ListChangeEvent(OnPrivilegesAdding);
                  this._fieldPrivileges.ListRemoving += new ListChangeEvent(OnPrivilegesRemoving);
                  this._fieldPrivileges.ListClearing += new ListChangeEvent(OnPrivilegesClearing);
                  this._fieldPrivileges.ListSwapping += new ListChangeEvent(OnPrivilegesSwapping);
                  this._fieldPrivileges.ListMoving += new ListChangeEvent(OnPrivilegesMoving);
               }
               if(data.Privileges != null)
               {
                  foreach(DA.Business.Objects.Privilege item in data.Privileges)
                  {
                     Privilege newObj = ObjectInstanceHelper.GetOrCreateNonserver<BD.Privilege, Privilege>(SessionInstance, item, this._fieldPrivileges, AssociationId.SecurityManager_m_spPrivileges, false);
                     this._fieldPrivileges.AddInternal(newObj, -1);
                  }
               }
            }
            else
            {
               if(data.Privileges != null)
               {
                  Dictionary<int, Privilege> dictNewPrivileges = CollectionHelper.GetNewIndexesAndObjects(this._fieldPrivileges, data.Privileges);
                  List<Privilege> tempList = new List<Privilege>(data.Privileges.Count);
                  int index = 0;
                  foreach(DA.Business.Objects.Privilege item in data.Privileges)
                  {
                     Privilege privilege = null;
                     if(dictNewPrivileges.ContainsKey(index))
                     {
                        privilege = dictNewPrivileges[index];
                        privilege.LoadData(item);
                     }
                     else
                     {
                        privilege = ObjectInstanceHelper.GetOrCreateNonserver<BD.Privilege, Privilege>(SessionInstance, item, this._fieldPrivileges, AssociationId.SecurityManager_m_spPrivileges, false);
                     }
                     tempList.Add(privilege);
                     ++index;
                  }
                  this._fieldPrivileges.SyncInternal(tempList);
               }
               else
               {
                  this._fieldPrivileges.ClearInternal();
               }
            }
            #endregion Step #3: Load non-couplers with non-rule property methods in the definition

            #region Step #4: Load couplers
            UpdateObjectType(ObjectType.SecurityManager);
            #endregion Step #4: Load couplers

            #region Step #7: Extended (partial) load step for object data (generated only for need)

            // Runs after both collections and the coupler are filled, so the hook sees fully
            // loaded data.
            OnLoadDataComplete(data);

            #endregion Step #7: Extended (partial) load step for object data (generated only for need)

            #region Step #8: Load Complete

            // Only set once every earlier step has succeeded; the resource-object check at the top
            // of this method depends on this flag.
            IsLoaded = true;

            #endregion Step #8: Load Complete
         }
      }

      #endregion Methods - Auto Generated - Data

      /// <summary>
      /// reloads itself from database
      /// </summary>
      public override void Reload()
      {
         // The retry counter is only advanced through the ref parameters of ReliableChannelHelper.
         // If the loop ends without a successful LoadNi, the method returns without having
         // reloaded and without throwing.
         int nRetryCounter = 0;
         while(nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               // While the service is marked dead and the session is not initialising, no call is
               // attempted. The alive check runs and the loop starts over with the counter as that
               // helper left it.
               if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               {
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                  continue;
               }
               // The server is asked for the data of this object's OID and the result is loaded
               // into this same instance. The service is marked alive only after LoadData
               // succeeds.
               BD.SecurityManager temp = GetChannel().LoadNi(OID);
               this.LoadData(temp);
               SessionInstance.IsServiceAlive = true;
               return;
            }
            catch (CommunicationException ce)
            {
               // Communication and socket failures are handled by the helper, which receives the
               // counter by reference. Other exceptions are logged and rethrown without a retry.
               ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, this.SessionInstance);
            }
            catch (SocketException se)
            {
               ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, this.SessionInstance);
            }
            catch (Exception exc)
            {
               Logger.DoLog("SecurityManager.Reload(): Got exception!", Logger.LogLevel.Error, exc);
               throw;
            }
         }
      }

      #endregion Methods - Auto Generated

      #region Methods - User Defined

      #region Methods - User Defined - UserGroups
      /// <summary>
      /// Adds are forwarded by the group's OID after checking that the item belongs to this
      /// object's session. All list-change handlers return -1 whatever the server does.
      /// </summary>
      private int OnUserGroupsAdding(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            ValidateObjectSessionInstances(args.Item);
            GetChannel().UserGroupsAdd(((UserGroup)args.Item).OID);
            scopeTransaction.Commit();
         }
         return retVal;
      }
      /// <summary>
      /// The server receives the item's position in the local UserGroups list rather than its OID,
      /// so this handler must run while the item is still in that list.
      /// </summary>
      private int OnUserGroupsRemoving(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            GetChannel().UserGroupsRemove(this.UserGroups.IndexOf((UserGroup)args.Item));
            scopeTransaction.Commit();
         }
         return retVal;
      }
      /// <summary>
      /// Clearing, swapping and moving are each sent as a single server call inside their own
      /// transaction scope.
      /// </summary>
      private int OnUserGroupsClearing(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            GetChannel().UserGroupsClear();
            scopeTransaction.Commit();
         }
         return retVal;
      }
      /// <summary>
      /// args.Value1 and args.Value2 are forwarded to the server as they arrive.
      /// </summary>
      private int OnUserGroupsSwapping(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            GetChannel().UserGroupsSwap(args.Value1, args.Value2);
            scopeTransaction.Commit();
         }
         return retVal;
      }
      private int OnUserGroupsMoving(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            GetChannel().UserGroupsMove(args.Value1, args.Value2);
            scopeTransaction.Commit();
         }
         return retVal;
      }

      #endregion Methods - User Defined - UserGroups
      #region Methods - User Defined - Privileges
      /// <summary>
      /// Mirrors the user-group handlers for the Privileges list: adds are sent by OID, removals by
      /// position, and the other changes as one call each.
      /// </summary>
      private int OnPrivilegesAdding(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            ValidateObjectSessionInstances(args.Item);
            GetChannel().PrivilegesAdd(((Privilege)args.Item).OID);
            scopeTransaction.Commit();
         }
         return retVal;
      }
      private int OnPrivilegesRemoving(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            // The position is read from the local Privileges list, so the item has to still be
            // present when this runs.
            GetChannel().PrivilegesRemove(this.Privileges.IndexOf((Privilege)args.Item));
            scopeTransaction.Commit();
         }
         return retVal;
      }
      private int OnPrivilegesClearing(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            GetChannel().PrivilegesClear();
            scopeTransaction.Commit();
         }
         return retVal;
      }
      private int OnPrivilegesSwapping(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            GetChannel().PrivilegesSwap(args.Value1, args.Value2);
            scopeTransaction.Commit();
         }
         return retVal;
      }
      private int OnPrivilegesMoving(object sender, ListChangeArgs args)
      {
         int retVal = -1;
         using (TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
         {
            GetChannel().PrivilegesMove(args.Value1, args.Value2);
            scopeTransaction.Commit();
         }
         return retVal;
      }

      #endregion Methods - User Defined - Privileges

      #endregion Methods - User Defined

      #endregion Methods

   }


   #endregion Partial Class Body

   #region Partial Class Body

   public sealed partial class SecurityManager : NamedObjectBase, IProxy, IUndo
   {
      #region Fields

      /// <summary>
      /// Null until the first LoadData; the same instance is reused and resynchronised on every
      /// later load.
      /// </summary>
      private ListProxy<UserGroup> _fieldUserGroups;
      /// <summary>
      /// Cache for the User resolved from _fieldCurrentUserId. LoadData resets it to null, and it
      /// is refilled lazily on access.
      /// </summary>
      private User _fieldCurrentUser;
      /// <summary>
      /// Holds only the current user's OID and whether it is loaded. It is created with the
      /// instance and never replaced; LoadData updates it through SetOID.
      /// </summary>
      private readonly Coupler _fieldCurrentUserId = new Coupler();
      private ListProxy<Privilege> _fieldPrivileges;


      #endregion Fields

      #region Properties

      #region Properties - Static


      /// <summary>
      /// AllUsers looks up the internal application account by this OID and removes it only if the
      /// name also matches.
      /// </summary>
      internal static int OIDOfSIPLACEApplicationUser = 91188;
      internal static int OIDOfSIPLACEApplicationUserGroup = 91190;


      #endregion Properties - Static
      #region Properties - Public

      #region Properties - Public - UserGroups

      [
      PropertyStereoType(PropertyType.Collection),
      TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
      Model(true),
      Documentation("Accesses a list of existing SIPLACE Pro user groups."),
      CollectionType("UserGroup", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)
      ]
      public ListProxy<UserGroup> UserGroups
      {
         get
         {
            return this._fieldUserGroups;
         }
      }

      #endregion Properties - Public - UserGroups
      #region Properties - Public - CurrentUser

      [
      TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
      Model(true),
      Documentation("The user who is currently logged in to the system.  The system runs under the privileges granted to the group that the user belongs to.")
      ]
      public User CurrentUser
      {
         get
         {
            // Returns the cached user if there is one. Otherwise it resolves the user from the
            // coupler only when the coupler is loaded, and returns null when it is not.
            if(this._fieldCurrentUser != null)
            {
               return this._fieldCurrentUser;
            }
            else
            {
               if(_fieldCurrentUserId.IsLoaded)
               {
                  this._fieldCurrentUser = ObjectInstanceHelper.GetOrCreateServerFromCoupler<User>(SessionInstance, this._fieldCurrentUserId);
               }
               return this._fieldCurrentUser;
            }
         }
      }

      #endregion Properties - Public - CurrentUser
      #region Properties - Public - Privileges

      [
      PropertyStereoType(PropertyType.Collection),
      TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
      Model(true),
      Documentation("Lists existing privileges, which grant access to SIPLACE Pro resources (e.g., Recipe, Board, and Component objects, Optimization, import/export wizards, etc.) based on SIPLACE Pro user groups."),
      CollectionType("Privilege", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)
      ]
      public ListProxy<Privilege> Privileges
      {
         get
         {
            return this._fieldPrivileges;
         }
      }

      #endregion Properties - Public - Privileges

      #endregion Properties - Public

      #endregion Properties

      #region Methods

      #region Methods - Auto Generated


      #region User defined rule methods

      #region Non Connection Manipulating

      /// <summary>
      /// No description is currently available
      /// </summary>
      /// <param name="bstrUserID"></param>
      /// <param name="bstrPassword"></param>
      /// <param name="bJustCheckPassword"></param>
      /// <returns>No description.</returns>
      public bool LogonUser(System.String bstrUserID, System.String bstrPassword, Boolean bJustCheckPassword)
      {
         try
         {
            string arg1 = bstrUserID;
            string arg2 = bstrPassword;
            bool arg3 = bJustCheckPassword;
            bool retVal = false;
            bool proxyReturn = false;
            // The server call and its retries run inside one transaction scope. The reload in the
            // business-rule check runs only after the scope has been committed and disposed.
            using(TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
            {
               int nRetryCounter = 0;
               while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     // Same retry pattern as Reload. If every attempt fails, proxyReturn keeps its
                     // initial false and the logon is reported as not successful.
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        continue;
                     }
                     proxyReturn = GetChannel().LogonUser(arg1, arg2, arg3);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, this.SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, this.SessionInstance);
                  }
               }
               // Any exception that escapes the retry loop skips Commit and leaves the scope
               // through using, then goes to the outer catch to be logged and rethrown.
               retVal = proxyReturn;
               scopeTransaction.Commit();
            }
            // Always triggers a Reload of the manager, whatever the logon result.
            retVal = this.OnLogonUserBusinessRuleCheck(retVal, bstrUserID, bstrPassword, bJustCheckPassword);
            return retVal;
         }
         catch(Exception exc)
         {
            Logger.DoLog("SecurityManager.LogonUser(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      #endregion Non Connection Manipulating

      #region Connection Manipulating

      /// <summary>
      /// No description is currently available
      /// </summary>
      /// <param name="bstrParams"></param>
      /// <returns>No description.</returns>
      public UserGroup CreateUserGroup(System.String bstrParams)
      {
         try
         {
            string arg1 = bstrParams;
            UserGroup retVal = null;
            BD.UserGroup proxyReturn = null;
            using(TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
            {
               int nRetryCounter = 0;
               while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        continue;
                     }
                     proxyReturn = GetChannel().CreateUserGroup(arg1);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, this.SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, this.SessionInstance);
                  }
               }
               // Reloads inside the transaction before the returned data becomes a proxy object,
               // so UserGroups already matches the server when the instance is looked up or
               // created. The business-rule check afterwards reloads a second time.
               Reload();
               if(proxyReturn != null)
               {
                  // If every retry failed, or the server returned nothing, retVal stays null and
                  // null is what the caller gets.
                  retVal = ObjectInstanceHelper.GetOrCreateNonserver<BD.UserGroup, UserGroup>(SessionInstance, proxyReturn, this, true);
               }
               scopeTransaction.Commit();
            }
            retVal = this.OnCreateUserGroupBusinessRuleCheck(retVal, bstrParams);
            return retVal;
         }
         catch(Exception exc)
         {
            Logger.DoLog("SecurityManager.CreateUserGroup(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      #endregion Connection Manipulating

      #endregion User defined rule methods
      #region Connection Manipulating

      /// <summary>
      /// No description is currently available
      /// </summary>
      /// <param name="nPrivilege"></param>
      /// <param name="nAccess"></param>
      /// <param name="spFolder"></param>
      /// <returns>No description.</returns>
      public bool IsPrivilegeGranted(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PrivilegeType nPrivilege, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.AccessRights nAccess, Folder spFolder)
      {
         try
         {
            // Both enums travel to the server as their integer values.
            int arg1 = (int)nPrivilege;
            int arg2 = (int)nAccess;
            // A null folder is sent as a null OID; otherwise the folder's OID is sent.
            int? arg3 = (spFolder!=null ? spFolder.OID : (int?)null);
            bool retVal = false;
            bool proxyReturn = false;
            using(TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
            {
               int nRetryCounter = 0;
               while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        continue;
                     }
                     // Unlike LogonUser and CreateUserGroup, this query reloads nothing and has no
                     // business-rule step. If all retries fail, it returns false.
                     proxyReturn = GetChannel().IsPrivilegeGranted_Int(arg1, arg2, arg3);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, this.SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, this.SessionInstance);
                  }
               }
               retVal = proxyReturn;
               scopeTransaction.Commit();
            }
            return retVal;
         }
         catch(Exception exc)
         {
            Logger.DoLog("SecurityManager.IsPrivilegeGranted_Int(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }
      /// <summary>
      /// No description is currently available
      /// </summary>
      /// <param name="nPrivilege"></param>
      /// <param name="nAccess"></param>
      /// <param name="spFolder"></param>
      /// <param name="bstrUserID"></param>
      /// <param name="bstrPassword"></param>
      /// <returns>No description.</returns>
      public bool IsPrivilegeGrantedForUser(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PrivilegeType nPrivilege, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.AccessRights nAccess, Folder spFolder, System.String bstrUserID, System.String bstrPassword)
      {
         try
         {
            int arg1 = (int)nPrivilege;
            int arg2 = (int)nAccess;
            // The folder is turned into an optional OID in the same way as in IsPrivilegeGranted.
            // The user ID and password are passed as given.
            int? arg3 = (spFolder!=null ? spFolder.OID : (int?)null);
            string arg4 = bstrUserID;
            string arg5 = bstrPassword;
            bool retVal = false;
            bool proxyReturn = false;
            using(TransactionScope scopeTransaction = new TransactionScope(SessionInstance))
            {
               int nRetryCounter = 0;
               while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        continue;
                     }
                     // The check is made for the given credentials rather than the current user.
                     // If retries run out, the result is false.
                     proxyReturn = GetChannel().IsPrivilegeGrantedForUser_Int(arg1, arg2, arg3, arg4, arg5);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, this.SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, this.SessionInstance);
                  }
               }
               retVal = proxyReturn;
               scopeTransaction.Commit();
            }
            return retVal;
         }
         catch(Exception exc)
         {
            Logger.DoLog("SecurityManager.IsPrivilegeGrantedForUser_Int(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      #endregion Connection Manipulating

      /// <summary>
      /// Returns the contract from the channelfactory, if there is no it will create it.
      /// </summary>
      private IContract GetChannel()
      {
         // Channels are obtained from SessionManager by contract name and session, so each call
         // uses the channel tied to this object's session.
         return SessionManager.GetChannel<IContract>("ISecurityManager", SessionInstance);
      }
      /// <summary>
      /// Exposes the same per-session channel through the IProxy interface.
      /// </summary>
      object IProxy.GetProxy()
      {
         return GetChannel();
      }

      /// <summary>
      /// Every create notification is handed to OnCustomProcessCreateNotification.
      /// </summary>
      internal override void ProcessCreateNotification(DA.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
      {
         AssociationId associationId = (AssociationId)notificationCreate.AID_Int;
         this.OnCustomProcessCreateNotification(notificationCreate);
      }

      /// <summary>
      /// Whether a deleted sub-object was handled depends entirely on the custom hook's result.
      /// </summary>
      internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
      {
         return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
      }

      /// <summary>
      /// The switch has only a default case, so every packet is forwarded on its own to
      /// OnCustomProcessUpdateNotification.
      /// </summary>
      internal override void ProcessUpdateNotification(DA.Architecture.Notifications.NotificationUpdate notificationUpdate)
      {
         foreach(DA.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
         {
            int nVersion = packet.Version;
            PropertyId propertyId = (PropertyId)packet.PropertyId_Int;
            switch(propertyId)
            {
               default:
                  OnCustomProcessUpdateNotification(packet);
                  break;
            }
         }
      }

      /// <summary>
      /// Wraps InternalFindObject with logging. Only the start message depends on IsDebugEnabled;
      /// the result message in finally is always written.
      /// </summary>
      public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
      {
         IObject result = null;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
         }

         try
         {
            result = InternalFindObject(nOid);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.FindObject(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
         finally
         {
            // If InternalFindObject throws, result is still null, so "did not find" is logged just
            // before the exception is rethrown.
            if (result != null)
            {
               Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, result.GetType().Name, this.ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
            }
         }
         return result;
      }

      /// <summary>
      /// Same logging wrapper around InternalFindObjectDeep. A thrown exception is also logged as
      /// "did not find".
      /// </summary>
      public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
      {
         IObject result = null;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
         }

         try
         {
            result = InternalFindObjectDeep(nOid);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
         finally
         {
            if (result != null)
            {
               Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, this.ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
            }
         }
         return result;
      }

      /// <summary>
      /// The null check comes before any logging or traversal. The count logged in finally includes
      /// any entries the dictionary held before the call.
      /// </summary>
      public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
      {
         if (dictServerObjects == null)
            throw new ArgumentNullException("dictServerObjects");

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
         }

         try
         {
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
         finally
         {
            Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
         }
      }

      /// <summary>
      /// Checks for a null list, then delegates to InternalGetChildSubObjects, logging and
      /// rethrowing any failure.
      /// </summary>
      public override void GetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
      {
         if (childObjects == null) throw new ArgumentNullException("childObjects");

         try
         {
            InternalGetChildSubObjects(childObjects);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      /// <summary>
      /// Logging wrapper around InternalFindServerObject, with the same finally behaviour as
      /// FindObject.
      /// </summary>
      public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
      {
         IObject result = null;
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
         }

         try
         {
            result = InternalFindServerObject(nServerObjectId);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.FindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
         finally
         {
            if (result != null)
            {
               Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, this.ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
            }
         }

         return result;
      }

      /// <summary>
      /// Logging wrapper around InternalIsReferencedInHierarchy; the logged result is false when
      /// the inner call throws.
      /// </summary>
      public override bool IsReferencedInHierarchy(int nOid)
      {
         bool result = false;
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
         }

         try
         {
            result = InternalIsReferencedInHierarchy(nOid);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
         finally
         {
            Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, result, this.ToString());
         }

         return result;
      }
      /// <summary>
      /// Only the first property of the operation is processed. Its value goes through OnCustomUndo
      /// and the result is written back into that same UndoProperty.
      /// </summary>
      void IUndo.Undo(UndoOperation operation)
      {
         UndoProperty updateProperty = operation[0];
         PropertyId propertyId = updateProperty.Id;
         object objValue = updateProperty.Value;

         switch(propertyId)
         {
            default:
               objValue = OnCustomUndo(propertyId, objValue);
               break;
         }
         updateProperty.Value = objValue;
      }

      /// <summary>
      /// Shallow search: a matching OID returns this object; otherwise the search is left to
      /// InternalFindSubObject.
      /// </summary>
      public override IObject InternalFindObject(int nOid)
      {
         try
         {
            if (OID == nOid)
            {
               return this;
            }
            return InternalFindSubObject(nOid);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      /// <summary>
      /// Order of the search: this object, the contents of UserGroups, the UserGroups list's own
      /// OID, the current user, then Privileges in the same way, and finally
      /// OnInternalFindObjectDeep. The first match wins.
      /// </summary>
      public override IObject InternalFindObjectDeep(int nOid)
      {
         try
         {
            IObject result = null;
            if (OID == nOid)
            {
               return this;
            }
            if(this._fieldUserGroups != null)
            {
               result =  this._fieldUserGroups.InternalFindObjectDeep(nOid);
               if(result != null)
               {
                  return result;
               }
               if(this._fieldUserGroups.OID == nOid)
               {
                  return this._fieldUserGroups;
               }
            }
            // Resolves the current user from the coupler before searching it, so a deep search can
            // create that User object as a side effect.
            if(this._fieldCurrentUser == null && _fieldCurrentUserId.IsLoaded)
            {
               this._fieldCurrentUser = ObjectInstanceHelper.GetOrCreateServerFromCoupler<User>(SessionInstance, this._fieldCurrentUserId);
            }
            if(this._fieldCurrentUser != null)
            {
               result =  this._fieldCurrentUser.InternalFindObjectDeep(nOid);
               if(result != null)
               {
                  return result;
               }
               if(this._fieldCurrentUser.OID == nOid)
               {
                  return this._fieldCurrentUser;
               }
            }
            if(this._fieldPrivileges != null)
            {
               result =  this._fieldPrivileges.InternalFindObjectDeep(nOid);
               if(result != null)
               {
                  return result;
               }
               if(this._fieldPrivileges.OID == nOid)
               {
                  return this._fieldPrivileges;
               }
            }
            // Returns null from this method only when the hook also finds nothing.
            result = OnInternalFindObjectDeep(nOid);
            return result;
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      /// <summary>
      /// Unlike the deep search, the current user is matched by the coupler's OID first, so the
      /// User object is resolved only when that OID is the one sought.
      /// </summary>
      public override IObject InternalFindServerObject(int nServerObjectId)
      {
         try
         {
            IObject result = null;
            if (OID == nServerObjectId)
            {
               return this;
            }
            if (this._fieldUserGroups != null)
            {
               result = this._fieldUserGroups.InternalFindServerObject(nServerObjectId);
               if(result != null)
               {
                  return result;
               }
            }
            // Example: the coupler holds OID 42 and 42 is requested. The User is resolved if it is
            // not cached yet, logged, and returned without searching its children.
            if (_fieldCurrentUserId.IsLoaded && _fieldCurrentUserId.OID == nServerObjectId)
            {
               if (this._fieldCurrentUser == null)
               {
                  this._fieldCurrentUser = ObjectInstanceHelper.GetOrCreateServerFromCoupler<User>(SessionInstance, this._fieldCurrentUserId);
               }
               Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, this._fieldCurrentUser.ObjectType);
               return this._fieldCurrentUser;
            }
            if (this._fieldPrivileges != null)
            {
               result = this._fieldPrivileges.InternalFindServerObject(nServerObjectId);
               if(result != null)
               {
                  return result;
               }
            }
            result = OnInternalFindServerObject(nServerObjectId);
            return result;
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      /// <summary>
      /// Adds server objects below this manager to dictServerObjects along with their depth.
      /// Children are recorded one level below the value passed in: called with 0, the current user
      /// is added at level 1.
      /// </summary>
      public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
      {
         try
         {
            // Next level.
            nHierarchyLevel++;
            // Resource-object lists are skipped, so their members are not collected.
            if (this._fieldUserGroups != null && !(this._fieldUserGroups).IsResourceObject)
            {
               (this._fieldUserGroups).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            // With bOnlyIncludeLoaded true, an unresolved current user stays unresolved and is
            // therefore not collected.
            if (!bOnlyIncludeLoaded)
            {
               if(this._fieldCurrentUser == null && _fieldCurrentUserId.IsLoaded)
               {
                  this._fieldCurrentUser = ObjectInstanceHelper.GetOrCreateServerFromCoupler<User>(SessionInstance, this._fieldCurrentUserId);
               }
            }
            if(this._fieldCurrentUser != null && this._fieldCurrentUser.IsServerObject)
            {
               // An object already in the dictionary keeps its first recorded level, but its own
               // children are still walked.
               if(!dictServerObjects.ContainsKey(this._fieldCurrentUser))
               {
                  dictServerObjects.Add(this._fieldCurrentUser, nHierarchyLevel);
               }
               this._fieldCurrentUser.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            if (this._fieldPrivileges != null && !(this._fieldPrivileges).IsResourceObject)
            {
               (this._fieldPrivileges).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }

            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
         }
         catch(Exception exc)
         {
            Logger.DoLog("SecurityManager.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      /// <summary>
      /// Lists that are resource objects or named objects are skipped; only the remaining lists
      /// contribute their sub-objects before the custom hook adds its own.
      /// </summary>
      public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
      {
         try
         {
            if (this._fieldUserGroups != null && 
               !(this._fieldUserGroups).IsResourceObject && 
               !(this._fieldUserGroups).IsNamedObject)
            {
               (this._fieldUserGroups).InternalGetChildSubObjects(childObjects);
            }
            if (this._fieldPrivileges != null && 
               !(this._fieldPrivileges).IsResourceObject && 
               !(this._fieldPrivileges).IsNamedObject)
            {
               (this._fieldPrivileges).InternalGetChildSubObjects(childObjects);
            }

            OnInternalGetChildSubObjects(childObjects);
         }
         catch(Exception exc)
         {
            Logger.DoLog("SecurityManager.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      /// <summary>
      /// Checks the same members in the same order as InternalFindObjectDeep and returns true on
      /// the first match, falling back to OnInternalIsReferencedInHierarchy.
      /// </summary>
      public override bool InternalIsReferencedInHierarchy(int nOid)
      {
         try
         {
            if (OID == nOid)
            {
               return true;
            }
            if(this._fieldUserGroups != null)
            {
               if(this._fieldUserGroups.InternalIsReferencedInHierarchy(nOid))
               {
                  return true;
               }
               if(this._fieldUserGroups.OID == nOid)
               {
                  return true;
               }
            }
            // Only an already cached current user is checked; unlike the deep search, this method
            // does not resolve it from the coupler.
            if(this._fieldCurrentUser != null)
            {
               if(this._fieldCurrentUser.InternalIsReferencedInHierarchy(nOid))
               {
                  return true;
               }
               if(this._fieldCurrentUser.OID == nOid)
               {
                  return true;
               }
            }
            if(this._fieldPrivileges != null)
            {
               if(this._fieldPrivileges.InternalIsReferencedInHierarchy(nOid))
               {
                  return true;
               }
               if(this._fieldPrivileges.OID == nOid)
               {
                  return true;
               }
            }

            return OnInternalIsReferencedInHierarchy(nOid);
         }
         catch (Exception exc)
         {
            Logger.DoLog("SecurityManager.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
            throw;
         }
      }

      #endregion Methods - Auto Generated

      #endregion Methods
   }

   #endregion

   #endregion Business.Objects.SecurityManager

}
