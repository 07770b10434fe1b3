namespace LanvoRix
{
    partial class IncomingCallForm
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IncomingCallForm));
            this.MessagelinkLabel = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.Closebutton = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.groupBoxNewContact = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.TypeNumbercomboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.FoldercomboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            this.groupBoxNewContact.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // MessagelinkLabel
            // 
            resources.ApplyResources(this.MessagelinkLabel, "MessagelinkLabel");
            this.MessagelinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.MessagelinkLabel.Name = "MessagelinkLabel";
            this.MessagelinkLabel.TabStop = true;
            this.toolTip1.SetToolTip(this.MessagelinkLabel, resources.GetString("MessagelinkLabel.ToolTip"));
            this.MessagelinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.MessagelinkLabel_LinkClicked);
            this.MessagelinkLabel.MouseEnter += new System.EventHandler(this.MessagelinkLabel_MouseEnter);
            this.MessagelinkLabel.MouseLeave += new System.EventHandler(this.MessagelinkLabel_MouseLeave);
            // 
            // toolTip1
            // 
            this.toolTip1.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTip1_Popup);
            // 
            // Closebutton
            // 
            this.Closebutton.FlatAppearance.BorderSize = 0;
            this.Closebutton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.Closebutton, "Closebutton");
            this.Closebutton.Name = "Closebutton";
            this.Closebutton.UseVisualStyleBackColor = true;
            this.Closebutton.Click += new System.EventHandler(this.Closebutton_Click);
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackColor = System.Drawing.Color.DarkGray;
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // groupBoxNewContact
            // 
            this.groupBoxNewContact.Controls.Add(this.button1);
            this.groupBoxNewContact.Controls.Add(this.TypeNumbercomboBox);
            this.groupBoxNewContact.Controls.Add(this.label2);
            this.groupBoxNewContact.Controls.Add(this.FoldercomboBox);
            this.groupBoxNewContact.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBoxNewContact, "groupBoxNewContact");
            this.groupBoxNewContact.Name = "groupBoxNewContact";
            this.groupBoxNewContact.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TypeNumbercomboBox
            // 
            this.TypeNumbercomboBox.FormattingEnabled = true;
            resources.ApplyResources(this.TypeNumbercomboBox, "TypeNumbercomboBox");
            this.TypeNumbercomboBox.Name = "TypeNumbercomboBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // FoldercomboBox
            // 
            this.FoldercomboBox.FormattingEnabled = true;
            resources.ApplyResources(this.FoldercomboBox, "FoldercomboBox");
            this.FoldercomboBox.Name = "FoldercomboBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // timerClose
            // 
            this.timerClose.Interval = 250;
            this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
            // 
            // IncomingCallForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBoxNewContact);
            this.Controls.Add(this.Closebutton);
            this.Controls.Add(this.MessagelinkLabel);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "IncomingCallForm";
            this.Opacity = 0.8;
            this.ShowInTaskbar = false;
            this.MouseEnter += new System.EventHandler(this.IncomingCallForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.IncomingCallForm_MouseLeave);
            this.groupBoxNewContact.ResumeLayout(false);
            this.groupBoxNewContact.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.LinkLabel MessagelinkLabel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button Closebutton;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.Timer timerClose;
        private System.Windows.Forms.GroupBox groupBoxNewContact;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox TypeNumbercomboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox FoldercomboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
