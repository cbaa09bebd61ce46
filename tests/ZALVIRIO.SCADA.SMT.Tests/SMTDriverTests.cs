using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using NPOI.XSSF.UserModel;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IO.SMT;

namespace ZALVIRIO.SCADA.SMT.Tests
{
    /// <summary>
    /// The placement-machine drivers on 043 SMTDevice (024 NPM, 029 NXT): a production file dropped in
    /// the watched folder becomes an SMTBoardData with its feeder pick-up counts in the board tag.
    /// </summary>
    public class SMTPlacementTests
    {
        [Fact]
        public void Npm_InfFile_BoardCountsTimesAndFeederPickups()
        {
            // The counters the device keeps between files live in Cache/; start without an earlier run's.
            var cache = Path.Combine(AppContext.BaseDirectory, "Cache");
            if (Directory.Exists(cache))
                Directory.Delete(cache, true);
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.NPM.NPMDevice,ZALVIRIO.SCADA.IO.NPM.dll",
                "ZALVIRIO.SCADA.IO.NPM.NPMConfig,ZALVIRIO.SCADA.IO.NPM.dll", "NPM");
            run.Drop("NPM&LINE1&M1&S&20250102083000&A&B&C.INF",
                "<NPM>",
                "  <Index Author=\"op\" MJSID=\"PROG1\" Comment=\"\" />",
                "  <Time PowerON=\"1000\" Prod=\"800\" TotalStop=\"200\" Fwait=\"10\" Rwait=\"20\" Pwait=\"30\" OtherLStop=\"5\" />",
                "  <Count Board=\"7\" Module=\"2\" LotBoard=\"7\" LotModule=\"2\" />",
                "  <MountPickupFeederData>1 \"F001\" x \"PN-1\" 2 3 a b 100 1 0 0 0 0 1</MountPickupFeederData>",
                "</NPM>");

            var board = run.Board<SMTBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal("7", board.BoardId);
            Assert.Equal("PROG1", board.ProgramName);
            Assert.Equal(2, board.Qty);
            Assert.Equal(new DateTime(2025, 1, 2, 8, 30, 0), board.TimeStamp);
            Assert.Equal(600, board.TotalRunTime);
            Assert.Equal(60, board.TotalWaitTime);
            Assert.Equal(135, board.TotalStopTime);
            var pick = Assert.Single(board.PickUpDtlInfos);
            Assert.Equal(("F001", "PN-1", "2-3", "LINE1"), (pick.FeederId, pick.PN, pick.Placholder, pick.LenaName));
            Assert.Equal((100, 2, 100, 2), (pick.PickUpQty, pick.LostQty, pick.TotalPickUpQty, pick.TotalLostQty));
            Assert.True(SMTRun.WaitFor(() => File.Exists(Path.Combine(run.History, "NPM&LINE1&M1&S&20250102083000&A&B&C.INF"))));
        }

