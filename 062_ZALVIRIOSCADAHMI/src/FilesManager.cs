/*
 * Resolves HMI view names to SVG files under the project's views folder. On Windows, a name has
 * its forward slashes turned into backslashes and a trailing html suffix dropped, and any name
 * gets ".svg" appended if it lacks it, before being joined to ViewsDir. When the preferred view is
 * missing, the lookup falls back to the SVG files listed by the HMI configuration.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.HMI
{
    public class FilesManager
    {
        ZALVIRIO.SCADA.Common.IProject _project;
        HMIConfig _hmiConfig;
        public string ViewsDir { get; }
        public FilesManager(ZALVIRIO.SCADA.Common.IProject project, HMIConfig hmiConfig)
        {
            _project = project;
            _hmiConfig = hmiConfig;
            // Get-only and set once here, so a later change to the project directory is not picked
            // up.
            ViewsDir = Path.Combine(project.ProjectDir, HMIConfig.ViewFolder);
        }

        public bool QueryIfExist(string viewName)
        {
            // Blank names return false without touching the file system.
            if (string.IsNullOrWhiteSpace(viewName))
            {
                return false;
            }
            try
            {
                var name = viewName;
                if (ScadaEnvironment.IsWindows())
                {
                    // Example on Windows: "Main/Pump.html" becomes "Main\Pump", then
                    // "Main\Pump.svg".
                    name = name.Replace("/", "\\");
                    name = Regex.Replace(name, ".html$", "");
                }
                if (!name.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
                {
                    name = name + ".svg";
                }
                name = Path.Combine(this.ViewsDir, name);
                return File.Exists(name);
            }
            catch (Exception ex)
            {
                // Errors while building or checking the path are logged and treated as not found.
                Logger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// The ref argument is rewritten to the default view when empty, and to the fallback file's
        /// name when a fallback is returned.
        /// </summary>
        public string GetFirstSvgFullPath(ref string preferredViewName)
        {
            if (string.IsNullOrEmpty(preferredViewName))
            {
                preferredViewName = _hmiConfig.DefaultView;
            }
            if (!string.IsNullOrEmpty(preferredViewName))
            {
                var name = preferredViewName;
                if (ScadaEnvironment.IsWindows())
                {
                    name = name.Replace("/", "\\");
                    name = Regex.Replace(name, ".html$", "");
                }
                if (!name.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
                {
                    name = name + ".svg";
                }
                var fullName = Path.Combine(this.ViewsDir, name);
                if (File.Exists(fullName))
                {
                    return fullName;
                }
            }
            // Fallback takes the first listed SVG that exists on disk, in the configuration's
            // listing order.
            var viewFiles = from v in _hmiConfig.GetViewFiles().GetAllHMIFiles(HMIFileType.Svg) where File.Exists(v.FullPath) select v;
            foreach (var c in viewFiles)
            {
                preferredViewName = c.FileName;
                return c.FullPath;
            }

            // Null means neither the preferred name nor any listed file exists.
            return null;
        }

        public IEnumerable<string> GetAllViewNames()
        {
            // Runs lazily because of yield, so the configuration is read only when the result is
            // enumerated.
            var viewFiles = _hmiConfig.GetViewFiles().GetAllHMIFiles(HMIFileType.Svg);
            foreach (var c in viewFiles)
            {
                yield return c.FileName;
            }

        }
        public bool Init()
        {
            try
            {
                var viewFiles = _hmiConfig.GetViewFiles().GetAllHMIFiles(HMIFileType.Svg);
                // Only checks that some SVG is listed, not that it exists on disk.
                return viewFiles.Count > 0;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return false;
        }
    }
}
