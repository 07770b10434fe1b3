using Outlook = Microsoft.Office.Interop.Outlook;

namespace LanvoRix
{
    /// <summary>
    /// Form region del contatto (esposta da WindowFormRegionCollection)
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    internal partial class ContactFormRegion : Microsoft.Office.Tools.Outlook.FormRegionControl
    {
        /// <summary>
        /// This wraps the Outlook form region it is given; Name identifies the control.
        /// </summary>
        public ContactFormRegion(Outlook.FormRegion formRegion) : base(formRegion)
        {
            this.Name = "ContactFormRegion";
        }
    }
}
