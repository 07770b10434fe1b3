/*
 * Shows a small semi-transparent window at the right edge of the primary screen, 50 pixels above
 * the bottom, with a dot animation that runs until the shared syncMsgClose flag is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanvoRix
{
    public partial class SyncMessageForm : Form
    {
        int x = 0;
        int y = 0;
        int offset = 50;

        public SyncMessageForm()
        {
            InitializeComponent();
            this.Icon = new Icon(ThisAddIn.mainClassref.pathCompanyIcon);

            Screen myScreen = Screen.PrimaryScreen;
            this.x = myScreen.Bounds.Width - this.Width;
            this.y = myScreen.Bounds.Height - this.Height - this.offset ;
            this.Location = new System.Drawing.Point(this.x, this.y);
            timerLabel.Start();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        private void timerLabel_Tick(object sender, EventArgs e)
        {
            this.labelpoints.Text += ". ";
            // Each 250 ms tick adds a dot and clears the line after six. The same tick polls the
            // flag to close the form.
            if (labelpoints.Text.Contains(". . . . . ."))
            {
                labelpoints.Text = "";
            }
            if (ThisAddIn.mainClassref.syncMsgClose)
            {
                this.Close();
            }
        }

    }
}
