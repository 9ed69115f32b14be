/*
 * Dialog that collects user settings inside Revit and runs either an export of the active
 * document's structural elements or an import from a chosen file, depending on the selected tab.
 * The constructor builds the controls, localizes the captions and fills the export category tree.
 * Load then fills the version combo. On the import tab, btnImportFile_Click creates and pre-reads
 * the ImportFromAxis object before the OK button runs it. The outcome goes back to the caller
 * through the public ExportState, ImportState and ImportHappened fields. The _creating flag is
 * shared by several handlers and mutes their reactions while code changes controls.
 */
using RevitApiDLL.MaterialAndSectionRepository;
using RevitApiDLL.Resources;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Color = System.Drawing.Color;

namespace RevitApiDLL
{
    public partial class MyMainForm : Form
    {
        /// <summary>
        /// Logging channel for this form. button1_Click separately switches Logger.Main between
        /// Debug and Info based on cbLogDetail.
        /// </summary>
        public readonly Logger Log = Logger.GetChannel("MyMainForm", eLogLevel.Debug);
        private readonly Command _revitCommandIntf;              // Ez kell a Language-ok kezeléséhez
        /// <summary>
        /// Null when the form is opened without Revit command data. FillTreeData and the
        /// non-import-only path both need it.
        /// </summary>
        private readonly ExternalCommandData _mCommandData;
        public ExportToAxis FExportObj;
        private readonly UIDocument _mActiveDocument;
        public ImportFromAxis FImportObj;
        /// <summary>
        /// Starts as a copy of the constructor's ref argument. Later assignments land only in this
        /// field, so the caller has to read the result from here.
        /// </summary>
        public ExportResult ExportState;
        public ImportResult ImportState;
        /// <summary>
        /// Filled by GetSelectedCategories just before Export is called. It holds only checked
        /// nodes' tags and leaves out the Supports node.
        /// </summary>
        private BuiltInCategory[] _fSelectedCategories;
        private TreeNode _supportNode;           // Az aktuális treeView supports node
        private TreeNode _loadNode;              // loads node

        public ElroLiaOnlineDatabase ElroLiaOnlineDatabase;

        /// <summary>
        /// True while code sets controls that raise events. cbLanguage_SelectedIndexChanged,
        /// tvImport_BeforeCheck and tvImport_AfterCheck return early while it is set.
        /// </summary>
        private bool _creating;
        /// <summary>
        /// Set when an import starts, or up front for import-only use. MyMainForm_FormClosing
        /// clears it when the dialog ends with DialogResult.Cancel.
        /// </summary>
        public bool ImportHappened;
        /// <summary>
        /// Loaded in the constructor, replaced by btnSupportParams_Click, and written back to file
        /// every time the form closes.
        /// </summary>
        public DefaultSupportParameters FdefSupportParameters;
        public bool OnlySelected;

        /// <summary>
        /// This is the only place ElroLiaOnlineDatabase is assigned. Until this task completes,
        /// button3_Click passes whatever the field holds, which may be null.
        /// </summary>
        public async Task LoadSectionsAndMaterials() {
            ElroLiaOnlineDatabase = new ElroLiaOnlineDatabase();
            await ElroLiaOnlineDatabase.Load();
        }

        /// <summary>
        /// Steps run in a set order: InitializeComponent, then import-mode setup, then captions,
        /// then languages. Any exception is logged and the constructor returns, so the steps after
        /// the failing one are skipped.
        /// </summary>
        public MyMainForm(ExternalCommandData commandData, Command revitCommandIntf,
                ref ExportResult exportState, ref ImportResult importState, bool onlyImport)
        {
            try
            {
                _revitCommandIntf = revitCommandIntf;
                _mCommandData = commandData;
                if (commandData != null)
                    _mActiveDocument = _mCommandData.Application.ActiveUIDocument;
                ExportState = exportState;
                ImportState = importState;
                InitializeComponent();
                // Places the export path box by hand inside panel1, filling the width from x=143
                // to 6 pixels before panel1's right edge.
                tbExportFile.Anchor = AnchorStyles.Top;
                tbExportFile.Left = 143;
                tbExportFile.Top = 3;
                tbExportFile.Width = panel1.Width - tbExportFile.Left - 6;
                tbExportFile.Height = 20;
                // Prevents FillLanguages from triggering cbLanguage_SelectedIndexChanged, which
                // would otherwise write the preferred language back and rebuild captions
                // mid-construction.
                _creating = true;
                if (onlyImport) ImportHappened = true;
                // Must run before SetCaptions. In import-only mode it disables tabExport, and
                // SetCaptions then skips FillTreeData.
                ImportTypeBeallitas(onlyImport);
                SetCaptions();
                FillLanguages();
                treeView1.ExpandAll();
                Log.Debug("DefaultSupportParameters.LoadFromFile()");
                FdefSupportParameters = DefaultSupportParameters.LoadFromFile();
                gbWorkFlow.Visible = true;
                _creating = false;
            }
            catch (Exception ex)
            {
                Log.Exception("MyMainForm constructor", ex);
            }
        }

