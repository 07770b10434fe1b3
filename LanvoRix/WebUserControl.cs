/*
 * Hosts a docked WebBrowser and navigates it to a given address, logging the error instead of
 * throwing when navigation fails.
 */
using System;
using System.Windows.Forms;
using LanvoRix;

namespace LanvoRix
{
    public partial class WebUserControl : UserControl
    {
        public WebUserControl()
        {
            InitializeComponent();
        }

        public void setUrl(string url, string module = "")
        {
            try
            {
                // Constructing the Uri throws on a malformed address, so navigation is skipped and
                // the message is logged.
                var uri = new Uri(url);
                webBrowser.Navigate(url);
            }
            catch (Exception ex)
            {
                ThisAddIn.mainClassref.log.WriteToLog("Web Control set url: " + ex.Message);
            }   
        }
    }
}
