using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Microsoft.VisualStudio.Tools.Office;
using Xunit;

namespace LanvoRix.Tests
{
    // conferences from the Conference button's appointment (form region ConferenceRegion), and the softphone's calendar file
    [Collection("addin")]
    public class ConferenceTests
    {
        readonly Addin addin;
        /// <summary>
        /// Static, so every test in this class uses one Application object.
        /// </summary>
        static readonly Microsoft.Office.Interop.Outlook.Application outlook = new Microsoft.Office.Interop.Outlook.Application();
        public ConferenceTests(Addin addin) { this.addin = addin; }

        /// <summary>
        /// A null number leaves BusinessTelephoneNumber unset, which is how a participant with no
        /// number is built.
        /// </summary>
        static void Contact(string name, string mail, string number)
        {
            var c = (ContactItem)outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts).Items.Add(OlItemType.olContactItem);
            c.FullName = name; c.Email1Address = mail; c.BusinessTelephoneNumber = number;
            c.Save();
        }

        // the ribbon's Conference button, then the appointment's window with the region its factory makes, as the host does
        FormRegionControl Open(out AppointmentItem appointment, string subject, params string[] mails)
        {
            addin.BeforeLicenceAnswer();
            addin.AddIn.deleteAppointment = false;
            var ribbon = (RibbonXAddin)((IOfficeEntryPoint)addin.AddIn).RequestService(typeof(IRibbonExtensibility).GUID);
            AppointmentItem item = null;
            FormRegionControl region = addin.Ui(() =>
            {
                ribbon.Ribbon_Load(new RibbonUI());
                ribbon.ConferenceButtonClick(new RibbonControl("ButtonConferenceCalendar", null, null));
                // The button click opens an inspector, and the new appointment is that inspector's
                // CurrentItem.
                Inspector inspector = outlook.ActiveInspector();
                item = (AppointmentItem)inspector.CurrentItem;
                item.Subject = subject;
                // The start is two days ahead at 10:00, so it is always in the future.
                item.Start = DateTime.Now.Date.AddDays(2).AddHours(10);
                foreach (string mail in mails) item.Recipients.Add(mail);
                // The factory is the nested type FormRegion1Factory of ConferenceRegion. The CLR
                // writes nested type names with "+", so it is looked up by name and created by
                // reflection.
                var factory = (IFormRegionFactory)Activator.CreateInstance(typeof(ThisAddIn).Assembly.GetType("LanvoRix.ConferenceRegion+FormRegion1Factory"));
                // When the factory declines the item, the lambda returns null and no region is
                // built.
                if (!factory.IsDisplayedForItem(item, OlFormRegionMode.olFormRegionCompose, OlFormRegionSize.olFormRegionTypeAdjoining)) return null;
                var r = (FormRegionControl)factory.CreateFormRegion(new FormRegion(inspector));
                // The region is hosted in a plain form that is shown. Refresh makes it paint, and
                // its Paint fills the grid from the appointment's recipients.
                Form window = new Form();
                window.Controls.Add(r);
                window.Show();
                r.Refresh();
                return r;
            });
            appointment = item;
            // The Conference button puts the ConferenceInstruction text into the appointment body.
            Assert.Equal(addin.Text("ConferenceInstruction"), item.Body);
            // Waits for one grid row per recipient, because the rows only appear once the region
            // has painted.
            Addin.WaitFor(() => addin.Ui(() => ((DataGridView)Addin.Control(region, "RecipientsGridView")).Rows.Count == mails.Length));
            return region;
        }

        void Close(FormRegionControl region)
        {
            // Discards the appointment's unsaved changes and disposes the host form, so later
            // tests start with no region or inspector open.
            addin.Ui(() => { region.OutlookFormRegion.Inspector.Close(OlInspectorClose.olDiscard); region.FindForm().Dispose(); });
        }

        // the messages shown while doing act
        string Shown(System.Action act)
        {
            // Takes the message count before act and returns only the texts added after it, joined
            // with "|". The act runs through Invoke and each box it shows is modal, so the act
            // cannot finish until AnswerDialogs has recorded and answered every box. All of its
            // messages are therefore in the list when Invoke returns.
            int n;
            lock (addin.Messages) n = addin.Messages.Count;
            addin.Ui(act);
            lock (addin.Messages) return string.Join("|", addin.Messages.Skip(n));
        }

        string Create(FormRegionControl region) => Shown(() => ((Button)Addin.Control(region, "CreateConference")).PerformClick());

        /// <summary>
        /// Locks the server because its thread can change Data while the test reads it. Returns
        /// null once the conference with that agId has been deleted.
        /// </summary>
        XElement Conference(int id)
        {
            lock (addin.Pbx)
                return addin.Pbx.Data.Root.Element("agenda").Elements("appointment").FirstOrDefault(a => (int)a.Attribute("agId") == id);
        }

