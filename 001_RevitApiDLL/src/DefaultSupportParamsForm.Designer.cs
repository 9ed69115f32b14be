namespace RevitApiDLL
{
    partial class DefaultSupportParamsForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultSupportParamsForm));
            this.edNodWidth = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.edNodHeight = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edLinWidth = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edLinHeight = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.edLinExt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // edNodWidth
            // 
            this.edNodWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.edNodWidth.Location = new System.Drawing.Point(218, 12);
            this.edNodWidth.Name = "edNodWidth";
            this.edNodWidth.Size = new System.Drawing.Size(75, 20);
            this.edNodWidth.TabIndex = 8;
            this.edNodWidth.Text = "1,00";
            this.edNodWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(12, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(200, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Nodal support width [m]";
            // 
            // edNodHeight
            // 
            this.edNodHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.edNodHeight.Location = new System.Drawing.Point(218, 38);
            this.edNodHeight.Name = "edNodHeight";
            this.edNodHeight.Size = new System.Drawing.Size(75, 20);
            this.edNodHeight.TabIndex = 10;
            this.edNodHeight.Text = "1,00";
            this.edNodHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(12, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(197, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Nodal support height [m]";
            // 
            // edLinWidth
            // 
            this.edLinWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.edLinWidth.Location = new System.Drawing.Point(218, 64);
            this.edLinWidth.Name = "edLinWidth";
            this.edLinWidth.Size = new System.Drawing.Size(75, 20);
            this.edLinWidth.TabIndex = 12;
            this.edLinWidth.Text = "1,00";
            this.edLinWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(12, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(197, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Linear support width [m]";
            // 
            // edLinHeight
            // 
            this.edLinHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.edLinHeight.Location = new System.Drawing.Point(218, 90);
            this.edLinHeight.Name = "edLinHeight";
            this.edLinHeight.Size = new System.Drawing.Size(75, 20);
            this.edLinHeight.TabIndex = 14;
            this.edLinHeight.Text = "1,00";
            this.edLinHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(12, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(197, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Linear support height [m]";
            // 
            // edLinExt
            // 
            this.edLinExt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.edLinExt.Location = new System.Drawing.Point(218, 116);
            this.edLinExt.Name = "edLinExt";
            this.edLinExt.Size = new System.Drawing.Size(75, 20);
            this.edLinExt.TabIndex = 16;
            this.edLinExt.Text = "1,00";
            this.edLinExt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(12, 119);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(197, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "Linear support extension [m]";
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(218, 142);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 19;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(134, 142);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 18;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // DefaultSupportParamsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(299, 177);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.edLinExt);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.edLinHeight);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.edLinWidth);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.edNodHeight);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.edNodWidth);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DefaultSupportParamsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Default support parameters";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DefaultSupportParamsForm_FormClosing);
            this.Load += new System.EventHandler(this.DefaultSupportParamsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox edNodWidth;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox edNodHeight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edLinWidth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox edLinHeight;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox edLinExt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
    }
}
