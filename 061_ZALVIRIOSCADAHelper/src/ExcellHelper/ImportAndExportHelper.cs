/*
 * Moves tabular data between an Excel file and either a DataTable or a list of entity objects,
 * using ExcelHelper to read and write the sheet named "Sheet1". Each ColumnInfo pairs an entity
 * property name with a display header, a column type and a nullability flag, plus an optional
 * IRule that is checked on import and an optional IExcelConverter (Convert going out, ConvertBack
 * coming in). Import paths read the sheet first and then map headers to property names; export
 * paths map first and then write. Bad data is reported through outMsg with a null or false result,
 * while exceptions are rethrown unchanged. The list import may rename the caller's ColumnInfo
 * objects in place for the length of a call, and puts the names back before it returns or
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using ZALVIRIO.SCADA.Common.Helper;
using System.Diagnostics;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// All members are static and keep no state between calls; the only mutable data shared with
    /// callers is the ColumnInfo list, which ConvertDatatableToList may change during a call.
    /// </summary>
    public class ImportAndExportHelper
    {
        /// <summary>
        /// 返回datatable
        /// </summary>
        /// <param name="filePathName">文件名</param>
        /// <param name="columnInfos">列信息定义</param>
        /// <param name="outMsg">文件操作失败的描述信息，为空时表示成功</param>
        /// <returns>Datatable</returns>
        public static DataTable Import(string filePathName, List<ColumnInfo> columnInfos, out string outMsg)
        {
            try
            {
                // An empty sheet sets outMsg to "表中无数据" and stops here with null, so
                // ConvertDatatable never sees an empty table on this path.
                DataTable dt = ImportFromExcelToDatatable(filePathName, out outMsg);
                if (!string.IsNullOrEmpty(outMsg))
                {
                    return null;
                }
                // With isImport true, the result's columns are named after PropertyName and filled
                // from the sheet's DisplayName headers, running rules and ConvertBack; the first
                // rule failure gives null and a message.
                return ConvertDatatable(dt, columnInfos, true, out outMsg);

            }
            catch (Exception e)
            {
                // throw without an operand rethrows with the original stack trace; the catch adds
                // no handling.
                throw;
            }
        }

        /// <summary>
        /// 把datatable写入到指定的Execl文件
        /// </summary>
        /// <param name="filePathName">文件名</param>
        /// <param name="dataTable">数据保存的datatable</param>
        /// <param name="columnInfos">excel文件的列定义</param>
        /// <param name="outMsg">文件操作失败的描述信息，为空时表示成功</param>
        /// <returns></returns>
        public static bool Export(string filePathName, DataTable dataTable, List<ColumnInfo> columnInfos, out string outMsg)
        {
            try
            {
                // With isImport false no rules run, and values are read by PropertyName, so the
                // table passed in must have columns named after the properties.
                DataTable dt = ConvertDatatable(dataTable, columnInfos, false, out outMsg);
                if (!String.IsNullOrEmpty(outMsg))
                {
                    return false;
                }
                // If the input was empty, ConvertDatatable returned null with an empty outMsg, and
                // the writer then reports "表中无数据" and false.
                return ExportFromDatableToExcel(filePathName, dt, out outMsg);
            }
            catch (Exception e)
            {
                throw;
            }
        }

        #region 私有


        /// <summary>
        /// 转换Datatable
        /// </summary>
        /// <param name="dataTable">需要转换的DataTable</param>
        /// <param name="columnInfos">列转换信息</param>
        /// <param name="isImport">是否进入操作，是的话可进行合法性校验</param>
        /// <param name="outMsg">转换时出现的错误信息</param>
        /// <returns>转换后的Datatable</returns>
        private static DataTable ConvertDatatable(DataTable dataTable, List<ColumnInfo> columnInfos, bool isImport, out string outMsg)
        {
            // Cleared first so that every return except a rule failure leaves outMsg empty.
            outMsg = string.Empty;
            DataTable returnDatatable = null;

            // Null or row-less input returns null with an empty outMsg; the Export caller passes
            // that null on to the writer, which reports that there is no data.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                return null;
            }
            // Without definitions the input table itself is returned with its original column
            // names, not a renamed copy.
            if (columnInfos == null || columnInfos.Count <= 0)
            {
                return returnDatatable = dataTable;
            }
            try
            {
                returnDatatable = new DataTable();
                #region 创建列信息
                foreach (ColumnInfo columnInfo in columnInfos)
                {
                    DataColumn dataColumn = null;
                    //进入转换时用导入的Excell文件属性名转换Datatable，出去使用属性列转换Excell文件的列标题
                    if (isImport)
                    {
                        // Import names target columns after the entity property, so a later list
                        // or DataTable consumer can address them by property name;
                        // DataColumnCollection.Add throws if two definitions give the same name.
                        dataColumn = new DataColumn(columnInfo.PropertyName, columnInfo.ColType);
                    }
                    else
                    {
                        // Export names target columns after the display header, which becomes the
                        // Excel column title.
                        dataColumn = new DataColumn(columnInfo.DisplayName, columnInfo.ColType);
                    }
                    // When AllowDBNull is false, a row carrying DBNull in that column makes
                    // Rows.Add below throw instead of returning a message.
                    dataColumn.AllowDBNull = columnInfo.AllowDBNull;
                    returnDatatable.Columns.Add(dataColumn);
                }
                #endregion

                #region 转换LIST
                //逐行逐列转换
                foreach (DataRow oldDr in dataTable.Rows)
                {
                    // Every definition assigns its column in the loop below; a value that cannot
                    // be stored as ColType makes the assignment throw.
                    DataRow newRow = returnDatatable.NewRow();
                    foreach (ColumnInfo columnInfo in columnInfos)
                    {
                        string errInfo;
                        //如果需要合法性校验则把需要转换的值传入指定的Rule处理类进行校验，若合法则继续转换
                        if (isImport && columnInfo.Rule != null && !columnInfo.Rule.IsValidValue(oldDr[columnInfo.DisplayName], out errInfo))
                        {
                            // Row numbers are 1-based: the third data row has index 2 and is
                            // reported as 第3行.
                            outMsg = string.Format("第{0}行[{1}]非法({2})，未能通过合法性校验", dataTable.Rows.IndexOf(oldDr) + 1, columnInfo.DisplayName, errInfo);
                            // Stops at the first failing cell, and rows already built are dropped.
                            return null;
                        }
                        else if (isImport && columnInfo.Converter != null)//如果进入有自定义特殊转换器，则需要进行特殊转换
                        {
                            //调用指定转换器执行转换
                            newRow[columnInfo.PropertyName] = columnInfo.Converter.ConvertBack(oldDr[columnInfo.DisplayName]);
                        }
                        else if (isImport && columnInfo.Converter == null)
                        {
                            //没有自定义转换则直接通过相同列名进行传值
                            newRow[columnInfo.PropertyName] = oldDr[columnInfo.DisplayName];
                        }
                        else if (!isImport && columnInfo.Converter != null)
                        {
                            //调用指定转换器执行转换
                            newRow[columnInfo.DisplayName] = columnInfo.Converter.Convert(oldDr[columnInfo.PropertyName]);
                        }
                        else if (!isImport && columnInfo.Converter == null)
                        {
                            //没有自定义转换则直接通过相同列名进行传值
                            newRow[columnInfo.DisplayName] = oldDr[columnInfo.PropertyName];
                        }
                    }
                    returnDatatable.Rows.Add(newRow);
                }
                #endregion
                return returnDatatable;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion
        #region 列表导入导出

        #region 導入
        /// <summary>
        /// 导入execl中DataTable数据并转化为指定的列表实体list,内部默认调用 ConvertDatatableToList方法进行转化
        /// </summary> 
        /// <typeparam name="T">指定的列表实体</typeparam>
        /// <param name="filePathName">文件名</param>
        /// <param name="columnInfos">列转换信息，可以为null，从表头筛选时为当前的实体表annotation</param>
        /// <param name="outMsg">执行过程中出现的错误信息</param>
        /// <returns>List列表，出错时返回为null</returns>
        public static List<T> Import<T>(string filePathName, List<ColumnInfo> columnInfos, out string outMsg) where T : class
        {
            try
            {
                // Same read step as the DataTable import; an empty sheet ends here with null and a
                // message.
                DataTable dt = ImportFromExcelToDatatable(filePathName, out outMsg);
                if (!string.IsNullOrEmpty(outMsg))
                {
                    return null;
                }
                // Maps sheet rows onto new T instances; rule failures come back as null with
                // outMsg set.
                return ConvertDatatableToList<T>(dt, columnInfos, out outMsg);
            }
            catch (Exception e)
            {
                throw;
            }

        }
        #endregion

        #region 导出
        /// <summary>
        /// 导出Execell
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="filePathName">文件名</param>
        /// <param name="list">列表</param>
        /// <param name="columnInfos">列转换信息，可以为null，从表头筛选时为当前的实体表annotation</param>
        ///<param name="outMsg">文件操作为空时表示成功</param>
        /// <returns>成功或失败</returns>
        public static bool Export<T>(string filePathName, ICollection<T> list, List<ColumnInfo> columnInfos, out string outMsg)
        {
            try
            {
                // No rules run on export, so outMsg can only be set by the writer, for example
                // when the list is null or empty and this returns null.
                DataTable dt = ConvertListToDatatable<T>(list, columnInfos);
                return ExportFromDatableToExcel(filePathName, dt, out outMsg);
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 私有
        /// <summary>
        /// Excell表均为中文标头，Datatable转换成Excell文档进行保存
        /// </summary>
        /// <typeparam name="T">要导出的实体类型</typeparam>
        /// <param name="list">要导出的列表</param>
        /// <param name="columnInfos">列转换信息，可以为null，从表头筛选时为当前的实体表annotation</param>
        /// <returns></returns>
        private static DataTable ConvertListToDatatable<T>(ICollection<T> list, List<ColumnInfo> columnInfos)
        {
            DataTable dataTable = null;

            // A null or empty list gives null, which the writer then turns into "表中无数据".
            if (list == null || list.Count <= 0)
            {
                return null;
            }
            try
            {
                #region 获取列数
                // Without definitions, columns come from the public properties of the first
                // element's runtime type, leaving out any property marked with
                // IgnoreDataMemberAttribute (inherited markings included).
                if (columnInfos == null || columnInfos.Count <= 0)
                {
                    //需要导出的列
                    T obj = list.First();
                    //通过反射获取需要导出的列
                    List<PropertyInfo> propertyInfoList = obj.GetType().GetProperties().Where(x => !(x.GetCustomAttributes(typeof(IgnoreDataMemberAttribute), true).ToList() != null && x.GetCustomAttributes(typeof(IgnoreDataMemberAttribute), true).ToList().Count > 0)).ToList();
                    // A type with no exportable properties gives null, and the export fails with
                    // the no-data message.
                    if (propertyInfoList == null || propertyInfoList.Count <= 0)
                    {
                        return null;
                    }
                    columnInfos = new List<ColumnInfo>();
                    //对象模型做列头设置
                    foreach (PropertyInfo propertyInfo in propertyInfoList)
                    {
                        columnInfos.Add(new ColumnInfo(propertyInfo.Name, propertyInfo.PropertyType));
                    }
                }
                #endregion

                dataTable = new DataTable();
                #region 设置Datatable头部

                // Columns are added in definition order, which is also the order written to the
                // sheet.
                foreach (ColumnInfo columnInfo in columnInfos)
                {
                    //DataTable的列与实体列的映射关系DataColumn
                    DataColumn dataColumn = new DataColumn(columnInfo.DisplayName, columnInfo.ColType);
                    dataColumn.AllowDBNull = columnInfo.AllowDBNull;
                    dataTable.Columns.Add(dataColumn);
                }
                #endregion

                #region 转换LIST
                //把列表的数据逐行逐行获取出来，重新组装DataTable
                foreach (T t in list)
                {
                    //DataTabel中的每一行记录
                    DataRow dr = dataTable.NewRow();
                    // Each property is read by name from the element's own runtime type, and the
                    // value is passed through Convert when a converter is set.
                    foreach (ColumnInfo columnInfo in columnInfos)
                    {
                        if (columnInfo.Converter != null)
                        {
                            dr[columnInfo.DisplayName] = columnInfo.Converter.Convert(GetModelPropertyValue(t, columnInfo.PropertyName));
                        }
                        else
                        {
                            dr[columnInfo.DisplayName] = GetModelPropertyValue(t, columnInfo.PropertyName);
                        }
                    }
                    // A DBNull in a non-nullable column, or a value that does not fit ColType,
                    // throws here or at the assignment above.
                    dataTable.Rows.Add(dr);
                }
                #endregion
                return dataTable;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 將execl表转换成List对象
        /// </summary>
        /// <typeparam name="T">转换类型</typeparam>
        /// <param name="dataTable">Excell表</param>
        /// <param name="columnInfos">列转换信息，可以为null，从表头筛选时为当前的实体表annotation</param>
        /// <param name="outMsg">转换中产生的错误信息</param>
        /// <returns>转换后的List</returns>
        private static List<T> ConvertDatatableToList<T>(DataTable dataTable, List<ColumnInfo> columnInfos, out string outMsg) where T : class
        {
            #region 兼容性信息
            // Holds the caller's DisplayName values while they are replaced by PropertyName; stays
            // null when no definitions were passed in.
            List<string> oriColInfoNames = null;//缓存原来的列标题
            #endregion

            outMsg = string.Empty;
            List<T> list = null;

            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                return null;
            }

            try
            {

                #region 转换列表格式
                // Without definitions, each sheet header becomes a definition through the
                // one-argument ColumnInfo constructor, so headers are matched directly against
                // property names.
                if (columnInfos == null || columnInfos.Count <= 0)//列标题未空，通过列标题列自动创建
                {
                    //不需要指定列,通过Excell的列标题转换成列
                    columnInfos = new List<ColumnInfo>();
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        string columnName = dataTable.Columns[i].ColumnName;
                        columnInfos.Add(new ColumnInfo(columnName));
                    }

                }
                else
                {
                    //设置兼容性
                    oriColInfoNames = new List<string>();
                    //需要指定列头转换，取第一列头进行判断，若不存在则采用兼容性方式解决
                    if (!dataTable.Columns.Contains(columnInfos[0].DisplayName))
                    {
                        // Only the first definition's header is tested; if the sheet lacks it, the
                        // sheet is taken to use property names as headers for every column.
                        Logger.Info("从excel导入存在列标题兼容性问题，解决兼容性");
                        //处理兼容性问题
                        foreach (ColumnInfo cInfo in columnInfos)
                        {
                            //缓存兼容性列标题
                            oriColInfoNames.Add(cInfo.DisplayName);
                            // Example: a definition with PropertyName "Name" and DisplayName "名称",
                            // read from a sheet headed "Name", caches "名称" and looks up "Name";
                            // the caller's object itself is changed, which is why every exit puts
                            // the name back.
                            cInfo.DisplayName = cInfo.PropertyName;
                        }
                        Logger.Info("从excel导入存在列标题兼容性问题，解决兼容性_成功");
                    }
                }
                #endregion

                #region 填充列表
                list = new List<T>();
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Constructor arguments come from the first definition only and are used for
                    // every row; with none, T needs a public parameterless constructor, or
                    // Activator throws MissingMethodException.
                    T model = null;
                    //将datatable中的行记录，重新组建成T对象
                    if (columnInfos[0].ModelConstructParameters == null)
                    {
                        model = (T)Activator.CreateInstance(typeof(T));
                    }
                    else
                    {
                        model = (T)Activator.CreateInstance(typeof(T), columnInfos[0].ModelConstructParameters);
                    }

                    foreach (ColumnInfo columnInfo in columnInfos)
                    {
                        // Headers missing from the sheet are skipped with a debug log, so the
                        // property keeps the value the constructor gave it.
                        if (!dataRow.Table.Columns.Contains(columnInfo.DisplayName))
                        {
                            Logger.Debug("当前表不存在列\"" + columnInfo?.DisplayName + "\"");
                            continue;
                        }
                        // An empty cell arrives as DBNull; SetModelPropertyValue ignores it, so it
                        // neither fails nor overwrites anything unless a rule rejects it.
                        object value = dataRow[columnInfo.DisplayName];
                        string errInfo;
                        //如果是需要验证的话则要进行合法性检验
                        if (columnInfo.Rule != null && !columnInfo.Rule.IsValidValue(value, out errInfo))
                        {
                            // On this early return the cached DisplayNames are put back first, so
                            // the definitions do not keep PropertyName as their DisplayName.
                            outMsg = string.Format("第{0}行[{1}]非法({2})，未能通过合法性校验", dataTable.Rows.IndexOf(dataRow) + 1, columnInfo.DisplayName, errInfo);
                            if (oriColInfoNames != null && oriColInfoNames.Count > 0)
                            {
                                RestoreDisplayNames(columnInfos, oriColInfoNames);
                            }
                            return null;
                        }
                        // ConvertBack turns the raw cell value into the property's value before it
                        // is assigned.
                        if (columnInfo.Converter != null)
                        {
                            //如果有自定义转换器则按指定的转换器进行转换
                            SetModelPropertyValue(model, columnInfo.PropertyName, columnInfo.Converter.ConvertBack(value));
                        }
                        else
                        {
                            SetModelPropertyValue(model, columnInfo.PropertyName, value);
                        }
                    }
                    list.Add(model);
                }
                #endregion

                #region 兼容性还原

                // The success path restores the cached headers so the caller's definitions match
                // what was passed in.
                if (oriColInfoNames != null && oriColInfoNames.Count > 0)
                {
                    Logger.Info("从excel导入存在列标题兼容性问题，导入成功后还原成最新的列标题");
                    //过来兼容性还原成最新的列标题
                    RestoreDisplayNames(columnInfos, oriColInfoNames);
                    Logger.Info("从excel导入存在列标题兼容性问题，导入成功后还原成最新的列标题_成功");
                }
                #endregion

                return list;
            }
            catch (Exception e)
            {
                #region 兼容性还原

                // The same restore runs before rethrowing, so an exception during conversion does
                // not leave the definitions renamed.
                if (oriColInfoNames != null && oriColInfoNames.Count > 0)
                {
                    Logger.Info("从excel导入存在列标题兼容性问题，导入出错后还原成最新的列标题");
                    //过来兼容性还原成最新的列标题
                    RestoreDisplayNames(columnInfos, oriColInfoNames);
                    Logger.Info("从excel导入存在列标题兼容性问题，导入出错后还原成最新的列标题_成功");
                }
                #endregion
                throw;
            }
        }

        /// <summary>
        /// 还原缓存的列标题
        /// </summary>
        /// <param name="columnInfos">列转换信息</param>
        /// <param name="oriColInfoNames">缓存的原列标题</param>
        private static void RestoreDisplayNames(List<ColumnInfo> columnInfos, List<string> oriColInfoNames)
        {
            // Indexes line up because the cache was filled from columnInfos in the same order, one
            // entry per definition.
            for (int i = 0; i < oriColInfoNames.Count; i++)
            {
                columnInfos[i].DisplayName = oriColInfoNames[i];
            }
        }
        #endregion

        #region 导入导出共用私有
        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="filePathName">文件名</param>
        /// <param name="outMsg">导入失败描述</param>
        /// <returns>Datable</returns>
        public static DataTable ImportFromExcelToDatatable(string filePathName, out string outMsg)
        {
            try
            {
                outMsg = string.Empty;
                DataTable dtexcel = null;
                // The using block disposes the ExcelHelper before the table is checked, so the
                // file is released even when the sheet is empty.
                using (ExcelHelper excelHelper =
                    new ExcelHelper(filePathName))
                {
                    string sheetName;
                    // Reads the sheet named "Sheet1" with the flag false; the resolved sheet name
                    // in the out parameter is not used.
                    dtexcel = excelHelper.ExcelToDataTable("Sheet1", false, out sheetName);
                }
                // On no data the table, which may be null or empty, is still returned together
                // with the message, so callers decide by outMsg and not by the result.
                if (dtexcel == null || dtexcel.Rows.Count <= 0)
                {
                    outMsg = string.Format("表中无数据");
                }
                return dtexcel;
            }
            catch (Exception e)
            {

                throw;
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="filePathName">文件名s</param>
        /// <param name="dataTable">要导出的表</param>
        /// <param name="outMsg">文件操作失败描述</param>
        /// <returns></returns>
        public static bool ExportFromDatableToExcel(string filePathName, DataTable dataTable, out string outMsg)
        {
            try
            {
                outMsg = string.Empty;
                // Null or empty tables are refused before any file is opened, so no file is
                // created or changed.
                if (dataTable == null || dataTable.Rows.Count <= 0)
                {
                    outMsg = string.Format("表中无数据");
                    return false;
                }
                bool flag = true;
                using (ExcelHelper eh = new ExcelHelper(filePathName))
                {
                    // Writes the whole table to "Sheet1" with the flag false and an empty final
                    // argument; disposing the helper at the end of the block releases the file.
                    eh.DataTableToExcel(dataTable, "Sheet1", false, "");
                }
                // The result is true whenever DataTableToExcel returns without throwing.
                return flag;
            }
            catch (Exception e)
            {
                throw;
            }

        }
        #endregion

        #region 处理实体类的字段

        /// <summary>
        /// 获取实体类的属性值
        /// </summary>
        /// <typeparam name="T">实体模型</typeparam>
        /// <param name="model">实体对象</param>
        /// <param name="propertyName">属性名称</param>
        private static object GetModelPropertyValue<T>(T model, string propertyName)
        {
            // The property is looked up on the runtime type of model on every call, not on T.
            PropertyInfo info = model.GetType().GetProperty(propertyName);
            var dynamicGet = DynamicEmitCalls.GetPropertyGetter(info);

            // Without a getter, null is returned, and the cell is left empty after any converter
            // has run.
            if (null == dynamicGet)
            {
                return null;
            }

            object objVal = dynamicGet(model);

            return objVal;
        }

        /// <summary>
        /// 设置实体类的属性值
        /// </summary>
        /// <typeparam name="T">实体模型</typeparam>
        /// <param name="model">实体对象</param>
        /// <param name="propertyName">属性名称</param>
        /// <param name="value">值</param>
        private static void SetModelPropertyValue<T>(T model, string propertyName, object value)
        {
            //用反射动态给属性赋值
            if (value == null || value == DBNull.Value) { return; }

            // Because null and DBNull return early above, an empty cell leaves the property at
            // whatever value the constructor gave it.
            PropertyInfo info = model.GetType().GetProperty(propertyName);
            var dynamicSet = DynamicEmitCalls.GetPropertySetter(info);

            // When no setter can be obtained, the value is dropped silently and no message is
            // raised.
            if (null == dynamicSet)
            {
                return;
            }

            dynamicSet(model, value);
        }

        #endregion

        #endregion
    }
}