        /// <summary>
        /// Import-only mode hands off to ExportFulTiltas. Otherwise the document must be present: a
        /// read-only file disables the overwrite and refresh import choices, and a saved document's
        /// folder becomes the save dialog's starting directory.
        /// </summary>
        public void ImportTypeBeallitas(bool onlyImport)
        {
            if (onlyImport)
                ExportFulTiltas();
            else
            {
                rbOverWriteImp.Enabled = !_mActiveDocument.Document.IsReadOnlyFile;
                rbRefreshImp.Enabled = !_mActiveDocument.Document.IsReadOnlyFile;
                if (!string.IsNullOrEmpty(_mActiveDocument.Document.PathName))
                {
                    saveFileDialog1.InitialDirectory =
                        Path.GetDirectoryName(_mActiveDocument.Document.PathName);
                }
            }
        }
        /// <summary>
        /// Binds the combo to one item per VersionEnum value, showing VersionRec.ToStringEnums text
        /// and using the enum value as the value. The last item in Enum.GetValues order is
        /// selected. Setting DataSource raises cbAxisVersion_SelectedIndexChanged, which returns
        /// early because FExportObj is still null when Load calls this.
        /// </summary>
        private void FillVersionCombo() {
            cbAxisVersion.Items.Clear();
            var cboVersionitems = 
                  from VersionEnum e 
                   in Enum.GetValues(typeof(VersionEnum)).Cast<VersionEnum>()
                    select new { enumType = e, enumName = VersionRec.ToStringEnums(e) };
            cbAxisVersion.ValueMember = "enumType";
            cbAxisVersion.DataSource = cboVersionitems.ToList();
            cbAxisVersion.DisplayMember = "enumName";
            cbAxisVersion.SelectedIndex = cbAxisVersion.Items.Count - 1;
        }

        /// <summary>
        /// Copies the geometry settings into rec, using a fallback whenever text fails to parse:
        /// tolerance 0.00001, join distance 0.01, max deviation 0.05, slice count 5. Parsing
        /// follows the thread's CurrentCulture, which the language combo does not change.
        /// </summary>
        public void FillSettingsRec(ref RRevitImportSettings rec)
        {
            int i;
            double d;
            d = Double.TryParse(edTol.Text.Trim(), out var d1) ? d1 : 0.00001;
            rec.rEps = d;
            d = Double.TryParse(edJoin.Text.Trim(), out d1) ? d1 : 0.01;
            rec.rAura = d;
            // Exactly one tessellation mode is active. The unused one is stored as -1.
            rec.rTessByDegree = rbDegree.Checked;
            if (rec.rTessByDegree)
            {
                if (Int32.TryParse(edDegree.Text.Trim(), out var i1))
                {
                    i = i1;
                    // Degree is clamped to 5..15. For example, "20" becomes 15, "3" becomes 5, and
                    // non-numeric text becomes 5.
                    if (i < 5) i = 5;
                    else if (i > 15) i = 15;
                }
                else
                {
                    i = 5;
                }

                rec.rTessDegree = i;
                rec.rTessDistance = -1;
            }
            else
            {
                d = Double.TryParse(edMaxElt.Text.Trim(), out d1) ? d1 : 0.05;
                rec.rTessDegree = -1;
                rec.rTessDistance = d;
            }
            rec.rModStatModell = chStructMod.Checked;
            // Checked in priority order: overwrite, then create new. Any other state falls back to
            // refresh.
            if (rbOverWriteImp.Checked)
                rec.rImportType = eImportType.EimpOverWrite;
            else if (rbCreateNew.Checked)
                rec.rImportType = eImportType.EimpCreateNew;
            else
                rec.rImportType = eImportType.EimpRefresh;

            rec.rMoveToOrigo = cbEltolas.Checked;
            // The Z shift only counts when the general shift is also checked.
            rec.rMoveToOrigoZ = cbEltolas.Checked && cbEltolasZ.Checked;
            rec.rSliceWireFrames = cbGenStatFromBrep.Checked;
            rec.rSliceCount = Int32.TryParse(edSliceNum.Text.Trim(), out i) ? i : 5;
            rec.rClearbefore = rbFrissit.Checked;
            rec.rUseEccentricity = rbIgazi.Checked;
        }

