using System;
using System.IO;
using Xunit;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Helper.OS;

namespace ZALVIRIO.SCADA.Helper.Tests
{
    public class ZipAndOSTests
    {
        [Fact]
        public void CompressThenUnZipGivesTheFolderBack()
        {
            var root = Path.Combine(Path.GetTempPath(), "ziptest_" + Guid.NewGuid().ToString("N"));
            var source = Path.Combine(root, "Proj");
            Directory.CreateDirectory(Path.Combine(source, "Modules"));
            File.WriteAllText(Path.Combine(source, "Demo.sproj"), "{\"Name\":\"Demo\"}");
            File.WriteAllText(Path.Combine(source, "Modules", "Event.scfg"), "{}");
            var zip = Path.Combine(root, "Proj.zip");
            var target = Path.Combine(root, "out");
            try
            {
                ZipHelper.ZipHelper.Compress(source, zip, true);
                ZipHelper.ZipHelper.UnZip(zip, target);

                Assert.Equal("{\"Name\":\"Demo\"}", File.ReadAllText(Path.Combine(target, "Proj", "Demo.sproj")));
                Assert.Equal("{}", File.ReadAllText(Path.Combine(target, "Proj", "Modules", "Event.scfg")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void UnZipWithAFolderListExtractsThatFolderOnly()
        {
            var root = Path.Combine(Path.GetTempPath(), "ziptest_" + Guid.NewGuid().ToString("N"));
            var source = Path.Combine(root, "Proj");
            Directory.CreateDirectory(Path.Combine(source, "Modules"));
            File.WriteAllText(Path.Combine(source, "Demo.sproj"), "{}");
            File.WriteAllText(Path.Combine(source, "Modules", "Event.scfg"), "{}");
            var zip = Path.Combine(root, "Proj.zip");
            var target = Path.Combine(root, "out");
            try
            {
                ZipHelper.ZipHelper.Compress(source, zip, true, false);
                ZipHelper.ZipHelper.UnZip(zip, target, false, new[] { "Proj/Modules/" });

                Assert.True(File.Exists(Path.Combine(target, "Proj", "Modules", "Event.scfg")));
                Assert.False(File.Exists(Path.Combine(target, "Proj", "Demo.sproj")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void DecompressOfAnArchiveWithAFolderEntryWritesItsFiles()
        {
            var root = Path.Combine(Path.GetTempPath(), "ziptest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            var zip = Path.Combine(root, "Proj.zip");
            var target = Path.Combine(root, "out");
            try
            {
                using (var zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zip)))
                {
                    zipStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("Proj/"));
                    zipStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("Proj/Demo.sproj"));
                    zipStream.Write(new byte[] { (byte)'{', (byte)'}' }, 0, 2);
                }

                Assert.True(ZipHelper.ZipHelper.Decompress(zip, target, out var sproj));
                Assert.Equal("{}", File.ReadAllText(Path.Combine(target, "Proj", "Demo.sproj")));
                Assert.Equal(Path.Combine(target, "Proj", "Demo.sproj"), sproj);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void OnLinuxTheOSCommandIsTheLinuxCommandOfTheDistribution()
        {
            Assert.True(ScadaEnvironment.IsLinux());
            var name = File.Exists("/etc/os-release") ? File.ReadAllText("/etc/os-release") : "";
            if (name.Contains("NAME=\"Ubuntu") || name.Contains("NAME=\"Debian GNU/Linux"))
            {
                Assert.IsType<UbuntuCommand>(ScadaEnvironment.OSCommand);
            }
            Assert.Null(ScadaEnvironment.WindowsCommand);
        }
    }
}
