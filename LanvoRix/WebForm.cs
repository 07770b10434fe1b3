using System.Windows.Forms;

namespace LanvoRix
{
    /// <summary>
    /// Form principale dell'add-in: ospita le pagine web del PBX (WebUserControl)
    /// </summary>
    public partial class WebForm : Form
    {
        /// <summary>
        /// Hosts a single WebUserControl docked to fill the whole form.
        /// </summary>
        public WebForm()
        {
            InitializeComponent();
        }
    }
}