        /// <summary>
        /// Binds to the command's language list. It selects the first item that matches
        /// PrefLanguage, or that is not a LanguageData at all.
        /// </summary>
        private void FillLanguages()
        {
            cbLanguage.DataSource = _revitCommandIntf.Languages;
            cbLanguage.DisplayMember = "LocalizedName";
            cbLanguage.ValueMember = "ID";
            foreach (var item in cbLanguage.Items)
            {
                var lngData = item as LanguageData;
                if (lngData == null || lngData.LocId == _revitCommandIntf.PrefLanguage)
                {
                    cbLanguage.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Switches the dialog to import-only use. The export tab is disabled, which
        /// tabControl1_Selecting then enforces. Only "create new" stays selectable, with its group
        /// locked.
        /// </summary>
        public void ExportFulTiltas()
        {
            tabExport.Enabled = false;
            tabControl1.SelectedTab = tabImport;
            rbOverWriteImp.Enabled = false;
            rbRefreshImp.Enabled = false;
            rbCreateNew.Checked = true;
            groupBox11.Enabled = false;
        }

        /// <summary>
        /// Clamped at Maximum, so extra calls beyond the planned step count leave the bar full
        /// instead of throwing.
        /// </summary>
        public void IncMainProgress()
        {
            pbMain.Value = Math.Min(pbMain.Value + 1, pbMain.Maximum);
        }

        public void IncActualProgress()
        {
            pbActual.Value = Math.Min(pbActual.Value + 1, pbActual.Maximum);
        }

        /// <summary>
        /// Value is reset before Maximum changes, so each new phase starts from an empty bar.
        /// </summary>
        public void ResetActualProgress(int maxCount)
        {
            pbActual.Value = 0;
            pbActual.Maximum = maxCount;
        }

        /// <summary>
        /// Reads every caption from the strings resources, which follow CurrentUICulture. It is
        /// rerun after a language change. It also rebuilds the export tree, which resets its
        /// checks, and relabels or reloads the import tree.
        /// </summary>
        private void SetCaptions()
        {
            string wStr;
            wStr = strings.ExportToAxis;
            // The window title is the localized name followed by this assembly's version.
            Text = wStr + " " + Assembly.GetExecutingAssembly().GetName().Version;
            wStr = strings.ExportSettings;
            groupBox1.Text = wStr;
            wStr = strings.SaveToFile;
            rbExportToFile.Text = wStr;
            wStr = strings.WithCOM;
            rbExportToAxis.Text = wStr;
            groupBox2.Text = strings.ElementsToExport;
            gbTol.Text = strings.GeomTol;
            CloseButton.Text = strings.Close;
            label1.Text = strings.FileName;
            gbLanguage.Text = strings.LangSet;
            label7.Text = strings.Language;
            toolTip1.SetToolTip(button2, strings.SelFileToExp);
            toolTip1.SetToolTip(button1, strings.StartExport);
            toolTip1.SetToolTip(CloseButton, strings.CancelsCommand);
            toolTip1.SetToolTip(button4, strings.SectRecogPrefs);
            toolTip1.SetToolTip(button3, strings.MatRecogPrefs);

            //----------- Import Gyüjtő ----------
            gbImportSettings.Text = strings.GeomSettings;
            gbBetoltes.Text = strings.ModelHandling;
            rbFelulir.Text = strings.OverWrite;
            rbFrissit.Text = strings.Refresh;
            gbIvek.Text = strings.ArcTess;
            lbMaxDev.Text = strings.MaxDev;
            lbByAngle.Text = strings.ByAngle;
            gbJoin.Text = strings.Joining;
            lbIfCLoser.Text = strings.IfCloser;
            gbStructMod.Text = strings.StructMod;
            chStructMod.Text = strings.JoinAuto;
            rbUseAnalytical.Text = strings.UseAnalytical;
            rbUseArchitectural.Text = strings.UseArchitectural;
            cbEltolas.Text = strings.Translate;
            cbEltolasZ.Text = strings.TranslateZ;
            cbGenStatFromBrep.Text = strings.StatFromBREP;
            label2.Text = strings.SliceLinear;
            cbOnlySelected.Text = strings.ExpSel;
            gbKulpontossag.Text = strings.Kulpontossag;
            rbCsakLatvany.Text = strings.KulpCsakLatvany;
            rbIgazi.Text = strings.KulpFelhasznalas;

            // ---------- Bepakoló --------------
            label4.Text = strings.FileName;
            groupBox3.Text = strings.ElementsToImport;
            groupBox4.Text = strings.GeomSettingsAndInfo;
            groupBox9.Text = strings.GeomTol;
            groupBox11.Text = strings.ModelHandling;
            rbOverWriteImp.Text = strings.OverWrite;
            rbRefreshImp.Text = strings.Refresh;
            rbCreateNew.Text = strings.CreateNew;
            lbProject.Text = strings.Project;
            label8.Text = strings.Designer;
            label10.Text = strings.Comment;
            btnSupportParams.Text = strings.SupPars;

            gbImport.Text = strings.ImportSettings;
            cbWorkFlow.Text = strings.EmbedWorkFlowParams;
            toolTip1.SetToolTip(pictureBox1, strings.WorkFlowHint);
            label9.Text = strings.AxisVMversion;


            //---------- Fa vezérlés ---------
            if (_mCommandData != null && tabExport.Enabled)
                FillTreeData();
            // Once an import file has been pre-read, its quantities repopulate tvImport. Before
            // that, only the root caption is localized.
            if (FImportObj != null)
            {
                FImportObj.FQuantities.SetTreeView(tvImport);
            }
            else
            {
                tvImport.Nodes[0].Text = strings.AllWithStatic;
            }
        }

        /// <summary>
        /// Fa minden elem
        /// </summary>
        /// <param name="node"></param>
        /// <param name="wList"></param>
        public static void GetAllNodes(TreeNode node, ICollection<TreeNode> wList)
        {
            // Depth-first pre-order walk that leaves out the starting node itself. For the tree
            // built in FillTreeData, starting at the root gives 13 nodes, from "Geometric items"
            // through "Supports".
            foreach (TreeNode child in node.Nodes)
            {
                wList.Add(child);
                if (child.Nodes.Count > 0)
                {
                    GetAllNodes(child, wList);
                }
            }
        }
        private void GetSelectedCategories()
        {
            var wList = new List<TreeNode>();
            GetAllNodes(treeView1.Nodes[0], wList);
            // Parent nodes carry no Tag. They never reach the cast because they stay grey and
            // unchecked. The Loads node does pass through, with its eEffTag value.
            _fSelectedCategories = wList.Where(node => node.Checked)
                    .Where(node => !((BuiltInCategory) node.Tag == (BuiltInCategory) eEffTag.Support))
                    .Select(node => (BuiltInCategory) node.Tag).ToArray();
        }

        /// <summary>
        /// Rebuilds the export tree with English texts that FillTreeNodesText uses as keys. It then
        /// checks and darkens only the categories that have at least one instance in the document.
        /// The ExportToAxis built here serves only to supply the list of exportable categories.
        /// </summary>
        private void FillTreeData()
        {
            double wTol, d;
            wTol = Double.TryParse(edTol.Text.Trim(), out d) ? d : 0.00001;
            treeView1.Nodes.Clear();
            TreeNode wNode1 = treeView1.Nodes.Add("All items with statical models");
            TreeNode wNode2 = wNode1.Nodes.Add("Geometric items");
            TreeNode wNode3 = wNode2.Nodes.Add("Linear elements");
            TreeNode wNode5 = wNode3.Nodes.Add("Trusses");
            TreeNode wNode6 = wNode3.Nodes.Add("Columns");
            TreeNode wNode7 = wNode3.Nodes.Add("Beams");
            TreeNode wNode4 = wNode2.Nodes.Add("Surface elements");
            TreeNode wNode8 = wNode4.Nodes.Add("Walls");
            TreeNode wNode9 = wNode4.Nodes.Add("Floors");
            TreeNode wNode10 = wNode4.Nodes.Add("Structural floors");
            TreeNode wNode11 = wNode4.Nodes.Add("Ramps");
            TreeNode wNode12 = wNode4.Nodes.Add("Roofs");
            TreeNode wNode13 = wNode1.Nodes.Add("Loads");
            TreeNode wNode15 = wNode1.Nodes.Add("Supports");

            var wIntf = new ExportToAxis(_mCommandData, _revitCommandIntf, _mActiveDocument, wTol, rbUseAnalytical.Checked, this, cbWorkFlow.Checked);
            BuiltInCategory[] wCatArray = wIntf.Exportables.ToArray();
            Document document = _mActiveDocument.Document;
            FilteredElementCollector wFec = Utils.GetStructuralElements(in document, wCatArray).WhereElementIsNotElementType();

            var wList = new List<TreeNode>();
            GetAllNodes(treeView1.Nodes[0], wList);
            // The root is set here because GetAllNodes leaves it out. FillTreeNodesText would
            // throw on its English text anyway, since that text has children but no case.
            treeView1.Nodes[0].Text = strings.AllWithStatic;
            FillTreeNodesText(wList);

            bool wLoads = false;
            var wLoadList = new List<BuiltInCategory> {BuiltInCategory.OST_PointLoads, BuiltInCategory.OST_LineLoads, BuiltInCategory.OST_AreaLoads};

            // Each element is matched against the nodes in list order. The inner loop breaks on
            // the first leaf whose tag equals the element's category.
            foreach (Element wElem in wFec)
            {
                if (wElem.Category == null) continue;
                var wBiC = (BuiltInCategory)wElem.Category.Id.Value;
                if (!wLoads)
                {
                    int index = wLoadList.IndexOf(wBiC);
                    // Set once any point, line or area load is seen, and never cleared after that.
                    if (index != -1) wLoads = true;
                }

                foreach (TreeNode wTreeNode in wList)
                {
                    if (wTreeNode.Tag == null) continue;
                    if ((BuiltInCategory)wTreeNode.Tag == wBiC)
                    {
                        // The colour has to turn black before Checked is set, because
                        // treeView1_BeforeCheck cancels any check on a grey node, including one
                        // made from code.
                        wTreeNode.ForeColor = Color.Black;
                        wTreeNode.Checked = true;
                        break;
                    }

                    // Loads and Supports sit at the end of the list. They are reached only for an
                    // element whose category matched no earlier leaf.
                    if (wLoads)
                        if ((BuiltInCategory)wTreeNode.Tag == (BuiltInCategory)eEffTag.Load)
                        {
                            _loadNode = wTreeNode;
                            wTreeNode.ForeColor = Color.Black;
                            wTreeNode.Checked = true;
                        }

                    if ((BuiltInCategory)wTreeNode.Tag == (BuiltInCategory)eEffTag.Support)
                    {
                        _supportNode = wTreeNode;
                        wTreeNode.ForeColor = Color.Black;
                        wTreeNode.Checked = true;
                    }
                }
            }
            treeView1.ExpandAll();
        }

        /// <summary>
        /// Resets every node to unchecked grey and replaces each English key text with its
        /// localized text. Leaves also get a BuiltInCategory or eEffTag tag. Parents only get new
        /// text. Any unknown text throws RevitAxisExportException, so this must run on freshly
        /// built nodes and not on nodes already localized.
        /// </summary>
        public static void FillTreeNodesText(List<TreeNode> treeNodes)
        {
            foreach (TreeNode i in treeNodes)
            {
                i.Checked = false;
                i.ForeColor = Color.Gray;
                string name = i.Text;
                switch (name)
                {
                    // leaf nodes    
                    case "Trusses":    i.Text = strings.Trusses;    i.Tag = (BuiltInCategory)(-2009600); break;
                    case "Columns":    i.Text = strings.Columns;    i.Tag = BuiltInCategory.OST_StructuralColumns; break;
                    case "Beams":      i.Text = strings.Beams;      i.Tag = BuiltInCategory.OST_StructuralFraming; break;
                    case "Walls":      i.Text = strings.Walls;      i.Tag = BuiltInCategory.OST_Walls; break;
                    case "Floors":     i.Text = strings.Floors;     i.Tag = BuiltInCategory.OST_Floors; break;
                    case "Structural floors":
                                       i.Text = strings.StructuralFloors;        i.Tag = BuiltInCategory.OST_StructuralFoundation; break;
                    case "Ramps":      i.Text = strings.Ramps;      i.Tag = BuiltInCategory.OST_Ramps; break;
                    case "Roofs":      i.Text = strings.Roofs;      i.Tag = BuiltInCategory.OST_Roofs; break;
                    case "Loads":      i.Text = strings.Loads;      i.Tag = (BuiltInCategory)eEffTag.Load; break;
                    case "Supports":   i.Text = strings.Supports;     i.Tag = (BuiltInCategory)eEffTag.Support; break;
                    case "Reinforcements":
                        i.Text = strings.Reinforcements; i.Tag = (BuiltInCategory)(-2009016); break;

                    default:
                        {
                            if (i.Nodes.Count > 0)
                            {
                                switch (name)
                                {
                                    // not leaf nodes
                                    case "Geometric items":         i.Text = strings.GeometricItems; break;
                                    case "Linear elements":         i.Text = strings.LinElements; break;
                                    case "Surface elements":        i.Text = strings.SurfElements; break;
                                    default: throw new RevitAxisExportException(strings.UnhandledFillTree);
                                }
                                break;
                            }
                            throw new RevitAxisExportException(strings.UnhandledFillTree);
                        }
                }
            }
        }

        /// <summary>
        /// Options only the AxisVM route uses are enabled when rbExportToAxis is checked. Joining
        /// and the structural model settings also require the architectural model. The file path
        /// panel works the opposite way.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            panel1.Enabled = !rbExportToAxis.Checked;
            gbBetoltes.Enabled = rbExportToAxis.Checked;
            gbIvek.Enabled = rbExportToAxis.Checked;
            gbJoin.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
            gbStructMod.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
            cbEltolas.Enabled = rbExportToAxis.Checked;
            cbEltolasZ.Enabled = rbExportToAxis.Checked && cbEltolas.Checked;
            cbOnlySelected.Enabled = true;
            gbBrepSlice.Enabled = rbExportToAxis.Checked;
            edSliceNum.Enabled = rbExportToAxis.Checked && cbGenStatFromBrep.Checked;
            gbKulpontossag.Enabled = rbExportToAxis.Checked;
        }

        /// <summary>
        /// Handles the other radio button of the same pair, applying the same rules. The Z shift
        /// box is always disabled in file mode.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            panel1.Enabled = rbExportToFile.Checked;
            gbBetoltes.Enabled = rbExportToAxis.Checked;
            gbIvek.Enabled = rbExportToAxis.Checked;
            gbJoin.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
            gbStructMod.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
            cbEltolas.Enabled = rbExportToAxis.Checked;
            cbEltolasZ.Enabled = false;
            cbOnlySelected.Enabled = true;
            gbBrepSlice.Enabled = rbExportToAxis.Checked;
            edSliceNum.Enabled = rbExportToAxis.Checked && cbGenStatFromBrep.Checked;
            gbKulpontossag.Enabled = rbExportToAxis.Checked;
        }

        private void MyMainForm_Load(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(button2, strings.SelFileToExp);
            toolTip1.SetToolTip(button1, strings.StartExport);
            toolTip1.SetToolTip(CloseButton, strings.CancelsCommand);
            // Hides the AxisVM route, leaving file export as the visible choice, since
            // rbExportToFile starts checked.
            rbExportToAxis.Visible = false;
            FillVersionCombo();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tbExportFile.Text = saveFileDialog1.FileName;
            }
        }

