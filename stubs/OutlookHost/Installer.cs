// Stands in for the add-in's installer (MSI): the HKLM values it writes and the images it puts in the install folder (blank here).
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Win32;

namespace OutlookHost
{
    public static class Installer
    {
        // PbxFramework: the oldest PBX version the plug-in works with, in the form ThisAddIn.GetPbxVersion() gives ("5.4.3-1").
        public const string Company = "VoiSmart", Version = "2.0.0", PbxFramework = "5.4.3", FeedUrl = "http://127.0.0.1/update/feed.xml";

        // The names the code builds: ThisAddIn Dir + "\\images\\favicon.ico" and pathImages + @"\logoCompany.gif", RibbonXAddin Dir + @"images\" + name.
        static readonly string[] images =
        {
            @"\images\favicon.ico", @"\images\\logoCompany.gif", @"images\favicon.ico", @"images\fax.ico", @"images\smsMenu.ico",
            @"images\SendSms.ico", @"images\Conference.ico", @"images\FaxToMail.bmp", @"images\FaxReport.bmp", @"images\SmsIn.bmp",
            @"images\SmsOut.bmp", @"images\RecordList.bmp", @"images\stop_registrazione.gif", @"images\pronto_registrazione.gif",
        };

        // dir: the install folder. Writes the values under the 32-bit view too (Wow6432Node), which the add-in reads on a 64-bit OS.
        public static void Install(string dir)
        {
            dir = Path.GetFullPath(dir).TrimEnd('/') + "/";
            foreach (string path in new[] { @"SOFTWARE\VoiSmart\Outlook2010AddIn", @"SOFTWARE\Wow6432Node\VoiSmart\Outlook2010AddIn" })
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
                {
                    key.SetValue("Dir", dir);
                    key.SetValue("Company", Company);
                    key.SetValue("Version", Version);
                    key.SetValue("PbxFramework", PbxFramework);
                }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\VoiSmart\UpdateWinApps"))
                key.SetValue("Url", FeedUrl);
            Directory.CreateDirectory(dir);
            using (Bitmap blank = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(blank)) g.Clear(Color.White);
                foreach (string name in images)
                    using (FileStream file = File.Create(dir + name))
                        if (name.EndsWith(".ico")) Icon.FromHandle(blank.GetHicon()).Save(file);
                        else blank.Save(file, name.EndsWith(".gif") ? ImageFormat.Gif : ImageFormat.Bmp);
            }
        }
    }
}
