namespace SyteVia.Common.Windows.UI.Dialogs
{
    partial class NotifyPopUp
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotifyPopUp));
            this.uxDialogText = new System.Windows.Forms.Label();
            this.chkDoNotDisplay = new System.Windows.Forms.CheckBox();
            this.notifyImage = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.uxClickHere = new SyteVia.Common.Windows.UI.Controls.LabelLink();
            ((System.ComponentModel.ISupportInitialize)(this.notifyImage)).BeginInit();
            this.SuspendLayout();
            // 
            // uxDialogText
            // 
            resources.ApplyResources(this.uxDialogText, "uxDialogText");
            this.uxDialogText.Name = "uxDialogText";
            // 
            // chkDoNotDisplay
            // 
            resources.ApplyResources(this.chkDoNotDisplay, "chkDoNotDisplay");
            this.chkDoNotDisplay.Name = "chkDoNotDisplay";
            this.chkDoNotDisplay.UseVisualStyleBackColor = true;
            // 
            // notifyImage
            // 
            resources.ApplyResources(this.notifyImage, "notifyImage");
            this.notifyImage.Name = "notifyImage";
            this.notifyImage.TabStop = false;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // uxClickHere
            // 
            resources.ApplyResources(this.uxClickHere, "lblGo");
            this.uxClickHere.IsCentered = false;
            this.uxClickHere.Name = "lblGo";
            this.uxClickHere.OffSetX = 0F;
            this.uxClickHere.OffSetY = 0F;
            this.uxClickHere.ToolTipText = null;
            this.uxClickHere.LinkClicked += new System.EventHandler(this.uxClickHere_LinkClicked);
            // 
            // NotifyPopUp
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uxClickHere);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.notifyImage);
            this.Controls.Add(this.chkDoNotDisplay);
            this.Controls.Add(this.uxDialogText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotifyPopUp";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NotifyPopUp_Load);
            ((System.ComponentModel.ISupportInitialize)(this.notifyImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label uxDialogText;
        private System.Windows.Forms.CheckBox chkDoNotDisplay;
        private System.Windows.Forms.PictureBox notifyImage;
        private System.Windows.Forms.Button btnOK;
        private SyteVia.Common.Windows.UI.Controls.LabelLink uxClickHere;
    }
}