        /// <summary>
        /// button1 has DialogResult OK, so the form closes after this handler returns even on paths
        /// that do not call Close. Any exception is logged and ends the export or import as an
        /// unknown error.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            double wTol, d;
            FileLogger wFLog = null;
            string wVersion =
              FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            // The log level is read here at the moment OK is pressed, not when the checkbox
            // changes.
            Logger.Main.Level = cbLogDetail.Checked ? eLogLevel.Debug : eLogLevel.Info;
            try
            {
                // Tab index 0 is the export tab. Any other tab runs the import.
                if (tabControl1.SelectedIndex == 0)
                {
                    #region Exportálás
                    // ------ Exportálás Revit --> Axis --------
                    bool wCancelPressed;
                    if (rbExportToFile.Checked)
                    {
                        if (tbExportFile.Text.Trim() != "")
                        {
                            wTol = Double.TryParse(edTol.Text.Trim(), out d) ? d : 0.00001;
                            // The log file sits next to the export target with ".log" appended. It
                            // is closed in the finally block.
                            wFLog = new FileLogger(tbExportFile.Text.Trim() + ".log", Logger.Main);
                            Log.Info("Revit to ElroLia inteface version:" + wVersion);
                            FExportObj =
                                new ExportToAxis(_mCommandData, _revitCommandIntf,
                                    _mActiveDocument, tbExportFile.Text.Trim(), wTol,
                                    rbUseAnalytical.Checked, this, cbWorkFlow.Checked);
                        }
                        else
                        {
                            // With an empty path, the export ends as erNoFileName and the form
                            // closes. FExportObj stays null, so the check below returns.
                            ExportState = ExportResult.erNoFileName;
                            FExportObj = null;
                            Close();
                        }
                    }
                    else
                    {
                        wTol = Double.TryParse(edTol.Text.Trim(), out d) ? d : 0.00001;
                        FExportObj = new ExportToAxis(_mCommandData, _revitCommandIntf,
                            _mActiveDocument, wTol, rbUseAnalytical.Checked, this, cbWorkFlow.Checked);
                    }
                    if (FExportObj == null)
                        return;
                    GetSelectedCategories();
                    // These node references stay null when FillTreeData found no load or support,
                    // so those parts are then skipped.
                    FExportObj.ExportSupportsToo = _supportNode != null && _supportNode.Checked;
                    FExportObj.ExportLoadsToo = _loadNode != null && _loadNode.Checked;
                    wCancelPressed = false;
                    // Sized for seven main export steps. IncMainProgress clamps if more are
                    // reported.
                    pbMain.Maximum = 7;
                    pbMain.Value = 0;
                    pbMain.Visible = true;
                    pbActual.Value = 0;
                    pbActual.Visible = true;
                    // The combo's value is the VersionEnum item, unboxed to int. It sets both the
                    // exporter's target version and the material standards offered for that
                    // version.
                    var wVersion1 = (int) cbAxisVersion.SelectedValue;
                    FExportObj.VersionInfo.FromInt(wVersion1);
                    AxisMaterials.FillSupportedStandards(wVersion1);

                    if (FExportObj.Export(_fSelectedCategories,
                      ref wCancelPressed))
                    {
                        // A successful run that the user cancelled shows no message and leaves
                        // ExportState unchanged here.
                        if (!wCancelPressed)
                        {
                            Log.Info("Exporting data succeeded");
                            MessageBox.Show("Exporting data succeeded", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            Close();
                        }
                    }
                    else
                    {
                        Log.Warning("Exporting data failed or stopped by user");
                        MessageBox.Show("Exporting data failed or stopped by user", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    pbMain.Visible = false;
                    pbActual.Visible = false;
                    #endregion

                    Close();
                }
                else
                {
                    #region Import
                    // FImportObj is created by btnImportFile_Click, so a file must have been
                    // chosen and pre-read there first. The log file is the import path with ".log"
                    // appended.
                    wFLog = new FileLogger(tbImportFile.Text.Trim() + ".log", Logger.Main);
                    Log.Info("ElroLia to Revit inteface version:" + wVersion);

                    ImportHappened = true;
                    // Itt történik az Axis --> Revit átadás
                    pbMain.Maximum = 14;
                    pbMain.Value = 0;
                    pbMain.Visible = true;
                    pbActual.Value = 0;
                    pbActual.Visible = true;
                    if (FImportObj.Read())
                    {
                        IncMainProgress();
                        eImportType wIType = eImportType.EimpCreateNew;

                        // Same priority as FillSettingsRec: overwrite, then refresh, otherwise
                        // create new.
                        if (rbOverWriteImp.Checked)
                        {
                            wIType = eImportType.EimpOverWrite;
                        }
                        else
                        {
                            if (rbRefreshImp.Checked)
                            {
                                wIType = eImportType.EimpRefresh;
                            }
                        }

                        if (FImportObj.PushToRevit(wIType))
                        {
                            if (FImportObj.FProjectInfo.WorkFlowCompatible) {

                                // Workflow parameters are added in two stages, and both must
                                // succeed. Element GUIDs are then assigned except on refresh, and
                                // the former shared parameters file is restored even if that
                                // assignment throws.
                                if (FImportObj.WorkFlow.TryToInjectWorkFlowParamsToProject())
                                if (FImportObj.WorkFlow.TryToInjectProjectParameters()) {
                                    try {
                                        if (wIType != eImportType.EimpRefresh) 
                                            FImportObj.WorkFlow.SetNewElemenetsWorkFlowGuid();
                                    }
                                    finally {
                                        FImportObj.WorkFlow.RestoreFormerSharedParamsFile();
                                    }
                                }
                            }
                            Log.Info("Importing data succeeded");
                        }
                        else
                        {
                            // If Read itself fails, no state is set here. Only a failed push is
                            // reported as erProjectPreparation.
                            ImportState = ImportResult.erProjectPreparation;
                            string wMess = "Importing data failed";
                            Log.Info(wMess);
                        }
                    }
                    Close();
                    Log.Info("Importing finished.");
                    pbMain.Visible = false;
                    pbActual.Visible = false;
                    #endregion
                }
            }
            catch (Exception exp)
            {
                Log.Exception("button1_Click(OK)", exp);
                // The failure is recorded against whichever tab was active. The form still closes
                // afterwards because of button1's DialogResult.
                if (tabControl1.SelectedIndex == 0) ExportState = ExportResult.erUnkownError;
                else ImportState = ImportResult.erUnkownError;
            }
            finally
            {
                if (wFLog != null)
                    wFLog.Close();
            }
        }

        /// <summary>
        /// Grey nodes are categories absent from the document. Vetoing their check keeps them, and
        /// their untagged parents, out of GetSelectedCategories.
        /// </summary>
        private void treeView1_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        { if (Color.Gray == e.Node.ForeColor) e.Cancel = true; }

        /// <summary>
        /// The button's DialogResult is Cancel, so the form closes after this. The result is
        /// recorded as a user stop on a usable export tab, and as a simple exit otherwise.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabExport && tabExport.Enabled)
                ExportState = ExportResult.erUserStopAtMain;
            else
                ImportState = ImportResult.erSimpleExit;
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_creating) return;
            var lngData = cbLanguage.SelectedItem as LanguageData;
            if (lngData != null)
                _revitCommandIntf.PrefLanguage = lngData.LocId;
            // Only CurrentUICulture changes, so resource strings switch language while number
            // parsing keeps CurrentCulture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(_revitCommandIntf.PrefLanguage);
            SetCaptions();
            // Persists the choice so later sessions start in the same language.
            Command.WritePrefLanguage(_revitCommandIntf.PrefLanguage);
            // Guards ResetBindings and the reselect loop below, because both raise this same handler
            // again and would otherwise recurse.
            _creating = true;
            _revitCommandIntf.Languages.ResetBindings();
            foreach (var item in cbLanguage.Items)
            {
                var lngData1 = item as LanguageData;
                if (lngData1 == null || lngData1.LocId == _revitCommandIntf.PrefLanguage)
                {
                    cbLanguage.SelectedItem = item;
                    break;
                }
            }
            _creating = false;
        }

