using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace LanvoRix.Tests
{
    [Collection("addin")]
    public class StartTests
    {
        readonly Addin addin;
        public StartTests(Addin addin) { this.addin = addin; }

        [Fact]
        public void StartCreatesTheSettingsFileThatConfigFormFills()
        {
            XmlDocument file = new XmlDocument();
            file.LoadXml(File.ReadAllText(addin.AddIn.pathFileSettings));
            Assert.Equal("127.0.0.1", file.GetElementsByTagName("ip")[0].InnerText);
            Assert.Equal("5042", file.GetElementsByTagName("port")[0].InnerText);
            Assert.Equal("mrossi", file.GetElementsByTagName("username")[0].InnerText);
            Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("secret1")), file.GetElementsByTagName("password")[0].InnerText);

            Settings.Instance.Reload();
            Assert.Equal("secret1", Settings.Instance.Password);
            Assert.Equal("IT", Settings.Instance.Language);
            Assert.True(Settings.Instance.NotifyCall);
        }

        [Fact]
        public void TheRefusedLicenceClosesTheAddin()
        {
            addin.BeforeLicenceAnswer();
            Assert.True(addin.Ui(() => addin.AddIn.monitor.Connected));
            int said = addin.Messages.Count;

            addin.Ui(() => addin.AddIn.CheckLicense());

            Assert.False(addin.AddIn.licenseActive);
            Assert.False(addin.Ui(() => addin.AddIn.monitor.Connected));
            Assert.Contains(addin.Text("LicenseNotSufficient"), addin.Messages[said]);
            lock (addin.Pbx)
                Assert.Equal("ko", addin.Pbx.Actions.Last(a => (string)a.Element("command") == "check_license").Attribute("result").Value);
            Assert.Equal("", addin.Ui(() => addin.AddIn.GetToken()));
        }
    }
}
