using System;
using Outlook = Microsoft.Office.Interop.Outlook;
using LanvoRix;

namespace LanvoRix
{
    #region OutlookInspector class
    /// <summary>
    /// Represents an instance of Outlook Inspector window wrapper.
    /// </summary>
    internal class OutlookInspector
    {
        private Outlook.Inspector m_Window;

        // stato del pulsante di registrazione della chiamata ("Start" / "Stop")
        private string m_RecStatus = "Start";

        public event EventHandler Close;

        public event EventHandler<InvalidateEventArgs> InvalidateControl;
        // gli stessi argomenti della finestra explorer
        public class InvalidateEventArgs : OutlookExplorer.InvalidateEventArgs
        {
            public InvalidateEventArgs(string controlID) : base(controlID)
            {
            }
        };

        public OutlookInspector(Outlook.Inspector inspector)
        {
            m_Window = inspector;
            // aggancio l'evento di chiusura della finestra
            ((Outlook.InspectorEvents_10_Event)m_Window).Close += new Outlook.InspectorEvents_10_CloseEventHandler(OutlookInspectorWindow_Close);
        }

        private void OutlookInspectorWindow_Close()
        {
            // The guard allows a repeated close call without touching a released window.
            if (m_Window != null)
            {
                ((Outlook.InspectorEvents_10_Event)m_Window).Close -= new Outlook.InspectorEvents_10_CloseEventHandler(OutlookInspectorWindow_Close);
            }
            m_Window = null;

            // Close is raised after m_Window is cleared, so handlers see Window and CurrentItem as
            // null.
            if (Close != null)
                Close(this, EventArgs.Empty);
        }

        internal void RaiseInvalidateControl(string controlID)
        {
            if (InvalidateControl != null)
                InvalidateControl(this, new InvalidateEventArgs(controlID));
        }

        /// <summary>
        /// Any string is accepted here; the wrapper starts at "Start".
        /// </summary>
        public string RecStatus
        {
            get { return m_RecStatus; }
            set { m_RecStatus = value; }
        }

        #region  Wrapper for Outlook.Inspector
        internal Outlook.Inspector Window
        {
            get { return m_Window; }
        }

        /// <summary>
        /// Contatto aperto nella finestra, null se l'elemento non è un contatto
        /// </summary>
        internal Outlook.ContactItem CurrentItem
        {
            // This is null both after the window closes and when the open item is not a contact.
            get { return m_Window == null ? null : m_Window.CurrentItem as Outlook.ContactItem; }
        }
        #endregion
    }
    #endregion
}