        /// <summary>
        /// Smoothing and by-angle tessellation each enable their own input and disable the other's.
        /// rbDegree_CheckedChanged mirrors this.
        /// </summary>
        private void rbSmooth_CheckedChanged(object sender, EventArgs e)
        {
            lbMaxDev.Enabled = rbSmooth.Checked;
            edMaxElt.Enabled = rbSmooth.Checked;
            lbByAngle.Enabled = !rbSmooth.Checked;
            edDegree.Enabled = !rbSmooth.Checked;
        }

        private void rbDegree_CheckedChanged(object sender, EventArgs e)
        {
            lbMaxDev.Enabled = !rbDegree.Checked;
            edMaxElt.Enabled = !rbDegree.Checked;
            lbByAngle.Enabled = rbDegree.Checked;
            edDegree.Enabled = rbDegree.Checked;
        }

        /// <summary>
        /// Clicking either model choice recomputes the two groups that depend on it, using the same
        /// rule as the export-route handlers.
        /// </summary>
        private void rbUseAnalytical_Click(object sender, EventArgs e)
        {
            gbJoin.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
            gbStructMod.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
        }

        private void rbUseArchitectural_Click(object sender, EventArgs e)
        {
            gbJoin.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
            gbStructMod.Enabled = rbExportToAxis.Checked && !rbUseAnalytical.Checked;
        }

