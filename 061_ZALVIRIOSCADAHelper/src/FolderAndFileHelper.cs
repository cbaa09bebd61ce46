/*
 * Copies directory trees with optional exclusions, and copies single files between local paths,
 * network shares and FTP servers. FolderAndFileHelper copies a folder recursively, skipping
 * entries whose normalized full path was listed for exclusion. It also connects to shares by
 * running net use on Windows or a bash mount command on Linux. FilePathInfo holds the source and
 * destination settings. HandleCopyFile opens the source through GetSourceStream, then the
 * destination through GetDestStream, streams the bytes between them, and finishes with Close. The
 * two Get methods rewrite SourceFileName and DestFileName into resolved paths and record mount
 * points and the FTP response in fields that Close later reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// 
    /// </summary>
    public class FolderAndFileHelper
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sourceDirPath"></param>
        /// <param name="destFolder"></param>
        /// <param name="excludePaths">用 “;”分隔的子文件（目录）的相对路径</param>
        /// <returns></returns>
        public static string CopyFolder(string sourceDirPath, string destFolder, string excludePaths = null)
        {
            // Keys are absolute paths in the same slash form the private overload builds for each
            // directory entry; that overload only calls ContainsKey, so the relative values are
            // not read. An entry that repeats after normalization is added once.
            Dictionary<string, string> dicExcludePaths = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(excludePaths))
            {
                // Split keeps empty pieces, so ";;logs;" yields empty strings, which the check
                // below skips.
                string[] arrStrPath = excludePaths.Split(';');
                if (arrStrPath != null && arrStrPath.Length > 0)
                {
                    foreach (string path in arrStrPath)
                    {
                        if (!string.IsNullOrEmpty(path))
                        {
                            string str = path.Replace("\\", "/").Trim();
                            // Example: sourceDirPath "C:\data" and entry "tmp\" give
                            // "C:\data\tmp/", then "C:/data/tmp/", and the loop below trims this
                            // to "C:/data/tmp". That matches the entry "C:\data\tmp" once it is
                            // normalized in the private overload. The match is an exact,
                            // case-sensitive string comparison, so an exclude entry must use the
                            // on-disk casing.
                            string combile = Path.Combine(sourceDirPath, str).Replace("\\", "/").Replace("//", "/").Trim();
                            while (combile.EndsWith("/"))
                            {
                                combile = combile.Remove(combile.Length - 1);
                            }
                            if (!dicExcludePaths.ContainsKey(combile))
                            {
                                dicExcludePaths.Add(combile, str);
                            }
                        }
                    }
                }
            }
            // Returns the path of the new copy, which is destFolder joined with the source
            // folder's name.
            return CopyFolder(sourceDirPath, destFolder, dicExcludePaths);
        }

        /// <summary>
        /// copy folder to ****/***/folder
        /// </summary>
        /// <param name="sourceFolder"> 源文件夹 </param>
        /// <param name="destFolder">要创建的文件夹</param>
        private static string CopyFolder(string sourceFolder, string destFolder, Dictionary<string, string> dicExcludePaths = null)
        {
            try
            {
                if (string.IsNullOrEmpty(sourceFolder))
                {
                    throw new Exception("sourceFolder is null or empty");
                }

                if (string.IsNullOrEmpty(destFolder))
                {
                    throw new Exception("destFolder is null or empty");
                }

                if (!System.IO.Directory.Exists(sourceFolder))
                {
                    throw new Exception("sourceFolder is not exist");
                }


                //创建文件夹
                string sourceFolderName = System.IO.Path.GetFileName(sourceFolder);
                // The copy goes into a child of destFolder named after the source folder: copying
                // "D:\src\app" to "E:\bak" produces "E:\bak\app". If sourceFolder ends with a
                // separator, GetFileName returns an empty string and destFolder itself becomes the
                // target.
                destFolder = System.IO.Path.Combine(destFolder, sourceFolderName);


                // An existing copy at the target is deleted with all its contents first, so the
                // result mirrors the source instead of merging into old files.
                if (System.IO.Directory.Exists(destFolder))
                {
                    System.IO.Directory.Delete(destFolder, true);
                }
                System.IO.Directory.CreateDirectory(destFolder); //表示在指定的路径中创建所有目录和子目录，除非它们已经存在。

                // Returns both files and subdirectories as full paths built on sourceFolder, in no
                // guaranteed order.
                string[] folders = System.IO.Directory.GetFileSystemEntries(sourceFolder);

                foreach (string folder in folders)
                {

                    // Normalized the same way as the exclude keys, so that paths written with
                    // backslashes can match.
                    string format_folder = folder.Replace("\\", "/").Replace("//", "/");
                    // A null dictionary excludes nothing. An excluded directory is skipped
                    // together with its whole subtree, because the recursion never enters it.
                    if (dicExcludePaths == null || !dicExcludePaths.ContainsKey(format_folder))
                    {
                        if (System.IO.Directory.Exists(folder))  //判断是不是文件夹
                        {
                            string newSourceFolder = System.IO.Path.Combine(destFolder, System.IO.Path.GetFileName(folder));
                            if (!System.IO.Directory.Exists(newSourceFolder))
                            {
                                System.IO.Directory.CreateDirectory(newSourceFolder);
                            }

                            // The recursive call is given the parent destFolder and appends the
                            // subfolder's name itself, which yields the path created just above.
                            // Because that path now exists, the call deletes and recreates it
                            // before filling it. The exclude keys are absolute, so they still
                            // match at any depth.
                            CopyFolder(folder, destFolder, dicExcludePaths);  //递归调用copyFolder函数，再次进行判断判断是不是文件夹
                        }
                        else //不是文件夹就进行文件复制
                        {
                            string destFile = System.IO.Path.Combine(destFolder, System.IO.Path.GetFileName(folder));

                            if (!System.IO.Directory.Exists(destFolder))
                            {
                                System.IO.Directory.CreateDirectory(destFolder);
                            }

                            // Overwrites any file with the same name, although after the earlier
                            // delete the target folder starts empty.
                            File.Copy(folder, destFile, true);
                        }
                    }
                }
                return destFolder;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// windows
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool ConnectShareFolder_Windows(string ip, string userName, string password)
        {
            bool result = false;

            Process p = new Process();
            try
            {
                p.StartInfo.FileName = "net.exe";

                // Builds net use \\<ip> /User:<name> "<password>" /PERSISTENT:NO, so the
                // connection is not restored at the next logon; only the password is quoted.
                p.StartInfo.Arguments = "use " + "\\\\" + ip
                    + " /User:" + userName + " \"" + password + "\" /PERSISTENT:NO";

                // Redirecting the standard streams requires UseShellExecute to be false.
                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardInput = true;

                p.StartInfo.RedirectStandardOutput = true;

                p.StartInfo.RedirectStandardError = true;

                p.StartInfo.CreateNoWindow = true;

                p.Start();

                // Closing stdin at once gives net.exe end-of-input if it prompts, instead of
                // leaving it waiting for a typed answer.
                p.StandardInput.Close();


                // Polls in one-second steps until the process ends.
                while (!p.HasExited)
                {
                    p.WaitForExit(1000);
                }


                // Success is judged only by stderr being empty; the exit code is not read.
                // Non-empty stderr becomes the message of the thrown exception, so this method
                // returns true or throws, never false.
                string shareerror = p.StandardError.ReadToEnd();

                p.StandardError.Close();

                if (string.IsNullOrEmpty(shareerror))
                {
                    result = true;
                }
                else
                {
                    throw new Exception(shareerror);
                }
            }
            catch (Exception ee)
            {
                throw ee;
            }
            finally
            {
                p.Close();
                p.Dispose();
            }
            return result;
        }

        /// <summary>
        /// linux
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="shareDirName"></param>
        /// <param name="mountPath"></param>
        /// <returns></returns>
        public static bool ConnectShareFolder_Linux(string ip, string userName, string password, string shareDirName, string mountPath)
        {
            bool result = false;


            //sudo mount -t cifs //@FSDC_SERVERIP/ShareDir /root/sharepath/atta -o username='xxx',password='xxx',vers=2.0
            string shell = "sudo mount -t cifs '//" + EscapeShellValue(ip) + "/" + EscapeShellValue(shareDirName) + "' '" + EscapeShellValue(mountPath)
                + "' -o username='" + EscapeShellValue(userName) + "',password='" + EscapeShellValue(password) + "',vers=2.0";

            // Each value is single-quoted after passing through EscapeShellValue, and vers=2.0 is
            // passed to mount as the SMB protocol version option.
            Process p = new Process();

            try
            {
                //----------------------linux----------------------------
                string escapedArgs = shell.Replace("\"", "\\\"");
                // The command runs through bash -c as one double-quoted argument, so any double
                // quotes inside it were backslash-escaped first to keep that argument whole.
                p.StartInfo.FileName = "/bin/bash";
                p.StartInfo.Arguments = "-c \"" + escapedArgs + "\"";
                // -----------------------------------------------------

                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;

                p.Start();

                while (!p.HasExited)
                {
                    p.WaitForExit(1000);
                }


                // Same rule as the Windows variant: empty stderr means success, and any other text
                // is thrown as an exception.
                string shareerror = p.StandardError.ReadToEnd();

                p.StandardError.Close();

                if (string.IsNullOrEmpty(shareerror))
                {
                    result = true;
                }
                else
                {
                    throw new Exception(shareerror);
                }
            }
            catch (Exception ee)
            {
                throw ee;
            }
            finally
            {
                p.Close();
                p.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 转义单引号内的 shell 参数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeShellValue(string value)
        {
            // Inside single quotes no escape works, so each ' becomes '\'' which closes the quote,
            // adds an escaped quote and reopens it. Example: a'b becomes a'\''b, which bash reads
            // back as a'b. A null value yields an empty string, so the quoted value is empty.
            return value == null ? string.Empty : value.Replace("'", "'\\''");
        }

    }

    /// <summary>
    /// 
    /// </summary>
    public class FilePathInfo
    {


        /// <summary>
        /// 
        /// </summary>
        public PathType SourcePathType { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string SourceFileName { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string SourceIP { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string SourceUserName { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string SourcePassward { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public PathType DestPathType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string DestFileName { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string DestIP { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string DestUserName { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string DestPassward { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public bool Overwrite { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string ErrorMsg { get; set; }

        /// <summary>
        /// The Linux mount point for the source share; when not empty, Close unmounts and
        /// deletes it.
        /// </summary>
        private string _linuxTmpMountDir = null;

        /// <summary>
        /// Mount point for the destination share on Linux, with the same lifetime rule as
        /// _linuxTmpMountDir: GetDestStream sets it to empty before connecting, and Close removes
        /// it when it is not empty.
        /// </summary>
        private string _linuxTmpMountDirDest = null;


        /// <summary>
        /// 处理文件拷贝操作
        /// </summary>
        /// <returns></returns>
        public bool HandleCopyFile()
        {
            try
            {
                // Both names must be set before anything is opened. Failures are reported through
                // ErrorMsg and a false result, not through exceptions.
                if (string.IsNullOrEmpty(SourceFileName))
                {
                    ErrorMsg = "SourceFileName is null or empty";
                    return false;
                }
                if (string.IsNullOrEmpty(DestFileName))
                {
                    ErrorMsg = "DestFileName is null or empty";
                    return false;
                }
                // Backslashes become slashes, so the share and FTP branches can split paths on '/'
                // alone.
                SourceFileName = SourceFileName.Replace("\\", "/").Trim();
                DestFileName = DestFileName.Replace("\\", "/").Trim();


                // Each Read moves at most 2048 bytes, and Read returns 0 only at end of stream,
                // which ends the loop. For example, a 5000-byte local file typically reads as
                // 2048, 2048, 904 and then 0.
                int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];
                // For a local source, GetSourceStream returns null when the file is missing, and
                // the copy stops with ErrorMsg set before the destination is opened.
                using (Stream from = GetSourceStream())
                {
                    if (from == null)
                    {
                        ErrorMsg = SourceFileName + " can not find";
                        return false;
                    }
                    // The destination is opened only after the source, so a missing source never
                    // creates or truncates the destination file.
                    using (Stream to = GetDestStream())
                    {
                        int numBytes;
                        try
                        {
                            numBytes = from.Read(buffer, 0, bufferSize);
                            while (numBytes != 0)
                            {
                                to.Write(buffer, 0, numBytes);
                                numBytes = from.Read(buffer, 0, bufferSize);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A read or write failure sets ErrorMsg to the exception message; the
                            // finally block still runs before false is returned.
                            ErrorMsg = ex.Message;
                            return false;
                        }
                        finally
                        {
                            // The streams are closed before Close removes the mount points they
                            // were opened through.
                            from.Close();
                            to.Close();
                            Close();
                        }
                    }
                }


                return true;
            }
            catch (Exception ex)
            {
                // A failure while opening either stream lands here. The using has already disposed
                // an opened source, and Close unmounts any share mounted before the failure.
                ErrorMsg = ex.Message;
                Close();
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Stream GetSourceStream()
        {
            // Each handled branch returns an open readable stream. A missing local file yields
            // null, as does a path type not handled below.
            if (SourcePathType == PathType.Local)
            {
                if (!File.Exists(SourceFileName))
                {
                    return null;
                }
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                return new FileStream(SourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            else if (SourcePathType == PathType.Share)
            {
                string ipunpmsg;
                // Only the share branch checks the address and credentials; a failed check sets
                // ErrorMsg and throws.
                if (!CheckIPUserNamePassward("SourceIP", "SourceUserName", "SourcePassward",
                        SourceIP, SourceUserName, SourcePassward, out ipunpmsg))
                {
                    ErrorMsg = ipunpmsg;
                    throw new Exception();
                }

                // Reset so that Close only unmounts a directory created by this call. On Windows
                // it stays empty.
                _linuxTmpMountDir = string.Empty;

                // On Windows a net use connection is made to the whole host, and the path keeps
                // its first segment as the share name.
                if (ScadaEnvironment.IsWindows())
                {
                    if (!FolderAndFileHelper.ConnectShareFolder_Windows(SourceIP, SourceUserName, SourcePassward))
                    {
                        ErrorMsg = "Can not connet to " + SourceIP;
                        throw new Exception();
                    }
                }
                else
                {
                    // On Linux the first path segment is the share name and is removed, leaving a
                    // path relative to the mount point. Example: "/data/logs/a.txt" mounts
                    // //ip/data and leaves "logs/a.txt". A path with no '/' after the share name
                    // makes Remove throw.
                    while (SourceFileName.StartsWith("/"))
                    {
                        SourceFileName = SourceFileName.Remove(0, 1);
                    }

                    string dir = SourceFileName.Split('/')[0];
                    SourceFileName = SourceFileName.Remove(0, dir.Length + 1);

                    // Each call mounts at a new directory under GetSystemTmpDir named with a fresh
                    // GUID, so separate copies do not share a mount point. The field lets Close
                    // remove it later.
                    this._linuxTmpMountDir = System.IO.Path.Combine(ScadaEnvironment.OSCommand.GetSystemTmpDir(), "MELLARIA_" + Guid.NewGuid());
                    ScadaEnvironment.OSCommand.CreateMountDir(this._linuxTmpMountDir);

                    if (!FolderAndFileHelper.ConnectShareFolder_Linux(SourceIP, SourceUserName, SourcePassward, dir, this._linuxTmpMountDir))
                    {
                        ErrorMsg = "Can not connet to SourceIP:" + SourceIP;
                        throw new Exception();
                    }
                }

                while (SourceFileName.StartsWith("/"))
                {
                    SourceFileName = SourceFileName.Remove(0, 1);
                }

                if (ScadaEnvironment.IsWindows())
                {
                    // For the example above, the Windows result is "\\<ip>/data/logs/a.txt".
                    // SourceFileName now holds this resolved path.
                    SourceFileName = "\\\\" + SourceIP + "/" + SourceFileName;
                }
                else
                {
                    // On Linux the path is joined to _linuxTmpMountDir, where the share is mounted.
                    SourceFileName = System.IO.Path.Combine(_linuxTmpMountDir, SourceFileName);
                }

                // Unlike the local branch, a missing file on a share throws instead of returning
                // null.
                if (!File.Exists(SourceFileName))
                {
                    throw new FileNotFoundException(SourceFileName + " can not find");
                }

                return new FileStream(SourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            }
            else if (SourcePathType == PathType.FTP)
            {
                while (SourceFileName.StartsWith("/"))
                {
                    SourceFileName = SourceFileName.Remove(0, 1);
                }

                string uri = SourceIP + "/" + SourceFileName;

                FtpWebRequest _sourceWebRequest = ConnectionFTP(uri, SourceUserName, SourcePassward);
                _sourceWebRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                // The response is kept in a field because the returned stream belongs to it; Close
                // closes it after the copy.
                this._sourceWebResponse = (FtpWebResponse)_sourceWebRequest.GetResponse();
                return this._sourceWebResponse.GetResponseStream();
            }
            return null;
        }
        /// <summary>
        /// Set only when the source is FTP; Close closes it when it is not null.
        /// </summary>
        private FtpWebResponse _sourceWebResponse = null;

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Stream GetDestStream()
        {
            if (DestPathType == PathType.Local)
            {
                // Without Overwrite, an existing file aborts the copy; with it, FileMode.Create
                // below truncates the file.
                if (File.Exists(DestFileName) && !Overwrite)
                {
                    throw new Exception(DestFileName + " has exist");
                }

                // Missing parent directories are created. A bare file name has an empty directory
                // part, which CreateDirectory rejects with an exception.
                string dir = System.IO.Path.GetDirectoryName(DestFileName);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return new FileStream(DestFileName, FileMode.Create, FileAccess.ReadWrite);
            }
            else if (DestPathType == PathType.Share)
            {
                // Mirrors the share branch of GetSourceStream: the resolved path is written back
                // to DestFileName and the Linux mount is recorded in _linuxTmpMountDirDest. No
                // credential check runs here.
                this._linuxTmpMountDirDest = string.Empty;

                if (ScadaEnvironment.IsWindows())
                {
                    if (!FolderAndFileHelper.ConnectShareFolder_Windows(DestIP, DestUserName, DestPassward))
                    {
                        ErrorMsg = "Can not connet to " + DestIP;
                        throw new Exception();
                    }
                }
                else
                {
                    while (DestFileName.StartsWith("/"))
                    {
                        DestFileName = DestFileName.Remove(0, 1);
                    }

                    string dir = DestFileName.Split('/')[0];
                    DestFileName = DestFileName.Remove(0, dir.Length + 1);

                    //创建挂载点 /tmp 下以SMDC_guid命名
                    this._linuxTmpMountDirDest = System.IO.Path.Combine(ScadaEnvironment.OSCommand.GetSystemTmpDir(), "MELLARIA_" + Guid.NewGuid());
                    ScadaEnvironment.OSCommand.CreateMountDir(this._linuxTmpMountDirDest);

                    if (!FolderAndFileHelper.ConnectShareFolder_Linux(DestIP, DestUserName, DestPassward, dir, this._linuxTmpMountDirDest))
                    {
                        ErrorMsg = "Can not connet to DestIP:" + DestIP;
                        throw new Exception();
                    }
                }


                while (DestFileName.StartsWith("/"))
                {
                    DestFileName = DestFileName.Remove(0, 1);
                }

                if (ScadaEnvironment.IsWindows())
                {
                    DestFileName = "\\\\" + DestIP + "/" + DestFileName;
                }
                else
                {
                    DestFileName = System.IO.Path.Combine(this._linuxTmpMountDirDest, DestFileName);
                }

                // Applies the same overwrite rule as the local branch, this time to the resolved
                // share path.
                if (File.Exists(DestFileName) && !Overwrite)
                {
                    throw new FileNotFoundException(DestFileName + " has exist");
                }

                string fileDir = System.IO.Path.GetDirectoryName(DestFileName);
                if (!Directory.Exists(fileDir))
                {
                    Directory.CreateDirectory(fileDir);
                }

                return new FileStream(DestFileName, FileMode.Create, FileAccess.ReadWrite);

            }
            else if (DestPathType == PathType.FTP)
            {
                while (DestFileName.StartsWith("/"))
                {
                    DestFileName = DestFileName.Remove(0, 1);
                }


                // For a nested path, one MakeDirectory request is sent for the parent path:
                // "out/sub/a.bin" asks for DestIP + "/out/sub". Any error, such as the directory
                // already existing, is swallowed.
                if (DestFileName.Contains("/"))
                {
                    List<string> entityList = DestFileName.Split('/').ToList();
                    //删除最后一项
                    entityList.RemoveAt(entityList.Count - 1);
                    string directoryName = DestIP + "/" + string.Join("/", entityList);
                    FtpWebRequest reqFTPRe = ConnectionFTP(directoryName, DestUserName, DestPassward);
                    reqFTPRe.Method = WebRequestMethods.Ftp.MakeDirectory;
                    reqFTPRe.KeepAlive = false;
                    try// 确定新文件名,当目录被创建完成之后不会再次创建,如果存在同名新目录名则会创建失败
                    {
                        reqFTPRe.GetResponse().Close();
                    }
                    catch (Exception)
                    {

                    }
                }

                string uri = DestIP + "/" + DestFileName;

                FtpWebRequest reqFTP = ConnectionFTP(uri, DestUserName, DestPassward);
                // File size is used as an existence probe: a successful reply means the file
                // exists, and any failure counts as absent.
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                bool destExists = false;
                try// 确定新文件名
                {
                    ((FtpWebResponse)reqFTP.GetResponse()).Close();
                    destExists = true;
                }
                catch (Exception)
                {

                }
                if (destExists && !Overwrite)
                {
                    throw new Exception(DestFileName + " has exist");
                }

                // A new request is built because an FtpWebRequest cannot be reused after a
                // response. The returned request stream carries the upload as bytes are written,
                // and HandleCopyFile closes it.
                FtpWebRequest _destWebRequest = ConnectionFTP(uri, DestUserName, DestPassward);
                _destWebRequest.Method = WebRequestMethods.Ftp.UploadFile;
                _destWebRequest.KeepAlive = false;
                return _destWebRequest.GetRequestStream();
            }
            return null;
        }

        /// <summary>
        /// ftp
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="userName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        private FtpWebRequest ConnectionFTP(string uri, string userName, string pwd)
        {
            // Binary mode transfers bytes unchanged, with no ASCII line-ending translation. Every
            // call creates a fresh request with the given credentials.
            FtpWebRequest reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));
            reqFTP.UseBinary = true;
            reqFTP.Credentials = new NetworkCredential(userName, pwd);
            return reqFTP;
        }


        /// <summary>
        /// 
        /// </summary>
        private void Close()
        {
            // On Linux each recorded mount point is unmounted and then its directory is deleted.
            // On Windows, the net use connections made earlier are left in place.
            if (ScadaEnvironment.IsLinux())
            {
                if (!string.IsNullOrEmpty(this._linuxTmpMountDir))
                {
                    ScadaEnvironment.OSCommand.RemoveMountDir(this._linuxTmpMountDir);
                    ScadaEnvironment.OSCommand.DeleteDir(this._linuxTmpMountDir);
                }

                if (!string.IsNullOrEmpty(this._linuxTmpMountDirDest))
                {
                    ScadaEnvironment.OSCommand.RemoveMountDir(this._linuxTmpMountDirDest);
                    ScadaEnvironment.OSCommand.DeleteDir(this._linuxTmpMountDirDest);
                }
            }

            // Closes the FTP download response; HandleCopyFile closes the upload stream itself.
            if (this._sourceWebResponse != null)
            {
                this._sourceWebResponse.Close();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ipPropertyName"></param>
        /// <param name="usernamePropertyName"></param>
        /// <param name="passwardPropertyName"></param>
        /// <param name="ip"></param>
        /// <param name="username"></param>
        /// <param name="passward"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        private bool CheckIPUserNamePassward(string ipPropertyName, string usernamePropertyName, string passwardPropertyName
            , string ip, string username, string passward, out string msg)
        {
            // Checks run in the order IP, user name, password. The first failure fills msg with
            // the property name and returns false; for the IP this reads "SourceIP(<ip>):"
            // followed by IPRule's message.
            msg = string.Empty;
            IPRule iprule = new IPRule();
            string ipUnValidMsg;
            bool ipvalid = iprule.IsValidValue(ip, out ipUnValidMsg);
            if (!ipvalid)
            {
                msg = ipPropertyName + "(" + ip + "):" + ipUnValidMsg;
                return false;
            }

            if (string.IsNullOrEmpty(username))
            {
                msg = usernamePropertyName + "is null or empty";
                return false;
            }
            if (string.IsNullOrEmpty(passward))
            {
                msg = passwardPropertyName + "is null or empty";
                return false;
            }
            return true;
        }

    }

}
