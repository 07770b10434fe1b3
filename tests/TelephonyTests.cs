using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace LanvoRix.Tests
{
    // call, video call and incoming call jobs, from the ribbon and from a call rung by the PBX stand-in
    [Collection("addin")]
    public class TelephonyTests
    {
        readonly Addin addin;
        public TelephonyTests(Addin addin) { this.addin = addin; }

        /// <summary>
        /// creates a contact in the given folder on the UI thread and leaves it unsaved, so callers
        /// set its numbers and call Save themselves
        /// </summary>
        Outlook.ContactItem Contact(Outlook.MAPIFolder folder, string first, string last)
        {
            return addin.Ui(() =>
            {
                Outlook.ContactItem contact = (Outlook.ContactItem)folder.Items.Add(Outlook.OlItemType.olContactItem);
                contact.FirstName = first;
                contact.LastName = last;
                return contact;
            });
        }

        // contacts of these tests stay in a sub-folder of their own, out of the synced default folder
        Outlook.MAPIFolder Clients()
        {
            // looks the sub-folder up by name and adds it only when the lookup yields null, so
            // every test reuses one folder
            return addin.Ui(() => addin.Contacts.Folders["Clienti"] ?? addin.Contacts.Folders.Add("Clienti"));
        }

        /// <summary>
        /// reads the count under a lock on addin.Pbx, the same lock the tests hold while indexing
        /// Actions
        /// </summary>
        int ActionCount() { lock (addin.Pbx) return addin.Pbx.Actions.Count; }

        /// <summary>
        /// counts journal entries whose subject starts with the given text; the default folder is
        /// fetched outside addin.Ui and its items are read inside it
        /// </summary>
        int Journal(string subjectStart)
        {
            Outlook.MAPIFolder journal = addin.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderJournal);
            return addin.Ui(() => journal.Items.Cast<Outlook.JournalItem>().Count(j => j.Subject.StartsWith(subjectStart)));
        }

        [Fact]
        public void TheCallMenuCallsTheChosenNumberWithThePrefix()
        {
            addin.BeforeLicenceAnswer();
            Outlook.ContactItem contact = Contact(Clients(), "Elena", "Rosa");
            addin.Ui(() =>
            {
                contact.BusinessTelephoneNumber = "+39 (02) 555-0101";
                contact.MobileTelephoneNumber = "347 5550102";
                contact.Save();
                // the handlers below get this selection as their context, so it is cleared first
                // and then holds only this contact
                addin.Explorer.ClearSelection();
                addin.Explorer.AddToSelection(contact);
                // the prefix "0" is put in front of every number dialled below
                Settings.Instance.Prefix = "0";
            });
            // earlier actions belong to earlier tests; the next one this test sends lands at index
            // from
            int from = ActionCount();
            string journal = addin.Text("SendCall") + " Elena Rosa";
            int before = Journal(journal);
            try
            {
                // the menu comes back as XML with one button per filled number, each carrying the
                // number in its label plus an id and a tag that are passed back on click
                XElement menu = XElement.Parse(addin.Ui(() => addin.Ribbon.update_contact_numbers_menu(new RibbonControl("Call_Contextmenu", "", addin.Explorer.Selection))));
                XElement mobile = menu.Elements().Single(b => b.Attribute("label").Value.EndsWith("347 5550102"));
                // two buttons, for the business and mobile numbers
                Assert.Equal(2, menu.Elements().Count());
                Assert.Equal("onCallButtonClick", mobile.Attribute("onAction").Value);

                addin.Ui(() => addin.Ribbon.onCallButtonClick(new RibbonControl(mobile.Attribute("id").Value, mobile.Attribute("tag").Value, addin.Explorer.Selection)));
                Addin.WaitFor(() => ActionCount() > from);
                lock (addin.Pbx)
                {
                    XElement originate = addin.Pbx.Actions[from];
                    Assert.Equal("originate", (string)originate.Element("command"));
                    // "347 5550102" loses its space and gets the prefix: "0" + "3475550102" =
                    // "03475550102"
                    Assert.Equal("03475550102", (string)originate.Element("exten"));
                    Assert.Equal("SIP/201", (string)originate.Element("channel"));
                }
                // one journal entry for each call placed
                Assert.Equal(before + 1, Journal(journal));

                // a number with the international prefix is called as a national one, after the prefix setting
                XElement business = menu.Elements().Single(b => b.Attribute("label").Value.EndsWith("555-0101"));
                // "+39 (02) 555-0101" drops the +39 and its punctuation to give "025550101", and
                // the prefix turns that into "0025550101"
                from = ActionCount();
                addin.Ui(() => addin.Ribbon.onCallButtonClick(new RibbonControl(business.Attribute("id").Value, business.Attribute("tag").Value, addin.Explorer.Selection)));
                Addin.WaitFor(() => ActionCount() > from);
                lock (addin.Pbx)
                    Assert.Equal("0025550101", (string)addin.Pbx.Actions[from].Element("exten"));
            }
            finally
            {
                // runs even when an assert fails, so no later test dials with the prefix
                addin.Ui(() => { Settings.Instance.Prefix = ""; Settings.Instance.Save(); });
            }
        }

        [Fact]
        public void AVideoCallFromTheContactWindowGoesToTheSoftphoneNotToThePbx()
        {
            addin.BeforeLicenceAnswer();
            Outlook.ContactItem contact = Contact(Clients(), "Ivo", "Bruno");
            // Display(false) opens the contact without blocking, and it becomes the active
            // inspector read on the next line
            addin.Ui(() => { contact.MobileTelephoneNumber = "3405550103"; contact.Save(); contact.Display(false); });
            Outlook.Inspector inspector = addin.OutlookApp.ActiveInspector();
            int from = ActionCount();

            // the tag carries the number to call, and the context is the inspector instead of an
            // explorer selection
            addin.Ui(() => addin.Ribbon.onVideoCallButtonClick(new RibbonControl("button3", "3405550103", inspector)));

            // the video call is journaled under the same SendCall subject as a plain call
            Assert.Equal(1, Journal(addin.Text("SendCall") + " Ivo Bruno"));
            // nothing should arrive, so the test waits a fixed half second before checking that
            // the count did not grow
            Thread.Sleep(500);
            Assert.Equal(from, ActionCount());
            addin.Ui(() => inspector.Close(Outlook.OlInspectorClose.olDiscard));
        }

        [Fact]
        public void ARingShowsTheCallerFoundInASubFolderAndJournalsIt()
        {
            addin.BeforeLicenceAnswer();
            Outlook.ContactItem contact = Contact(Clients(), "Dario", "Neri");
            // the number is stored with +39, while the ring below sends 0039 and must still match
            // it
            addin.Ui(() => { contact.CompanyName = "Neri Srl"; contact.MobileTelephoneNumber = "+39 333 555-0104"; contact.Save(); });
            string journal = addin.Text("IncomingCall") + " Dario Neri";
            // a contact group in the default folder, searched before the sub-folders
            Outlook.DistListItem group = addin.Ui(() => (Outlook.DistListItem)addin.Contacts.Items.Add(Outlook.OlItemType.olDistributionListItem));
            addin.Ui(() => group.Save());

            // WaitFor keeps calling Ring until it returns 2
            Addin.WaitFor(() => addin.Pbx.Ring("201", "00393335550104") == 2);

            IncomingCallForm popup = addin.WaitForForm<IncomingCallForm>();
            Assert.Contains("Neri Srl", addin.Ui(() => Addin.Control(popup, "MessagelinkLabel").Text));
            Assert.Contains("Dario Neri", addin.Ui(() => Addin.Control(popup, "MessagelinkLabel").Text));
            // exactly one entry, because the contact name is new to this test
            Assert.Equal(1, Journal(journal));
            addin.Ui(() => popup.Close());

            // with AutomaticOpenContact the caller's contact opens instead, and closes again by itself
            addin.Ui(() => Settings.Instance.AutomaticOpenContact = true);
            try
            {
                // baseline, so the caller's contact shows up as one extra inspector
                int inspectors = addin.OutlookApp.Inspectors.Count;
                addin.Pbx.Ring("201", "00393335550104");
                Addin.WaitFor(() => addin.OutlookApp.Inspectors.Count == inspectors + 1);
                // the inspector shows the caller's own contact, not the group that is searched
                // first
                Assert.Same(contact, addin.OutlookApp.ActiveInspector().CurrentItem);
                // the contact window must close by itself within 20000 ms
                Addin.WaitFor(() => addin.OutlookApp.Inspectors.Count == inspectors, 20000);
            }
            finally
            {
                // the group is deleted so it does not stay in the default folder for later tests
                addin.Ui(() => { Settings.Instance.AutomaticOpenContact = false; Settings.Instance.Save(); group.Delete(); });
            }
        }

        [Fact]
        public void WithNotifyCallsOffARingShowsNoPopup()
        {
            addin.BeforeLicenceAnswer();
            // set without Save; the finally saves the restored value
            addin.Ui(() => Settings.Instance.NotifyCall = false);
            try
            {
                Addin.WaitFor(() => addin.Pbx.Ring("201", "0498880106") == 2);
                // a popup would open asynchronously, so its absence is checked only after 1.5 s
                Thread.Sleep(1500);
                Assert.Empty(addin.Ui(() => Application.OpenForms.OfType<IncomingCallForm>().ToList()));
            }
            finally { addin.Ui(() => { Settings.Instance.NotifyCall = true; Settings.Instance.Save(); }); }
        }

        [Fact]
        public void ARingWithNoNumberNamesNoEarlierCaller()
        {
            addin.BeforeLicenceAnswer();
            Outlook.ContactItem contact = Contact(Clients(), "Ugo", "Ferri");
            // NotifyInternalCall is turned on, and the empty-number ring below is expected to open
            // a popup
            addin.Ui(() => { contact.MobileTelephoneNumber = "3335550107"; contact.Save(); Settings.Instance.NotifyInternalCall = true; });
            string journal = addin.Text("IncomingCall") + " Ugo Ferri";
            try
            {
                Addin.WaitFor(() => addin.Pbx.Ring("201", "3335550107") == 2);
                IncomingCallForm first = addin.WaitForForm<IncomingCallForm>();
                addin.Ui(() => first.Close());
                // journal count after the named call; the ring with no number must leave it
                // unchanged
                int journaled = Journal(journal);

                // an empty caller number, straight after a ring that matched a contact
                addin.Pbx.Ring("201", "");
                IncomingCallForm popup = addin.WaitForForm<IncomingCallForm>();
                Assert.DoesNotContain("Ugo Ferri", addin.Ui(() => Addin.Control(popup, "MessagelinkLabel").Text));
                Assert.Equal(journaled, Journal(journal));
                addin.Ui(() => popup.Close());
            }
            finally { addin.Ui(() => { Settings.Instance.NotifyInternalCall = false; Settings.Instance.Save(); }); }
        }

        [Fact]
        public void AnUnknownCallerBecomesANewContactAndInternalCallsAreSkipped()
        {
            addin.BeforeLicenceAnswer();
            // ringing from extension 202 counts as an internal call, so with the default settings
            // no popup appears
            Addin.WaitFor(() => addin.Pbx.Ring("201", "202") == 2);
            Thread.Sleep(1500);
            Assert.Empty(addin.Ui(() => Application.OpenForms.OfType<IncomingCallForm>().ToList()));

            addin.Pbx.Ring("201", "0498880105");
            IncomingCallForm popup = addin.WaitForForm<IncomingCallForm>();
            addin.Ui(() =>
            {
                // no contact matches, so the label shows the bare number
                Assert.Equal("0498880105", Addin.Control(popup, "MessagelinkLabel").Text);
                // the private link handler is invoked through reflection with null sender and null
                // args; the number type and target folder are then filled in before button1
                // confirms
                popup.GetType().GetMethod("MessagelinkLabel_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(popup, new object[] { null, null });
                Addin.Control(popup, "TypeNumbercomboBox").Text = addin.Text("MobileTelephoneNumber");
                Addin.Control(popup, "FoldercomboBox").Text = "Clienti";
                ((Button)Addin.Control(popup, "button1")).PerformClick();
            });
            // button1 leaves the new contact open in an inspector, and it stays unsaved until the
            // Save below
            Outlook.ContactItem created = (Outlook.ContactItem)addin.OutlookApp.ActiveInspector().CurrentItem;
            Assert.Equal("0498880105", created.MobileTelephoneNumber);
            addin.Ui(() => { created.Save(); popup.Close(); });
            // finding the exact number in the sub-folder proves the contact was saved there
            Assert.NotNull(addin.Ui(() => Clients().Items.Find("[MobileTelephoneNumber]='0498880105'")));
        }
    }
}
