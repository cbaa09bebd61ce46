/*
 * Holds the HMI module's settings, exposes them as a camel-cased dictionary and scans the
 * project's Views directory into an HMIFolder tree of SVG files. The root folder's path is
 * resolved through this config's Parent server, so GetViewFiles needs HMIServer.Load to have set
 * Parent first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.HMI
{
    public class HMIConfig : BaseObject
    {
        /// <summary>
        /// 网站目录
        /// </summary>
        public static string ViewFolder { get; } = "Views";
        
        /// <summary>
        /// Extra web servers started by HMIServer; Load adds one default entry when the list is
        /// empty or missing.
        /// </summary>
        public List<HMIServerConfig> HMIServers { get; set; }

        public string DefaultView { get; set; }

        /// <summary>
        /// 是否启动浏览器
        /// </summary>
        public bool StartBrower { get; set; }

        /// <summary>
        /// 主机IP地址
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 禁用Hmi功能
        /// </summary>
        public bool DisableHmi { get; set; } = false;

        /// <summary>
        /// 启用Web界面(工作目录下的Web目录)
        /// </summary>
        public bool EnableSMDCUI { get; set; } = true;

        /// <summary>
        /// Web界面端口
        /// </summary>
        public int UIPort { get; set; } = DefaultPortInfos.HMIWebServicePort;

        /// <summary>
        /// Tag websocket端口
        /// </summary>
        public int WebSocketPort { get; set; } = DefaultPortInfos.HMIWebSocketPort;
        

        public HMIConfig()
        {
            Name = "HMI";
        }

        /// <summary>
        /// Any exception while reading properties is logged and an empty dictionary is returned, so
        /// the result is never null.
        /// </summary>
        public Dictionary<string, object> GetDictionary()
        {
            try
            {
                return Dyn2Dict(this);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return new Dictionary<string, object>();
        }

        /// <summary>
        /// On the first call both arguments are null: a root named ViewFolder is created, and a
        /// missing directory yields an empty root. Recursive calls pass dir explicitly, so the
        /// existence check runs only at the top; each call returns the folder it filled.
        /// </summary>
        public HMIFolder GetViewFiles(HMIFolder folder = null, string dir = null)
        {
            if (folder == null)
            {
                folder = new HMIFolder(ViewFolder) { HMIConfig = this };
            }

            if (dir == null)
            {
                dir = folder.FullPath;
                if (!Directory.Exists(dir))
                {
                    return folder;
                }
            }
            
            var files = Directory.GetFiles(dir);
            foreach (var file in files)
            {
                var ext = Path.GetExtension(file);
                var fileType = HMIFile.GetFileType(ext);
                var fileName = Path.GetFileNameWithoutExtension(file);
                // Only .svg files with a valid base name are kept, and the extension is matched
                // without regard to case; .html files are skipped here.
                if (fileType != HMIFileType.Svg || !NameValidationHelper.IsValidName(fileName))
                {
                    continue;
                }

                var hmiFile = new HMIFile(fileName, ext) { Parent = folder };
                folder.SubFiles.Add(hmiFile);
            }
            var subDir = Directory.GetDirectories(dir);
            foreach (var dirPath in subDir)
            {
                var dirName = Path.GetFileNameWithoutExtension(dirPath);
                if (!NameValidationHelper.IsValidName(dirName))
                {
                    continue;
                }

                var subfolder = new HMIFolder(dirName) { Parent = folder };
                folder.SubFolders.Add(subfolder);
                GetViewFiles(subfolder, dirPath);
            }

            return folder;
        }

        private  Dictionary<string, object> Dyn2Dict(BaseObject dynObj)
        {

            var dictionary = new Dictionary<string, object>();
            // DeclaredOnly restricts the list to properties declared on the runtime type itself,
            // so inherited members such as Name are left out, and Instance leaves out the static
            // ViewFolder.
            foreach (PropertyInfo property in dynObj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                object obj = dynObj.GetPropertyValue(property.Name);
                dictionary.Add(FirstLetterLowercase(property.Name), obj);
            }
            return dictionary;
        }

        private string FirstLetterLowercase(string property)
        {
            // Lowercases only the first character: "UIPort" becomes "uIPort" and "IP" becomes
            // "iP". An empty string would throw, but property names are never empty.
            return char.ToLowerInvariant(property[0]) + property.Substring(1);
        }
    }
}
