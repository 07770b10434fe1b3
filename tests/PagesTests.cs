/*
 * Drives the add-in's ribbon callbacks, windows and forms inside a running Outlook and checks
 * their effects on the simulated PBX data, the message log, the task pane and new Outlook items.
 * Ribbon builds the ribbon in the order the host does, and Press invokes a callback by name
 * through reflection on the UI thread, so each test runs a callback as Outlook would. WithPbx
 * changes one attribute of the PBX data under the PBX lock and restores it afterwards. Recs and
 * Said read snapshots of recordings and messages under their locks, since the add-in writes them
 * from other threads. All tests share one add-in fixture, so each restores the settings it alters
 * and closes the windows it opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Office;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;

namespace LanvoRix.Tests
{
    // call recording from the contact window, the PBX pages in the task pane, fax-to-mail, the chat menu from presence.xml,
    // the call popup on a number selected in a mail, the info window
    [Collection("addin")]
    public class PagesTests
    {
        /// <summary>
        /// Fixture shared by every class of the "addin" collection; it gives access to the running
        /// add-in, its simulated PBX, the logged messages and the UI thread.
        /// </summary>
        readonly Addin addin;
        /// <summary>
        /// A separate handle on Outlook, used to create items and find windows without going
        /// through the add-in.
        /// </summary>
        readonly Outlook.Application app = new Outlook.Application();
        public PagesTests(Addin addin) { this.addin = addin; }

        // the ribbon as Outlook loads it; the ids it invalidates go to invalidated
        RibbonXAddin Ribbon(string ribbonId, List<string> invalidated = null)
        {
            addin.BeforeLicenceAnswer();
            // The ribbon object is requested with the IRibbonExtensibility GUID through
            // IOfficeEntryPoint.RequestService, the same call the host makes.
            var ribbon = (RibbonXAddin)((IOfficeEntryPoint)addin.AddIn).RequestService(typeof(IRibbonExtensibility).GUID);
            var ui = new RibbonUI();
            // Subscribed before Ribbon_Load so that every later invalidation is recorded in order;
            // the contact test expects a null entry when a new window opens.
            if (invalidated != null) ui.Invalidated += invalidated.Add;
            // GetCustomUI comes before Ribbon_Load, as it does when Outlook loads the ribbon, and
            // both run on the UI thread.
            addin.Ui(() => { ribbon.GetCustomUI(ribbonId); ribbon.Ribbon_Load(ui); });
            return ribbon;
        }

        // a callback named in the ribbon XML, called as the host calls it
        object Press(RibbonXAddin ribbon, string callback, string id, string tag = null, object context = null) =>
            addin.Ui(() => typeof(RibbonXAddin).GetMethod(callback).Invoke(ribbon, new object[] { new RibbonControl(id, tag, context) }));

        /// <summary>
        /// Shows the contact and returns its inspector; Single fails the test if the contact is in
        /// no window or in more than one.
        /// </summary>
        Outlook.Inspector Display(Outlook.ContactItem contact)
        {
            addin.Ui(() => contact.Display());
            return app.Inspectors.Cast<Outlook.Inspector>().Single(i => i.CurrentItem == contact);
        }

        Outlook.ContactItem Contact(string first, string last, string company = null)
        {
            // The contact is never saved, so closing its window with olDiscard leaves nothing
            // behind.
            var c = (Outlook.ContactItem)app.CreateItem(Outlook.OlItemType.olContactItem);
            // FullName is set explicitly, so a recording's description can end with first name,
            // last name and company, as the recording test expects.
            c.FirstName = first; c.LastName = last; c.FullName = first + " " + last; c.CompanyName = company;
            return c;
        }

        // an attribute of a PBX user (or of the PBX, user null) changed for the time of an action
        void WithPbx(string user, string attribute, string value, Action action)
        {
            XElement e;
            string old;
            lock (addin.Pbx)
            {
                // A null user selects the root element, which holds PBX-wide attributes such as
                // version. Otherwise Single picks the one user element with that username, and it
                // throws before anything is changed if there is none.
                e = user == null ? addin.Pbx.Data.Root : addin.Pbx.Data.Root.Element("users").Elements("user").Single(u => (string)u.Attribute("username") == user);
                // old is null when the attribute was absent, and SetAttributeValue with null
                // removes it, so the restore in finally returns the element to its prior state
                // either way.
                old = (string)e.Attribute(attribute);
                e.SetAttributeValue(attribute, value);
            }
            // The finally also runs when an assertion inside the action fails, so later tests
            // never see the changed value.
            try { action(); }
            finally { lock (addin.Pbx) e.SetAttributeValue(attribute, old); }
        }

        /// <summary>
        /// Each rec is copied with new XElement, so assertions work on a snapshot that later writes
        /// by the PBX cannot change.
        /// </summary>
        List<XElement> Recs() { lock (addin.Pbx) return addin.Pbx.Data.Root.Element("callrecs").Elements("rec").Select(r => new XElement(r)).ToList(); }

        /// <summary>
        /// Counts messages that contain the text rather than equal it. Comparing a count taken
        /// before an action with one taken after gives the number of new messages.
        /// </summary>
        int Said(string text) { lock (addin.Messages) return addin.Messages.Count(m => m.Contains(text)); }

        [Fact]
        public void RecordButtonOfTheContactWindowStartsAndStopsTheRecording()
        {
            var invalidated = new List<string>();
            RibbonXAddin ribbon = Ribbon("Microsoft.Outlook.Contact", invalidated);
            Outlook.Inspector window = Display(Contact("Marco", "Gialli", "Gialli SpA"));
            // The count is taken beforehand so the new recording shows as exactly one more.
            int recs = Recs().Count;
            Assert.Equal(addin.Text("Record"), Press(ribbon, "ButtonRec_getLabel", "ButtonCallRec", null, window));

            // The first click starts a recording on the PBX.
            Press(ribbon, "onRecButtonClick", "ButtonCallRec", null, window);
            XElement rec = Recs().Last();
            Assert.Equal(recs + 1, Recs().Count);
            // A running recording carries the user and number "201" and has no stop attribute yet.
            Assert.Equal(new[] { "mrossi", "201", null }, new[] { (string)rec.Attribute("user"), (string)rec.Attribute("number"), (string)rec.Attribute("stop") });
            Assert.EndsWith(" Marco Gialli Gialli SpA", (string)rec.Attribute("description"));
            // Opening the window invalidates with null first, then the click invalidates the
            // button so its label is fetched again.
            Assert.Equal(new[] { null, "ButtonCallRec" }, invalidated); // the new window, then the button
            Assert.Equal(addin.Text("Stop"), Press(ribbon, "ButtonRec_getLabel", "ButtonCallRec", null, window));

            // The second click stops the same recording: Recs().Last() gains a stop attribute and
            // no new record is added.
            Press(ribbon, "onRecButtonClick", "ButtonCallRec", null, window);
            Assert.NotNull(Recs().Last().Attribute("stop"));
            // One more invalidation, for the button going back from Stop to Record.
            Assert.Equal(3, invalidated.Count);
            Assert.Equal(addin.Text("Record"), Press(ribbon, "ButtonRec_getLabel", "ButtonCallRec", null, window));
            // olDiscard closes without a save prompt for the unsaved contact.
            addin.Ui(() => window.Close(Outlook.OlInspectorClose.olDiscard));
        }

        [Fact]
        public void EachPageOpensInTheTaskPane()
        {
            RibbonXAddin ribbon = Ribbon("Microsoft.Outlook.Explorer");
            // Each callback is paired with its tag. The per-contact SMS and fax buttons get a
            // formatted number as the tag; menu buttons get null.
            var pages = new[]
            {
                ("SmsSendButtonClick", null), ("SmsReportInButtonClick", null), ("SmsReportOutButtonClick", null), ("onSmsButtonClick", "02 1234-5678"),
                ("FaxSendButtonClick", null), ("FaxReportButtonClick", null), ("onFaxButtonClick", "(02) 1234.5679"),
                ("MobilityGroupsButtonClick", null), ("MobilityRulesButtonClick", null), ("MobilitySchedulingButtonClick", null),
                ("PersonalNumbersButtonClick", null), ("PersonalSettingsButtonClick", null), ("RecordsListButtonClick", null),
            };
            foreach (var (callback, tag) in pages)
            {
                // The pane is hidden before each press, so the assertion shows that this callback
                // opened it and not an earlier one.
                addin.Ui(() => addin.AddIn.myCustomTaskPane.Visible = false);
                Press(ribbon, callback, "button1", tag);
                // The callback name is the failure message, so a failing run names the page that
                // did not open.
                Assert.True(addin.AddIn.myCustomTaskPane.Visible, callback);
            }
        }

        [Fact]
        public void PagesAndRecordingNeedTheirPermissionBitMobilityAndPbxVersion()
        {
            RibbonXAddin ribbon = Ribbon("Microsoft.Outlook.Contact");
            Outlook.Inspector window = Display(Contact("Sara", "Blu"));
            // One page opens normally first, then the pane is hidden, so the final Visible check
            // shows that none of the refused presses opened it.
            Press(ribbon, "PersonalSettingsButtonClick", "ButtonPersonalSettings");
            addin.Ui(() => addin.AddIn.myCustomTaskPane.Visible = false);
            // Baselines for refusal messages and recordings, so the later asserts count only what
            // this test causes.
            int refused = Said(addin.Text("NotPermission")), recs = Recs().Count;

            // The twenty low bits of perms are set, yet this test expects both the recording and
            // the records list to be refused.
            WithPbx("mrossi", "perms", ((1 << 20) - 1).ToString(), () =>
            {
                Press(ribbon, "onRecButtonClick", "ButtonCallRec", null, window);
                Press(ribbon, "RecordsListButtonClick", "ButtonRecordsList");
            });
            // With perms at zero, each of these four pages is expected to be refused.
            WithPbx("mrossi", "perms", "0", () =>
            {
                foreach (string callback in new[] { "SmsSendButtonClick", "SmsReportInButtonClick", "FaxSendButtonClick", "PersonalNumbersButtonClick" })
                    Press(ribbon, callback, "button1");
            });
            // A mobility value of zero refuses the mobility rules page whatever the perms are.
            WithPbx("mrossi", "mobility", "0", () => Press(ribbon, "MobilityRulesButtonClick", "ButtonMobilityRules"));
            // The seven presses above must add exactly seven refusal messages in total: two, four
            // and one.
            Assert.Equal(refused + 7, Said(addin.Text("NotPermission")));

            // a PBX older than 5.4.3 cannot record
            int old = Said("not compatible");
            // The version is checked against 5.4.3. Here recording is refused with a "not
            // compatible" message instead of the permission message.
            WithPbx(null, "version", "Voismart Orchestra v5.2.9-1.vs", () => Press(ribbon, "onRecButtonClick", "ButtonCallRec", null, window));
            Assert.Equal(old + 1, Said("not compatible"));

            // No refused page opened the pane.
            Assert.False(addin.AddIn.myCustomTaskPane.Visible);
            // Neither refused recording click added a record.
            Assert.Equal(recs, Recs().Count);
            Assert.Equal(addin.Text("Record"), Press(ribbon, "ButtonRec_getLabel", "ButtonCallRec", null, window));
            addin.Ui(() => window.Close(Outlook.OlInspectorClose.olDiscard));
        }

        [Fact]
        public void FaxToMailOpensAMailToTheFaxDomain()
        {
            RibbonXAddin ribbon = Ribbon("Microsoft.Outlook.Explorer");
            // Settings.Instance is shared by all tests, so the password is saved here and restored
            // in finally.
            string password = Settings.Instance.PasswordFaxToMail;
            Settings.Instance.PasswordFaxToMail = "faxpwd";
            try
            {
                // The tag's number is reduced to digits for the address: "02 1234 5679" becomes
                // "0212345679" before the fax domain.
                Press(ribbon, "onFaxToMailButtonClick", "button17", "02 1234 5679");
                var mail = (Outlook.MailItem)app.ActiveInspector().CurrentItem;
                Assert.Equal("0212345679@fax.pbx.local", mail.To);
                // The body carries usr and pwd lines, each followed by a blank line. The password
                // is the one in the settings at the time of the press.
                Assert.Contains("usr:mrossi\n\n", mail.Body);
                Assert.Contains("pwd:faxpwd\n\n", mail.Body);

                // Without a number, the menu button opens a mail whose address has an empty part
                // before the "@".
                Press(ribbon, "FaxToMailButtonClick", "ButtonFaxToMail");
                Assert.Equal("@fax.pbx.local", ((Outlook.MailItem)app.ActiveInspector().CurrentItem).To);
            }
            finally
            {
                Settings.Instance.PasswordFaxToMail = password;
                // Every open mail window is closed without saving, including any that this test
                // did not open.
                foreach (Outlook.Inspector i in app.Inspectors.Cast<Outlook.Inspector>().Where(i => i.CurrentItem is Outlook.MailItem))
                    addin.Ui(() => i.Close(Outlook.OlInspectorClose.olDiscard));
            }
        }

        [Fact]
        public void ChatMenuOffersTheContactsAddressFoundInPresenceXml()
        {
            RibbonXAddin ribbon = Ribbon("Microsoft.Outlook.Explorer");
            // The file the add-in reads presence from, under the roaming application data folder;
            // the test writes it and deletes it.
            string presence = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VOISMART\\Softphone\\presence.xml";
            Outlook.ContactItem contact = Contact("Anna", "Neri");
            contact.Email1Address = "anna.neri@example.com";
            // The second address is the one listed in the presence file. The menu is expected to
            // offer that address, not the first one.
            contact.Email2Address = "anna@jabber.example.com";
            // A contacts explorer is created on the UI thread so the contact can be selected in it
            // and passed as the callback's context.
            Outlook.Explorer explorer = addin.Ui(() => app.Explorers.Add(app.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts)));
            explorer.AddToSelection(contact);
            // The returned menu XML must hold exactly one child element, or Single fails.
            Func<XElement> menu = () => XElement.Parse((string)Press(ribbon, "get_im_menu", "IM_mnu", null, explorer)).Elements().Single();
            try
            {
                // One presence user whose jabberid matches the contact's second address.
                new XElement("users", new XElement("user", new XElement("jabberid", "anna@jabber.example.com"),
                    new XElement("presence", "Online"), new XElement("status", "In ufficio"))).Save(presence);
                XElement chat = menu();
                Assert.Equal(new[] { "anna@jabber.example.com", addin.Text("StartChat"), "onIMButtonClick" },
                    new[] { (string)chat.Attribute("tag"), (string)chat.Attribute("label"), (string)chat.Attribute("onAction") });
                // Only checks that starting a chat with the offered address runs without throwing.
                Press(ribbon, "onIMButtonClick", "buttonIM", "anna@jabber.example.com", explorer);

                // Without the file the menu still has one item, but its tag is empty.
                File.Delete(presence);
                Assert.Equal("", (string)menu().Attribute("tag"));
            }
            finally
            {
                // Deleted again in case an assertion failed earlier; File.Delete does not throw
                // when the file is already gone.
                File.Delete(presence);
                addin.Ui(() => explorer.Close());
            }
        }

        [Fact]
        public void NumberSelectedInAMailOpensTheCallPopup()
        {
            addin.BeforeLicenceAnswer();
            // The popup setting is shared, so it is saved here and restored in finally.
            bool popup = Settings.Instance.popupCall;
            Outlook.Explorer explorer = addin.Ui(() => app.Explorers.Add(app.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts)));
            var mail = (Outlook.MailItem)app.CreateItem(Outlook.OlItemType.olMailItem);
            // The body holds a formatted number between words. Selecting the number and selecting
            // a word give the two cases tested below.
            mail.Body = "Richiamami al 02 1234-5670 entro sera";
            addin.Ui(() => mail.Display());
            Outlook.Inspector window = app.ActiveInspector();
            Action<string> select = text =>
            {
                // Relies on character offsets in Body matching those in the Word editor's
                // document, which this one-line body allows.
                int at = mail.Body.IndexOf(text);
                addin.Ui(() => ((Word.Document)window.WordEditor).Application.Selection.SetRange(at, at + text.Length));
            };
            try
            {
                Settings.Instance.popupCall = true;
                select("02 1234-5670");
                CallForm form = addin.AddIn.callForm;
                Assert.True(addin.Ui(() => form.Visible));
                // The popup shows the selection reduced to digits: "02 1234-5670" becomes
                // "0212345670".
                Assert.Equal("0212345670", addin.Ui(() => Addin.Control(form, "NumbertextBox").Text));
                int from;
                // Actions recorded before the click are skipped, so the wait matches only the call
                // made by this click.
                lock (addin.Pbx) from = addin.Pbx.Actions.Count;
                addin.Ui(() => ((Button)Addin.Control(form, "Callbutton")).PerformClick());
                // The call reaches the PBX asynchronously; WaitFor polls until an action for that
                // exten and user appears.
                Addin.WaitFor(() => { lock (addin.Pbx) return addin.Pbx.Actions.Skip(from).Any(a => (string)a.Element("exten") == "0212345670" && (string)a.Attribute("user") == "mrossi"); });
                // The popup hides once the call is placed.
                Assert.False(addin.Ui(() => form.Visible));

                // words, and any selection when the popup is off, open nothing
                select("Richiamami");
                // The popup was already hidden, so the assert below covers both the word selection
                // and the number selected with the popup off.
                Settings.Instance.popupCall = false;
                select("02 1234-5670");
                Assert.False(addin.Ui(() => form.Visible));
            }
            finally
            {
                Settings.Instance.popupCall = popup;
                addin.Ui(() => { window.Close(Outlook.OlInspectorClose.olDiscard); explorer.Close(); });
            }
        }

        [Fact]
        public void InfoButtonShowsNameAndVersion()
        {
            RibbonXAddin ribbon = Ribbon("Microsoft.Outlook.Explorer");
            Press(ribbon, "InfoButtonClick", "ButtonInfo");
            // The form is shown asynchronously, so the test waits for it instead of reading it
            // right after the press.
            InfoForm form = addin.WaitForForm<InfoForm>();
            Assert.Equal(new[] { "VoiSmart Outlook Addin", "VoiSmart Plugin Outlook 2010", "Version 2.0.0" },
                addin.Ui(() => new[] { form.Text, Addin.Control(form, "Namelabel").Text, Addin.Control(form, "Versionlabel").Text }));
            // Ok closes the window, and closing disposes it, which the next assert checks.
            addin.Ui(() => ((Button)Addin.Control(form, "Okbutton")).PerformClick());
            Assert.True(addin.Ui(() => form.IsDisposed));
        }
    }
}
