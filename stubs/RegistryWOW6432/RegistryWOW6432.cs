// Stand-in for the RegistryWOW6432 helper the 840D licence check (004 CNC840DA/Da/License.cs)
// calls: reads a string value from HKLM or HKCU through the 64-bit or the 32-bit registry view.
// Where there is no Windows registry, or the key or value is missing, it reads as an empty string.
using System;
using Microsoft.Win32;

public static class RegistryWOW6432
{
    public static string GetRegKey64(UIntPtr inHive, string inKeyName, string inPropertyName)
    {
        return Read(inHive, RegistryView.Registry64, inKeyName, inPropertyName);
    }

    public static string GetRegKey32(UIntPtr inHive, string inKeyName, string inPropertyName)
    {
        return Read(inHive, RegistryView.Registry32, inKeyName, inPropertyName);
    }

    private static string Read(UIntPtr hive, RegistryView view, string keyName, string valueName)
    {
        if (!OperatingSystem.IsWindows())
            return "";
        var root = hive.ToUInt64() == 0x80000001u ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
        using (var baseKey = RegistryKey.OpenBaseKey(root, view))
        using (var key = baseKey.OpenSubKey(keyName))
        {
            return key?.GetValue(valueName)?.ToString() ?? "";
        }
    }
}
