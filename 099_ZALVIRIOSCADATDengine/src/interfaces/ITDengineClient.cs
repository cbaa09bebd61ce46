using ZALVIRIO.SCADA.TDengine.Entities;
using ZALVIRIO.SCADA.DataHelper.Entities;
using System.Collections.Generic;
using System.Net.Http;

namespace ZALVIRIO.SCADA.TDengine.interfaces
{
    /// <summary>
    /// Operations on databases and tables of the time-series store; booleans report whether the
    /// operation succeeded.
    /// </summary>
    public interface ITDengineClient
    {
        /// <summary>
        /// 删除表
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="measurement"></param>
        /// <returns></returns>
        bool DropMeasurement(string dbName, string measurement);

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool CreateDatabaseIfNotExist(string name);

        /// <summary>
        /// Creates the named database using the given number of hours.
        /// </summary>
        bool CreateDatabaseWithElapsedHours(string dbName,int hours);


    
        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool DropDatabase(string name);

        /// <summary>
        /// 列出数据库
        /// </summary>
        /// <returns></returns>
        List<string> ShowDatabases();

        /// <summary>
        /// 列出库下所有表
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        List<string> ShowMeasurements(string dbName);


        /// <summary>
        /// 读取表结构
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="tableName"></param>
        /// <param name="rpName"></param>
        /// <returns></returns>
        Dictionary<string, Dictionary<string, ColumnDataType>>
            ShowFieldKeys(string dbName, string tableName, string rpName);


        /// <summary>
        /// 读取某个库下所有的表和字段名以及类型
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        Dictionary<string, List<string>> ShowTagKeys(string dbName); 
    }


}
