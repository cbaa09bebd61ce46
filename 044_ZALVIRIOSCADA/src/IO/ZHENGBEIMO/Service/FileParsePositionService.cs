/*
 * Keeps resume positions for parsed CSV files in one JSON file, loading it at construction and
 * dropping records older than 500 days both on load and on every update. Callers read a position
 * with GetCursorRowOrDate and change it with UpdateRow; only Save writes the list back, so changes
 * made since the last Save are lost if the process ends first.
 */
using ZALVIRIO.SCADA.IO.ZHENGBEIMO.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.ZHENGBEIMO.Service
{
    public class FileParsePositionService
    {
        public List<FileParsePosition> ParsePositionLst { get; set; }

        public string PositionFilePath { get; set; }
        public FileParsePositionService(string fileFolder,string fileName)
        {
            var path = Path.Combine(fileFolder, fileName);
            #region 校验格式
            // The pattern is case-sensitive and anchored at the end, so "x.JSON" or "x.json.bak"
            // throws.
            Regex regex = new Regex("[.]json$");

            var result = regex.IsMatch(path);

            if (path.Length == 0 || !result)
            {
                throw new ArgumentException($"仅支持json格式文件:{path}");
            }

            PositionFilePath = path;

            if (!Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }

            if (!File.Exists(path))
                File.Create(path).Close();
            #endregion

          
            var jsonString = File.ReadAllText(path);

            // Deserializing an empty string yields null, so a brand-new file starts as an empty
            // list.
            ParsePositionLst = JsonConvert.DeserializeObject< List<FileParsePosition>>(jsonString)?? new List<FileParsePosition>();

            DelExpiryRecord(500);
        }

        /// <summary>
        /// 通过文件名获取游标行和解析时间，不存在时为空
        /// </summary>
        public string GetCursorRowOrDate(string ID)
        {
          // Returns "row,time" text; an unknown ID leaves both parts empty and yields just ",",
          // which the device turns into row 1.
          return $"{ParsePositionLst?.FirstOrDefault(o => o.ID == ID)?.CursorRow},{ParsePositionLst?.FirstOrDefault(o => o.ID == ID)?.ParseTime}";
        }

        public void UpdateRow(FileParsePosition fileParsePosition)
        {
            // IDs are compared as exact, case-sensitive strings, so the same file reached through
            // a differently written path gets a second record.
            var fileParse= ParsePositionLst?.FirstOrDefault(o => o.ID == fileParsePosition.ID);

            if (fileParse==null)
            {
                ParsePositionLst.Add(fileParsePosition);
            }
            else
            {
                fileParse.CursorRow= fileParsePosition.CursorRow;
                fileParse.ParseTime = fileParsePosition.ParseTime; 
            }

            // Pruning uses ParseTime, which the device takes from the CSV 时间 value, so a record
            // stamped with a date over 500 days old is removed right after being added.
            DelExpiryRecord(500);
        }


        public void Save()
        {
            var jsonString = JsonConvert.SerializeObject(ParsePositionLst, Formatting.Indented);
            // Recreates the folder if it was removed after construction, so the write does not
            // fail for a missing directory.
            new FileInfo(PositionFilePath).Directory.Create();
            File.WriteAllText(PositionFilePath, jsonString);
        }

        /// <summary>
        /// 删除过期记录
        /// </summary>
        private void DelExpiryRecord(int expiryDay=500)
        {
            ParsePositionLst= ParsePositionLst?.Where(o => o.ParseTime > DateTime.Now.AddDays(-expiryDay)).ToList();
        }
    }
}
