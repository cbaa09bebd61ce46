/*
 * Keeps a JSON-backed list of parse positions, one per CSV path. The constructor loads it,
 * UpdateRow changes it and only Save writes it back. Records whose ParseTime is not newer than
 * five days ago are dropped on load and after each update, so the next Save removes them from the
 * file.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IO.ZHENGBEI.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.ZHENGBEI.Service
{
    public class FileParsePositionService
    {
        public List<FileParsePosition> ParsePositionLst { get; set; }
        public string PositionFilePath { get; set; }

        public FileParsePositionService(string fileFolder, string fileName)
        {
            var filePath = Path.Combine(fileFolder, fileName);
            // Only the end of the combined path is checked, and the match is case-sensitive, so a
            // name ending in .JSON is rejected.
            var regex = new Regex(@"[.]json$");
            bool isMatch = regex.IsMatch(filePath);

            if (filePath.Length == 0 || !isMatch)
            {
                throw new ArgumentException("仅支持json格式文件:" + filePath);
            }
            PositionFilePath = filePath;

            // 如果不存在目录和文件，则创建
            if (!Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }

            if (!File.Exists(filePath))
            {
                // Close releases the handle from File.Create. The new empty file deserializes to
                // null, which the ?? below replaces with an empty list.
                File.Create(filePath).Close();
            }

            //读取文件并初始化ParsePositionLst
            var jsonStr = File.ReadAllText(filePath);
            this.ParsePositionLst = JsonConvert.DeserializeObject<List<FileParsePosition>>(jsonStr) ?? new List<FileParsePosition>();

            DelExpiryRecord();
        }

        public string GetCursorRowOrDate(string ID)
        {
            // Returns "row,time" for the first record with this ID, or just "," when there is
            // none. The time text uses the current culture and is parsed back by the device.
            return $"{ParsePositionLst?.FirstOrDefault(o => o.ID == ID)?.CursorRow},{ParsePositionLst?.FirstOrDefault(o => o.ID == ID)?.ParseTime}";
        }

        public void UpdateRow(FileParsePosition fileParsePosition)
        {
            var old = this.ParsePositionLst?.FirstOrDefault(o => o.ID == fileParsePosition.ID);
            if (old == null)
            {
                this.ParsePositionLst.Add(fileParsePosition);
            }
            else
            {
                // An existing record keeps its DeviceName; only the cursor and the time are
                // replaced.
                old.CursorRow = fileParsePosition.CursorRow;
                old.ParseTime = fileParsePosition.ParseTime;
            }
            DelExpiryRecord();
        }

        public void Save()
        {
            var json = JsonConvert.SerializeObject(ParsePositionLst, Formatting.Indented);
            new FileInfo(this.PositionFilePath).Directory.Create(); //如果不存在，先创建目录
            File.WriteAllText(PositionFilePath, json);
        }

        /// <summary>
        /// 清理过期记录
        /// </summary>
        private void DelExpiryRecord(int expiryDay = 5)
        {
            // Example: with expiryDay 5 and the current time at noon, a record survives only if
            // its ParseTime is after noon five days earlier.
            ParsePositionLst = this.ParsePositionLst?.Where(o => o.ParseTime > DateTime.Now.AddDays(-expiryDay)).ToList();
        }
    }
}
