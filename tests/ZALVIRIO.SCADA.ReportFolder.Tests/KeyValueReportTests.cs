using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static ZALVIRIO.SCADA.ReportFolder.Tests.ReportFolderFixture;

namespace ZALVIRIO.SCADA.ReportFolder.Tests
{
    /// <summary>
    /// Drivers that read each report file of their folder into their model's tags (Message "OK"
    /// when done), then copy it to the backup folder and delete it, so no file is read twice.
    /// </summary>
    public class KeyValueReportTests
    {
        private static void Run(string drive, string fileName, string text, object extraSetting, params (string Tag, string Value)[] expected)
        {
            var folder = TempDir("in");
            var bak = TempDir("bak");
            var setting = Newtonsoft.Json.Linq.JObject.FromObject(new { FloderPath = folder, FloderPath_Bak = bak, ScanRate = 200 });
            if (extraSetting != null)
                setting.Merge(Newtonsoft.Json.Linq.JObject.FromObject(extraSetting));
            File.WriteAllText(Path.Combine(folder, fileName), text);
            var project = Start(drive, "D1", setting);
            try
            {
                Assert.True(WaitFor(() => Text(project, "IO.D1.Message") == "OK"), Text(project, "IO.D1.Message"));
                foreach (var (tag, value) in expected)
                    Assert.Equal(value, Text(project, "IO.D1." + tag));
                Assert.True(WaitFor(() => !File.Exists(Path.Combine(folder, fileName))));
                Assert.True(File.Exists(Path.Combine(bak, fileName)));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void AOIV5000_KeyValueLines()
        {
            Run("AOIV5000", "r1.csv", "PanelSN:123\nReportResult:PASS\nBeginTime:10:30\n", null,
                ("PanelSN", "123"), ("ReportResult", "PASS"), ("BeginTime", "10:30"));
        }

        [Fact]
        public void ICTSimba_FirstLineColumns()
        {
            Run("ICTSimba", "t.dcl", "a,b,c,d,e,f,g,h,i,j,k\nignored\n", null,
                ("FirstColumn", "a"), ("TenthColumn", "j"), ("EleventhColumn", "k"), ("TwelfColumn", ""));
        }

        [Fact]
        public void ICTSimba_EmptyFileMovedToBackup_NewerFileRead()
        {
            var folder = TempDir("in");
            var bak = TempDir("bak");
            File.WriteAllText(Path.Combine(folder, "a.dcl"), "");
            System.Threading.Thread.Sleep(100);
            File.WriteAllText(Path.Combine(folder, "b.dcl"), "a,b,c,d,e,f,g,h,i,j\n");
            var project = Start("ICTSimba", "D1", new { FloderPath = folder, FloderPath_Bak = bak, ScanRate = 200 });
            try
            {
                Assert.True(WaitFor(() => Text(project, "IO.D1.Message") == "OK"), Text(project, "IO.D1.Message"));
                Assert.Equal("j", Text(project, "IO.D1.TenthColumn"));
                Assert.True(WaitFor(() => !File.Exists(Path.Combine(folder, "a.dcl")) && File.Exists(Path.Combine(bak, "a.dcl"))));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void KGYS_HeaderAndRows_LastRowWins()
        {
            Run("KGYS", "p.csv", "BarCode,CycleTime,Other\nB1,10,x\nB2,12,y\n", null,
                ("BarCode", "B2"), ("CycleTime", "12"));
        }

        [Fact]
        public void GKGPrinter_HeaderAtLine7_TwoRows()
        {
            var lines = Enumerable.Range(0, 6).Select(i => "meta" + i).ToList();
            lines.Add("MachineName,BarCode,PrintSpeed");
            lines.Add("GKG1,B1,50");
            lines.Add("GKG1,B2,60");
            Run("GKGPrinter", "20240101GKG-PRINTER.CSV", string.Join("\r\n", lines) + "\r\n", null,
                ("MachineName", "GKG1"), ("BarCode", "B2"), ("PrintSpeed", "60"));
        }

        [Fact]
        public void JTE800_LabelValuePairs_AndMotorLine()
        {
            Run("JTE800", "o.sta", "日期: 2024-01-01 时间: 10:00:00\n设备状态: 运行 供电状况: 正常\n运输马达: 设定 80 实际 79\n", null,
                ("日期", "2024-01-01"), ("设备状态", "运行"), ("供电状况", "正常"), ("运输马达", "设定:80,实际:79"));
        }

        [Fact]
        public void AOISTK_PanelBlocks()
        {
            var block = string.Join("\r\n", new[] { "PanelSN:S1", "PanelID:P1", "ModelName:M1", "ProgName:G1", "Side:TOP", "Lane:1",
                "MachineName:STK", "Operator:op", "InspectionDate:2024", "BeginTime 10:00", "EndTime 10:01", "ReportResult:NG",
                "ConfirmedResult:OK", "TotalComponent:100", "ReportFailComponent:2", "ConfirmedFailComponent:0", "R1 NG" });
            Run("AOISTK", "a.txt", block + "\r\n", null,
                ("PanelSN", "S1"), ("Side", "TOP"), ("BeginTime", "BeginTime 10:00"), ("ReportResult", "NG"), ("Data", "R1 NG"));
        }

        [Fact]
        public void AOISTK_BlankLineBeforeFirstPanel()
        {
            var block = string.Join("\r\n", new[] { "PanelSN:S2", "PanelID:P2", "ModelName:M2", "ProgName:G2", "Side:BOT", "Lane:2",
                "MachineName:STK", "Operator:op", "InspectionDate:2024", "BeginTime 11:00", "EndTime 11:01", "ReportResult:OK",
                "ConfirmedResult:OK", "TotalComponent:50", "ReportFailComponent:0", "ConfirmedFailComponent:0", "C1 OK" });
            Run("AOISTK", "a.txt", "\r\n" + block + "\r\n", null,
                ("PanelSN", "S2"), ("Side", "BOT"), ("ReportResult", "OK"), ("Data", "C1 OK"));
        }
            [Fact]
        public void BRAVOVO_CsvRows()
        {
            Run("BRAVOVO", "b.CSV", "条码,结果,时间,上电,烧录\nSN1,PASS,10:00,OK,OK\n", null,
                ("产品条码", "SN1"), ("测试结果", "PASS"), ("烧录", "OK"));
        }

        [Fact]
        public void TPTSMART_BracketedSections()
        {
            Run("TPTSMART", "t.dat", "[Gamma Info]\r\nG=1\r\n\r\n[Machine Info]\r\nM=TPT\r\n", null,
                ("GammaInfo", "G=1"), ("MachineInfo", "M=TPT\r\n"));
        }
            [Fact]
        public void SYROTRO_SpaceSeparatedDat()
        {
            Run("SYROTRO", "s.dat", "SYROTRO LOG\nMCNo Lane PartsName\nM1 1 R100\nM1 2 C200\n", new { EquStatusFloderPath = TempDir("sta") },
                ("MCNo", "M1"), ("Lane", "2"), ("PartsName", "C200"));
        }

        [Fact]
        public void SYROTRO_RowLongerThanHeader_ExtraFieldsIgnored()
        {
            Run("SYROTRO", "s.dat", "SYROTRO LOG\nMCNo Lane\nM1 1 R100\n", new { EquStatusFloderPath = TempDir("sta") },
                ("MCNo", "M1"), ("Lane", "1"));
        }
            [Fact]
        public void VELRIRO_BoardDataJson()
        {
            var json = "{\"pcb_project_name\":\"P1\",\"pcb_sn\":\"SN1\",\"pcb_robot_result\":\"NG\",\"board_data\":[{\"board_sn\":\"B1\","
                + "\"comp_data\":[{\"comp_designator\":\"R1\",\"comp_robot_code\":\"Missing\"}]}]}";
            Run("VELRIRO", "v.json", json, null,
                ("pcb_project_name", "P1"), ("pcb_sn", "SN1"), ("board_sn", "B1"), ("comp_designator", "R1"), ("comp_robot_code", "Missing"));
        }

        [Fact]
        public void VELRIRO_FileWithoutCompData_MovedToBackup_NewerFileRead()
        {
            var folder = TempDir("in");
            var bak = TempDir("bak");
            File.WriteAllText(Path.Combine(folder, "a.json"), "{\"pcb_project_name\":\"P0\",\"board_sn\":\"B0\"}");
            System.Threading.Thread.Sleep(100);
            File.WriteAllText(Path.Combine(folder, "b.json"), "{\"pcb_project_name\":\"P1\",\"board_sn\":\"B1\",\"comp_data\":[{\"comp_designator\":\"R1\"}]}");
            var project = Start("VELRIRO", "D1", new { FloderPath = folder, FloderPath_Bak = bak, ScanRate = 200 });
            try
            {
                Assert.True(WaitFor(() => Text(project, "IO.D1.Message") == "OK"), Text(project, "IO.D1.Message"));
                Assert.Equal("B1", Text(project, "IO.D1.board_sn"));
                Assert.True(WaitFor(() => !File.Exists(Path.Combine(folder, "a.json")) && File.Exists(Path.Combine(bak, "a.json"))));
            }
            finally
            {
                project.Stop();
            }
        }
            [Fact]
        public void LockedFile_ReportedInMessage_ReadOnceReleased()
        {
            var folder = TempDir("in");
            var bak = TempDir("bak");
            var file = Path.Combine(folder, "r1.csv");
            File.WriteAllText(file, "PanelSN:456\n");
            // Locked before the device starts, so its first scan can't take the file first.
            var locked = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            var project = Start("AOIV5000", "D1", new { FloderPath = folder, FloderPath_Bak = bak, ScanRate = 200 });
            try
            {
                using (locked)
                {
                    Assert.True(WaitFor(() => Text(project, "IO.D1.Message")?.Contains("正在被占用") == true), Text(project, "IO.D1.Message"));
                    Assert.Null(Text(project, "IO.D1.PanelSN"));
                    Assert.True(File.Exists(file));
                }
                Assert.True(WaitFor(() => Text(project, "IO.D1.Message") == "OK"), Text(project, "IO.D1.Message"));
                Assert.Equal("456", Text(project, "IO.D1.PanelSN"));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
