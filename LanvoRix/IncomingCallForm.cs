/*
 * Shows a borderless, semi-transparent popup near the bottom-right corner of the primary screen
 * announcing an incoming call, and fades it out unless the mouse is over it. The constructor
 * stores either a known Outlook contact or the raw caller number. Clicking the message then opens
 * that contact or, for an unknown caller, reveals a panel for picking a contacts folder and a
 * number type. The button on that panel passes the stored number and both selections to
 * CreateContact, which adds the contact in Outlook. Fading, hovering and the new-contact panel all
 * act on the shared timerClose and the form Opacity.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace LanvoRix
{
    public partial class IncomingCallForm : Form
    {
        int x = 0;
        int y = 0;
        /// <summary>
        /// Gap in pixels kept between the popup and the right and bottom edges of the screen.
        /// </summary>
        int offset = 50;
        /// <summary>
        /// Set only for a known caller; whether it is null decides every later choice between
        /// opening a contact and offering to create one.
        /// </summary>
        Outlook.ContactItem contactItem;
        /// <summary>
        /// Stored only for an unknown caller and later written into the new contact.
        /// </summary>
        string CallerNumber = "";
        Outlook.Application outlookObj = new Outlook.Application();

        public IncomingCallForm(Outlook.ContactItem contact, string message, string number )
        {
            InitializeComponent();
            Screen myScreen = Screen.PrimaryScreen;
            // For example, a 1920x1080 screen and a 300x150 form give x = 1920 - 300 - 50 = 1570
            // and y = 1080 - 150 - 50 = 880.
            this.x = myScreen.Bounds.Width - this.Width - this.offset;
            this.y = myScreen.Bounds.Height - this.Height - this.offset;
            this.Location = new System.Drawing.Point(this.x, this.y);
            if (contact != null)
            {
                contactItem = contact;
                MessagelinkLabel.Text = message;
            }
            else
            {
                MessagelinkLabel.Text = message;
                CallerNumber = number;
            }

            // The fade starts at once; hovering the form or the link pauses it.
            this.timerClose.Start();
        }

        private void Closebutton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MessagelinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A known caller opens straight into the Outlook contact window, and the popup closes.
            if (contactItem != null)
            {
                contactItem.Display();
                this.Close();
            }
            else
            {
                Outlook.MAPIFolder defaultFolder = outlookObj.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
                // Clearing first keeps repeated clicks from adding duplicate entries.
                FoldercomboBox.Items.Clear();
                TypeNumbercomboBox.Items.Clear();
                FoldercomboBox.Text = defaultFolder.Name;
                FoldercomboBox.Items.Add(defaultFolder.Name);
                // Only direct subfolders of the default contacts folder are listed, which matches
                // the only folders CreateContact searches.
                foreach (Outlook.MAPIFolder folder in defaultFolder.Folders)
                {
                    FoldercomboBox.Items.Add(folder.Name);
                }
                // CreateContact compares the chosen text against these same resource strings, so
                // the labels here and there must stay identical.
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("BusinessTelephoneNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("HomeTelephoneNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("MobileTelephoneNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("CompanyMainTelephoneNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("BusinessFaxNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("HomeFaxNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("OtherTelephoneNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("Business2TelephoneNumber"));
                TypeNumbercomboBox.Items.Add(ThisAddIn.mainClassref.resMan.GetString("Home2TelephoneNumber"));
                TypeNumbercomboBox.Text = ThisAddIn.mainClassref.resMan.GetString("BusinessTelephoneNumber");
                groupBoxNewContact.Visible = true;
                this.Opacity = 1;
                // With the leave handlers detached and the timer stopped, the panel no longer
                // fades or drops back to 0.8 opacity while the user fills it in.
                MessagelinkLabel.MouseLeave -= MessagelinkLabel_MouseLeave;
                this.MouseLeave -= IncomingCallForm_MouseLeave;
                this.timerClose.Stop();
            }
                     
        }

        private void toolTip1_Popup(object sender, PopupEventArgs e)
        {
            Control currentCtrl = e.AssociatedControl;
            // The tooltip text is replaced only for an unknown caller, since only then does
            // clicking lead to contact creation.
            if (contactItem == null)
                toolTip1.SetToolTip(currentCtrl, "Associa numero a nuovo contatto");
        }

        private void MessagelinkLabel_MouseEnter(object sender, EventArgs e)
        {
            // Pausing here and in the form's MouseEnter keeps the popup visible and fully opaque
            // for as long as the pointer is over it.
            this.timerClose.Stop();
            MessagelinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
            this.Opacity = 1;
        }

        private void IncomingCallForm_MouseEnter(object sender, EventArgs e)
        {
            this.timerClose.Stop();
            this.Opacity = 1;
            
        }

        private void IncomingCallForm_MouseLeave(object sender, EventArgs e)
        {
            // Restarting resumes the fade from 0.8, not from the partly faded value.
            this.timerClose.Start();
            this.Opacity = 0.8;
        }

        private void MessagelinkLabel_MouseLeave(object sender, EventArgs e)
        {
            this.timerClose.Start();
            MessagelinkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            // Each 250 ms tick lowers opacity by 0.025, so a fade from 0.8 takes about 32 ticks,
            // roughly 8 seconds.
            this.Opacity -= 0.025;
            if (this.Opacity == 0)
            {
                this.timerClose.Stop();
                this.Close();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            CreateContact(CallerNumber, TypeNumbercomboBox.Text, FoldercomboBox.Text);
        }

        private void CreateContact(string number, string typenumber, string folderName)
        {
            try
            {
                    Outlook.MAPIFolder defaultFolder = outlookObj.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
                    Outlook.MAPIFolder MyFolder=null;
                    if (!folderName.Equals(defaultFolder.Name))
                    {
                        // If several subfolders share the name, the last one enumerated wins.
                        foreach (Outlook.MAPIFolder folder in defaultFolder.Folders)
                        {
                            if (folder.Name == folderName)
                                MyFolder = folder;
                        }
                    }
                    else
                    {
                        MyFolder = defaultFolder;
                    }
                    // An unmatched name, including text typed freely into the combo box, ends here
                    // and is reported by the catch below.
                    if (MyFolder == null)
                        throw new Exception("La cartella " + folderName + " non esiste");
                    // The number goes into the field whose localized label equals typenumber; if
                    // no label matches, the business telephone field is used.
                    Outlook.ContactItem newContact = (Outlook.ContactItem)MyFolder.Items.Add(Outlook.OlItemType.olContactItem);

                    //assegna numero
                    if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("BusinessTelephoneNumber")))
                        newContact.BusinessTelephoneNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("HomeTelephoneNumber")))
                        newContact.HomeTelephoneNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("MobileTelephoneNumber")))
                        newContact.MobileTelephoneNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("CompanyMainTelephoneNumber")))
                        newContact.CompanyMainTelephoneNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("BusinessFaxNumber")))
                        newContact.BusinessFaxNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("HomeFaxNumber")))
                        newContact.HomeFaxNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("OtherTelephoneNumber")))
                        newContact.OtherTelephoneNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("Business2TelephoneNumber")))
                        newContact.Business2TelephoneNumber = number;
                    else if (typenumber.Equals(ThisAddIn.mainClassref.resMan.GetString("Home2TelephoneNumber")))
                        newContact.Home2TelephoneNumber = number;
                    else
                        newContact.BusinessTelephoneNumber = number;

                    // Display(true) opens the contact modally, so the user saves or discards it
                    // before control returns here.
                    newContact.Display(true);
                
            }
            catch (Exception ex)
            {
                // Any Outlook failure, or the missing-folder exception, is logged and shown in a
                // message box instead of reaching the click handler.
                ThisAddIn.mainClassref.log.WriteToLog("CreateContact: " + ex.Message);
                MessageBox.Show(ex.Message, ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
