/*
 * Wraps an Outlook explorer window and, while it is open, watches text selections in Word-based
 * mail editors so that a selected phone number opens a call form. The constructor subscribes to
 * the explorer's Close event and to new inspectors. The first inspector whose WordEditor is a Word
 * document supplies the Word application, and that application's selection-change event is then
 * handled. On close the handlers are detached, Close is raised to listeners, and the window
 * reference is cleared. Selected text is trimmed and passed through the add-in's prefix and string
 * parsing. If the result is numeric and longer than two characters, it is shown in a single reused
 * CallForm.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;
using LanvoRix;
using Word = Microsoft.Office.Interop.Word;

namespace LanvoRix
{
    #region OutlookExplorer class
    /// <summary>
    /// Represents an instance of Outlook Explorer window wrapper.
    /// </summary>
    internal class OutlookExplorer
    {
        /// <summary>
        /// Set by the constructor and cleared to null once the window closes, after which Window
        /// returns null.
        /// </summary>
        private Outlook.Explorer m_Window;

        /// <summary>
        /// Raised from the explorer close handler, after the COM handlers have been detached.
        /// </summary>
        public event EventHandler Close;


        /// <summary>
        /// Raised only through RaiseInvalidateControl, with the control id carried in
        /// InvalidateEventArgs.
        /// </summary>
        public event EventHandler<InvalidateEventArgs> InvalidateControl;
        public class InvalidateEventArgs : EventArgs
        {
            private string m_ControlID;
            public InvalidateEventArgs(string controlID)
            {
                m_ControlID = controlID;
            }

            public string ControlID
            {
                get { return m_ControlID; }
            }
        };

        public OutlookExplorer(Outlook.Explorer explorer)
        {
            m_Window = explorer;
            ((Outlook.ExplorerEvents_10_Event)explorer).Close += new Outlook.ExplorerEvents_10_CloseEventHandler(OutlookExplorerWindow_Close);

            // le mail usano Word, l'editor di Outlook: popup di chiamata sul numero selezionato.
            // Ci si aggancia alla sua istanza (una per tutte le finestre) appena una finestra la apre
            m_Inspectors = ThisAddIn.mainClassref.Application.Inspectors;
            // Each wrapper adds its own handler to the shared Inspectors collection, so several
            // open explorers mean several subscriptions.
            m_Inspectors.NewInspector += new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
        }

        /// <summary>
        /// Kept so that the close handler can unsubscribe from the same collection.
        /// </summary>
        private Outlook.Inspectors m_Inspectors;
        private Word.Application m_WordApp;

        private void Inspectors_NewInspector(Outlook.Inspector inspector)
        {
            Word.Document editor = inspector.WordEditor as Word.Document;
            // Once m_WordApp is set, later inspectors skip this block, so the selection handler is
            // attached at most once per wrapper.
            if (m_WordApp == null && editor != null)
            {
                m_WordApp = editor.Application;
                m_WordApp.WindowSelectionChange += new Word.ApplicationEvents4_WindowSelectionChangeEventHandler(wordApp_WindowSelectionChange);
            }
        }

        /// <summary>
        /// The new delegate instances still remove the handlers added earlier, because delegate
        /// removal matches on target and method.
        /// </summary>
        private void OutlookExplorerWindow_Close()
        {
            ((Outlook.ExplorerEvents_10_Event)m_Window).Close -= new Outlook.ExplorerEvents_10_CloseEventHandler(OutlookExplorerWindow_Close);
            m_Inspectors.NewInspector -= new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
            if (m_WordApp != null)
                m_WordApp.WindowSelectionChange -= new Word.ApplicationEvents4_WindowSelectionChangeEventHandler(wordApp_WindowSelectionChange);
            if (Close != null)
                Close(this, EventArgs.Empty);
            // Cleared only after listeners have run, so Close handlers can still read Window.
            m_Window = null;
        }





        /// <summary>
        /// Any exception from parsing or from the form is caught and logged, so it never propagates
        /// back into Word.
        /// </summary>
        private void wordApp_WindowSelectionChange(Word.Selection Sel)
        {
            try
            {
                if (Settings.Instance.popupCall)
                {
                    String strSel = "";
                    if (Sel != null)
                    {
                        strSel = Sel.Text;
                        strSel = strSel.Trim();
                        // carico le configurazione di prefisso e andamento intl/naz
                        strSel = ThisAddIn.mainClassref.ParsePrefix(strSel);
                        // verifico se il numero inizia con "+39"
                        strSel = ThisAddIn.mainClassref.ParseString(strSel);
                        if (VSUtilityDll.Check.Regexpr.IsNumber(strSel))
                        {
                            // Short values are ignored: for example "12" shows nothing, while
                            // "123" (if numeric) opens the form.
                            if (strSel.Length > 2)
                            {
                                // The form is created lazily and then reused, so later selections
                                // update the same non-modal window.
                                if (ThisAddIn.mainClassref.callForm == null)
                                {
                                    ThisAddIn.mainClassref.callForm = new CallForm();
                                }

                                //aggiorno il numero
                                ThisAddIn.mainClassref.callForm.SetNumber(strSel);

                                //visualizzo la form in non modale
                                ThisAddIn.mainClassref.callForm.Visible = true;
                                ThisAddIn.mainClassref.callForm.Show();
                            }
                        }


                    }
                }


            }
            catch (System.Exception ex)
            {
                ThisAddIn.mainClassref.log.WriteToLog("wordApp_WindowSelectionChange: " + ex.Message);
            }

        }



        /// <summary>
        /// Creates fresh event args on each call and does nothing when no handler is attached.
        /// </summary>
        private void RaiseInvalidateControl(string controlID)
        {
            if (InvalidateControl != null)
                InvalidateControl(this, new InvalidateEventArgs(controlID));
        }

        #region  Wrapper for Outlook.Explorer
        internal Outlook.Explorer Window
        {
            get { return m_Window; }
        }
        #endregion
    }
    #endregion
}
