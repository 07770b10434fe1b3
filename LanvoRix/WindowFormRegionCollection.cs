using System.Windows.Forms;

using Microsoft.Office.Interop.Outlook;
using VSUtilityDll;
using VSUtilityDll.Language;
using VSUtilityDll.Log;
using LanvoRix.Properties;


using Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;
using UpdateWinApps;


using LanvoRix.Properties;

namespace LanvoRix
{
    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class WindowFormRegionCollection :
        Microsoft.Office.Tools.Outlook.FormRegionReadOnlyCollection
    {
        internal ConferenceRegion FormRegion1
        {
            get { return this.FindFirst<ConferenceRegion>(); }
        }
        internal ContactFormRegion ContactFormRegion
        {
            get { return this.FindFirst<ContactFormRegion>(); }
        }
    }
}
