/*
 * Reads one worksheet of an .xls or .xlsx file into a DataTable of text, and writes a DataTable
 * back as a single-sheet workbook, using NPOI. Each read or write opens a new FileStream on the
 * path given at construction and stores it in fs. The methods never close that stream themselves;
 * Dispose closes whichever stream fs holds, so every instance should be disposed after use. Both
 * write overloads recreate the file. The title-row layout written by the four-argument overload is
 * the one ExcelToDataTable reads when isFirstRowHeader is set.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NPOI.SS.UserModel;
using System.IO;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    public class ExcelHelper : IDisposable
    {
        private string fileName = null;   //文件名
        private IWorkbook workbook = null; //工作簿
        private FileStream fs = null;     //文件流
        /// <summary>
        /// Set once by Dispose(bool), so later Dispose calls do nothing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Only stores the path; no file is touched until a read or write method runs.
        /// </summary>
        public ExcelHelper(string fileName)
        {
            this.fileName = fileName;
            this.disposed = false;
        }

        #region Dispose接口
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // On the finalizer path fs is only cleared, not closed, following the rule in the
            // comment above.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.fs != null)
                        this.fs.Close();
                }
                this.fs = null;
                this.disposed = true;
            }
        }
        #endregion
        /// <summary>
        /// 将excel中的数据导入到DataTable中
        /// </summary>
        /// <param name="sheetName">excel工作薄sheet的名称</param>
        /// <param name="isFirstRowHeader">第一行是否为标题</param>
        /// <param name="header">返回Excel的标题信息</param>
        /// <returns>返回的DataTable</returns>
        public System.Data.DataTable ExcelToDataTable(string sheetName, bool isFirstRowHeader, out string header)
        {
            ISheet sheet = null;
            System.Data.DataTable data = new System.Data.DataTable();
            int startRow = 0;
            string excelHeader = "";
            try
            {
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing. WorkbookFactory picks the xls or xlsx reader from the stream
                // content rather than the extension.
                this.fs = new System.IO.FileStream(this.fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                this.workbook = WorkbookFactory.Create(fs);
                // A null sheet name and an unknown one both fall back to the first sheet, so a
                // misspelled name silently reads sheet 0.
                if (sheetName != null)
                {
                    sheet = this.workbook.GetSheet(sheetName);
                    if (sheet == null) //如果没有找到指定的sheetName对应的sheet，则尝试获取第一个sheet
                    {
                        sheet = this.workbook.GetSheetAt(0);
                    }
                }
                else
                {
                    sheet = this.workbook.GetSheetAt(0);
                }
                if (sheet != null)
                {
                    int cellCount;
                    Dictionary<int, int> colMap = new Dictionary<int, int>();
                    if (isFirstRowHeader)
                    {
                        // Title layout: row 0, cell 0 holds the title returned through header, and
                        // row 1 holds the column names. A missing row 0 or cell throws and aborts
                        // the read.
                        excelHeader = sheet.GetRow(0).GetCell(0).ToString();
                        IRow firstRow = sheet.GetRow(1);
                        // LastCellNum is one past the last cell index, hence the strict bound:
                        // cells A to C give FirstCellNum 0, LastCellNum 3 and j = 0, 1, 2.
                        cellCount = firstRow.LastCellNum;//一行最后一个cell的编号 即总的列数
                        for (int j = firstRow.FirstCellNum; j < cellCount; j++)
                        {
                            ICell cell = firstRow.GetCell(j);
                            if (cell != null)
                            {
                                // Header cells are read as text, and NPOI throws for a numeric
                                // cell here. Duplicate header names make Columns.Add throw
                                // DuplicateNameException.
                                var cellVal = cell.StringCellValue;
                                if (cellVal != null)
                                {
                                    System.Data.DataColumn column = new System.Data.DataColumn(cellVal);
                                    data.Columns.Add(column);
                                    // Maps the sheet column index to the DataTable column index;
                                    // these differ when a header cell is missing, so headers in
                                    // columns 0 and 2 give {0→0, 2→1}.
                                    colMap[j] = data.Columns.Count - 1;
                                }
                            }
                        }
                        // Data starts two rows after the first row, for example at row 2 when
                        // FirstRowNum is 0.
                        startRow = sheet.FirstRowNum + 2;
                    }
                    else
                    {
                        // Without a title, row 0 holds the column names and data starts at the
                        // next row.
                        IRow firstRow = sheet.GetRow(0);
                        cellCount = firstRow.LastCellNum;//一行最后一个cell的编号 即总的列数
                        for (int j = firstRow.FirstCellNum; j < cellCount; j++)
                        {
                            ICell cell = firstRow.GetCell(j);
                            if (cell != null)
                            {
                                var cellVal = cell.StringCellValue;
                                if (cellVal != null)
                                {
                                    System.Data.DataColumn column = new System.Data.DataColumn(cellVal);
                                    data.Columns.Add(column);
                                    colMap[j] = data.Columns.Count - 1;
                                }
                            }
                        }
                        startRow = sheet.FirstRowNum + 1;
                    }

                    //最后一行的标号
                    int rowCount = sheet.LastRowNum;
                    // LastRowNum is the zero-based index of the last row, so the bound is
                    // inclusive.
                    for (int i = startRow; i <= rowCount; ++i)
                    {
                        try
                        {
                            IRow row = sheet.GetRow(i);
                            // Empty rows are skipped, so the table can have fewer rows than the
                            // sheet's row range.
                            if (row == null) continue; //没有数据的行默认是null　　　　　　　

                            System.Data.DataRow dataRow = data.NewRow();
                            // Each cell is stored in the column made from the header cell at its
                            // sheet index; cells without a header column are skipped.
                            for (int j = row.FirstCellNum; j < cellCount; ++j)
                            {
                                int col;
                                if (row.GetCell(j) != null && colMap.TryGetValue(j, out col)) //同理，没有数据的单元格都默认是null
                                    dataRow[col] = row.GetCell(j).ToString();
                            }
                            data.Rows.Add(dataRow);
                        }
                        catch (Exception)
                        {
                            // A failure in any row propagates, so the whole read fails instead of
                            // returning partial data.
                            throw;
                        }
                        
                    }
                }
                header = excelHeader;
                return data;
            }
            catch (Exception ex)
            {
                header = excelHeader;
                // Errors reach the caller, and the stream opened above stays in fs until Dispose.
                throw ex;
            }
        }

        /// <summary>
        /// 将DataTable数据导入到excel中/不含标题
        /// </summary>
        /// <param name="data">要导入的数据</param>
        /// <param name="isColumnWritten">DataTable的列名是否要导入</param>
        /// <param name="sheetName">要导入的excel的sheet的名称</param>
        /// <returns>导入数据行数(包含列名那一行)</returns>
        public int DataTableToExcel(System.Data.DataTable data, string sheetName, bool isColumnWritten)
        {
            int i = 0;
            int j = 0;
            int count = 0;
            ISheet sheet = null;
            // FileMode.Create empties or creates the file before the extension is checked, so an
            // unsupported name still leaves an empty file behind and returns -1.
            this.fs = new FileStream(this.fileName, FileMode.Create, FileAccess.ReadWrite);
            // ".xlsx" must be tested first because it also contains ".xls": "a.xlsx" gets XSSF and
            // "a.xls" gets HSSF. A name where neither appears after the first character leaves
            // workbook as it was, which is null on a fresh instance.
            if (fileName.IndexOf(".xlsx") > 0) // 2007版本
                this.workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            else if (fileName.IndexOf(".xls") > 0) // 2003版本
                this.workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            try
            {
                if (this.workbook != null)
                {
                    sheet = this.workbook.CreateSheet(sheetName);
                }
                else
                {
                    return -1;
                }

                if (isColumnWritten) //写入DataTable的列名
                {
                    // When column names are written they fill row 0 and data starts at row 1;
                    // otherwise data starts at row 0.
                    IRow row = sheet.CreateRow(0);
                    for (j = 0; j < data.Columns.Count; ++j)
                    {
                        row.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
                    }
                    count = 1;
                }
                else
                {
                    count = 0;
                }

                for (i = 0; i < data.Rows.Count; ++i)
                {
                    IRow row = sheet.CreateRow(count);
                    for (j = 0; j < data.Columns.Count; ++j)
                    {
                        // Every value is written as text via ToString, so numbers become text
                        // cells and DBNull becomes an empty string.
                        row.CreateCell(j).SetCellValue(data.Rows[i][j].ToString());
                    }
                    ++count;
                }
                workbook.Write(fs); //写入到excel
                // count is the next free row index, which equals the number of rows written: 3
                // data rows plus the names row give 4.
                return count;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 带有标题的
        /// </summary>
        /// <param name="isFirstRowHeader">是否写入标题行</param>
        /// <param name="header">标题内容</param>
        public int DataTableToExcel(System.Data.DataTable data, string sheetName, bool isFirstRowHeader, string header)
        {
            int i = 0;
            int j = 0;
            int count = 0;
            ISheet sheet = null;
            this.fs = new FileStream(this.fileName, FileMode.Create, FileAccess.ReadWrite);
            if (fileName.IndexOf(".xlsx") > 0) // 2007版本
                this.workbook = new NPOI.XSSF.UserModel.XSSFWorkbook(); //XSSFWorkbook
            else if (fileName.IndexOf(".xls") > 0) // 2003版本
                this.workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(); //HSSFWorkbook
            try
            {
                if (this.workbook != null)
                {
                    sheet = this.workbook.CreateSheet(sheetName);
                }
                else
                {
                    return -1;
                }

                // The title layout matches ExcelToDataTable with isFirstRowHeader: title in row 0
                // cell 0, names in row 1, data from row 2. Without a title, this overload still
                // writes the names in row 0, while the other overload can leave them out.
                if (isFirstRowHeader) //带标题（相当于将原来的列名融入标题）
                {
                    sheet.CreateRow(0).CreateCell(0).SetCellValue(header);
                    IRow row = sheet.CreateRow(1);
                    for (j = 0; j < data.Columns.Count; ++j)
                    {
                        row.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
                    }
                    count = 2;
                }
                else
                {
                    IRow row = sheet.CreateRow(0);
                    for (j = 0; j < data.Columns.Count; ++j)
                    {
                        row.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
                    }
                    count = 1;
                }
                //写入DataTable的数据
                for (i = 0; i < data.Rows.Count; ++i)
                {
                    IRow row = sheet.CreateRow(count);
                    for (j = 0; j < data.Columns.Count; ++j)
                    {
                        row.CreateCell(j).SetCellValue(data.Rows[i][j].ToString());
                    }
                    ++count;
                }
                workbook.Write(fs); //写入到excel
                // With a title, 3 data rows give 2 + 3 = 5.
                return count;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
