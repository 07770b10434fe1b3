using System;
using System.Windows.Forms;

namespace LanvoRix
{
    /// <summary>
    /// Finestra informazioni: nome del prodotto e versione installata
    /// </summary>
    public partial class InfoForm : Form
    {
        public InfoForm()
        {
            InitializeComponent();
            ThisAddIn mainClass = ThisAddIn.mainClassref;
            // The icon is loaded from a file path, so a missing or unreadable file throws here.
            this.Icon = new System.Drawing.Icon(mainClass.pathCompanyIcon);
            this.Text = mainClass.company + " Outlook Addin";
            Namelabel.Text = mainClass.nameApplication;
            // versione del plugin letta dal registro di installazione
            Versionlabel.Text = "Version " + mainClass.getPluginVersion();
        }

        private void Okbutton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
