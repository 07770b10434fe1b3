namespace LanvoRix
{
    partial class ConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.IPlabel = new System.Windows.Forms.Label();
            this.IPtextBox = new System.Windows.Forms.TextBox();
            this.Portlabel = new System.Windows.Forms.Label();
            this.PorttextBox = new System.Windows.Forms.TextBox();
            this.Userlabel = new System.Windows.Forms.Label();
            this.UsertextBox = new System.Windows.Forms.TextBox();
            this.Passwordlabel = new System.Windows.Forms.Label();
            this.PasswordtextBox = new System.Windows.Forms.TextBox();
            this.Languagelabel = new System.Windows.Forms.Label();
            this.LanguagecomboBox = new System.Windows.Forms.ComboBox();
            this.Prefixlabel = new System.Windows.Forms.Label();
            this.PrefixtextBox = new System.Windows.Forms.TextBox();
            this.PrefixIntllabel = new System.Windows.Forms.Label();
            this.PrefixIntltextBox = new System.Windows.Forms.TextBox();
            this.FaxPasswordlabel = new System.Windows.Forms.Label();
            this.FaxPasswordtextBox = new System.Windows.Forms.TextBox();
            this.NotifyCallcheckBox = new System.Windows.Forms.CheckBox();
            this.NotifyInternalCallcheckBox = new System.Windows.Forms.CheckBox();
            this.NotifyCallInDiarycheckBox = new System.Windows.Forms.CheckBox();
            this.AutomaticOpenContactcheckBox = new System.Windows.Forms.CheckBox();
            this.PopupCallcheckBox = new System.Windows.Forms.CheckBox();
            this.Savebutton = new System.Windows.Forms.Button();
            this.Cancelbutton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.IPlabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.IPtextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.Portlabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.PorttextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.Userlabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.UsertextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.Passwordlabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.PasswordtextBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Languagelabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.LanguagecomboBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.Prefixlabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.PrefixtextBox, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.PrefixIntllabel, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.PrefixIntltextBox, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.FaxPasswordlabel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.FaxPasswordtextBox, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.NotifyCallcheckBox, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.NotifyInternalCallcheckBox, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.NotifyCallInDiarycheckBox, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.AutomaticOpenContactcheckBox, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this.PopupCallcheckBox, 1, 12);
            this.tableLayoutPanel1.Controls.Add(this.Savebutton, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.Cancelbutton, 1, 13);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(8);
            this.tableLayoutPanel1.RowCount = 14;
            // 
            // labels
            // 
            this.IPlabel.AutoSize = true;
            this.IPlabel.Name = "IPlabel";
            this.IPlabel.Text = "IP PBX";
            this.Portlabel.AutoSize = true;
            this.Portlabel.Name = "Portlabel";
            this.Portlabel.Text = "Port";
            this.Userlabel.AutoSize = true;
            this.Userlabel.Name = "Userlabel";
            this.Userlabel.Text = "User";
            this.Passwordlabel.AutoSize = true;
            this.Passwordlabel.Name = "Passwordlabel";
            this.Passwordlabel.Text = "Password";
            this.Languagelabel.AutoSize = true;
            this.Languagelabel.Name = "Languagelabel";
            this.Languagelabel.Text = "Lingua / Language";
            this.Prefixlabel.AutoSize = true;
            this.Prefixlabel.Name = "Prefixlabel";
            this.Prefixlabel.Text = "Prefisso / Prefix";
            this.PrefixIntllabel.AutoSize = true;
            this.PrefixIntllabel.Name = "PrefixIntllabel";
            this.PrefixIntllabel.Text = "Prefisso internazionale";
            this.FaxPasswordlabel.AutoSize = true;
            this.FaxPasswordlabel.Name = "FaxPasswordlabel";
            this.FaxPasswordlabel.Text = "Password Fax To Mail";
            // 
            // textBoxes
            // 
            this.IPtextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IPtextBox.Name = "IPtextBox";
            this.PorttextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PorttextBox.Name = "PorttextBox";
            this.UsertextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UsertextBox.Name = "UsertextBox";
            this.PasswordtextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PasswordtextBox.Name = "PasswordtextBox";
            this.PasswordtextBox.UseSystemPasswordChar = true;
            this.LanguagecomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LanguagecomboBox.Items.AddRange(new object[] { "IT", "EN" });
            this.LanguagecomboBox.Name = "LanguagecomboBox";
            this.PrefixtextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PrefixtextBox.Name = "PrefixtextBox";
            this.PrefixIntltextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PrefixIntltextBox.Name = "PrefixIntltextBox";
            this.FaxPasswordtextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FaxPasswordtextBox.Name = "FaxPasswordtextBox";
            this.FaxPasswordtextBox.UseSystemPasswordChar = true;
            // 
            // checkBoxes
            // 
            this.NotifyCallcheckBox.AutoSize = true;
            this.NotifyCallcheckBox.Name = "NotifyCallcheckBox";
            this.NotifyCallcheckBox.Text = "Notifica chiamate / Notify calls";
            this.NotifyInternalCallcheckBox.AutoSize = true;
            this.NotifyInternalCallcheckBox.Name = "NotifyInternalCallcheckBox";
            this.NotifyInternalCallcheckBox.Text = "Notifica chiamate interne / Notify internal calls";
            this.NotifyCallInDiarycheckBox.AutoSize = true;
            this.NotifyCallInDiarycheckBox.Name = "NotifyCallInDiarycheckBox";
            this.NotifyCallInDiarycheckBox.Text = "Chiamate nel diario / Calls in journal";
            this.AutomaticOpenContactcheckBox.AutoSize = true;
            this.AutomaticOpenContactcheckBox.Name = "AutomaticOpenContactcheckBox";
            this.AutomaticOpenContactcheckBox.Text = "Apri il contatto / Open the caller's contact";
            this.PopupCallcheckBox.AutoSize = true;
            this.PopupCallcheckBox.Name = "PopupCallcheckBox";
            this.PopupCallcheckBox.Text = "Popup chiama numero selezionato / Call popup";
            // 
            // Savebutton
            // 
            this.Savebutton.Name = "Savebutton";
            this.Savebutton.Text = "OK";
            this.Savebutton.UseVisualStyleBackColor = true;
            this.Savebutton.Click += new System.EventHandler(this.Savebutton_Click);
            // 
            // Cancelbutton
            // 
            this.Cancelbutton.Name = "Cancelbutton";
            this.Cancelbutton.Text = "Annulla / Cancel";
            this.Cancelbutton.UseVisualStyleBackColor = true;
            this.Cancelbutton.Click += new System.EventHandler(this.Cancelbutton_Click);
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.Savebutton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancelbutton;
            this.ClientSize = new System.Drawing.Size(480, 420);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label IPlabel;
        private System.Windows.Forms.TextBox IPtextBox;
        private System.Windows.Forms.Label Portlabel;
        private System.Windows.Forms.TextBox PorttextBox;
        private System.Windows.Forms.Label Userlabel;
        private System.Windows.Forms.TextBox UsertextBox;
        private System.Windows.Forms.Label Passwordlabel;
        private System.Windows.Forms.TextBox PasswordtextBox;
        private System.Windows.Forms.Label Languagelabel;
        private System.Windows.Forms.ComboBox LanguagecomboBox;
        private System.Windows.Forms.Label Prefixlabel;
        private System.Windows.Forms.TextBox PrefixtextBox;
        private System.Windows.Forms.Label PrefixIntllabel;
        private System.Windows.Forms.TextBox PrefixIntltextBox;
        private System.Windows.Forms.Label FaxPasswordlabel;
        private System.Windows.Forms.TextBox FaxPasswordtextBox;
        private System.Windows.Forms.CheckBox NotifyCallcheckBox;
        private System.Windows.Forms.CheckBox NotifyInternalCallcheckBox;
        private System.Windows.Forms.CheckBox NotifyCallInDiarycheckBox;
        private System.Windows.Forms.CheckBox AutomaticOpenContactcheckBox;
        private System.Windows.Forms.CheckBox PopupCallcheckBox;
        private System.Windows.Forms.Button Savebutton;
        private System.Windows.Forms.Button Cancelbutton;
    }
}
