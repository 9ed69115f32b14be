namespace RevitApiDLL
{
    partial class MyMainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyMainForm));
            this.CloseButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.tbExportFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbAxisVersion = new System.Windows.Forms.ComboBox();
            this.rbExportToAxis = new System.Windows.Forms.RadioButton();
            this.rbExportToFile = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbWorkFlow = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbWorkFlow = new System.Windows.Forms.CheckBox();
            this.cbOnlySelected = new System.Windows.Forms.CheckBox();
            this.gbImportSettings = new System.Windows.Forms.GroupBox();
            this.gbKulpontossag = new System.Windows.Forms.GroupBox();
            this.rbCsakLatvany = new System.Windows.Forms.RadioButton();
            this.rbIgazi = new System.Windows.Forms.RadioButton();
            this.gbBrepSlice = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.edSliceNum = new System.Windows.Forms.TextBox();
            this.cbGenStatFromBrep = new System.Windows.Forms.CheckBox();
            this.gbTranslation = new System.Windows.Forms.GroupBox();
            this.cbEltolasZ = new System.Windows.Forms.CheckBox();
            this.cbEltolas = new System.Windows.Forms.CheckBox();
            this.rbUseArchitectural = new System.Windows.Forms.RadioButton();
            this.rbUseAnalytical = new System.Windows.Forms.RadioButton();
            this.gbStructMod = new System.Windows.Forms.GroupBox();
            this.chStructMod = new System.Windows.Forms.CheckBox();
            this.gbJoin = new System.Windows.Forms.GroupBox();
            this.lbIfCLoser = new System.Windows.Forms.Label();
            this.edJoin = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.gbTol = new System.Windows.Forms.GroupBox();
            this.edTol = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gbIvek = new System.Windows.Forms.GroupBox();
            this.edDegree = new System.Windows.Forms.TextBox();
            this.lbByAngle = new System.Windows.Forms.Label();
            this.edMaxElt = new System.Windows.Forms.TextBox();
            this.lbMaxDev = new System.Windows.Forms.Label();
            this.rbDegree = new System.Windows.Forms.RadioButton();
            this.rbSmooth = new System.Windows.Forms.RadioButton();
            this.gbBetoltes = new System.Windows.Forms.GroupBox();
            this.rbFrissit = new System.Windows.Forms.RadioButton();
            this.rbFelulir = new System.Windows.Forms.RadioButton();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.button1 = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.gbLanguage = new System.Windows.Forms.GroupBox();
            this.cbLogDetail = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.pbMain = new System.Windows.Forms.ProgressBar();
            this.pbActual = new System.Windows.Forms.ProgressBar();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabExport = new System.Windows.Forms.TabPage();
            this.tabImport = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnSupportParams = new System.Windows.Forms.Button();
            this.lbAnnotationValue = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lbDesignerValue = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lbProjectValue = new System.Windows.Forms.Label();
            this.lbProject = new System.Windows.Forms.Label();
            this.pbImp = new System.Windows.Forms.PictureBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.tbEdTolImp = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.rbCreateNew = new System.Windows.Forms.RadioButton();
            this.rbRefreshImp = new System.Windows.Forms.RadioButton();
            this.rbOverWriteImp = new System.Windows.Forms.RadioButton();
            this.tvImport = new System.Windows.Forms.TreeView();
            this.gbImport = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnImportFile = new System.Windows.Forms.Button();
            this.tbImportFile = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbWorkFlow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbImportSettings.SuspendLayout();
            this.gbKulpontossag.SuspendLayout();
            this.gbBrepSlice.SuspendLayout();
            this.gbTranslation.SuspendLayout();
            this.gbStructMod.SuspendLayout();
            this.gbJoin.SuspendLayout();
            this.gbTol.SuspendLayout();
            this.gbIvek.SuspendLayout();
            this.gbBetoltes.SuspendLayout();
            this.gbLanguage.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabExport.SuspendLayout();
            this.tabImport.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImp)).BeginInit();
            this.groupBox9.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.gbImport.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.cbAxisVersion);
            this.groupBox1.Controls.Add(this.rbExportToAxis);
            this.groupBox1.Controls.Add(this.rbExportToFile);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.tbExportFile);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Image = global::RevitApiDLL.Properties.Resources.folder;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // tbExportFile
            // 
            resources.ApplyResources(this.tbExportFile, "tbExportFile");
            this.tbExportFile.Name = "tbExportFile";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbAxisVersion
            // 
            this.cbAxisVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAxisVersion, "cbAxisVersion");
            this.cbAxisVersion.FormattingEnabled = true;
            this.cbAxisVersion.Items.AddRange(new object[] {
            resources.GetString("cbAxisVersion.Items")});
            this.cbAxisVersion.Name = "cbAxisVersion";
            this.cbAxisVersion.Sorted = true;
            this.cbAxisVersion.SelectedIndexChanged += new System.EventHandler(this.cbAxisVersion_SelectedIndexChanged);
            // 
            // rbExportToAxis
            // 
            resources.ApplyResources(this.rbExportToAxis, "rbExportToAxis");
            this.rbExportToAxis.Name = "rbExportToAxis";
            this.rbExportToAxis.UseVisualStyleBackColor = true;
            this.rbExportToAxis.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // rbExportToFile
            // 
            resources.ApplyResources(this.rbExportToFile, "rbExportToFile");
            this.rbExportToFile.Checked = true;
            this.rbExportToFile.Name = "rbExportToFile";
            this.rbExportToFile.TabStop = true;
            this.rbExportToFile.UseVisualStyleBackColor = true;
            this.rbExportToFile.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.gbWorkFlow);
            this.groupBox2.Controls.Add(this.cbOnlySelected);
            this.groupBox2.Controls.Add(this.gbImportSettings);
            this.groupBox2.Controls.Add(this.treeView1);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // gbWorkFlow
            // 
            this.gbWorkFlow.Controls.Add(this.pictureBox1);
            this.gbWorkFlow.Controls.Add(this.cbWorkFlow);
            resources.ApplyResources(this.gbWorkFlow, "gbWorkFlow");
            this.gbWorkFlow.Name = "gbWorkFlow";
            this.gbWorkFlow.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // cbWorkFlow
            // 
            resources.ApplyResources(this.cbWorkFlow, "cbWorkFlow");
            this.cbWorkFlow.Name = "cbWorkFlow";
            this.cbWorkFlow.UseVisualStyleBackColor = true;
            // 
            // cbOnlySelected
            // 
            resources.ApplyResources(this.cbOnlySelected, "cbOnlySelected");
            this.cbOnlySelected.Name = "cbOnlySelected";
            this.cbOnlySelected.UseVisualStyleBackColor = true;
            this.cbOnlySelected.CheckedChanged += new System.EventHandler(this.cbOnlySelected_CheckedChanged);
            // 
            // gbImportSettings
            // 
            resources.ApplyResources(this.gbImportSettings, "gbImportSettings");
            this.gbImportSettings.Controls.Add(this.gbKulpontossag);
            this.gbImportSettings.Controls.Add(this.gbBrepSlice);
            this.gbImportSettings.Controls.Add(this.gbTranslation);
            this.gbImportSettings.Controls.Add(this.rbUseArchitectural);
            this.gbImportSettings.Controls.Add(this.rbUseAnalytical);
            this.gbImportSettings.Controls.Add(this.gbStructMod);
            this.gbImportSettings.Controls.Add(this.gbJoin);
            this.gbImportSettings.Controls.Add(this.gbTol);
            this.gbImportSettings.Controls.Add(this.gbIvek);
            this.gbImportSettings.Controls.Add(this.gbBetoltes);
            this.gbImportSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbImportSettings.Name = "gbImportSettings";
            this.gbImportSettings.TabStop = false;
            // 
            // gbKulpontossag
            // 
            this.gbKulpontossag.Controls.Add(this.rbCsakLatvany);
            this.gbKulpontossag.Controls.Add(this.rbIgazi);
            resources.ApplyResources(this.gbKulpontossag, "gbKulpontossag");
            this.gbKulpontossag.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbKulpontossag.Name = "gbKulpontossag";
            this.gbKulpontossag.TabStop = false;
            // 
            // rbCsakLatvany
            // 
            resources.ApplyResources(this.rbCsakLatvany, "rbCsakLatvany");
            this.rbCsakLatvany.Name = "rbCsakLatvany";
            this.rbCsakLatvany.UseVisualStyleBackColor = true;
            // 
            // rbIgazi
            // 
            this.rbIgazi.Checked = true;
            resources.ApplyResources(this.rbIgazi, "rbIgazi");
            this.rbIgazi.Name = "rbIgazi";
            this.rbIgazi.TabStop = true;
            this.rbIgazi.UseVisualStyleBackColor = true;
            // 
            // gbBrepSlice
            // 
            this.gbBrepSlice.Controls.Add(this.label3);
            this.gbBrepSlice.Controls.Add(this.label2);
            this.gbBrepSlice.Controls.Add(this.edSliceNum);
            this.gbBrepSlice.Controls.Add(this.cbGenStatFromBrep);
            resources.ApplyResources(this.gbBrepSlice, "gbBrepSlice");
            this.gbBrepSlice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbBrepSlice.Name = "gbBrepSlice";
            this.gbBrepSlice.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // edSliceNum
            // 
            resources.ApplyResources(this.edSliceNum, "edSliceNum");
            this.edSliceNum.Name = "edSliceNum";
            // 
            // cbGenStatFromBrep
            // 
            resources.ApplyResources(this.cbGenStatFromBrep, "cbGenStatFromBrep");
            this.cbGenStatFromBrep.Checked = true;
            this.cbGenStatFromBrep.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGenStatFromBrep.Name = "cbGenStatFromBrep";
            this.cbGenStatFromBrep.UseVisualStyleBackColor = true;
            this.cbGenStatFromBrep.CheckedChanged += new System.EventHandler(this.cbGenStatFromBrep_CheckedChanged);
            // 
            // gbTranslation
            // 
            this.gbTranslation.Controls.Add(this.cbEltolasZ);
            this.gbTranslation.Controls.Add(this.cbEltolas);
            this.gbTranslation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.gbTranslation, "gbTranslation");
            this.gbTranslation.Name = "gbTranslation";
            this.gbTranslation.TabStop = false;
            // 
            // cbEltolasZ
            // 
            resources.ApplyResources(this.cbEltolasZ, "cbEltolasZ");
            this.cbEltolasZ.Name = "cbEltolasZ";
            this.cbEltolasZ.UseVisualStyleBackColor = true;
            // 
            // cbEltolas
            // 
            resources.ApplyResources(this.cbEltolas, "cbEltolas");
            this.cbEltolas.Name = "cbEltolas";
            this.cbEltolas.UseVisualStyleBackColor = true;
            this.cbEltolas.CheckedChanged += new System.EventHandler(this.cbEltolas_CheckedChanged);
            // 
            // rbUseArchitectural
            // 
            resources.ApplyResources(this.rbUseArchitectural, "rbUseArchitectural");
            this.rbUseArchitectural.Name = "rbUseArchitectural";
            this.rbUseArchitectural.UseVisualStyleBackColor = true;
            this.rbUseArchitectural.Click += new System.EventHandler(this.rbUseArchitectural_Click);
            // 
            // rbUseAnalytical
            // 
            resources.ApplyResources(this.rbUseAnalytical, "rbUseAnalytical");
            this.rbUseAnalytical.Checked = true;
            this.rbUseAnalytical.Name = "rbUseAnalytical";
            this.rbUseAnalytical.TabStop = true;
            this.rbUseAnalytical.UseVisualStyleBackColor = true;
            this.rbUseAnalytical.Click += new System.EventHandler(this.rbUseAnalytical_Click);
            // 
            // gbStructMod
            // 
            this.gbStructMod.Controls.Add(this.chStructMod);
            resources.ApplyResources(this.gbStructMod, "gbStructMod");
            this.gbStructMod.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbStructMod.Name = "gbStructMod";
            this.gbStructMod.TabStop = false;
            // 
            // chStructMod
            // 
            resources.ApplyResources(this.chStructMod, "chStructMod");
            this.chStructMod.Checked = true;
            this.chStructMod.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chStructMod.Name = "chStructMod";
            this.chStructMod.UseVisualStyleBackColor = true;
            // 
            // gbJoin
            // 
            this.gbJoin.Controls.Add(this.lbIfCLoser);
            this.gbJoin.Controls.Add(this.edJoin);
            this.gbJoin.Controls.Add(this.label5);
            resources.ApplyResources(this.gbJoin, "gbJoin");
            this.gbJoin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbJoin.Name = "gbJoin";
            this.gbJoin.TabStop = false;
            // 
            // lbIfCLoser
            // 
            resources.ApplyResources(this.lbIfCLoser, "lbIfCLoser");
            this.lbIfCLoser.Name = "lbIfCLoser";
            // 
            // edJoin
            // 
            resources.ApplyResources(this.edJoin, "edJoin");
            this.edJoin.Name = "edJoin";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // gbTol
            // 
            this.gbTol.Controls.Add(this.edTol);
            this.gbTol.Controls.Add(this.label6);
            this.gbTol.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.gbTol, "gbTol");
            this.gbTol.Name = "gbTol";
            this.gbTol.TabStop = false;
            // 
            // edTol
            // 
            resources.ApplyResources(this.edTol, "edTol");
            this.edTol.Name = "edTol";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // gbIvek
            // 
            this.gbIvek.Controls.Add(this.edDegree);
            this.gbIvek.Controls.Add(this.lbByAngle);
            this.gbIvek.Controls.Add(this.edMaxElt);
            this.gbIvek.Controls.Add(this.lbMaxDev);
            this.gbIvek.Controls.Add(this.rbDegree);
            this.gbIvek.Controls.Add(this.rbSmooth);
            resources.ApplyResources(this.gbIvek, "gbIvek");
            this.gbIvek.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbIvek.Name = "gbIvek";
            this.gbIvek.TabStop = false;
            // 
            // edDegree
            // 
            resources.ApplyResources(this.edDegree, "edDegree");
            this.edDegree.Name = "edDegree";
            // 
            // lbByAngle
            // 
            resources.ApplyResources(this.lbByAngle, "lbByAngle");
            this.lbByAngle.Name = "lbByAngle";
            // 
            // edMaxElt
            // 
            resources.ApplyResources(this.edMaxElt, "edMaxElt");
            this.edMaxElt.Name = "edMaxElt";
            // 
            // lbMaxDev
            // 
            resources.ApplyResources(this.lbMaxDev, "lbMaxDev");
            this.lbMaxDev.Name = "lbMaxDev";
            // 
            // rbDegree
            // 
            resources.ApplyResources(this.rbDegree, "rbDegree");
            this.rbDegree.Checked = true;
            this.rbDegree.Name = "rbDegree";
            this.rbDegree.TabStop = true;
            this.rbDegree.UseVisualStyleBackColor = true;
            this.rbDegree.CheckedChanged += new System.EventHandler(this.rbDegree_CheckedChanged);
            // 
            // rbSmooth
            // 
            resources.ApplyResources(this.rbSmooth, "rbSmooth");
            this.rbSmooth.Name = "rbSmooth";
            this.rbSmooth.UseVisualStyleBackColor = true;
            this.rbSmooth.CheckedChanged += new System.EventHandler(this.rbSmooth_CheckedChanged);
            // 
            // gbBetoltes
            // 
            this.gbBetoltes.Controls.Add(this.rbFrissit);
            this.gbBetoltes.Controls.Add(this.rbFelulir);
            resources.ApplyResources(this.gbBetoltes, "gbBetoltes");
            this.gbBetoltes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbBetoltes.Name = "gbBetoltes";
            this.gbBetoltes.TabStop = false;
            // 
            // rbFrissit
            // 
            resources.ApplyResources(this.rbFrissit, "rbFrissit");
            this.rbFrissit.Name = "rbFrissit";
            this.rbFrissit.UseVisualStyleBackColor = true;
            // 
            // rbFelulir
            // 
            resources.ApplyResources(this.rbFelulir, "rbFelulir");
            this.rbFelulir.Checked = true;
            this.rbFelulir.Name = "rbFelulir";
            this.rbFelulir.TabStop = true;
            this.rbFelulir.UseVisualStyleBackColor = true;
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.CheckBoxes = true;
            this.treeView1.Name = "treeView1";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView1.Nodes")))});
            this.treeView1.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCheck);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            this.saveFileDialog1.RestoreDirectory = true;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 1000;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Image = global::RevitApiDLL.Properties.Resources.layers1;
            this.button3.Name = "button3";
            this.toolTip1.SetToolTip(this.button3, resources.GetString("button3.ToolTip"));
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            resources.ApplyResources(this.button4, "button4");
            this.button4.Image = global::RevitApiDLL.Properties.Resources.section;
            this.button4.Name = "button4";
            this.toolTip1.SetToolTip(this.button4, resources.GetString("button4.ToolTip"));
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // gbLanguage
            // 
            resources.ApplyResources(this.gbLanguage, "gbLanguage");
            this.gbLanguage.Controls.Add(this.cbLogDetail);
            this.gbLanguage.Controls.Add(this.button4);
            this.gbLanguage.Controls.Add(this.label7);
            this.gbLanguage.Controls.Add(this.button3);
            this.gbLanguage.Controls.Add(this.cbLanguage);
            this.gbLanguage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbLanguage.Name = "gbLanguage";
            this.gbLanguage.TabStop = false;
            // 
            // cbLogDetail
            // 
            resources.ApplyResources(this.cbLogDetail, "cbLogDetail");
            this.cbLogDetail.Name = "cbLogDetail";
            this.cbLogDetail.UseVisualStyleBackColor = true;
            this.cbLogDetail.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cbLanguage
            // 
            resources.ApplyResources(this.cbLanguage, "cbLanguage");
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Items.AddRange(new object[] {
            resources.GetString("cbLanguage.Items"),
            resources.GetString("cbLanguage.Items1"),
            resources.GetString("cbLanguage.Items2"),
            resources.GetString("cbLanguage.Items3"),
            resources.GetString("cbLanguage.Items4")});
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Sorted = true;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // pbMain
            // 
            resources.ApplyResources(this.pbMain, "pbMain");
            this.pbMain.Name = "pbMain";
            // 
            // pbActual
            // 
            resources.ApplyResources(this.pbActual, "pbActual");
            this.pbActual.Name = "pbActual";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabExport);
            this.tabControl1.Controls.Add(this.tabImport);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabExport
            // 
            this.tabExport.Controls.Add(this.groupBox1);
            this.tabExport.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.tabExport, "tabExport");
            this.tabExport.Name = "tabExport";
            this.tabExport.UseVisualStyleBackColor = true;
            // 
            // tabImport
            // 
            this.tabImport.Controls.Add(this.groupBox3);
            this.tabImport.Controls.Add(this.gbImport);
            resources.ApplyResources(this.tabImport, "tabImport");
            this.tabImport.Name = "tabImport";
            this.tabImport.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.groupBox4);
            this.groupBox3.Controls.Add(this.tvImport);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.btnSupportParams);
            this.groupBox4.Controls.Add(this.lbAnnotationValue);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.lbDesignerValue);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.lbProjectValue);
            this.groupBox4.Controls.Add(this.lbProject);
            this.groupBox4.Controls.Add(this.pbImp);
            this.groupBox4.Controls.Add(this.groupBox9);
            this.groupBox4.Controls.Add(this.groupBox11);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // btnSupportParams
            // 
            resources.ApplyResources(this.btnSupportParams, "btnSupportParams");
            this.btnSupportParams.Name = "btnSupportParams";
            this.btnSupportParams.UseVisualStyleBackColor = true;
            this.btnSupportParams.Click += new System.EventHandler(this.btnSupportParams_Click);
            // 
            // lbAnnotationValue
            // 
            resources.ApplyResources(this.lbAnnotationValue, "lbAnnotationValue");
            this.lbAnnotationValue.AutoEllipsis = true;
            this.lbAnnotationValue.Name = "lbAnnotationValue";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lbDesignerValue
            // 
            resources.ApplyResources(this.lbDesignerValue, "lbDesignerValue");
            this.lbDesignerValue.AutoEllipsis = true;
            this.lbDesignerValue.Name = "lbDesignerValue";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lbProjectValue
            // 
            resources.ApplyResources(this.lbProjectValue, "lbProjectValue");
            this.lbProjectValue.AutoEllipsis = true;
            this.lbProjectValue.Name = "lbProjectValue";
            // 
            // lbProject
            // 
            resources.ApplyResources(this.lbProject, "lbProject");
            this.lbProject.Name = "lbProject";
            // 
            // pbImp
            // 
            resources.ApplyResources(this.pbImp, "pbImp");
            this.pbImp.BackColor = System.Drawing.Color.Transparent;
            this.pbImp.Name = "pbImp";
            this.pbImp.TabStop = false;
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Controls.Add(this.tbEdTolImp);
            this.groupBox9.Controls.Add(this.label11);
            this.groupBox9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // tbEdTolImp
            // 
            resources.ApplyResources(this.tbEdTolImp, "tbEdTolImp");
            this.tbEdTolImp.Name = "tbEdTolImp";
            this.tbEdTolImp.TextChanged += new System.EventHandler(this.tbEdTolImp_TextChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // groupBox11
            // 
            resources.ApplyResources(this.groupBox11, "groupBox11");
            this.groupBox11.Controls.Add(this.rbCreateNew);
            this.groupBox11.Controls.Add(this.rbRefreshImp);
            this.groupBox11.Controls.Add(this.rbOverWriteImp);
            this.groupBox11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.TabStop = false;
            // 
            // rbCreateNew
            // 
            resources.ApplyResources(this.rbCreateNew, "rbCreateNew");
            this.rbCreateNew.Checked = true;
            this.rbCreateNew.Name = "rbCreateNew";
            this.rbCreateNew.TabStop = true;
            this.rbCreateNew.UseVisualStyleBackColor = true;
            // 
            // rbRefreshImp
            // 
            resources.ApplyResources(this.rbRefreshImp, "rbRefreshImp");
            this.rbRefreshImp.Name = "rbRefreshImp";
            this.rbRefreshImp.UseVisualStyleBackColor = true;
            // 
            // rbOverWriteImp
            // 
            resources.ApplyResources(this.rbOverWriteImp, "rbOverWriteImp");
            this.rbOverWriteImp.Name = "rbOverWriteImp";
            this.rbOverWriteImp.UseVisualStyleBackColor = true;
            // 
            // tvImport
            // 
            resources.ApplyResources(this.tvImport, "tvImport");
            this.tvImport.CheckBoxes = true;
            this.tvImport.Name = "tvImport";
            this.tvImport.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvImport.Nodes")))});
            this.tvImport.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvImport_BeforeCheck);
            this.tvImport.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvImport_AfterCheck);
            this.tvImport.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvImport_AfterSelect);
            // 
            // gbImport
            // 
            resources.ApplyResources(this.gbImport, "gbImport");
            this.gbImport.Controls.Add(this.panel2);
            this.gbImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbImport.Name = "gbImport";
            this.gbImport.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.btnImportFile);
            this.panel2.Controls.Add(this.tbImportFile);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Name = "panel2";
            // 
            // btnImportFile
            // 
            resources.ApplyResources(this.btnImportFile, "btnImportFile");
            this.btnImportFile.Image = global::RevitApiDLL.Properties.Resources.folder;
            this.btnImportFile.Name = "btnImportFile";
            this.btnImportFile.UseVisualStyleBackColor = true;
            this.btnImportFile.Click += new System.EventHandler(this.btnImportFile_Click);
            // 
            // tbImportFile
            // 
            resources.ApplyResources(this.tbImportFile, "tbImportFile");
            this.tbImportFile.Name = "tbImportFile";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // MyMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pbActual);
            this.Controls.Add(this.pbMain);
            this.Controls.Add(this.gbLanguage);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "MyMainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MyMainForm_FormClosing);
            this.Load += new System.EventHandler(this.MyMainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbWorkFlow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbImportSettings.ResumeLayout(false);
            this.gbImportSettings.PerformLayout();
            this.gbKulpontossag.ResumeLayout(false);
            this.gbBrepSlice.ResumeLayout(false);
            this.gbBrepSlice.PerformLayout();
            this.gbTranslation.ResumeLayout(false);
            this.gbTranslation.PerformLayout();
            this.gbStructMod.ResumeLayout(false);
            this.gbStructMod.PerformLayout();
            this.gbJoin.ResumeLayout(false);
            this.gbJoin.PerformLayout();
            this.gbTol.ResumeLayout(false);
            this.gbTol.PerformLayout();
            this.gbIvek.ResumeLayout(false);
            this.gbIvek.PerformLayout();
            this.gbBetoltes.ResumeLayout(false);
            this.gbBetoltes.PerformLayout();
            this.gbLanguage.ResumeLayout(false);
            this.gbLanguage.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabExport.ResumeLayout(false);
            this.tabImport.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImp)).EndInit();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.gbImport.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbExportToAxis;
        private System.Windows.Forms.RadioButton rbExportToFile;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox gbLanguage;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.GroupBox gbImportSettings;
        private System.Windows.Forms.GroupBox gbStructMod;
        private System.Windows.Forms.CheckBox chStructMod;
        private System.Windows.Forms.GroupBox gbJoin;
        private System.Windows.Forms.Label lbIfCLoser;
        private System.Windows.Forms.TextBox edJoin;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox gbTol;
        private System.Windows.Forms.TextBox edTol;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox gbIvek;
        private System.Windows.Forms.TextBox edDegree;
        private System.Windows.Forms.Label lbByAngle;
        private System.Windows.Forms.TextBox edMaxElt;
        private System.Windows.Forms.Label lbMaxDev;
        private System.Windows.Forms.RadioButton rbDegree;
        private System.Windows.Forms.RadioButton rbSmooth;
        private System.Windows.Forms.GroupBox gbBetoltes;
        private System.Windows.Forms.RadioButton rbFrissit;
        private System.Windows.Forms.RadioButton rbFelulir;
        private System.Windows.Forms.RadioButton rbUseArchitectural;
        private System.Windows.Forms.RadioButton rbUseAnalytical;
        private System.Windows.Forms.ProgressBar pbMain;
        private System.Windows.Forms.ProgressBar pbActual;
        private System.Windows.Forms.GroupBox gbTranslation;
        private System.Windows.Forms.CheckBox cbEltolasZ;
        private System.Windows.Forms.CheckBox cbEltolas;
        private System.Windows.Forms.GroupBox gbBrepSlice;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox edSliceNum;
        private System.Windows.Forms.CheckBox cbGenStatFromBrep;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabExport;
        private System.Windows.Forms.TabPage tabImport;
        private System.Windows.Forms.GroupBox gbImport;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnImportFile;
        private System.Windows.Forms.TextBox tbImportFile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.PictureBox pbImp;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TextBox tbEdTolImp;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.RadioButton rbRefreshImp;
        private System.Windows.Forms.RadioButton rbOverWriteImp;
        private System.Windows.Forms.TreeView tvImport;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label lbAnnotationValue;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lbDesignerValue;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lbProjectValue;
        private System.Windows.Forms.Label lbProject;
        private System.Windows.Forms.RadioButton rbCreateNew;
        private System.Windows.Forms.Button btnSupportParams;
        private System.Windows.Forms.CheckBox cbOnlySelected;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox gbWorkFlow;
        private System.Windows.Forms.CheckBox cbWorkFlow;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbAxisVersion;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox tbExportFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbKulpontossag;
        private System.Windows.Forms.RadioButton rbCsakLatvany;
        private System.Windows.Forms.RadioButton rbIgazi;
        private System.Windows.Forms.CheckBox cbLogDetail;
    }
}
