using System;
using System.Windows.Forms;

namespace LanvoRix
{
    /// <summary>
    /// Popup per chiamare il numero selezionato nel testo (click to call)
    /// </summary>
    public partial class CallForm : Form
    {
        public CallForm()
        {
            InitializeComponent();
            this.Text = ThisAddIn.mainClassref.resMan.GetString("Call");
            Callbutton.Text = ThisAddIn.mainClassref.resMan.GetString("Call");
        }

        /// <summary>
        /// Aggiorna il numero da chiamare
        /// </summary>
        public void SetNumber(string number)
        {
            NumbertextBox.Text = number;
        }

        private void Callbutton_Click(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty: nothing is called, but the popup still hides.
            string number = NumbertextBox.Text.Trim();
            if (!number.Equals(""))
            {
                ThisAddIn.mainClassref.Call(number, number);
            }
            // Hiding instead of closing keeps the instance alive for the next SetNumber call, as
            // FormClosing does.
            this.Hide();
        }

        private void CallForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // la form viene riutilizzata: la nascondo invece di chiuderla
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