        [Fact]
        public void Npm_SecondInfFile_QtyIsTheCountSinceTheFirst()
        {
            var cache = Path.Combine(AppContext.BaseDirectory, "Cache");
            if (Directory.Exists(cache))
                Directory.Delete(cache, true);
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.NPM.NPMDevice,ZALVIRIO.SCADA.IO.NPM.dll",
                "ZALVIRIO.SCADA.IO.NPM.NPMConfig,ZALVIRIO.SCADA.IO.NPM.dll", "NPM");
            string[] Inf(int module, int lotModule) => new[] { "<NPM>", "  <Index MJSID=\"PROG1\" />", "  <Time Prod=\"800\" />",
                $"  <Count Module=\"{module}\" LotModule=\"{lotModule}\" />", "</NPM>" };
            run.Drop("NPM&LINE1&M1&S&20250102083000&A&B&C.INF", Inf(10, 4));
            Assert.True(SMTRun.WaitFor(() => File.Exists(Path.Combine(run.History, "NPM&LINE1&M1&S&20250102083000&A&B&C.INF"))));
            run.Drop("NPM&LINE1&M1&S&20250102084000&A&B&C.INF", Inf(13, 7));
            SMTBoardData board = null;
            Assert.True(SMTRun.WaitFor(() => (board = io.ReadIOTag("IO.Dev1." + SMTRun.BoardTag) as SMTBoardData)?.TimeStamp == new DateTime(2025, 1, 2, 8, 40, 0)));
            Assert.Equal(3, board.Qty);
        }

        [Fact]
        public void BrilaNixNxt_ProductionLog_BoardBetweenProdStartAndProdEnd()
        {
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.BrilaNixNXT.BrilaNixNXTDevice,ZALVIRIO.SCADA.IO.BrilaNixNXT.dll",
                "ZALVIRIO.SCADA.IO.BrilaNixNXT.BrilaNixNXTConfig,ZALVIRIO.SCADA.IO.BrilaNixNXT.dll", "BrilaNixNXT");
            var count = new[] { "PDCOUNT2:2025010208300000", "TABLE1", "c2", "c3", "A", "c5", "3", "c7", "50", "2",
                "c10", "c11", "c12", "c13", "c14", "c15", "PN-9", "c17", "FDR7[1]" };
            run.Drop("nxt.log",
                "LOGSTART",
                "PRODSTART:1:105\tc1\tc2\tPROGNXT",
                string.Join("\t", count),
                "PRODEND");

            var board = run.Board<SMTBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal(("105", 105, "PROGNXT"), (board.BoardId, board.Qty, board.ProgramName));
            var pick = Assert.Single(board.PickUpDtlInfos);
            Assert.Equal(("FDR7", "PN-9", "A-3", "1", "105"), (pick.FeederId, pick.PN, pick.Placholder, pick.LenaName, pick.BoardId));
            Assert.Equal((50, 2), (pick.PickUpQty, pick.LostQty));
            Assert.Equal(new DateTime(2025, 1, 2, 8, 30, 0), pick.DrawDate);
        }
    }

    /// <summary>
    /// The inspection drivers (005 Omron AOI, 021 TRI SPI, 037 KohYoung SPI / TRI 5DX / JUTZE AOI): a
    /// result file dropped in the watched folder becomes an AOIBoardData with its parts in the board tag.
    /// </summary>
    public class AOIInspectionTests
    {
        private static string OmronRow(string testResult, string reviseResult)
        {
            var f = Enumerable.Repeat("", 60).ToArray();
            f[8] = "1";
            f[18] = "2025-1-2 08:30";
            f[21] = "2025-1-2 08:35";
            f[23] = testResult;
            f[24] = reviseResult;
            f[27] = "BC100";
            f[42] = "R12";
            f[49] = "MISSING";
            f[50] = "NONE";
            return string.Join(",", f);
        }

        [Fact]
        public void OmronAoi_NgBoardWaitsForItsRepairFile()
        {
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.OmronAOI.OmronAOIDevice,ZALVIRIO.SCADA.IO.OmronAOI.dll",
                "ZALVIRIO.SCADA.IO.OmronAOI.OmronAOIConfig,ZALVIRIO.SCADA.IO.OmronAOI.dll", "OmronAOI");
            // The first-inspection file of a failed board is read (and moved) but not published:
            // re-checking is on, so the board waits for its repair (R) file.
            run.Drop("AOI_01_BC100_F", "header", OmronRow("NG", ""));
            Assert.True(SMTRun.WaitFor(() => File.Exists(Path.Combine(run.History, "AOI_01_BC100_F"))));
            Assert.Null(io.ReadIOTag("IO.Dev1." + SMTRun.BoardTag) as AOIBoardData);

            run.Drop("AOI_01_BC100_R", "header", OmronRow("NG", "OK"));
            var board = run.Board<AOIBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal("BC100", board.Barcode);
            Assert.False(board.TestResult);
            Assert.True(board.ReviseResult);
            var part = Assert.Single(board.PartDetectionInfos);
            Assert.Equal(("Top", "R12", "MISSING", "NONE"), (part.BothSideCode, part.PartsName, part.FaultCode, part.RevisedFaultCode));
            Assert.Equal(new DateTime(2025, 1, 2, 8, 30, 0), part.CreateDate);
            Assert.Equal(new DateTime(2025, 1, 2, 8, 35, 0), part.ReviseEndDate);
        }

        [Fact]
        public void OmronAoi_RepairFileWithExtension_IsPublished()
        {
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.OmronAOI.OmronAOIDevice,ZALVIRIO.SCADA.IO.OmronAOI.dll",
                "ZALVIRIO.SCADA.IO.OmronAOI.OmronAOIConfig,ZALVIRIO.SCADA.IO.OmronAOI.dll", "OmronAOI");
            // The R before the extension marks the repair file.
            run.Drop("AOI_01_BC101_R.csv", "header", OmronRow("NG", "OK"));
            var board = run.Board<AOIBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal(("BC101", false, (bool?)true), (board.Barcode, board.TestResult, board.ReviseResult));
        }

        [Fact]
        public void TriSpi_ResultFile_HeaderFieldsAndDefectLines()
        {
            using var run = new SMTRun { MesDeviceId = "SPI-7" };
            var io = run.Start("ZALVIRIO.SCADA.IO.TRISPI.TRISPIDevice,ZALVIRIO.SCADA.IO.TRISPI.dll",
                "ZALVIRIO.SCADA.IO.TRISPI.TRISPIConfig,ZALVIRIO.SCADA.IO.TRISPI.dll", "TRISPI");
            run.Drop("SPI_BC200.txt", "SPI", "BC200", "h2", "h3", "h4", "h5", "20250102", "083000", "h8", "T", "h10", "h11",
                "R1_BC200-1;a;b;BRIDGE;c;d;e",
                "short;line");

            var board = run.Board<AOIBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal(("BC200", "SPI-7"), (board.Barcode, board.DeviceId));
            // SMTDevice publishes the MES id when it starts.
            Assert.Equal("SPI-7", io.ReadIOTag("IO.Dev1.MES设备ID"));
            var part = Assert.Single(board.PartDetectionInfos);
            Assert.Equal(("R1", "BC200-1", "BRIDGE", "Top"), (part.PartsName, part.Barcode, part.FaultCode, part.BothSideCode));
            Assert.Equal(new DateTime(2025, 1, 2, 8, 30, 0), part.CreateDate);
        }

        [Fact]
        public void KohYoungSpi_BoardAndPadTables()
        {
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.AOI.KohYoungSPI.KohYoungSPIDevice,ZALVIRIO.SCADA.IO.AOI.dll",
                "ZALVIRIO.SCADA.IO.AOI.AOIConfig,ZALVIRIO.SCADA.IO.AOI.dll", "KohYoungSPI");
            run.Drop("BC300.csv",
                "KohYoung SPI",
                "MasterBarcode,PCBResult",
                "BC300,NG",
                "",
                "InspectionDateTime,Barcode,PadDefectType,ComponentID,PanelNumber,PadResult",
                "2025-01-02 08:30:00,BC300,Volume,C5,1,NG",
                "2025-01-02 08:30:00,BC300,Offset,C6,1,GOOD");

            var board = run.Board<AOIBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal("BC300", board.Barcode);
            Assert.False(board.TestResult);
            Assert.False(board.ReviseResult);
            Assert.Equal(2, board.PartDetectionInfos.Count);
            Assert.Equal(("C5", "Volume", false, "1"), (board.PartDetectionInfos[0].PartsName, board.PartDetectionInfos[0].FaultCode,
                board.PartDetectionInfos[0].TestResult, board.PartDetectionInfos[0].BoardIndex));
            // A good pad keeps no fault code.
            Assert.Equal(("C6", null, true), (board.PartDetectionInfos[1].PartsName, board.PartDetectionInfos[1].FaultCode, board.PartDetectionInfos[1].TestResult));
        }

        [Fact]
        public void Tri5dx_OperatorPassClearsAMachineDefect()
        {
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.AOI.TRI5DX.TRI5DXDevice,ZALVIRIO.SCADA.IO.AOI.dll",
                "ZALVIRIO.SCADA.IO.AOI.AOIConfig,ZALVIRIO.SCADA.IO.AOI.dll", "TRI5DX");
            run.Drop("BC400_1.csv",
                "Model name,Barcode number,Test time,Comp Name,Board ID,MachineDefectErr,ConfirmErr Name,Status,ImagePath",
                "MODEL5,BC400,2025/01/02 08:30:00,U1,1,,,,",
                "MODEL5,BC400,2025/01/02 08:30:00,U2,1,FAIL,Short,PASS,");

            var board = run.Board<AOIBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal(("MODEL5", "BC400"), (board.ProgramName, board.Barcode));
            Assert.True(board.TestResult);
            Assert.True(board.ReviseResult);
            Assert.Equal(2, board.PartDetectionInfos.Count);
            var u2 = board.PartDetectionInfos[1];
            Assert.Equal(("U2", false, true, "Short"), (u2.PartsName, u2.TestResult, u2.ReviseResult, u2.RevisedFaultCode));
            Assert.Null(board.PartDetectionInfos[0].ReviseResult);
        }

        [Fact]
        public void JutzeAoi_Workbook_OperatorVerdictPerPart()
        {
            using var run = new SMTRun();
            var io = run.Start("ZALVIRIO.SCADA.IO.AOI.JUTZEAOI.JUTZEAOIDevice,ZALVIRIO.SCADA.IO.AOI.dll",
                "ZALVIRIO.SCADA.IO.AOI.AOIConfig,ZALVIRIO.SCADA.IO.AOI.dll", "JUTZEAOI");
            var rows = new[]
            {
                new[] { "检测结束时间", "PCB SN", "设备判定不良代码", "元件点位", "板号", "设备判定结果", "人员复判结果", "人员复判不良代码", "人员复判时间", "不良点位图片文件名" },
                new[] { "2025/01/02 08:30:00", "BC500", "MISS", "R7", "1", "NG", "OK", "", "2025/01/02 08:40:00", "" },
                new[] { "2025/01/02 08:30:00", "BC500", "", "R8", "1", "OK", "", "", "", "" }
            };
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            // Written beside the folder and moved in whole, so the driver never sees half a workbook.
            var temp = Path.Combine(run.History, "..", "BC500.xlsx");
            using (var file = File.Create(temp))
                workbook.Write(file);
            File.Move(temp, Path.Combine(run.Data, "BC500.xlsx"));

            var board = run.Board<AOIBoardData>(io);
            Assert.NotNull(board);
            Assert.Equal("BC500", board.Barcode);
            Assert.True(board.TestResult);
            Assert.True(board.ReviseResult);
            Assert.Equal(2, board.PartDetectionInfos.Count);
            var r7 = board.PartDetectionInfos[0];
            Assert.Equal(("R7", "MISS", false, true, true), (r7.PartsName, r7.FaultCode, r7.TestResult, r7.ReviseResult, r7.Reslut));
            Assert.Equal(new DateTime(2025, 1, 2, 8, 40, 0), r7.ReviseEndDate);
            Assert.Null(board.PartDetectionInfos[1].ReviseResult);
        }
    }

    /// <summary>
    /// 069 EAP log file: each tag's RegNo is a path into a dropped JSON or XML file; and the folder
    /// scan of 088 FileAnalysisDevice that all these drivers share.
    /// </summary>
    public class EAPLogFileTests
    {
        private static IOCore.IOCommand StartLogFile(SMTRun run, string contentType) =>
            run.Start("ZALVIRIO.SCADA.IO.EAP.LogFile.LogFileDevice,ZALVIRIO.SCADA.IO.EAP.LogFile.dll",
                "ZALVIRIO.SCADA.IO.EAP.LogFile.LogFileConfig,ZALVIRIO.SCADA.IO.EAP.LogFile.dll", "EAPLogFile",
                new JObject { ["ContentType"] = contentType },
                SMTRun.IoTag("Temp", "Int32IOTag", contentType, contentType == "Json" ? "Data.Temp" : "Data/Temp", "Int32"),
                SMTRun.IoTag("Lot", "StringIOTag", contentType, contentType == "Json" ? "Lot" : "@Lot", "String"),
                SMTRun.IoTag("Missing", "Int32IOTag", contentType, contentType == "Json" ? "Data.Nothing" : "Data/Nothing", "Int32"));

        private static ushort Quality(SMTRun run, string name) => ((ITag)run.Project.Objects["IO.Dev1." + name]).QualityStamp;

        [Fact]
        public void LogFile_Json_PathsIntoTags_MissingPathOnlyFailsItsTag()
        {
            using var run = new SMTRun();
            var io = StartLogFile(run, "Json");
            run.Drop("m1.json", "{ \"Lot\": \"L1\", \"Data\": { \"Temp\": 42 } }");

            Assert.True(SMTRun.WaitFor(() => Convert.ToInt32(io.ReadIOTag("IO.Dev1.Temp")) == 42 && (string)io.ReadIOTag("IO.Dev1.Lot") == "L1"),
                $"{io.ReadIOTag("IO.Dev1.Temp")} {io.ReadIOTag("IO.Dev1.Lot")}");
            Assert.Equal(1, Quality(run, "Temp"));
            // A path that finds nothing fails only its own tag, which gets no good value.
            Assert.NotEqual(1, Quality(run, "Missing"));
            Assert.True(SMTRun.WaitFor(() => File.Exists(Path.Combine(run.History, "m1.json")) && !File.Exists(Path.Combine(run.Data, "m1.json"))));
        }

        [Fact]
        public void LogFile_Xml_PathsIntoTags()
        {
            using var run = new SMTRun();
            var io = StartLogFile(run, "XML");
            run.Drop("m1.xml", "<Msg Lot=\"L2\"><Data><Temp>17</Temp></Data></Msg>");

            Assert.True(SMTRun.WaitFor(() => Convert.ToInt32(io.ReadIOTag("IO.Dev1.Temp")) == 17 && (string)io.ReadIOTag("IO.Dev1.Lot") == "L2"),
                $"{io.ReadIOTag("IO.Dev1.Temp")} {io.ReadIOTag("IO.Dev1.Lot")}");
        }

        [Fact]
        public void FileStillBeingWritten_IsSkippedThenReadWhenClosed()
        {
            using var run = new SMTRun();
            var io = StartLogFile(run, "Json");
            var path = Path.Combine(run.Data, "late.json");
            using (var writer = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                var head = Encoding.UTF8.GetBytes("{ \"Lot\": \"L3\", ");
                writer.Write(head, 0, head.Length);
                writer.Flush();
                // Held open (locked) past the first scans: the file stays where it is, no value is taken.
                Assert.False(SMTRun.WaitFor(() => File.Exists(Path.Combine(run.History, "late.json")), 6500));
                Assert.Null(io.ReadIOTag("IO.Dev1.Lot"));
                var tail = Encoding.UTF8.GetBytes("\"Data\": { \"Temp\": 5 } }");
                writer.Write(tail, 0, tail.Length);
            }
            Assert.True(SMTRun.WaitFor(() => (string)io.ReadIOTag("IO.Dev1.Lot") == "L3" && Convert.ToInt32(io.ReadIOTag("IO.Dev1.Temp")) == 5));
            Assert.True(SMTRun.WaitFor(() => File.Exists(Path.Combine(run.History, "late.json"))));
        }
    }
}
