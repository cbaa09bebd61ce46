using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.ReportFolder.Tests.ReportFolderFixture;

namespace ZALVIRIO.SCADA.ReportFolder.Tests
{
    /// <summary>
    /// The front/back AOI drivers (044 ZHENGBEIMO and its near-copy 087 ZHENGBEI) read the CSV of
    /// the day's "8.5" shift folder row by row into "&lt;side&gt;_&lt;column&gt;" tags and keep a cursor per file
    /// in FileParsePosition/&lt;device&gt;.json beside the driver, so rows already read are skipped.
    /// </summary>
    public class CursorCsvTests
    {
        private static string ShiftFolder(string root)
        {
            var dir = Path.Combine(root, DateTime.Now.ToString("yyyyMMdd"), "8.5");
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static JArray Cursor(string device) =>
            JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "FileParsePosition", device + ".json")));

        [Fact]
        public void ZHENGBEIMO_RowsToTags_CursorIsRowNumber()
        {
            var zheng = TempDir("zheng");
            var name = "Zm" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var t = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var file = Path.Combine(ShiftFolder(zheng), "DataCellInfoGARRILIO_0D_ZP_182.csv");
            File.WriteAllText(file, $"时间,ID,质量\n{t},1,A\n{t},2,B\n");
            var project = Start("ZHENGBEIMO", name, new { ZhengFloderPath = zheng, BeiFloderPath = TempDir("bei"), ScanRate = 1 });
            try
            {
                Assert.True(WaitFor(() => Text(project, $"IO.{name}.正膜_Message") == "OK"), Text(project, $"IO.{name}.正膜_Message"));
                Assert.Equal("B", Text(project, $"IO.{name}.正膜_质量"));
                Assert.Equal("3", Text(project, $"IO.{name}.正膜_当前行"));
                Assert.Equal(3, (int)Cursor(name)[0]["CursorRow"]);

                File.AppendAllText(file, $"{t},3,C\n");
                Assert.True(WaitFor(() => Text(project, $"IO.{name}.正膜_质量") == "C", 5000));
                Assert.True(WaitFor(() => (int)Cursor(name)[0]["CursorRow"] == 4, 3000));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void ZHENGBEI_NewRowsOnly_CursorIsLastIdAndTime()
        {
            var bei = TempDir("bei");
            var name = "Zb" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var t1 = DateTime.Now.AddSeconds(-2).ToString("yyyy-MM-dd HH:mm:ss");
            var t2 = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
            var file = Path.Combine(ShiftFolder(bei), "DataCellInfoGARRILIO5D_182_18BB_01F.csv");
            File.WriteAllText(file, $"时间,ID,质量\n{t1},7,A\n{t2},8,B\n");
            var project = Start("ZHENGBEI", name, new { ZhengFloderPath = TempDir("zheng"), BeiFloderPath = bei, ScanRate = 1 });
            try
            {
                Assert.True(WaitFor(() => Text(project, $"IO.{name}.背检_Message") == "OK"), Text(project, $"IO.{name}.背检_Message"));
                Assert.Equal("B", Text(project, $"IO.{name}.背检_质量"));
                Assert.Equal("8", Text(project, $"IO.{name}.背检_ID"));
                Assert.True(WaitFor(() => (int)Cursor(name)[0]["CursorRow"] == 8, 3000));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void ZHENGBEI_PartlyWrittenLastRow_EarlierRowsRead()
        {
            var bei = TempDir("bei");
            var name = "Zb" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var t = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
            var file = Path.Combine(ShiftFolder(bei), "DataCellInfoGARRILIO5D_182_18BB_01F.csv");
            File.WriteAllText(file, $"时间,ID,质量\n{t},7,A\n{t}");
            var project = Start("ZHENGBEI", name, new { ZhengFloderPath = TempDir("zheng"), BeiFloderPath = bei, ScanRate = 1 });
            try
            {
                Assert.True(WaitFor(() => Text(project, $"IO.{name}.背检_Message") == "OK"), Text(project, $"IO.{name}.背检_Message"));
                Assert.Equal("7", Text(project, $"IO.{name}.背检_ID"));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
