// Stands in for VSUtilityDll.dll, VoiSmart's utility library: only the members the add-in calls.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace VSUtilityDll.Log
{
    public class Logging
    {
        private readonly string path;
        public Logging(string path) { this.path = path; }

        public void WriteToLog(string message)
        {
            lock (this) File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}

namespace VSUtilityDll.Windows
{
    public static class OS
    {
        public static bool is64bit() => Environment.Is64BitOperatingSystem;
    }

    public static class Registry
    {
        // throws when the key or the value is missing (callers rely on it)
        public static string ReadRegistryValue(RegistryKey root, string path, string name)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                object value = key?.GetValue(name);
                if (value == null) throw new Exception("Registry value not found: " + path + "\\" + name);
                return value.ToString();
            }
        }
    }
}

namespace VSUtilityDll.Cryptography
{
    public static class Encode
    {
        public static string base64Encode(string data) => Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
    }

    public static class Decode
    {
        public static string base64Decode(string data) => Encoding.UTF8.GetString(Convert.FromBase64String(data));
    }
}

namespace VSUtilityDll.Check
{
    public static class Regexpr
    {
        public static bool IsNumber(string text) => Regex.IsMatch(text, @"^[0-9]+$");
        public static bool IsValidEmail(string text) => Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}

namespace VSUtilityDll.Generic
{
    // Unix timestamps (seconds since 1970-01-01 UTC), as the PBX agenda's int dateTime/dateStop
    public static class Utils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // dates before 1970 (e.g. an unset end date) give 0
        public static int GetTimestamp(DateTime date) => date < Epoch ? 0 : (int)(date - Epoch).TotalSeconds;

        public static DateTime ConvertTimestamp(int timestamp) => Epoch.AddSeconds(timestamp).ToLocalTime();
    }
}

// Namespaces the add-in only imports: one empty type each so that the `using` directives resolve.
namespace VSUtilityDll.Contatti { public static class Rubrica { } }
namespace VSUtilityDll.Strings { public static class StringUtil { } }
namespace VSUtilityDll.Language { public static class Lingua { } }
namespace VSUtilityDll.HTTP { public static class HttpUtil { } }
