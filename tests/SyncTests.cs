/*
 * Runs the add-in's sync window against a simulated PBX: phonebook contacts both ways between an
 * Outlook contacts sub-folder and the PBX, and PBX agenda conferences copied into the calendar.
 * PBX-side changes go through the same web-service clients the add-in uses (LDAP, Agenda), each
 * call with a fresh token, while the results are read straight from the simulated PBX's XML under
 * its lock. Show opens the window as the Sync button does, and Click presses a button, feeds
 * queued answers to any message boxes, then joins the form's private sync thread so assertions run
 * after the sync ends. Outlook and PBX change times count in whole seconds, so tests sleep past
 * second boundaries between syncs. Contacts are linked to entries through CustomerID, which holds
 * the entry's dn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.VisualStudio.Tools.Office;
using WSVoiSmartDll.AgendaWebReference;
using WSVoiSmartDll.LdapContactsWebReference;
using WSVoiSmartDll.PBX;
using Xunit;

namespace LanvoRix.Tests
{
    // the sync window of the ribbon's Sync button: contacts with the PBX phonebooks both ways, the PBX agenda into the calendar
    [Collection("addin")]
    public class SyncTests
    {
        /// <summary>
        /// The simulated PBX's address, also the first part of every sync key.
        /// </summary>
        const string Ip = "127.0.0.1";
        readonly Addin addin;
        readonly LDAP ldap = new LDAP(Ip, 0);
        public SyncTests(Addin addin) { this.addin = addin; }

        /// <summary>
        /// A new Outlook application handle on each call, used only to reach a default folder.
        /// </summary>
        static MAPIFolder Root(OlDefaultFolders kind) => new Microsoft.Office.Interop.Outlook.Application().Session.GetDefaultFolder(kind);

        /// <summary>
        /// Returns the sub-folder of Contacts with that name, adding it when the lookup yields
        /// null.
        /// </summary>
        static MAPIFolder Folder(string name) => Root(OlDefaultFolders.olFolderContacts).Folders[name] ?? Root(OlDefaultFolders.olFolderContacts).Folders.Add(name);

        /// <summary>
        /// OfType skips items in the folder that are not contacts.
        /// </summary>
        static List<ContactItem> Contacts(string folder) => Folder(folder).Items.OfType<ContactItem>().ToList();

        static ContactItem Contact(string folder, string first, string last, string number)
        {
            // Saved at once so the contact exists in the folder for the next sync; its CustomerID
            // stays empty until a sync links it to an entry.
            ContactItem c = (ContactItem)Folder(folder).Items.Add(OlItemType.olContactItem);
            c.FirstName = first; c.LastName = last; c.BusinessTelephoneNumber = number;
            c.Save();
            return c;
        }

        static string Token() => new WSVoiSmartDll.Common.Auth(Ip).GetToken("mrossi", "secret1");

        // PBX-side changes, made as mrossi (admin): a new entry (no dn) or a changed one
        string Entry(int type, string dn, string last, string number)
        {
            var data = new inputDatiContatto { sn = last, givenname = "Test" };
            // Every test entry has one number of type TelUfficio, read back by Number.
            var numbers = new[] { new inputVoismartNumber { vsnumber = number, vsnumtype = "TelUfficio" } };
            // Without a dn the entry is added and the call's returned string serves as its dn in
            // later calls; with a dn the existing entry is modified. type 0 is the public
            // phonebook and type 1 the user's own.
            return dn == null ? ldap.ldapAddContact(Token(), data, numbers, type, 1) : ldap.ldapModifySyncContact(Token(), dn, data, numbers, type, 1);
        }

        void RemoveEntries(params string[] dns) => ldap.ldapRemoveContacts(Token(), dns, 1);

        // the PBX phonebook's entries by dn (type 1: mrossi's own)
        Dictionary<string, XElement> Book(int type)
        {
            // Type 0 takes every public phonebook whatever its owner; type 1 only books owned by
            // the test user. ToDictionary throws on a duplicate dn, and each entry is copied so it
            // can be read outside the lock.
            lock (addin.Pbx)
                return addin.Pbx.Data.Root.Elements("phonebook").Where(b => (int)b.Attribute("type") == type && (type == 0 || (string)b.Attribute("owner") == "mrossi"))
                    .Elements("entry").ToDictionary(e => (string)e.Attribute("dn"), e => new XElement(e));
        }

        static string Number(XElement entry) => (string)entry.Element("number");

        // the Outlook folder holds the phonebook: one contact per entry, linked by CustomerID = dn
        void Mirrors(string folder, Dictionary<string, XElement> book) =>
            Assert.Equal(book.Keys.OrderBy(k => k), Contacts(folder).Select(c => c.CustomerID).OrderBy(k => k));

        // the contacts page with no active sync, on a contacts sub-folder of the test
        SyncroForm Open(string folder, string phonebook)
        {
            // The folder is created before the window opens so its combo box can list it.
            Folder(folder);
            SyncroForm form = Show(0);
            // Reset clears any active sync, so each test begins with a first sync.
            Click(form, "resetSyncButton");
            Choose(form, folder, phonebook);
            return form;
        }

        // the window as the ribbon's Sync button shows it, on its contacts (0) or agenda (1) page
        SyncroForm Show(int page)
        {
            addin.BeforeLicenceAnswer();
            var ribbon = (RibbonXAddin)((IOfficeEntryPoint)addin.AddIn).RequestService(typeof(IRibbonExtensibility).GUID);
            return addin.Ui(() =>
            {
                // A visible window is closed first, so the Sync button shows it anew on the
                // requested page.
                if (addin.AddIn.sincroForm.Visible) addin.AddIn.sincroForm.Close();
                ribbon.SyncButtonClick(new RibbonControl("SyncButton", null, null));
                ((TabControl)Addin.Control(addin.AddIn.sincroForm, "tabControl1")).SelectedIndex = page;
                return addin.AddIn.sincroForm;
            });
        }

        void Choose(SyncroForm form, string folder, string phonebook) => addin.Ui(() =>
        {
            Addin.Control(form, "FoldercomboBox").Text = folder;
            Addin.Control(form, "RubcomboBox").Text = addin.Text(phonebook);
        });

        // clicks a button of the window and waits for the sync it may start (a thread of its own, with the popup)
        void Click(SyncroForm form, string button, params DialogResult[] answers)
        {
            // Queued answers are taken by the message boxes the sync asks. After the sync, any
            // answer left over fails the test, so the count passed here must match the boxes that
            // appear.
            foreach (DialogResult a in answers) addin.Answers.Enqueue(a);
            addin.Ui(() => ((Button)Addin.Control(form, button)).PerformClick());
            Join(form);
            int unasked = addin.Answers.Count;
            addin.Answers.Clear();
            Assert.Equal(0, unasked);
        }

        static void Join(object owner)
        {
            // Reads the private thSincro field by reflection. It is used for both the form and the
            // add-in object (see the auto-sync tests). A null field means no sync started;
            // otherwise the thread gets up to 60 s to finish.
            Thread sync = (Thread)owner.GetType().GetField("thSincro", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            Assert.True(sync == null || sync.Join(60000));
        }

        int Said(string key) { lock (addin.Messages) return addin.Messages.Count(m => m.Contains(addin.Text(key))); }

        string Last() { lock (addin.Messages) return addin.Messages.Last(); }

        [Fact]
        public void FirstSyncCopiesEachSideToTheOther()
        {
            SyncroForm form = Open("SyncFirst", "Personal");
            // Added after the reset but before the copy, so the first sync must upload it.
            ContactItem luca = Contact("SyncFirst", "Luca", "Marrone", "021111111");

            Click(form, "CopyButton");

            // The synced folder now appears in the folder combo box.
            Assert.Contains("SyncFirst", addin.Ui(() => ((ComboBox)Addin.Control(form, "FoldercomboBox")).Items.Cast<string>().ToList()));
            Mirrors("SyncFirst", Book(1));
            // The upload stored the new entry's dn in CustomerID, and the entry carries the
            // contact's number.
            Assert.Equal("021111111", Number(Book(1)[luca.CustomerID]));
            // An entry that exists beforehand in the simulated personal phonebook comes to Outlook
            // with its name, business number and mobile number.
            ContactItem anna = Contacts("SyncFirst").Single(c => c.CustomerID == "uid=p1,ou=mrossi,dc=pbx");
            Assert.Equal("Anna Neri 0212345678 3331234567", anna.FullName + " " + anna.BusinessTelephoneNumber + " " + anna.MobileTelephoneNumber);
            // The sync key joins the PBX address, user, folder and phonebook with hyphens.
            Assert.Equal("127.0.0.1-mrossi-SyncFirst-Personal", Settings.Instance.SyncKey);
            // The window's label shows the time of the sync just stored.
            Assert.Contains(Settings.Instance.SyncTimestamp, addin.Ui(() => Addin.Control(form, "synclabel").Text));
            RemoveEntries(luca.CustomerID);
        }

        [Fact]
        public void IncrementalSyncCarriesChangesAndDeletionsBothWays()
        {
            SyncroForm form = Open("SyncTwoWay", "Personal");
            Contact("SyncTwoWay", "Bruno", "Ferri", "022222222");
            // Three personal entries made on the PBX before the first sync, to be changed, deleted
            // in Outlook and deleted on the PBX.
            string carla = Entry(1, null, "Sassi", "023333333"), dario = Entry(1, null, "Dario", "024444444"), fabio = Entry(1, null, "Fabio", "025555555");
            // Waits past a second boundary so the entries' times are earlier than the sync's time.
            Thread.Sleep(1100); // PBX entries older than the sync
            Click(form, "CopyButton");

            // an Outlook change, deletion and addition; a PBX change and deletion
            Thread.Sleep(2100); // Outlook changes count from a second after the last sync
            ContactItem bruno = Contacts("SyncTwoWay").Single(c => c.LastName == "Ferri");
            bruno.BusinessTelephoneNumber = "026666666";
            bruno.Save();
            // A PBX-born contact deleted in Outlook is expected to disappear from the phonebook.
            Contacts("SyncTwoWay").Single(c => c.CustomerID == dario).Delete();
            ContactItem elio = Contact("SyncTwoWay", "Elio", "Nuovo", "027777777");
            // A number changed on the PBX is expected to reach the Outlook contact.
            Entry(1, carla, "Sassi", "028888888");
            RemoveEntries(fabio);

            Click(form, "CopyButton");

            Dictionary<string, XElement> book = Book(1);
            Mirrors("SyncTwoWay", book);
            Assert.DoesNotContain(dario, book.Keys);
            Assert.DoesNotContain(fabio, book.Keys);
            Assert.Equal("026666666", Number(book[bruno.CustomerID]));
            Assert.Equal("027777777", Number(book[elio.CustomerID]));
            Assert.Equal("028888888", Contacts("SyncTwoWay").Single(c => c.CustomerID == carla).BusinessTelephoneNumber);
            // Removes the entries this test left, so other tests see the phonebook unchanged.
            RemoveEntries(bruno.CustomerID, carla, elio.CustomerID);
        }

        [Fact]
        public void WithoutTheAdminBitThePublicPhonebookIsOnlyCopied()
        {
            // Three public entries made by the admin user; one is changed later and two are
            // deleted.
            string kept = Entry(0, null, "Pubblico", "031111111"), dropped = Entry(0, null, "Tolto", "032222222"), dropped2 = Entry(0, null, "Tolto", "032222223");
            // Switches to a user without the admin bit; finally restores and saves the original
            // credentials.
            Settings.Instance.Username = "lbianchi";
            Settings.Instance.Password = "secret2";
            try
            {
                SyncroForm form = Open("SyncPublic", "Public");
                // Without the admin bit, the info label shows the InfoSync notice.
                Assert.Equal(addin.Text("InfoSync"), addin.Ui(() => Addin.Control(form, "infoSynclabel").Text));
                Contact("SyncPublic", "Solo", "Locale", "033333333");
                // For each public dn, a stale copy is added as if another user's sync had left it.
                // Mirrors then proves the sync replaced these copies rather than adding a second
                // contact per dn, and left no contact without a dn.
                foreach (string dn in Book(0).Keys) // copies left by another user's sync: replaced, not doubled
                {
                    ContactItem copy = Contact("SyncPublic", "Vecchia", "Copia", "030000000");
                    copy.CustomerID = dn;
                    copy.Save();
                }
                Click(form, "CopyButton");
                Mirrors("SyncPublic", Book(0));

                // an Outlook change stays there; a PBX change and deletion come to Outlook
                Thread.Sleep(2100);
                // First is used because the stale copies share this dn until the sync replaces
                // them.
                ContactItem local = Contacts("SyncPublic").First(c => c.CustomerID == kept);
                local.BusinessTelephoneNumber = "034444444";
                local.Save();
                // The same entry changed on the PBX; the PBX value must win on both sides, so the
                // Outlook edit is neither uploaded nor kept.
                Entry(0, kept, "Pubblico", "035555555");
                RemoveEntries(dropped, dropped2);
                // The second copy must log exactly one SyncCompleted message.
                int said = Said("SyncCompleted");

                Click(form, "CopyButton");

                Mirrors("SyncPublic", Book(0));
                Assert.Equal("035555555", Contacts("SyncPublic").Single(c => c.CustomerID == kept).BusinessTelephoneNumber);
                Assert.Equal("035555555", Number(Book(0)[kept]));
                Assert.Equal(said + 1, Said("SyncCompleted"));
            }
            finally
            {
                Settings.Instance.Username = "mrossi";
                Settings.Instance.Password = "secret1";
                Settings.Instance.Save();
                RemoveEntries(kept);
            }
        }

        [Fact]
        public void CopyAsksBeforeLeavingTheActiveSyncAndResumesAnEarlierOne()
        {
            // Created before the window opens so the second folder can be chosen.
            Folder("SyncKeysB");
            SyncroForm form = Open("SyncKeysA", "Personal");
            ContactItem gino = Contact("SyncKeysA", "Gino", "Alfa", "041111111");
            Click(form, "CopyButton");
            // keyB is built the same way the add-in builds keys.
            string keyA = Settings.Instance.SyncKey, keyB = "127.0.0.1-mrossi-SyncKeysB-Personal";

            // another folder: No keeps the active sync, Yes starts a first sync there
            Choose(form, "SyncKeysB", "Personal");
            // No keeps the active sync, and the folder combo box returns to the active folder.
            Click(form, "CopyButton", DialogResult.No);
            Assert.Equal("SyncKeysA", addin.Ui(() => Addin.Control(form, "FoldercomboBox").Text));
            Choose(form, "SyncKeysB", "Personal");
            // Yes starts a first sync on the second folder; both keys stay in SyncKeys.
            Click(form, "CopyButton", DialogResult.Yes);
            Assert.Equal(keyB, Settings.Instance.SyncKey);
            Assert.Contains(keyA, Settings.Instance.SyncKeys.Cast<string>());
            Assert.Contains(keyB, Settings.Instance.SyncKeys.Cast<string>());

            // back to the first folder: its earlier sync resumes, and again after a reset
            Choose(form, "SyncKeysA", "Personal");
            // Two questions: leaving the active sync, then resuming folder A's earlier sync, which
            // is announced with SyncOldExist.
            Click(form, "CopyButton", DialogResult.Yes, DialogResult.Yes);
            Assert.Equal(1, Said("SyncOldExist"));
            Assert.Equal(keyA, Settings.Instance.SyncKey);
            // Reset clears the timestamp, and the label shows NothingSync.
            Click(form, "resetSyncButton");
            Assert.Equal("", Settings.Instance.SyncTimestamp);
            Assert.Equal(addin.Text("NothingSync"), addin.Ui(() => Addin.Control(form, "synclabel").Text));
            Choose(form, "SyncKeysA", "Personal");
            // After a reset only one question is asked, and the earlier sync is announced with
            // OldSyncExist instead.
            Click(form, "CopyButton", DialogResult.Yes);
            Assert.Equal(1, Said("OldSyncExist"));
            Assert.Equal("SyncKeysA", Settings.Instance.SyncFolderOutlook);
            // Resuming does not double the contact, either in Outlook or in the phonebook.
            Assert.Single(Contacts("SyncKeysA"), c => c.LastName == "Alfa");
            Assert.Single(Book(1).Values, e => (string)e.Attribute("sn") == "Alfa");

            // the synced folder is gone: the sync is dropped
            Settings.Instance.SyncFolderOutlook = "SyncGone";
            Click(form, "CopyButton");
            Assert.StartsWith("La cartella SyncGone utilizzata", Last());
            Assert.Equal("", Settings.Instance.SyncTimestamp);
            RemoveEntries(gino.CustomerID);
        }

        [Fact]
        public void AutoSyncRunsTheChosenSyncsInTheBackground()
        {
            SyncroForm form = Open("SyncAuto", "Personal");
            ContactItem ugo = Contact("SyncAuto", "Ugo", "Auto", "051111111");
            Func<string, CheckBox> box = name => (CheckBox)Addin.Control(form, name);
            // Auto sync on, for contacts only.
            addin.Ui(() => { box("SincroAutocomboBox").Checked = box("ContactscheckBox").Checked = true; box("CalendarcheckBox").Checked = false; });
            Click(form, "Okbutton");
            // Refused because the chosen folder has had no sync since Open reset it.
            Assert.Equal(addin.Text("SyncAutoAlert"), Last()); // contacts only after a sync of the chosen folder
            Click(form, "CopyButton");
            addin.Ui(() => box("ContactscheckBox").Checked = false);
            Click(form, "Okbutton");
            // With neither contacts nor calendar chosen, auto sync is refused and SyncAuto stays
            // "0".
            Assert.Equal(addin.Text("SyncObjectError"), Last());
            Assert.Equal("0", Settings.Instance.SyncAuto);

            addin.Ui(() => box("ContactscheckBox").Checked = box("CalendarcheckBox").Checked = true);
            ComboBox frequency = (ComboBox)Addin.Control(form, "FrequencySynccomboBox");
            // Each frequency from index 5 down to 0 is saved as its index. The loop ends with the
            // first entry selected, which the "on change" block below relies on.
            for (int i = 5; i >= 0; i--)
            {
                addin.Ui(() => frequency.Text = (string)frequency.Items[i]);
                Click(form, "Okbutton");
                Assert.Equal(i.ToString(), Settings.Instance.SyncAutoFrequency);
            }
            // The three flags concatenated: auto on, contacts on, calendar on.
            Assert.Equal("111", Settings.Instance.SyncAuto + Settings.Instance.SyncAutoContacts + Settings.Instance.SyncAutoCalendar);

            // "on change": a change in the synced folder (the handler InitAddin joins to its ItemChange) runs both syncs
            Copies().ForEach(a => a.Delete());
            Thread.Sleep(2100);
            ugo.BusinessTelephoneNumber = "052222222";
            ugo.Save();
            // Calls the handler directly, as Outlook's ItemChange would; the add-in starts its own
            // sync thread, joined next.
            addin.Ui(() => addin.AddIn.oItemsSync_ItemChange(ugo));
            Join(addin.AddIn);
            Assert.Equal("052222222", Number(Book(1)[ugo.CustomerID]));
            // Conference 2 has eight weekly occurrences (see the agenda test), so eight copies
            // prove the calendar part ran too.
            Assert.Equal(8, Starts(2).Count);
            Settings.Instance.SyncAuto = "0";
            Settings.Instance.Save();
            RemoveEntries(ugo.CustomerID);
        }

        // the calendar's copies of PBX conferences (of one), and their start times
        static List<AppointmentItem> Copies(int? id = null) => Root(OlDefaultFolders.olFolderCalendar).Items.OfType<AppointmentItem>()
            .Where(a => a.UserProperties["IdConference"] != null && (id == null || id.Equals(a.UserProperties["IdConference"].Value))).ToList();

        static List<DateTime> Starts(int id) => Copies(id).Select(a => a.Start).OrderBy(d => d).ToList();

        /// <summary>
        /// Seconds since the Unix epoch, after converting the local time to UTC, as the Agenda
        /// service takes them.
        /// </summary>
        static int Unix(DateTime t) => (int)(t.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

        [Fact]
        public void AChangeMadeWhileAnAutomaticSyncRunsReachesThePbxAfterIt()
        {
            SyncroForm form = Open("SyncPending", "Personal");
            Contact("SyncPending", "Pia", "Tardi", "051333333");
            Contact("SyncPending", "Rino", "Tardi", "051444444");
            Click(form, "CopyButton");
            // The second sync follows the entries the first one created, so those entries do not
            // count as new PBX changes.
            Thread.Sleep(1100); // a second sync, later than the entries the first one made
            Click(form, "CopyButton");
            ContactItem pia = Contacts("SyncPending").Single(c => c.FirstName == "Pia"), rino = Contacts("SyncPending").Single(c => c.FirstName == "Rino");
            // The auto-sync flags are saved and restored in finally, since Sync reads them.
            string piaDn = pia.CustomerID, contacts = Settings.Instance.SyncAutoContacts, calendar = Settings.Instance.SyncAutoCalendar;
            Settings.Instance.SyncAutoContacts = "1";
            Settings.Instance.SyncAutoCalendar = "0";

            // the PBX drops Rino, so the sync deletes him in Outlook; meanwhile, on that event, the user deletes Pia
            RemoveEntries(rino.CustomerID);
            Items items = Folder("SyncPending").Items;
            ItemsEvents_ItemRemoveEventHandler userDeletes = null;
            // The handler removes itself first so it runs only once, then deletes Pia while the
            // sync is removing Rino.
            userDeletes = () => { items.ItemRemove -= userDeletes; pia.Delete(); };
            items.ItemRemove += userDeletes;
            // Subscribed after userDeletes, so the add-in's handler also sees the deletions made
            // during the sync.
            items.ItemRemove += addin.AddIn.oItemsSync_ItemRemove; // as InitAddin joins it for sync "on change"
            try
            {
                addin.Ui(() => addin.AddIn.Sync());
                Join(addin.AddIn);
            }
            finally
            {
                items.ItemRemove -= addin.AddIn.oItemsSync_ItemRemove;
                Settings.Instance.SyncAutoContacts = contacts;
                Settings.Instance.SyncAutoCalendar = calendar;
                Settings.Instance.Save();
            }
            // Both contacts are gone from Outlook, and Pia's deletion, made during the sync,
            // reached the PBX once the sync ended.
            Assert.Empty(Contacts("SyncPending").Where(c => c.LastName == "Tardi"));
            Assert.DoesNotContain(piaDn, Book(1).Keys);
        }

        [Fact]
        public void AgendaCopyAddsEveryOccurrenceAndReplacesTheEarlierCopy()
        {
            Agenda agenda = new Agenda(Ip);
            // A monthly conference at 12:00 on the 31st, running for four months.
            int closing = agenda.addConference(Token(), new agendaConference { dateTime = Unix(new DateTime(2030, 1, 31, 12, 0, 0)),
                dateStop = Unix(new DateTime(2030, 4, 30, 12, 0, 0)), frequency = "monthly", description = "Chiusura", numbers = new[] { "300" } });
            Copies().ForEach(a => a.Delete());
            // A contact with this number and email; the last assertions find its address among the
            // first copy's recipients and its name in the body.
            ContactItem anna = Contact("SyncAgenda", "Anna", "Neri", "0212345678");
            anna.Email1Address = "anna.neri@example.com";
            anna.Save();
            Func<int, int, DateTime> at = (month, day) => new DateTime(2030, month, day);
            SyncroForm form = CopyForDate(at(1, 1), at(1, 31));
            Func<string, Control> control = name => Addin.Control(form, name);
            // Conference 1 starts after the range, so it gets no copy.
            Assert.Empty(Starts(1));
            Assert.Equal(new[] { 7, 14, 21, 28 }.Select(d => at(1, d).AddHours(9)), Starts(2));
            Assert.Equal(new[] { at(1, 10).AddHours(15) }, Starts(3));
            Assert.Equal(new[] { at(1, 31).AddHours(12) }, Starts(closing));
            // Six copies: four weekly occurrences of conference 2, and one each of conference 3
            // and the new conference.
            Assert.Equal("6 " + addin.Text("AppointmentsCopied"), Last());

            // All and NotExpired give the same result because every occurrence lies in the future.
            // The second run replaces the copies instead of adding to them, so the counts stay the
            // same.
            foreach (string type in new[] { "All", "NotExpired" })
            {
                Show(1);
                addin.Ui(() => control("AppointmentTypecomboBox").Text = addin.Text(type));
                Click(form, "copyAppointmentButton");
                Assert.Equal(new[] { at(3, 15).AddHours(10.5) }, Starts(1));
                // Eight weekly occurrences at 09:00, starting on the 7th of the first month.
                Assert.Equal(Enumerable.Range(0, 8).Select(w => at(1, 7).AddDays(7 * w).AddHours(9)), Starts(2));
                Assert.Equal(Enumerable.Range(1, 4).Select(m => at(m, 10).AddHours(15)), Starts(3));
                // A monthly date on the 31st falls on the last day of shorter months: 31, 28, 31
                // and 30.
                Assert.Equal(new[] { at(1, 31), at(2, 28), at(3, 31), at(4, 30) }.Select(d => d.AddHours(12)), Starts(closing));
            }
            AppointmentItem first = Copies(1).Single();
            Assert.Equal(new[] { "mario.rossi@example.com", "laura.bianchi@example.com", "anna.neri@example.com" }, first.Recipients.Cast<Recipient>().Select(r => r.Name));
            Assert.Contains("Anna Neri", first.Body);
            // The PBX participant's surname and given name, separated by two spaces.
            Assert.Contains("Rossi  Mario", first.Body);
            // Copying leaves deleteAppointment false, so a later delete by the user still asks
            // about the conference.
            Assert.False(addin.AddIn.deleteAppointment); // a user's later delete still asks about the conference
            agenda.deleteConference(Token(), new[] { closing });
        }

        [Fact]
        public void ARepeatingAppointmentOfAFrequencyThePbxAgendaLacksIsCopiedOnce()
        {
            addin.BeforeLicenceAnswer();
            Agenda agenda = new Agenda(Ip);
            // Three days ahead at 11:00, so the first occurrence is always in the future.
            DateTime start = DateTime.Now.Date.AddDays(3).AddHours(11);
            int yearly = agenda.addConference(Token(), new agendaConference { dateTime = Unix(start), dateStop = Unix(start.AddYears(2)),
                frequency = "yearly", description = "Annuale", numbers = new[] { "300" } });
            string contacts = Settings.Instance.SyncAutoContacts, calendar = Settings.Instance.SyncAutoCalendar;
            Settings.Instance.SyncAutoContacts = "0";
            Settings.Instance.SyncAutoCalendar = "1";
            try
            {
                // The automatic sync copies only the first occurrence of a frequency the agenda
                // copy does not handle as a repeat.
                addin.Ui(() => addin.AddIn.Sync()); // the automatic sync's agenda copy
                Join(addin.AddIn);
                Assert.Equal(new[] { start }, Starts(yearly));
                // The window's copy over a full year still leaves exactly one copy.
                CopyForDate(start.Date, start.Date.AddYears(1)); // the sync window's copy
                Assert.Equal(new[] { start }, Starts(yearly));
            }
            finally
            {
                Settings.Instance.SyncAutoContacts = contacts;
                Settings.Instance.SyncAutoCalendar = calendar;
                Settings.Instance.Save();
                agenda.deleteConference(Token(), new[] { yearly });
            }
        }

        // the agenda page's copy "for Date", from the first day at 00:00 to the last at 23:00
        SyncroForm CopyForDate(DateTime from, DateTime to)
        {
            // A repeat copy type could have left the end date disabled; unticking and ticking the
            // box again below enables it.
            SyncroForm form = Show(1);
            Func<string, Control> control = name => Addin.Control(form, name);
            addin.Ui(() =>
            {
                control("AppointmentTypecomboBox").Text = addin.Text("ForDate");
                ((DateTimePicker)control("DaydateTimePickerFrom")).Value = from;
                control("TimeFromcomboBox").Text = "00:00";
                ((CheckBox)control("DatcheckBox")).Checked = false; // ticked anew: another copy type has disabled the end date
                ((CheckBox)control("DatcheckBox")).Checked = true;
                control("TimeTocomboBox").Text = "23:00";
                ((DateTimePicker)control("DayateTimePickerTo")).Value = to;
            });
            // The copy runs on the form's sync thread, which Click joins.
            Click(form, "copyAppointmentButton");
            return form;
        }

        [Fact]
        public void AgendaCopyForDateLeavesOutARepeatingAppointmentThatStartsAfterTheRange()
        {
            Agenda agenda = new Agenda(Ip);
            // Weekly, starting after the range copied below.
            int later = agenda.addConference(Token(), new agendaConference { dateTime = Unix(new DateTime(2030, 5, 1, 12, 0, 0)),
                dateStop = Unix(new DateTime(2030, 6, 30, 12, 0, 0)), frequency = "weekly", description = "Dopo", numbers = new[] { "300" } });
            Copies().ForEach(a => a.Delete());
            try
            {
                CopyForDate(new DateTime(2030, 1, 1), new DateTime(2030, 2, 15));
                Assert.Empty(Starts(later));
                // Eight copies come from the conferences already on the simulated PBX: conference
                // 2's weekly occurrences up to the range's end (six) and conference 3's two
                // monthly ones.
                Assert.Equal("8 " + addin.Text("AppointmentsCopied"), Last());
            }
            finally { agenda.deleteConference(Token(), new[] { later }); }
        }
    }
}
