/*
 * Supplies Outlook with ribbon XML and answers the ribbon callbacks that this XML names.
 * GetCustomUI runs first: it reads the install folder from the registry into pathImage and returns
 * one embedded XML resource chosen by ribbon id. Ribbon_Load then sets the thread UI culture and
 * creates resMan, which the label and tip callbacks read, so those callbacks depend on Ribbon_Load
 * having run. Click handlers check a permission bit or the mobility flag through web-service
 * clients. They then open a module URL in the task pane, start or stop call recording, or build a
 * mail or appointment. Dynamic-menu callbacks build menu XML from the single selected contact, and
 * image callbacks convert files or embedded resources to IPictureDisp through ConvertImage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using RenviLor;

using Office = Microsoft.Office.Core;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

using VSUtilityDll.Contatti;
using VSUtilityDll.Windows;
using VSUtilityDll.Strings;


using System.Threading;

using Microsoft.Win32;


namespace LanvoRix
{

    /// <summary>
    /// Office reaches this object through COM, so it must stay COM-visible. Office binds each
    /// callback by the method name written in the XML resources, so renaming or changing the
    /// signature of a public callback here breaks the matching ribbon control.
    /// </summary>
    [ComVisible(true)]
    public class RibbonXAddin : Office.IRibbonExtensibility
    {
       #region PATH

        /// <summary>
        /// Win32 SendMessage import. SetLastError lets Marshal.GetLastWin32Error report the failure
        /// code after a call.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Relative key under HKEY_LOCAL_MACHINE, with a trailing backslash. GetCustomUI replaces
        /// it with the Wow6432Node form when OS.is64bit() reports true, so this literal is only
        /// read as-is on a 32-bit system.
        /// </summary>
        public string pathdir = @"SOFTWARE\VoiSmart\Outlook2010AddIn\";
        
        /// <summary>
        /// Images folder ending in a backslash, filled in by GetCustomUI. The image callbacks
        /// append a bare file name to it. For example, a Dir value of "D:\App\" gives
        /// "D:\App\images\", and fax.ico is then read from "D:\App\images\fax.ico". Until
        /// GetCustomUI runs it is empty, so file names resolve against the process working
        /// directory.
        /// </summary>
        public string pathImage = "";

       #endregion

        private Office.IRibbonUI ribbon;
        
        /// <summary>
        /// Outlook application handed in by the constructor. The callbacks below reach Outlook
        /// through Globals.ThisAddIn or ThisAddIn.mainClassref instead.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Application olApplication = null;

        /// <summary>
        /// Created in Ribbon_Load for either the English or the Italian vocabulary.
        /// Button_getLabel, Button_getscreentip, Button_getsupertip, RecordCall,
        /// RecordsListButtonClick, ConferenceButtonClick and CreateMailFax read it. Before
        /// Ribbon_Load runs it is null. ResourceManager.GetString returns null for a key it cannot
        /// find.
        /// </summary>
        private System.Resources.ResourceManager resMan;



        /// <summary>
        /// Only stores the application reference. Registry access and resource loading wait until
        /// Office calls GetCustomUI and Ribbon_Load.
        /// </summary>
        public RibbonXAddin(Microsoft.Office.Interop.Outlook.Application outlookApplication)
        {
            olApplication = outlookApplication;
        }

        #region IRibbonExtensibility Members

        /// <summary>
        /// Office calls this once for each ribbon type it is about to show and uses the returned
        /// string as that ribbon's XML. Returning an empty string means no customization for that
        /// ribbon. The registry read happens on every call, so pathImage is refreshed each time a
        /// new ribbon type is requested. Any exception is logged, shown in a message box and turned
        /// into an empty string, so Outlook still opens without the custom controls.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            try
            {
                // On 64-bit Windows the same key is read under Wow6432Node, the 32-bit registry
                // view. The assignment is permanent on this instance, so later calls keep the
                // Wow6432Node path.
                if (VSUtilityDll.Windows.OS.is64bit())
                {
                    pathdir = @"SOFTWARE\Wow6432Node\VoiSmart\Outlook2010AddIn\";
                }
               // Reads the "Dir" value and appends "images\". The registry value must already end
               // with a backslash, because nothing is inserted between the folder and "images\".
               pathImage = VSUtilityDll.Windows.Registry.ReadRegistryValue(Microsoft.Win32.Registry.LocalMachine, pathdir, "Dir") + @"images\";
           
                // Debug.WriteLine is conditional on the DEBUG symbol, so release builds skip this
                // call. In debug builds it shows which ribbon ids Outlook asks for.
                System.Diagnostics.Debug.WriteLine(ribbonID);

                // Each ribbon id maps to one embedded XML resource. GetResourceText matches the
                // names without regard to case and returns null when no resource has that name,
                // and null is passed straight back to Office.
                switch (ribbonID)
                {
                    case "Microsoft.Outlook.Explorer":
                        return GetResourceText("LanvoRix.Explorer.xml");


                    case "Microsoft.Outlook.Mail.Read":
                        return GetResourceText("LanvoRix.ReadMail.xml");

                    // This id belongs to the contact card shown for a person, not to an Outlook
                    // window. The XML returned here is what gives ContextMenuButtonClick and
                    // OnMyButtonClick an IMsoContactCard context.
                    case "Microsoft.Mso.IMLayerUI":
                        return GetResourceText("LanvoRix.ContactCard.xml");

                    case "Microsoft.Outlook.Contact":
                        return GetResourceText("LanvoRix.ContactRibbon.xml");
                        
                }
                // Reached for every ribbon id not listed above, such as compose windows or other
                // item inspectors. Those ribbons get no custom XML.
                return string.Empty;

            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("GetCustomUI: " + e.Message);
                MessageBox.Show(e.Message);

                return "";
            }

             
        }

        #endregion

        #region Ribbon Callbacks

        /// <summary>
        /// onLoad callback named in the XML. It runs after GetCustomUI and before Office asks for
        /// labels, tips or images. The IRibbonUI goes into the static ThisAddIn.m_Ribbon rather
        /// than into the private ribbon field, so code outside this class can reach it.
        /// </summary>
        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
           ThisAddIn.m_Ribbon = ribbonUI;
               
           

           try
           {
               // Exact, case-sensitive comparison. "EN" selects English, while any other stored
               // value, including "en" or an empty setting, falls to Italian.
               if (Properties.Settings.Default.Language.Equals("EN"))
               {
                   // GetString calls without an explicit culture use the calling thread's
                   // CurrentUICulture. Setting it here, on the thread that runs the ribbon
                   // callbacks, keeps later lookups on the chosen language.
                   Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                   // The base name must match the embedded .resources name in this assembly. A
                   // mismatch only shows up later, as MissingManifestResourceException from
                   // GetString, not here.
                   resMan = new ResourceManager("LanvoRix.Vocabularyen-EN", Assembly.GetExecutingAssembly());
               }
               else
               {
                   Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
                   resMan = new ResourceManager("LanvoRix.Vocabularyit-IT", Assembly.GetExecutingAssembly());
               }
           }
           catch (System.Exception e)
           
           {
               ThisAddIn.mainClassref.log.WriteToLog("GetCustomUI: " + e.Message);
               MessageBox.Show(e.Message);
           }

        }

        /// <summary>
        /// Always true, so the tab that uses this callback is never hidden.
        /// </summary>
        public bool MyTab_GetVisible(IRibbonControl control)
        {
            return true;
        }

        /// <summary>
        /// Inside an inspector the tab shows only for a mail item whose Sent flag is true, meaning
        /// a mail that has been sent or received rather than a draft being written. Non-mail
        /// inspectors hide it. Any context that is not an inspector, such as an explorer, shows it.
        /// </summary>
        public bool MyTabInspector_GetVisible(IRibbonControl control)
        {
            if (control.Context is Microsoft.Office.Interop.Outlook.Inspector)
            {
                Microsoft.Office.Interop.Outlook.Inspector ins = control.Context as Microsoft.Office.Interop.Outlook.Inspector;

                if (ins.CurrentItem is Microsoft.Office.Interop.Outlook.MailItem)
                {
                    Microsoft.Office.Interop.Outlook.MailItem mail = ins.CurrentItem as Microsoft.Office.Interop.Outlook.MailItem;

                    if (mail.Sent)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// The backstage tab is shown only when the backstage view belongs to an explorer window,
        /// and is hidden for inspectors.
        /// </summary>
        public bool MyBackstageTab_GetVisible(IRibbonControl control)
        {
            if (control.Context is Microsoft.Office.Interop.Outlook.Explorer)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the picture cached in Globals.ThisAddIn.m_pictdisp, but only when the current
        /// user's address entry type is "EX", the Exchange type. Any other account type, or an
        /// empty cache, returns null, so the control shows no picture.
        /// </summary>
        public stdole.IPictureDisp GetCurrentUserImage(Microsoft.Office.Core.IRibbonControl control)
        {
            Microsoft.Office.Interop.Outlook.AddressEntry currentUser =
                Globals.ThisAddIn.Application.Session.CurrentUser.AddressEntry;

            if (currentUser.Type == "EX")
            {
                if (Globals.ThisAddIn.m_pictdisp != null)
                {
                    return Globals.ThisAddIn.m_pictdisp;
                }
                else
                {
                    return null;
                }


            }

            else
                return null;

        }


        /// <summary>
        /// Shows a diagnostic message naming the context type Office passed with the click, plus
        /// one detail about it. The type tests run in order and the first match wins. Each branch
        /// starts msg afresh with its "Context=" header. ContextMenuButtonClick repeats the same
        /// chain.
        /// </summary>
        public void OnMyButtonClick(IRibbonControl control)
        {
          
            string msg = String.Empty;

            if (control.Context is Microsoft.Office.Interop.Outlook.AttachmentSelection)
            {
                msg = "Context=AttachmentSelection\n";

                Microsoft.Office.Interop.Outlook.AttachmentSelection sel = control.Context as Microsoft.Office.Interop.Outlook.AttachmentSelection;

                // Lists every selected attachment, one display name per line.
                foreach (Microsoft.Office.Interop.Outlook.Attachment att in sel)
                {
                    msg+= att.DisplayName+"\n";
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Folder)
            {
                msg = "Context=Folder\n";
                Microsoft.Office.Interop.Outlook.Folder folder = control.Context as Microsoft.Office.Interop.Outlook.Folder;

                msg += folder.Name;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Selection)
            {
                msg = "Context=Selection\n";
                

                Microsoft.Office.Interop.Outlook.Selection sel = control.Context as Microsoft.Office.Interop.Outlook.Selection;
                // Outlook collections are 1-based, so sel[1] is the first selected item. Exactly
                // one item shows its subject and last modification time. Two or more items show
                // only the count, for example "Multiple Selection Count=3".
                if (sel.Count == 1)
                {

                    // OutlookItem gives uniform Subject and LastModificationTime access, whatever
                    // kind of item is selected.
                    OutlookItem item = new OutlookItem(sel[1]);

                  msg += item.Subject + "\n" + item.LastModificationTime;
                
                }
                else
                {
                    msg += "Multiple Selection Count="+sel.Count;
                }

            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.OutlookBarShortcut)
            {
                msg = "Context=OutlookBarShortcut\n";
                Microsoft.Office.Interop.Outlook.OutlookBarShortcut shortcut = control.Context as Microsoft.Office.Interop.Outlook.OutlookBarShortcut;
                msg += shortcut.Name;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Store)
            {
                msg = "Context=Store\n";
                Microsoft.Office.Interop.Outlook.Store s = control.Context as Microsoft.Office.Interop.Outlook.Store;
                msg += s.DisplayName;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.View)
            {
                msg = "Context=View\n";
                Microsoft.Office.Interop.Outlook.View v = control.Context as Microsoft.Office.Interop.Outlook.View;
                msg += v.Name;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Inspector)
            {
                msg = "Context=Inspector\n";
                Microsoft.Office.Interop.Outlook.Inspector ins = control.Context as Microsoft.Office.Interop.Outlook.Inspector;

                // Attachments selected in the reading pane take priority. Only when none are
                // selected does the message fall back to the subject of the item open in the
                // inspector.
                if (ins.AttachmentSelection.Count >= 1)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Attachment att in ins.AttachmentSelection)
                    {
                        msg += att.DisplayName + "\n";
                    }
                }
                else
                {
                    OutlookItem item = new OutlookItem(ins.CurrentItem);
                    msg += item.Subject;
                }
                
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Explorer)
            {
                msg = "Context=Explorer\n";
               
            
                Microsoft.Office.Interop.Outlook.Explorer ex = control.Context as Microsoft.Office.Interop.Outlook.Explorer;

               

                // Same priority for an explorer: selected attachments first, then the single
                // selected item, or the selection count when several items are selected.
                if (ex.AttachmentSelection.Count >= 1)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Attachment att in ex.AttachmentSelection)
                    {
                        msg += att.DisplayName + "\n";
                    }
                }
                else
                {
                    Microsoft.Office.Interop.Outlook.Selection sel = ex.Selection;
                    if (sel.Count == 1)
                    {

                        OutlookItem item = new OutlookItem(sel[1]);


                        msg += item.Subject + "\n" + item.LastModificationTime;
                     
                    }
                    else
                    {
                        msg += "Multiple Selection Count="+sel.Count;
                    }
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.NavigationGroup)
            {
                msg = "Context=NavigationGroup\n";
                Microsoft.Office.Interop.Outlook.NavigationGroup navGroup = control.Context as Microsoft.Office.Interop.Outlook.NavigationGroup;
                msg += navGroup.Name;
            }
            else if (control.Context is Microsoft.Office.Core.IMsoContactCard)
            {
                msg = "Context=IMsoContactCard\n";
                Microsoft.Office.Core.IMsoContactCard contactCard = control.Context as Microsoft.Office.Core.IMsoContactCard;

                // Only Outlook-type contact-card addresses are resolved. The card's Address string
                // is used as an address entry ID. Other address types leave msg with just the
                // header line.
                if (contactCard.AddressType == Microsoft.Office.Core.MsoContactCardAddressType.msoContactCardAddressTypeOutlook)
                {
                    // GetAddressEntryFromID resolves the entry ID through the current session. The
                    // null test below covers a lookup that yields no entry.
                    Outlook.AddressEntry ent = Globals.ThisAddIn.Application.Session.GetAddressEntryFromID(contactCard.Address);

                    if (ent != null)
                    {
                        msg += ent.Name;
                    }
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.NavigationModule)
            {
                msg = "Context=NavigationModule";

            }
            else if (control.Context == null)
            {
                msg = "Context=Null";
            }
            else
            {
                msg = "Context=Unknown";
            }

            


            // Message box text is the context report built above. The caption is a fixed string.
            MessageBox.Show(msg, "RibbonXOutlook14AddinCS",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        }

        
        

        /// <summary>
        /// Opens a new settings form on every click. Show is modeless, so several forms can be open
        /// at the same time. Construction or display errors are logged with the method name and
        /// shown to the user.
        /// </summary>
        public void ConfigButtonClick(IRibbonControl control)
        {
            try
            {
                ConfigForm confForm = new ConfigForm();
                confForm.Show();
            }
            catch (System.Exception e)
            {
				ThisAddIn.mainClassref.log.WriteToLog("ConfigButtonClick: " + e.Message);
                MessageBox.Show(e.Message);
            }


        }

        public string configButton_getLabel(IRibbonControl control)
        {

            return "Config";
        }

        /// <summary>
        /// Reads the icon from a fixed absolute path, not from pathImage. The Icon constructor
        /// throws when that file is absent, and there is no catch in this callback, so the
        /// exception reaches Office.
        /// </summary>
        public stdole.IPictureDisp configButton_getImage(IRibbonControl control)
        {

            Icon img = new Icon(@"C:\favicon.ico");
            return getImage(img);
        }

        public string configButton_getscreentip(IRibbonControl control)
        {
            return "Config";
        }
        
        public string configButton_getsupertip(IRibbonControl control)
        {
            return "Config";
        }

        public string faxButton_getLabel(IRibbonControl control)
        {
            return "Fax";
        }

        public stdole.IPictureDisp faxButton_getImage(IRibbonControl control)
        {

            // Unlike the config image, this callback builds its path from pathImage, so it depends
            // on GetCustomUI having set the folder.
            Icon img = new Icon(pathImage+ "fax.ico");
            return getImage(img);
        }

        /// <summary>
        /// Every case, and every unlisted id, leaves val empty, so this callback always returns an
        /// empty screen tip.
        /// </summary>
        public string faxButton_getscreentip(IRibbonControl control)
        {
            string val = "";
            switch (control.Id)
            {
                case "Buttonconfig":
                    val = "";
                    break;
                case "ButtonconfigContacts":
                    val = "";
                    break;
                case "ButtonconfigCalendar":
                    val = "";
                    break;
                case "FAX_mnu_Mail":
                    val = "";
                    break;
                case "FAX_mnu_Contacts":
                    val = "";
                    break;
                case "ButtonSendFax":
                    val = "";
                    break;
                case "ButtonFaxToMail":
                    val = "";
                    break;
                case "ButtonFaxReport":
                    val = "";
                    break;
                case "Sms_mnu_Mail":
                    val = "";
                    break;
                case "Sms_mnu_Contacts":
                    val = "";
                    break;
                case "ButtonSendSms":
                    val = "";
                    break;
                case "ButtonSmsIn":
                    val = "";
                    break;
                case "ButtonSmsOut":
                    val = "";
                    break;
                case "ButtonMobilityGroups":
                    val = "";
                    break;
                case "ButtonMobilityRules":
                    val = "";
                    break;
                case "ButtonMobilityScheduling":
                    val = "";
                    break;
                case "ButtonPersonalNumbers":
                    val = "";
                    break;
                case "ButtonPersonalSettins":
                    val = "";
                    break;
                case "ButtonInfo":
                    val = "";
                    break;
            }
            return val;

        }

        /// <summary>
        /// Only the FAX_mnu_* ids yield "FAX" and only the Sms_mnu_* ids yield "SMS". Every other
        /// id, listed or not, gets an empty super tip.
        /// </summary>
        public string faxButton_getsupertip(IRibbonControl control)
        {
            
            string val = "";
            switch (control.Id)
            {
                case "Buttonconfig":
                    val = "";
                    break;
                case "ButtonconfigContacts":
                    val = "";
                    break;
                case "ButtonconfigCalendar":
                    val = "";
                    break;
                case "FAX_mnu_Mail":
                    val = "FAX";
                    break;
                case "FAX_mnu_Contacts":
                    val = "FAX";
                    break;
                case "FAX_mnu_Calendar":
                    val = "FAX";
                    break;
                case "ButtonSendFax":
                    val = "";
                    break;
                case "ButtonSendFaxContacts":
                    val = "";
                    break;
                case "ButtonSendFaxCalendar":
                    val = "";
                    break;
                case "ButtonFaxToMail":
                    val = "";
                    break;
                case "ButtonFaxToMailContacts":
                    val = "";
                    break;
                case "ButtonFaxToMailCalendar":
                    val = "";
                    break;
                case "ButtonFaxToMailTask":
                    val = "";
                    break;
                case "ButtonFaxReport":
                    val = "";
                    break;
                case "ButtonFaxReportContacts":
                    val = "";
                    break;
                case "ButtonFaxReportCalendar":
                    val = "";
                    break;
                case "Sms_mnu_Mail":
                    val = "SMS";
                    break;
                case "Sms_mnu_Contacts":
                    val = "SMS";
                    break;
                case "Sms_mnu_Calendar":
                    val = "SMS";
                    break;
                case "ButtonSendSmsContacts":
                    val = "";
                    break;
                case "ButtonSendSmsCalendar":
                    val = "";
                    break;
                case "ButtonSendSms":
                    val = "";
                    break;
                case "ButtonSmsIn":
                    val = "";
                    break;
                case "ButtonSmsInContacts":
                    val = "";
                    break;
                case "ButtonSmsInCalendar":
                    val = "";
                    break;
                case "ButtonSmsOut":
                    val = "";
                    break;
                case "ButtonSmsOutContatcs":
                    val = "";
                    break;
                case "ButtonSmsOutCalendar":
                    val = "";
                    break;
                case "ButtonMobilityGroups":
                    val = "";
                    break;
                case "ButtonMobilityGroupsContacts":
                    val = "";
                    break;
                case "ButtonMobilityGroupsCalendar":
                    val = "";
                    break;
                case "ButtonMobilityRules":
                    val = "";
                    break;
                case "ButtonMobilityRulesContacts":
                    val = "";
                    break;
                case "ButtonMobilityRulesCalendar":
                    val = "";
                    break;
                case "ButtonMobilityScheduling":
                    val = "";
                    break;
                case "ButtonMobilitySchedulingContacts":
                    val = "";
                    break;
                case "ButtonMobilitySchedulingCalendar":
                    val = "";
                    break;
                case "ButtonPersonalNumbers":
                    val = "";
                    break;
                case "ButtonPersonalNumbersContacts":
                    val = "";
                    break;
                case "ButtonPersonalNumbersCalendar":
                    val = "";
                    break;
                case "ButtonPersonalSettins":
                    val = "";
                    break;
                case "ButtonPersonalSettinsContacts":
                    val = "";
                    break;
                case "ButtonPersonalSettinsCalendar":
                    val = "";
                    break;
                case "ButtonInfo":
                    val = "";
                    break;
            }

            return val;
        }

        /// <summary>
        /// Shared label callback, keyed on control.Id. Several ids reuse the same text: for
        /// example, Buttonconfig, ButtonconfigContacts and ButtonconfigCalendar all read the
        /// "Settings" resource. Menu headers and a few buttons use fixed English text instead of
        /// resMan. Ids not listed, and the personal and info buttons, get an empty label. The
        /// resMan lookups need Ribbon_Load to have run.
        /// </summary>
        public string Button_getLabel(IRibbonControl control)
        {
            string val = "";
            switch (control.Id)
            {
                case "Buttonconfig":
                    val = resMan.GetString("Settings");
                    break;
                case "ButtonconfigContacts":
                    val = resMan.GetString("Settings");
                    break;
                case "ButtonconfigCalendar":
                    val = resMan.GetString("Settings");
                    break;
                case "FAX_mnu_Mail":
                    val = "FAX";
                    break;
                case "FAX_mnu_Contacts":
                    val = "FAX";
                    break;
                case "FAX_mnu_Calendar":
                    val = "FAX";
                    break;
                case "ButtonSendFax":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonSendFaxContacts":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonSendFaxCalendar":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonFaxToMail":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailContacts":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailCalendar":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailTask":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxReport":
                    val = "Report";
                    break;
                case "ButtonFaxReportContacts":
                    val = "Report";
                    break;
                case "ButtonFaxReportCalendar":
                    val = "Report";
                    break;
                case "Sms_mnu_Mail":
                    val = "SMS";
                    break;
                case "Sms_mnu_Contacts":
                    val = "SMS";
                    break;
                case "Sms_mnu_Calendar":
                    val = "SMS";
                    break;
                case "ButtonSendSmsContacts":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSendSmsCalendar":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSendSms":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSmsIn":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsInContacts":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsInCalendar":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsOut":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonSmsOutContacts":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonSmsOutCalendar":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonMobilityGroups":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityGroupsContacts":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityGroupsCalendar":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityRules":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityRulesContacts":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityRulesCalendar":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityScheduling":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonMobilitySchedulingContacts":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonMobilitySchedulingCalendar":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonPersonalNumbers":
                    val = "";
                    break;
                case "ButtonPersonalNumbersContacts":
                    val = "";
                    break;
                case "ButtonPersonalNumbersCalendar":
                    val = "";
                    break;
                case "ButtonPersonalSettins":
                    val = "";
                    break;
                case "ButtonPersonalSettinsContacts":
                    val = "";
                    break;
                case "ButtonPersonalSettinsCalendar":
                    val = "";
                    break;
                case "ButtonInfo":
                    val = "";
                    break;
                case "Call_mnu":
                    val = resMan.GetString("Call");
                    break;
                case "Call_Contextmenu":
                    val = resMan.GetString("Call");
                    break;
                case "ButtonConferenceCalendar":
                    val = resMan.GetString("Conference");
                    break;

                case "ButtonSyncContacts":
                    val = resMan.GetString("Sync");
                    break;

                case "ButtonCallRec":
                    val = resMan.GetString("Sync");
                    break;
                case "Call_mnu_inspector_contact":
                    val = resMan.GetString("Call");
                    break;
                case "VideoCall_Contextmenu":
                    val = "Video Call";
                    break;

            }
            return val;
        }

        /// <summary>
        /// Picks an image file for control.Id, defaulting to favicon.ico in pathImage for ids not
        /// listed. VideoCall_Contextmenu instead returns the embedded webcam resource straight away
        /// and skips the file branches below. Several controls deliberately share a file, for
        /// example the three mobility buttons all use SmsOut.bmp.
        /// </summary>
        public stdole.IPictureDisp Button_getImage(IRibbonControl control)
        {
            String imgStr = pathImage + "favicon.ico";
            Icon img;
            switch (control.Id)
            {
                case "Buttonconfig":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "ButtonconfigContacts":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "ButtonconfigCalendar":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "FAX_mnu_Mail":
                    imgStr = pathImage + "fax.ico";
                    break;
                case "FAX_mnu_Contacts":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "ButtonSendFax":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "ButtonSendFaxContacts":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "ButtonSendFaxCalendar":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "ButtonFaxToMail":
                    imgStr = pathImage + "FaxToMail.bmp";
                    break;
                case "ButtonFaxToMailContacts":
                    imgStr = pathImage + "FaxToMail.bmp";
                    break;
                case "ButtonFaxToMailCalendar":
                    imgStr = pathImage + "FaxToMail.bmp";
                    break;
                case "FaxToMail_Contextmenu":
                    imgStr = pathImage + "FaxToMail.bmp";
                    break;
                case "ButtonFaxReport":
                    imgStr = pathImage + "FaxReport.bmp";
                    break;
                case "ButtonFaxReportContacts":
                    imgStr = pathImage + "FaxReport.bmp";
                    break;
                case "ButtonFaxReportCalendar":
                    imgStr = pathImage + "FaxReport.bmp";
                    break;
                case "Sms_mnu_Mail":
                    imgStr = pathImage + "smsMenu.ico";
                    break;
                case "Sms_mnu_Contacts":
                    imgStr = pathImage + "favicon.ico";
                    break;
                case "ButtonSendSms":
                    imgStr = pathImage + "SendSms.ico";
                    break;
                case "ButtonSmsIn":
                    imgStr = pathImage + "SmsIn.bmp";
                    break;
                case "ButtonSmsOut":
                    imgStr = pathImage + "SmsOut.bmp";
                    break;
                case "ButtonSendSmsContacts":
                    imgStr = pathImage + "SendSms.ico";
                    break;
                case "ButtonSmsInContacts":
                    imgStr = pathImage + "SmsIn.bmp";
                    break;
                case "ButtonSmsOutContacts":
                    imgStr = pathImage + "SmsOut.bmp";
                    break;
                case "ButtonSendSmsCalendar":
                    imgStr = pathImage + "SendSms.ico";
                    break;
                case "ButtonSmsInCalendar":
                    imgStr = pathImage + "SmsIn.bmp";
                    break;
                case "ButtonSmsOutCalendar":
                    imgStr = pathImage + "SmsOut.bmp";
                    break;
                case "ButtonMobilityGroups":
                    imgStr = pathImage + "SmsOut.bmp";
                    break;
                case "ButtonMobilityRules":
                    imgStr = pathImage + "SmsOut.bmp";
                    break;
                case "ButtonMobilityScheduling":
                    imgStr = pathImage + "SmsOut.bmp";
                    break;

                case "ButtonConferenceCalendar":
                    imgStr = pathImage + "Conference.ico";
                    break;

                case "ButtonRecordsList":
                    imgStr = pathImage + "RecordList.bmp";
                    break;

                case "VideoCall_Contextmenu":
                    return getImage(Properties.Resources.webcam);

            }

            // l'immagine letta da file si rilascia appena convertita
            if (imgStr.Contains(".ico"))
            {
                using (img = new Icon(imgStr))
                    return getImage(img);
            }
            else if (imgStr.Contains(".bmp") || imgStr.Contains(".gif") || imgStr.Contains(".jpg"))
            {
                // Image.FromFile keeps the file open for the life of the Image, which is why it is
                // wrapped in using here.
                using (Image img1 = Image.FromFile(imgStr))
                    return getImage(img1);
            }
            else
            {
                using (img = new Icon(imgStr))
                    return getImage(img);
            }
        }

        /// <summary>
        /// Screen tip callback with the same id map as Button_getLabel, with two differences. The
        /// personal numbers and settings ids map to their own resources, and those settings ids are
        /// spelled "ButtonPersonalSettings", so they match controls whose ids use that spelling.
        /// Unlisted ids return an empty string.
        /// </summary>
        public string Button_getscreentip(IRibbonControl control)
        {
            string val = "";
            switch (control.Id)
            {
                case "Buttonconfig":
                    val = resMan.GetString("Settings");
                    break;
                case "ButtonconfigContacts":
                    val = resMan.GetString("Settings");
                    break;
                case "ButtonconfigCalendar":
                    val = resMan.GetString("Settings");
                    break;
                case "FAX_mnu_Mail":
                    val = "FAX";
                    break;
                case "FAX_mnu_Contacts":
                    val = "FAX";
                    break;
                case "FAX_mnu_Calendar":
                    val = "FAX";
                    break;
                case "ButtonSendFax":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonSendFaxContacts":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonSendFaxCalendar":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonFaxToMail":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailContacts":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailCalendar":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailTask":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxReport":
                    val = "Report";
                    break;
                case "ButtonFaxReportContacts":
                    val = "Report";
                    break;
                case "ButtonFaxReportCalendar":
                    val = "Report";
                    break;
                case "Sms_mnu_Mail":
                    val = "SMS";
                    break;
                case "Sms_mnu_Contacts":
                    val = "SMS";
                    break;
                case "Sms_mnu_Calendar":
                    val = "SMS";
                    break;
                case "ButtonSendSmsContacts":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSendSmsCalendar":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSendSms":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSmsIn":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsInContacts":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsInCalendar":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsOut":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonSmsOutContacts":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonSmsOutCalendar":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonMobilityGroups":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityGroupsContacts":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityGroupsCalendar":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityRules":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityRulesContacts":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityRulesCalendar":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityScheduling":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonMobilitySchedulingContacts":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonMobilitySchedulingCalendar":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonPersonalNumbers":
                    val = resMan.GetString("PersonalNumbers");
                    break;
                case "ButtonPersonalNumbersContacts":
                    val = resMan.GetString("PersonalNumbers");
                    break;
                case "ButtonPersonalNumbersCalendar":
                    val = resMan.GetString("PersonalNumbers");
                    break;
                case "ButtonPersonalSettings":
                    val = resMan.GetString("PersonalSettings");
                    break;
                case "ButtonPersonalSettingsContacts":
                    val = resMan.GetString("PersonalSettings");
                    break;
                case "ButtonPersonalSettingsCalendar":
                    val = resMan.GetString("PersonalSettings");
                    break;
                case "ButtonInfo":
                    val = "";
                    break;
                case "Call_mnu":
                    val = resMan.GetString("Call");
                    break;
                case "ButtonConferenceCalendar":
                    val = resMan.GetString("Conference");
                    break;

                case "ButtonSyncContacts":
                    val = resMan.GetString("Sync");
                    break;
            }

            return val;
        }

        /// <summary>
        /// Super tip callback. Most ids mirror the screen tip text, but the personal numbers and
        /// personal settings ids return empty strings here. Unlisted ids also return an empty
        /// string.
        /// </summary>
        public string Button_getsupertip(IRibbonControl control)
        {
            string val = "";
            switch (control.Id)
            {
                case "Buttonconfig":
                    val = resMan.GetString("Settings");
                    break;
                case "ButtonconfigContacts":
                    val = resMan.GetString("Settings");
                    break;
                case "ButtonconfigCalendar":
                    val = resMan.GetString("Settings");
                    break;
                case "FAX_mnu_Mail":
                    val = "FAX";
                    break;
                case "FAX_mnu_Contacts":
                    val = "FAX";
                    break;
                case "FAX_mnu_Calendar":
                    val = "FAX";
                    break;
                case "ButtonSendFax":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonSendFaxContacts":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonSendFaxCalendar":
                    val = resMan.GetString("SendFax");
                    break;
                case "ButtonFaxToMail":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailContacts":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailCalendar":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxToMailTask":
                    val = "Fax To Mail";
                    break;
                case "ButtonFaxReport":
                    val = "Report";
                    break;
                case "ButtonFaxReportContacts":
                    val = "Report";
                    break;
                case "ButtonFaxReportCalendar":
                    val = "Report";
                    break;
                case "Sms_mnu_Mail":
                    val = "SMS";
                    break;
                case "Sms_mnu_Contacts":
                    val = "SMS";
                    break;
                case "Sms_mnu_Calendar":
                    val = "SMS";
                    break;
                case "ButtonSendSmsContacts":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSendSmsCalendar":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSendSms":
                    val = resMan.GetString("SendSms");
                    break;
                case "ButtonSmsIn":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsInContacts":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsInCalendar":
                    val = resMan.GetString("SmsIn");
                    break;
                case "ButtonSmsOut":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonSmsOutContacts":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonSmsOutCalendar":
                    val = resMan.GetString("SmsOut");
                    break;
                case "ButtonMobilityGroups":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityGroupsContacts":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityGroupsCalendar":
                    val = resMan.GetString("Groups");
                    break;
                case "ButtonMobilityRules":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityRulesContacts":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityRulesCalendar":
                    val = resMan.GetString("Rules");
                    break;
                case "ButtonMobilityScheduling":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonMobilitySchedulingContacts":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonMobilitySchedulingCalendar":
                    val = resMan.GetString("Scheduling");
                    break;
                case "ButtonPersonalNumbers":
                    val = "";
                    break;
                case "ButtonPersonalNumbersContacts":
                    val = "";
                    break;
                case "ButtonPersonalNumbersCalendar":
                    val = "";
                    break;
                case "ButtonPersonalSettings":
                    val = "";
                    break;
                case "ButtonPersonalSettingsContacts":
                    val = "";
                    break;
                case "ButtonPersonalSettingsCalendar":
                    val = "";
                    break;
                case "ButtonInfo":
                    val = "";
                    break;
                case "Call_mnu":
                    val = resMan.GetString("Call");
                    break;
                case "ButtonConferenceCalendar":
                    val = resMan.GetString("Conference");
                    break;

                case "ButtonSyncContacts":
                    val = resMan.GetString("Sync");
                    break;
            }

            return val;
        }


        /// <summary>
        /// Builds dynamic-menu XML with a single fixed button. Office parses the returned string as
        /// a menu element in the customUI 2006/01 namespace. The tag attribute is what the
        /// CallAction callback receives as control.Tag when the button is clicked, and imageMso
        /// uses a built-in Office icon.
        /// </summary>
        public string get_contact_numbers(IRibbonControl control)
        {
            string text = "Ufficio";
            string id = "33333";
            StringBuilder sb = new StringBuilder(
                    @"<menu xmlns=""http://schemas.microsoft.com/office/2006/01/customui"" >");


            sb.Append(@"<button id=""button1"" label=""" + text + @""" tag=""" + id + @""" onAction=""CallAction""  imageMso=""AutoDial"" />");

            sb.Append(@"</menu>");

            return sb.ToString();
        }
        /// <summary>
        /// Label for the record toggle. It finds the add-in's wrapper for the context inspector.
        /// RecStatus "Stop" is set after a recording has started, so the button then offers the
        /// "Stop" label. Any other status, or an inspector the add-in does not track, shows
        /// "Record". The text comes from ThisAddIn.mainClassref.resMan, not from this class's
        /// resMan.
        /// </summary>
        public string ButtonRec_getLabel(IRibbonControl control)
        {
            OutlookInspector ins = ThisAddIn.FindOutlookInspector(control.Context);

            if (ins != null)
            {
                if (ins.RecStatus.Equals("Stop"))
                {
                    return ThisAddIn.mainClassref.resMan.GetString("Stop");
                }
                else
                    return ThisAddIn.mainClassref.resMan.GetString("Record");

            }
            else
                return ThisAddIn.mainClassref.resMan.GetString("Record");
        }

        /// <summary>
        /// Image counterpart of ButtonRec_getLabel, using the same RecStatus test. It shows the
        /// stop image while recording and the ready image otherwise. The GIFs are read from
        /// pathImage on each call, which happens every time the control is invalidated.
        /// </summary>
        public stdole.IPictureDisp ButtonRec_getImage(IRibbonControl control)
        {
            OutlookInspector ins = ThisAddIn.FindOutlookInspector(control.Context);

            if (ins != null)
            {
                if (ins.RecStatus.Equals("Stop"))
                {
                    Image img1 = Image.FromFile(pathImage + "stop_registrazione.gif");
                    return getImage(img1);
                }
                else
                {
                    Image img1 = Image.FromFile(pathImage + "pronto_registrazione.gif");
                    return ThisAddIn.getImage(img1);
                }
            }
            else
            {
                Image img1 = Image.FromFile(pathImage + "pronto_registrazione.gif");
                return getImage(img1);
            }

        }


        /// <summary>
        /// Presence icon for the contact card. It uses a contact only when the context is a
        /// selection, or an explorer, holding exactly one item and that item is a ContactItem. It
        /// then asks for the presence of the address chosen by getEmailToCheck and maps the status
        /// string to an embedded image. Away and ExtendedAway share one image. Unknown statuses, an
        /// empty address or no single contact all fall back to the offline image.
        /// </summary>
        public stdole.IPictureDisp IM_getStatusImage(IRibbonControl control)
        {
            Microsoft.Office.Interop.Outlook.Selection sel = null;

            Microsoft.Office.Interop.Outlook.ContactItem contactItem = null;

            if (control.Context is Microsoft.Office.Interop.Outlook.Selection)
            {
                sel = control.Context as Microsoft.Office.Interop.Outlook.Selection;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Explorer)
            {
                Microsoft.Office.Interop.Outlook.Explorer ex =
                    control.Context as Microsoft.Office.Interop.Outlook.Explorer;
                sel = ex.Selection;
            }


            if (sel != null)
            {
                if (sel.Count == 1)
                {
                    // sel[1] is read twice, once for the type test and once for the cast. Each
                    // read is a separate COM call that returns the same first item.
                    if (sel[1] is Microsoft.Office.Interop.Outlook.ContactItem)
                    {
                        contactItem = sel[1] as Microsoft.Office.Interop.Outlook.ContactItem;
                    }
                }
            }

            if (contactItem != null)
            {


                string email = ThisAddIn.mainClassref.getEmailToCheck(contactItem);

                if (!String.IsNullOrEmpty(email))
                {
                    switch (ThisAddIn.mainClassref.getPresence(email))
                    {
                        case "Online":
                            return getImage(Properties.Resources.online);
                        case "Away":
                            return getImage(Properties.Resources.away);
                        case "ExtendedAway":
                            return getImage(Properties.Resources.away);
                        case "DoNotDisturb":
                            return getImage(Properties.Resources.No_entry);
                        case "FreeToChat":
                            return getImage(Properties.Resources.chat);
                        case "Offline":
                            return getImage(Properties.Resources.offline);
                        default:
                            return getImage(Properties.Resources.offline);

                    }
                }
            }

            return getImage(Properties.Resources.offline);



        }

        /// <summary>
        /// Toggle handler for the recording button. With status "Stop" it stops recording and sets
        /// "Start" only if the stop succeeded. Otherwise it starts recording for the inspector's
        /// current item and sets "Stop" only if the start succeeded. After a failure the status
        /// stays as it was. Invalidating ButtonCallRec makes Office call ButtonRec_getLabel and
        /// ButtonRec_getImage again, so the button shows the new state. Clicks from contexts with
        /// no tracked inspector do nothing.
        /// </summary>
        public void onRecButtonClick(IRibbonControl control)
        {


            OutlookInspector ins = ThisAddIn.FindOutlookInspector(control.Context);
            if (ins != null)
            {
                Microsoft.Office.Interop.Outlook.ContactItem contact = ins.CurrentItem;

                if (ins.RecStatus.Equals("Stop"))
                {
                    if (StopRecordCall())
                        ins.RecStatus = "Start";
                }
                else
                {
                    if (RecordCall(contact))
                    {
                        ins.RecStatus = "Stop";
                    }
                }

                ins.RaiseInvalidateControl("ButtonCallRec");

            }

        }

        /// <summary>
        /// Starts a recording on the phone system. It needs permission bit 20 (mask 2^20 = 1048576)
        /// and a PBX version of at least 5430, and it creates a fresh CallRecs client for the
        /// configured IP on every call. The description passed with the request combines a resource
        /// text with the contact's full name and company. Every exception, including one from the
        /// version conversion, is logged and returns false, which leaves the caller's RecStatus
        /// unchanged.
        /// </summary>
        public bool RecordCall(Microsoft.Office.Interop.Outlook.ContactItem contact)
        {
            try
            {
                if (PermissionValid(20))
                {
                    string token = ThisAddIn.mainClassref.GetToken();

                  // The version string from GetPbxVersion must parse as a whole number. "5430"
                  // passes and "5429" shows the compatibility warning. A non-numeric value throws
                  // FormatException, which the catch below turns into false without showing the
                  // warning.
                  if (Convert.ToInt32(ThisAddIn.mainClassref.GetPbxVersion(true)) >= 5430)
                  {
                      WSVoiSmartDll.PBX.CallRecs recObj = new WSVoiSmartDll.PBX.CallRecs(Settings.Instance.IP);
                      string msg = resMan.GetString("") + " " + contact.FullName + " " + contact.CompanyName;
                      recObj.startRecording(token, msg, 1,"","");

                      return true;
                  }
                    else 
                    {
                     MessageBox.Show("LanvaVoOutlookAddin version not compatible with PBX Orchestra version", "LanvaVo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                     return false;

                    }

                }
                else
                {
                    MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                            MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
            }
            catch (System.Exception e)
            {

				ThisAddIn.mainClassref.log.WriteToLog("RecordCall: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Mirror of RecordCall with the same checks: bit 20 and version at least 5430. It needs
        /// only the session token, because stopRecording takes no contact details. It returns true
        /// only when the stop request completed without an exception.
        /// </summary>
        public bool StopRecordCall()
        {
            try
            {
                if (PermissionValid(20))
                {

                    string token = ThisAddIn.mainClassref.GetToken();

                    if (Convert.ToInt32(ThisAddIn.mainClassref.GetPbxVersion(true)) >= 5430)
                    {
                        WSVoiSmartDll.PBX.CallRecs recObj = new WSVoiSmartDll.PBX.CallRecs(Settings.Instance.IP);

                        recObj.stopRecording(token);

                        return true;
                    }
                    else
                    {
                     MessageBox.Show("LanvaVoOutlookAddin version not compatible with PBX Orchestra version", "LanvaVo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                     return false;

                    }

                }
                else
                {
                    MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                            MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
            }
            catch (System.Exception e)
            {
				ThisAddIn.mainClassref.log.WriteToLog("StopRecordCall: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// getContent callback for the number menus. The contact comes from the single selected
        /// item of a selection or explorer context, or from the open inspector, but only for the
        /// Call_mnu_inspector_contact control. The control id picks which click callback every
        /// generated button calls. With no contact the method returns an empty string, and Office
        /// then shows the menu with no items.
        /// </summary>
        public string update_contact_numbers_menu(IRibbonControl control)
        {
            Microsoft.Office.Interop.Outlook.Selection sel = null;
            Microsoft.Office.Interop.Outlook.ContactItem contactItem = null;
            String text = "";
            String id = "";
            String onAction = "";

            if (control.Context is Microsoft.Office.Interop.Outlook.Selection)
            {
                sel = control.Context as Microsoft.Office.Interop.Outlook.Selection;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Explorer)
            {
                Microsoft.Office.Interop.Outlook.Explorer ex =
                    control.Context as Microsoft.Office.Interop.Outlook.Explorer;
                sel = ex.Selection;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Inspector
                && control.Id.Equals("Call_mnu_inspector_contact"))
            {
                Microsoft.Office.Interop.Outlook.Inspector ins =
                    control.Context as Microsoft.Office.Interop.Outlook.Inspector;

                // Direct cast, so the inspector's current item must be a ContactItem. Any other
                // item type throws InvalidCastException, which this method does not catch.
                contactItem = (Microsoft.Office.Interop.Outlook.ContactItem)ins.CurrentItem;
                onAction = "onCallButtonClick";
            }

            if (sel != null)
            {
                if (sel.Count == 1)
                {
                    // On the selection path, an id not listed here leaves onAction empty, so the
                    // generated buttons carry an empty onAction attribute.
                    switch (control.Id)
                    {
                        case "Call_Contextmenu":
                            onAction = "onCallButtonClick";
                            break;
                        case "SMS_Contextmenu":
                            onAction = "onSmsButtonClick";
                            break;
                        case "Fax_Contextmenu":
                            onAction = "onFaxButtonClick";
                            break;
                        case "FaxToMail_Contextmenu":
                            onAction = "onFaxToMailButtonClick";
                            break;
                        case "Call_mnu":
                            onAction = "onCallButtonClick";
                            break;
                        case "VideoCall_Contextmenu":
                            onAction = "onVideoCallButtonClick";
                            break;
                    }
                    if (sel[1] is Microsoft.Office.Interop.Outlook.ContactItem)
                    {
                        contactItem = sel[1] as Microsoft.Office.Interop.Outlook.ContactItem;
                    }
                }
            }

            if (contactItem != null)
            {
                // Each phone field that is not null adds one button. Fields are added in a fixed
                // order and button ids are fixed per field, button1 to button19, so ids stay
                // unique within one menu even when some fields are skipped.
                StringBuilder sb = new StringBuilder(
                        @"<menu xmlns=""http://schemas.microsoft.com/office/2006/01/customui"" >");
                

                if (contactItem.BusinessTelephoneNumber != null)
                {
                    // The label joins the localized field name with the number, for example
                    // "<BusinessTelephoneNumber text>: 0612345". The raw number goes into tag, and
                    // the click callback reads it back from control.Tag.
                    text = ThisAddIn.mainClassref.resMan.GetString("BusinessTelephoneNumber") + @": " + contactItem.BusinessTelephoneNumber;
                    id = contactItem.BusinessTelephoneNumber;
                    sb.Append(@"<button id=""button1"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""  />");
                }

                if (contactItem.Business2TelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("Business2TelephoneNumber") + @": " + contactItem.Business2TelephoneNumber;
                    id = contactItem.Business2TelephoneNumber;
                    sb.Append(@"<button id=""button2"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""    />");
                }


                if (contactItem.MobileTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("MobileTelephoneNumber") + @": " + contactItem.MobileTelephoneNumber;
                    id = contactItem.MobileTelephoneNumber;
                    sb.Append(@"<button id=""button3"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }
                

                if (contactItem.HomeTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("HomeTelephoneNumber") + @": " + contactItem.HomeTelephoneNumber;
                    id = contactItem.HomeTelephoneNumber;
                    sb.Append(@"<button id=""button4"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""    />");
                }


                if (contactItem.Home2TelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("Home2TelephoneNumber") + @": " + contactItem.Home2TelephoneNumber;
                    id = contactItem.Home2TelephoneNumber;
                    sb.Append(@"<button id=""button5"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""  />");
                }

                

                if (contactItem.OtherTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("OtherTelephoneNumber") + @": " + contactItem.OtherTelephoneNumber;
                    id = contactItem.OtherTelephoneNumber;
                    sb.Append(@"<button id=""button6"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""    />");
                }

                

                if (contactItem.PagerNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("PagerNumber") + @": " + contactItem.PagerNumber;
                    id = contactItem.PagerNumber;
                    sb.Append(@"<button id=""button7"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""    />");
                }

                if (contactItem.CompanyMainTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("CompanyMainTelephoneNumber") + @": " + contactItem.CompanyMainTelephoneNumber;
                    id = contactItem.CompanyMainTelephoneNumber;
                    sb.Append(@"<button id=""button8"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }


                if (contactItem.CarTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("CarTelephoneNumber") + @": " + contactItem.CarTelephoneNumber;
                    id = contactItem.CarTelephoneNumber;
                    sb.Append(@"<button id=""button9"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }

                if (contactItem.CallbackTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("CallbackTelephoneNumber") + @": " + contactItem.CallbackTelephoneNumber;
                    id = contactItem.CallbackTelephoneNumber;
                    sb.Append(@"<button id=""button10"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""  />");
                }

                if (contactItem.AssistantTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("AssistantTelephoneNumber") + @": " + contactItem.AssistantTelephoneNumber;
                    id = contactItem.AssistantTelephoneNumber;
                    sb.Append(@"<button id=""button11"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""    />");
                }


                if (contactItem.TTYTDDTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("TTYTDDTelephoneNumber") + @": " + contactItem.TTYTDDTelephoneNumber;
                    id = contactItem.TTYTDDTelephoneNumber;
                    sb.Append(@"<button id=""button12"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""  />");
                }

                if (contactItem.TelexNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("TelexNumber") + @": " + contactItem.TelexNumber;
                    id = contactItem.TelexNumber;
                    sb.Append(@"<button id=""button13"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }

                if (contactItem.RadioTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("RadioTelephoneNumber") + @": " + contactItem.RadioTelephoneNumber;
                    id = contactItem.RadioTelephoneNumber;
                    sb.Append(@"<button id=""button14"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }


                if (contactItem.PrimaryTelephoneNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("PrimaryTelephoneNumber") + @": " + contactItem.PrimaryTelephoneNumber;
                    id = contactItem.PrimaryTelephoneNumber;
                    sb.Append(@"<button id=""button15"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }

                if (contactItem.HomeFaxNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("HomeFaxNumber") + @": " + contactItem.HomeFaxNumber;
                    id = contactItem.HomeFaxNumber;
                    sb.Append(@"<button id=""button16"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""    />");
                }


                if (contactItem.BusinessFaxNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("BusinessFaxNumber") + @": " + contactItem.BusinessFaxNumber;
                    id = contactItem.BusinessFaxNumber;
                    sb.Append(@"<button id=""button17"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }

                if (contactItem.OtherFaxNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("OtherFaxNumber") + @": " + contactItem.OtherFaxNumber;
                    id = contactItem.OtherFaxNumber;
                    sb.Append(@"<button id=""button18"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""    />");
                }


                if (contactItem.ISDNNumber != null)
                {
                    text = ThisAddIn.mainClassref.resMan.GetString("ISDNNumber") + @": " + contactItem.ISDNNumber;
                    id = contactItem.ISDNNumber;
                    sb.Append(@"<button id=""button19"" label=""" + text + @""" tag=""" + id + @""" onAction=""" + onAction + @"""   />");
                }
                // The closing tag is appended even when no field produced a button, which yields
                // an empty menu element.
                sb.Append(@"</menu>");

                return sb.ToString();

            }
            else
                return String.Empty;

        }

        /// <summary>
        /// getContent callback for the chat menu. It finds the single selected contact the same way
        /// IM_getStatusImage does. The menu holds one "StartChat" button whose tag carries the
        /// address from getEmailToCheck, which onIMButtonClick then uses as the chat id. With no
        /// single contact it returns an empty string.
        /// </summary>
        public string get_im_menu(IRibbonControl control)
        {
            Microsoft.Office.Interop.Outlook.Selection sel = null;
            Microsoft.Office.Interop.Outlook.ContactItem contactItem = null;
            String text = ThisAddIn.mainClassref.resMan.GetString("StartChat");
            String onAction = "onIMButtonClick";

            if (control.Context is Microsoft.Office.Interop.Outlook.Selection)
            {
                sel = control.Context as Microsoft.Office.Interop.Outlook.Selection;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Explorer)
            {
                Microsoft.Office.Interop.Outlook.Explorer ex =
                    control.Context as Microsoft.Office.Interop.Outlook.Explorer;
                sel = ex.Selection;
            }

            if (sel != null)
            {
                if (sel.Count == 1)
                {
                    if (sel[1] is Microsoft.Office.Interop.Outlook.ContactItem)
                    {
                        contactItem = sel[1] as Microsoft.Office.Interop.Outlook.ContactItem;
                    }
                }
            }


            if (contactItem != null)
            {


                string email = ThisAddIn.mainClassref.getEmailToCheck(contactItem);


                StringBuilder sb = new StringBuilder(
                        @"<menu xmlns=""http://schemas.microsoft.com/office/2006/01/customui"" >");


                sb.Append(@"<button id=""buttonIM"" label=""" + text + @""" tag=""" + email + @""" onAction=""" + onAction + @"""   />");

                sb.Append(@"</menu>");



                return sb.ToString();

            }
            else
            {
                return "";
                
            }

        }

        /// <summary>
        /// Places a call to the number stored in the clicked menu button's tag. The second argument
        /// is the name shown for the call. With a selection it is the selected contact's full name,
        /// and nothing happens unless exactly one contact is selected. In an inspector it is the
        /// current item's full name, or the number itself when there is no item. In every other
        /// context, such as an explorer, the number is passed as both arguments.
        /// </summary>
        public void onCallButtonClick(IRibbonControl control)
        {
            OutlookExplorer explorer = ThisAddIn.FindOutlookExplorer(control.Context);

            Microsoft.Office.Interop.Outlook.Selection sel = null;

            if (control.Context is Microsoft.Office.Interop.Outlook.Selection)
            {
                sel = control.Context as Microsoft.Office.Interop.Outlook.Selection;

                if (sel != null)
                {
                    if (sel.Count == 1)
                    {
                        if (sel[1] is Microsoft.Office.Interop.Outlook.ContactItem)
                        {
                            Microsoft.Office.Interop.Outlook.ContactItem contactItem = sel[1] as Microsoft.Office.Interop.Outlook.ContactItem;

                            ThisAddIn.mainClassref.Call(control.Tag, contactItem.FullName);
                        }
                    }
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Inspector)
            {
                OutlookInspector ins = ThisAddIn.FindOutlookInspector(control.Context);
                if (ins != null)
                {
                    // ins.CurrentItem is assigned straight to a ContactItem variable. The null
                    // test only covers an inspector with no current item.
                    Microsoft.Office.Interop.Outlook.ContactItem contactItem = ins.CurrentItem;
                    if(contactItem != null)
                     ThisAddIn.mainClassref.Call(control.Tag, contactItem.FullName);
                    else
                        ThisAddIn.mainClassref.Call(control.Tag, control.Tag);
                }
            }
            else
            {
                ThisAddIn.mainClassref.Call(control.Tag, control.Tag);
            }

        }

        /// <summary>
        /// Same context handling as onCallButtonClick, but it starts a video call through
        /// VideoCall, with the same fallback of passing the tag twice when no contact name is
        /// available.
        /// </summary>
        public void onVideoCallButtonClick(IRibbonControl control)
        {
            OutlookExplorer explorer = ThisAddIn.FindOutlookExplorer(control.Context);

            Microsoft.Office.Interop.Outlook.Selection sel = null;

            if (control.Context is Microsoft.Office.Interop.Outlook.Selection)
            {
                sel = control.Context as Microsoft.Office.Interop.Outlook.Selection;

                if (sel != null)
                {
                    if (sel.Count == 1)
                    {
                        if (sel[1] is Microsoft.Office.Interop.Outlook.ContactItem)
                        {
                            Microsoft.Office.Interop.Outlook.ContactItem contactItem = sel[1] as Microsoft.Office.Interop.Outlook.ContactItem;

                            ThisAddIn.mainClassref.VideoCall(control.Tag, contactItem.FullName);
                        }
                    }
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Inspector)
            {
                OutlookInspector ins = ThisAddIn.FindOutlookInspector(control.Context);
                if (ins != null)
                {
                    Microsoft.Office.Interop.Outlook.ContactItem contactItem = ins.CurrentItem;
                    if (contactItem != null)
                        ThisAddIn.mainClassref.VideoCall(control.Tag, contactItem.FullName);
                    else
                        ThisAddIn.mainClassref.VideoCall(control.Tag, control.Tag);
                }
            }
            else
            {
                ThisAddIn.mainClassref.VideoCall(control.Tag, control.Tag);
            }

        }

        /// <summary>
        /// Needs permission bit 16 (mask 65536). ParseNumber normalizes the tag before it is placed
        /// in the module string, and OpenUrl appends that string after MID=, so toNumber becomes
        /// its own query parameter.
        /// </summary>
        public void onSmsButtonClick(IRibbonControl control)
        {
            if (PermissionValid(16))
            {
                String selNum = ThisAddIn.mainClassref.ParseNumber(control.Tag);
                OpenUrl("VSSMS&action=sendSMS&toNumber=" + selNum);
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Fax actions share permission bit 19 (mask 524288). The parsed number is passed as
        /// toNumber to the fax module's sendFax action.
        /// </summary>
        public void onFaxButtonClick(IRibbonControl control)
        {
            if (PermissionValid(19))
            {
                String selNum = ThisAddIn.mainClassref.ParseNumber(control.Tag);
                OpenUrl("VSFAX&action=sendFax&toNumber=" + selNum);
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Instead of opening a web page, this builds a prefilled fax-to-mail message for the
        /// parsed number through CreateMailFax.
        /// </summary>
        public void onFaxToMailButtonClick(IRibbonControl control)
        {
            if (PermissionValid(19))
            {
                String selNum = ThisAddIn.mainClassref.ParseNumber(control.Tag);
                CreateMailFax(selNum);
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }


        #region press

        /// <summary>
        /// Bit 0 gives mask 2^0 = 1, so this needs the lowest permission bit. The personal numbers
        /// button below uses the same bit.
        /// </summary>
        public void PersonalSettingsButtonClick(IRibbonControl control)
        {
            if (PermissionValid(0))
            {
                OpenUrl("VSPersonalSettings&action=mySettings");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

        }

        public void PersonalNumbersButtonClick(IRibbonControl control)
        {
            if (PermissionValid(0))
            {
                OpenUrl("VSMobility&action=VSMobiPersonalNumbers");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

        }


        /// <summary>
        /// Opens the fax module's fetch view, which the ribbon labels "Report", behind the same bit
        /// 19 as the other fax actions.
        /// </summary>
        public void FaxReportButtonClick(IRibbonControl control)
        {
            if (PermissionValid(19))
            {
                OpenUrl("VSFAX&action=fetch");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
           
          
        }

        public void FaxSendButtonClick(IRibbonControl control)
        {
            if (PermissionValid(19))
            {
                OpenUrl("VSFAX&action=sendFax");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
           

            
        }
        /// <summary>
        /// Passes an empty number, so the new mail is addressed only to "@" plus the fax domain,
        /// and the user fills in the number part.
        /// </summary>
        public void FaxToMailButtonClick(IRibbonControl control)
        {
            if (PermissionValid(19))
            {
                CreateMailFax("");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }


            
        }

        /// <summary>
        /// Outgoing and incoming SMS reports check bit 17 (mask 131072), not bit 16, which is the
        /// one used for sending.
        /// </summary>
        public void SmsReportOutButtonClick(IRibbonControl control)
        {
            if (PermissionValid(17))
            {
                OpenUrl("VSSMS&action=readSMSOut");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
           
            
        }
        public void SmsReportInButtonClick(IRibbonControl control)
        {
            if (PermissionValid(17))
            {
                OpenUrl("VSSMS&action=readSMSIn");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
           

            
        }

        public void SmsSendButtonClick(IRibbonControl control)
        {
            if (PermissionValid(16))
            {
                OpenUrl("VSSMS&action=sendSMS");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }


        }

        /// <summary>
        /// The mobility pages check the user's mobility flag through UserMobilityActive instead of
        /// a permission bit. That means two web-service calls per click, and any service error
        /// makes them show the not-permitted message.
        /// </summary>
        public void MobilityGroupsButtonClick(IRibbonControl control)
        {
            if (UserMobilityActive())
            {
                OpenUrl("VSMobility&action=VSMobiContacts");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

            
        }

        public void MobilityRulesButtonClick(IRibbonControl control)
        {
            if (UserMobilityActive())
            {
                OpenUrl("VSMobility&action=fetch");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

            
        }

        public void MobilitySchedulingButtonClick(IRibbonControl control)
        {
            if (UserMobilityActive())
            {

                OpenUrl("VSMobility&action=VSMobiScheduling");
            }
            else
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

            
        }

        /// <summary>
        /// Shows the sync form kept on mainClassref. The same instance is reused on every click,
        /// not a new one.
        /// </summary>
        public void SyncButtonClick(IRibbonControl control)
        {
            ThisAddIn.mainClassref.sincroForm.Show();
        }

        /// <summary>
        /// The recordings list uses bit 20, the same bit as call recording. The refusal text comes
        /// from this instance's resMan, while the other handlers use mainClassref.resMan.
        /// </summary>
        public void RecordsListButtonClick(IRibbonControl control)
        {
            if (PermissionValid(20))
            {
                OpenUrl("VSMonitManagement&action=fetch");
            }
            else
            {
                MessageBox.Show(this.resMan.GetString("NotPermission"), "Outlook Addin",
                                        MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Sends a chat command to mainClassref.sendCommand. The tag set by get_im_menu becomes the
        /// jabberid element, for example tag T gives
        /// "&lt;command&gt;&lt;type&gt;chat&lt;/type&gt;&lt;jabberid&gt;T&lt;/jabberid&gt;&lt;/command&gt;".
        /// The tag is concatenated as-is.
        /// </summary>
        public void onIMButtonClick(IRibbonControl control)
        {

            string xml = "<command>";
            xml += "<type>chat</type>";
            xml += @"<jabberid>" + control.Tag.ToString() + "</jabberid>";
            xml += "</command>";


            ThisAddIn.mainClassref.sendCommand(xml);
           
        }

        #endregion




        /// <summary>
        /// True only when getUserMobility returns exactly 1 for the user id resolved from the
        /// current token. Any other value, or any exception from either service call, gives false,
        /// and an exception is also logged. GetToken is called twice, once for each service.
        /// </summary>
        public bool UserMobilityActive()
        {
            try
            {
                WSVoiSmartDll.PBX.Mobility mobilityWS = new WSVoiSmartDll.PBX.Mobility(Settings.Instance.IP);
                WSVoiSmartDll.Common.Users userWS = new WSVoiSmartDll.Common.Users(Settings.Instance.IP);

                int userId = userWS.GetUserId(ThisAddIn.mainClassref.GetToken());
                int result = mobilityWS.getUserMobility(ThisAddIn.mainClassref.GetToken(), userId);

                if (result == 1)
                    return true;
                else
                    return false;
            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("UserMobility: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens a new appointment whose body holds the conference instructions. It gets a separate
        /// Application object through ApplicationClass rather than using olApplication.
        /// Display(true) is modal, so the ribbon callback blocks until the user closes the
        /// appointment. Errors are only logged, with no message to the user.
        /// </summary>
        public void ConferenceButtonClick(IRibbonControl control)
        {

            try
            {
                Microsoft.Office.Interop.Outlook.Application outlookApplication = new Microsoft.Office.Interop.Outlook.ApplicationClass();

                Microsoft.Office.Interop.Outlook.AppointmentItem appointment = (Microsoft.Office.Interop.Outlook.AppointmentItem)
                    outlookApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem);

                appointment.Body = resMan.GetString("ConferenceInstruction");

                appointment.Display(true); 
            }
            catch (System.Exception e)
            {
				ThisAddIn.mainClassref.log.WriteToLog("ConferenceButtonClick: " + e.Message);
            }
        }

        /// <summary>
        /// Opens the info form without blocking. Errors are logged only, unlike ConfigButtonClick,
        /// which also shows them.
        /// </summary>
        public void InfoButtonClick(IRibbonControl control)
        {
            try
            {
                InfoForm infoForm = new InfoForm();
                infoForm.Show();
            }
            catch (System.Exception e)
            {
				ThisAddIn.mainClassref.log.WriteToLog("InfoButtonClick: " + e.Message);
            }

        }

        /// <summary>
        /// Context-menu copy of OnMyButtonClick. In its Selection branch a multi-item selection
        /// adds nothing after the header, whereas OnMyButtonClick shows the count.
        /// </summary>
        public void ContextMenuButtonClick(IRibbonControl control)
        {
            string msg = String.Empty;

            if (control.Context is Microsoft.Office.Interop.Outlook.AttachmentSelection)
            {
                msg = "Context=AttachmentSelection\n";

                Microsoft.Office.Interop.Outlook.AttachmentSelection sel = control.Context as Microsoft.Office.Interop.Outlook.AttachmentSelection;

                foreach (Microsoft.Office.Interop.Outlook.Attachment att in sel)
                {
                    msg += att.DisplayName + "\n";
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Folder)
            {
                msg = "Context=Folder\n";
                Microsoft.Office.Interop.Outlook.Folder folder = control.Context as Microsoft.Office.Interop.Outlook.Folder;

                msg += folder.Name;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Selection)
            {
                msg = "Context=Selection\n";


                Microsoft.Office.Interop.Outlook.Selection sel = control.Context as Microsoft.Office.Interop.Outlook.Selection;
                if (sel.Count == 1)
                {

                    OutlookItem item = new OutlookItem(sel[1]);

                    Microsoft.Office.Interop.Outlook.ContactItem citem;

                    // item is the OutlookItem wrapper, so this test depends on that wrapper's
                    // type, not on the selected COM object, and citem is not read afterwards.
                    if (item is Microsoft.Office.Interop.Outlook.ContactItem)
                    {
                        citem = item as Microsoft.Office.Interop.Outlook.ContactItem;
                    }


                    msg += item.Subject + "\n" + item.LastModificationTime;
                }


            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.OutlookBarShortcut)
            {
                msg = "Context=OutlookBarShortcut\n";
                Microsoft.Office.Interop.Outlook.OutlookBarShortcut shortcut = control.Context as Microsoft.Office.Interop.Outlook.OutlookBarShortcut;
                msg += shortcut.Name;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Store)
            {
                msg = "Context=Store\n";
                Microsoft.Office.Interop.Outlook.Store s = control.Context as Microsoft.Office.Interop.Outlook.Store;
                msg += s.DisplayName;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.View)
            {
                msg = "Context=View\n";
                Microsoft.Office.Interop.Outlook.View v = control.Context as Microsoft.Office.Interop.Outlook.View;
                msg += v.Name;
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Inspector)
            {
                msg = "Context=Inspector\n";
                Microsoft.Office.Interop.Outlook.Inspector ins = control.Context as Microsoft.Office.Interop.Outlook.Inspector;

                if (ins.AttachmentSelection.Count >= 1)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Attachment att in ins.AttachmentSelection)
                    {
                        msg += att.DisplayName + "\n";
                    }
                }
                else
                {
                    OutlookItem item = new OutlookItem(ins.CurrentItem);
                    msg += item.Subject;
                }

            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.Explorer)
            {
                msg = "Context=Explorer\n";

                Microsoft.Office.Interop.Outlook.Explorer ex = control.Context as Microsoft.Office.Interop.Outlook.Explorer;

                if (ex.AttachmentSelection.Count >= 1)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Attachment att in ex.AttachmentSelection)
                    {
                        msg += att.DisplayName + "\n";
                    }
                }
                else
                {
                    Microsoft.Office.Interop.Outlook.Selection sel = ex.Selection;
                    if (sel.Count == 1)
                    {

                        OutlookItem item = new OutlookItem(sel[1]);


                        msg += item.Subject + "\n" + item.LastModificationTime;

                    }
                    else
                    {
                        msg += "Multiple Selection Count=" + sel.Count;
                    }
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.NavigationGroup)
            {
                msg = "Context=NavigationGroup\n";
                Microsoft.Office.Interop.Outlook.NavigationGroup navGroup = control.Context as Microsoft.Office.Interop.Outlook.NavigationGroup;
                msg += navGroup.Name;
            }
            else if (control.Context is Microsoft.Office.Core.IMsoContactCard)
            {
                msg = "Context=IMsoContactCard\n";
                Microsoft.Office.Core.IMsoContactCard contactCard = control.Context as Microsoft.Office.Core.IMsoContactCard;

                if (contactCard.AddressType == Microsoft.Office.Core.MsoContactCardAddressType.msoContactCardAddressTypeOutlook)
                {
                    Outlook.AddressEntry ent = Globals.ThisAddIn.Application.Session.GetAddressEntryFromID(contactCard.Address);

                    if (ent != null)
                    {
                        msg += ent.Name;
                    }
                }
            }
            else if (control.Context is Microsoft.Office.Interop.Outlook.NavigationModule)
            {
                msg = "Context=NavigationModule";

            }
            else if (control.Context == null)
            {
                msg = "Context=Null";
            }
            else
            {
                msg = "Context=Unknown";
            }

            MessageBox.Show(msg, "RibbonXOutlook14AddinCS",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void CreateMailFax(string num)
        {
            try
            {

                string faxDomain = GetDomainFax();
                string pwd = Settings.Instance.PasswordFaxToMail;

                Microsoft.Office.Interop.Outlook.MailItem faxMail = (Microsoft.Office.Interop.Outlook.MailItem)
                    ThisAddIn.mainClassref.Application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);

                faxMail.To = num + "@" + faxDomain;

                string comment_object = "/*" + resMan.GetString("ObjDesc") + "*/";
                string comment_user = "/*" + resMan.GetString("UserDesc") + "*/";
                string comment_pwd = "/*" + resMan.GetString("PwdDesc") + "*/";
                string comment_bdy = "/*" + resMan.GetString("BodyDesc") + "*/";

                faxMail.Body = resMan.GetString("MailDescription") + "\n\n"
                    + comment_object + "\n\nobj:\n\n"
                    + comment_user + "\n\nusr:" + Settings.Instance.Username + "\n\n"
                    + comment_pwd + "\n\npwd:" + pwd + "\n\nbdy:\n"
                    + comment_bdy;

                faxMail.Display(true);
            }
            catch (System.Exception e)
            {
				ThisAddIn.mainClassref.log.WriteToLog("CreateMailFax: " + e.Message);
				
            }

        }

        /// <summary>
        /// Asks the web service for the fax mail domain with the current token, on a new client
        /// each time. Any failure is logged and returns an empty string, so CreateMailFax still
        /// opens a mail.
        /// </summary>
        private string GetDomainFax()
        {
            try
            {

                WSVoiSmartDll.Common.Generic genericObj = new WSVoiSmartDll.Common.Generic(Settings.Instance.IP);

                return genericObj.GetEmailFaxDomain(ThisAddIn.mainClassref.GetToken());

            }
            catch (System.Exception e)
            {
				ThisAddIn.mainClassref.log.WriteToLog("GetDomainFax: " + e.Message);

               
                return "";
            }
        }


        /// <summary>
        /// Fetches the user's permission flags from the web service on every call and tests one bit
        /// by index. The index becomes a mask through Math.Pow, for example 19 gives 524288. The
        /// test passes when every mask bit is set in the flags. With flags 589824 (524288 + 65536),
        /// bits 19 and 16 pass and bit 17 fails. Any exception returns false, so an unreachable
        /// server looks like a refused permission to the callers.
        /// </summary>
        public bool PermissionValid(int bit)
        {
            try
            {

                WSVoiSmartDll.Common.Users userObj = new WSVoiSmartDll.Common.Users(Settings.Instance.IP);

                int PermFlags = userObj.getUserPerms(ThisAddIn.mainClassref.GetToken());

                bit = (int)Math.Pow(2, bit);

                if ((PermFlags & bit) == bit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("PermissionValid: " + e.Message);
                return false;
            }

        }

        /// <summary>
        /// Does nothing unless the license is active, and then gives no message. Otherwise it
        /// builds an https URL to start.php on the configured host. The username and password are
        /// escaped with EscapeDataString, but UrlModule is appended raw, so its own &amp; parts
        /// become separate query parameters: "VSSMS&amp;action=sendSMS" yields MID=VSSMS and
        /// action=sendSMS. The URL is loaded into the web control and the task pane is made
        /// visible.
        /// </summary>
        private void OpenUrl(string UrlModule)
        {
            if (ThisAddIn.mainClassref.licenseActive)
            {

                String url = @"https://" + Settings.Instance.IP + @"/start.php?auth_username=" + Uri.EscapeDataString(Settings.Instance.Username) + @"&auth_password=" + Uri.EscapeDataString(Settings.Instance.Password) + @"&skin=outlook&MID=" + UrlModule;

                ThisAddIn.mainClassref.webUserControl.setUrl(url, "");
                ThisAddIn.mainClassref.myCustomTaskPane.Visible = true;
            }
        }

        #endregion

        /// <summary>
        /// Converts an icon to a picture object usable by ribbon callbacks.
        /// </summary>
        /// <param name="img">.NET icon to convert.</param>
        /// <returns>The converted picture, or null on failure.</returns>
        internal static stdole.IPictureDisp getImage(Icon img)
        {
            // Returns null when conversion fails, after showing a message box. The ribbon then
            // shows the control without an image.
            stdole.IPictureDisp stdPicture = null;
            try
            {

                // Adding the Icon to an ImageList turns it into an Image that ConvertImage.Convert
                // can take. The list's default ImageSize is 16x16, so Images[0] comes back at that
                // size: a 32x32 icon becomes a 16x16 picture. Disposing the list afterwards
                // releases its handle. The picture returned from Convert is what the ribbon keeps.
                ImageList imgList = new ImageList();
                imgList.Images.Add(img);
                stdPicture = ConvertImage.Convert(imgList.Images[0]);
                imgList.Dispose();

            }
            catch (System.Exception e)
            {
                MessageBox.Show("ThisAddIn stdole.IPictureDisp getImage(Icon img) " + e.Message);

            }
            return stdPicture;
        }

        internal static stdole.IPictureDisp getImage(Image img)
        {
            // Same path as the Icon overload. Bitmaps and GIFs of any size are also scaled to the
            // ImageList default of 16x16 before conversion, and a failure shows a message box and
            // returns null.
            stdole.IPictureDisp stdPicture = null;
            try
            {

                ImageList imgList = new ImageList();
                imgList.Images.Add(img);
                stdPicture = ConvertImage.Convert(imgList.Images[0]);
                imgList.Dispose();
            }
            catch (System.Exception e)
            {
                MessageBox.Show("ThisAddIn stdole.IPictureDisp getImage(Image img) " + e.Message);
            }
            return stdPicture;
        }

        /// <summary>
        /// Reads in a resource file as a string.
        /// </summary>
        /// <param name="resourceName">The name of the resource file.</param>
        /// <returns>The contents of the resource file as a string.</returns>
        private static string GetResourceText(string resourceName)
        {

            // Scans the manifest resource names and opens the first one that matches, ignoring
            // case. If nothing matches the loop ends and the method returns null rather than an
            // empty string.
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Disposing the StreamReader also closes the manifest stream. The whole
                    // resource is read as text with the reader's default encoding detection.
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Subclasses AxHost only to reach its protected static GetIPictureDispFromPicture, which
        /// turns a System.Drawing.Image into the OLE picture type that ribbon image callbacks
        /// return. The private constructor, passing a null class id to the base, means no instance
        /// can be created. Convert is the only entry point.
        /// </summary>
        public sealed class ConvertImage : System.Windows.Forms.AxHost
        {
            private ConvertImage()
                : base(null)
            {
            }

            /// <summary>
            /// Callers pass images already scaled by ImageList. The cast is needed because
            /// GetIPictureDispFromPicture returns object.
            /// </summary>
            public static stdole.IPictureDisp Convert(System.Drawing.Image image)
            {
                return (stdole.IPictureDisp)System.Windows.Forms.AxHost.GetIPictureDispFromPicture(image);
            }
        }


    }
}
