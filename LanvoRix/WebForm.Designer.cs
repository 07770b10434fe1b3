namespace LanvoRix
{
    partial class WebForm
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
            this.webUserControl = new LanvoRix.WebUserControl();
            this.SuspendLayout();
            // 
            // webUserControl
            // 
            this.webUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webUserControl.Name = "webUserControl";
            // 
            // WebForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(759, 500);
            this.Controls.Add(this.webUserControl);
            this.Name = "WebForm";
            this.ResumeLayout(false);

        }

        #endregion

        private LanvoRix.WebUserControl webUserControl;
    }
}
