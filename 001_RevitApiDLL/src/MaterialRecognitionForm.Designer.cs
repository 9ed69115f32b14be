namespace RevitApiDLL
{
    partial class MaterialRecognitionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialRecognitionForm));
            this.lvMatRecognitions = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.gbRecognition = new System.Windows.Forms.GroupBox();
            this.rbUser = new System.Windows.Forms.RadioButton();
            this.rbAutomatic = new System.Windows.Forms.RadioButton();
            this.gbAxisLibrary = new System.Windows.Forms.GroupBox();
            this.cbMaterials = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbStandard = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbMaterialTypes = new System.Windows.Forms.ComboBox();
            this.lbStandard = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.gbRecognition.SuspendLayout();
            this.gbAxisLibrary.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvMatRecognitions
            // 
            this.lvMatRecognitions.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvMatRecognitions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lvMatRecognitions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvMatRecognitions.FullRowSelect = true;
            this.lvMatRecognitions.GridLines = true;
            this.lvMatRecognitions.HideSelection = false;
            this.lvMatRecognitions.Location = new System.Drawing.Point(12, 12);
            this.lvMatRecognitions.MultiSelect = false;
            this.lvMatRecognitions.Name = "lvMatRecognitions";
            this.lvMatRecognitions.Size = new System.Drawing.Size(434, 611);
            this.lvMatRecognitions.SmallImageList = this.imageList1;
            this.lvMatRecognitions.TabIndex = 2;
            this.lvMatRecognitions.UseCompatibleStateImageBehavior = false;
            this.lvMatRecognitions.View = System.Windows.Forms.View.Details;
            this.lvMatRecognitions.SelectedIndexChanged += new System.EventHandler(this.lvMatRecognitions_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "№";
            this.columnHeader1.Width = 40;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Material name";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader2.Width = 390;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "1455742041_Computer.png");
            this.imageList1.Images.SetKeyName(1, "user.png");
            // 
            // gbRecognition
            // 
            this.gbRecognition.Controls.Add(this.rbUser);
            this.gbRecognition.Controls.Add(this.rbAutomatic);
            this.gbRecognition.Enabled = false;
            this.gbRecognition.Location = new System.Drawing.Point(452, 12);
            this.gbRecognition.Name = "gbRecognition";
            this.gbRecognition.Size = new System.Drawing.Size(382, 74);
            this.gbRecognition.TabIndex = 3;
            this.gbRecognition.TabStop = false;
            this.gbRecognition.Text = "Recognition types";
            // 
            // rbUser
            // 
            this.rbUser.AutoSize = true;
            this.rbUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbUser.Location = new System.Drawing.Point(21, 47);
            this.rbUser.Name = "rbUser";
            this.rbUser.Size = new System.Drawing.Size(155, 17);
            this.rbUser.TabIndex = 1;
            this.rbUser.Text = "From ElroLia material library";
            this.rbUser.UseVisualStyleBackColor = true;
            this.rbUser.Click += new System.EventHandler(this.rbUser_Click);
            // 
            // rbAutomatic
            // 
            this.rbAutomatic.AutoSize = true;
            this.rbAutomatic.Checked = true;
            this.rbAutomatic.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbAutomatic.Location = new System.Drawing.Point(21, 24);
            this.rbAutomatic.Name = "rbAutomatic";
            this.rbAutomatic.Size = new System.Drawing.Size(72, 17);
            this.rbAutomatic.TabIndex = 0;
            this.rbAutomatic.TabStop = true;
            this.rbAutomatic.Text = "Automatic";
            this.rbAutomatic.UseVisualStyleBackColor = true;
            this.rbAutomatic.Click += new System.EventHandler(this.rbAutomatic_Click);
            // 
            // gbAxisLibrary
            // 
            this.gbAxisLibrary.Controls.Add(this.cbMaterials);
            this.gbAxisLibrary.Controls.Add(this.label2);
            this.gbAxisLibrary.Controls.Add(this.cbStandard);
            this.gbAxisLibrary.Controls.Add(this.label1);
            this.gbAxisLibrary.Controls.Add(this.cbMaterialTypes);
            this.gbAxisLibrary.Controls.Add(this.lbStandard);
            this.gbAxisLibrary.Enabled = false;
            this.gbAxisLibrary.Location = new System.Drawing.Point(452, 92);
            this.gbAxisLibrary.Name = "gbAxisLibrary";
            this.gbAxisLibrary.Size = new System.Drawing.Size(382, 105);
            this.gbAxisLibrary.TabIndex = 10;
            this.gbAxisLibrary.TabStop = false;
            this.gbAxisLibrary.Text = "ElroLia material library";
            // 
            // cbMaterials
            // 
            this.cbMaterials.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterials.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbMaterials.FormattingEnabled = true;
            this.cbMaterials.Location = new System.Drawing.Point(202, 74);
            this.cbMaterials.Name = "cbMaterials";
            this.cbMaterials.Size = new System.Drawing.Size(174, 21);
            this.cbMaterials.TabIndex = 5;
            this.cbMaterials.SelectedIndexChanged += new System.EventHandler(this.cbMaterials_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(9, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(185, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Materials";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbStandard
            // 
            this.cbStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStandard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbStandard.FormattingEnabled = true;
            this.cbStandard.Location = new System.Drawing.Point(202, 19);
            this.cbStandard.Name = "cbStandard";
            this.cbStandard.Size = new System.Drawing.Size(174, 21);
            this.cbStandard.TabIndex = 3;
            this.cbStandard.SelectedIndexChanged += new System.EventHandler(this.cbStandard_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(9, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(185, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Material type";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbMaterialTypes
            // 
            this.cbMaterialTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterialTypes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbMaterialTypes.FormattingEnabled = true;
            this.cbMaterialTypes.Location = new System.Drawing.Point(202, 47);
            this.cbMaterialTypes.Name = "cbMaterialTypes";
            this.cbMaterialTypes.Size = new System.Drawing.Size(174, 21);
            this.cbMaterialTypes.TabIndex = 4;
            this.cbMaterialTypes.SelectedIndexChanged += new System.EventHandler(this.cbMaterialTypes_SelectedIndexChanged);
            // 
            // lbStandard
            // 
            this.lbStandard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbStandard.Location = new System.Drawing.Point(6, 23);
            this.lbStandard.Name = "lbStandard";
            this.lbStandard.Size = new System.Drawing.Size(188, 13);
            this.lbStandard.TabIndex = 6;
            this.lbStandard.Text = "Standard";
            this.lbStandard.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(751, 620);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(83, 23);
            this.button2.TabIndex = 14;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(662, 620);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(83, 23);
            this.button1.TabIndex = 13;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnDeleteAll.Location = new System.Drawing.Point(452, 203);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(382, 23);
            this.btnDeleteAll.TabIndex = 15;
            this.btnDeleteAll.Text = "Delete all preferences";
            this.btnDeleteAll.UseVisualStyleBackColor = true;
            this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // MaterialRecognitionForm
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(843, 655);
            this.Controls.Add(this.btnDeleteAll);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.gbAxisLibrary);
            this.Controls.Add(this.gbRecognition);
            this.Controls.Add(this.lvMatRecognitions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MaterialRecognitionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Material recognition preferences";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MaterialRecognitionForm_FormClosing);
            this.Shown += new System.EventHandler(this.MaterialRecognitionForm_Shown);
            this.gbRecognition.ResumeLayout(false);
            this.gbRecognition.PerformLayout();
            this.gbAxisLibrary.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvMatRecognitions;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.GroupBox gbRecognition;
        private System.Windows.Forms.RadioButton rbUser;
        private System.Windows.Forms.RadioButton rbAutomatic;
        private System.Windows.Forms.GroupBox gbAxisLibrary;
        private System.Windows.Forms.ComboBox cbMaterials;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbStandard;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbMaterialTypes;
        private System.Windows.Forms.Label lbStandard;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnDeleteAll;
    }
}