        /// <summary>
        /// The Z shift is offered only while the general shift is checked. The export-route
        /// handlers may override this.
        /// </summary>
        private void cbEltolas_CheckedChanged(object sender, EventArgs e)
        {
            cbEltolasZ.Enabled = cbEltolas.Checked;
        }

        private void cbGenStatFromBrep_CheckedChanged(object sender, EventArgs e)
        {
            edSliceNum.Enabled = cbGenStatFromBrep.Checked;
        }

        /// <summary>
        /// Cancelling the dialog leaves the previous FImportObj and labels unchanged. Otherwise a
        /// new ImportFromAxis is built with the current import tolerance, defaulting to 0.00001,
        /// and pre-read. It gets the import-only flag from tabExport's state and the current
        /// support defaults. Logging during this goes to the file's ".log" companion until the
        /// using block ends.
        /// </summary>
        private void btnImportFile_Click(object sender, EventArgs e)
        {
            double wTol, d;
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;

            tbImportFile.Text = openFileDialog1.FileName;
            if (tbImportFile.Text.Trim() != "")
            {
                using (new FileLogger(tbImportFile.Text.Trim() + ".log", Logger.Main))
                {
                    wTol = Double.TryParse(tbEdTolImp.Text.Trim(), out d) ? d : 0.00001;
                    FImportObj = new ImportFromAxis(
                      _mCommandData, _revitCommandIntf, _mActiveDocument, tbImportFile.Text.Trim(),
                      wTol, this, !tabExport.Enabled, FdefSupportParameters);
                    // While set, tvImport handlers skip the grey-node veto and the parent-to-child
                    // propagation. This lets code fill the import tree freely.
                    _creating = true;

                    try {
                        if (FImportObj.PreRead()) {
                            pbImp.Image = FImportObj.PreviewImage;
                            // Empty fields keep whatever text the label already shows.
                            if (FImportObj.Project != "")
                                lbProjectValue.Text = FImportObj.Project;
                            if (FImportObj.Designer != "")
                                lbDesignerValue.Text = FImportObj.Designer;
                            if (FImportObj.Comment != "")
                                lbAnnotationValue.Text = FImportObj.Comment;
                        } else {
                            // PreRead has set ImportState: erVersionError for a newer file, erPreReadError otherwise.
                        }
                    }
                    catch (Exception wExp) {
                        Log.Exception("btnImportFile_Click", wExp);
                    }
                    finally {
                        _creating = false;
                    }
                }
            }
            else
            {
                // An empty path ends the import as erNoFileName and closes the dialog.
                ImportState = ImportResult.erNoFileName;
                FImportObj = null;
                Close();
            }
        }

