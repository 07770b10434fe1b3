/*
 * Runs a WinForms dialog of the Outlook add-in with two jobs: setting up contact synchronisation
 * between an Outlook contacts folder and a PBX phonebook, and copying PBX agenda appointments into
 * Outlook's default calendar. Sync settings live in Settings.Instance. The constructor and
 * SyncroForm_VisibleChanged load them into the controls, while CopyButton_Click, Okbutton_Click
 * and resetSync write them back and call Save. A contact sync runs on a worker thread started by
 * Sync, and its completion event is posted back to the UI thread to close the waiting popup and
 * refresh the summary. Appointment copying fetches the user's appointments from the Agenda web
 * service, filters them by the chosen mode, expands recurring ones by day, week or month, and
 * replaces earlier copies found through the IdConference user property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using WSVoiSmartDll.SearchContactsWebReference;
using WSVoiSmartDll.InternalWebReference;
using WSVoiSmartDll.AgendaWebReference;
using LanvoRix;
using Microsoft.Office.Interop.Outlook;
using WSVoiSmartDll.PBX;
using WSVoiSmartDll;
using System.Resources;


using RenviLor;
using VSUtilityDll;

using WSVoiSmartDll.LDAPWebReference;
using Microsoft.Office.Tools.Outlook;

namespace LanvoRix
{
    public partial class SyncroForm : Form
    {
        /// <summary>
        /// Signature used with BeginInvoke in sync_onSyncCompleted to run updateForm on the UI
        /// thread.
        /// </summary>
        public delegate void RefreshForm();
        /// <summary>
        /// Holds the last PBX internals search result from AddSingleAppointment; only its first
        /// entry is read, for a participant not found among Outlook contacts.
        /// </summary>
        ldapSearchContactsLiteReturn listReturnInterni;


        /// <summary>
        /// One-element arrays; both the constructor and SyncroForm_VisibleChanged reset them to
        /// "sn" and an empty value.
        /// </summary>
        private string[] searchfor = new string[1];
        private string[] searchvalue = new string[1];

        /// <summary>
        /// Worker thread created anew by each Sync call to run SyncThread.
        /// </summary>
        System.Threading.Thread thSincro = null;

        /// <summary>
        /// Counters for one appointment copy run, reset at the start of
        /// copyAppointmentButton_Click; their difference is the count reported to the user.
        /// </summary>
        private int appointmentDelete = 0;
        private int appointmentNew = 0;
        /// <summary>
        /// Needed because a recurring appointment calls AddSingleAppointment once per occurrence
        /// with the same agId; without this list, FindAppointment would return the occurrence saved
        /// a moment ago and the next call would delete it.
        /// </summary>
        private List<string> handled = new List<string>(); // EntryID degli appuntamenti già creati o sostituiti in questa copia
        /// <summary>
        /// Outlook application COM object from which every folder lookup here starts: calendar,
        /// contacts and contact subfolders.
        /// </summary>
        private _Application outlookObj = new Microsoft.Office.Interop.Outlook.ApplicationClass();
        private bool StopCopy = false;


        RenviLor.VoisMonitor monitor;
        /// <summary>
        /// Default key path, overwritten in the constructor with the value from
        /// ThisAddIn.mainClassref.
        /// </summary>
        private string path = @"SOFTWARE\VoiSmart\OutlookAddIn";

        /// <summary>
        /// Written by Sync before the worker thread starts and read by SyncThread on that thread;
        /// true requests a first-time sync.
        /// </summary>
        private bool isfirstsync = false;
        /// <summary>
        /// Folder and phonebook captured from the combos in CopyButton_Click, so the worker thread
        /// reads fixed strings instead of touching controls.
        /// </summary>
        private string currentFolderOutlook = "";
        private string currentPbxPhonebook = "";

        /// <summary>
        /// Shared resource manager from ThisAddIn.mainClassref; the localised messages and the
        /// texts that combo selections are compared against all come from it.
        /// </summary>
        private System.Resources.ResourceManager resMan;
        /// <summary>
        /// Waiting popup shown by Sync and closed by updateForm once the worker reports completion.
        /// </summary>
        private SyncMessageForm syncMsg = null;


        System.Threading.Thread th;

        /// <summary>
        /// When false, SyncroForm_FormClosing turns every close, including the this.Close() calls
        /// in the button handlers, into a hide, so the same instance is reused.
        /// </summary>
        public bool isCanClose = false;

#region controls

        /// <summary>
        /// Items of the contacts folder chosen by removeSync; kept in this field between the folder
        /// lookup and the loop that clears CustomerID.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Items oItems = null;
        /// <summary>
        /// Plain get/set over appointment_BeforeDeleteItems, holding an Outlook BeforeDelete
        /// handler delegate without attaching it to any item.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.ItemEvents_10_BeforeDeleteEventHandler appointment_BeforeDelete

        {
            get
            {
                return appointment_BeforeDeleteItems;
            }
            set
            {
                appointment_BeforeDeleteItems=value;
            }
        }

        private Microsoft.Office.Interop.Outlook.ItemEvents_10_BeforeDeleteEventHandler appointment_BeforeDeleteItems;
#endregion
        /// <summary>
        /// Order matters: path and resMan are copied from ThisAddIn.mainClassref before
        /// InitializeComponent and before any resMan.GetString call below.
        /// </summary>
        public SyncroForm()
        {
            path = ThisAddIn.mainClassref.path;
            resMan = ThisAddIn.mainClassref.resMan;
            InitializeComponent();


            this.Icon = new System.Drawing.Icon(ThisAddIn.mainClassref.pathCompanyIcon);

            searchfor.SetValue("sn", 0);
            searchvalue.SetValue("", 0);

            
            // The folder combo lists the default Contacts folder first, then only its direct
            // subfolders, one level deep; resetSync relies on Items[0] being the default folder.
            Microsoft.Office.Interop.Outlook.MAPIFolder folder = outlookObj.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
           
            this.FoldercomboBox.Text = folder.Name;
            this.FoldercomboBox.Items.Add(folder.Name);

            foreach (Microsoft.Office.Interop.Outlook.MAPIFolder Folder in folder.Folders)
            {
                
                this.FoldercomboBox.Items.Add(Folder.Name);
            }

            // An empty SyncTimestamp means no sync has been set up; any other value is shown as
            // the last sync time by writeActiveSync.
            if (Settings.Instance.SyncTimestamp != "")
            {
                writeActiveSync();
            }
            else
            {
                this.synclabel.Text = "Nessuna sincronizzazione attiva";
                this.syncActivegroupBox.Visible = true;
            }

            // Auto-sync flags are stored as "1" or "0" strings, and anything but "1" counts as
            // off. Setting Checked here raises SincroAutocomboBox_CheckedChanged, which enables or
            // disables AutoSyncPanel.
            if (Settings.Instance.SyncAuto.Equals("1"))
            {

                this.SincroAutocomboBox.Checked = true;
            }
            else
            {

                this.SincroAutocomboBox.Checked = false;
                this.AutoSyncPanel.Enabled = false;
            }

            if (Settings.Instance.SyncAutoContacts.Equals("1"))
            {

                this.ContactscheckBox.Checked = true;
            }
            else
            {

                this.ContactscheckBox.Checked = false;
            }

            if (Settings.Instance.SyncAutoCalendar.Equals("1"))
            {

                this.CalendarcheckBox.Checked = true;
            }
            else
            {

                this.CalendarcheckBox.Checked = false;
            }

            // Maps the stored frequency code "0" to "5" onto the combo item at the same index; any
            // other value leaves the designer text. Okbutton_Click writes the codes in the same
            // order, so the resource strings and the combo items must keep that order.
            if (Settings.Instance.SyncAutoFrequency.Equals("0"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[0].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("1"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[1].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("2"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[2].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("3"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[3].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("4"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[4].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("5"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[5].ToString();
            }

            // Admins see no hint text; other users get the InfoSync message.
            if (ThisAddIn.mainClassref.PermissionValid((int)Settings.PrivilegeEnum.Admin))
            {
                this.infoSynclabel.Text = "";
            }
            else
            {

                this.infoSynclabel.Text = resMan.GetString("InfoSync");
            }

            // Runs last, so a reset for a changed user or PBX overwrites the values just loaded.
            CheckUserChanged();



        }

        /// <summary>
        /// Compares the current login (Username, IP) with the pair saved when the sync was
        /// configured (SyncUser, SyncPbx); any mismatch silently clears the sync settings through
        /// resetSync(false).
        /// </summary>
        private void CheckUserChanged()
        {
                if (Settings.Instance.Username.Equals(Settings.Instance.SyncUser) && Settings.Instance.IP.Equals(Settings.Instance.SyncPbx))
                {
                }
                else {
                    resetSync(false);
                }

            

        }

        private void SyncroForm_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Copies PBX appointments into Outlook's default calendar according to
        /// AppointmentTypecomboBox: "All" copies everything, and other choices go through
        /// FilterAppointment. A web service failure is reported and leaves apPbx null, so nothing
        /// is copied and the form still closes.
        /// </summary>
        private void copyAppointmentButton_Click(object sender, EventArgs e)
        {

            try
            {
                this.appointmentDelete = 0;
                this.appointmentNew = 0;
                this.handled.Clear();
                agendaSearchParams apptosearchInfo = new agendaSearchParams();
                // Chiamata web service PBX

                Agenda agenda = new Agenda(Settings.Instance.IP);

                // Empty dates are sent so the service is asked for all appointments; date
                // filtering happens locally in FilterAppointment.
                apptosearchInfo.fromDate = "";
                apptosearchInfo.toDate = "";

                agendaAppointments[] apPbx = null;
          

                List<agendaAppointments> appontoments = new List<agendaAppointments>();
                try
                {
                    apPbx = agenda.getUserAppointments(ThisAddIn.mainClassref.GetToken(), apptosearchInfo);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(resMan.GetString("WebServiceErrorMsg")+ " "+ex.Message);

                }


                this.Cursor = Cursors.WaitCursor;
                if (apPbx != null)
                {
                    // The else covers only the FilterAppointment call; the cursor reset and the
                    // count below run after either branch.
                    if (this.AppointmentTypecomboBox.Text.Equals(resMan.GetString("All")))
                        AddAppointmentsToCalendar(apPbx);
                    else
                        appontoments = FilterAppointment(apPbx);
                
                        this.Cursor = Cursors.Arrow;

                    // Counts net additions, so replaced copies cancel out. Example: the first copy
                    // of a daily series with 5 occurrences gives 5 - 0 = 5; repeating the copy
                    // deletes the 5 old items and creates 5 new ones, giving 0 and no message.
                    int nApp = appointmentNew - appointmentDelete;

                    if (nApp > 0) 
                        MessageBox.Show(nApp + " " + resMan.GetString("AppointmentsCopied"), ThisAddIn.mainClassref.company+ " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Information);


                    
                }
                // Because isCanClose is normally false, this hides the form rather than disposing
                // it.
                this.Close();
            }
            catch (System.Exception ex)
            {


                MessageBox.Show("Copy appointments:" + ex.Message);
            }
        }


        /// <summary>
        /// Applies the "ForDate" or "NotExpired" mode, writing matching appointments straight into
        /// Outlook through AddSingleAppointment; any other combo text copies nothing.
        /// </summary>
        private List<agendaAppointments> FilterAppointment(agendaAppointments[] appointments)
        {
            DateTime dateSearchFrom = new DateTime();
            // When no upper bound is chosen, the search end is the latest date the picker accepts,
            // so in practice there is no limit.
            DateTime dateSearchTo = this.DayateTimePickerTo.MaxDate.Date;
            List<agendaAppointments> appoints = new List<agendaAppointments>();

            if (this.AppointmentTypecomboBox.Text.Equals(resMan.GetString("ForDate")))
            {


                // Date and time are joined as text and parsed with the current culture, so both
                // the picker's short date text and the time combo text must parse. Example: picker
                // text D plus "09:00" gives 09:00 on day D.
                dateSearchFrom = DateTime.Parse(this.DaydateTimePickerFrom.Text + " " + TimeFromcomboBox.Text);
                // The upper bound is used only when DatcheckBox has enabled the To picker.
                if (this.DayateTimePickerTo.Enabled)
                {
                    dateSearchTo = DateTime.Parse(this.DayateTimePickerTo.Text + " " + TimeTocomboBox.Text);
                }

                for (int i = 0; i < appointments.Length; i++)
                {

                    // Single appointments are checked directly; every other frequency is expanded
                    // by FilterMultiAppointment.
                    switch (appointments[i].agFreq)
                    {
                        case "unique":
                            {

                                DateTime dateAppointment = DateTime.Parse(appointments[i].agDateStart + " " + appointments[i].agTime);

                                // Both bounds are inclusive: an appointment starting exactly at
                                // dateSearchFrom or dateSearchTo is copied.
                                if (!(DateTime.Compare(dateAppointment, dateSearchFrom) < 0) && !(DateTime.Compare(dateAppointment, dateSearchTo) > 0))
                                {
                                    AddSingleAppointment(appointments[i]);
                                }

                            }
                            break;
                        default:
                            {
                                FilterMultiAppointment(appointments[i], dateSearchFrom, dateSearchTo);

                            } break;

                    }


                }
            }
            else if (this.AppointmentTypecomboBox.Text.Equals(resMan.GetString("NotExpired")))
            {
                // "NotExpired" starts from the current moment; dateSearchTo is still the picker's
                // MaxDate, so there is no upper limit.
                dateSearchFrom = DateTime.Now;
                AddAppointmentsToCalendar(appointments,dateSearchFrom,dateSearchTo);
            }

            return appoints;
        }

        /// <summary>
        /// Unlike the "ForDate" branch, a single appointment must start strictly after dateFrom, so
        /// one starting exactly at dateFrom is skipped. Recurring ones go through
        /// FilterMultiAppointment's inclusive bounds.
        /// </summary>
        private void AddAppointmentsToCalendar(agendaAppointments[] appointments,DateTime dateFrom,DateTime dateTo)
        {
            for (int i = 0; i < appointments.Length; i++)
                    {

                        switch (appointments[i].agFreq)
                        {
                            case "unique":
                                {

                                    DateTime dateAppointment = DateTime.Parse(appointments[i].agDateStart + " " + appointments[i].agTime);

                                    if (DateTime.Compare(dateAppointment, dateFrom) > 0)
                                    {
                                        AddSingleAppointment(appointments[i]);
                                    }

                                }
                                break;
                            default:
                                {
                                    FilterMultiAppointment(appointments[i], dateFrom, dateTo);

                                } break;

                        }


                    }
        }
        /// <summary>
        /// Copies every appointment with no date filter; recurring ones are expanded from start
        /// date to stop date by AddMultiAppointment.
        /// </summary>
        private void AddAppointmentsToCalendar(agendaAppointments[] appointments)
        {
                    for (int i = 0; i < appointments.Length; i++)
                    {

                        switch (appointments[i].agFreq)
                        {
                            case "unique":
                                {

                                    AddSingleAppointment(appointments[i]);

                                } break;
                            default:
                                {


                                    AddMultiAppointment(appointments[i]);

                                } break;

                        }

                    }
        }

        /// <summary>
        /// Creates one Outlook appointment for a PBX appointment after deleting every older copy
        /// that carries the same IdConference. The new item is created before the deletion loop but
        /// has no IdConference until the end, so FindAppointment cannot match it. After saving, its
        /// EntryID joins handled, so later occurrences of the same series leave it alone.
        /// </summary>
        public void AddSingleAppointment(agendaAppointments appointmentPbx)
        {
            Microsoft.Office.Interop.Outlook.MAPIFolder calendarFolder = outlookObj.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);
            string token = ThisAddIn.mainClassref.GetToken();
            // One Internals client and one token serve all participant lookups in this call.
            Internals internals = new Internals(Settings.Instance.IP);

            Microsoft.Office.Interop.Outlook.AppointmentItem appOutlook = (Microsoft.Office.Interop.Outlook.AppointmentItem)calendarFolder.Items.Add(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem);

            Microsoft.Office.Interop.Outlook.AppointmentItem appOutlookFind;
            // Loops until no unhandled item with this agId remains, so all older copies of a
            // series are removed when its first occurrence is processed. Each deleted item's
            // EntryID goes into handled, so the next search skips it.
            while ((appOutlookFind = FindAppointment(appointmentPbx)) != null)
            {
                this.handled.Add(appOutlookFind.EntryID);
                // The shared deleteAppointment flag is true only for the duration of this Delete
                // call.
                ThisAddIn.mainClassref.deleteAppointment = true;                
                appOutlookFind.Delete();
                ThisAddIn.mainClassref.deleteAppointment = false;
                this.appointmentDelete++;
            }

            appOutlook.Subject = appointmentPbx.agDescription;
            // Start is parsed from the date text plus the time text. Recurring callers rewrite
            // only agDateStart, so every occurrence keeps the original time. No end time or
            // duration is set here.
            appOutlook.Start = DateTime.Parse(appointmentPbx.agDateStart + " " + appointmentPbx.agTime);

            string body = resMan.GetString("Description") + " : \n\n" + appointmentPbx.agDescription + "\n\n" + resMan.GetString("Recipients") + " : \n\n";


            // Each participant number is resolved first against Outlook contacts, then against PBX
            // internals. The body gets one line per participant either way, but a recipient is
            // added only when an e-mail address is known.
            for (int j = 0; j < appointmentPbx.partecipanti.Length; j++)
            {
                Microsoft.Office.Interop.Outlook.ContactItem contact = SearchContactByNumber(appointmentPbx.partecipanti[j]);
                if (contact != null)
                {
                    
                    body = body + "- " + contact.FullName + "\t" + resMan.GetString("Number") + " : " + appointmentPbx.partecipanti[j] + "\n";

                    appOutlook.Recipients.Add(contact.Email1Address);
                }
                else
                {
                // Searches PBX internals by the participant number and uses only the first entry
                // returned.
                listReturnInterni = internals.pbxSearchInternals(token, "","",appointmentPbx.partecipanti[j], 1, 1000);

                if (listReturnInterni.entries != null && listReturnInterni.entries.Length > 0)
                {
                    body = body + "-   " + listReturnInterni.entries[0].sn + "  " + listReturnInterni.entries[0].givenname + "\t" + resMan.GetString("Number") + " : " + appointmentPbx.partecipanti[j] + "\n";
                    if(!String.IsNullOrEmpty(listReturnInterni.entries[0].mail)){
                        appOutlook.Recipients.Add(listReturnInterni.entries[0].mail);
                    }
                    
                }
                else
                {
                    // Numbers that match nothing are still listed, with a dash in place of the
                    // name.
                    body = body + "- -\t" + resMan.GetString("Number") + " : " + appointmentPbx.partecipanti[j] + "\n";
                }
                }


            }
            // IdConference links this item back to the PBX appointment: on later copies,
            // FindAppointment matches on it to find and replace this item.
            appOutlook.UserProperties.Add("IdConference", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger, true, System.Type.Missing);
            appOutlook.UserProperties["IdConference"].Value = appointmentPbx.agId;
             
            appOutlook.Body = body;
             
            appOutlook.Save();
            // EntryID is read after Save, once Outlook has assigned it, and is recorded so
            // repeated calls for the same series do not delete this item.
            this.handled.Add(appOutlook.EntryID);
            this.appointmentNew++;
        }

        /// <summary>
        /// Expands a recurring appointment over its whole range without date filtering: the first
        /// occurrence on agDateStart is always added, then each following date up to and including
        /// agDateStop. Only the date parts are parsed here, so both bounds fall at midnight and an
        /// occurrence on the stop day passes the &lt;= test.
        /// </summary>
        private void AddMultiAppointment(agendaAppointments appointmentPbx)
        {

            DateTime dateFirst = DateTime.Parse(appointmentPbx.agDateStart);
            DateTime dateFirstConst = dateFirst;
            int months = 0;
            bool appLooping = true;


            DateTime dateLimit = DateTime.Parse(appointmentPbx.agDateStop);

            AddSingleAppointment(appointmentPbx);
            while (appLooping)
            {

                switch (appointmentPbx.agFreq)
                {
                    case "weekly":
                        dateFirst = dateFirst.AddDays(7);
                        break;
                    case "daily":
                        dateFirst = dateFirst.AddDays(1);
                        break;
                    case "monthly":
                        // Monthly dates are computed from the original start rather than from the
                        // previous occurrence, so month-end days do not drift. Example: a start on
                        // 31 January gives 28 or 29 February at months = 1, but 31 March at months
                        // = 2, where chained AddMonths would give the 28th or 29th.
                        dateFirst = dateFirstConst.AddMonths(++months);
                        break;
                    default:
                        // frequenza sconosciuta: solo la prima occorrenza
                        return;
                }

                if (dateFirst.CompareTo(dateLimit) <= 0)
                {

                    // Rewrites agDateStart on the caller's object before each call, because
                    // AddSingleAppointment reads the start from it; after the loop the object
                    // holds the last occurrence's date. ToShortDateString and DateTime.Parse both
                    // use the current culture, so the text round-trips.
                    appointmentPbx.agDateStart = dateFirst.ToShortDateString();
                    AddSingleAppointment(appointmentPbx);
                }
                else
                    appLooping = false;

            }

        }

        private void FilterMultiAppointment(agendaAppointments appointmentPbx, DateTime dateSearchFrom, DateTime dateSearchTo)
        {

            // Same expansion as AddMultiAppointment, but kept inside dateSearchFrom to
            // dateSearchTo, and here each occurrence includes agTime.
            DateTime dateFirst = DateTime.Parse(appointmentPbx.agDateStart + " " + appointmentPbx.agTime);

            // " 23:59" stretches the stop date to the end of that day, so an occurrence on the
            // stop day still counts even though dateFirst includes agTime.
            DateTime dateLimit = DateTime.Parse(appointmentPbx.agDateStop + " 23:59");
            DateTime dateFirstConst = dateFirst;
            int i = 0;
            // A series that ended before the search start adds nothing at all.
            if (!(dateLimit.CompareTo(dateSearchFrom) < 0))
            {
                if (!(dateFirst.CompareTo(dateSearchFrom) < 0) && !(dateFirst.CompareTo(dateSearchTo) > 0))
                    AddSingleAppointment(appointmentPbx);

                bool appLooping = true;
                while (appLooping)
                {


                    switch (appointmentPbx.agFreq)
                    {
                        case "weekly":
                            dateFirst = dateFirst.AddDays(7);
                            break;
                        case "daily":
                            dateFirst = dateFirst.AddDays(1);
                            break;
                        case "monthly":
                            i++;
                            dateFirst = dateFirstConst.AddMonths(i);
                            
                            break;
                        default:
                            // frequenza sconosciuta: solo la prima occorrenza
                            return;
                    }

                    if (!(dateLimit.CompareTo(dateSearchFrom) < 0))
                    {
                        // Occurrences before dateSearchFrom are stepped over without ending the
                        // loop; the loop ends at the first date past the series stop or past
                        // dateSearchTo. Example: a daily series on days 1 to 10 at 10:00, searched
                        // from day 5 00:00 to day 7 23:00: days 1 to 4 are skipped, days 5, 6 and
                        // 7 are added, and day 8 exceeds dateSearchTo and ends the loop.
                        if (!(dateFirst.CompareTo(dateLimit) > 0))
                        {
                            if (!(dateFirst.CompareTo(dateSearchFrom) < 0))
                            {
                                if (!(dateFirst.CompareTo(dateSearchTo) > 0))
                                {


                                    // agDateStart is overwritten on the caller's object, as in
                                    // AddMultiAppointment; agTime is unchanged, so
                                    // AddSingleAppointment rebuilds the same time of day.
                                    appointmentPbx.agDateStart = dateFirst.ToShortDateString();
                                    AddSingleAppointment(appointmentPbx);
                                }
                                else
                                    appLooping = false;
                            }
                        }
                        else
                            appLooping = false;
                    }
                    else
                        appLooping = false;


                }
            }
        }




        /// <summary>
        /// Scans the whole default calendar and returns the first item whose IdConference equals
        /// the PBX agId and whose EntryID is not in handled, or null if there is none.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.AppointmentItem FindAppointment(agendaAppointments appPbx)
        {


            Microsoft.Office.Interop.Outlook.MAPIFolder calendarFolder = outlookObj.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);

            Microsoft.Office.Interop.Outlook.Items items = calendarFolder.Items;

            foreach (Microsoft.Office.Interop.Outlook.AppointmentItem appOutlook in items)
            {
                // Items without IdConference, or with it unset, are skipped.
                if (appOutlook.UserProperties["IdConference"] != null && appOutlook.UserProperties["IdConference"].Value != null)
                {
                    if (appOutlook.UserProperties["IdConference"].Value.Equals(appPbx.agId) && !handled.Contains(appOutlook.EntryID))
                    {
                        return appOutlook;
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Finds the first Outlook contact that has the number in any of thirteen phone fields,
        /// searching the default Contacts folder and then each direct subfolder; returns null when
        /// none matches. The match is exact text equality, so a number stored with different
        /// spacing or prefixes is not found.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.ContactItem SearchContactByNumber(string number)
        {
            // Single quotes are doubled because the number is embedded in a quoted Items.Find
            // filter. A null number stays null and concatenates as an empty string, so the filter
            // then compares every field with empty text.
            number = number == null ? null : number.Replace("'", "''");

            Microsoft.Office.Interop.Outlook.NameSpace outlookNameSpace = outlookObj.GetNamespace("mapi");

            Microsoft.Office.Interop.Outlook.MAPIFolder contactsFolder = outlookNameSpace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
            
            Microsoft.Office.Interop.Outlook.Items contactItems  = contactsFolder.Items;
            


            Microsoft.Office.Interop.Outlook.ContactItem oContactItem = (Microsoft.Office.Interop.Outlook.ContactItem)contactItems.Find("[BusinessTelephoneNumber]='" + number + "'OR[MobileTelephoneNumber]='" + number + "'OR[HomeTelephoneNumber]='" + number + "'OR[AssistantTelephoneNumber]='" + number + "'OR[Business2TelephoneNumber]='" + number + "'OR[BusinessFaxNumber]='" + number + "'OR[HomeFaxNumber]='" + number + "'OR[CompanyMainTelephoneNumber]='" + number + "'OR[Home2TelephoneNumber]='" + number + "'OR[OtherTelephoneNumber]='" + number + "'OR[PrimaryTelephoneNumber]='" + number + "'OR[CarTelephoneNumber]='" + number + "'OR[CallbackTelephoneNumber]='" + number + "'");

            if(oContactItem==null){
                // Runs only when the default folder has no match and stops at the first subfolder
                // that has one; folders nested below that level are not searched.
                foreach (Microsoft.Office.Interop.Outlook.MAPIFolder folder in contactsFolder.Folders)            
                {                

                    contactItems = folder.Items;

                    oContactItem =(Microsoft.Office.Interop.Outlook.ContactItem)contactItems.Find("[BusinessTelephoneNumber]='" + number + "'OR[MobileTelephoneNumber]='" + number + "'OR[HomeTelephoneNumber]='" + number + "'OR[AssistantTelephoneNumber]='" + number + "'OR[Business2TelephoneNumber]='" + number + "'OR[BusinessFaxNumber]='" + number + "'OR[HomeFaxNumber]='" + number + "'OR[CompanyMainTelephoneNumber]='" + number + "'OR[Home2TelephoneNumber]='" + number + "'OR[OtherTelephoneNumber]='" + number + "'OR[PrimaryTelephoneNumber]='" + number + "'OR[CarTelephoneNumber]='" + number + "'OR[CallbackTelephoneNumber]='" + number + "'");
                    if (oContactItem != null)
                        break;
                
                }

                if (oContactItem != null)            
                {

                    
                    
                    return oContactItem;
                }
            }
            else{
                return oContactItem;
            }
            return oContactItem;
        }



        private void label5_Click(object sender, EventArgs e)
        {

        }


        private void labelFrom_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// "ForDate" enables the start controls; any other mode disables the From picker, the To
        /// picker and the start time. The To picker is enabled separately by DatcheckBox, and
        /// FilterAppointment uses the upper bound only while that picker is enabled.
        /// </summary>
        private void AppointmentTypocomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.AppointmentTypecomboBox.Text.Equals(resMan.GetString("ForDate")))
            {
                this.DaydateTimePickerFrom.Enabled = true;
                this.TimeFromcomboBox.Enabled = true;
            }
            else
            {

                this.DaydateTimePickerFrom.Enabled = false;
                this.DayateTimePickerTo.Enabled = false;
                this.TimeFromcomboBox.Enabled = false;
            }



        }

        /// <summary>
        /// Toggles the optional upper bound; FilterAppointment reads DayateTimePickerTo.Enabled to
        /// decide whether to use it.
        /// </summary>
        private void DatcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.DatcheckBox.Checked)
            {
                this.labelTo.Enabled = true;
                this.DayateTimePickerTo.Enabled = true;
                this.TimeTocomboBox.Enabled = true;
            }
            else
            {
                this.labelTo.Enabled = false;
                this.DayateTimePickerTo.Enabled = false;
                this.TimeTocomboBox.Enabled = false;
            }
        }

        private void DayateTimePickerTo_ValueChanged(object sender, EventArgs e)
        {

            // Setting Value inside its own ValueChanged handler raises the event once more, but
            // the second pass computes the same value, so it stops there. Both pickers get the
            // times chosen in the combos, so the comparison includes the time of day.
            DayateTimePickerTo.Value = DateTime.Parse(DayateTimePickerTo.Value.ToShortDateString() + " " + TimeTocomboBox.Text);
            DaydateTimePickerFrom.Value = DateTime.Parse(DaydateTimePickerFrom.Value.ToShortDateString() + " " + TimeFromcomboBox.Text);

            // Only warns; the values are left as they are.
            if (DayateTimePickerTo.Value.CompareTo(DaydateTimePickerFrom.Value) < 0)
            {
                MessageBox.Show(resMan.GetString("DateNotValid"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts a contact sync for the selected Outlook folder and PBX phonebook. The key built
        /// from PBX address, username, folder and phonebook identifies a sync setup. With no active
        /// sync, a key already in SyncKeys offers to resume it or start over. With an active sync,
        /// the same key resumes incrementally and a different key asks before switching.
        /// </summary>
        private void CopyButton_Click(object sender, EventArgs e)
        {
            string folderOutlook = Settings.Instance.SyncFolderOutlook;
            string folderPbx = Settings.Instance.SyncFolderPbx;
            string oldSyncKey = Settings.Instance.SyncKey;
            

            // Captured here because SyncThread reads them from the worker thread.
            currentFolderOutlook = this.FoldercomboBox.Text;
            currentPbxPhonebook = this.RubcomboBox.Text;

            // SyncClass is used here only to build the key; the sync itself runs in SyncThread.
            SyncClass sync = new SyncClass();
            string newKey = sync.createSynckey(Settings.Instance.IP,Settings.Instance.Username,FoldercomboBox.Text,RubcomboBox.Text                );


            if (Settings.Instance.SyncTimestamp.Equals(""))
            {
                if (Settings.Instance.SyncKeys == null || !Settings.Instance.SyncKeys.Contains(newKey))
                {
                    this.Cursor = Cursors.WaitCursor;
                    Sync(true);
                    this.Cursor = Cursors.Arrow;
                    writeActiveSync();
                }
                else
                {
                    if (MessageBox.Show(resMan.GetString("OldSyncExist"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {

                        // Resumes from the 1970 epoch: SyncTimestamp gets the culture's DateTime
                        // text and SyncLdapTimestamp gets "19700101000000Z", so Sync(false) runs
                        // as an incremental sync measured from the earliest possible date. The
                        // values are saved before Sync starts the worker.
                        DateTime timestamp = new DateTime(1970, 1, 1, 0, 0, 0);

                        Settings.Instance.SyncTimestamp = timestamp.ToString();
                        Settings.Instance.SyncLdapTimestamp = timestamp.ToString("yyyyMMddHHmmss") + "Z";

                        Settings.Instance.Save();
                        this.Cursor = Cursors.WaitCursor;
                        Sync(false);
                        this.Cursor = Cursors.Arrow;
                        writeActiveSync();
                    }
                    else
                    {
                        // Starting over: removeSync first clears CustomerID on every contact in
                        // the folder, then a first-time sync runs.
                        removeSync(this.FoldercomboBox.Text);
                        this.Cursor = Cursors.WaitCursor;
                        Sync(true);
                        this.Cursor = Cursors.Arrow;
                        // writeActiveSync runs right after the thread starts, so it shows the
                        // settings as they are at that moment; updateForm calls it again when the
                        // worker completes.
                        writeActiveSync();
                    }
                }
            }
            else
            {

                // The saved folder is looked up among the names currently listed; if it is no
                // longer there, the sync is cleared.
                if (!FoldercomboBox.Items.Contains(folderOutlook))
                {
                    MessageBox.Show("La cartella " + folderOutlook + " utilizzata per la sincronizzazione non esiste più. Impostare una nuova sincronizzazione");

                    Settings.Instance.SyncTimestamp = "";
                    Settings.Instance.SyncFolderPbx = "";
                    Settings.Instance.SyncFolderOutlook = "";

                    resetSync(false);
                }
                else if (Settings.Instance.SyncKey.Equals(newKey))
                {
                    this.Cursor = Cursors.WaitCursor;
                    Sync(false);
                    this.Cursor = Cursors.Arrow;
                }
                else
                {
                    // Builds a summary of the saved setup and the newly selected one for the
                    // confirmation question.
                    string oldParamSync = resMan.GetString("CurrentSync") + " : \n\n";
                    oldParamSync = oldParamSync + resMan.GetString("User") + " : " + Settings.Instance.SyncUser + "\n";
                    oldParamSync = oldParamSync + "PBX  : " + Settings.Instance.SyncPbx + "\n";
                    oldParamSync = oldParamSync + resMan.GetString("OutlookFolder") + " : " + folderOutlook + "\n";
                    oldParamSync = oldParamSync + resMan.GetString("PbxPhonebook") + " : " + folderPbx + "\n\n";

                    string newParamSync = resMan.GetString("NewSync") + " : \n\n";
                    newParamSync = newParamSync + resMan.GetString("User") + " : " + Settings.Instance.Username + "\n";
                    newParamSync = newParamSync + "PBX  : " + Settings.Instance.IP + "\n";
                    newParamSync = newParamSync + resMan.GetString("OutlookFolder") + " : " + FoldercomboBox.Text + "\n";
                    newParamSync = newParamSync + resMan.GetString("PbxPhonebook") + " : " + RubcomboBox.Text + "\n\n";

                    if (MessageBox.Show(resMan.GetString("ResetSyncQuestion") + "\n\n" + oldParamSync + "\n\n" + newParamSync, ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Same choice as the no-active-sync path: a new key gets a first sync,
                        // while a known key asks whether to resume from the epoch or clear and
                        // restart.
                        if (Settings.Instance.SyncKeys == null || !Settings.Instance.SyncKeys.Contains(newKey))
                        {
                            this.Cursor = Cursors.WaitCursor;
                            Sync(true);
                            this.Cursor = Cursors.Arrow;
                            writeActiveSync();
                        }
                        else
                        {
                            if (MessageBox.Show(resMan.GetString("SyncOldExist"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                DateTime timestamp = new DateTime(1970, 1, 1, 0, 0, 0);

                                Settings.Instance.SyncTimestamp = timestamp.ToString();
                                Settings.Instance.SyncLdapTimestamp = timestamp.ToString("yyyyMMddHHmmss") + "Z";
                                Settings.Instance.Save();

                                this.Cursor = Cursors.WaitCursor;
                                Sync(false);
                                this.Cursor = Cursors.Arrow;
                                writeActiveSync();
                            }
                            else
                            {
                                removeSync(this.FoldercomboBox.Text);
                                
                                this.Cursor = Cursors.WaitCursor;
                                Sync(true);
                                this.Cursor = Cursors.Arrow;
                                writeActiveSync();
                            }

                        }

                    }
                    else
                    {
                        // Declining restores the combos to the saved setup, so the form keeps
                        // showing the active sync.
                        this.FoldercomboBox.Text = folderOutlook;
                        this.RubcomboBox.Text = folderPbx;
                    }
                }
            }
        }



        /// <summary>
        /// Worker-thread body: it reads isfirstsync, currentFolderOutlook and currentPbxPhonebook,
        /// which were set on the UI thread before Start, and subscribes to onSyncCompleted before
        /// calling SyncContacts so the completion cannot be missed.
        /// </summary>
        private void SyncThread()
        {
            SyncClass sync = new SyncClass();

            sync.onSyncCompleted += new SyncClass.SyncCompleted(sync_onSyncCompleted);

            sync.SyncContacts(currentFolderOutlook, currentPbxPhonebook, isfirstsync,true);
        }

        /// <summary>
        /// Avvia la sincronizzazione dei contatti in un thread separato, con il popup di attesa
        /// </summary>
        private void Sync(bool first)
        {
            // Set before the thread starts, because SyncThread reads it.
            isfirstsync = first;
            // syncMsgClose is reset to false here and set to true by sync_onSyncCompleted.
            ThisAddIn.mainClassref.syncMsgClose = false;
            syncMsg = new SyncMessageForm();
            syncMsg.Show();
            thSincro = new System.Threading.Thread(new System.Threading.ThreadStart(SyncThread));
            thSincro.Start();
        }

        /// <summary>
        /// updateForm touches controls, so it is posted to the form's UI thread with BeginInvoke
        /// instead of being called on whichever thread raises the event.
        /// </summary>
        private void sync_onSyncCompleted(object sender, EventArgs e)
        {
            ThisAddIn.mainClassref.syncMsgClose = true;
            this.BeginInvoke(new RefreshForm(updateForm));
        }

        private void resetSyncButton_Click(object sender, EventArgs e)
        {
            resetSync(true);

        }
        /// <summary>
        /// Closes the waiting popup if one was shown, then refreshes the sync summary from
        /// Settings.
        /// </summary>
        private void updateForm()
        {

            if(syncMsg != null)
            {
                syncMsg.Close();
            }
            writeActiveSync();
        }

        /// <summary>
        /// Clears the five sync settings, puts the controls back to their defaults and turns
        /// auto-sync off, saving at once. Unchecking SincroAutocomboBox also disables AutoSyncPanel
        /// through its CheckedChanged handler. Items[0] is the default Contacts folder, which the
        /// constructor adds first.
        /// </summary>
        private void resetSync(bool viewMessage)
        {
            Settings.Instance.SyncTimestamp = "";
            Settings.Instance.SyncFolderPbx = "";
            Settings.Instance.SyncFolderOutlook = "";
            Settings.Instance.SyncLdapTimestamp = "";
            Settings.Instance.SyncKey = "";

            this.synclabel.Text = resMan.GetString("NothingSync");
            this.FoldercomboBox.Text = this.FoldercomboBox.Items[0].ToString();
            this.RubcomboBox.Text = resMan.GetString("Personal");

            this.SincroAutocomboBox.Checked = false;

            Settings.Instance.SyncAuto = "0";


            Settings.Instance.Save();

            if (viewMessage)
                MessageBox.Show(resMan.GetString("ResetSync"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Writes the saved folder and phonebook into the combos first, so the summary built from
        /// their Text shows the saved values.
        /// </summary>
        private void writeActiveSync()
        {

            this.FoldercomboBox.Text = Settings.Instance.SyncFolderOutlook;
            this.RubcomboBox.Text = Settings.Instance.SyncFolderPbx;

            string text = resMan.GetString("User") + " : " + Settings.Instance.SyncUser + "\n\n";
            text = text + "PBX : " + Settings.Instance.SyncPbx + "\n\n";
            text = text + resMan.GetString("OutlookFolder") + " : " + this.FoldercomboBox.Text + "\n\n";
            text = text + resMan.GetString("PbxPhonebook") + " : " + this.RubcomboBox.Text + "\n\n";
            text = text + resMan.GetString("LastSync") + " : " + Settings.Instance.SyncTimestamp;

            this.synclabel.Text = text;

            this.syncActivegroupBox.Visible = true;


        }


        /// <summary>
        /// Okbutton stays enabled either way, so auto-sync can be switched off as well as on.
        /// </summary>
        private void SincroAutocomboBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.SincroAutocomboBox.Checked)
            {
                this.AutoSyncPanel.Enabled = true;
                this.Okbutton.Enabled = true;

            }
            else
            {
                this.AutoSyncPanel.Enabled = false;
                this.Okbutton.Enabled = true;

            }

        }

        private void button4_Click(object sender, EventArgs e)
        {

            this.Close();
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the auto-sync options. Auto contact sync is refused unless the selected folder and
        /// phonebook produce the key of the current sync. At least one of contacts or calendar must
        /// be ticked, even when auto-sync is being turned off.
        /// </summary>
        private void Okbutton_Click(object sender, EventArgs e)
        {
            SyncClass sync = new SyncClass();

            // Key built from the current login and the selected folder and phonebook, compared
            // with SyncKey, the key of the active setup.
            string newSyncKey = sync.createSynckey(Settings.Instance.IP, Settings.Instance.Username, this.FoldercomboBox.Text, this.RubcomboBox.Text);



            if ((Settings.Instance.SyncKey == null || !Settings.Instance.SyncKey.Equals(newSyncKey)) && this.SincroAutocomboBox.Checked && this.ContactscheckBox.Checked)
            {

                MessageBox.Show(resMan.GetString("SyncAutoAlert"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {



                if (!this.ContactscheckBox.Checked && !this.CalendarcheckBox.Checked)
                {
                    MessageBox.Show(resMan.GetString("SyncObjectError"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    if (this.ContactscheckBox.Checked)
                    {
                        Settings.Instance.SyncAutoContacts = "1";
                    }
                    else
                    {
                        Settings.Instance.SyncAutoContacts = "0";
                    }
                    if (this.CalendarcheckBox.Checked)
                    {
                        Settings.Instance.SyncAutoCalendar = "1";
                    }
                    else
                    {
                        Settings.Instance.SyncAutoCalendar = "0";
                    }

                    // Reverse of the constructor's mapping: the combo text is compared with the
                    // same resource strings and stored as "0" to "5". Unmatched text falls back to
                    // "0", the same code as ItemsChange.
                    if (this.FrequencySynccomboBox.Text.Equals(resMan.GetString("ItemsChange")))
                    {

                        Settings.Instance.SyncAutoFrequency = "0";
                    }
                    else if (this.FrequencySynccomboBox.Text.Equals(resMan.GetString("Every5min")))
                    {
                        Settings.Instance.SyncAutoFrequency = "1";
                    }
                    else if (this.FrequencySynccomboBox.Text.Equals(resMan.GetString("Every60min")))
                    {
                        Settings.Instance.SyncAutoFrequency = "2";
                    }
                    else if (this.FrequencySynccomboBox.Text.Equals(resMan.GetString("OnceDay")))
                    {
                        Settings.Instance.SyncAutoFrequency = "3";
                    }
                    else if (this.FrequencySynccomboBox.Text.Equals(resMan.GetString("OnceWeek")))
                    {
                        Settings.Instance.SyncAutoFrequency = "4";
                    }
                    else if (this.FrequencySynccomboBox.Text.Equals(resMan.GetString("OnceMonth")))
                    {
                        Settings.Instance.SyncAutoFrequency = "5";
                    }
                    else {
                        Settings.Instance.SyncAutoFrequency = "0";
                    }

                    if (SincroAutocomboBox.Checked)
                    {
                        Settings.Instance.SyncAuto = "1";
                    }
                    else
                    {
                        Settings.Instance.SyncAuto = "0";
                    }

                    // Also stores the selected folder, phonebook, PBX and user as the sync setup,
                    // which CheckUserChanged later compares with the login.
                    Settings.Instance.SyncFolderOutlook = this.FoldercomboBox.Text;
                    Settings.Instance.SyncFolderPbx = this.RubcomboBox.Text;
                    Settings.Instance.SyncPbx = Settings.Instance.IP;
                    Settings.Instance.SyncUser = Settings.Instance.Username;

                    Settings.Instance.Save();

                    if (Settings.Instance.SyncAuto.Equals("1"))
                        MessageBox.Show(resMan.GetString("SynchroAutoEn"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(resMan.GetString("SynchroAutoDis"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }


        /// <summary>
        /// Clears CustomerID and saves each contact in the given folder, which is either the
        /// default Contacts folder or one of its direct subfolders looked up by name. OfType skips
        /// items that are not ContactItem.
        /// </summary>
        private void removeSync(string outlookFolder)
        {
            Microsoft.Office.Interop.Outlook.MAPIFolder folder = outlookObj.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);

            if (outlookFolder.Equals(folder.Name))
            {
                oItems = folder.Items;
            }
            else
            {
                Microsoft.Office.Interop.Outlook.MAPIFolder folderSel = folder.Folders[outlookFolder];

                if (folderSel != null)
                    oItems = folderSel.Items;

            }

            foreach (Microsoft.Office.Interop.Outlook.ContactItem outlookObject in oItems.OfType<Microsoft.Office.Interop.Outlook.ContactItem>())
            {
                string description = outlookObject.FullName;

                outlookObject.CustomerID = "";
                outlookObject.Save();
            }
        }

        private void FrequencySynccomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Cancels the close and hides the form unless isCanClose is true, so the instance and its
        /// state survive for the next show.
        /// </summary>
        private void SyncroForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!isCanClose)
            {
                Visible = false;
                e.Cancel = true;

            }
        }

        /// <summary>
        /// Runs on both show and hide. It rebuilds the folder list without duplicates, adding
        /// folders created since the last run, then reloads the same settings as the constructor.
        /// FoldercomboBox.Text is first set to the default folder and then replaced by
        /// writeActiveSync when a sync is active.
        /// </summary>
        private void SyncroForm_VisibleChanged(object sender, EventArgs e)
        {
            searchfor.SetValue("sn", 0);
            searchvalue.SetValue("", 0);

           

            Microsoft.Office.Interop.Outlook.MAPIFolder folder = outlookObj.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);

            this.FoldercomboBox.Text = folder.Name;
            if (!FoldercomboBox.Items.Contains(folder.Name))
                this.FoldercomboBox.Items.Add(folder.Name);

            foreach (Microsoft.Office.Interop.Outlook.MAPIFolder Folder in folder.Folders)
            {
                if (!FoldercomboBox.Items.Contains(Folder.Name))
                this.FoldercomboBox.Items.Add(Folder.Name);

            }

            if (Settings.Instance.SyncTimestamp != "")
            {
                writeActiveSync();
            }
            else
            {
                this.synclabel.Text = "Nessuna sincronizzazione attiva";
                this.syncActivegroupBox.Visible = true;
            }

            if (Settings.Instance.SyncAuto.Equals("1"))
            {

                this.SincroAutocomboBox.Checked = true;
            }
            else
            {

                this.SincroAutocomboBox.Checked = false;
                this.AutoSyncPanel.Enabled = false;
            }

            if (Settings.Instance.SyncAutoContacts.Equals("1"))
            {

                this.ContactscheckBox.Checked = true;
            }
            else
            {

                this.ContactscheckBox.Checked = false;
            }

            if (Settings.Instance.SyncAutoCalendar.Equals("1"))
            {

                this.CalendarcheckBox.Checked = true;
            }
            else
            {

                this.CalendarcheckBox.Checked = false;
            }

            if (Settings.Instance.SyncAutoFrequency.Equals("0"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[0].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("1"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[1].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("2"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[2].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("3"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[3].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("4"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[4].ToString();
            }
            else if (Settings.Instance.SyncAutoFrequency.Equals("5"))
            {
                this.FrequencySynccomboBox.Text = this.FrequencySynccomboBox.Items[5].ToString();
            }

            if (ThisAddIn.mainClassref.PermissionValid((int)Settings.PrivilegeEnum.Admin))
            {
                this.infoSynclabel.Text = "";
            }
            else
            {

                this.infoSynclabel.Text = resMan.GetString("InfoSync");
            }
        }

    }
}
