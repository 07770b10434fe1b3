namespace LanvoRix
{
    partial class CallForm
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
            this.NumbertextBox = new System.Windows.Forms.TextBox();
            this.Callbutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // NumbertextBox
            // 
            this.NumbertextBox.Location = new System.Drawing.Point(12, 14);
            this.NumbertextBox.Name = "NumbertextBox";
            this.NumbertextBox.Size = new System.Drawing.Size(160, 20);
            this.NumbertextBox.TabIndex = 0;
            // 
            // Callbutton
            // 
            this.Callbutton.Location = new System.Drawing.Point(180, 12);
            this.Callbutton.Name = "Callbutton";
            this.Callbutton.Size = new System.Drawing.Size(80, 24);
            this.Callbutton.TabIndex = 1;
            this.Callbutton.UseVisualStyleBackColor = true;
            this.Callbutton.Click += new System.EventHandler(this.Callbutton_Click);
            // 
            // CallForm
            // 
            this.AcceptButton = this.Callbutton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(272, 48);
            this.Controls.Add(this.Callbutton);
            this.Controls.Add(this.NumbertextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CallForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CallForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox NumbertextBox;
        private System.Windows.Forms.Button Callbutton;
    }
}
