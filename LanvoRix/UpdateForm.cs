/*
 * Shows the user an available update and, on request, runs it through UpdateApps with the download
 * URL passed in. The constructor stores the URL and version, loads the window icon and the logo
 * from the add-in's file paths, and makes notviewcheckBox visible when viewLabel is true. Every
 * way of closing the form, including after a successful update or through button2, passes through
 * UpdateForm_FormClosing, which stores the viewUpdateForm flag only if that checkbox is visible.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LanvoRix.Properties;
using UpdateWinApps;

namespace LanvoRix
{
    public partial class UpdateForm : Form
    {
        private string urlDownload = "";
        private string newVersion = "";

        public UpdateForm(string url, string version, bool viewLabel)
        {
            InitializeComponent();
            ThisAddIn mainClass = ThisAddIn.mainClassref;
            // Both images are read from files at run time, so a missing icon or logo file makes
            // the constructor throw before the form is shown.
            this.Icon = new System.Drawing.Icon(mainClass.pathCompanyIcon);
            pictureBox2.Image = Image.FromFile(mainClass.pathImages + @"\logoCompany.gif");
            
            urlDownload = url;
            newVersion = version;
            versionlabel.Text = newVersion;
            // The checkbox is only ever made visible here; FormClosing uses this visibility to
            // decide whether to store the flag.
            if (viewLabel)
            {
                notviewcheckBox.Visible = true;
            }
            // cambio colore in base all'operatore installato
            if (mainClass.company.Equals("Seltanor"))
            {
                this.label1.ForeColor = Color.Orange;
                this.label2.ForeColor = Color.Orange;
                this.label3.ForeColor = Color.Orange;
                this.versionlabel.ForeColor = Color.Orange;
                this.notviewcheckBox.ForeColor = Color.Orange;
                this.button1.ForeColor = Color.Orange;
                this.button2.ForeColor = Color.Orange;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // inizio aggiornamento
            try
            {
                UpdateApps updateApps = new UpdateWinApps.UpdateApps();
                // The notice must be dismissed before the update starts, and since it offers only
                // OK it cannot cancel the update.
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("RebootMsg"), "LanvaVo Outlook Plugin", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Cursor = Cursors.WaitCursor;
                updateApps.UpdateApplication(urlDownload, ThisAddIn.mainClassref.nameApplication);
                this.Cursor = Cursors.Arrow;
                this.Close();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, the cursor is restored, and the form
                // stays open so the user can try again or close it.
                ThisAddIn.mainClassref.log.WriteToLog("UpdateForm: " + ex.Message);
                this.Cursor = Cursors.Arrow;
                MessageBox.Show(ex.Message, "LanvaVo Outlook Plugin", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void versionlabel_Click(object sender, EventArgs e)
        {

        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {

        }

        private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the checkbox is hidden, the user was not offered the choice, so the stored
            // viewUpdateForm value is left unchanged.
            if (notviewcheckBox.Visible)
            {
                if (notviewcheckBox.Checked)
                {
                    Settings.Instance.viewUpdateForm = false;
                }
                else
                {
                    Settings.Instance.viewUpdateForm = true;
                }
                Properties.Settings.Default.Save();
            }
        }
    }
}