        /// <summary>
        /// Pushes each edit straight into the importer. Unparsable text falls back to 0.00001 and
        /// does nothing before a file is chosen.
        /// </summary>
        private void tbEdTolImp_TextChanged(object sender, EventArgs e)
        {
            if (FImportObj == null) return;
            double wTol, d;
            wTol = Double.TryParse(tbEdTolImp.Text.Trim(), out d) ? d : 0.00001;
            FImportObj.Epsilon = wTol;
        }

        /// <summary>
        /// Exposes the import tree so other code can fill it.
        /// </summary>
        public TreeView ImportTreeView {get { return tvImport; }}

        private void tvImport_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (_creating) return;
            if (Color.Gray == e.Node.ForeColor) e.Cancel = true;
        }

        /// <summary>
        /// Copies a parent's new check state to its non-grey children. A child whose state changes
        /// raises this event in turn, so the change cascades down the subtree.
        /// </summary>
        private void tvImport_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_creating) return;
            TreeNode node = e.Node;
            if (node.Nodes.Count > 0)
            {
                foreach (var tn in node.Nodes.Cast<TreeNode>().Where(node1 => node1.ForeColor != Color.Gray))
                {
                    tn.Checked = node.Checked;
                }
            }
        }

        /// <summary>
        /// Keeps a disabled export tab from being selected, for example in import-only mode.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage == tabExport)
            {
                if (!tabExport.Enabled)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Support defaults are saved on every close. A Cancel result, such as from CloseButton,
        /// clears ImportHappened even when it was set up front for import-only use.
        /// </summary>
        private void MyMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            FdefSupportParameters.SaveToFile();
            if (DialogResult == DialogResult.Cancel)
            {
                ImportHappened = false;
            }
        }

        /// <summary>
        /// The defaults are replaced only when the dialog returns OK. They are rebuilt from its
        /// OrigData through LoadFrom.
        /// </summary>
        private void btnSupportParams_Click(object sender, EventArgs e)
        {
            var wForm = new DefaultSupportParamsForm(FdefSupportParameters);
            
            if (wForm.ShowDialog() == DialogResult.OK)
            {
                FdefSupportParameters = DefaultSupportParameters.LoadFrom(wForm.OrigData);
            }

        }

        /// <summary>
        /// Mirrors the checkbox into the public OnlySelected field.
        /// </summary>
        private void cbOnlySelected_CheckedChanged(object sender, EventArgs e)
        {
            OnlySelected = cbOnlySelected.Checked;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Passes the shared online database, which is null until LoadSectionsAndMaterials has
            // run.
            var materialRecognitionForm = new MaterialRecognitionForm(ElroLiaOnlineDatabase);
            materialRecognitionForm.ShowDialog();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Opens the section settings form in preferences mode as a modal dialog.
            var sectionSettingForm = new SectionSetting(_revitCommandIntf, SectionSetting.FormType.PreferencesSetting);
            sectionSettingForm.ShowDialog();
        }

        /// <summary>
        /// Keeps an existing exporter's target version in sync with the combo. Returns early while
        /// no exporter exists, as during FillVersionCombo.
        /// </summary>
        private void cbAxisVersion_SelectedIndexChanged(object sender, EventArgs e) {
            if (FExportObj == null) return;
            var version = cbAxisVersion.SelectedValue;
            FExportObj.VersionInfo.FromInt((int)version);
        }

        private void TvImport_AfterSelect(object sender, TreeViewEventArgs e) {

        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
