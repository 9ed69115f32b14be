namespace RevitApiDLL
{
    partial class ImportMaterialSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportMaterialSetting));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tvRevitMaterials = new System.Windows.Forms.TreeView();
            this.lbRevitMats = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tvImportedMaterials = new System.Windows.Forms.TreeView();
            this.lbAxisMats = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(647, 624);
            this.panel1.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel6);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(315, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(332, 624);
            this.panel4.TabIndex = 2;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.tvRevitMaterials);
            this.panel6.Controls.Add(this.lbRevitMats);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(37, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(295, 624);
            this.panel6.TabIndex = 4;
            // 
            // tvRevitMaterials
            // 
            this.tvRevitMaterials.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tvRevitMaterials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tvRevitMaterials.HideSelection = false;
            this.tvRevitMaterials.Location = new System.Drawing.Point(0, 29);
            this.tvRevitMaterials.Name = "tvRevitMaterials";
            this.tvRevitMaterials.Size = new System.Drawing.Size(295, 595);
            this.tvRevitMaterials.TabIndex = 3;
            this.tvRevitMaterials.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvRevitMaterials_AfterSelect);
            this.tvRevitMaterials.DoubleClick += new System.EventHandler(this.tvRevitMaterials_DoubleClick);
            // 
            // lbRevitMats
            // 
            this.lbRevitMats.AutoSize = true;
            this.lbRevitMats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbRevitMats.Location = new System.Drawing.Point(6, 9);
            this.lbRevitMats.Name = "lbRevitMats";
            this.lbRevitMats.Size = new System.Drawing.Size(106, 13);
            this.lbRevitMats.TabIndex = 2;
            this.lbRevitMats.Text = "Materials in Revit";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnApply);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(37, 624);
            this.panel5.TabIndex = 3;
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Image = global::RevitApiDLL.Properties.Resources.arrow;
            this.btnApply.Location = new System.Drawing.Point(2, 282);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(33, 61);
            this.btnApply.TabIndex = 1;
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(311, 0);
            this.splitter1.MinSize = 80;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 624);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tvImportedMaterials);
            this.panel3.Controls.Add(this.lbAxisMats);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(311, 624);
            this.panel3.TabIndex = 0;
            // 
            // tvImportedMaterials
            // 
            this.tvImportedMaterials.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tvImportedMaterials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tvImportedMaterials.HideSelection = false;
            this.tvImportedMaterials.Location = new System.Drawing.Point(0, 29);
            this.tvImportedMaterials.Name = "tvImportedMaterials";
            this.tvImportedMaterials.Size = new System.Drawing.Size(311, 595);
            this.tvImportedMaterials.TabIndex = 2;
            this.tvImportedMaterials.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvImportedMaterials_AfterSelect);
            this.tvImportedMaterials.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvImportedMaterials_MouseMove);
            // 
            // lbAxisMats
            // 
            this.lbAxisMats.AutoSize = true;
            this.lbAxisMats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbAxisMats.Location = new System.Drawing.Point(12, 9);
            this.lbAxisMats.Name = "lbAxisMats";
            this.lbAxisMats.Size = new System.Drawing.Size(110, 13);
            this.lbAxisMats.TabIndex = 1;
            this.lbAxisMats.Text = "Imported materials";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 624);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(647, 40);
            this.panel2.TabIndex = 1;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(548, 8);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(89, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Enabled = false;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(452, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // ImportMaterialSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 664);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ImportMaterialSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mapping imported materials to Revit materials";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImportMaterialSetting_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TreeView tvRevitMaterials;
        private System.Windows.Forms.Label lbRevitMats;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lbAxisMats;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TreeView tvImportedMaterials;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
