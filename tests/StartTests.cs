/*
 * Checks what the add-in's start leaves in place and how its configuration form validates input,
 * using the shared fixture that already started the add-in against a simulated PBX. The settings
 * file is read as raw XML and then loaded again through Settings.Instance.Reload, so both the
 * stored form and the loaded values are checked. Another test checks that every callback named in
 * the ribbon XML exists and that both vocabulary resources load. The licence test runs
 * CheckLicense against a PBX that answers "ko" and expects the add-in to disconnect and give an
 * empty token.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Office.Core;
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
            // The settings file is read straight from disk, without going through Settings.
            file.LoadXml(File.ReadAllText(addin.AddIn.pathFileSettings));
            Assert.Equal("127.0.0.1", file.GetElementsByTagName("ip")[0].InnerText);
            Assert.Equal("5042", file.GetElementsByTagName("port")[0].InnerText);
            Assert.Equal("mrossi", file.GetElementsByTagName("username")[0].InnerText);
            // The password is stored as the Base64 of its UTF-8 bytes, not as plain text; Reload
            // decodes it back, as the next block checks.
            Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("secret1")), file.GetElementsByTagName("password")[0].InnerText);
            // Every child element must be in no namespace.
            Assert.All(file.DocumentElement.ChildNodes.Cast<XmlNode>(), n => Assert.Equal("", n.NamespaceURI)); // defaults are values

            // Reload rereads the file, so the asserts below check the values loaded from disk and
            // not ones held in memory.
            Settings.Instance.Reload();
            Assert.Equal("secret1", Settings.Instance.Password);
            Assert.Equal("IT", Settings.Instance.Language);
            Assert.True(Settings.Instance.NotifyCall);
            Assert.True(Settings.Instance.NotifyCallInDiary);

            // the first start found no PBX and asked to configure it; once connected InitAddin started the parts
            Assert.Contains(addin.Text("NotConnectMsg"), addin.Messages[0]);
            Assert.NotNull(addin.AddIn.sincroForm);
            Assert.Equal("5.4.3-1", addin.AddIn.pbxVersion);
        }

        [Fact]
        public void ConfigFormRefusesAnEmptyIpAndAWrongPassword()
        {
            // The form is opened the way the ribbon's settings button opens it, with the explorer
            // as context.
            addin.Ui(() => addin.Ribbon.ConfigButtonClick(new RibbonControl("ButtonSettings", "", addin.Explorer)));
            ConfigForm config = addin.WaitForForm<ConfigForm>();
            Button save = (Button)Addin.Control(config, "Savebutton");
            // An empty IP must be refused with the IpPortError message.
            addin.Ui(() => { Addin.Control(config, "IPtextBox").Text = ""; save.PerformClick(); });
            Assert.True(addin.Said("IpPortError"));

            addin.Ui(() => { Addin.Control(config, "IPtextBox").Text = "127.0.0.1"; Addin.Control(config, "PasswordtextBox").Text = "wrong"; save.PerformClick(); });
            Assert.True(addin.Said("UserPwdError"));
            // A failed login leaves the monitor disconnected.
            Assert.False(addin.Ui(() => addin.AddIn.monitor.Connected));

            // With the right password the form saves, closes and is disposed.
            addin.Ui(() => { Addin.Control(config, "PasswordtextBox").Text = "secret1"; save.PerformClick(); });
            Assert.True(config.IsDisposed);
            Assert.Equal("secret1", Settings.Instance.Password);
        }

        [Fact]
        public void EveryRibbonCallbackExistsAndBothVocabulariesLoad()
        {
            foreach (string ribbon in new[] { "Microsoft.Outlook.Explorer", "Microsoft.Outlook.Mail.Read", "Microsoft.Mso.IMLayerUI", "Microsoft.Outlook.Contact" })
            {
                XDocument ui = XDocument.Parse(addin.Ribbon.GetCustomUI(ribbon));
                // Every attribute whose local name starts with "on" or "get" is treated as a
                // callback name and must be a public method of RibbonXAddin; the message names the
                // ribbon and the missing method.
                foreach (XAttribute callback in ui.Descendants().Attributes().Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get")))
                    Assert.True(typeof(RibbonXAddin).GetMethod(callback.Value) != null, ribbon + ": " + callback.Value);
            }
            // Resource base names of the two vocabularies; each must return a non-empty
            // NotConnectMsg.
            foreach (string language in new[] { "LanvoRix.Vocabularyen-EN", "LanvoRix.Vocabularyit-IT" })
                Assert.False(string.IsNullOrEmpty(new ResourceManager(language, typeof(ThisAddIn).Assembly).GetString("NotConnectMsg")));
        }

        [Fact]
        public void TheRefusedLicenceClosesTheAddin()
        {
            addin.BeforeLicenceAnswer();
            Assert.True(addin.Ui(() => addin.AddIn.monitor.Connected));
            // The index the next message will take, so the refusal can be read at Messages[said].
            int said = addin.Messages.Count;

            addin.Ui(() => addin.AddIn.CheckLicense());

            Assert.False(addin.AddIn.licenseActive);
            Assert.False(addin.Ui(() => addin.AddIn.monitor.Connected));
            Assert.Contains(addin.Text("LicenseNotSufficient"), addin.Messages[said]);
            lock (addin.Pbx)
                Assert.Equal("ko", addin.Pbx.Actions.Last(a => (string)a.Element("command") == "check_license").Attribute("result").Value);
            // After the refusal GetToken returns an empty string.
            Assert.Equal("", addin.Ui(() => addin.AddIn.GetToken()));
        }
    }
}
