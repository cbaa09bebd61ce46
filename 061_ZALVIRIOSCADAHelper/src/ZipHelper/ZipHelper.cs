/*
 * Builds and reads zip archives with SharpZipLib, using the ZipKey constant as the password when
 * asked. The public Compress overloads open a ZipOutputStream and pass it to the private recursive
 * Compress. That method walks a directory tree and writes each file as one entry, named by its
 * path relative to the chosen root. SearchZip lists entry names, and UnZip extracts either
 * everything or only the entries under given folder prefixes. The Decompress variants extract into
 * a target folder. The three-argument one keeps subfolders and reports a .sproj path; the others
 * put every file into a single folder. UnZip and the three-argument Decompress check each output
 * path with IsInsideDirectory before writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Linq;

namespace ZALVIRIO.SCADA.Helper.ZipHelper
{
    public class ZipHelper
    {
        //解压密码
        public const string ZipKey = "<zip-password>";

        /// <summary>
        /// c#压缩文件夹解压缩
        /// filter
        /// 使用例  var result = t => { FileInfo fileInfo; return File.Exists(t) && (fileInfo = new FileInfo(t)) != null && new[] {".txt", ".config"}.Contains(fileInfo.Extension); };
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="outPath">目标输出的文件路径（含文件名）</param>
        /// <param name="isNeedOutermostFolder">需要最外面的文件夹</param>
        /// <param name="usePassword"></param>
        /// <param name="filter">压缩过程中需要过滤掉的文件</param>
        public static void Compress(string filePath, string outPath, bool isNeedOutermostFolder, bool usePassword = true, Func<string, bool> filter = null)
        {
             
            // File.Create creates outPath or truncates an existing file. Level 6 is a middle
            // Deflate setting on the 0 (store) to 9 (smallest) scale.
            using (var zipStream = new ZipOutputStream(File.Create(outPath)))
            {
                zipStream.SetLevel(6);
                // For example, filePath "C:/data/photos" containing a.jpg gives an entry under
                // "photos" when this is true, and a bare "a.jpg" at the archive root when false.
                if (isNeedOutermostFolder)
                {
                    //需要最外面的文件夹 举例如下
                    //如：C:/Users/Desktop/个人信息/传说中的照片/永远微笑/照片/这张照片不错.jpg
                    //解压缩时会多出 永远微笑/照片 二级目录 
                    var outermostName = Path.GetFileName(filePath);
                    Compress(filePath, outermostName, zipStream, usePassword, filter);
                }
                else
                {
                    //不想要最外面的文件夹 举例如下
                    //如：C:/Users/Desktop/个人信息/传说中的照片/永远微笑/照片/这张照片不错.jpg
                    //解压缩时会多出 永远微笑/照片 二级目录 
                    Compress(filePath, null, zipStream, usePassword, filter);
                }
                // Finish writes the archive's central directory, which holds the entry list that
                // readers rely on.
                zipStream.Finish();
                zipStream.Close();
                
            }
        }
        /// <summary>
        /// 多文件夹压缩
        /// </summary>
        /// <param name="dirList">文件夹列表</param>
        /// <param name="outPath">目标输出的文件路径（含文件名）</param>
        /// <param name="usePassword">是否使用密码</param>
        public static void Compress(IEnumerable<string> dirList, string outPath, bool usePassword = true)
        {
            using (var zipStream = new ZipOutputStream(File.Create(outPath)))
            {
                zipStream.SetLevel(6);
                foreach (var path in dirList)
                {
                    Compress(path, Path.GetFileName(path), zipStream, usePassword);
                }
                zipStream.Finish();
                zipStream.Close();
            }
        }
        /// <summary>
        /// outPathName is the entry-name prefix for this level; null or empty means entries sit at
        /// the archive root. The same stream is shared by every recursion level, so entries are
        /// appended in walk order.
        /// </summary>
        private static void Compress(string source, string outPathName, ZipOutputStream s, bool usePassword, Func<string, bool> filter = null)
        {
            string[] filesAndDirs = Directory.GetFileSystemEntries(source);
            s.SetLevel(6);
            // The password is set on the shared stream, so entries written afterwards are
            // encrypted with ZipKey. When usePassword is false, the stream's password is left
            // unchanged.
            if (usePassword) s.Password = ZipKey;


            foreach (var tmpFile in filesAndDirs)
            {
                // filter gets the full path, and returning true skips that path. For a directory,
                // this skips its whole subtree, since the recursion is never entered.
                if (filter != null && filter(tmpFile)) continue;

                string Files;
                if (!string.IsNullOrEmpty(outPathName))
                {
                    Files = Path.Combine(outPathName, Path.GetFileName(tmpFile));
                }
                else
                {
                    Files = Path.GetFileName(tmpFile);
                }

                // Directories get no entry of their own, so an empty folder leaves nothing in the
                // archive.
                if (Directory.Exists(tmpFile))
                {
                    Compress(tmpFile, Files, s, usePassword, filter);
                }
                else
                {
                    using (var file = File.OpenRead(tmpFile))
                    {

                        // The whole file is read into memory before its entry is written. The
                        // entry's timestamp is the moment of compression, not the file's own time.
                        var buffer = new byte[file.Length];
                        file.Read(buffer, 0, buffer.Length);
                        var entry = new ZipEntry(Files) { IsUnicodeText = true, DateTime = DateTime.Now, Size = file.Length };
                        file.Close();
                        file?.Dispose();
                       
                        s.PutNextEntry(entry);
                        s.Write(buffer, 0, buffer.Length);
                    }
                }
            }
        }

        /// <summary>
        /// 查询压缩包
        /// </summary>
        /// <param name="zipFilePath">压缩文件绝对路径</param>
        /// <param name="usePassword">是否使用密码</param>
        /// <returns></returns>
        public static List<string> SearchZip(string zipFilePath, bool usePassword = true)
        {
            // Only an exact empty string is rejected here. A null path reaches File.Exists, which
            // returns false, so FileNotFoundException is thrown.
            if (zipFilePath == string.Empty)
            {
                throw new Exception("压缩文件不能为空！");
            }

            //压缩文件不存在
            if (!File.Exists(zipFilePath))
            {
                throw new FileNotFoundException("压缩文件不存在！");
            }

            var list = new List<string>();

            using (var zipStream = new ZipInputStream(File.OpenRead(zipFilePath)))
            {
                if (usePassword) zipStream.Password = ZipKey;
                
                ZipEntry theEntry;
                // Only names are collected, in archive order. No entry data is written anywhere.
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    list.Add(theEntry.Name);
                }
            }

            return list;
        }

        /// <summary>
        /// 解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="zipFilePath">待解压的文件绝对路径</param>
        /// <param name="unZipDir">解压路径</param>
        /// <param name="usePassword">是否使用密码</param>
        /// <param name="list">需要解压的文件列表(目录结尾带"/",如:"123/")，为空时为全部解压</param>
        public static void UnZip(string zipFilePath, string unZipDir, bool usePassword = true, IEnumerable<string> list = null)
        {

            if (zipFilePath == string.Empty)
            {
                throw new Exception("压缩文件不能为空！");
            }

            //压缩文件不存在
            if (!File.Exists(zipFilePath))
            {
                throw new FileNotFoundException("压缩文件不存在！");
            }

            // For example, a list item "cfg\\sub" becomes "cfg/sub/". That matches the entry
            // "cfg/sub/a.txt" but not "cfg/subway.txt".
            if (list != null)
            {
                // Filter prefixes are given "/" separators and a trailing "/"; entry names are
                // compared with "/" separators too.
                list = list.Select(l => l.Replace('\\', '/')).Select(l => l.EndsWith("/") ? l : l + "/");
            }

            //解压文件夹为空时默认与压缩文件同一级目录下，跟压缩文件同名的文件夹 
            if (unZipDir == string.Empty)
            {
                // For example, "D:\\pkg\\data.zip" becomes "D:\\pkg\\data", a folder beside the
                // archive.
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            }
            // The trailing "/" lets entry names be appended by plain concatenation below.
            if (!unZipDir.EndsWith("/"))
            {
                unZipDir += "/";
            }

            if (!Directory.Exists(unZipDir))
            {
                Directory.CreateDirectory(unZipDir);
            }

            using (var zipStream = new ZipInputStream(File.OpenRead(zipFilePath)))
            {
                ZipEntry theEntry;

                while ((theEntry = zipStream.GetNextEntry()) != null) //读取压缩文件的每一个文件(夹)
                {
                    //存在解压列表且不存在于该列表
                    if (list != null && list.All(l => !theEntry.Name.Replace('\\', '/').StartsWith(l)))
                    {
                        continue;
                    }

                    // Entries whose resolved path leaves unZipDir, such as names with "../"
                    // segments, are skipped without an error.
                    if (!IsInsideDirectory(unZipDir, unZipDir + theEntry.Name))
                    {
                        continue;
                    }

                    var dirName = Path.GetDirectoryName(theEntry.Name);
                    var fileName = Path.GetFileName(theEntry.Name);
                    if (!string.IsNullOrEmpty(dirName))
                    {
                        Directory.CreateDirectory(unZipDir + dirName);
                    }

                    // Folder entries end in "/", so their file name is empty and only the
                    // directory is created for them.
                    if (fileName != string.Empty)
                    {
                        using (var streamWriter = File.Create(unZipDir + theEntry.Name))
                        {
                            int size;
                            byte[] data = new byte[2048];

                            while (true)
                            {
                                if (usePassword) zipStream.Password = ZipKey;

                                // Reads at most 2048 bytes per pass. Read returns 0 at the end of
                                // the current entry, not the end of the archive.
                                size = zipStream.Read(data, 0, data.Length);
                                if (size <= 0)
                                {
                                    break;
                                }
                                streamWriter.Write(data, 0, size);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解压功能
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        public static bool Decompress(string sourceFile, string targetPath, out string oldfilePath)
        {
            string filepath = null;
            if (!File.Exists(sourceFile))
            {
                // There is no UI to show the message on; the false result reports the missing file.
                oldfilePath = filepath;
                return false;
            }
               
            if (!File.Exists(targetPath))
            {
                // CreateDirectory returns without error when the folder already exists.
                Directory.CreateDirectory(targetPath);
            }
               
            // No one is asked before overwriting: existing files under targetPath are replaced.
            using (var zipStream = new ZipInputStream(File.OpenRead(sourceFile)))
            {
                ZipEntry theEntry;                                              //定义条目
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    // GetDirectoryName gives "" for a top-level entry such as "a.txt", so tempPath
                    // is then targetPath itself. The throw covers only a null result.
                    string tempPath = Path.Combine(targetPath, Path.GetDirectoryName(theEntry.Name) ?? throw new InvalidOperationException());
                    string filePath = Path.Combine(tempPath, Path.GetFileName(theEntry.Name) ?? throw new InvalidOperationException());
                    // Both the folder and the file path must resolve inside targetPath. An entry
                    // failing either check is skipped entirely and creates nothing.
                    if (!IsInsideDirectory(targetPath, tempPath) || !IsInsideDirectory(targetPath, filePath))
                    {
                        continue;
                    }
                    // Paths are compared as found. If several .sproj entries exist, the last one
                    // in archive order wins.
                    if (Path.GetExtension(filePath) == ".sproj")
                    {
                         filepath = filePath;
                    }                    
                    if (tempPath.Length > 0)                                    //判断文件目录是否存在
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                    if (theEntry.IsFile)
                    {
                        // ZipKey is always applied here; this overload has no usePassword switch.
                        zipStream.Password = ZipKey;
                        using (var streamWriter = File.Create(filePath))        //定义解压文件目录
                        {
                            var size = 4096;
                            var data = new byte[4096];             //循环从zip包中读取文件到本地
                            while (true)
                            {
                                size = zipStream.Read(data, 0, data.Length);
                                if (size <= 0)
                                {
                                    break;
                                }          //文件写入完成跳出循环
                                streamWriter.Write(data, 0, size);              //把读出来的文件写入硬盘
                            }
                        }
                    }
                }
            }
            oldfilePath = filepath;
            return true;
        }
        /// <summary>
        /// 解压功能
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        public static bool Decompress(string sourceFile, string targetPath)
        {
            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException($"未能找到文件 '{sourceFile}' ");
            }

            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }

            using (var zipStream = new ZipInputStream(File.OpenRead(sourceFile)))
            {
                ZipEntry theEntry;                                              //定义条目
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    var tempPath = targetPath + "\\";
                    string filePath = tempPath + Path.GetFileName(theEntry.Name);
                    if (tempPath.Length > 0)                                    //判断文件目录是否存在
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                    if (theEntry.IsFile)
                    {
                        using (var streamWriter = File.Create(filePath))        //定义解压文件目录
                        {
                            var size = 4096;
                            var data = new byte[4096];             //循环从zip包中读取文件到本地
                            while (true)
                            {
                                zipStream.Password = ZipKey;
                               
                                size = zipStream.Read(data, 0, data.Length);
                                if (size <= 0) { break; }          //文件写入完成跳出循环
                                streamWriter.Write(data, 0, size);              //把读出来的文件写入硬盘
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 解压功能
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="targetPath"></param>
        /// <param name="outFileName"></param>
        /// <returns></returns>
        public static bool DecompresswithOutFile(string sourceFile, string targetPath, out string outFileName)
        {
            string outfilename = "";
            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException($"未能找到文件 '{sourceFile}' ");
            }

            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }

            using (var zipStream = new ZipInputStream(File.OpenRead(sourceFile)))
            {
                ZipEntry theEntry;                                              //定义条目
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    outfilename = Path.GetFileNameWithoutExtension(sourceFile);
                    var tempPath = targetPath + "\\" + Path.GetFileNameWithoutExtension(sourceFile) + "\\";
                    string filePath = tempPath + Path.GetFileName(theEntry.Name);
                    if (tempPath.Length > 0)                                    //判断文件目录是否存在
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                    if (theEntry.IsFile)
                    {
                        using (var streamWriter = File.Create(filePath))        //定义解压文件目录
                        {
                            var size = 4096;
                            var data = new byte[4096];             //循环从zip包中读取文件到本地
                            while (true)
                            {
                                zipStream.Password = ZipKey;
                                          
                                size = zipStream.Read(data, 0, data.Length);
                                if (size <= 0) { break; }          //文件写入完成跳出循环
                                streamWriter.Write(data, 0, size);              //把读出来的文件写入硬盘
                            }
                        }
                    }
                }
            }
            outFileName = outfilename;
            return true;
        }

        /// <summary>
        /// Compares full paths case-insensitively after both are forced to end in the separator. So
        /// a base of "C:\\out" accepts "C:\\out\\a.txt" and "C:\\out" itself, but rejects
        /// "C:\\output\\a.txt" and "C:\\out\\..\\x". An empty or null base means the current
        /// directory.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            var separator = Path.DirectorySeparatorChar.ToString();
            var fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!fullBase.EndsWith(separator))
            {
                fullBase += separator;
            }
            var fullPath = Path.GetFullPath(path);
            if (!fullPath.EndsWith(separator))
            {
                fullPath += separator;
            }
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }
    }
}
