/*
 * Loads and saves an object model as a JSON file with a .bak copy beside it. Load tries the main
 * file and then the .bak file through CanLoad, which leaves its result in _model. Save copies the
 * existing file to .bak, writes the model, reads the file back to check it, and on a mismatch
 * restores the backup and throws. IsEncrypt picks the JsonHelper overload used for writing and the
 * one tried first for reading.
 */
using System;
using System.IO;
using System.Text;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.Repository
{
    public class JsonRepository : IRepository
    {
        /// <summary>
        /// CanLoad fills this slot; Load copies it into Model only after a successful read.
        /// </summary>
        private object _model;

        public string FilePath { get; set; }

        public object Model { get; set; }

        public bool IsEncrypt { get; set; }

        public JsonRepository()
        {
        }

        public JsonRepository(string fileFullPath)
        {
            FilePath = fileFullPath;
        }

        public JsonRepository(string fileFullPath, object model, bool isEncrypt = false)
        {
            FilePath = fileFullPath;
            Model = model;
            IsEncrypt = isEncrypt;
        }

        /// <summary>
        /// If neither file exists or both fail to read, Model keeps its previous value and no error
        /// is raised.
        /// </summary>
        public void Load(Type type)
        {
            if (string.IsNullOrEmpty(FilePath))
            {
                throw new ArgumentNullException("File full path is empty");
            }

            var bakFilePath = FilePath + ".bak";
            if (File.Exists(FilePath))
            {
                if (CanLoad(FilePath, type))
                {
                    // Returning here stops the .bak file from replacing a good result from the
                    // main file.
                    Model = _model;
                    return;
                }
            }

            if (File.Exists(bakFilePath))
            {
                if (CanLoad(bakFilePath, type))
                {
                    Model = _model;
                }
            }
        }

        /// <summary>
        /// Both overloads are tried, the one matching IsEncrypt first; for example, with IsEncrypt
        /// false, a file that fails the plain read is retried with the four-argument overload.
        /// Returns false only when both throw, and failures are logged only when IsEncrypt is
        /// false.
        /// </summary>
        private bool CanLoad(string fileName, Type type)
        {
            var result = true;
            if (IsEncrypt)
            {
                try
                {
                    _model = JsonHelper.JsonDeserializeFromFile(fileName, type, Encoding.UTF8, "");
                }
                catch (Exception)
                {
                    result = false;
                }

                if (result)
                {
                    return true;
                }

                try
                {
                    _model = JsonHelper.JsonDeserializeFromFile(fileName, type, Encoding.UTF8);
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }

                return result;
            }

            try
            {
                _model = JsonHelper.JsonDeserializeFromFile(fileName, type, Encoding.UTF8);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                result = false;
            }

            if (result)
            {
                return true;
            }

            try
            {
                _model = JsonHelper.JsonDeserializeFromFile(fileName, type, Encoding.UTF8, "");
                result = true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                result = false;
            }

            return result;
        }

        public void Save()
        {
            var fileInfo = Path.GetFullPath(FilePath);
            var backFileInfo = fileInfo + ".bak";
            var dirName = Path.GetDirectoryName(backFileInfo);
            string json = null;
            try
            {
                if (dirName != null && !Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }

                try
                {
                    if (File.Exists(fileInfo))
                    {
                        // The current file becomes the .bak before writing, so a failed write can
                        // be rolled back; if the copy fails, the save stops with a wrapped
                        // message.
                        File.Copy(fileInfo, backFileInfo, true);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("保存文件" + fileInfo + "失败，复制配置文件备份出错：" + e.Message);
                }

                if (IsEncrypt)
                {
                    json = JsonHelper.JsonSerializeToFile(Model, fileInfo, Encoding.UTF8, "");
                }
                else
                {
                    json = JsonHelper.JsonSerializeToFile(Model, fileInfo, Encoding.UTF8);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message + Environment.NewLine + e.StackTrace);
                // Every failure above is logged with its stack trace and thrown again, so the
                // check below runs only after a write that did not throw.
                throw e;
            }

            if (File.Exists(fileInfo))
            {
                // The file is compared with the JSON the helper returned; on a match the .bak is
                // deleted, so after a successful save only the main file remains.
                if (json != null && File.ReadAllText(fileInfo) == json)
                {
                    File.Delete(backFileInfo);
                    return;
                }
                else
                {
                    // The written file is removed and the backup, if any, is copied back before
                    // throwing; with no earlier file, nothing takes its place.
                    File.Delete(fileInfo);
                    if (File.Exists(backFileInfo))
                    {
                        File.Copy(backFileInfo, fileInfo, true);
                    }

                    throw new Exception(fileInfo + "save failed");
                }
            }

            // Reaching this line means the write left no file at all.
            throw new Exception(fileInfo + "save failed");
        }
    }
}
