// Part of the stand-in for Cyretix.As.Oib.Common: helper extensions and folders the OIB client parts use.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Cyretix.As.Oib.Common.Utilities
{
    public static class ExtensionMethods
    {
        /// <summary>Machine-wide application data folder (ProgramData on Windows, /usr/share elsewhere).</summary>
        public static string CommonApplicationData => Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>AppendFormat that never throws on a bad format string: the format and the arguments are appended as they are.</summary>
        public static StringBuilder AppendFormatSafe(this StringBuilder sb, string format, params object[] args)
        {
            try { return sb.AppendFormat(CultureInfo.InvariantCulture, format, args); }
            catch (FormatException) { return sb.Append(format).Append(' ').Append(string.Join(" ", args)); }
        }

        public static StringBuilder AppendFormatSafeLine(this StringBuilder sb, string format, params object[] args) => sb.AppendFormatSafe(format, args).AppendLine();

        /// <summary>The items of a collection as one log string ("a, b, c"; "null" for none).</summary>
        public static string Log(this IEnumerable items) => items == null ? "null" : string.Join(", ", items.Cast<object>().Select(i => Convert.ToString(i, CultureInfo.InvariantCulture)));
    }

    /// <summary>TCP settings of the machine (registry on Windows); other systems have none to enforce.</summary>
    public static class RegistryHelper
    {
        public static void EnforceTcpSettings() { }
    }
}
