/*
 * Gives typed access to the add-in's Outlook form regions: each property asks this read-only
 * collection for the first region of its type through FindFirst and returns that result unchanged.
 */
using System.Windows.Forms;

using Microsoft.Office.Interop.Outlook;
using VSUtilityDll;
using VSUtilityDll.Language;
using VSUtilityDll.Log;
using LanvoRix.Properties;


using Office = Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;
using UpdateWinApps;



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
