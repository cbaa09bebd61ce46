using System;
using System.IO;
using System.Linq;
using Xunit;
using static ZALVIRIO.SCADA.ReportFolder.Tests.ReportFolderFixture;

namespace ZALVIRIO.SCADA.ReportFolder.Tests
{
    /// <summary>
    /// JTMCE tails the oven's fixed-width .mce log (nine 24-character fields, then 64-character
    /// channel blocks), keeping its place in the tag 当前最新行号, and takes the status from the
    /// last two lines of each .sta file, which it then moves to the backup folder.
    /// </summary>
    public class JTMCETests
    {
        private static string Line(string power, string actual) =>
            string.Concat(new[] { "2024/1/1", "10:00:00", power, "运行", "正常", "正常", "正常", "关闭", "正常" }.Select(f => f.PadRight(24)))
            + ("上通道1 250 " + actual + " 正常").PadRight(64);

        [Fact]
        public void MceLinesFromCursor_AndStaStatus()
        {
            var folder = TempDir("mce");
            var sta = TempDir("sta");
            var bak = TempDir("bak");
            var mce = Path.Combine(folder, "2024-1-1.mce");
            File.WriteAllText(mce, Line("有电", "248") + "\r\n");
            File.WriteAllText(Path.Combine(sta, "s.sta"), "header\r\n时间: 2024/01/01 10:00:00\r\n三色灯状态: 1\r\n");
            var project = Start("JTMCE", "D1", new { FloderPath = folder, EquStatusFloderPath = sta, FloderPath_Bak = bak, ScanRate = 200 });
            try
            {
                Assert.True(WaitFor(() => Text(project, "IO.D1.当前最新行号") == "1"), Text(project, "IO.D1.Message"));
                Assert.Equal("248", Text(project, "IO.D1.上通道1_实际值"));
                Assert.Equal("有电", Text(project, "IO.D1.供电状态"));

                File.AppendAllText(mce, Line("断电", "251") + "\r\n");
                Assert.True(WaitFor(() => Text(project, "IO.D1.当前最新行号") == "2"));
                Assert.Equal("251", Text(project, "IO.D1.上通道1_实际值"));

                Assert.True(WaitFor(() => Text(project, "IO.D1.设备状态") == "1"));
                Assert.True(WaitFor(() => File.Exists(Path.Combine(bak, "s.sta")) && !File.Exists(Path.Combine(sta, "s.sta"))));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