        [Fact]
        public void TheConferenceButtonsAppointmentBecomesAPbxConferenceUntilDeleted()
        {
            // The two numbers are written differently on purpose. The test expects "02 5550-1001"
            // to reach the PBX as "0255501001", with the space and dash dropped. It expects "+39
            // 345 5550102" to reach the PBX as "00393455550102", with the "+" turned into "00" and
            // the spaces dropped.
            Contact("Anna Conti", "anna.conti@example.com", "02 5550-1001");
            Contact("Bruno Conti", "bruno.conti@example.com", "+39 345 5550102");
            FormRegionControl region = Open(out AppointmentItem item, "Budget", "anna.conti@example.com", "bruno.conti@example.com");

            Assert.Contains(addin.Text("AddConference"), Create(region));
            // The PBX's conference id is stored in the appointment's IdConference user property.
            int id = (int)item.UserProperties["IdConference"].Value;
            Assert.Equal(new[] { "0255501001", "00393455550102" }, Conference(id).Elements("p").Select(p => p.Value));

            // A second click on the same appointment must update the existing conference, not add
            // a new one. The message changes to UpdateConferenceMsg, the description follows the
            // new subject and the id stays the same.
            addin.Ui(() => item.Subject = "Budget 2027");
            Assert.Contains(addin.Text("UpdateConferenceMsg"), Create(region));
            Assert.Equal("Budget 2027", (string)Conference(id).Attribute("agDescription"));
            Assert.Equal(id, (int)item.UserProperties["IdConference"].Value);

            addin.Answers.Enqueue(DialogResult.Yes);
            // Deleting the appointment must show only the delete question. Answered Yes, it
            // removes the conference from the PBX.
            Assert.Equal(addin.Text("DeleteConferenceQst"), Shown(() => item.Delete()));
            Assert.Null(Conference(id));
            Close(region);
        }

        [Fact]
        public void ARecurringConferenceNeedsAnEndDateAndKeepsItsFrequency()
        {
            Contact("Carla Ricci", "carla.ricci@example.com", "0255501003");
            Contact("Dario Ricci", "dario.ricci@example.com", "0255501004");
            FormRegionControl region = Open(out AppointmentItem item, "Riunione", "carla.ricci@example.com", "dario.ricci@example.com");
            // A weekly recurrence with no end date must be refused with DataEndFrequencyError, and
            // no conference id is stored.
            RecurrencePattern pattern = addin.Ui(() => item.GetRecurrencePattern());
            addin.Ui(() => pattern.RecurrenceType = OlRecurrenceType.olRecursWeekly);

            Assert.Contains(addin.Text("DataEndFrequencyError"), Create(region));
            Assert.Null(item.UserProperties["IdConference"]);

            // The end date is 28 days after the start's date, so the conference runs for four
            // weekly meetings. The test expects agFreq "weekly" and both dates in yyyy-MM-dd form.
            DateTime end = item.Start.Date.AddDays(28);
            addin.Ui(() => pattern.PatternEndDate = end);
            Assert.Contains(addin.Text("AddConference"), Create(region));
            XElement conference = Conference((int)item.UserProperties["IdConference"].Value);
            Assert.Equal("weekly", (string)conference.Attribute("agFreq"));
            Assert.Equal(item.Start.ToString("yyyy-MM-dd"), (string)conference.Attribute("agDateStart"));
            Assert.Equal(end.ToString("yyyy-MM-dd"), (string)conference.Attribute("agDateStop"));

            addin.Answers.Enqueue(DialogResult.Yes);
            addin.Ui(() => item.Delete());
            Close(region);
        }

        [Fact]
        public void AParticipantWithNoNumberDoesNotCountForTheConference()
        {
            Contact("Gino Neri", "gino.neri@example.com", "0255501006");
            // This contact has no number, so only one of the two participants has a number. The
            // test expects NumbersNotSufficient and no conference.
            Contact("Ivo Muto", "ivo.muto@example.com", null);
            FormRegionControl region = Open(out AppointmentItem item, "Senza numero", "gino.neri@example.com", "ivo.muto@example.com");
            Assert.Contains(addin.Text("NumbersNotSufficient"), Create(region));
            Assert.Null(item.UserProperties["IdConference"]);
            Close(region);
        }

