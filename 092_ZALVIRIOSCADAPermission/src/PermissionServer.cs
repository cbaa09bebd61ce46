/*
 * Runs the permission manager as a service. Load reads the manager from a JSON repository file, or
 * creates an empty one when the file is missing. Init prepares the permissions, registers events
 * and adds a SysAdmin user when none exists, and Start and Stop toggle IsRunning and forward to
 * the manager. Load must come before Init, which dereferences PermissionManager. As a remote, it
 * serializes the whole manager as an image; ResolveImage swaps the permissions and users of the
 * live manager for those in a received image, registers each in the host's object table and
 * message cache again, and saves to FileName. A "SaveAs" event message makes it call Save.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Permission.Helper;

namespace ZALVIRIO.SCADA.Permission
{
    public class PermissionServer : Runner, IRDDCNotify, IRemote, IMsgResolver
    {
        #region Property

        public override string ClassType
        {
            // The type is reported as its full name and manifest module file name joined by a
            // comma; assignments are ignored.
            get => typeof(PermissionServer).FullName + "," + typeof(PermissionServer).Assembly.ManifestModule.Name;
            set { }
        }

        [Script(ScriptType = ScriptType.All, VisibleLevel = default(VisibleLevel))]
        [JsonIgnore]
        public override IBaseCommand Command => PermissionManager?.PermissionCommand;

        [JsonIgnore]
        public PermissionManager PermissionManager { get; set; }
        #endregion

        #region Ctor

        public PermissionServer()
        {
            Name = "PermissionServer";
        }

        #endregion

        #region Function

        #region Override (Runner)

        public override bool Init()
        {
            try
            {
                #region Permissionmanager

                // The status is reset to None before initialization; Start later sets Running.
                this.Status = ControllerStatus.None;
                PermissionManager.Init();

                #endregion

                #region Register Event

                EventHelper.RegisterEvent();

                #endregion

                #region SysAdmin

                // The account is created only when no user named SysAdmin exists anywhere in the
                // tree. Init then returns whether AddUser succeeded, and AddUser yields null on
                // any exception.
                if (PermissionManager.FindUser("SysAdmin") == null)
                {
                    return PermissionManager.RootUserGroup.AddUser("SysAdmin", "Admin", PermissionManager.RootUserGroup, Level.SysAdministrator, string.Empty) != null;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception, including a null PermissionManager when Load has not run, is
                // logged as a warning and Init reports false.
                Logger.Warn(ex.Message);

                return false;
            }
            return true;
        }

        public override bool Start()
        {
            try
            {
                // A second Start returns true without starting the manager again.
                if (IsRunning)
                {
                    return true;
                }

                // The flag and status are set before the manager starts. If
                // PermissionManager.Start throws, they stay set while false is returned.
                IsRunning = true;
                this.Status = ControllerStatus.Running;

                PermissionManager.Start();
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message);
                return false;
            }
            return true;
        }

        public override bool Stop()
        {
            // Stop reports false when the server was not running, and Exit relies on this check
            // only through IsRunning.
            if (!IsRunning)
            {
                return false;
            }

            PermissionManager?.Stop();
            IsRunning = false;

            this.Status = ControllerStatus.None;

            return true;
        }

        public override bool Exit()
        {
            // Exit stops only a running server and always reports true.
            if (IsRunning)
            {
                Stop();
            }

            return true;
        }

        public override bool Load(string fileName)
        {
            FileName = fileName;
            // On Linux, backslashes in the stored path become forward slashes before the existence
            // check and the repository load.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                FileName = fileName.Replace("\\", "/");
            }

            bool ret;
            try
            {
                // A missing file is not an error: a fresh, empty manager is created and Load
                // reports success.
                if (!File.Exists(FileName))
                {
                    PermissionManager = new PermissionManager { Name = "PermissionManager", Parent = this };
                }
                else
                {
                    Repository = new JsonRepository(FileName);

                    // The repository load runs inside a SupperssMsgListener scope over the host
                    // message cache, and the scope is disposed as soon as loading ends.
                    using (var s = new SupperssMsgListener(ModuleContext.Host.MsgCache))
                    {
                        Repository.Load(typeof(PermissionManager));
                    }

                    // If the loaded model is not a PermissionManager, the property becomes null
                    // while Load still returns true.
                    PermissionManager = Repository.Model as PermissionManager;

                    if (PermissionManager != null)
                    {
                        PermissionManager.Parent = this;
                    }
                }

                ret = true;
            }
            catch (Exception ex)
            {
                ret = false;
                Logger.Warn(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// The save runs inside the same listener scope. Afterwards a "SaveAs" EventMsg carrying
        /// the file name as a string argument is sent whatever the save returned.
        /// </summary>
        public override bool SaveAs(string fileName)
        {
            bool ret = false;
            using (var s = new SupperssMsgListener(ModuleContext.Host.MsgCache))
            {
                ret = Save(fileName, PermissionManager);
            }
            var msg = new EventMsg { EventName = "SaveAs", FullName = this.FullName, TimeStamp = DateTime.Now };
            msg.Args = new List<MsgArg>() { new MsgArg() { Value = fileName, ValueType = typeof(string).FullName } };
            OnNotifyMessage(msg);
            return ret;
        }

        #endregion

        #region Implement (IRDDCNotify)

        public void Notify(IRDDCNotifyInfo info)
        {
            // Does nothing when no notify manager is attached.
            this.RDDCNotifyManager?.NotifySwitch(info);
        }

        #endregion

        #region Implement (IRemote)

        public object ReadImage()
        {
            // The image is the whole manager serialized to JSON, the same shape ResolveImage reads
            // back.
            return JsonHelper.TransferObjectJsonSerialize(PermissionManager);
        }

        public void ResolveImage(object image)
        {
            // A null image gives a null string, which goes to the deserializer as is.
            var str = image?.ToString();
            using (new SupperssMsgListener(ModuleContext.Host.MsgCache))
            {
                PermissionManager permissionManager = null;
                try
                {
                    // Registration is paired with UnRegister in finally, so it is released even
                    // when deserialization throws.
                    ThreadRegisterManager.Register();
                    permissionManager = JsonHelper.TransferObjectJsonDeserialize(str, typeof(PermissionManager)) as PermissionManager;
                }
                finally
                {
                    ThreadRegisterManager.UnRegister();
                }

                // If the image does not deserialize to a manager, the live manager is left
                // untouched.
                if (permissionManager != null)
                {
                    // Clears the live list and refills it from the image. Each permission has
                    // registration enabled again, replaces any host object under the same full
                    // name, and is unlistened and then listened again in the message cache.
                    PermissionManager.Permissions.Clear();
                    foreach (var permission in permissionManager.Permissions)
                    {
                        permission.DisableRegister = false;
                        PermissionManager.Permissions.Add(permission);
                        ModuleContext.Host.Objects[permission.FullName] = permission;
                        ModuleContext.Host.MsgCache.UnListen(permission);
                        ModuleContext.Host.MsgCache.Listen(permission);
                    }

                    // System permissions go through the same clear, add and listen sequence as the
                    // ordinary ones.
                    PermissionManager.SysPermissions.Clear();
                    foreach (var permission in permissionManager.SysPermissions)
                    {
                        permission.DisableRegister = false;
                        PermissionManager.SysPermissions.Add(permission);
                        ModuleContext.Host.Objects[permission.FullName] = permission;
                        ModuleContext.Host.MsgCache.UnListen(permission);
                        ModuleContext.Host.MsgCache.Listen(permission);
                    }

                    // Users are copied into the existing group structure rather than replacing the
                    // groups themselves.
                    LoopCopyUsers(permissionManager.RootUserGroup, PermissionManager.RootUserGroup);

                    // Runs Init again so every permission receives a user map built from the new
                    // users.
                    PermissionManager.Init();
                }
            }
        }

        /// <summary>
        /// Replaces the users of targetGroup with those of sourceGroup, then recurses into target
        /// subgroups matched by name. A target subgroup with no source counterpart loses all its
        /// users, and source subgroups missing from the target are not created. For example, if the
        /// target has subgroups A and B and the source has only A, A gets the source users and B is
        /// emptied.
        /// </summary>
        private void LoopCopyUsers(UserGroup sourceGroup, UserGroup targetGroup)
        {
            targetGroup.Users.Clear();
            foreach (var user in sourceGroup.Users)
            {
                user.DisableRegister = false;
                targetGroup.Users.Add(user);
                ModuleContext.Host.Objects[user.FullName] = user;
                ModuleContext.Host.MsgCache.UnListen(user);
                ModuleContext.Host.MsgCache.Listen(user);
            }

            foreach (var group in targetGroup.UserGroups)
            {
                var g = sourceGroup.UserGroups[group.Name];
                if (g != null)
                {
                    LoopCopyUsers(g, group);
                }
                else
                {
                    group.Users.Clear();
                }
            }
            // Runs once per visited group, including each recursive call. A root with two
            // subgroups therefore saves three times and sends three SaveAs events.
            SaveAs(FileName);
        }

        public object ReadChanged()
        {
            return null;
        }

        public void ResolveChanged(object changed)
        {
        }

        public object GetPopulatedObject(bool image)
        {
            return null;
        }

        public List<string> GetSubscribedServices()
        {
            // Service names this server subscribes to: the pattern "Permission*" and
            // "PermissionServer".
            return new List<string>() { "Permission*", "PermissionServer" };
        }

        #endregion

        #region Implement (IMsgRessolve)

        /// <summary>
        /// Only an EventMsg named "SaveAs" is handled, by calling the parameterless Save and
        /// returning true. Every other message returns false.
        /// </summary>
        public bool Resolve(Msg msg)
        {
            var m = msg as EventMsg;
            if (m != null)
            {
                if (m.EventName == "SaveAs")
                {
                    Save();
                    return true;
                }
            }

            return false;
        }

        #endregion

        #endregion
        #region IRDDCNotify

        /// <summary>
        /// rddc工具 主体一样，用于收发消息
        /// </summary>
        public IRDDCNotifyManager RDDCNotifyManager { get; set; }

        public string RootName
        {
            get
            {
                return "PermissionServer";
            }
        }
        #endregion
    }

}
