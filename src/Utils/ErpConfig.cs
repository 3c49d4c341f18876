/*
 * Stores and reads string values by section and key in the ini file at Path through the Win32
 * private-profile functions.
 */
using System.IO;
using System.Text;
using System.Text.Json;
using System.Runtime.InteropServices;

namespace ElraRex.Utils;

public class ErpConfig
{
    /// <summary>
    /// Public and writable, so assigning Path redirects every later read and write.
    /// </summary>
    public static string Path = Constants.PIC_PATH + "erp.ini";

    [DllImport("kernel32")]
    private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

    [DllImport("kernel32")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal,
        int size, string filePath);

    public static void WriteValue(string Section, string Key, string Value)
    {
        WritePrivateProfileString(Section, Key, Value, Path);
    }

    public static string ReadValue(string Section, string Key)
    {
        // Values longer than the 255-character buffer come back cut short; a missing key yields
        // the empty default.
        var sb = new StringBuilder(255);
        GetPrivateProfileString(Section, Key, "", sb, 255, Path);
        return sb.ToString();
    }
}
