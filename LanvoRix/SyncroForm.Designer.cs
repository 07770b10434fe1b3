namespace LanvoRix
{
    partial class SyncroForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncroForm));
            this.label1 = new System.Windows.Forms.Label();
            this.RubcomboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.FoldercomboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SincroAutocomboBox = new System.Windows.Forms.CheckBox();
            this.Okbutton = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.infoSynclabel = new System.Windows.Forms.Label();
            this.syncActivegroupBox = new System.Windows.Forms.GroupBox();
            this.synclabel = new System.Windows.Forms.Label();
            this.resetSyncButton = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.AutoSyncPanel = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.FrequencySynccomboBox = new System.Windows.Forms.ComboBox();
            this.CalendarcheckBox = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ContactscheckBox = new System.Windows.Forms.CheckBox();
            this.CopyButton = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.TimeTocomboBox = new System.Windows.Forms.ComboBox();
            this.TimeFromcomboBox = new System.Windows.Forms.ComboBox();
            this.DatcheckBox = new System.Windows.Forms.CheckBox();
            this.labelTo = new System.Windows.Forms.Label();
            this.labelFrom = new System.Windows.Forms.Label();
            this.AppointmentTypecomboBox = new System.Windows.Forms.ComboBox();
            this.DayateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.copyAppointmentButton = new System.Windows.Forms.Button();
            this.DaydateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.syncActivegroupBox.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.AutoSyncPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ImageKey = Vocabularyen_EN.InfoSync;
            this.label1.Name = "label1";
            // 
            // RubcomboBox
            // 
            this.RubcomboBox.FormattingEnabled = true;
            this.RubcomboBox.Items.AddRange(new object[] {
            resources.GetString("RubcomboBox.Items"),
            resources.GetString("RubcomboBox.Items1")});
            resources.ApplyResources(this.RubcomboBox, "RubcomboBox");
            this.RubcomboBox.Name = "RubcomboBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ImageKey = Vocabularyen_EN.InfoSync;
            this.label3.Name = "label3";
            // 
            // FoldercomboBox
            // 
            this.FoldercomboBox.FormattingEnabled = true;
            resources.ApplyResources(this.FoldercomboBox, "FoldercomboBox");
            this.FoldercomboBox.Name = "FoldercomboBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ImageKey = Vocabularyen_EN.InfoSync;
            this.label2.Name = "label2";
            // 
            // SincroAutocomboBox
            // 
            resources.ApplyResources(this.SincroAutocomboBox, "SincroAutocomboBox");
            this.SincroAutocomboBox.ImageKey = Vocabularyen_EN.InfoSync;
            this.SincroAutocomboBox.Name = "SincroAutocomboBox";
            this.SincroAutocomboBox.UseVisualStyleBackColor = true;
            this.SincroAutocomboBox.CheckedChanged += new System.EventHandler(this.SincroAutocomboBox_CheckedChanged);
            // 
            // Okbutton
            // 
            this.Okbutton.ImageKey = Vocabularyen_EN.InfoSync;
            resources.ApplyResources(this.Okbutton, "Okbutton");
            this.Okbutton.Name = "Okbutton";
            this.Okbutton.UseVisualStyleBackColor = true;
            this.Okbutton.Click += new System.EventHandler(this.Okbutton_Click);
            // 
            // button4
            // 
            this.button4.ImageKey = Vocabularyen_EN.InfoSync;
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.infoSynclabel);
            this.groupBox1.Controls.Add(this.syncActivegroupBox);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // infoSynclabel
            // 
            resources.ApplyResources(this.infoSynclabel, "infoSynclabel");
            this.infoSynclabel.ImageKey = Vocabularyen_EN.InfoSync;
            this.infoSynclabel.Name = "infoSynclabel";
            // 
            // syncActivegroupBox
            // 
            this.syncActivegroupBox.Controls.Add(this.synclabel);
            this.syncActivegroupBox.Controls.Add(this.resetSyncButton);
            resources.ApplyResources(this.syncActivegroupBox, "syncActivegroupBox");
            this.syncActivegroupBox.Name = "syncActivegroupBox";
            this.syncActivegroupBox.TabStop = false;
            // 
            // synclabel
            // 
            resources.ApplyResources(this.synclabel, "synclabel");
            this.synclabel.ImageKey = Vocabularyen_EN.InfoSync;
            this.synclabel.Name = "synclabel";
            // 
            // resetSyncButton
            // 
            this.resetSyncButton.ImageKey = Vocabularyen_EN.InfoSync;
            resources.ApplyResources(this.resetSyncButton, "resetSyncButton");
            this.resetSyncButton.Name = "resetSyncButton";
            this.resetSyncButton.UseVisualStyleBackColor = true;
            this.resetSyncButton.Click += new System.EventHandler(this.resetSyncButton_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.AutoSyncPanel);
            this.groupBox3.Controls.Add(this.button4);
            this.groupBox3.Controls.Add(this.SincroAutocomboBox);
            this.groupBox3.Controls.Add(this.Okbutton);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // AutoSyncPanel
            // 
            this.AutoSyncPanel.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.AutoSyncPanel, "AutoSyncPanel");
            this.AutoSyncPanel.Name = "AutoSyncPanel";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.FrequencySynccomboBox);
            this.groupBox2.Controls.Add(this.CalendarcheckBox);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.ContactscheckBox);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ImageKey = Vocabularyen_EN.InfoSync;
            this.label4.Name = "label4";
            // 
            // FrequencySynccomboBox
            // 
            this.FrequencySynccomboBox.FormattingEnabled = true;
            this.FrequencySynccomboBox.Items.AddRange(new object[] {
            resources.GetString("FrequencySynccomboBox.Items"),
            resources.GetString("FrequencySynccomboBox.Items1"),
            resources.GetString("FrequencySynccomboBox.Items2"),
            resources.GetString("FrequencySynccomboBox.Items3"),
            resources.GetString("FrequencySynccomboBox.Items4"),
            resources.GetString("FrequencySynccomboBox.Items5")});
            resources.ApplyResources(this.FrequencySynccomboBox, "FrequencySynccomboBox");
            this.FrequencySynccomboBox.Name = "FrequencySynccomboBox";
            this.FrequencySynccomboBox.SelectedIndexChanged += new System.EventHandler(this.FrequencySynccomboBox_SelectedIndexChanged);
            // 
            // CalendarcheckBox
            // 
            resources.ApplyResources(this.CalendarcheckBox, "CalendarcheckBox");
            this.CalendarcheckBox.ImageKey = Vocabularyen_EN.InfoSync;
            this.CalendarcheckBox.Name = "CalendarcheckBox";
            this.CalendarcheckBox.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ImageKey = Vocabularyen_EN.InfoSync;
            this.label6.Name = "label6";
            // 
            // ContactscheckBox
            // 
            resources.ApplyResources(this.ContactscheckBox, "ContactscheckBox");
            this.ContactscheckBox.ImageKey = Vocabularyen_EN.InfoSync;
            this.ContactscheckBox.Name = "ContactscheckBox";
            this.ContactscheckBox.UseVisualStyleBackColor = true;
            // 
            // CopyButton
            // 
            this.CopyButton.ImageKey = Vocabularyen_EN.InfoSync;
            resources.ApplyResources(this.CopyButton, "CopyButton");
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.UseVisualStyleBackColor = true;
            this.CopyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.ImageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.CopyButton);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.RubcomboBox);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.FoldercomboBox);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.ImageKey = Vocabularyen_EN.InfoSync;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.ToolTipText = Vocabularyen_EN.InfoSync;
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.ImageKey = Vocabularyen_EN.InfoSync;
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.ToolTipText = Vocabularyen_EN.InfoSync;
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.TimeTocomboBox);
            this.groupBox4.Controls.Add(this.TimeFromcomboBox);
            this.groupBox4.Controls.Add(this.DatcheckBox);
            this.groupBox4.Controls.Add(this.labelTo);
            this.groupBox4.Controls.Add(this.labelFrom);
            this.groupBox4.Controls.Add(this.AppointmentTypecomboBox);
            this.groupBox4.Controls.Add(this.DayateTimePickerTo);
            this.groupBox4.Controls.Add(this.copyAppointmentButton);
            this.groupBox4.Controls.Add(this.DaydateTimePickerFrom);
            this.groupBox4.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // TimeTocomboBox
            // 
            resources.ApplyResources(this.TimeTocomboBox, "TimeTocomboBox");
            this.TimeTocomboBox.FormattingEnabled = true;
            this.TimeTocomboBox.Items.AddRange(new object[] {
            resources.GetString("TimeTocomboBox.Items"),
            resources.GetString("TimeTocomboBox.Items1"),
            resources.GetString("TimeTocomboBox.Items2"),
            resources.GetString("TimeTocomboBox.Items3"),
            resources.GetString("TimeTocomboBox.Items4"),
            resources.GetString("TimeTocomboBox.Items5"),
            resources.GetString("TimeTocomboBox.Items6"),
            resources.GetString("TimeTocomboBox.Items7"),
            resources.GetString("TimeTocomboBox.Items8"),
            resources.GetString("TimeTocomboBox.Items9"),
            resources.GetString("TimeTocomboBox.Items10"),
            resources.GetString("TimeTocomboBox.Items11"),
            resources.GetString("TimeTocomboBox.Items12"),
            resources.GetString("TimeTocomboBox.Items13"),
            resources.GetString("TimeTocomboBox.Items14"),
            resources.GetString("TimeTocomboBox.Items15"),
            resources.GetString("TimeTocomboBox.Items16"),
            resources.GetString("TimeTocomboBox.Items17"),
            resources.GetString("TimeTocomboBox.Items18"),
            resources.GetString("TimeTocomboBox.Items19"),
            resources.GetString("TimeTocomboBox.Items20"),
            resources.GetString("TimeTocomboBox.Items21"),
            resources.GetString("TimeTocomboBox.Items22"),
            resources.GetString("TimeTocomboBox.Items23"),
            Vocabularyen_EN.InfoSync});
            this.TimeTocomboBox.Name = "TimeTocomboBox";
            // 
            // TimeFromcomboBox
            // 
            this.TimeFromcomboBox.FormattingEnabled = true;
            this.TimeFromcomboBox.Items.AddRange(new object[] {
            resources.GetString("TimeFromcomboBox.Items"),
            resources.GetString("TimeFromcomboBox.Items1"),
            resources.GetString("TimeFromcomboBox.Items2"),
            resources.GetString("TimeFromcomboBox.Items3"),
            resources.GetString("TimeFromcomboBox.Items4"),
            resources.GetString("TimeFromcomboBox.Items5"),
            resources.GetString("TimeFromcomboBox.Items6"),
            resources.GetString("TimeFromcomboBox.Items7"),
            resources.GetString("TimeFromcomboBox.Items8"),
            resources.GetString("TimeFromcomboBox.Items9"),
            resources.GetString("TimeFromcomboBox.Items10"),
            resources.GetString("TimeFromcomboBox.Items11"),
            resources.GetString("TimeFromcomboBox.Items12"),
            resources.GetString("TimeFromcomboBox.Items13"),
            resources.GetString("TimeFromcomboBox.Items14"),
            resources.GetString("TimeFromcomboBox.Items15"),
            resources.GetString("TimeFromcomboBox.Items16"),
            resources.GetString("TimeFromcomboBox.Items17"),
            resources.GetString("TimeFromcomboBox.Items18"),
            resources.GetString("TimeFromcomboBox.Items19"),
            resources.GetString("TimeFromcomboBox.Items20"),
            resources.GetString("TimeFromcomboBox.Items21"),
            resources.GetString("TimeFromcomboBox.Items22"),
            resources.GetString("TimeFromcomboBox.Items23"),
            Vocabularyen_EN.InfoSync});
            resources.ApplyResources(this.TimeFromcomboBox, "TimeFromcomboBox");
            this.TimeFromcomboBox.Name = "TimeFromcomboBox";
            // 
            // DatcheckBox
            // 
            resources.ApplyResources(this.DatcheckBox, "DatcheckBox");
            this.DatcheckBox.ImageKey = Vocabularyen_EN.InfoSync;
            this.DatcheckBox.Name = "DatcheckBox";
            this.DatcheckBox.UseVisualStyleBackColor = true;
            this.DatcheckBox.CheckedChanged += new System.EventHandler(this.DatcheckBox_CheckedChanged);
            // 
            // labelTo
            // 
            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.ImageKey = Vocabularyen_EN.InfoSync;
            this.labelTo.Name = "labelTo";
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.ImageKey = Vocabularyen_EN.InfoSync;
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Click += new System.EventHandler(this.labelFrom_Click);
            // 
            // AppointmentTypecomboBox
            // 
            this.AppointmentTypecomboBox.FormattingEnabled = true;
            this.AppointmentTypecomboBox.Items.AddRange(new object[] {
            resources.GetString("AppointmentTypecomboBox.Items"),
            resources.GetString("AppointmentTypecomboBox.Items1"),
            resources.GetString("AppointmentTypecomboBox.Items2")});
            resources.ApplyResources(this.AppointmentTypecomboBox, "AppointmentTypecomboBox");
            this.AppointmentTypecomboBox.Name = "AppointmentTypecomboBox";
            this.AppointmentTypecomboBox.SelectedIndexChanged += new System.EventHandler(this.AppointmentTypocomboBox_SelectedIndexChanged);
            // 
            // DayateTimePickerTo
            // 
            resources.ApplyResources(this.DayateTimePickerTo, "DayateTimePickerTo");
            this.DayateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DayateTimePickerTo.Name = "DayateTimePickerTo";
            this.DayateTimePickerTo.ValueChanged += new System.EventHandler(this.DayateTimePickerTo_ValueChanged);
            // 
            // copyAppointmentButton
            // 
            this.copyAppointmentButton.ImageKey = Vocabularyen_EN.InfoSync;
            resources.ApplyResources(this.copyAppointmentButton, "copyAppointmentButton");
            this.copyAppointmentButton.Name = "copyAppointmentButton";
            this.copyAppointmentButton.UseVisualStyleBackColor = true;
            this.copyAppointmentButton.Click += new System.EventHandler(this.copyAppointmentButton_Click);
            // 
            // DaydateTimePickerFrom
            // 
            this.DaydateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.DaydateTimePickerFrom, "DaydateTimePickerFrom");
            this.DaydateTimePickerFrom.Name = "DaydateTimePickerFrom";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ImageKey = Vocabularyen_EN.InfoSync;
            this.label5.Name = "label5";
            this.label5.Click += new System.EventHandler(this.label5_Click);
            // 
            // SyncroForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "SyncroForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SyncroForm_FormClosing);
            this.Load += new System.EventHandler(this.SyncroForm_Load);
            this.VisibleChanged += new System.EventHandler(this.SyncroForm_VisibleChanged);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.syncActivegroupBox.ResumeLayout(false);
            this.syncActivegroupBox.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.AutoSyncPanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox RubcomboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox FoldercomboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox SincroAutocomboBox;
        private System.Windows.Forms.Button Okbutton;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button CopyButton;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button copyAppointmentButton;
        private System.Windows.Forms.DateTimePicker DaydateTimePickerFrom;
        private System.Windows.Forms.DateTimePicker DayateTimePickerTo;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.Label labelTo;
        private System.Windows.Forms.ComboBox AppointmentTypecomboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox DatcheckBox;
        private System.Windows.Forms.ComboBox TimeFromcomboBox;
        private System.Windows.Forms.ComboBox TimeTocomboBox;
        private System.Windows.Forms.Button resetSyncButton;
        private System.Windows.Forms.GroupBox syncActivegroupBox;
        private System.Windows.Forms.Label synclabel;
        private System.Windows.Forms.Label infoSynclabel;
        private System.Windows.Forms.Panel AutoSyncPanel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox CalendarcheckBox;
        private System.Windows.Forms.CheckBox ContactscheckBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox FrequencySynccomboBox;
        private System.Windows.Forms.Label label4;
    }
}
