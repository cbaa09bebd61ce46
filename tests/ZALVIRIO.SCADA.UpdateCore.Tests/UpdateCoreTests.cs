using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZALVIRIO.SCADA.UpdateCore.Tests
{
    /// <summary>
    /// Runs the built updater exe the way it is installed on Linux: in
    /// /usr/MELLARIARunnerCore/ProgramUpgrade, with three arguments. The tests own the
    /// ProgramUpgrade folder and the UpdateCoreTest folder they place, and remove both afterwards.
    /// </summary>
    public class UpdateCoreTests : IDisposable
    {
        const string Root = "/usr/MELLARIARunnerCore";
        static readonly string Upd = Path.Combine(Root, "ProgramUpgrade");
        static readonly string AppDir = Path.Combine(Root, "UpdateCoreTest");
        static readonly string AppFile = Path.Combine(AppDir, "uc_app.txt");
        static readonly string Ack = Path.Combine(Root, "MqttAck.json");
        readonly string work = Path.Combine(Path.GetTempPath(), "updatecore-" + Guid.NewGuid().ToString("N"));
        readonly bool createdRoot = !Directory.Exists(Root);

        public UpdateCoreTests()
        {
            Directory.CreateDirectory(Upd);
            Directory.CreateDirectory(AppDir);
            Directory.CreateDirectory(work);
            foreach (var name in new[] { "MELLARIAUpdateCore", "MELLARIAUpdateCore.dll", "MELLARIAUpdateCore.runtimeconfig.json",
                "MELLARIAUpdateCore.deps.json", "NLog.dll", "Newtonsoft.Json.dll", "NLog.config" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, name), Path.Combine(Upd, name), true);
        }

        public void Dispose()
        {
            Directory.Delete(Upd, true);
            Directory.Delete(AppDir, true);
            Directory.Delete(work, true);
            File.Delete(Ack);
            if (createdRoot && !Directory.EnumerateFileSystemEntries(Root).Any()) Directory.Delete(Root);
        }

        static string Run(params string[] args)
        {
            var start = new ProcessStartInfo(Path.Combine(Upd, "MELLARIAUpdateCore")) { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var a in args) start.ArgumentList.Add(a);
            // The apphost finds the runtime the tests run on.
            start.Environment["DOTNET_ROOT"] = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "../../.."));
            using var p = Process.Start(start);
            var err = p.StandardError.ReadToEndAsync();
            var output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(60000));
            return output + err.Result;
        }

        static string Zip(string path, params (string Entry, string Text)[] files)
        {
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var (entry, text) in files)
                    using (var w = new StreamWriter(zip.CreateEntry(entry).Open())) w.Write(text);
            return path;
        }

        static string ReadEntry(string zipPath, string entry)
        {
            using var zip = ZipFile.OpenRead(zipPath);
            using var r = new StreamReader(zip.GetEntry(entry).Open());
            return r.ReadToEnd();
        }

        // Every dated log file, as a run across midnight writes two.
        static string Log() => string.Concat(Directory.GetFiles(Path.Combine(Upd, "logs")).Select(File.ReadAllText));

        [Fact]
        public void Upgrade_InstallsZipOverProgram_KeepsBackup_WritesLogAndAck()
        {
            File.WriteAllText(AppFile, "v1");
            File.WriteAllText(Path.Combine(AppDir, "uc_conf.txt"), "c1");
            var package = Zip(Path.Combine(work, "package.zip"), ("uc_app.txt", "v2"), ("UpdateCoreTest/uc_new.txt", "new"), ("UpdateCoreTest/uc_conf.txt", "c2"));

            Run("upgrade", package, "req-up");

            Assert.Equal("v2", File.ReadAllText(AppFile));
            Assert.Equal("new", File.ReadAllText(Path.Combine(AppDir, "uc_new.txt")));
            Assert.False(Directory.Exists(Path.Combine(Upd, "Temp")));
            var entry = (JObject)JArray.Parse(File.ReadAllText(Path.Combine(Upd, "UpdateLog.json"))).Single();
            Assert.True((bool)entry["UpgradeResult"]);
            Assert.Equal(package, (string)entry["SourcePath"]);
            var backup = (string)entry["BackupPath"];
            Assert.StartsWith(Path.Combine(Upd, "MELLARIABackup") + "/", backup);
            Assert.Equal("v1", ReadEntry(backup, "UpdateCoreTest/uc_app.txt"));
            // A file from a subfolder of the package is backed up before it is replaced too.
            Assert.Equal("c2", File.ReadAllText(Path.Combine(AppDir, "uc_conf.txt")));
            Assert.Equal("c1", ReadEntry(backup, "UpdateCoreTest/uc_conf.txt"));
            var ack = JObject.Parse(File.ReadAllText(Ack));
            Assert.Equal("req-up", (string)ack["requestId"]);
            Assert.True((bool)ack["isSuccess"]);
            Assert.Equal("false", File.ReadAllText(Path.Combine(Upd, "isRestore.txt")));
            // The service commands are logged, and with no working systemctl their failure shows.
            var log = Log();
            Assert.Contains("systemctl stop MELLARIARun", log);
            Assert.Contains("systemctl start MELLARIARun", log);
            Assert.DoesNotContain("退出码0", log);
        }

        [Fact]
        public void Upgrade_WithPackageOfUnknownType_RestartsProgramsAndAcksFailure()
        {
            File.WriteAllText(AppFile, "v1");
            var package = Path.Combine(work, "package.tar.gz");
            File.WriteAllText(package, "v2");

            Run("upgrade", package, "req-bad");

            Assert.Equal("v1", File.ReadAllText(AppFile));
            var ack = JObject.Parse(File.ReadAllText(Ack));
            Assert.Equal("req-bad", (string)ack["requestId"]);
            Assert.False((bool)ack["isSuccess"]);
            Assert.Contains("systemctl start MELLARIARun", Log());
        }

        [Fact]
        public void Upgrade_WithDebPackageThatDpkgRefuses_AcksFailure()
        {
            var package = Path.Combine(work, "package.deb");
            File.WriteAllText(package, "not a deb archive");

            Run("upgrade", package, "req-deb");

            Assert.False((bool)JObject.Parse(File.ReadAllText(Ack))["isSuccess"]);
            Assert.False((bool)JArray.Parse(File.ReadAllText(Path.Combine(Upd, "UpdateLog.json"))).Single()["UpgradeResult"]);
        }

        [Fact]
        public void Restore_PutsBackNewestBackup()
        {
            File.WriteAllText(AppFile, "current");
            var backups = Directory.CreateDirectory(Path.Combine(Upd, "MELLARIABackup")).FullName;
            var older = Zip(Path.Combine(backups, "Tmp200101000000.zip"), ("UpdateCoreTest/uc_app.txt", "older"));
            var newest = Zip(Path.Combine(backups, "Tmp200102000000.zip"), ("UpdateCoreTest/uc_app.txt", "newest"));
            // UpdateLog.json as the updater keeps it: newest first.
            File.WriteAllText(Path.Combine(Upd, "UpdateLog.json"), new JArray(
                new JObject { ["SourcePath"] = "b.zip", ["BackupPath"] = newest, ["UpgradeTime"] = new DateTime(2020, 1, 2), ["UpgradeResult"] = true },
                new JObject { ["SourcePath"] = "a.zip", ["BackupPath"] = older, ["UpgradeTime"] = new DateTime(2020, 1, 1), ["UpgradeResult"] = true }).ToString());

            Run("restore", "-", "req-re");

            Assert.Equal("newest", File.ReadAllText(AppFile));
            Assert.Equal("true", File.ReadAllText(Path.Combine(Upd, "isRestore.txt")));
            Assert.Equal("req-re", (string)JObject.Parse(File.ReadAllText(Ack))["requestId"]);
        }

        [Fact]
        public void WrongArgumentCountOrCommand_ChangesNothing()
        {
            File.WriteAllText(AppFile, "v1");
            var package = Zip(Path.Combine(work, "package.zip"), ("uc_app.txt", "v2"));

            Run("upgrade", package);
            Run("install", package, "req");

            Assert.Equal("v1", File.ReadAllText(AppFile));
            Assert.False(File.Exists(Ack));
            Assert.Equal(new[] { "logs" }, Directory.GetDirectories(Upd).Select(Path.GetFileName));
            Assert.False(File.Exists(Path.Combine(Upd, "UpdateLog.json")));
            Assert.False(File.Exists(Path.Combine(Upd, "isRestore.txt")));
            var log = Log();
            Assert.Contains("初始化参数数量错误", log);
            Assert.Contains("初始化类型install错误", log);
        }
    }
}
