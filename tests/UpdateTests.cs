/*
 * checks the add-in's update feed and PBX version handling by making its private update timer fire
 * at once instead of waiting out its interval. Tick starts each check. The tests then work the
 * form it opens through its buttons, and Said tells whether a given message was shown. Any setting
 * or pbxVersion a test changes is restored in finally.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LanvoRix.Tests
{
    // the update check against the stand-in's feed, and the PBX versions the plug-in works with
    [Collection("addin")]
    public class UpdateTests
    {
        readonly Addin addin;
        public UpdateTests(Addin addin) { this.addin = addin; }

        // timerCheckUpdate, as InitAddin set it up, made to tick now (no update window left open from before)
        Timer Tick()
        {
            return addin.Ui(() =>
            {
                // closing leftover windows first means WaitForForm below finds only the form this
                // tick opens
                foreach (UpdateForm open in System.Windows.Forms.Application.OpenForms.OfType<UpdateForm>().ToList())
                    open.Close();
                // read through reflection, because the field is private to ThisAddIn
                var timer = (Timer)typeof(ThisAddIn).GetField("timerCheckUpdate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(addin.AddIn);
                // a 1 ms interval followed by Start makes the check run on the next timer message
                timer.Interval = 1;
                timer.Start();
                return timer;
            });
        }

        [Fact]
        public void TheUpdateCheckOffersTheFeedsNewerVersionAndDownloadsIt()
        {
            addin.BeforeLicenceAnswer();
            Assert.Equal("5.4.3-1", addin.AddIn.pbxVersion);
            string package = Path.Combine(Path.GetTempPath(), "update", addin.AddIn.nameApplication, "VoiSmartPluginOutlook2010-2.1.0-x86_64.msi");
            // deleted first, so the content read below can only come from this download
            File.Delete(package);

            Tick();
            UpdateForm form = addin.WaitForForm<UpdateForm>();
            // the feed offers 2.1.0, which counts as newer
            Assert.Equal("2.1.0", addin.Ui(() => Addin.Control(form, "versionlabel").Text));
            addin.Ui(() => ((Button)Addin.Control(form, "button1")).PerformClick());

            Assert.True(addin.Said("RebootMsg"));
            Assert.StartsWith("Update package", File.ReadAllText(package));
            // after the download the form has closed and been disposed
            Assert.True(addin.Ui(() => form.IsDisposed));
        }

        [Fact]
        public void DontShowAgainKeepsTheUpdateFormAway()
        {
            addin.BeforeLicenceAnswer();
            Tick();
            UpdateForm form = addin.WaitForForm<UpdateForm>();
            addin.Ui(() => { ((CheckBox)Addin.Control(form, "notviewcheckBox")).Checked = true; ((Button)Addin.Control(form, "button2")).PerformClick(); });
            try
            {
                Timer timer = Tick();
                // the timer switches itself off once a check is done; only then does the absence
                // of a form prove anything
                Addin.WaitFor(() => !addin.Ui(() => timer.Enabled));
                Assert.False(addin.Ui(() => System.Windows.Forms.Application.OpenForms.OfType<UpdateForm>().Any()));
            }
            finally { addin.Ui(() => { Settings.Instance.viewUpdateForm = true; Settings.Instance.Save(); }); }
        }

        [Fact]
        public void ThePbxIsCompatibleFromTheInstalledFrameworkVersionOn()
        {
            addin.BeforeLicenceAnswer();
            string read = addin.AddIn.pbxVersion;
            try
            {
                // "-1" is ignored, and "5.10.0" still maps to "5.4.3", so the parts are compared
                // as numbers, since as strings "5.10" would sort below "5.4"; "5.4.2" falls below
                // every supported version and gets ""
                foreach (var (pbx, compatible) in new[] { ("5.4.3-1", "5.4.3"), ("5.10.0", "5.4.3"), ("5.4.2", "") })
                {
                    addin.AddIn.pbxVersion = pbx;
                    Assert.Equal(compatible, addin.AddIn.getCompatiblePbxVersion());
                }

                // no PBX version read: the check stops and says so
                addin.AddIn.pbxVersion = "";
                Tick();
                Addin.WaitFor(() => addin.Said("ExceptionRetrievePbxVersion"));
                Assert.False(addin.Ui(() => System.Windows.Forms.Application.OpenForms.OfType<UpdateForm>().Any()));
            }
            finally { addin.AddIn.pbxVersion = read; }
        }
    }
}
