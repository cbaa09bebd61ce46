/*
 * Packs a directory tree into a zip archive, written either to a file or to a memory stream, and
 * unpacks archives from a file or a stream into a folder, with optional passwords, using
 * SharpZipLib. Both packing methods set up a ZipOutputStream and pass it to the recursive
 * CompressFolder, which names each entry by cutting a fixed-length prefix off the file path. Both
 * unpacking methods send every entry name through GetEntryPath, which throws when the name would
 * resolve outside the output folder. The class also copies directory trees with a caller-supplied
 * skip filter and reads or writes whole files as byte arrays.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZALVIRIO.SCADA.Helper.ZipHelper
{
    public static class StreamCompress
    {

        /// <summary>
        /// 压缩文件
        /// </summary>
        ///  <param name="outPathname">要生成的压缩文件</param>
        /// <param name="folderName">需要压缩文件所在目录</param>
        /// <param name="password">压缩密码</param>
        public static void ZipFile(string outPathname, string folderName, string password = null)
        {

            ZipOutputStream zipStream = new ZipOutputStream(File.Create(outPathname));
            // Level 3 on the 0 to 9 deflate scale trades some archive size for speed.
            zipStream.SetLevel(3);
            // A null password leaves the entries unencrypted.
            zipStream.Password = password;
            // folderOffset is the number of leading characters to strip from each file path to get
            // its entry name. Example: "C:\pack" has 7 characters, so offset 8 turns
            // "C:\pack\a\b.txt" into "a\b.txt", which CleanName stores as "a/b.txt". Only a
            // trailing backslash is recognised; a trailing '/' still adds 1 and cuts the first
            // letter of each name.
            int folderOffset = folderName.Length + (folderName.EndsWith("\\") ? 0 : 1);
            CompressFolder(folderName, zipStream, folderOffset);

            // IsStreamOwner makes Close also close the FileStream from File.Create, which finishes
            // the archive on disk.
            zipStream.IsStreamOwner = true;
            zipStream.Close();

        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="folderName">需要压缩文件所在目录</param>
        /// <param name="password">压缩密码</param>
        public static MemoryStream ZipStream(string folderName, string password = null)
        {
            // The archive is built in memory, so its whole size is held in RAM.
            MemoryStream outStream = new MemoryStream();
            using (ZipOutputStream zipStream = new ZipOutputStream(outStream))
            {
                zipStream.SetLevel(3);
                zipStream.Password = password;
                int folderOffset = folderName.Length + (folderName.EndsWith("\\") ? 0 : 1);
                CompressFolder(folderName, zipStream, folderOffset);

                // Setting IsStreamOwner to false keeps the MemoryStream open after the zip stream
                // writes its central directory and closes. The stream is returned with Position at
                // its end, so a reader must rewind it first.
                zipStream.IsStreamOwner = false;
                zipStream.Close();
            }

            return outStream;
        }

        /// <summary>
        /// 递归压缩文件夹方法
        /// </summary>
        /// <param name="path">压缩文件夹路径</param>
        /// <param name="zipStream">zip输出流</param>
        /// <param name="folderOffset">根路径长度</param>
        private static void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
        {
            // A folder's files are added before its subfolders are visited. Only files become
            // entries, so a folder with no files anywhere below it is not stored and is not
            // recreated on extraction.
            foreach (string filename in Directory.GetFiles(path))
            {
                FileInfo fi = new FileInfo(filename);

                // IsUnicodeText marks the name as UTF-8 so that non-ASCII file names survive. Each
                // entry keeps the file's last write time and size.
                ZipEntry entry = new ZipEntry(ZipEntry.CleanName(filename.Substring(folderOffset))) { IsUnicodeText = true};
                entry.DateTime = fi.LastWriteTime;
                entry.Size = fi.Length;

                zipStream.PutNextEntry(entry);

                byte[] buffer = new byte[4096];
                using (FileStream streamReader = File.OpenRead(filename))
                {
                    // Copies the file into the current entry through a 4096-byte buffer;
                    // CloseEntry finishes the entry before the next PutNextEntry.
                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(streamReader, zipStream, buffer);
                }
                zipStream.CloseEntry();
            }
            foreach (string folder in Directory.GetDirectories(path))
            {
                CompressFolder(folder, zipStream, folderOffset);
            }
        }

        /// <summary>
        ///  解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="archiveFilenameIn">待解压的文件</param>
        /// <param name="outFolder">指定解压目录</param>
        /// <param name="password">密码</param>
        public static void ExtractZipFile(string archiveFilenameIn, string outFolder, string password = null)
        {
            // ZipFile here is SharpZipLib's archive class, not the ZipFile method above.
            ZipFile zf = null;
            try
            {
                zf = new ZipFile(File.OpenRead(archiveFilenameIn));
                // An empty password is treated the same as no password.
                if (!string.IsNullOrEmpty(password))
                {
                    zf.Password = password;
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    // Only file entries are extracted; folders are created as needed from the file
                    // paths.
                    if (!zipEntry.IsFile)
                    {
                        continue;           // Ignore directories
                    }
                    String entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];     // 4K is optimum
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    // Every name is checked by GetEntryPath, so an entry such as "../x" stops the
                    // whole extraction with InvalidDataException, and files already written stay
                    // on disk. File.Create below replaces any existing file with the same name.
                    String fullZipToPath = GetEntryPath(outFolder, entryFileName);
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                    // of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }


        /// <summary>
        ///  解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="zipStream">待解压的数据流</param>
        /// <param name="outFolder">指定解压目录</param>
        /// <param name="password">密码</param>
        public static void UnzipFromStream(Stream zipStream, string outFolder, string password = null)
        {
            // Reads entries in stream order and needs no seekable stream. The ZipInputStream is
            // never closed here, so disposing zipStream stays with the caller.
            ZipInputStream zipfiles = new ZipInputStream(zipStream);
            // A null password means the entries are read as unencrypted.
            zipfiles.Password = password;
            ZipEntry theEntry = zipfiles.GetNextEntry();
            while (theEntry != null)
            {
                String entryFileName = theEntry.Name;

                byte[] buffer = new byte[4096];     // 4K is optimum

                String fullZipToPath = GetEntryPath(outFolder, entryFileName);
                string directoryName = Path.GetDirectoryName(fullZipToPath);
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(directoryName);
                }

                // A directory entry has a name ending in '/', which leaves an empty file name. Its
                // folder was already created above, so the entry is skipped.
                if (System.IO.Path.GetFileName(fullZipToPath).Length == 0)
                {
                    theEntry = zipfiles.GetNextEntry();
                }
                else
                {

                    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                    // of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        // Copy reads only the current entry's data, up to its end, and
                        // GetNextEntry then moves to the following entry.
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipfiles, streamWriter, buffer);
                    }
                    theEntry = zipfiles.GetNextEntry();
                }

            }
        }


        /// <summary>
        /// 组合解压目录与条目名，并确认结果位于解压目录之内
        /// </summary>
        private static string GetEntryPath(string outFolder, string entryFileName)
        {
            string fullZipToPath = Path.Combine(outFolder, entryFileName);
            // An empty outFolder means the current directory. The base gets a trailing separator
            // so that "/data/out2/x" is not accepted as lying inside "/data/out".
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(outFolder) ? "." : outFolder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(string.IsNullOrEmpty(fullZipToPath) ? "." : fullZipToPath);
            // An entry that resolves to the output folder itself, such as ".", is allowed.
            if (!fullPath.EndsWith(Path.DirectorySeparatorChar.ToString()) && string.Equals(fullPath + Path.DirectorySeparatorChar, baseFolder, Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
            {
                return fullZipToPath;
            }
            // Case is ignored only where the separator is a backslash. Example: outFolder
            // "/data/out" with entry "../etc/x" resolves to "/data/etc/x", which lacks the prefix
            // "/data/out/", so it throws. "sub/a.txt" resolves to "/data/out/sub/a.txt" and
            // passes. Path.Combine returns a rooted entry name unchanged, so absolute names are
            // caught here too.
            if (!fullPath.StartsWith(baseFolder, Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
            {
                throw new InvalidDataException("Zip entry is outside the target folder: " + entryFileName);
            }
            return fullZipToPath;
        }


        #region 复制文件夹])

        /// <summary> 
        /// 拷贝文件夹 
        /// </summary> 
        /// <param name="sourceDir">原文件夹</param> 
        /// <param name="targetDir">目标文件夹</param>
        /// <param name="overwrite">是否覆盖已存在的目标文件夹中的文件</param> 
        /// <param name="filter">过滤复制文件</param>
        public static void CopySourceDirToTargetDir(string sourceDir, string targetDir, bool overwrite = true, Func<string, bool> filter = null)
        {
            // A missing source folder or a null target throws ArgumentException with no message.
            if (!Directory.Exists(sourceDir) || targetDir == null)
                throw new ArgumentException();

            // overwrite decides for the whole target. True deletes it with all its contents and
            // starts empty; false returns at once without copying anything.
            if (Directory.Exists(targetDir))
            {
                if (overwrite)
                {
                    Directory.Delete(targetDir, true);
                    Directory.CreateDirectory(targetDir);
                }
                else
                    return;
            }
            else
            {
                Directory.CreateDirectory(targetDir);
            }
            LoopCopy(new DirectoryInfo(sourceDir), targetDir, filter);
        }

        /// <summary>
        /// 拷贝文件夹 
        /// </summary>
        /// <param name="sourceDirInfo">原文件夹信息</param>
        /// <param name="targetDir">目标文件夹</param>
        /// <param name="filter">过滤复制文件</param>
        private static void LoopCopy(DirectoryInfo sourceDirInfo, string targetDir, Func<string, bool> filter = null)
        {
            //复制所有文件夹
            foreach (DirectoryInfo subDir in sourceDirInfo.GetDirectories())
            {
                string targetsubDir = Path.Combine(targetDir, subDir.Name);
                // The filter receives the target path, not the source path, and a true result
                // means skip. A skipped folder is skipped with everything inside it.
                if (filter != null && filter.Invoke(targetsubDir))
                    continue;
                Directory.CreateDirectory(targetsubDir);
                LoopCopy(subDir, targetsubDir, filter);
            }
            //复制所有文件
            foreach (FileInfo subFile in sourceDirInfo.GetFiles())
            {
                string targetsubFile = Path.Combine(targetDir, subFile.Name);
                if (filter != null && filter.Invoke(targetsubFile))
                    continue;
                // CopyTo is called without overwrite, relying on the target having been emptied or
                // newly created by CopySourceDirToTargetDir.
                subFile.CopyTo(targetsubFile);
            }
        }

        #endregion


        #region 文件的读取，写入等操作





        /// <summary>
        /// 读取文件转换为byte
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static byte[] FileToBytes(string path)
        {
            // A missing file yields an empty array, the same result as an empty file.
            if (!File.Exists(path))
            {
                return new byte[0];
            }

            FileInfo fi = new FileInfo(path);
            // The buffer is sized to the file length and filled by a single Read call.
            byte[] buff = new byte[fi.Length];

            FileStream fs = fi.OpenRead();
            fs.Read(buff, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            return buff;

        }

        /// <summary>
        /// 写入byte
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="savepath"></param>
        /// <param name="fileName"></param>
        public static void BytesToFile(byte[] buff, string savepath, string fileName)
        {
            try
            {
                // Creates the folder when needed, and deletes an existing file so that
                // FileMode.CreateNew below does not fail on it.
                if (!Directory.Exists(savepath)) //判断是否存在
                {
                    Directory.CreateDirectory(savepath); //创建新路径
                }

                string filePath = Path.Combine(savepath, fileName);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                System.Diagnostics.Process p = new System.Diagnostics.Process();
                FileStream fs = new FileStream(filePath, FileMode.CreateNew);
                BinaryWriter bw = new BinaryWriter(fs);
                // Writes the whole array. A null buff throws, and the catch rethrows the exception
                // unchanged.
                bw.Write(buff, 0, buff.Length);
                bw.Close();
                fs.Close();
                fs.Dispose();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 将一个byte[]数组直接写入文件
        /// </summary>
        /// <param name="pReadByte">二进制流</param>
        /// <param name="fileName">要写出的文件名</param>
        public static bool WriteByteToFile(byte[] pReadByte, string fileName)
        {
            FileStream fs = null;
            try
            {
                if (File.Exists(fileName) == false)
                {
                    File.Create(fileName).Close();
                }
                // FileMode.Create truncates an existing file, so the new bytes replace its
                // contents entirely.
                fs = new FileStream(fileName, System.IO.FileMode.Create);
                fs.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                // Any exception, including a null array or a missing folder, becomes a false
                // result; the finally block still closes the stream if it was opened.
                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return true;
        }

        #endregion
    }
}
