// Stands in for UpdateWinApps.dll, VoiSmart's updater: reads the update feed, compares versions, downloads the package.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;

namespace UpdateWinApps
{
    public class UpdateInfo
    {
        public bool UpdateAvailable;
        public string UrlDownload;
        public string Version;
    }

    public class UpdateApps
    {
        // feed: <updates><app name=".." version="X.Y.Z" arch=".." url=".."/>...</updates>
        private static string FeedUrl()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VoiSmart\UpdateWinApps"))
                return key?.GetValue("Url") as string ?? "http://127.0.0.1/update/feed.xml";
        }

        // numeric compare, segment by segment ("5.4.10" > "5.4.3"; missing segments count as 0)
        private static int CompareVersions(string a, string b)
        {
            long[] x = Regex.Matches(a ?? "", @"\d+").Cast<Match>().Select(m => long.Parse(m.Value)).ToArray();
            long[] y = Regex.Matches(b ?? "", @"\d+").Cast<Match>().Select(m => long.Parse(m.Value)).ToArray();
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                long p = i < x.Length ? x[i] : 0, q = i < y.Length ? y[i] : 0;
                if (p != q) return p.CompareTo(q);
            }
            return 0;
        }

        // the PBX is compatible when its version is at least the one the plugin requires
        public bool compareCompatiblePbxVersion(string currentPbxVersion, string compatiblePbxVersion)
        {
            return CompareVersions(currentPbxVersion, compatiblePbxVersion) >= 0;
        }

        // newest feed entry for this app and arch that is newer than the installed version
        public UpdateInfo checkUpdateApp(string appName, string pluginVersion, string compatiblePbxVersion, string licenseCode, string arch, string other)
        {
            XmlDocument feed = new XmlDocument();
            using (WebClient client = new WebClient()) feed.LoadXml(client.DownloadString(FeedUrl()));
            UpdateInfo info = new UpdateInfo();
            foreach (XmlElement app in feed.SelectNodes("/updates/app"))
            {
                if (app.GetAttribute("name") == appName && app.GetAttribute("arch") == arch
                    && CompareVersions(app.GetAttribute("version"), info.Version ?? pluginVersion) > 0)
                {
                    info.UpdateAvailable = true;
                    info.Version = app.GetAttribute("version");
                    info.UrlDownload = app.GetAttribute("url");
                }
            }
            return info;
        }

        // downloads the package into <temp>/update/<appName>/ and returns its path (the installer is not run here)
        public string UpdateApplication(string url, string appName)
        {
            string dir = Path.Combine(Path.GetTempPath(), "update", appName);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, Path.GetFileName(new Uri(url).LocalPath));
            using (WebClient client = new WebClient()) client.DownloadFile(url, file);
            return file;
        }
    }
}
