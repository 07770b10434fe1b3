/*
 * Loads the stored settings into the controls when the form is built, then checks and writes them
 * back when OK is pressed. The save path stores the values in the shared Settings.Instance, copies
 * the connection fields into mainClass.config and reconnects mainClass.monitor. It then turns the
 * connect result into either closing the form or a warning. It needs ThisAddIn.mainClassref to be
 * set before the form is created.
 */
using System;
using System.Windows.Forms;

namespace LanvoRix
{
    /// <summary>
    /// Finestra di configurazione: connessione al PBX, notifiche e prefissi
    /// </summary>
    public partial class ConfigForm : Form
    {
        public ConfigForm()
        {
            InitializeComponent();
            ThisAddIn mainClass = ThisAddIn.mainClassref;
            this.Icon = new System.Drawing.Icon(mainClass.pathCompanyIcon);
            this.Text = mainClass.company + " Outlook Addin - " + mainClass.resMan.GetString("Settings");
            Userlabel.Text = mainClass.resMan.GetString("User");

            // carico i valori salvati
            IPtextBox.Text = Settings.Instance.IP;
            PorttextBox.Text = Settings.Instance.Port;
            UsertextBox.Text = Settings.Instance.Username;
            PasswordtextBox.Text = Settings.Instance.Password;
            // Index 1 matches "EN" in the combo's item order, and any other stored value selects
            // index 0 ("IT"). A null Language would throw here.
            LanguagecomboBox.SelectedIndex = Settings.Instance.Language.Equals("EN") ? 1 : 0;
            PrefixtextBox.Text = Settings.Instance.Prefix;
            PrefixIntltextBox.Text = Settings.Instance.PrefixInternational;
            FaxPasswordtextBox.Text = Settings.Instance.PasswordFaxToMail;
            NotifyCallcheckBox.Checked = Settings.Instance.NotifyCall;
            NotifyInternalCallcheckBox.Checked = Settings.Instance.NotifyInternalCall;
            NotifyCallInDiarycheckBox.Checked = Settings.Instance.NotifyCallInDiary;
            AutomaticOpenContactcheckBox.Checked = Settings.Instance.AutomaticOpenContact;
            PopupCallcheckBox.Checked = Settings.Instance.popupCall;
        }

        private void Savebutton_Click(object sender, EventArgs e)
        {
            ThisAddIn mainClass = ThisAddIn.mainClassref;
            string caption = mainClass.company + " Outlook Addin";
            int port;
            // The port is only checked for parsing as an Int32 after trimming, and is then stored
            // as text. " 5060 " passes, "50a0" fails, and "-1" also passes.
            if (IPtextBox.Text.Trim().Equals("") || !Int32.TryParse(PorttextBox.Text.Trim(), out port))
            {
                MessageBox.Show(mainClass.resMan.GetString("IpPortError"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Settings.Instance.IP = IPtextBox.Text.Trim();
                Settings.Instance.Port = PorttextBox.Text.Trim();
                Settings.Instance.Username = UsertextBox.Text.Trim();
                // Passwords are stored untrimmed, so leading or trailing spaces are kept, unlike
                // the user name and IP.
                Settings.Instance.Password = PasswordtextBox.Text;
                Settings.Instance.Language = LanguagecomboBox.SelectedIndex == 1 ? "EN" : "IT";
                Settings.Instance.Prefix = PrefixtextBox.Text.Trim();
                Settings.Instance.PrefixInternational = PrefixIntltextBox.Text.Trim();
                Settings.Instance.PasswordFaxToMail = FaxPasswordtextBox.Text;
                Settings.Instance.NotifyCall = NotifyCallcheckBox.Checked;
                Settings.Instance.NotifyInternalCall = NotifyInternalCallcheckBox.Checked;
                Settings.Instance.NotifyCallInDiary = NotifyCallInDiarycheckBox.Checked;
                Settings.Instance.AutomaticOpenContact = AutomaticOpenContactcheckBox.Checked;
                Settings.Instance.popupCall = PopupCallcheckBox.Checked;
                // Settings are saved before connecting, so they persist even when the connection
                // below fails.
                Settings.Instance.Save();

                // riconnetto il monitor con la nuova configurazione
                bool wasConnected = mainClass.monitor.Connected;
                // Only the four connection fields go into the monitor's config; the other settings
                // are not copied.
                mainClass.config.IP = Settings.Instance.IP;
                mainClass.config.Port = Settings.Instance.Port;
                mainClass.config.Username = Settings.Instance.Username;
                mainClass.config.Password = Settings.Instance.Password;

                this.Cursor = Cursors.WaitCursor;
                if (wasConnected)
                    mainClass.monitor.Disconnect();
                // Connect is attempted even when the monitor was not connected before.
                int result = mainClass.monitor.Connect();
                this.Cursor = Cursors.Arrow;

                // Result 0 also needs Connected to be true, so 0 with Connected false falls to the
                // generic message. InitAddin runs only when the monitor was not connected before.
                if (result == 0 && mainClass.monitor.Connected)
                {
                    // l'addin non era partito perchè non connesso: lo inizializzo ora
                    if (!wasConnected)
                        mainClass.InitAddin();
                    // On every failure branch the form stays open, so the user can correct the
                    // values.
                    this.Close();
                }
                else if (result == 2)
                    MessageBox.Show(mainClass.resMan.GetString("UserPwdError"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (result == -1)
                    MessageBox.Show(mainClass.resMan.GetString("IpPortError"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show(mainClass.resMan.GetString("NotConnectMsg"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // The cursor is restored here because an exception can skip the reset after
                // Connect.
                this.Cursor = Cursors.Arrow;
                mainClass.log.WriteToLog("ConfigForm Save: " + ex.Message);
                MessageBox.Show(mainClass.resMan.GetString("NotConnectMsg"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Cancelbutton_Click(object sender, EventArgs e)
        {
            // Settings are written only on OK, so closing here discards the edits.
            this.Close();
        }
    }
}
