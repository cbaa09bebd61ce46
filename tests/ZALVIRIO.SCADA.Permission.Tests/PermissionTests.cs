using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Permission;
using ZALVIRIO.SCADA.Permission.Helper;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Permission.Tests
{
    /// <summary>
    /// Runs a project holding the Permission module as the runner does (working directory at the
    /// program's files, ServerHost.LoadProject, Init, Start) and calls PermissionCommand the way
    /// DataService's RpcInvoke does: the command object found in Project.Objects, public methods.
    /// </summary>
    public class PermissionTests
    {
        private const string Admin = "SysAdmin";
        private const string AdminPassword = "Admin";

        private static string CopyProject()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "permission-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return Path.Combine(dir, "Permission.sproj");
        }

        private static IProject Start(string sproj)
        {
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(sproj);
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        private static PermissionCommand Command(IProject project) => (PermissionCommand)project.Objects["PermissionCommand"];

        private static string Login(PermissionCommand command, string name, string password)
        {
            var result = command.Login(name, password);
            Assert.True(result.IsSuccess, result.Message);
            return result.Message;
        }

        private static bool WaitFor(Func<bool> condition, int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end && !condition())
                Thread.Sleep(50);
            return condition();
        }

        [Fact]
        public void DefaultAdministrator_LogsInWithToken_WrongPasswordRefused_LogoutEndsToken()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var loggedOut = false;
            ((EventItem)project.Objects["Event.UserLogout"]).Notices.Add((i, d) => loggedOut = true);

            var token = Login(command, Admin, AdminPassword);
            Assert.Equal(Admin, command.GetCurrentUserName(token));
            Assert.True(command.VerifyUserPermission(token, "AnyPermission"));

            Assert.False(command.Login(Admin, "wrong").IsSuccess);
            Assert.False(command.Login("Nobody", AdminPassword).IsSuccess);
            // A password sent DES-encrypted is accepted as well.
            Login(command, Admin, PremissionHelper.DesEncrypt(AdminPassword));

            Assert.True(command.Logout(token).IsSuccess);
            Assert.Equal(string.Empty, command.GetCurrentUserName(token));
            Assert.False(command.VerifyUserPermission(token, "AnyPermission"));
            Assert.False(command.Logout(token).IsSuccess);
            Assert.True(WaitFor(() => loggedOut, 5000), "Permission/Logout event reached the event item");
            project.Stop();
        }

        [Fact]
        public void FiveWrongPasswords_LockTheAccount()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            for (var i = 0; i < 5; i++)
                Assert.False(command.Login(Admin, "wrong").IsSuccess);

            var locked = command.Login(Admin, AdminPassword);
            Assert.False(locked.IsSuccess);
            project.Stop();
        }

        [Fact]
        public void UnknownAndExpiredTokens_FailVerification()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var unknown = command.Verify(Guid.NewGuid().ToString(), new List<string>());
            Assert.False(unknown.IsSuccess);
            Assert.False(command.VerifyUserPermission("", "AnyPermission"));

            var token = Login(command, Admin, AdminPassword);
            var manager = ((PermissionServer)project.Objects["PermissionServer"]).PermissionManager;
            // Idle for longer than the user's AutoLogOffInterval (10 minutes).
            manager.TokenManger.Tokens[token].LastRefreshTime = DateTime.Now.AddMinutes(-11);
            Assert.True(WaitFor(() => !manager.TokenManger.Tokens.ContainsKey(token), 20000), "the 10 s sweep removes the token");
            Assert.False(command.Verify(token, new List<string>()).IsSuccess);
            project.Stop();
        }

        [Fact]
        public void Users_AreAddedChangeTheirPasswordAndAreDeleted_ChangesAreSaved()
        {
            var sproj = CopyProject();
            var project = Start(sproj);
            var command = Command(project);
            var admin = Login(command, Admin, AdminPassword);

            Assert.True(command.AddUser(admin, "op", "pw1").IsSuccess);
            Assert.False(command.AddUser(admin, "op", "pw1").IsSuccess);
            // The administrator's list of the users below it holds no stored password.
            var listed = Assert.Single(Newtonsoft.Json.Linq.JArray.FromObject(command.GetUserInfos(admin)), u => (string)u["UserName"] == "op");
            Assert.Null(listed["Password"]);
            var op = Login(command, "op", "pw1");
            Assert.False(command.ModifyPassword(op, "bad", "pw2").IsSuccess);
            Assert.True(command.ModifyPassword(op, "pw1", "pw2").IsSuccess);
            Assert.False(command.Login("op", "pw1").IsSuccess);
            // A normal user may not add users, nor delete the administrator.
            Assert.False(command.AddUser(op, "op2", "x").IsSuccess);
            Assert.False(command.DeleteUser(op, Admin).IsSuccess);

            // The module saved its file: a fresh load knows the new password.
            project = Start(sproj);
            command = Command(project);
            admin = Login(command, Admin, AdminPassword);
            Login(command, "op", "pw2");

            Assert.True(command.DeleteUser(admin, "op").IsSuccess);
            Assert.False(command.Login("op", "pw2").IsSuccess);
            Assert.DoesNotContain("op", command.GetAllUserNames());
            project.Stop();
        }

        [Fact]
        public void UserWithoutPermission_IsRefused_UntilGranted()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var admin = Login(command, Admin, AdminPassword);
            Assert.True(command.AddPermission(new List<string> { "Operate" }, "Administrator").IsSuccess);
            Assert.True(command.AddUser(admin, "op", "pw").IsSuccess);
            var op = Login(command, "op", "pw");

            Assert.False(command.VerifyUserPermission(op, "Operate"));
            Assert.False(command.Verify(op, new List<string> { "Operate" }).IsSuccess);

            command.Grant(admin, "op", new List<string> { "Operate" });
            Assert.True(command.VerifyUserPermission(op, "Operate"));
            Assert.Contains("op", command.GetUsersWithPermission(admin, "Operate"));

            command.Revoke(admin, new List<string> { "op" }, "Operate");
            Assert.False(command.VerifyUserPermission(op, "Operate"));
            project.Stop();
        }

        [Fact]
        public void NormalUser_CannotGrantItselfAPermission()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var admin = Login(command, Admin, AdminPassword);
            Assert.True(command.AddPermission(new List<string> { "Operate" }, "Administrator").IsSuccess);
            Assert.True(command.AddUser(admin, "op", "pw").IsSuccess);
            var op = Login(command, "op", "pw");

            Assert.False(command.UpdateUserInfos(op, "op", new List<string> { "Operate" }).IsSuccess);
            Assert.False(command.Grant(op, "op", new List<string> { "Operate" }).IsSuccess);
            Assert.False(command.VerifyUserPermission(op, "Operate"));
            // Nor take one from a user of its own level.
            Assert.True(command.AddUser(admin, "op2", "pw").IsSuccess);
            Assert.True(command.Grant(admin, "op2", new List<string> { "Operate" }).IsSuccess);
            Assert.False(command.Revoke(op, new List<string> { "op2" }, "Operate").IsSuccess);
            Assert.True(command.VerifyUserPermission(Login(command, "op2", "pw"), "Operate"));
            project.Stop();
        }

        [Fact]
        public void DeletedUser_LosesAllItsPermissions()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var admin = Login(command, Admin, AdminPassword);
            Assert.True(command.AddPermission(new List<string> { "Operate", "Confirm" }, "Administrator").IsSuccess);
            Assert.True(command.AddUser(admin, "op", "pw").IsSuccess);
            Assert.True(command.Grant(admin, "op", new List<string> { "Operate", "Confirm" }).IsSuccess);

            Assert.True(command.DeleteUser(admin, "op").IsSuccess);
            Assert.True(command.AddUser(admin, "op", "pw").IsSuccess);
            var op = Login(command, "op", "pw");
            Assert.False(command.VerifyUserPermission(op, "Operate"));
            Assert.False(command.VerifyUserPermission(op, "Confirm"));
            project.Stop();
        }

        [Fact]
        public void PasswordsOf32CharsOrMore_LogIn_TheStoredHashDoesNot()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var admin = Login(command, Admin, AdminPassword);
            var longPassword = "pw-" + new string('a', 37);
            var exactPassword = "pw-" + new string('b', 29);
            Assert.True(command.AddUser(admin, "op", longPassword).IsSuccess);
            Assert.True(command.AddUser(admin, "op2", exactPassword).IsSuccess);

            var hash = ((PermissionServer)project.Objects["PermissionServer"]).PermissionManager.FindUser(Admin).Password;
            Assert.False(command.Login(Admin, hash).IsSuccess);
            Login(command, "op", longPassword);
            Login(command, "op2", exactPassword);
            project.Stop();
        }

        [Fact]
        public void ProjectWithBackslashModulePath_KeepsItsUsers()
        {
            var sproj = CopyProject();
            File.WriteAllText(sproj, File.ReadAllText(sproj).Replace("Modules/Permission.scfg", "Modules\\\\Permission.scfg"));
            var project = Start(sproj);
            var command = Command(project);
            var admin = Login(command, Admin, AdminPassword);
            Assert.True(command.AddUser(admin, "op", "pw").IsSuccess);

            project = Start(sproj);
            Login(Command(project), "op", "pw");
            project.Stop();
        }

        [Fact]
        public void LicenceUserLimit_RefusesLoginsBeyondIt()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var saved = SoftAuthorizationManager.AuthorizationInfo.LicenseInfo;
            try
            {
                SoftAuthorizationManager.AuthorizationInfo.LicenseInfo = new LicenseInfo { MaxUserCount = 1 };
                Login(command, Admin, AdminPassword);
                Assert.False(command.Login(Admin, AdminPassword).IsSuccess);
            }
            finally
            {
                SoftAuthorizationManager.AuthorizationInfo.LicenseInfo = saved;
                project.Stop();
            }
        }

        [Fact]
        public void RedundancyImage_RoundTripsTheUserData()
        {
            var project = Start(CopyProject());
            var command = Command(project);
            var server = (PermissionServer)project.Objects["PermissionServer"];
            var admin = Login(command, Admin, AdminPassword);
            Assert.True(command.AddPermission(new List<string> { "Operate" }, "Normal").IsSuccess);
            Assert.True(command.AddUser(admin, "op", "pw").IsSuccess);
            command.Grant(admin, "op", new List<string> { "Operate" });

            var image = server.ReadImage();
            Assert.True(command.DeleteUser(admin, "op").IsSuccess);
            Assert.False(command.Login("op", "pw").IsSuccess);

            // The standby side resolves the primary's image.
            server.ResolveImage(image);
            var op = Login(command, "op", "pw");
            Assert.True(command.VerifyUserPermission(op, "Operate"));
            project.Stop();
        }
    }
}
