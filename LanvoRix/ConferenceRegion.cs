/*
 * Shows an Outlook form region on appointments that lists the meeting's recipients, offers each
 * one's phone numbers from the contacts folders, and turns the appointment into a conference on
 * the agenda service held in agServ. When the region is shown, it binds to the appointment and
 * hooks the appointment's property-change events. It then asks the service whether the
 * appointment's "IdConference" user property still names a conference; if so, it keeps that
 * conference's participant numbers. FormRegion1_Paint rebuilds the read-only summary boxes and the
 * recipient grid on each repaint, property change and create. It restores each row's number from
 * numberAssociated, which grid edits and manual additions fill. CreateConference_Click collects
 * the chosen numbers and validates them against the recurrence state Paint left in the fields. It
 * then adds or updates the conference and stores a new id back on the appointment.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;

using WSVoiSmartDll.PBX;
using WSVoiSmartDll.AgendaWebReference;
using System.Drawing;
using VSUtilityDll.Generic;

namespace LanvoRix
{
    [System.ComponentModel.ToolboxItem(false)]
    internal partial class ConferenceRegion : Microsoft.Office.Tools.Outlook.FormRegionControl
    {


        //In-place code region - maintenance prohibited! Use only listed objects. 
        #region Managed Form Region
        // Use this Code Region to add UI controls and code for the Loading state and Building state.
        // You may not modify the existing constructor, the Factory code, the Initialize method, or the exisiting event handlers
        private Outlook._Application outlookObj = new Outlook.ApplicationClass();
        Outlook.NameSpace oNS = null;
        Outlook.MAPIFolder oContacts = null;
        Outlook.Items oItems = null;
        /// <summary>
        /// Set in FormRegion1_FormRegionShowing; every handler below reads it, so they all assume
        /// the region has been shown first.
        /// </summary>
        AppointmentItem appointment =null;
        
        /// <summary>
        /// One of "daily", "weekly", "monthly" or empty, written by FormRegion1_Paint and sent
        /// unchanged as the conference frequency.
        /// </summary>
        string frequency="";
        /// <summary>
        /// Written by FormRegion1_Paint for recurring appointments only; CheckValidConference reads
        /// it only when the appointment is recurring.
        /// </summary>
        bool noEndDate = false;
        int numOcc=0;
        /// <summary>
        /// Built once per region instance from Settings.Instance.IP at field initialisation, so
        /// this instance keeps the address it saw when it was created.
        /// </summary>
        Agenda agServ= new Agenda(Settings.Instance.IP);
        /// <summary>
        /// Recipient EntryID to the chosen number text (combo item text, or the raw number for
        /// manual rows). It lives outside the grid, so a choice survives the Rows.Clear in
        /// FormRegion1_Paint.
        /// </summary>
        Hashtable numberAssociated = new Hashtable();
        /// <summary>
        /// Values are four-string arrays matching the EntryID, Azienda, Nome and Email columns; the
        /// Numeri cell is filled separately from numberAssociated.
        /// </summary>
        Hashtable manualRecipients = new Hashtable(); // EntryID -> riga inserita a mano (partecipante non tra i contatti)
        /// <summary>
        /// Decides whether Create adds a new conference or updates the one whose id is in
        /// "IdConference".
        /// </summary>
        bool conferenceAssociated = false;
        /// <summary>
        /// Only the first element is ever read.
        /// </summary>
        agendaAppointments[] appointmentAssociated=null;
        /// <summary>
        /// Numbers of the linked conference. Paint preselects the combo item whose parsed text is
        /// found here. Entries are appended on each successful lookup and not removed in this
        /// class.
        /// </summary>
        ArrayList partecipanti=new ArrayList();
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView RecipientsGridView;
        private Button CreateConference;
        private Panel panel1;
        private Panel panel2;
        private GroupBox groupBox1;
        private Label SubjectLabel;
        private Label FrequencyEndLabel;
        private Label Frequencylabel;
        private Label DateEndLabel;
        private Label DateStartLabel;
        private Panel panel3;
        private GroupBox RecipientgroupBox;
        private Label Infolabel;
        private TextBox StopFrequencytextBox;
        private TextBox FrequencytextBox;
        private TextBox DateStoptextBox;
        private TextBox DateStarttextBox;
        private TextBox SubjecttextBox;
        private DataGridViewTextBoxColumn EntryID;
        private DataGridViewTextBoxColumn Azienda;
        private DataGridViewTextBoxColumn Nome;
        private DataGridViewTextBoxColumn Email;
        private DataGridViewComboBoxColumn Numeri;
        private Button button1;
        private GroupBox recipientManuallyGroupBox;
        private TextBox CompanytextBox;
        private Label label1;
        private TextBox NumerotextBox;
        private Label label4;
        private TextBox emailtextBox;
        private Label label3;
        private TextBox NametextBox;
        private Label label2;
        private Button Addrecipientbutton;
        /// <summary>
        /// Pattern end date of a recurring appointment with an end. Otherwise it keeps its previous
        /// value (default(DateTime) on first use), and CreateConference_Click still converts it
        /// into dateStop.
        /// </summary>
        DateTime dateStopFrequency;

        /// <summary>
        /// Created by FormRegion1Factory.CreateFormRegion; InitializeComponent wires every handler,
        /// including the FormRegionShowing handler that binds the appointment.
        /// </summary>
        public ConferenceRegion(Outlook.FormRegion formRegion) : base(formRegion)
        {
            this.InitializeComponent();
        }

        #region "Dispose"
       
         /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConferenceRegion));
            this.RecipientsGridView = new System.Windows.Forms.DataGridView();
            this.EntryID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Azienda = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Email = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Numeri = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.CreateConference = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.StopFrequencytextBox = new System.Windows.Forms.TextBox();
            this.FrequencytextBox = new System.Windows.Forms.TextBox();
            this.DateStoptextBox = new System.Windows.Forms.TextBox();
            this.DateStarttextBox = new System.Windows.Forms.TextBox();
            this.SubjecttextBox = new System.Windows.Forms.TextBox();
            this.SubjectLabel = new System.Windows.Forms.Label();
            this.FrequencyEndLabel = new System.Windows.Forms.Label();
            this.Frequencylabel = new System.Windows.Forms.Label();
            this.DateEndLabel = new System.Windows.Forms.Label();
            this.DateStartLabel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.RecipientgroupBox = new System.Windows.Forms.GroupBox();
            this.Infolabel = new System.Windows.Forms.Label();
            this.recipientManuallyGroupBox = new System.Windows.Forms.GroupBox();
            this.Addrecipientbutton = new System.Windows.Forms.Button();
            this.NumerotextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.emailtextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.NametextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CompanytextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.RecipientsGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.RecipientgroupBox.SuspendLayout();
            this.recipientManuallyGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // RecipientsGridView
            // 
            this.RecipientsGridView.AllowUserToAddRows = false;
            this.RecipientsGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.RecipientsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.RecipientsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EntryID,
            this.Azienda,
            this.Nome,
            this.Email,
            this.Numeri});
            this.RecipientsGridView.GridColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(this.RecipientsGridView, "RecipientsGridView");
            this.RecipientsGridView.Name = "RecipientsGridView";
            this.RecipientsGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.RecipientsGridView.RowHeadersVisible = false;
            this.RecipientsGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.RecipientsGridView_CellContentClick);
            this.RecipientsGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.RecipientsGridView_CellValueChanged);
            this.RecipientsGridView.Leave += new System.EventHandler(this.RecipientsGridView_Leave);
            this.RecipientsGridView.Validated += new System.EventHandler(this.RecipientsGridView_Validated);
            // 
            // EntryID
            // 
            resources.ApplyResources(this.EntryID, "EntryID");
            this.EntryID.Name = "EntryID";
            // 
            // Azienda
            // 
            this.Azienda.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Azienda, "Azienda");
            this.Azienda.Name = "Azienda";
            this.Azienda.ReadOnly = true;
            // 
            // Nome
            // 
            this.Nome.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Nome, "Nome");
            this.Nome.Name = "Nome";
            this.Nome.ReadOnly = true;
            // 
            // Email
            // 
            this.Email.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Email, "Email");
            this.Email.Name = "Email";
            this.Email.ReadOnly = true;
            // 
            // Numeri
            // 
            this.Numeri.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Numeri.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            resources.ApplyResources(this.Numeri, "Numeri");
            this.Numeri.Name = "Numeri";
            // 
            // CreateConference
            // 
            resources.ApplyResources(this.CreateConference, "CreateConference");
            this.CreateConference.Name = "CreateConference";
            this.CreateConference.UseVisualStyleBackColor = true;
            this.CreateConference.Click += new System.EventHandler(this.CreateConference_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.CreateConference);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.StopFrequencytextBox);
            this.groupBox1.Controls.Add(this.FrequencytextBox);
            this.groupBox1.Controls.Add(this.DateStoptextBox);
            this.groupBox1.Controls.Add(this.DateStarttextBox);
            this.groupBox1.Controls.Add(this.SubjecttextBox);
            this.groupBox1.Controls.Add(this.SubjectLabel);
            this.groupBox1.Controls.Add(this.FrequencyEndLabel);
            this.groupBox1.Controls.Add(this.Frequencylabel);
            this.groupBox1.Controls.Add(this.DateEndLabel);
            this.groupBox1.Controls.Add(this.DateStartLabel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // StopFrequencytextBox
            // 
            this.StopFrequencytextBox.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.StopFrequencytextBox, "StopFrequencytextBox");
            this.StopFrequencytextBox.Name = "StopFrequencytextBox";
            this.StopFrequencytextBox.ReadOnly = true;
            // 
            // FrequencytextBox
            // 
            this.FrequencytextBox.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.FrequencytextBox, "FrequencytextBox");
            this.FrequencytextBox.Name = "FrequencytextBox";
            this.FrequencytextBox.ReadOnly = true;
            // 
            // DateStoptextBox
            // 
            this.DateStoptextBox.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.DateStoptextBox, "DateStoptextBox");
            this.DateStoptextBox.Name = "DateStoptextBox";
            this.DateStoptextBox.ReadOnly = true;
            // 
            // DateStarttextBox
            // 
            this.DateStarttextBox.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.DateStarttextBox, "DateStarttextBox");
            this.DateStarttextBox.Name = "DateStarttextBox";
            this.DateStarttextBox.ReadOnly = true;
            // 
            // SubjecttextBox
            // 
            this.SubjecttextBox.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.SubjecttextBox, "SubjecttextBox");
            this.SubjecttextBox.Name = "SubjecttextBox";
            this.SubjecttextBox.ReadOnly = true;
            // 
            // SubjectLabel
            // 
            resources.ApplyResources(this.SubjectLabel, "SubjectLabel");
            this.SubjectLabel.Name = "SubjectLabel";
            // 
            // FrequencyEndLabel
            // 
            resources.ApplyResources(this.FrequencyEndLabel, "FrequencyEndLabel");
            this.FrequencyEndLabel.Name = "FrequencyEndLabel";
            // 
            // Frequencylabel
            // 
            resources.ApplyResources(this.Frequencylabel, "Frequencylabel");
            this.Frequencylabel.Name = "Frequencylabel";
            // 
            // DateEndLabel
            // 
            resources.ApplyResources(this.DateEndLabel, "DateEndLabel");
            this.DateEndLabel.Name = "DateEndLabel";
            // 
            // DateStartLabel
            // 
            resources.ApplyResources(this.DateStartLabel, "DateStartLabel");
            this.DateStartLabel.Name = "DateStartLabel";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.button1);
            this.panel3.Controls.Add(this.RecipientgroupBox);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // RecipientgroupBox
            // 
            this.RecipientgroupBox.Controls.Add(this.Infolabel);
            this.RecipientgroupBox.Controls.Add(this.RecipientsGridView);
            resources.ApplyResources(this.RecipientgroupBox, "RecipientgroupBox");
            this.RecipientgroupBox.Name = "RecipientgroupBox";
            this.RecipientgroupBox.TabStop = false;
            // 
            // Infolabel
            // 
            resources.ApplyResources(this.Infolabel, "Infolabel");
            this.Infolabel.Name = "Infolabel";
            // 
            // recipientManuallyGroupBox
            // 
            this.recipientManuallyGroupBox.Controls.Add(this.Addrecipientbutton);
            this.recipientManuallyGroupBox.Controls.Add(this.NumerotextBox);
            this.recipientManuallyGroupBox.Controls.Add(this.label4);
            this.recipientManuallyGroupBox.Controls.Add(this.emailtextBox);
            this.recipientManuallyGroupBox.Controls.Add(this.label3);
            this.recipientManuallyGroupBox.Controls.Add(this.NametextBox);
            this.recipientManuallyGroupBox.Controls.Add(this.label2);
            this.recipientManuallyGroupBox.Controls.Add(this.CompanytextBox);
            this.recipientManuallyGroupBox.Controls.Add(this.label1);
            resources.ApplyResources(this.recipientManuallyGroupBox, "recipientManuallyGroupBox");
            this.recipientManuallyGroupBox.Name = "recipientManuallyGroupBox";
            this.recipientManuallyGroupBox.TabStop = false;
            // 
            // Addrecipientbutton
            // 
            resources.ApplyResources(this.Addrecipientbutton, "Addrecipientbutton");
            this.Addrecipientbutton.Name = "Addrecipientbutton";
            this.Addrecipientbutton.UseVisualStyleBackColor = true;
            this.Addrecipientbutton.Click += new System.EventHandler(this.Addrecipientbutton_Click);
            // 
            // NumerotextBox
            // 
            resources.ApplyResources(this.NumerotextBox, "NumerotextBox");
            this.NumerotextBox.Name = "NumerotextBox";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // emailtextBox
            // 
            resources.ApplyResources(this.emailtextBox, "emailtextBox");
            this.emailtextBox.Name = "emailtextBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // NametextBox
            // 
            resources.ApplyResources(this.NametextBox, "NametextBox");
            this.NametextBox.Name = "NametextBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // CompanytextBox
            // 
            resources.ApplyResources(this.CompanytextBox, "CompanytextBox");
            this.CompanytextBox.Name = "CompanytextBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.recipientManuallyGroupBox);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ConferenceRegion";
            this.FormRegionShowing += new System.EventHandler(this.FormRegion1_FormRegionShowing);
            this.FormRegionClosed += new System.EventHandler(this.FormRegion1_FormRegionClosed);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormRegion1_Paint);
            this.Enter += new System.EventHandler(this.FormRegion1_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.RecipientsGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.RecipientgroupBox.ResumeLayout(false);
            this.RecipientgroupBox.PerformLayout();
            this.recipientManuallyGroupBox.ResumeLayout(false);
            this.recipientManuallyGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        
        #region Form Region Factory

        /// <summary>
        /// Ties the factory to appointment items under this form region name, so Outlook consults
        /// it for appointments only.
        /// </summary>
        [Microsoft.Office.Tools.Outlook.FormRegionMessageClass(Microsoft.Office.Tools.Outlook.FormRegionMessageClassAttribute.Appointment)]
        [Microsoft.Office.Tools.Outlook.FormRegionName("LanvoRix.FormRegion1")]
        public class FormRegion1Factory : Microsoft.Office.Tools.Outlook.IFormRegionFactory
        {
            /// <summary>
            /// Raised from IsDisplayedForItem; a handler that sets Cancel hides the region for that
            /// item.
            /// </summary>
            public event System.EventHandler<Microsoft.Office.Tools.Outlook.FormRegionInitializingEventArgs> FormRegionInitializing;

            private Microsoft.Office.Tools.Outlook.FormRegionManifest _Manifest;

            [System.Diagnostics.DebuggerNonUserCode]
            public FormRegion1Factory()
            {
                // The manifest is filled from ConferenceRegion's resources before the factory
                // subscribes its own initializing handler.
                this._Manifest = new Microsoft.Office.Tools.Outlook.FormRegionManifest();
                ConferenceRegion.InitializeManifest(this._Manifest);
                // The subscribed handler is empty, so IsDisplayedForItem goes through the event
                // path and still returns true unless another subscriber cancels.
                this.FormRegionInitializing += new System.EventHandler<Microsoft.Office.Tools.Outlook.FormRegionInitializingEventArgs>(this.FormRegion1Factory_FormRegionInitializing);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Microsoft.Office.Tools.Outlook.FormRegionManifest Manifest
            {
                get
                {
                    return this._Manifest;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            Microsoft.Office.Tools.Outlook.IFormRegion Microsoft.Office.Tools.Outlook.IFormRegionFactory.CreateFormRegion(Microsoft.Office.Interop.Outlook.FormRegion formRegion)
            {
                ConferenceRegion form = new ConferenceRegion(formRegion);
                // Links the new region back to the factory that made it.
                form.Factory = this;
                return form;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            byte[] Microsoft.Office.Tools.Outlook.IFormRegionFactory.GetFormRegionStorage(object outlookItem, Microsoft.Office.Interop.Outlook.OlFormRegionMode formRegionMode, Microsoft.Office.Interop.Outlook.OlFormRegionSize formRegionSize)
            {
                // This factory supplies no stored form layout; any request throws.
                throw new System.NotSupportedException();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            bool Microsoft.Office.Tools.Outlook.IFormRegionFactory.IsDisplayedForItem(object outlookItem, Microsoft.Office.Interop.Outlook.OlFormRegionMode formRegionMode, Microsoft.Office.Interop.Outlook.OlFormRegionSize formRegionSize)
            {
                if (this.FormRegionInitializing != null)
                {
                    // The event args start with Cancel false, so display is refused only if a
                    // handler flips it.
                    Microsoft.Office.Tools.Outlook.FormRegionInitializingEventArgs cancelArgs = new Microsoft.Office.Tools.Outlook.FormRegionInitializingEventArgs(outlookItem, formRegionMode, formRegionSize, false);
                    this.FormRegionInitializing(this, cancelArgs);
                    return !cancelArgs.Cancel;
                }
                else
                {
                    return true;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            string Microsoft.Office.Tools.Outlook.IFormRegionFactory.Kind
            {
                get
                {
                    // Declares a Windows Forms region, matching the InitializeComponent-built
                    // layout rather than stored form data.
                    return "FormRegion.WindowsForms";
                }
            }

            // Occurs before the form region is initialized.
            // To prevent the form region from appearing, set e.Cancel to true.
            // Use e.OutlookItem to get a reference to the current Outlook item.
            private void FormRegion1Factory_FormRegionInitializing(object sender, Microsoft.Office.Tools.Outlook.FormRegionInitializingEventArgs e)
            {
            }
        }

        private static void InitializeManifest(Microsoft.Office.Tools.Outlook.FormRegionManifest manifest)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConferenceRegion));
            // Name and both icons come from ConferenceRegion's resources. A resource of the wrong
            // type makes the casts below throw while the factory is being constructed.
            manifest.FormRegionName = resources.GetString("ConferenceRegion.Manifest.FormRegionName");
            manifest.Icons.Default = ((System.Drawing.Icon)(resources.GetObject("ConferenceRegion.Manifest.Icons.Default")));
            manifest.Icons.Page = ((System.Drawing.Image)(resources.GetObject("ConferenceRegion.Manifest.Icons.Page")));
        }
        #endregion
        #endregion
        #region events callbacks

        /// <summary>
        /// Removes the deleted appointment from the calendar file. If the appointment is linked,
        /// the user's deleteAppointment setting is off, and the user answers Yes, it then deletes
        /// the conference on the service. When the setting is on, it shows no prompt and makes no
        /// service call. The id is read from the appointment field, not from Item.
        /// </summary>
        void appointment_BeforeDelete(object Item, ref bool Cancel)
        {
            try
            {
                AppointmentItem deletedItem = (AppointmentItem)Item;
                // Runs before any conference check, so the calendar file is updated for every
                // deleted item, linked or not.
                ThisAddIn.mainClassref.updateCalendarFile(deletedItem, true);
                    



                    if (conferenceAssociated)
                    {

                        //se l'utente non ha impostato nelle proprie impostazioni cancellazione automatica allora 
                        if (!(ThisAddIn.mainClassref.deleteAppointment))
                        {
                            DialogResult res = MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("DeleteConferenceQst"), ""
                                                                , MessageBoxButtons.YesNo
                                                                , MessageBoxIcon.Question);
                            if (res == DialogResult.Yes)
                            {

                                String token = ThisAddIn.mainClassref.GetToken();

                                // The property is created as olInteger by CreateConference_Click;
                                // if it is missing the indexer access throws and the catch below
                                // only logs.
                                int idConf = (Int32)appointment.UserProperties["IdConference"].Value;
                                int[] idsConf = { idConf };
                                // deleteConference takes an array of ids, so the single id is
                                // wrapped.
                                agServ.deleteConference(token, idsConf);
                            }
                        }
                    }
                
            }
            catch (System.Exception e)
            {
                // Cancel is never set, so Outlook proceeds with the delete even when the service
                // call fails.
                ThisAddIn.mainClassref.log.WriteToLog("appointment_BeforeDelete: " + e.Message);
            }
        }

        private void deleteAssociatedConference()
        {
            if (appointment.UserProperties["IdConference"] != null)
            {

            }
        
        
         
        }

        /// <summary>
        /// Reacts only to "IdConference". The property added by CreateConference_Click therefore
        /// triggers a fresh lookup that marks the appointment as linked.
        /// </summary>
        void appointment_CustomPropertyChange(string Name)
        {
            if (Name.Equals("IdConference"))
            {
                getAssociatedConferenceNumbers();
            }
        }

        /// <summary>
        /// Reads "IdConference" and fetches that conference from the service. If the service
        /// returns at least one entry with a non-zero agId, the appointment counts as linked: the
        /// participants are copied into partecipanti and the button is relabelled. Otherwise the
        /// property is removed, so the next Create adds a new conference instead of updating a
        /// missing one.
        /// </summary>
        private void getAssociatedConferenceNumbers()
        {
            try
            {
                if (appointment.UserProperties["IdConference"] != null)
                {

                    String token = ThisAddIn.mainClassref.GetToken();

                    Int32 idConf = (Int32)appointment.UserProperties["IdConference"].Value;

                    appointmentAssociated = agServ.getUserAppointmentById(token, idConf);
                    // An empty array and an agId of 0 are both treated as no conference on the
                    // service.
                    if (appointmentAssociated.Length > 0 && appointmentAssociated[0].agId != 0)
                    {
                        conferenceAssociated = true;

                        
                        String[] partecip = appointmentAssociated[0].partecipanti;

                        CreateConference.Text = ThisAddIn.mainClassref.resMan.GetString("UpdateConferenceLabel");
                        foreach (String num in partecip)
                        {
                            partecipanti.Add(num);
                        }
                    }
                    else
                    {
                        conferenceAssociated = false;

                        // Deleting the stale property also raises CustomPropertyChange; this
                        // method runs again, sees no property and does nothing.
                        appointment.UserProperties["IdConference"].Delete();
                    }

                }
            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("getAssociatedConferenceNumbers: " + e.Message);
                // conferenza non letta dal PBX: l'appuntamento resta collegato, Create la aggiorna invece di duplicarla
                conferenceAssociated = appointment.UserProperties["IdConference"] != null;
            }

        }

        /// <summary>
        /// Any built-in property change (subject, start, recurrence, recipients) re-runs Paint;
        /// Paint never reads its event args, so null is accepted.
        /// </summary>
        void appointment_PropertyChange(string Name)
        {
            FormRegion1_Paint(this, null);
        }

        /// <summary>
        /// Collega la region all'appuntamento visualizzato e ai suoi eventi
        /// </summary>
        private void FormRegion1_FormRegionShowing(object sender, System.EventArgs e)
        {
            // The factory is registered for appointments, so the item is cast directly.
            appointment = (AppointmentItem)this.OutlookItem;
            appointment.CustomPropertyChange += new ItemEvents_10_CustomPropertyChangeEventHandler(appointment_CustomPropertyChange);
            appointment.PropertyChange += new ItemEvents_10_PropertyChangeEventHandler(appointment_PropertyChange);
            // Runs after the handlers are hooked, so conferenceAssociated and partecipanti are
            // ready before the first Paint.
            getAssociatedConferenceNumbers();
        }

        private void FormRegion1_FormRegionClosed(object sender, EventArgs e)
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            appointment.CustomPropertyChange -= new ItemEvents_10_CustomPropertyChangeEventHandler(appointment_CustomPropertyChange);
            appointment.PropertyChange -= new ItemEvents_10_PropertyChangeEventHandler(appointment_PropertyChange);
        }

        private void FormRegion1_Enter(object sender, EventArgs e)
        {

        }

        private void FormRegion1_RegionChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the form from the appointment. It refreshes the summary boxes and derives
        /// frequency, noEndDate and dateStopFrequency for later use by Create. It then lists each
        /// recipient that matches a contact in the default contacts folder or one of its direct
        /// subfolders, or that was added by hand. Recipients with no match get no row and so
        /// contribute no number.
        /// </summary>
        void FormRegion1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                SubjecttextBox.Text = appointment.Subject;
                DateStarttextBox.Text = appointment.Start.ToString();
                DateStoptextBox.Text = appointment.End.ToString();

                if (appointment.IsRecurring)
                {
                    Microsoft.Office.Interop.Outlook.RecurrencePattern recurrence = appointment.GetRecurrencePattern();

                    OlRecurrenceType type = recurrence.RecurrenceType;

                    if (recurrence.NoEndDate)
                    {

                        noEndDate = true;

                    }
                    else
                    {
                        noEndDate = false;
                        FrequencytextBox.Text = recurrence.PatternEndDate.ToShortDateString();
                        // Kept for CheckValidConference, CreateConference_Click and the stop box
                        // below.
                        dateStopFrequency = recurrence.PatternEndDate;
                    }
                    // Maps Outlook recurrence types to the service's frequency words. For example,
                    // olRecursWeekly gives "weekly" plus the localized "Weekly" text.
                    if (type.Equals(OlRecurrenceType.olRecursDaily))
                    {
                        frequency = "daily";
                        FrequencytextBox.Text = ThisAddIn.mainClassref.resMan.GetString("Daily"); 
                    }
                    else if (type.Equals(OlRecurrenceType.olRecursWeekly))
                    {
                        frequency = "weekly";
                        FrequencytextBox.Text = ThisAddIn.mainClassref.resMan.GetString("Weekly"); 
                    }
                    else if (type.Equals(OlRecurrenceType.olRecursMonthly))
                    {
                        frequency = "monthly";
                        FrequencytextBox.Text =ThisAddIn.mainClassref.resMan.GetString("Monthly"); 
                    }
                    else
                    {
                        // ricorrenza che il PBX non ha (annuale): nessuna frequenza
                        frequency = "";
                        FrequencytextBox.Text = "";
                    }



                    // The stop box shows the end date only when the pattern has one.
                    if (recurrence.NoEndDate)
                        StopFrequencytextBox.Text = "";
                    else
                        StopFrequencytextBox.Text = dateStopFrequency.ToShortDateString();
                }
                else
                {
                    // noEndDate keeps its previous value here, which is harmless because it is
                    // read only for recurring appointments.
                    frequency = "";
                    FrequencytextBox.Text = "";
                    StopFrequencytextBox.Text = "";
                }
               
                // Contacts are read through the outlookObj Application instance, from the default
                // contacts folder.
                Outlook.NameSpace objNS = outlookObj.GetNamespace("mapi");
                Outlook.MAPIFolder objFolder = objNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
                Outlook.Items olItems = objFolder.Items;
                Outlook.Recipients oRecips = appointment.Recipients;
                // Counts grid rows, not recipients. With recipients A (contact), B (no match) and
                // C (contact), A lands in row 0 and C in row 1.
                int rowIndex = 0;
                DataGridViewRowCollection rows = RecipientsGridView.Rows;

                // The grid is rebuilt from scratch on every call; selections come back from
                // numberAssociated and partecipanti.
                rows.Clear();
                foreach (Outlook.Recipient r in oRecips)
                {
                    Outlook.ContactItem contact = null;
                    // Apostrophes are doubled so the address can sit inside the quoted filter; a'b
                    // becomes a''b.
                    String filterAddress = r.Address != null ? r.Address.Replace("'", "''") : null;
                    if (r.Address !=null)
                    contact = (ContactItem)olItems.Find("[Email1Address]='" + filterAddress + "' OR [Email2Address]='" + filterAddress + "' OR [Email3Address]='" + filterAddress + "'");

                    if (contact != null)
                    {
                        // Column order is EntryID, Azienda, Nome, Email; the Numeri combo is
                        // filled after the row exists.
                        String[] row = {r.EntryID.ToString(),
                                contact.CompanyName,
                                contact.FullName,
                                r.Address
                            };

                        rows.Add(row);


                        // rows.Add appends, so the new row is at rowIndex.
                        DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)RecipientsGridView.Rows[rowIndex].Cells["Numeri"];

                        // Only non-null numbers are offered. Each item is a localized label, " : "
                        // and the number, and later code passes this text through ParseString
                        // rather than using it as is.
                        if (contact.BusinessTelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("BusinessTelephoneNumber") + " : " + contact.BusinessTelephoneNumber);
                        if (contact.Business2TelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("Business2TelephoneNumber") + " : " + contact.Business2TelephoneNumber);
                        if (contact.MobileTelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("MobileTelephoneNumber") + " : " + contact.MobileTelephoneNumber);
                        if (contact.HomeTelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("HomeTelephoneNumber") + " : " + contact.HomeTelephoneNumber);
                        if (contact.Home2TelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("Home2TelephoneNumber") + " : " + contact.Home2TelephoneNumber);
                        if (contact.OtherTelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("OtherTelephoneNumber") + " : " + contact.OtherTelephoneNumber);
                        if (contact.PrimaryTelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("PrimaryTelephoneNumber") + " : " + contact.PrimaryTelephoneNumber);
                        if (contact.CompanyMainTelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("CompanyMainTelephoneNumber") + " : " + contact.CompanyMainTelephoneNumber);
                        if (contact.AssistantTelephoneNumber != null)
                            cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("AssistantTelephoneNumber") + " : " + contact.AssistantTelephoneNumber);

                        // A choice already recorded for this recipient wins over anything derived
                        // from the service.
                        if (r.EntryID != null && numberAssociated.ContainsKey(r.EntryID))
                        {
                            cell.Value = numberAssociated[r.EntryID].ToString();
                        }
                        else
                        {

                            if (conferenceAssociated)
                            {

                                // Picks the first item whose parsed text is a conference
                                // participant, falling back to item 0. With items [business,
                                // mobile] and only the mobile number in partecipanti, i=0 sets
                                // item 0 and i=1 replaces it and stops. With no items the loop
                                // does not run and Value stays null.
                                for (int i = 0; i < cell.Items.Count; i++)
                                {

                                    if (partecipanti.Contains(ThisAddIn.mainClassref.ParseString(cell.Items[i].ToString())))
                                    {

                                        cell.Value = cell.Items[i].ToString();
                                        break;
                                    }
                                    else
                                    {
                                        cell.Value = cell.Items[0].ToString();
                                    }
                                }

                            }
                            else
                            {
                                // Without a linked conference the first offered number is the
                                // default; a contact with no numbers leaves the cell empty.
                                if (cell.Items.Count > 0)
                                    cell.Value = cell.Items[0].ToString();
                            }

                        }

                        rowIndex++;

                    }
                    else
                    {

                        // Searches direct subfolders of the contacts folder only, one level deep;
                        // once a contact is found, later subfolders are iterated but not searched.
                        foreach (Outlook.MAPIFolder subFolder in objFolder.Folders)
                        {
                            Outlook.Items subFolderItems = subFolder.Items;
                            if (r.Address != null && contact == null)
                                contact = (ContactItem)subFolderItems.Find("[Email1Address]='" + filterAddress + "' OR [Email2Address]='" + filterAddress + "' OR [Email3Address]='" + filterAddress + "'");
                        }

                        // Same row layout and number selection as the main-folder branch above.
                        if (contact != null)
                        {
                            String[] row = {r.EntryID.ToString(),
                                contact.CompanyName,
                                contact.FullName,
                                r.Address
                            };

                            rows.Add(row);


                            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)RecipientsGridView.Rows[rowIndex].Cells["Numeri"];

                            if (contact.BusinessTelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("BusinessTelephoneNumber") + " : " + contact.BusinessTelephoneNumber);
                            if (contact.Business2TelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("Business2TelephoneNumber") + " : " + contact.Business2TelephoneNumber);
                            if (contact.MobileTelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("MobileTelephoneNumber") + " : " + contact.MobileTelephoneNumber);
                            if (contact.HomeTelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("HomeTelephoneNumber") + " : " + contact.HomeTelephoneNumber);
                            if (contact.Home2TelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("Home2TelephoneNumber") + " : " + contact.Home2TelephoneNumber);
                            if (contact.OtherTelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("OtherTelephoneNumber") + " : " + contact.OtherTelephoneNumber);
                            if (contact.PrimaryTelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("PrimaryTelephoneNumber") + " : " + contact.PrimaryTelephoneNumber);
                            if (contact.CompanyMainTelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("CompanyMainTelephoneNumber") + " : " + contact.CompanyMainTelephoneNumber);
                            if (contact.AssistantTelephoneNumber != null)
                                cell.Items.Add(ThisAddIn.mainClassref.resMan.GetString("AssistantTelephoneNumber") + " : " + contact.AssistantTelephoneNumber);

                            if (r.EntryID != null && numberAssociated.ContainsKey(r.EntryID))
                            {
                                cell.Value = numberAssociated[r.EntryID].ToString();
                            }
                            else
                            {

                                if (conferenceAssociated)
                                {

                                    for (int i = 0; i < cell.Items.Count; i++)
                                    {

                                        if (partecipanti.Contains(ThisAddIn.mainClassref.ParseString(cell.Items[i].ToString())))
                                        {

                                            cell.Value = cell.Items[i].ToString();
                                            break;
                                        }
                                        else
                                        {
                                            cell.Value = cell.Items[0].ToString();
                                        }
                                    }

                                }
                                else
                                {
                                    if (cell.Items.Count > 0)
                                        cell.Value = cell.Items[0].ToString();
                                }

                            }

                            rowIndex++;

                        }
                        else if (r.EntryID != null && manualRecipients.ContainsKey(r.EntryID))
                        {
                            rows.Add((String[])manualRecipients[r.EntryID]);
                            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)RecipientsGridView.Rows[rowIndex].Cells["Numeri"];
                            // Relies on Addrecipientbutton_Click having set numberAssociated for
                            // the same EntryID as manualRecipients.
                            cell.Items.Add(numberAssociated[r.EntryID].ToString());
                            cell.Value = numberAssociated[r.EntryID].ToString();
                            rowIndex++;
                        }
                        
                    }
                }
                // Also set in getAssociatedConferenceNumbers; repeated here so later repaints keep
                // the label after a conference is created.
                if (conferenceAssociated)
                {
                    CreateConference.Text = ThisAddIn.mainClassref.resMan.GetString("UpdateConferenceLabel");

                }
            }
            catch (System.Exception se)
            {
                // An exception stops the rebuild where it happened, so the grid can be left with
                // only the rows added so far.
                ThisAddIn.mainClassref.log.WriteToLog("FormRegionPaint: " + se.Message);
            }
        }

        /// <summary>
        /// Gathers numbers and a token, and builds the conference from the appointment and the
        /// fields Paint derived. After CheckValidConference accepts it, it either adds a conference
        /// and stores its id in "IdConference", or updates the linked one. A repaint follows either
        /// way once a token was obtained.
        /// </summary>
        private void CreateConference_Click(object sender, EventArgs e)
        {
            try
            {
                // Numbers are read from the grid as it is now, before any repaint can rebuild it.
                String[] numbers = getconferenceNumbers();

                String token = ThisAddIn.mainClassref.GetToken();
                // An empty token and the two login error markers all count as no session.
                if (!token.Equals("") && !token.Equals("loginError") && !token.Equals("loginExpired"))
                {


                    agendaConference conf = new agendaConference();
                    // Start and stop are converted to UTC before becoming timestamps, so both are
                    // on the same basis for the comparison in CheckValidConference.
                    int date = Utils.GetTimestamp(appointment.Start.ToUniversalTime());
                    int dateStop = Utils.GetTimestamp(dateStopFrequency.ToUniversalTime());
                    conf.dateTime = date;
                    conf.dateStop = dateStop;
                    conf.frequency = frequency;
                    conf.numbers = numbers;
                    conf.description = appointment.Subject;

                    if (CheckValidConference(conf))
                    {

                        if (!conferenceAssociated)
                        {
                            int confId = agServ.addConference(token, conf);
                            // The third argument also adds the property to the folder's fields.
                            // Setting it raises CustomPropertyChange, which runs the lookup that
                            // sets conferenceAssociated.
                            appointment.UserProperties.Add("IdConference", OlUserPropertyType.olInteger, true, Type.Missing);
                            appointment.UserProperties["IdConference"].Value = confId;
                            
                            // Saving keeps the id on the item, so reopening the appointment finds
                            // the link again.
                            appointment.Save();
                            MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("AddConference"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {

                            // The id comes from the property rather than from
                            // appointmentAssociated, so this path also works after a failed
                            // lookup.
                            int confId = (Int32)appointment.UserProperties["IdConference"].Value;
                            
                            agServ.updateConference(token, conf, confId);
                            appointment.Save();
                            MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("UpdateConferenceMsg"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                    }

                    // Repaints to relabel the button and restore the grid.
                    FormRegion1_Paint(this, null);
                }
                else
                {
                    MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("WebServiceErrorMsg"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (System.Exception ex)
            {
                // Service and COM failures are both logged and shown with their message.
                ThisAddIn.mainClassref.log.WriteToLog("Create Conference: " + ex.Message);
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("WebServiceErrorMsg") + " " + ex.Message, ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        /// <summary>
        /// Returns one parsed number per row that has a choice, in grid order. Rows [n0, none, n2]
        /// first fill [n0, null, n2], which is then reduced to [n0, n2].
        /// </summary>
        private String[] getconferenceNumbers()
        {
            String[] numbers = new String[RecipientsGridView.RowCount];

            for (int i = 0; i < RecipientsGridView.RowCount; i++)
            {
                if (RecipientsGridView.Rows[i].Cells["Numeri"].Value != null)
                {
                    String num = ThisAddIn.mainClassref.ParseString(RecipientsGridView.Rows[i].Cells["Numeri"].Value.ToString());
                    numbers.SetValue(num, i);
                }
            }

            // solo i partecipanti con un numero scelto
            return Array.FindAll(numbers, n => n != null);
        }

        /// <summary>
        /// Keeps the text up to and including the first colon. "Mobile : 123" becomes "Mobile :",
        /// and text without a colon is returned unchanged.
        /// </summary>
        private String resetLabel(String label)
        {
            int pos = label.IndexOf(":");
            if (pos != -1)
            {
                label = label.Substring(0, pos + 1);
            }
            return label;
        }

        /// <summary>
        /// Checks in order: a non-empty description, at least two numbers, a start after
        /// DateTime.Now, and for a recurring appointment an end date later than the start. The
        /// first failed check shows its localized message and returns false. A single number, for
        /// example, gives NumbersNotSufficient.
        /// </summary>
        private bool CheckValidConference(agendaConference conference)
        {

            try
            {
                if (conference.description != null && !conference.description.Equals(""))
                {
                    if (conference.numbers.Length >= 2)
                    {


                        if (Utils.ConvertTimestamp(conference.dateTime).CompareTo(DateTime.Now) > 0)
                        {
                            // Non-recurring appointments skip the end checks, so their dateStop
                            // value is never validated.
                            if (appointment.IsRecurring)
                            {
                                if (!noEndDate)
                                {
                                    // Both values are timestamps built from UTC times in
                                    // CreateConference_Click, so they compare directly.
                                    if (conference.dateTime < conference.dateStop)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("DataEndError"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return false;
                                    }

                                }
                                else
                                {
                                    MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("DataEndFrequencyError"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                            else
                            {
                                return true;

                            }
                        }
                        else
                        {
                            MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("DataStartError"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }



                    }
                    else
                    {
                        MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("NumbersNotSufficient"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {

                    MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("InsertDescription"), ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                // Any exception raised by a check, such as numbers being null, is shown as raw
                // text and treated as invalid.
                MessageBox.Show(e.Message, ThisAddIn.mainClassref.company + " Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


        }

        /// <summary>
        /// Looks for a grid row whose EntryID cell equals the recipient's EntryID. Any exception
        /// while reading cells is logged and reported as not found.
        /// </summary>
        private bool isInRecipients(Microsoft.Office.Interop.Outlook.Recipient recipient)
        {
            try
            {
                foreach (DataGridViewRow row in RecipientsGridView.Rows)
                {
                    String name = row.Cells["Nome"].Value.ToString();

                    if (recipient.EntryID.Equals(row.Cells["EntryID"].Value.ToString()))
                        return true;

                }
                return false;
            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("IsInRecipients: " + e.Message);
                return false;
            }
        }

        private void RecipientsGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void RecipientsGridView_Leave(object sender, EventArgs e)
        {

        }

        private void RecipientsGridView_Validated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps numberAssociated in step with the Numeri combo. The handler also runs when Paint
        /// assigns cell.Value, so automatic preselections are recorded like user choices.
        /// </summary>
        private void RecipientsGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Index 4 is Numeri, the fifth column in the designer's AddRange; row -1 is the
                // header.
                if (e.ColumnIndex == 4 && e.RowIndex >= 0)
                {
                    DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)RecipientsGridView.Rows[e.RowIndex].Cells["Numeri"];
                    String entryID = "";
                    String number = "";
                    if (RecipientsGridView.Rows[e.RowIndex].Cells["EntryID"].Value != null)
                    {
                        entryID = RecipientsGridView.Rows[e.RowIndex].Cells["EntryID"].Value.ToString();

                    }
                    if (RecipientsGridView.Rows[e.RowIndex].Cells["Numeri"].Value != null)
                    {
                        number = RecipientsGridView.Rows[e.RowIndex].Cells["Numeri"].Value.ToString();
                    }
                    // A row without an EntryID looks up the empty key; a new entry is added only
                    // when both cells have values.
                    if (numberAssociated.ContainsKey(entryID))
                    {

                        numberAssociated[entryID] = number;
                    }
                    else
                    {
                        if (RecipientsGridView.Rows[e.RowIndex].Cells["EntryID"].Value != null && RecipientsGridView.Rows[e.RowIndex].Cells["Numeri"].Value != null)
                            numberAssociated.Add(RecipientsGridView.Rows[e.RowIndex].Cells["EntryID"].Value.ToString(), RecipientsGridView.Rows[e.RowIndex].Cells["Numeri"].Value.ToString());
                    }
                }
            }
            catch (System.Exception ex)
            {
                ThisAddIn.mainClassref.log.WriteToLog("RecipientsGridView_CellValueChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows or hides the manual-entry box.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!recipientManuallyGroupBox.Visible)
            {
                recipientManuallyGroupBox.Visible = true;
            }
            else
            {
                recipientManuallyGroupBox.Visible = false;
            }
        }

        /// <summary>
        /// Needs both an email and a number; company and name may be empty. It adds a grid row and
        /// a recipient on the appointment. It then stores the row and number under the recipient's
        /// EntryID so Paint can rebuild the row after the grid is cleared.
        /// </summary>
        private void Addrecipientbutton_Click(object sender, EventArgs e)
        {
            try
            {


                if (!String.IsNullOrEmpty(emailtextBox.Text))
                {
                    if (!String.IsNullOrEmpty(NumerotextBox.Text))
                    {
                        DataGridViewRowCollection rows = RecipientsGridView.Rows;
                        String[] row = { 
                                        null,
                                        CompanytextBox.Text,
                                        NametextBox.Text,
                                        emailtextBox.Text,
                                        NumerotextBox.Text
                            };

                        // This row's EntryID cell is null; the entry stored under the recipient's
                        // EntryID replaces it on the next repaint.
                        rows.Add(row);
                        Outlook.Recipient recipient = appointment.Recipients.Add(emailtextBox.Text);
                        // il numero digitato resta al partecipante quando la griglia viene ricostruita
                        manualRecipients[recipient.EntryID] = new String[] { recipient.EntryID, CompanytextBox.Text, NametextBox.Text, emailtextBox.Text };
                        numberAssociated[recipient.EntryID] = NumerotextBox.Text;

                    }
                }
            }
            catch (System.Exception ex)
            {


                // Failures, including from Recipients.Add, are only logged, and a row already
                // added to the grid stays until the next repaint.
                ThisAddIn.mainClassref.log.WriteToLog("RecipientsGridView_CellValueChanged: " + ex.Message);
            }
        }

        #endregion
    }
}
