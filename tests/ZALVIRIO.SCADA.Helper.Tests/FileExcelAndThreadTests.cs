using System;
using System.IO;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Helper.ExcellHelper;

namespace ZALVIRIO.SCADA.Helper.Tests
{
    public class FileExcelAndThreadTests
    {
        [Fact]
        public void CopyOfAMissingLocalFileFailsAndLeavesTheDestination()
        {
            var root = Path.Combine(Path.GetTempPath(), "copytest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            var dest = Path.Combine(root, "dest.txt");
            File.WriteAllText(dest, "keep");
            try
            {
                var info = new FilePathInfo { SourceFileName = Path.Combine(root, "missing.txt"), DestFileName = dest, Overwrite = true };

                Assert.False(info.HandleCopyFile());
                Assert.Equal("keep", File.ReadAllText(dest));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ExcelImportReadsAHeaderThatStartsInALaterColumn()
        {
            var file = Path.Combine(Path.GetTempPath(), "exceltest_" + Guid.NewGuid().ToString("N") + ".xlsx");
            var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = workbook.CreateSheet("Sheet1");
            var header = sheet.CreateRow(0);
            header.CreateCell(1).SetCellValue("Name");
            header.CreateCell(2).SetCellValue("Value");
            var row = sheet.CreateRow(1);
            row.CreateCell(1).SetCellValue("Pump");
            row.CreateCell(2).SetCellValue("3");
            using (var fs = File.Create(file))
            {
                workbook.Write(fs);
            }
            try
            {
                using (var excel = new ExcelHelper(file))
                {
                    var table = excel.ExcelToDataTable("Sheet1", false, out _);

                    Assert.Equal("Pump", table.Rows[0]["Name"]);
                    Assert.Equal("3", table.Rows[0]["Value"]);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AFailingActionIsRepeatedAtItsPeriod()
        {
            int runs = 0;
            var thread = new AdvancedThread(() => { Interlocked.Increment(ref runs); throw new InvalidOperationException(); }, 1000);
            thread.Start();
            Thread.Sleep(1500);
            thread.Stop();

            Assert.InRange(runs, 1, 3);
        }
    }
}
