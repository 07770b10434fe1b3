/*
 * Runs the Outlook add-in's startup, connection and event wiring. ThisAddIn_Startup derives
 * registry and settings paths, prepares the settings XML and builds the monitor, then starts a
 * BackgroundWorker to connect while timerConnect polls every second for the result. Once the
 * monitor is connected, InitAddin subscribes once to incoming-call and license events, explorer
 * and inspector windows, calendar items and automatic sync triggers, and starts the call and
 * update timers. Incoming calls arrive off the UI thread and are handed to the UI either through
 * the callArrived flag and shared caller fields read by timerCallArrived, or through a delegate
 * posted with the captured SynchronizationContext. Calendar changes are mirrored into an XML file
 * for the softphone, and outgoing calls go either as WM_COPYDATA XML commands to the softphone
 * window or through the monitor.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using WSVoiSmartDll.Group;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;

using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Microsoft.Office.Interop.Word;
using WSVoiSmartDll.PBX;
using VSUtilityDll.Log;
using RenviLor;
using VSUtilityDll.HTTP;
using UpdateWinApps;
using VSUtilityDll.Windows;

namespace LanvoRix
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// The Win32 WM_COPYDATA message number, passed to SendMessage in sendCommand so the
        /// receiving window is handed the COPYDATASTRUCT built there.
        /// </summary>
        public const int WM_COPYDATA = 74;

        private Outlook.Explorer explorer;
        private Outlook.Inspector inspector;
        private Outlook.Inspectors inspectors;
        private Microsoft.Office.Core.CommandBar VoisBar;
        private Microsoft.Office.Core.CommandBarControl contactsBarControl;
        private Microsoft.Office.Core.CommandBarPopup popup;
        private Microsoft.Office.Core.CommandBar barPopup;
        private Microsoft.Office.Core.CommandBarControl ConfigControl;
        private Microsoft.Office.Core.CommandBarControl buttonPersonalSettingsCtrl;
        private Microsoft.Office.Core.CommandBarButton buttonPersonalSettings;
        private Microsoft.Office.Core.CommandBar myVoiSBar;
        private Microsoft.Office.Core.CommandBarControl VoisCallControl;
        private Microsoft.Office.Core.CommandBarPopup VoiSCallPopup;
        private Microsoft.Office.Core.CommandBar VoiSCallBarPopup;
        private Microsoft.Office.Core.CommandBarControl VoisFaxCtrl;
        private Microsoft.Office.Core.CommandBarPopup VoisFaxPopup;
        private Microsoft.Office.Core.CommandBar VoisFaxBarPopup;
        private Microsoft.Office.Core.CommandBarControl VoiSmsCtrl;
        private Microsoft.Office.Core.CommandBarPopup VoiSmsPopup;
        private Microsoft.Office.Core.CommandBar VoiSmsBarPopup;
        private Microsoft.Office.Core.CommandBarControl VoisRecordCtrl;
        private Microsoft.Office.Core.CommandBarPopup VoisRecordPopup;
        private Microsoft.Office.Core.CommandBar VoisRecordBarPopup;
        private Microsoft.Office.Core.CommandBarControl MobilityCtrl;
        private Microsoft.Office.Core.CommandBarPopup MobilityPopup;
        private Microsoft.Office.Core.CommandBar MobilityBarPopup;
        private Microsoft.Office.Core.CommandBarControl recordContactCtrl;
        private Microsoft.Office.Core.CommandBarPopup recordContactPopup;
        private Microsoft.Office.Core.CommandBar recordContactBarPopup;
        private Microsoft.Office.Core.CommandBarControl reportCtrl;
        private Microsoft.Office.Core.CommandBarButton reportButton;
        private Microsoft.Office.Core.CommandBarControl reportFaxInCtrl;
        private Microsoft.Office.Core.CommandBarButton reportFaxInButton;
        private Microsoft.Office.Core.CommandBarControl reportFaxOutCtrl;
        private Microsoft.Office.Core.CommandBarButton reportFaxOutButton;
        private Microsoft.Office.Core.CommandBarControl sendFaxCtrl;
        private Microsoft.Office.Core.CommandBarButton sendFaxButton;
        private Microsoft.Office.Core.CommandBarControl sendMailFaxCtrl;
        private Microsoft.Office.Core.CommandBarButton sendMailFaxButton;
        private Microsoft.Office.Core.CommandBarControl reportSmsCtrl;
        private Microsoft.Office.Core.CommandBarPopup reportSmsPopup;
        private Microsoft.Office.Core.CommandBar reportSmsBarPopup;
        private Microsoft.Office.Core.CommandBarControl sendSmsCtrl;
        private Microsoft.Office.Core.CommandBarButton sendSmsButton;
        private Microsoft.Office.Core.CommandBarControl GroupMobilityCtrl;
        private Microsoft.Office.Core.CommandBarButton GroupMobilityButton;
        private Microsoft.Office.Core.CommandBarControl RulesMobilityCtrl;
        private Microsoft.Office.Core.CommandBarButton RulesMobilityButton;
        private Microsoft.Office.Core.CommandBarControl SchedulingMobilityCtrl;
        private Microsoft.Office.Core.CommandBarButton SchedulingMobilityButton;
        private Microsoft.Office.Core.CommandBarControl PersonalNumberCtrl;
        private Microsoft.Office.Core.CommandBarButton PersonalNumberButton;
        private Microsoft.Office.Core.CommandBarControl VoicemailMessageCtrl;
        private Microsoft.Office.Core.CommandBarButton VoicemailMessageButton;
        private Microsoft.Office.Core.CommandBarControl SyncroAgendaCtrl;
        private Microsoft.Office.Core.CommandBarButton SyncroAgendaButton;
        private Microsoft.Office.Core.CommandBarControl reportSmsInCtrl;
        private Microsoft.Office.Core.CommandBarButton reportSmsInButton;
        private Microsoft.Office.Core.CommandBarControl reportSmsOutCtrl;
        private Microsoft.Office.Core.CommandBarButton reportSmsOutButton;
        private Microsoft.Office.Core.CommandBarControl reportRecordCtrl;
        private Microsoft.Office.Core.CommandBarButton reportRecordButton;
        private Microsoft.Office.Core.CommandBarControl recordCtrl;
        private Microsoft.Office.Core.CommandBarButton recordButton;
        private Microsoft.Office.Core.CommandBarControl reportContactRecordCtrl;
        private Microsoft.Office.Core.CommandBarButton reportContactRecordButton;
        private Microsoft.Office.Core.CommandBarControl OfficeControl;
        private Microsoft.Office.Core.CommandBarButton OfficeButton;
        private Microsoft.Office.Core.CommandBarControl MobileControl;
        private Microsoft.Office.Core.CommandBarButton MobileButton;
        private Microsoft.Office.Core.CommandBarControl Office2Control;
        private Microsoft.Office.Core.CommandBarButton Office2Button;
        private Microsoft.Office.Core.CommandBarControl HomeControl;
        private Microsoft.Office.Core.CommandBarButton HomeButton;
        private Microsoft.Office.Core.CommandBarControl Home2Control;
        private Microsoft.Office.Core.CommandBarButton Home2Button;
        private Microsoft.Office.Core.CommandBarControl OtherControl;
        private Microsoft.Office.Core.CommandBarButton OtherButton;
        private Microsoft.Office.Core.CommandBarControl CompanyMainControl;
        private Microsoft.Office.Core.CommandBarButton CompanyMainButton;
        private Microsoft.Office.Core.CommandBarControl CarControl;
        private Microsoft.Office.Core.CommandBarButton CarButton;
        private Microsoft.Office.Core.CommandBarControl CallbackControl;
        private Microsoft.Office.Core.CommandBarButton CallbackButton;
        private Microsoft.Office.Core.CommandBarControl AssistantControl;
        private Microsoft.Office.Core.CommandBarButton AssistantButton;
        private Microsoft.Office.Core.CommandBarControl RadioTelControl;
        private Microsoft.Office.Core.CommandBarButton RadioTelButton;
        private Microsoft.Office.Core.CommandBarControl PrimaryControl;
        private Microsoft.Office.Core.CommandBarButton PrimaryButton;
        private Microsoft.Office.Core.CommandBarControl TelexControl;
        private Microsoft.Office.Core.CommandBarButton TelexButton;
        private Microsoft.Office.Core.CommandBarControl TTYControl;
        private Microsoft.Office.Core.CommandBarButton TTYButton;
        private Microsoft.Office.Core.CommandBarControl OfficeFaxControl;
        private Microsoft.Office.Core.CommandBarButton OfficeFaxButton;
        private Microsoft.Office.Core.CommandBarControl HomeFaxControl;
        private Microsoft.Office.Core.CommandBarButton HomeFaxButton;
        private Microsoft.Office.Core.CommandBarControl OtherFaxControl;
        private Microsoft.Office.Core.CommandBarButton OtherFaxButton;
        private Microsoft.Office.Core.CommandBarControl ISDNControl;
        private Microsoft.Office.Core.CommandBarButton ISDNButton;
        private Microsoft.Office.Core.CommandBarControl PagerControl;
        private Microsoft.Office.Core.CommandBarButton PagerButton;
        /// <summary>
        /// Created in InitAddin only after the monitor has connected, so it stays null throughout
        /// startup and for the whole session if the connection is never made.
        /// </summary>
        public SyncroForm sincroForm;
        private Microsoft.Office.Core.CommandBarComboBox selectType;
        private Microsoft.Office.Core.CommandBar ContextBar;
        private Microsoft.Office.Core.CommandBarControl ContextControl;
        private Microsoft.Office.Core.CommandBarControl SyncrControl;
        private Microsoft.Office.Core.CommandBarControl AboutControl;
        /// <summary>
        /// Caller contact for the latest incoming call. It is written on the monitor's thread in
        /// monitor_onIncomingCall and read on the UI thread by timerCallArrived_Tick,
        /// ThisAddIn_onAutomaticOpenContact and timerCloseContact_Tick, so a newer call replaces
        /// the contact that any of those readers see.
        /// </summary>
        private Outlook.ContactItem contactCaller;
        private System.Threading.Thread th;
        /// <summary>
        /// Sync worker thread. It is non-null while a sync pass runs or is about to check
        /// syncPending, and it is read or changed only under syncLock, in Sync and SyncPending.
        /// </summary>
        private System.Threading.Thread thSincro;
        private System.Threading.Thread thCall;
        private XmlDocument xml;
        private string message;
        public CallForm callForm;
        /// <summary>
        /// Per-user registry key composed in ThisAddIn_Startup from the company name, for example
        /// SOFTWARE\Abc\OutlookAddIn for company Abc.
        /// </summary>
        public string path;
        /// <summary>
        /// LocalMachine registry key that holds the Dir, Company, Version and PbxFramework values.
        /// ThisAddIn_Startup picks it according to OS bitness, and it must be set before
        /// getPluginVersion or getCompatiblePbxVersion run.
        /// </summary>
        public string pathDir;
        /// <summary>
        /// Localized strings, chosen in ThisAddIn_Startup from the language setting. Every user
        /// message (license, connection, journal text) reads it, and startup assigns it before the
        /// connect timer can tick.
        /// </summary>
        public ResourceManager resMan;
        public Microsoft.Office.Interop.Word.Document wordDoc;
        public Microsoft.Office.Interop.Word.Application wordApp;
        private Microsoft.Office.Interop.Word.Document doc2;
        private Microsoft.Office.Interop.Word.Application ap2;
        private Outlook.Inspector inspectorAct;
        private Outlook.Inspector inspectorIsOpen;
        private DateTime startDate;
        private SyncMessageForm syncMsg;

        /// <summary>
        /// Created in ThisAddIn_Startup only after the company name is known. Handlers call
        /// WriteToLog without checking it, while the startup catch does check for null because
        /// failures can occur before creation.
        /// </summary>
        public VSUtilityDll.Log.Logging log;
        /// <summary>
        /// Runs monitor.Connect off the UI thread. Its completion only raises
        /// checkconnectioncompleted, which timerConnect_Tick acts on.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerInit;

        /// <summary>
        /// Static reference to the running add-in, set first thing in ThisAddIn_Startup. Several
        /// methods here go through it instead of this, and other classes can reach the instance by
        /// the same route.
        /// </summary>
        public static ThisAddIn mainClassref = null;

        /// <summary>
        /// Separate Outlook Application object used for journal entries and contact searches. It is
        /// distinct from both outlookObj and the host-provided Application.
        /// </summary>
        private Outlook.Application app = new Outlook.Application();
        private Outlook.ContactItem contact = null;

        //contextmenu di VoiSmart
        private bool ContextMenuVisible = false;

        /// <summary>
        /// Set by monitor_onIncomingCall when a popup is wanted, and cleared by
        /// timerCallArrived_Tick before it shows the popup. Each set therefore yields at most one
        /// popup, and two calls between ticks produce a single popup for the later number.
        /// </summary>
        private bool callArrived = false;
        private bool isInternalCall = false;
        /// <summary>
        /// Number of the latest incoming call. It is written together with contactCaller and read
        /// by the popup timer.
        /// </summary>
        private string callNumber = "";
        private string numToCall = "";
        /// <summary>
        /// FILE ConfigSaved.xml PATH
        /// </summary>
        /// 
        public string pathfileSettingDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\VOISMART\\Outlook2010Addin\\";
        /// <summary>
        /// ThisAddIn_Startup replaces this value with Settings.xml under a folder named after the
        /// registry company, so this default only applies if startup fails before that point.
        /// </summary>
        public string pathFileSettings = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\VOISMART\\Outlook2010Addin\\ConfigSaved.xml";
        public string pathImages = "";
        /// <summary>
        /// Replaced in ThisAddIn_Startup by the Dir value read from the registry; pathImages and
        /// pathCompanyIcon are derived from the replaced value.
        /// </summary>
        public string pathApplicationDir = @"C:\Users\developer\Documents\Visual Studio 2010\Projects\LanvoRix\LanvoRix\bin\Debug\";
        /// <summary>
        /// Set at startup to a folder under CommonApplicationData, which is created if absent.
        /// </summary>
        public string pathUpdateDir = "";
        /// <summary>
        /// Log file inside the per-user settings folder, assigned before the Logging object is
        /// built.
        /// </summary>
        public string pathLog = "";
        public string pathCompanyIcon = "";

        // Creo il timer per verificare se è arrivata una chiamata
        // l'apertura della finestra di chiamata ora avviene sul thread di principale perchè sennò andava in crash
        // inoltre la creazione di risultati parziali sul pbx non blocca Outlook;
        private System.Windows.Forms.Timer timerCallArrived = new System.Windows.Forms.Timer();

        /// <summary>
        /// Fires Sync periodically when automatic sync has a nonzero frequency; InitAddin sets its
        /// interval from the minutes table.
        /// </summary>
        private System.Windows.Forms.Timer timerSync = new System.Windows.Forms.Timer();
        /// <summary>
        /// One-shot timer, started when a caller's contact is opened automatically. It is stopped
        /// on its first tick, which closes that contact after the 10000 ms interval set in
        /// InitAddin.
        /// </summary>
        private System.Windows.Forms.Timer timerCloseContact = new System.Windows.Forms.Timer();
        /// <summary>
        /// One-shot timer started in InitAddin with a 60000 ms interval. Its first tick stops it
        /// and runs CheckUpdate, so the update check happens once, about a minute after the monitor
        /// connects.
        /// </summary>
        private System.Windows.Forms.Timer timerCheckUpdate = new System.Windows.Forms.Timer();
        /// <summary>
        /// Polls every 1000 ms from startup until the background connect reports completion, then
        /// stops itself.
        /// </summary>
        private System.Windows.Forms.Timer timerConnect = new System.Windows.Forms.Timer();

        /// <summary>
        /// Server version text from GetPbxVersion, stored by InitAddin. It is empty until then, and
        /// getCompatiblePbxVersion throws ExceptionRetrievePbxVersion while it is empty.
        /// </summary>
        public string pbxVersion = "";
        private string tokenOutlook = "";

        /// <summary>
        /// variabli utilizzate per la sincronizzazione 
        /// </summary>
        /// 
        public Outlook.Items oItemsSync = null;

        /// <summary>
        /// Outlook Application object created at startup. It provides the calendar and contacts
        /// folders behind InitAddin's subscriptions and the removal diff.
        /// </summary>
        private Outlook._Application outlookObj = null;
        private Outlook.MAPIFolder folderContacts = null;
        private Outlook.MAPIFolder selectFolder = null;

        /// <summary>
        /// When true, app_BeforeDeleteConference skips both the confirmation and the server-side
        /// conference deletion.
        /// </summary>
        public bool deleteAppointment = false;
        /// <summary>
        /// Set by sync_onSyncCompleted when a contact sync finishes; no method here resets it.
        /// </summary>
        public bool syncMsgClose = false;
        /// <summary>
        /// Architecture label sent with the update check; startup sets it from OS.is64bit.
        /// </summary>
        public string archOS = "x86";
        public string company = @"VoiSmart";
        public string nameApplication = @"VoiSmart Plugin Outlook 2007";

        /// <summary>
        /// Monitor connection and its configuration, both built in ThisAddIn_Startup from
        /// Settings.Instance. The monitor is also used on the worker thread during Connect.
        /// </summary>
        public RenviLor.VoisMonitor monitor = null;
        public RenviLor.Configurator config = null;

        //Form principale dell'add on
        public WebForm webForm = null;

        public stdole.IPictureDisp m_pictdisp = null;

        //indica la presena o meno dell'addon
        public bool licenseActive = true;

        //IM
        public string pathIMDir = "";

        /// <summary>
        /// CurrentUser key whose Status value is read by getImSoftphoneStatus; Call and getPresence
        /// choose their route from that value.
        /// </summary>
        public string pathRegIMStatus = "SOFTWARE\\VoiSmart\\Softphone";

        //outlook calendario
        private string calendarFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\VOISMART\\Softphone\\outlookcalendar.xml";

        private string calendarFileFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\VOISMART\\Softphone\\";

        /// <summary>
        /// Calendar Items collection kept in a field so that the ItemAdd, ItemChange and ItemRemove
        /// subscriptions made in InitAddin stay attached.
        /// </summary>
        public Outlook.Items calendarAppointments = null;
        /// <summary>
        /// GlobalAppointmentID of every calendar item as last seen. ItemRemove passes no item, so
        /// calendarAppointments_ItemRemove compares a fresh list against this one to find the
        /// deleted entries.
        /// </summary>
        private List<string> currentAppointmentListID = new List<string>();

        /// <summary>
        /// XML list of users with jabberid, presence and status nodes, read by getPresence,
        /// getEmailToCheck and isBuddy. The add-in only reads this file.
        /// </summary>
        private string presenceFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\VOISMART\\Softphone\\presence.xml";

        /// <summary>
        /// Delegato per l'evento per aprire o meno la finestra di scelta per il pannello contatto automatico
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void AutomaticOpenContact(Object sender, EventArgs e);

        public delegate void DelegateRefreshForm();

        public delegate void RefreshForm();

        /// <summary>
        /// Evento in cui verrà agganciato lo scatto della chiamata in automatico
        /// </summary>
        public event AutomaticOpenContact onAutomaticOpenContact;

        private bool checkconnectioncompleted = false; // usato per il connect in backgroundworker

        /// <summary>
        /// Blocking Win32 SendMessage: it returns only after the target window has processed the
        /// message, which is why sendCommand can free its buffers right after the call.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Startup handler attached in InternalStartup. The order matters: pathDir must be chosen
        /// before the registry reads, company before any per-user path, the settings file before
        /// Settings values are read, and resMan before the connect timer can show a localized
        /// message. Any exception stops the remaining steps, is logged when log exists, and is
        /// shown to the user; if the failure comes early, no connect timer or task pane is set up.
        /// </summary>
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            try
            {
                // Set before anything else so that code reached during startup can already use the
                // static reference.
                mainClassref = this;
                // A new Application object rather than this.Application; later calendar and
                // contact folder work goes through it.
                outlookObj = new Outlook.Application();

                //recupero la directory di intallazione con il registro contenente il collegamento
                pathDir = "SOFTWARE\\Wow6432Node\\VoiSmart\\Outlook2010Addin\\";

                // Both branches overwrite the value assigned just above, so only the key chosen
                // here is ever read. On a 64-bit OS the key lives under Wow6432Node, the registry
                // view seen by 32-bit programs.
                if (OS.is64bit())
                {
                    pathDir = "SOFTWARE\\Wow6432Node\\VoiSmart\\Outlook2010AddIn";
                    pathIMDir = "SOFTWARE\\Wow6432Node\\VoiSmart\\Softphone";
                    archOS = "x86_64";
                }
                else
                {
                    pathDir = "SOFTWARE\\VoiSmart\\Outlook2010AddIn";
                    pathIMDir = "SOFTWARE\\VoiSmart\\Softphone";
                    archOS = "x86";
                }
                // Dir and Company come from LocalMachine. Every later path depends on company, so
                // these reads must come before the path building below.
                pathApplicationDir = VSUtilityDll.Windows.Registry.ReadRegistryValue(Microsoft.Win32.Registry.LocalMachine, pathDir, "Dir");
                company = VSUtilityDll.Windows.Registry.ReadRegistryValue(Microsoft.Win32.Registry.LocalMachine, pathDir, "Company");
                // Example: Dir C:\App gives pathImages C:\App\images\ and the icon
                // C:\App\images\favicon.ico.
                pathImages = pathApplicationDir + "\\images\\";
                pathCompanyIcon = pathApplicationDir + "\\images\\favicon.ico";

                path = "SOFTWARE\\" + company + "\\OutlookAddIn";

                // Example: company Abc gives %APPDATA%\ABC\AbcOutlookAddin\. The settings file and
                // log sit in this folder, and the folder is created below before the settings file
                // is written.
                pathfileSettingDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + company.ToUpper() + "\\" + company + "OutlookAddin\\";

                pathFileSettings = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + company.ToUpper() + "\\" + company + "OutlookAddin\\Settings.xml";

                pathLog = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + company.ToUpper() + "\\" + company + "OutlookAddin\\log.txt";

                // Machine-wide folder under CommonApplicationData, created below if absent.
                pathUpdateDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\VOISMART\\";
                // Application name passed to checkUpdateApp, for example Abc Plugin Outlook 2010
                // for company Abc.
                nameApplication = company + " Plugin Outlook 2010";

                // Log target is log.txt in the per-user folder; from this point on the catch below
                // can log.
                log = new VSUtilityDll.Log.Logging(pathLog);

                // Directory.CreateDirectory also creates intermediate folders, so the company
                // folder and its subfolder appear together.
                if (!System.IO.Directory.Exists(pathfileSettingDir))
                {
                    System.IO.Directory.CreateDirectory(pathfileSettingDir);
                }

                if (!System.IO.Directory.Exists(pathUpdateDir))
                {
                    System.IO.Directory.CreateDirectory(pathUpdateDir);
                }


                //Controllo se il file dei settaggi esiste sennò lo creo 
                if (!System.IO.File.Exists(pathFileSettings))
                {
                    //creo file
                    this.CreateSettingsFile();

                    // Defaults for a fresh install, applied to the Settings singleton. The
                    // language here is IT, whereas the XML just written holds EN.
                    Settings.Instance.Port = "5042";
                    Settings.Instance.viewUpdateForm = true;
                    Settings.Instance.Language = "IT";
                    Settings.Instance.NotifyCall = true;
                    // Stores the installed version so that the next startup compares against it
                    // through convertVersion and IsUpdate.
                    Settings.Instance.CurrentVersion = getPluginVersion();


                    Settings.Instance.Save();

                }
                else
                {
                    // un file di una versione precedente può non avere ancora tutti gli elementi letti qui
                    UpdateSettingsFile();

                    // Compares the registry version with the stored one as integers. Example:
                    // installed 2.1.3 against stored 2.0.9 gives 213 > 209, so the stored version
                    // is replaced; an empty stored version counts as 0. A non-numeric version
                    // makes Convert.ToInt32 throw, which ends startup in the catch below.
                    if (IsUpdate(convertVersion(getPluginVersion()), convertVersion(Settings.Instance.CurrentVersion)))
                    {
                        /// aggiorno la versione attuale sul file di configurazione
                        Settings.Instance.CurrentVersion = getPluginVersion();
                        Settings.Instance.Save();
                    }
                }
                //controllo il file setting per aggiornare il file aggiungi l'eventuale nuova riga;
                UpdateSettingsFile();
                // Reload comes after the settings file is up to date and before the language and
                // connection values are read below.
                Settings.Instance.Reload();
                // controllo la lingua per caricare il vocabolario
                if (Settings.Instance.Language.Equals("EN"))
                {
                    // Only the exact, case-sensitive value EN selects English; anything else,
                    // including an empty value, falls into the Italian branch.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                    // The resource base name must match a resource embedded in this assembly,
                    // otherwise GetString throws at its first use.
                    resMan = new ResourceManager("LanvoRix.Vocabularyen-EN", Assembly.GetExecutingAssembly());
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
                    resMan = new ResourceManager("LanvoRix.Vocabularyit-IT", Assembly.GetExecutingAssembly());
                }
                //Creo la configurazione di default per la connessione al pbx

                config = new RenviLor.Configurator();

                // Connection values are copied from Settings once, at this moment.
                config.IP = Settings.Instance.IP;
                config.Port = Settings.Instance.Port;
                config.Username = Settings.Instance.Username;
                config.Password = Settings.Instance.Password;

                //creo l'istanza della classe di monitor
                monitor = new VoisMonitor(config);

                // DoWork runs on a thread-pool thread. RunWorkerCompleted only sets
                // checkconnectioncompleted, and timerConnect_Tick on the UI thread acts on that
                // flag.
                backgroundWorkerInit = new System.ComponentModel.BackgroundWorker();
                backgroundWorkerInit.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorkerInit_DoWork);
                backgroundWorkerInit.RunWorkerCompleted +=new System.ComponentModel.RunWorkerCompletedEventHandler(backgroundWorkerInit_RunWorkerCompleted);

                backgroundWorkerInit.RunWorkerAsync();

                // The tick reads the flag once a second, so the reaction to the connect result can
                // lag by up to a second.
                timerConnect.Interval = 1000;
                timerConnect.Tick += new EventHandler(timerConnect_Tick);
                timerConnect.Start();

                /* Gestore della UI di Outlook*/
                webUserControl = new WebUserControl();
                // The task pane hosting the web user control is docked at the top with a height of
                // 750 and created hidden, with Visible set to false.
                this.myCustomTaskPane = this.CustomTaskPanes.Add(webUserControl, "VoiSmart");
                this.myCustomTaskPane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionTop;
                this.myCustomTaskPane.Height = 750;
                this.myCustomTaskPane.Visible = false;
            }
            catch (System.Exception ex)
            {
                // log can still be null if the exception came before the Logging object was
                // created.
                if (log != null)
                    log.WriteToLog("ThisAddin :" + ex.Message);
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
      
        }

        /// <summary>
        /// Evento tick per lo stato della connessione al monitor di Voismart
        /// se non è connesso esce un avviso con nuova configurazione, altrimenti inizializza l'addin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timerConnect_Tick(object sender, EventArgs e)
        {
            // Nothing happens until the background connect has finished. The first tick after that
            // stops the timer, so the outcome is handled once.
            if (checkconnectioncompleted)
            {
                timerConnect.Stop();

                // The outcome is judged only by monitor.Connected. An exception from Connect ends
                // up in RunWorkerCompletedEventArgs.Error, which nothing reads, so a failed
                // Connect simply leads here with the monitor not connected.
                if (!monitor.Connected)
                {
                    //chiedo di ritentare una nuova connessione
                    System.Windows.Forms.DialogResult response = System.Windows.Forms.MessageBox.Show(resMan.GetString("NotConnectMsg"),
                        company + " Outlook Addin",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Warning);

                    // Yes opens the configuration form. No leaves the add-in without InitAddin, so
                    // no call handling, calendar mirroring or sync is set up unless InitAddin runs
                    // later.
                    if (response == System.Windows.Forms.DialogResult.Yes)
                    {
                        ConfigForm configForm = new ConfigForm();
                        configForm.Show();
                    }

                }
                else
                {
                    //Inizializzo tutti gli oggetti per il funzionamento dell'addin
                    InitAddin();
                }
            }         
        }


        /// <summary>
        /// inizializza la connessione in background
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerInit_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker's thread-pool thread; BackgroundWorker captures any exception
            // thrown here instead of letting it reach Outlook.
            monitor.Connect();
        }

    
        /// <summary>
        /// Invocato a connessione completata
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void backgroundWorkerInit_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Sets the flag whether Connect succeeded or threw.
            checkconnectioncompleted = true;
        }
        ///////////////////////////////////////////////////////////////////////////////////////////
        //// Event handler chiamati quando viene modificato il calendario che vengono trascritti
        //// nello stesso file XML nel quale si appoggiano le tutti i plugin per il calendario
        ///////////////////////////////////////////////////////////////////////////////////////////

        private void calendarAppointments_ItemAdd(object Item)
        {
        }

        /// <summary>
        /// ItemRemove does not say which item went, so this handler lists every GlobalAppointmentID
        /// now in the default calendar and removes from the XML file each known ID that is absent.
        /// Example: known {A, B, C}, now {A, C}: only B is removed and the known list becomes {A,
        /// C}. Any exception, including a non-appointment item failing the foreach cast, is
        /// swallowed and leaves the known list unchanged.
        /// </summary>
        private void calendarAppointments_ItemRemove()
        {
            try
            {
                List<string> newAppointmentList = new List<string>();
                //Ottengo un elenco di tutti gli id
                Outlook.MAPIFolder calendarFolder = outlookObj.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
                Outlook.Items calendarItems = calendarFolder.Items;
                foreach (Outlook.AppointmentItem currentAppointment in calendarItems)
                {
                    newAppointmentList.Add(currentAppointment.GlobalAppointmentID);
                }

                //cerco l'id rimosso;
                foreach (string id in currentAppointmentListID)
                {
                    if (!newAppointmentList.Contains(id))
                    {
                        removeFromCalendarFile(id);
                    }
                }

                // The list is replaced only after the diff, so the IDs just removed are not
                // checked again next time.
                currentAppointmentListID = newAppointmentList;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Rewrites the changed appointment in the XML mirror and re-evaluates its conference
        /// subscription, so an appointment that has gained the IdConference property starts
        /// prompting on delete.
        /// </summary>
        private void calendarAppointments_ItemChange(object Item)
        {
            Outlook.AppointmentItem appointment = (Outlook.AppointmentItem)Item;
            updateCalendarFile(appointment, false);
            subscribeConference(appointment);
        }

        /// <summary>
        /// Handler attached to ItemAdd in InitAddin. It records the new ID first so a later
        /// ItemRemove diff knows about it, then mirrors the item into the XML file and subscribes
        /// it if it is a conference.
        /// </summary>
        private void appointments_ItemAdd(object Item)
        {
            Outlook.AppointmentItem appointment = (Outlook.AppointmentItem)Item;
            currentAppointmentListID.Add(appointment.GlobalAppointmentID);
            updateCalendarFile(appointment, false);
            subscribeConference(appointment);
        }


        /// <summary>
        ///  Funzione utilizzata per aggiornare il file XML di outlook per ognielemento del calendario (utilizzato dai seguenti
        /// evento : ItemAdd, ItemChange
        /// </summary>
        /// <param name="appointment_id"></param>
        /// <param name="subject"></param>
        /// <param name="datestart"></param>
        /// <param name="dateend"></param>
        /// <param name="presence"></param>
        private void updateCalendarFile(string appointment_id, string subject, string datestart, string dateend, string presence)
        {
            // Same upsert as the AppointmentItem overload below, but takes the values as strings
            // and cannot remove. When the file is absent nothing happens, and every failure, a
            // null node included, is ignored.
            if (System.IO.File.Exists(calendarFile))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not resolve external DTD or entity references.
                doc.XmlResolver = null;
                bool newNode = true;

                try
                {
                    doc.LoadXml(System.IO.File.ReadAllText(calendarFile));

                    // Matching uses the exact, case-sensitive id text. The first match is updated
                    // in place and saved, and any later duplicates with the same id are left
                    // untouched.
                    XmlNodeList nodelist = doc.SelectNodes("events/event");
                    foreach (XmlNode node in nodelist)
                    {
                        XmlNode idNode = node.SelectSingleNode("id");

                        if (idNode.InnerText.Equals(appointment_id))
                        {
                            node.SelectSingleNode("datestart").InnerText = datestart;
                            node.SelectSingleNode("dateend").InnerText = dateend;
                            node.SelectSingleNode("subject").InnerText = subject;
                            node.SelectSingleNode("presence").InnerText = presence;
                            doc.Save(calendarFile);
                            newNode = false;
                            break;
                        }
                    }

                    if (newNode)
                    {
                        // A new event is added by cloning the first event node before overwriting
                        // it. The first node takes the new values, and the clone, still holding
                        // the earlier values, is appended at the end. With no event in the file,
                        // [0] is null and the exception is swallowed.
                        XmlNode source = doc.SelectNodes("/events/event")[0];
                        XmlNode cloned = source.CloneNode(true);

                        source.SelectSingleNode("id").InnerText = appointment_id;
                        source.SelectSingleNode("datestart").InnerText = datestart;
                        source.SelectSingleNode("dateend").InnerText = dateend;
                        source.SelectSingleNode("subject").InnerText = subject;
                        source.SelectSingleNode("presence").InnerText = presence;

                        doc.DocumentElement.AppendChild(cloned);

                        doc.Save(calendarFile);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Upserts or deletes the appointment's event in the calendar XML file. With remove false,
        /// an event whose id equals GlobalAppointmentID receives the new subject, start, end and
        /// busy status, and an unknown id is added by cloning as below. With remove true, the first
        /// matching event is deleted and an unknown id changes nothing. Errors appear in a message
        /// box rather than being swallowed.
        /// </summary>
        public void updateCalendarFile(Outlook.AppointmentItem appointment, bool remove)
        {
            //estrazione dati
            string appointment_id = appointment.GlobalAppointmentID;
            string subject = appointment.Subject;
            // DateTime.ToString uses the thread's CurrentCulture, not the UI culture set at
            // startup, so the date text follows the Windows regional format. BusyStatus.ToString
            // writes the enum member name, for example olBusy.
            string datestart = appointment.Start.ToString();
            string dateend = appointment.End.ToString();
            string presence = appointment.BusyStatus.ToString();

            //aggiornamento file visibile dal softphone
            if (System.IO.File.Exists(calendarFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                bool newNode = true;

                try
                {
                    doc.LoadXml(System.IO.File.ReadAllText(calendarFile));

                    XmlNodeList nodelist = doc.SelectNodes("events/event");
                    foreach (XmlNode node in nodelist)
                    {
                        XmlNode idNode = node.SelectSingleNode("id");

                        if (idNode.InnerText.Equals(appointment_id))
                        {
                            // Each branch saves and breaks on the first match, so at most one
                            // event node changes per call.
                            if (!remove)
                            {
                                node.SelectSingleNode("datestart").InnerText = datestart;
                                node.SelectSingleNode("dateend").InnerText = dateend;
                                node.SelectSingleNode("subject").InnerText = subject;
                                node.SelectSingleNode("presence").InnerText = presence;
                                doc.Save(calendarFile);
                                newNode = false;
                                break;
                            }
                            else
                            {
                                //remove
                                newNode = false;
                                node.ParentNode.RemoveChild(node);
                                doc.Save(calendarFile);
                                break;
                            }
                        }
                    }

                    // Together with newNode, this makes sure that removing an unknown id adds
                    // nothing.
                    if (newNode && !remove)
                    {
                        // The first event is cloned before it is overwritten, so the appended
                        // clone keeps the old first event's values and the first node now
                        // describes this appointment. An empty events list makes [0] null, and the
                        // resulting exception is shown.
                        XmlNode source = doc.SelectNodes("/events/event")[0];
                        XmlNode cloned = source.CloneNode(true);

                        source.SelectSingleNode("id").InnerText = appointment_id;
                        source.SelectSingleNode("datestart").InnerText = datestart;
                        source.SelectSingleNode("dateend").InnerText = dateend;
                        source.SelectSingleNode("subject").InnerText = subject;
                        source.SelectSingleNode("presence").InnerText = presence;

                        doc.DocumentElement.AppendChild(cloned);

                        doc.Save(calendarFile);
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the other calendar-file methods, this one reports failures in a
                    // message box; the delete-confirmation path also calls it.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Deletes the first event whose id text equals the given id, then saves. An absent file,
        /// an unknown id or any error leaves no notice.
        /// </summary>
        public void removeFromCalendarFile(string id)
        {
            if (System.IO.File.Exists(calendarFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                bool newNode = true;

                try
                {
                    doc.LoadXml(System.IO.File.ReadAllText(calendarFile));

                    XmlNodeList nodelist = doc.SelectNodes("events/event");
                    foreach (XmlNode node in nodelist)
                    {
                        XmlNode idNode = node.SelectSingleNode("id");

                        if (idNode.InnerText.Equals(id))
                        {
                            node.ParentNode.RemoveChild(node);
                            doc.Save(calendarFile);
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stopping the timer before the check makes the 60-second timer a single delayed run.
        /// </summary>
        private void timerCheckUpdate_Tick(object sender, EventArgs e)
        {

            timerCheckUpdate.Stop();
            CheckUpdate();
        }

        /// <summary>
        /// Handles license replies from the monitor, acting only on the outlookplugin_seats type. A
        /// reply of ok sets licenseActive. Any other reply clears it, warns the user and
        /// disconnects the monitor; after that, GetToken no longer contacts the server and returns
        /// an empty string.
        /// </summary>
        private void monitor_onCheckLicense(object sender, string type, string response)
        {
            if (type.Equals("outlookplugin_seats"))
            {
                if (response.Equals("ok"))
                {
                    licenseActive = true;
                }
                else
                {
                    licenseActive = false;
                    MessageBox.Show(resMan.GetString("LicenseNotSufficient"),
                                   company + " Outlook Addin",
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);
                    monitor.Disconnect();
                }
            }
        }



        #region EVENT HANDLER

        //this overrides and initializes the Ribbon object
        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            // Outlook obtains the ribbon object through this override. It receives whatever
            // m_Application holds at that moment; InitAddin is the method that sets the field to
            // this.Application.
            return new RibbonXAddin(this.m_Application);
        }

        private Outlook.Application m_Application;
        private Outlook.Explorers m_Explorers;
        private Outlook.Inspectors m_Inspectors;
        /// <summary>
        /// Wrappers for the open explorers. The list is static so the static Find method can search
        /// it, and InitAddin creates it before any explorer handler runs.
        /// </summary>
        internal static List<OutlookExplorer> m_Windows;
        /// <summary>
        /// Wrappers for the open inspectors, created in InitAddin just like m_Windows.
        /// </summary>
        internal static List<OutlookInspector> m_InspectorWindows;
        /// <summary>
        /// Ribbon interface used to invalidate controls; every use checks it for null first.
        /// </summary>
        internal static Microsoft.Office.Core.IRibbonUI m_Ribbon;

        /// <summary>
        /// Wraps each Explorer object once. FindOutlookExplorer compares by reference, so a
        /// repeated event, or InitAddin's loop over already-open explorers, adds nothing for an
        /// Explorer that is already tracked. The wrapper leaves m_Windows through
        /// WrappedWindow_Close, and exceptions are logged.
        /// </summary>
        private void m_Explorers_NewExplorer(Outlook.Explorer Explorer)
        {
            try
            {
                OutlookExplorer outlookExplorerFound = FindOutlookExplorer(Explorer);
                if (outlookExplorerFound == null)
                {

                    OutlookExplorer outlookExplorer = new OutlookExplorer(Explorer);

                    // these two lines notify us when the OutlookExplorer
                    // wants to close or update itself. The outlook explorer
                    // is expected to fire these events
                    outlookExplorer.Close += new EventHandler(WrappedWindow_Close);
                    outlookExplorer.InvalidateControl += new EventHandler<OutlookExplorer.InvalidateEventArgs>(WrappedWindow_InvalidateControl);

                    // need to maintain a reference to the OutlookWindow
                    // since we pass it as arguments to events
                    m_Windows.Add(outlookExplorer);
                }
            }
            catch (Exception ex)
            {
                log.WriteToLog("m_Explorers_NewExplorer: " + ex.Message);
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// When m_Ribbon is set, the whole ribbon is invalidated on every new inspector so its
        /// callbacks run again. The inspector is then wrapped once and tracked in
        /// m_InspectorWindows until its Close event.
        /// </summary>
        private void m_Inspectors_NewInspector(Outlook.Inspector Inspector)
        {
            if (m_Ribbon != null)
                m_Ribbon.Invalidate();

            try
            {
                OutlookInspector outlookInspectorFound = FindOutlookInspector(Inspector);
                if (outlookInspectorFound == null)
                {

                    OutlookInspector outlookInspector = new OutlookInspector(Inspector);

                    // these two lines notify us when the OutlookInspector
                    // wants to close or update itself. The outlook explorer
                    // is expected to fire these events
                    outlookInspector.Close += new EventHandler(WrappedInspectorWindow_Close);
                    outlookInspector.InvalidateControl += new EventHandler<OutlookInspector.InvalidateEventArgs>(WrappedInspectorWindow_InvalidateControl);

                    // need to maintain a reference to the OutlookWindow
                    // since we pass it as arguments to events
                    m_InspectorWindows.Add(outlookInspector);
                }
            }
            catch (Exception ex)
            {
                log.WriteToLog("m_Inspectors_NewInspector: " + ex.Message);
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Forwards a wrapper's request to refresh a single ribbon control, identified by its ID.
        /// </summary>
        void WrappedInspectorWindow_InvalidateControl(object sender, OutlookInspector.InvalidateEventArgs e)
        {
            if (m_Ribbon != null)
            {
                m_Ribbon.InvalidateControl(e.ControlID);
            }
        }

        /// <summary>
        /// Detaches the close handler and drops the wrapper from the list, which ends this class's
        /// reference to it.
        /// </summary>
        void WrappedInspectorWindow_Close(object sender, EventArgs e)
        {
            OutlookInspector outlookInspector = (OutlookInspector)sender;
            outlookInspector.Close -= new EventHandler(WrappedInspectorWindow_Close);
            m_InspectorWindows.Remove(outlookInspector);
        }

        /// <summary>
        /// Explorer counterpart of the inspector forwarding above.
        /// </summary>
        void WrappedWindow_InvalidateControl(object sender, OutlookExplorer.InvalidateEventArgs e)
        {
            if (m_Ribbon != null)
            {
                m_Ribbon.InvalidateControl(e.ControlID);
            }
        }

        /// <summary>
        /// Explorer counterpart of WrappedInspectorWindow_Close.
        /// </summary>
        void WrappedWindow_Close(object sender, EventArgs e)
        {
            OutlookExplorer outlookExplorer = (OutlookExplorer)sender;
            outlookExplorer.Close -= new EventHandler(WrappedWindow_Close);
            m_Windows.Remove(outlookExplorer);
        }

        /// <summary>
        /// Linear search using reference equality (== on object) between each wrapper's Window and
        /// the given object; returns null when the window is not tracked.
        /// </summary>
        internal static OutlookExplorer FindOutlookExplorer(object window)
        {
            foreach (OutlookExplorer w in m_Windows)
            {
                if (w.Window == window)
                    return w;
            }

            return null;
        }

        /// <summary>
        /// Same reference search over the inspector wrappers.
        /// </summary>
        internal static OutlookInspector FindOutlookInspector(object window)
        {
            foreach (OutlookInspector w in m_InspectorWindows)
            {
                if (w.Window == window)
                    return w;
            }

            return null;
        }

        #endregion EVENT HANDLER

        #region Function person

        /// <summary>
        /// Creates and saves an Outlook journal entry stamped with the current time. Example:
        /// message Incoming call X with number 123 gives the subject Incoming call X 10:42 and a
        /// body made of the message, a newline, then the localized Number label followed by :123.
        /// An empty number leaves out that second line, and failures are only logged.
        /// </summary>
        private void AddItemToJournal(String message, String number)
        {
          try
          {
            Outlook.JournalItem journalItem = (Outlook.JournalItem)app.CreateItem(Outlook.OlItemType.olJournalItem);
            journalItem.Subject = message + " " + DateTime.Now.ToShortTimeString();
            String journalBody = message + "\n";
            // number must not be null: Equals on null throws, and the entry is then lost to the
            // catch.
            if (!number.Equals(""))
              journalBody = journalBody + resMan.GetString("Number") + ":" + number;
            journalItem.Body = journalBody;
            journalItem.Start = System.DateTime.Now;
            journalItem.Save();
          }
          catch (System.Exception ex)
          {
            log.WriteToLog("AddIUtemToJournal: " + ex.Message);
          }
        }

        /// <summary>
        /// Crea il file di Settaggi su una direcory che non ha problemi di accesso da parte di processi amministratori o utenza generica
        /// </summary>
        private void CreateSettingsFile()
        {
            // Writes a new settings file with root params and one child per setting, a few with
            // defaults and most empty. The element set must match UpdateSettingsFile, which adds
            // any absent element to existing files. The defaults differ in places:
            // automaticOpenContact and viewUpdateForm are empty here, but false and true there.
            try
            {
                // Replaces any file at pathFileSettings; startup calls this only when no such file
                // exists.
                XmlTextWriter writer = new XmlTextWriter(pathFileSettings, null);

                writer.WriteStartDocument();
                writer.WriteStartElement("params", "");

                writer.WriteStartElement("ip");
                writer.WriteString("");
                writer.WriteEndElement();

                writer.WriteStartElement("port");
                writer.WriteString("5042");
                writer.WriteEndElement();

                writer.WriteStartElement("username", "");
                writer.WriteEndElement();

                writer.WriteStartElement("password");
                writer.WriteEndElement();


                writer.WriteStartElement("language");
                writer.WriteString("EN");
                writer.WriteEndElement();

                writer.WriteStartElement("notifyCall");
                writer.WriteString("true");
                writer.WriteEndElement();

                writer.WriteStartElement("notifyInternalCall");
                writer.WriteString("false");
                writer.WriteEndElement();

                writer.WriteStartElement("notifyCallInDiary");
                writer.WriteString("true");
                writer.WriteEndElement();

                writer.WriteStartElement("automaticOpenContact");
                writer.WriteEndElement();

				// An empty namespace argument places the element in no namespace, the same as the
				// elements written without one.
				writer.WriteStartElement("prefix", "");
                writer.WriteEndElement();

                writer.WriteStartElement("prefixInternational", "");
                writer.WriteEndElement();

                writer.WriteStartElement("passwordFaxToMail", "");
                writer.WriteEndElement();

                /////////////////////////////////
                /// KEY e DATA per la sincronizzazione
                /// ////////////////////////////////
                writer.WriteStartElement("syncTimestamp", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncLdapTimestamp", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncTimestampCalendar", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncKeys", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncKey", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncFolderPbx", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncFolderOutlook", "");
                writer.WriteEndElement();


                writer.WriteStartElement("syncAuto", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncAutoCalendar", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncAutoContacts", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncAutoFrequency", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncUser", "");
                writer.WriteEndElement();

                writer.WriteStartElement("syncPbx", "");
                writer.WriteEndElement();

                writer.WriteStartElement("viewUpdateForm", "");
                writer.WriteEndElement();

                writer.WriteStartElement("popupCall", "");
                // WriteValue with a string writes the same text as WriteString.
                writer.WriteValue("true");
                writer.WriteEndElement();

                writer.WriteStartElement("currentVersion", "");
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flush and Close commit the written text to the file.
                writer.Flush();
                writer.Close();
            }
            catch (System.Exception ex)
            {
                // log is available here because startup creates it before calling this method.
                log.WriteToLog("CreateFileSettins: " + ex.Message);
            }
            
        }

        /// <summary>
        /// Brings an existing settings file up to the current element set. For each known setting
        /// with no element of that name anywhere, it appends one to the root with a default: port
        /// 5042, language EN, notifyCall true, notifyInternalCall false, notifyCallInDiary true,
        /// automaticOpenContact false, viewUpdateForm true, popupCall true, all others empty.
        /// Existing values are never changed. An absent or malformed file ends in a message box.
        /// </summary>
        private void UpdateSettingsFile()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // The file is read as text and then parsed, so an absent file or broken XML fails
                // here and nothing is saved.
                doc.LoadXml(System.IO.File.ReadAllText(pathFileSettings));


                XmlNode node;

                // GetElementsByTagName searches the whole tree, so a same-named element nested
                // anywhere counts as present.
                if (doc.GetElementsByTagName("ip").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "ip", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }


                if (doc.GetElementsByTagName("port").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "port", null);
                    node.InnerText = "5042";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("username").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "username", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("password").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "password", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("language").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "language", null);
                    node.InnerText = "EN";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("notifyCall").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "notifyCall", null);
                    node.InnerText = "true";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("notifyInternalCall").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "notifyInternalCall", null);
                    node.InnerText = "false";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("notifyCallInDiary").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "notifyCallInDiary", null);
                    node.InnerText = "true";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("automaticOpenContact").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "automaticOpenContact", null);
                    node.InnerText = "false";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("prefix").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "prefix", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("prefixInternational").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "prefixInternational", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("passwordFaxToMail").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "passwordFaxToMail", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }
                if (doc.GetElementsByTagName("syncTimestamp").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncTimestamp", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }



                if (doc.GetElementsByTagName("syncLdapTimestamp").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncLdapTimestamp", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("syncTimestampCalendar").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncTimestampCalendar", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("syncKeys").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncKeys", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("syncKey").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncKey", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("syncFolderPbx").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncFolderPbx", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);


                }

                if (doc.GetElementsByTagName("syncFolderOutlook").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncFolderOutlook", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);

                }

                if (doc.GetElementsByTagName("syncAuto").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncAuto", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);

                }

                if (doc.GetElementsByTagName("syncAutoCalendar").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncAutoCalendar", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);

                }

                if (doc.GetElementsByTagName("syncAutoContacts").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncAutoContacts", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);

                }

                if (doc.GetElementsByTagName("syncAutoFrequency").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncAutoFrequency", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);

                }

                if (doc.GetElementsByTagName("syncUser").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncUser", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);


                }

                if (doc.GetElementsByTagName("syncPbx").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "syncPbx", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);


                }

                if (doc.GetElementsByTagName("viewUpdateForm").Count < 1)
                {

                    node = doc.CreateNode(XmlNodeType.Element, "viewUpdateForm", null);
                    node.InnerText = "true";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("popupCall").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "popupCall", null);
                    node.InnerText = "true";

                    doc.DocumentElement.AppendChild(node);
                }

                if (doc.GetElementsByTagName("currentVersion").Count < 1)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "currentVersion", null);
                    node.InnerText = "";

                    doc.DocumentElement.AppendChild(node);
                }

                // Saved every time, whether or not an element was added.
                doc.Save(pathFileSettings);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
        }



        ///////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Gestisce gli eventi del monitor di outlook
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////
        void monitor_onIncomingCall(Object sender, RenviLor.VoisMonitor.CallInfo callInfo)
        {
            // The monitor calls this for each incoming call on its own thread (see InitAddin). The
            // method therefore only updates shared fields and raises onAutomaticOpenContact,
            // leaving UI work to timerCallArrived_Tick or to the posted automatic-open handler.
            try
            {
                callNumber = callInfo.Number;
                // contactCaller is cleared before the filters. As a result, a close timer still
                // running for an earlier call finds null and closes nothing.
                contactCaller = null;

                // && binds tighter than ||: the call is ignored when notifications are off, or
                // when internal-call notifications are off and the number is internal.
                // IsInternalNumber makes a web request and runs only in that second case; if it
                // fails it returns false and the call is treated as external.
                if (!Settings.Instance.NotifyCall || !Settings.Instance.NotifyInternalCall && IsInternalNumber(callNumber))
                {
                    return;
                }

                //vero se OutlookCaller
                if (callNumber != "" && callNumber != null)
                {
                    // The search runs here, on the monitor's thread, through the separate app
                    // object. A null or empty number skips it and leaves the caller unknown.
                    contactCaller = SearchContactByNumber(callNumber);
                }

                if (contactCaller != null)
                {
                    if (Settings.Instance.NotifyCallInDiary)
                        AddItemToJournal(resMan.GetString("IncomingCall") + " " + contactCaller.FullName, callNumber);

                    // With automatic open on, a known caller's contact is opened and no popup is
                    // flagged. Otherwise a popup is flagged only when the number is not empty.
                    if (Settings.Instance.AutomaticOpenContact)
                    {
                        // InitAddin subscribes a handler to this event that posts
                        // ThisAddIn_onAutomaticOpenContact to the UI thread.
                        onAutomaticOpenContact(this, null);
                    }
                    else
                    {
                        if (callNumber != "" && callNumber != null)
                        {
                            callArrived = true;
                        }
                    }
                }
                else
                {
                    // An unknown caller always sets the popup flag, even with an empty number; the
                    // popup then shows only the number text.
                    callArrived = true;
                }
            }
            catch (Exception ex)
            {
                log.WriteToLog("monitor_onIncomingCall: " + ex.Message);
            }
        }

   
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Timer che controlla se è arrivata una chiamata ad un interno
        // Se viene trovata una chiamata, si lancia la funzione che farà apparire il riquadro di notifica
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////

        void timerCallArrived_Tick(object sender, EventArgs e)
        {
            // Checked every 500 ms on the UI thread. Clearing the flag first means each flagged
            // call opens one IncomingCallForm.
            if (callArrived)
            {
                callArrived = false;

                if (contactCaller != null)
                {
                    string info;

                    // Example: company Abc, name X, number 123 give Abc, a blank line, X, a blank
                    // line, then 123. Without a company name the first block is left out.
                    if (String.IsNullOrEmpty(contactCaller.CompanyName))
                    {
                        info = contactCaller.FullName + "\n\n" + callNumber;
                    }
                    else
                    {
                        info = contactCaller.CompanyName + "\n\n" + contactCaller.FullName + "\n\n" + callNumber;
                    }

                    // The contact is passed along with the text; for an unknown caller the contact
                    // is null and the number is the only text.
                    IncomingCallForm incomingCall = new IncomingCallForm(contactCaller, info, callNumber);
                    incomingCall.Show();
                }
                else
                {
                    string info = callNumber;
                    IncomingCallForm incomingCall = new IncomingCallForm(null, info, callNumber);
                    incomingCall.Show();
                }
            }

        }

        /// <summary>
        /// Apre la finestra di dettaglio del contatto che sta chiamando e avvia il timer per chiuderla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThisAddIn_onAutomaticOpenContact(object sender, EventArgs e)
        {
            // Runs on the UI thread through the posted delegate. Display(false) opens the contact
            // window without blocking, and the 10-second close timer then starts. If a newer call
            // has cleared contactCaller in the meantime, the NullReferenceException is logged and
            // no timer starts.
            try
            {
                contactCaller.Display(false);
                timerCloseContact.Start();
            }
            catch (Exception ex)
            {
                log.WriteToLog("ThisAddIn_onAutomaticOpenContact: " + ex.Message);
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Timer utilizzato per far chiudere la finestra di dettaglio di un contatto, che si apre automaticamente in risposta ad un evento
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////

        void timerCloseContact_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer is stopped first, then the current contactCaller is closed with
            // olSave, which keeps pending edits. It acts on whichever caller is current at tick
            // time, which may be a later call's contact.
            timerCloseContact.Stop();

            if (contactCaller != null)
            {
                contactCaller.Close(Outlook.OlInspectorClose.olSave);
            }
        }

        /// <summary>
        /// Periodic trigger when a nonzero sync frequency is set; ticks that overlap a running pass
        /// are merged by Sync's pending flag.
        /// </summary>
        void timerSync_Tick(object sender, EventArgs e)
        {
            Sync();
        }


        /// <summary>
        /// Waits 2 seconds on the thread that raised the event, blocking it for that time, then
        /// requests a sync.
        /// </summary>
        public void oItemsSync_ItemRemove()
        {
            Thread.Sleep(2000);
            Sync();

        }

        /// <summary>
        /// Same 2-second wait as the remove handler, followed by a sync request.
        /// </summary>
        public void oItemsSync_ItemChange(object Item)
        {
            Thread.Sleep(2000);

            Sync();

        }

        /// <summary>
        /// Appends a space to the new contact's body and saves it before syncing. The Save can
        /// raise ItemChange on the same folder, whose handler also calls Sync; Sync merges that
        /// second request into at most one extra pass. An item that is not a contact fails the cast
        /// and is only logged.
        /// </summary>
        private void oItemsSync_ItemAdd(object Item)
        {
            try
            {

                Outlook.ContactItem contact = (Outlook.ContactItem)Item;
                string ts = contact.LastModificationTime.ToString();

                //this is for adding a new item, reset so my event doesn't fire twice
                contact.Body = contact.Body + " ";
                contact.Save();

                string key = contact.LastModificationTime.ToString() + contact.CustomerID;

                Sync();
            }
            catch (Exception ex)
            { 
                log.WriteToLog("oItemsSync_ItemAdd: " + ex.Message);
            }

        }

      
        /// <summary>
        /// Body of each sync pass, run on the thread started by Sync. Contacts are synced when
        /// SyncAutoContacts is 1, between the Outlook and PBX folders named in Settings, and the
        /// calendar when SyncAutoCalendar is 1; both, one or neither may run. Errors are logged and
        /// end the pass, so a contact failure also skips the calendar step.
        /// </summary>
        private void SyncThread()
        {
            try
            {
                if (Settings.Instance.SyncAutoContacts.Equals("1"))
                {
                    SyncClass sync = new SyncClass();
                    // Each pass creates a new SyncClass, so the completion handler is attached to
                    // a new object every time.
                    sync.onSyncCompleted +=new SyncClass.SyncCompleted(sync_onSyncCompleted);
                    sync.SyncContacts(Settings.Instance.SyncFolderOutlook, Settings.Instance.SyncFolderPbx,false, false);

                }

                if (Settings.Instance.SyncAutoCalendar.Equals("1"))
                {
                    SyncroAgendCalendar();
                }
            }
            catch (Exception ex)
            {
                log.WriteToLog("SyncThread: " + ex.Message);
            }
        }

        /// <summary>
        /// The calendar sync has its own try, so its failures are logged under this name and do not
        /// reach SyncThread.
        /// </summary>
        private void SyncroAgendCalendar()
        {
            try
            {
                SyncClass sync = new SyncClass();
                sync.SynchroCalendar();
            }
            catch (Exception ex)
            {
                log.WriteToLog("SyncroAgendCalendar: " + ex.Message);
            }
        }

        private void app_BeforeDelete(object Item, ref bool Cancel)
        {
            
        }

        /// <summary>
        /// BeforeDelete handler, attached only to appointments that carry IdConference. Unless
        /// deleteAppointment is true, it asks whether to delete the conference on the server as
        /// well. On Yes it gets a token, reads IdConference as an int, deletes that conference
        /// through Agenda and removes the event from the calendar XML. Cancel is never set, so
        /// Outlook deletes the appointment whatever the answer.
        /// </summary>
        private void app_BeforeDeleteConference(object Item, ref bool Cancel)
        {
            try
            {
                Outlook.AppointmentItem appointment = (Outlook.AppointmentItem)Item;
                if (!deleteAppointment)
                {
                    if (MessageBox.Show(mainClassref.resMan.GetString("DeleteConferenceQst"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // GetToken throws on a bad login. With the license inactive it shows its
                        // own warning and returns an empty string, which is still passed on below.
                        string token = mainClassref.GetToken();
                        // The stored property value must be a boxed int; any other stored type
                        // makes this unboxing cast throw, and the error is logged.
                        int idConference = (int)appointment.UserProperties["IdConference"].Value;

                        int[] idConferences = { idConference };
                        Agenda agenda = new Agenda(Settings.Instance.IP);
                        agenda.deleteConference(token, idConferences);

                        updateCalendarFile(appointment, true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                log.WriteToLog("app_BeforeDelete: " + ex.Message);
            }

        }

        /// <summary>
        /// Gli appuntamenti del calendario legati a una conferenza chiedono se cancellarla anche dal PBX
        /// </summary>
        private void subscribeConference(Outlook.AppointmentItem appointment)
        {
            // Removing first makes the method repeatable: after any number of calls, a conference
            // appointment has one handler and one list entry, and an appointment without
            // IdConference has none.
            appointment.BeforeDelete -= app_BeforeDeleteConference;
            conferenceAppointments.Remove(appointment);
            // The test relies on UserProperties returning null for a property the item does not
            // have.
            if (appointment.UserProperties["IdConference"] != null)
            {
                appointment.BeforeDelete += app_BeforeDeleteConference;
                // l'evento resta solo finché l'oggetto dell'appuntamento è tenuto in vita
                conferenceAppointments.Add(appointment);
            }
        }

        /// <summary>
        /// Conference appointments whose BeforeDelete is subscribed. subscribeConference is the
        /// only method that drops entries, so deleted appointments remain in the list.
        /// </summary>
        private List<Outlook.AppointmentItem> conferenceAppointments = new List<Outlook.AppointmentItem>();

        #endregion

        #region Event Buttons
      
        void ConfigButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void SyncrButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void SyncroAgendaButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void AboutButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void buttonPersonalSettings_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void buttonFax_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void reportButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
            
        }

        void sendFaxButtonBar_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
            
        }

        void sendMailFaxButtonBar_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
            
        }

        void reportSmsInButtonBar_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void reportSmsOutButtonBar_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void reportRecordButton_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
        }

        void sendSmsButtonBar_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void GroupMobilityButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void RulesMobilityButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void SchedulingMobilityButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void PersonalNumberButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void VoicemailMessageButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

        void recordButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool cancel)
        {
        }

   
        # region MobilityBar Event e Funzioni


        /// <summary>
        /// Asks the server whether callNumber matches an internal extension by searching internals
        /// for it; any non-empty result counts as internal. A null entry array, no entries, a token
        /// failure or a web error all return false, so an unreachable server makes every call look
        /// external.
        /// </summary>
        private bool IsInternalNumber(string callNumber)
        {
            try
            {
                //richiesta del token 

                String token = GetToken();

                Internals internals = new Internals(Settings.Instance.IP);
                WSVoiSmartDll.InternalWebReference.ldapSearchContactsLiteReturn response = internals.pbxSearchInternals(token, "", "", callNumber, 1, 100);

                if(response.entries == null)
                    return false;

                if (response.entries.Length == 0)
                    return false;

                return true;            
            }
            catch (Exception ex)
            {
                log.WriteToLog("IsInternalNumber: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Metodo utilizzato ai fini della richiesta del token per la chiamata a 2 fattori
        /// Se licenza non è valida restituisco stringa vuota
        /// </summary>
        /// <returns></returns>
        public string GetToken()
        {

            // With an active license, each call logs in with the stored username and password and
            // returns a new token. The two error strings become an exception, which callers catch
            // and log. With the license inactive, the user is warned and an empty string comes
            // back.
            if (licenseActive)
            {
                ////richiesta del token 
                WSVoiSmartDll.Common.Auth auth = new WSVoiSmartDll.Common.Auth(Settings.Instance.IP);

                string token = auth.GetToken(Settings.Instance.Username, Settings.Instance.Password);

                if (token != "loginError" && token != "loginExpired")
                {
                    return token;
                }
                else
                {
                    throw new Exception("token not valid");
                }
            }
            else
            {
                MessageBox.Show(resMan.GetString("LicenseNotSufficient"),
                                company + " Outlook Addin",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return "";
            }
        }

        /// <summary>
        /// Cerca il contatto su Outlook 10 con il numero passato come parametro che deve essere di solo numeri senza spazi.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private Outlook.ContactItem SearchContactByNumber(string number)
        {
            // Search order: an exact Outlook Find over thirteen phone fields in the default
            // contacts folder, then a scan of each contact there comparing normalized numbers,
            // then the same two steps in each direct subfolder. The first hit wins, and deeper
            // subfolders are not searched. Failures are logged and return null.
            try
            {
                Outlook.NameSpace outlookNS = app.GetNamespace("mapi");
                Outlook.MAPIFolder contactFolder = outlookNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
                Outlook.Items items = contactFolder.Items;

                // Doubling single quotes stops a quote in the number from ending the string
                // literal in the Find filter. A null number stays null, and concatenation turns it
                // into empty text.
                string filterNumber = number == null ? null : number.Replace("'", "''");

                // Find compares the stored text exactly, so a contact holding 06 1234 does not
                // match 061234; the scan below handles formatted numbers.
                Outlook.ContactItem contact = (Outlook.ContactItem)items.Find("[BusinessTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[MobileTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[HomeTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[AssistantTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[Business2TelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[BusinessFaxNumber]='" + filterNumber + "'" +
                                                                          "OR[HomeFaxNumber]='" + filterNumber + "'" +
                                                                          "OR[CompanyMainTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[Home2TelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[OtherTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[PrimaryTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[CarTelephoneNumber]='" + filterNumber + "'" +
                                                                          "OR[CallbackTelephoneNumber]='" + filterNumber + "'");

                if (contact == null)
                {
                    // inserito controllo sui numeri parsati (tolgo eventuale +39, -, spazio, ecc....)
                    foreach (Outlook.ContactItem contactItem in System.Linq.Enumerable.OfType<Outlook.ContactItem>(contactFolder.Items))
                    {
                        // Each stored number goes through ParseString and is compared with the raw
                        // incoming number, so a match needs the incoming number to be digits only.
                        // Example: stored +39 06-1234 becomes 0039061234 and matches an incoming
                        // 0039061234, but not 061234.
                        if (contactItem.BusinessTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.BusinessTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                // The if blocks are not loops, so this break leaves the foreach
                                // over contacts at the first matching field.
                                break;
                            }
                        }

                        if (contactItem.HomeTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.HomeTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.MobileTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.MobileTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.AssistantTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.AssistantTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.Business2TelephoneNumber != null)
                        {
                            if (ParseString(contactItem.Business2TelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.BusinessFaxNumber!= null)
                        {
                            if (ParseString(contactItem.BusinessFaxNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.HomeFaxNumber != null)
                        {
                            if (ParseString(contactItem.HomeFaxNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.CompanyMainTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.CompanyMainTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.Home2TelephoneNumber != null)
                        {
                            if (ParseString(contactItem.Home2TelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.ISDNNumber != null)
                        {
                            if (ParseString(contactItem.ISDNNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.OtherTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.OtherTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.OtherFaxNumber != null)
                        {
                            if (ParseString(contactItem.OtherFaxNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }
                            
                        if (contactItem.OtherTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.OtherTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.RadioTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.RadioTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.TelexNumber != null)
                        {
                            if (ParseString(contactItem.TelexNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.TTYTDDTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.TTYTDDTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.PagerNumber != null)
                        {
                            if (ParseString(contactItem.PagerNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.CarTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.CarTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.PrimaryTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.PrimaryTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }

                        if (contactItem.CallbackTelephoneNumber != null)
                        {
                            if (ParseString(contactItem.CallbackTelephoneNumber) == number)
                            {
                                contact = contactItem;
                                break;
                            }
                        }
                    }
                }

                //scorro tutte le sottocartelle per ricerca contatti
                if (contact == null)
                {
                    // Only direct subfolders are visited. Each one repeats the exact Find and then
                    // the normalized scan, and the first subfolder that yields a contact returns
                    // it.
                    foreach (Outlook.MAPIFolder contactSubFolder in contactFolder.Folders)
                    {
                        items = contactSubFolder.Items;
                        contact = (Outlook.ContactItem)items.Find("[BusinessTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[MobileTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[HomeTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[AssistantTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[Business2TelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[BusinessFaxNumber]='" + filterNumber + "'" +
                                                                   "OR[HomeFaxNumber]='" + filterNumber + "'" +
                                                                   "OR[CompanyMainTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[Home2TelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[OtherTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[PrimaryTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[CarTelephoneNumber]='" + filterNumber + "'" +
                                                                   "OR[CallbackTelephoneNumber]='" + filterNumber + "'");


                        if (contact == null)
                        {
                            // inserito controllo sui numeri parsati (tolgo eventuale +39, -, spazio, ecc....)
                            foreach (Outlook.ContactItem contactItem in System.Linq.Enumerable.OfType<Outlook.ContactItem>(contactSubFolder.Items))
                            {
                                if (contactItem.BusinessTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.BusinessTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.HomeTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.HomeTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.MobileTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.MobileTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.AssistantTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.AssistantTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.Business2TelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.Business2TelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.BusinessFaxNumber != null)
                                {
                                    if (ParseString(contactItem.BusinessFaxNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.HomeFaxNumber != null)
                                {
                                    if (ParseString(contactItem.HomeFaxNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.CompanyMainTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.CompanyMainTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.Home2TelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.Home2TelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.ISDNNumber != null)
                                {
                                    if (ParseString(contactItem.ISDNNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.OtherTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.OtherTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.OtherFaxNumber != null)
                                {
                                    if (ParseString(contactItem.OtherFaxNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.OtherTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.OtherTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.RadioTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.RadioTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.TelexNumber != null)
                                {
                                    if (ParseString(contactItem.TelexNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.TTYTDDTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.TTYTDDTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.PagerNumber != null)
                                {
                                    if (ParseString(contactItem.PagerNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.CarTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.CarTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.PrimaryTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.PrimaryTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }

                                if (contactItem.CallbackTelephoneNumber != null)
                                {
                                    if (ParseString(contactItem.CallbackTelephoneNumber) == number)
                                    {
                                        contact = contactItem;
                                        break;
                                    }
                                }
                            }
                        }

                        // Returns as soon as a subfolder has produced a match, so later subfolders
                        // are not searched.
                        if (contact != null)
                        {
                            return contact;
                        }
                    }
                }else
                {
                    return contact;
                }

                // Reaching this line means no folder matched, so the result is null.
                return contact;
            }
            catch (Exception ex)
            {
                log.WriteToLog("SearchContactbynumber: " + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Funzione per normalizzare qualsiasi stringa restituendo solo numeri
        /// Questo risolve eventuali problemi per eventuali lunghezza di numeri
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public string ParseString(string num)
        {

            // Normalizes a phone string. Everything up to and including the first colon is
            // dropped, as with a tel: prefix; separators and punctuation are removed; and +
            // becomes 00. Example: +39 (06) 123-45 gives 00390612345. A null argument throws.
            int pos = num.IndexOf(":");
            if (pos != -1)
                num = num.Substring(pos + 1);

            num = num.Replace(" ", "");
            num = num.Replace("-", "");
            // + becomes 00 rather than being removed, so international forms keep their country
            // digits.
            num = num.Replace("+", "00");
            num = num.Replace("(", "");
            num = num.Replace(")", "");
            num = num.Replace(",", "");
            num = num.Replace(";", "");
            num = num.Replace("/", "");
            num = num.Replace(@"\", "");
            // Any colons after the first are removed here; the first one was handled by the
            // Substring above.
            num = num.Replace(":", "");
            num = num.Replace("_", "");
            num = num.Replace(".", "");

            return num;
        }

        /// <summary>
        /// Funzione alla quale passare il prefisso internazionale per parsarlo attraverso il settings dal numero di telefono
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public string ParsePrefix(string number)
        {
            // Each listed country code is removed wherever it appears in the text, not only at the
            // start, and each replacement works on the result of the previous one. Example: +39 06
            // 1234 becomes " 06 1234". Numbers written with 00 instead of + are left unchanged.
            number = number.Replace("+39", "");
            number = number.Replace("+33", "");
            number = number.Replace("+49", "");
            number = number.Replace("+44", "");
            number = number.Replace("+35", "");
            number = number.Replace("+45", "");
            number = number.Replace("+31", "");
            number = number.Replace("+46", "");
            number = number.Replace("+41", "");
            number = number.Replace("+1", "");
            number = number.Replace("+54", "");
            number = number.Replace("+55", "");
            number = number.Replace("+52", "");
            number = number.Replace("+86", "");
            number = number.Replace("+81", "");
            number = number.Replace("+61", "");
            return number;
        }

        /// <summary>
        /// ParsePrefix must run before ParseString, because once ParseString turns + into 00 the
        /// +NN patterns no longer match. Example: +39 06-1234 gives 061234 in this order, but
        /// 0039061234 in the reverse order.
        /// </summary>
        public string ParseNumber(string number)
        {
            number = ParsePrefix(number);
            number = ParseString(number);
            return number;
        }
        #endregion MobilityBar Event e Funzioni

        #endregion

        #region FORM

        public WebUserControl webUserControl = null;
        public Microsoft.Office.Tools.CustomTaskPane myCustomTaskPane; //allow to define an instance of custom pane

        #endregion FORM

		#region functions		

        /// <summary>
        /// Converts an icon to an OLE picture for Office controls by way of an ImageList; the
        /// list's default ImageSize of 16 by 16 scales the image. Errors show a message box and
        /// return null.
        /// </summary>
        internal static stdole.IPictureDisp getImage(System.Drawing.Icon img)
        {

            stdole.IPictureDisp stdPicture = null;
            try
            {
                ImageList temp_imageList = new ImageList();
                temp_imageList.Images.Add(img);
                stdPicture = ConvertImage.Convert(temp_imageList.Images[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show("ThisAddIn stdole.IPictureDisp getImage(Icon img) " + ex.Message);
            }

            return stdPicture;
        }


        /// <summary>
        /// Same conversion as the Icon overload, for any Image.
        /// </summary>
        internal static stdole.IPictureDisp getImage(System.Drawing.Image img)
        {
            stdole.IPictureDisp stdPicture = null;
            try
            {
                ImageList temp_imageList = new ImageList();
                temp_imageList.Images.Add(img);
                stdPicture = ConvertImage.Convert(temp_imageList.Images[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show("ThisAddIn stdole.IPictureDisp getImage(Image img) " + ex.Message);
            }
            return stdPicture;
        }

        /// <summary>
        /// Restituisce la versione corrente del plugin
        /// tramite l'accesso al registry windows
        /// </summary>
        /// <returns></returns>
        public string getPluginVersion()
        {
            try
            {
                // Reads Version from pathDir in LocalMachine. A failure is logged and gives an
                // empty string, which convertVersion turns into 0.
                return VSUtilityDll.Windows.Registry.ReadRegistryValue(Microsoft.Win32.Registry.LocalMachine, pathDir, "Version");
            }
            catch (Exception ex)
            {
                log.WriteToLog("getPluginVersion: " + ex.Message);
                return "";
            }
       }

        /// <summary>
        /// Restituisce il codice di licenza, permanente per ogni installazione di PBX
        /// </summary>
        /// <returns></returns>
        public string GetPbxLicenseCode()
        {
            // Needs a token, so a failed login produces an empty result. With the license
            // inactive, GetToken shows its warning first.
            try
            {
                WSVoiSmartDll.Common.Generic genericObj = new WSVoiSmartDll.Common.Generic(Settings.Instance.IP);
                return genericObj.getLicenseCode(GetToken());
            }
            catch (Exception ex)
            {
                log.WriteToLog("GetPbxLicenseCode: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Restituisce la versione compatibile con il Pbx corrente
        /// </summary>
        /// <returns></returns>
        public string getCompatiblePbxVersion()
        {
            // Returns the PbxFramework registry value when UpdateApps finds it compatible with the
            // stored pbxVersion, and empty otherwise. An empty pbxVersion throws
            // ExceptionRetrievePbxVersion. The catch filter lets exactly that message through to
            // the caller, while every other exception is logged and gives empty.
            try
            {
                string compatiblePbxVersion = VSUtilityDll.Windows.Registry.ReadRegistryValue(Microsoft.Win32.Registry.LocalMachine, pathDir, "PbxFramework");
                string currentPbxVersion = pbxVersion;
                if (!String.IsNullOrEmpty(currentPbxVersion))
                {
                    UpdateWinApps.UpdateApps updateApps = new UpdateWinApps.UpdateApps();
                    if (updateApps.compareCompatiblePbxVersion(currentPbxVersion, compatiblePbxVersion))
                    {
                        return compatiblePbxVersion;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    throw new Exception("ExceptionRetrievePbxVersion");
                }
            }
            catch (Exception ex) when (ex.Message != "ExceptionRetrievePbxVersion")
            {
                log.WriteToLog("getCompatiblePbxVersion: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Se numeric è true restituisce il nummero di versione altrimenti la stringa di versione
        /// </summary>
        /// <param name="numeric"></param>
        /// <returns></returns>
        public string GetPbxVersion(bool numeric = false)
        {
            // Fetches the version string from the server with a new token. Text mode strips a
            // fixed product prefix and the .vs suffix, then trims. Numeric mode joins every run of
            // digits: for example, x 5.2.1 build 7 gives 5217. The local pbxVersion hides the
            // field, so only the caller, as in InitAddin, stores the result.
            try
            {
                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"[0-9]+");

                string numericVersion = "";
                WSVoiSmartDll.Common.Generic genericObj = new WSVoiSmartDll.Common.Generic(Settings.Instance.IP);
                string pbxVersion = genericObj.getVersion(GetToken());

                if (!numeric)
                {
                    pbxVersion = pbxVersion.Replace("Voismart Orchestra v", "");
                    pbxVersion = pbxVersion.Replace(".vs", "");
                    pbxVersion = pbxVersion.Trim();
                    return pbxVersion;
                }
                else
                {
                    System.Text.RegularExpressions.MatchCollection match = re.Matches(pbxVersion);

                    for (int i = 0; i < match.Count; i++)
                    {
                        numericVersion += match[i].Value;
                    }
                    return numericVersion;
                }
            }
            catch (Exception ex)
            {
                log.WriteToLog("GetPbxVersion: " + ex.Message);
                return "";
            }    
        }

        /// <summary>
        /// Converte la stringa di versione in un numero confrontabile
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private int convertVersion(string version)
        {
            // Turns a dotted version into an int by deleting dots and dashes: 2.1.3 gives 213, and
            // 1.10-2 gives 1102. Any other character makes Convert.ToInt32 throw FormatException,
            // and digits above 2147483647 throw OverflowException; both reach the caller.
            version = version.Trim();
            // versione non registrata: più vecchia di qualunque altra
            if (version.Equals(""))
                return 0;
            version = version.Replace(".", "");
            version = version.Replace("-", "");
            return System.Convert.ToInt32(version);
        }

        /// <summary>
        /// Verifica se l'utente ha il permesso indicato dal bit
        /// </summary>
        /// <param name="bit"></param>
        /// <returns></returns>
        public bool PermissionValid(int bit)
        {
            // Tests one permission bit from the server's bitmask. Bit 3 becomes mask 8: perms 13
            // (binary 1101) passes because 13 & 8 = 8, while perms 5 (0101) fails. Errors,
            // including token failures, give false.
            try
            {
                WSVoiSmartDll.Common.Users users = new WSVoiSmartDll.Common.Users(Settings.Instance.IP);
                int perms = users.getUserPerms(mainClassref.GetToken());
                bit = (int)Math.Pow(2, bit);

                if ((perms & bit) == bit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.WriteToLog("PermissionValid: " + ex.Message);
                return false;
            }
        }

        public bool CheckLicense()
        {
            // Only sends the license request. The answer arrives later through
            // monitor_onCheckLicense, so the true returned here says nothing about the license.
            monitor.CheckLicense("outlookplugin_seats");
            return true;
        }

        /// <summary>
        /// Controlla se è disponibile un aggiornamento del plugin
        /// </summary>
        private void CheckUpdate()
        {
            try
            {
                UpdateWinApps.UpdateApps updateApps = new UpdateWinApps.UpdateApps();
                // Arguments are evaluated left to right. If getCompatiblePbxVersion throws
                // ExceptionRetrievePbxVersion, GetPbxLicenseCode is never called and the catch
                // shows the localized error.
                UpdateWinApps.UpdateInfo info = updateApps.checkUpdateApp(nameApplication, getPluginVersion(), getCompatiblePbxVersion(), GetPbxLicenseCode(), archOS, "other");

                // The update form opens only when an update exists and viewUpdateForm is set.
                if (info.UpdateAvailable && Settings.Instance.viewUpdateForm)
                {
                    UpdateForm updateForm = new UpdateForm(info.UrlDownload, info.Version, true);
                    updateForm.Show();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("ExceptionRetrievePbxVersion"))
                {
                    MessageBox.Show(mainClassref.resMan.GetString("ExceptionRetrievePbxVersion"),
                                    company + " Outlook Addin",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                log.WriteToLog("CheckUpdate: " + ex.Message);
            }
        }

        private bool IsUpdate(int newVersion, int currentVersion)
        {
            // True only for a strictly greater new version; an equal version leaves the stored one
            // in place.
            if (newVersion > currentVersion)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Init

        /// <summary>
        /// Inizializza tutti gli oggetti per il funzionamento dell'addin, a monitor connesso
        /// </summary>
        public void InitAddin()
        {
            // Runs from the connect timer on the UI thread. addinStarted is set before any wiring,
            // so handlers are attached only once per session; a failure partway still counts as
            // started, and later calls only recheck the license. Errors are logged.
            try
            {
                // riconnessione (ConfigForm): il resto è già avviato, si ricontrolla solo la licenza
                if (addinStarted)
                {
                    CheckLicense();
                    return;
                }
                addinStarted = true;

                monitor.onIncomingCall += new RenviLor.VoisMonitor.IncomingCall(monitor_onIncomingCall);
                monitor.onCheckLicense += new RenviLor.VoisMonitor.CheckLicenseResult(monitor_onCheckLicense);
                // la chiamata arriva sul thread del monitor: il contatto si apre (e il timer che lo chiude parte) sul thread principale
                SynchronizationContext mainThread = SynchronizationContext.Current;
                // The anonymous handler holds the captured context. InitAddin is reached from a
                // WinForms timer tick, so Current is the UI thread's context, and Post queues the
                // contact opening there without waiting.
                onAutomaticOpenContact += delegate(object sender, EventArgs e)
                {
                    mainThread.Post(delegate { ThisAddIn_onAutomaticOpenContact(sender, e); }, null);
                };

                // The popup timer polls callArrived twice a second. The close timer is only
                // configured here; it starts each time a contact is opened automatically.
                timerCallArrived.Interval = 500;
                timerCallArrived.Tick += new EventHandler(timerCallArrived_Tick);
                timerCallArrived.Start();
                timerCloseContact.Interval = 10000;
                timerCloseContact.Tick += new EventHandler(timerCloseContact_Tick);
                timerCheckUpdate.Interval = 60000;
                timerCheckUpdate.Tick += new EventHandler(timerCheckUpdate_Tick);
                timerCheckUpdate.Start();

                // finestre di Outlook: explorer e inspector
                m_Application = this.Application;
                // Both lists are created before subscribing, because the handlers add to them.
                // Already-open explorers get the same treatment through the loop below, but
                // inspectors already open at this point are not wrapped.
                m_Windows = new List<OutlookExplorer>();
                m_InspectorWindows = new List<OutlookInspector>();
                m_Explorers = m_Application.Explorers;
                m_Explorers.NewExplorer += m_Explorers_NewExplorer;
                foreach (Outlook.Explorer exp in m_Explorers)
                    m_Explorers_NewExplorer(exp);
                m_Inspectors = m_Application.Inspectors;
                m_Inspectors.NewInspector += m_Inspectors_NewInspector;

                // calendario: file per il softphone e conferenze
                calendarAppointments = outlookObj.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar).Items;
                // Each item is cast to AppointmentItem. A non-appointment item throws, and the
                // catch then ends InitAddin here, skipping the sync setup, sincroForm, the version
                // read and the license check.
                foreach (Outlook.AppointmentItem appointment in calendarAppointments)
                {
                    currentAppointmentListID.Add(appointment.GlobalAppointmentID);
                    subscribeConference(appointment);
                }
                calendarAppointments.ItemAdd += appointments_ItemAdd;
                calendarAppointments.ItemChange += calendarAppointments_ItemChange;
                calendarAppointments.ItemRemove += calendarAppointments_ItemRemove;

                // sincronizzazione automatica
                if (Settings.Instance.SyncAuto.Equals("1"))
                {
                    // Minutes for each SyncAutoFrequency index. Index 0 means event-driven sync; 1
                    // to 5 give 5 minutes, 1 hour, 1 day, 1 week and 30 days. An index outside 0
                    // to 5, or text that is not a number (including the empty default), throws and
                    // ends InitAddin in the catch.
                    long[] minutes = { 0, 5, 60, 60 * 24, 60 * 24 * 7, 60 * 24 * 30 };
                    int frequency = Convert.ToInt32(Settings.Instance.SyncAutoFrequency);
                    if (frequency == 0)
                    {
                        // Frequency 0 watches a contacts folder instead of using a timer: the
                        // default folder, or its direct subfolder named SyncFolderOutlook when
                        // that name differs from the default folder's.
                        Outlook.MAPIFolder folder = outlookObj.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
                        if (folder.Name != Settings.Instance.SyncFolderOutlook)
                            folder = folder.Folders[Settings.Instance.SyncFolderOutlook];
                        // oItemsSync is a field, so the subscriptions below stay attached.
                        oItemsSync = folder.Items;
                        oItemsSync.ItemAdd += oItemsSync_ItemAdd;
                        oItemsSync.ItemChange += oItemsSync_ItemChange;
                        oItemsSync.ItemRemove += oItemsSync_ItemRemove;
                    }
                    else
                    {
                        // Example: index 1 gives 5 × 60000 = 300000 ms. Index 5 gives 43200 ×
                        // 60000 = 2592000000 ms, which is above int.MaxValue, so Math.Min caps it
                        // at 2147483647 ms, about 24.8 days.
                        timerSync.Interval = (int)Math.Min(minutes[frequency] * 60000, int.MaxValue);
                        timerSync.Tick += new EventHandler(timerSync_Tick);
                        timerSync.Start();
                    }
                }

                sincroForm = new SyncroForm();
                // pbxVersion must be set before timerCheckUpdate fires a minute later, because
                // getCompatiblePbxVersion throws while it is empty; an empty result here leads to
                // that error message.
                pbxVersion = GetPbxVersion();
                CheckLicense();
            }
            catch (Exception ex)
            {
                log.WriteToLog("InitAddin: " + ex.Message);
            }
        }

        /// <summary>
        /// Set by the first InitAddin and never cleared, so a reconnect does not attach handlers a
        /// second time.
        /// </summary>
        private bool addinStarted = false;

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            // Stops every timer so no tick runs during shutdown, then disconnects the monitor if
            // startup created it.
            timerConnect.Stop();
            timerCallArrived.Stop();
            timerCloseContact.Stop();
            timerSync.Stop();
            timerCheckUpdate.Stop();
            if (monitor != null)
                monitor.Disconnect();
        }

        /// <summary>
        /// Sincronizzazione automatica (contatti e/o calendario) in un thread separato
        /// </summary>
        public void Sync()
        {
            // Keeps at most one sync thread running at a time. A request that arrives while a pass
            // runs only sets syncPending; when the pass ends, the running thread sees the flag and
            // runs one more pass. Example: three requests during one pass give exactly one extra
            // pass, not three.
            lock (syncLock)
            {
                // una sincronizzazione è in corso: si ripete appena finisce
                if (thSincro != null)
                {
                    syncPending = true;
                    return;
                }
                thSincro = new System.Threading.Thread(new ThreadStart(delegate
                {
                    // The loop ends only when SyncPending finds no request. That same locked check
                    // clears thSincro, so no request can slip in between the check and the thread
                    // finishing.
                    do
                        SyncThread();
                    while (SyncPending());
                }));
                thSincro.Start();
            }
        }

        private bool SyncPending()
        {
            // Reads and clears the request flag under syncLock. When nothing is pending it also
            // clears thSincro, so the next Sync starts a new thread.
            lock (syncLock)
            {
                bool again = syncPending;
                syncPending = false;
                if (!again)
                    thSincro = null;
                return again;
            }
        }

        /// <summary>
        /// Guards thSincro and syncPending; both are touched only inside lock blocks on this
        /// object.
        /// </summary>
        private readonly object syncLock = new object();
        private bool syncPending = false;

        void sync_onSyncCompleted(object sender, EventArgs e)
        {
            // Only sets the public flag.
            syncMsgClose = true;
        }

        #endregion

        #region VSTO generated code

        private void InternalStartup()
        {
            // Called from FinishInitialization in the designer part before OnStartup, so the
            // Startup and Shutdown handlers are attached before Startup is raised.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion

        /// <summary>
        /// Effettua una chiamata al numero specificato
        /// </summary>
        /// <param name="number">Stringa contenente il numero non in formato ASCII, fa già elaborazioni sulla stringa</param>
        public void Call(String number, String message)
        {
            try
            {
                // Reads the IM status from the registry to choose a route. Status 1 or 3 sends an
                // XML call command to the softphone window through sendCommand. Otherwise the
                // monitor places the call if it is connected; with neither, nothing happens and no
                // journal entry is made. Example: Prefix 0, an empty PrefixInternational and +39
                // 06-1234 dial 0061234.
                string presence = getImSoftphoneStatus();

                if (presence.Equals("1") || presence.Equals("3"))
                {
                    number = ParsePrefix(number);
                    number = ParseString(number);
                    string command = "<command>";
                    command += "<type>call</type>";
                    // SecurityElement.Escape replaces XML special characters such as < and &, so
                    // the dialled text cannot break the command markup.
                    command += "<number>" + System.Security.SecurityElement.Escape(Settings.Instance.Prefix + Settings.Instance.PrefixInternational + number) + "</number>";
                    command += "</command>";

                    sendCommand(command);

                    // The journal records the normalized number without the prefixes.
                    AddItemToJournal(resMan.GetString("SendCall") + " " + message, number);
                }
                else
                {
                    // Unlike the softphone route, this route requires a connected monitor; when it
                    // is not connected, the request is dropped without a message.
                    if (monitor.Connected)
                    {
                        number = ParsePrefix(number);
                        number = ParseString(number);
                        mainClassref.monitor.Call(Settings.Instance.Prefix + Settings.Instance.PrefixInternational + number);
                        AddItemToJournal(resMan.GetString("SendCall") + " " + message, number);
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteToLog("Call: " + ex.Message);
            }
        }

        public void VideoCall(String number, String message)
        {
            // Always routes through the softphone window, without checking its status. The journal
            // entry is written before the command is sent, so it exists even if no softphone
            // window receives the command.
            try
            {
                number = ParsePrefix(number);
                number = ParseString(number);
                string command = "<command>";
                command += "<type>videocall</type>";
                command += "<number>" + System.Security.SecurityElement.Escape(Settings.Instance.Prefix + Settings.Instance.PrefixInternational + number) + "</number>";
                command += "</command>";
                AddItemToJournal(resMan.GetString("SendCall") + " " + message, number);
       
                sendCommand(command);
            }
            catch (Exception ex)
            {
                log.WriteToLog("VideoCall: " + ex.Message);
            }

        }


        public void sendCommand(string command)
        {
            // Sends an XML command to every running process that has the softphone's process name,
            // except this process, through WM_COPYDATA. The text is copied to unmanaged memory as
            // UTF-16, and cbData counts bytes without a terminator: <command> (9 chars) gives 18.
            // Both buffers are freed after the loop. With no softphone running, the command is
            // dropped without notice.
            IntPtr unmanagedPointer = Marshal.StringToHGlobalUni(command);

            COPYDATASTRUCT cds;
            cds.dwData = 0;
            cds.cbData = command.Length * 2;
            cds.lpData = unmanagedPointer;

            IntPtr structPointer = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
            Marshal.StructureToPtr(cds, structPointer, false);

            Process curr = Process.GetCurrentProcess();
            Process[] procs = Process.GetProcesses();

            Process[] softphoneProcesses = Process.GetProcessesByName("VoiSmartPhone");

            if (softphoneProcesses.Length > 0)
            {
                foreach (Process p in softphoneProcesses)
                {
                    if (p.Id != curr.Id)
                    {
                        // One message per matching process, sent to its main window. Each target
                        // must read the data while handling WM_COPYDATA, because the buffers are
                        // released once SendMessage returns.
                        SendMessage(p.MainWindowHandle, WM_COPYDATA, IntPtr.Zero, structPointer);
                    }
                }
            }
            Marshal.FreeHGlobal(structPointer);
            Marshal.FreeHGlobal(unmanagedPointer);
        }

        public string getPresence(string mail)
        {
            // The presence file is consulted only when it exists and the registry status is 2 or
            // 3. The method returns the presence text of the first user whose jabberid equals mail
            // exactly (case-sensitive), and empty otherwise; parse errors also give empty.
            string presenceValue = getImSoftphoneStatus();

            if (File.Exists(presenceFile) && (presenceValue.Equals("2") || presenceValue.Equals("3")))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                string presence = "";
                string status = "";
                bool find = false;
                try
                {
                    doc.LoadXml(System.IO.File.ReadAllText(presenceFile));

                    XmlNodeList nodelist = doc.SelectNodes("users/user");
                    foreach (XmlNode user in nodelist)
                    {
                        XmlNode jabberid = user.SelectSingleNode("jabberid");

                        if (jabberid.InnerText.Equals(mail))
                        {
                            
                            presence = user.SelectSingleNode("presence").InnerText;
                            status = user.SelectSingleNode("status").InnerText;
                            find = true;
                            break;
                        }
                    }

                    if (find)
                    {
                        return presence;
                    }
                    else
                    {
                        return "";
                    }
                }
                catch
                { 
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        public string getImSoftphoneStatus()
        {
            try
            {
                // Returns the registry Status value, or 0 when the read throws; Call and
                // getPresence compare it with fixed strings.
                return VSUtilityDll.Windows.Registry.ReadRegistryValue(Microsoft.Win32.Registry.CurrentUser, pathRegIMStatus, "Status");
            }
            catch{
                return "0";
            }
        }

        public string getEmailToCheck(Outlook.ContactItem contact)
        {
            // Returns the first of Email1, Email2, Email3 and IMAddress, in that order, that
            // appears as a jabberid in the presence file. It returns empty when none does or the
            // file is absent. Each candidate rereads the whole file through isBuddy, and a read or
            // parse error there reaches the caller.
            string email1 = contact.Email1Address;
            string email2 = contact.Email2Address;
            string email3 = contact.Email3Address;
            string imaddress = contact.IMAddress;


            if (File.Exists(presenceFile))
            {
                if(!String.IsNullOrEmpty(email1))
                {
                    if(isBuddy(email1))
                    {
                        return email1;
                    }
                }

                if(!String.IsNullOrEmpty(email2))
                {
                    if (isBuddy(email2))
                    {
                        return email2;
                    }
                }

                if (!String.IsNullOrEmpty(email3))
                {
                    if (isBuddy(email3))
                    {
                        return email3;
                    }
                }

                if (!String.IsNullOrEmpty(imaddress))
                {
                    if (isBuddy(imaddress))
                    {
                        return imaddress;
                    }
                }
            }

            return "";
        }

        public bool isBuddy(string mail){

            // Loads the presence file on every call, without its own error handling, and returns
            // true at the first user whose jabberid text equals mail exactly.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(System.IO.File.ReadAllText(presenceFile));
            XmlNodeList nodelist = doc.SelectNodes("users/user");

            foreach (XmlNode user in nodelist)
            {
                XmlNode jabberid = user.SelectSingleNode("jabberid");

                if (jabberid.InnerText.Equals(mail))
                {
                    return true;
                }
            }

            return false;
        }

		
        #endregion functions

        /// <summary>
        /// AxHost subclass that exists only to reach the protected static
        /// GetIPictureDispFromPicture. The private constructor means it is never instantiated; it
        /// is used only through its static method.
        /// </summary>
        public sealed class ConvertImage : System.Windows.Forms.AxHost
        {
            private ConvertImage()
                : base(null)
            {
            }

            public static stdole.IPictureDisp Convert(System.Drawing.Image image)
            {
                return (stdole.IPictureDisp)System.Windows.Forms.AxHost.GetIPictureDispFromPicture(image);
            }
        }

        /// <summary>
        /// Managed layout of the Win32 COPYDATASTRUCT sent with WM_COPYDATA. dwData is a
        /// caller-defined value (0 in sendCommand), cbData is the payload size in bytes, and lpData
        /// is the payload address.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            [MarshalAs(UnmanagedType.I4)]
            public int dwData;
            [MarshalAs(UnmanagedType.I4)]
            public int cbData;
            [MarshalAs(UnmanagedType.SysInt)]
            public IntPtr lpData;
        }
    }
}