        [Fact]
        public void AParticipantAddedByHandKeepsItsNumberAndReachesTheConference()
        {
            Contact("Elio Gallo", "elio.gallo@example.com", "0255501005");
            FormRegionControl region = Open(out AppointmentItem item, "Fornitori", "elio.gallo@example.com");
            // button1 shows the box for a participant entered by hand. The name, mail and number
            // are typed in, the add button is clicked, and Refresh rebuilds the grid.
            addin.Ui(() =>
            {
                ((Button)Addin.Control(region, "button1")).PerformClick(); // shows the manual participant's box
                Addin.Control(region, "NametextBox").Text = "Fabio Esterno";
                Addin.Control(region, "emailtextBox").Text = "fabio@fornitore.example";
                Addin.Control(region, "NumerotextBox").Text = "0498880107";
                ((Button)Addin.Control(region, "Addrecipientbutton")).PerformClick();
                region.Refresh(); // the region's Paint rebuilds the grid from the appointment's recipients
            });
            // Row 0 is the contact found in Outlook, and row 1 is the participant added by hand.
            Assert.Equal("Fabio Esterno", addin.Ui(() => ((DataGridView)Addin.Control(region, "RecipientsGridView")).Rows[1].Cells["Nome"].Value));

            Assert.Contains(addin.Text("AddConference"), Create(region));
            // The number typed by hand reaches the PBX unchanged, after the contact's number.
            Assert.Equal(new[] { "0255501005", "0498880107" }, Conference((int)item.UserProperties["IdConference"].Value).Elements("p").Select(p => p.Value));
            addin.Answers.Enqueue(DialogResult.Yes);
            addin.Ui(() => item.Delete());
            Close(region);
        }

        // the softphone's calendar file, with one event of its own
        string CalendarFile()
        {
            // The file's path is read from the add-in's private calendarFile field. The file is
            // overwritten with one event the add-in did not create, which must survive every
            // change. Callers delete the file in a finally block.
            string file = (string)typeof(ThisAddIn).GetField("calendarFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(addin.AddIn);
            File.WriteAllText(file, "<events><event><id>softphone-1</id><datestart>01/01/2030 09:00:00</datestart><dateend>01/01/2030 10:00:00</dateend>"
                + "<subject>Turno</subject><presence>olBusy</presence></event></events>");
            return file;
        }

        /// <summary>
        /// Parses the whole file on each call, so it always sees the add-in's latest write.
        /// </summary>
        static XElement[] Events(string file) => XDocument.Parse(File.ReadAllText(file)).Root.Elements().ToArray();

        /// <summary>
        /// Matches events to appointments by GlobalAppointmentID. Returns null when no event
        /// matches.
        /// </summary>
        static XElement Event(string file, AppointmentItem a) => Events(file).FirstOrDefault(e => (string)e.Element("id") == a.GlobalAppointmentID);

        /// <summary>
        /// Created and saved on the UI thread in the default Calendar folder. Saving is what should
        /// add the event to the file.
        /// </summary>
        AppointmentItem Appointment(string subject) => addin.Ui(() =>
        {
            var a = (AppointmentItem)outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items.Add(OlItemType.olAppointmentItem);
            a.Subject = subject;
            a.Save();
            return a;
        });

        [Fact]
        public void CalendarChangesReachTheSoftphonesFile()
        {
            string file = CalendarFile();
            try
            {
                AppointmentItem a = Appointment("Dentista");
                Assert.Equal("Dentista", (string)Event(file, a).Element("subject"));

                addin.Ui(() => { a.Subject = "Dentista spostato"; a.BusyStatus = OlBusyStatus.olOutOfOffice; a.Save(); });
                Assert.Equal("Dentista spostato", (string)Event(file, a).Element("subject"));
                Assert.Equal("olOutOfOffice", (string)Event(file, a).Element("presence"));
                // Two events means the change updated this appointment's event in place, next to
                // softphone-1, instead of adding a second one.
                Assert.Equal(2, Events(file).Length);

                addin.Ui(() => a.Delete());
                // Deleting removes only this appointment's event; softphone-1 stays.
                Assert.Equal(new[] { "softphone-1" }, Events(file).Select(e => (string)e.Element("id")));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void RemovingFromTheCalendarFileTakesOnlyAWholeKnownEvent()
        {
            string file = CalendarFile();
            try
            {
                AppointmentItem a = Appointment("Visita");
                // Made with CreateItem and never saved, so no event in the file has its id. With
                // true, updateCalendarFile must then leave both events in place.
                AppointmentItem unknown = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
                addin.Ui(() => addin.AddIn.updateCalendarFile(unknown, true));
                Assert.Equal(2, Events(file).Length);

                addin.Ui(() => addin.AddIn.updateCalendarFile(a, true));
                AppointmentItem b = Appointment("Corso");
                // OrderBy with i != "softphone-1" puts softphone-1 first, because false sorts
                // before true. This makes the check independent of the order in the file. It shows
                // that a's event was removed and b's event was added.
                Assert.Equal(new[] { "softphone-1", b.GlobalAppointmentID }, Events(file).Select(e => (string)e.Element("id")).OrderBy(i => i != "softphone-1"));
                addin.Ui(() => { a.Delete(); b.Delete(); });
            }
            finally { File.Delete(file); }
        }
    }
}
