namespace SyteVia.Common.Windows.UI.Controls
{
   partial class ImageButtonDropDown
   {
      private System.ComponentModel.IContainer components = null;
      System.Windows.Forms.Label _label;
      ImageButton imageButton1;
      System.Windows.Forms.ToolTip _addToolTip;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( bool disposing )
      {
         if ( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
	this.components = new System.ComponentModel.Container();
	this._addToolTip = new System.Windows.Forms.ToolTip(this.components);
	this._label = new System.Windows.Forms.Label();
	this.imageButton1 = new SyteVia.Common.Windows.UI.Controls.ImageButton();
	this.SuspendLayout();
	// 
	// _label
	// 
	this._label.Image = global::SyteVia.Common.Windows.Properties.Resources.smallArrow;
	this._label.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
	this._label.Location = new System.Drawing.Point(50, -4);
	this._label.Name = "label1";
	this._label.Size = new System.Drawing.Size(12, 52);
	this._label.TabIndex = 1;
	this._label.MouseLeave += new System.EventHandler(this._label_MouseLeave);
	this._label.Click += new System.EventHandler(this._label_Click);
	this._label.MouseEnter += new System.EventHandler(this._label_MouseEnter);
	// 
	// imageButton1
	// 
	this.imageButton1.DisabledImage = null;
	this.imageButton1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	this.imageButton1.ForeColor = System.Drawing.Color.White;
	this.imageButton1.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
	this.imageButton1.Location = new System.Drawing.Point(0, 0);
	this.imageButton1.MouseOverImage = null;
	this.imageButton1.Name = "imageButton1";
	this.imageButton1.Size = new System.Drawing.Size(62, 46);
	this.imageButton1.TabIndex = 0;
	this.imageButton1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
	this.imageButton1.MouseLeave += new System.EventHandler(this.imageButton1_MouseLeave);
	this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
	this.imageButton1.MouseEnter += new System.EventHandler(this.imageButton1_MouseEnter);
	// 
	// ImageButtonDropDown
	// 
	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
	this.BackColor = System.Drawing.Color.Transparent;
	this.Controls.Add(this._label);
	this.Controls.Add(this.imageButton1);
	this.DoubleBuffered = true;
	this.Name = "ImageButtonDropDown";
	this.Size = new System.Drawing.Size(62, 48);
	this.MouseLeave += new System.EventHandler(this.ImageButtonDropDown_MouseLeave);
	this.MouseEnter += new System.EventHandler(this.ImageButtonDropDown_MouseEnter);
	this.ResumeLayout(false);

      }

      #endregion
   }
}
