/*
 * Hosts a two-tab Revit dialog that either exports structural elements of the active document or
 * imports a file back into Revit. Construction stores the Revit command data, localizes every
 * caption through the strings resources, and builds the export category tree by checking which
 * categories actually have elements in the document. Check events on both trees are filtered by
 * node colour and by the _creating flag. Picking an import file creates an ImportFromAxis object
 * and pre-reads it, and the OK button then either builds an ExportToAxis and runs Export on the
 * checked categories, or runs Read and PushToRevit on that pre-read object. Results go out through
 * the public ExportState, ImportState and ImportHappened fields, and support defaults are loaded
 * at construction and saved whenever the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApiDLL.MaterialAndSectionRepository;
using RevitApiDLL.Resources;
using RevitIFC;
using Color = System.Drawing.Color;
using ComboBox = System.Windows.Forms.ComboBox;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;

#nullable disable


namespace RevitApiDLL;

/// <summary>
/// Export/import dialog. The caller builds it with the command context, reads the result fields
/// after it closes, and can call LoadSectionsAndMaterials to fill the database used by the material
/// recognition button.
/// </summary>
public class MyMainForm : Form
{
	/// <summary>
	/// Debug-level channel for this form. button1_Click switches the main logger between Debug and
	/// Info from cbLogDetail before each run.
	/// </summary>
	public readonly Logger Log = Logger.GetChannel(nameof (MyMainForm), eLogLevel.Debug);
	public ExportToAxis FExportObj;
	public ImportFromAxis FImportObj;
	public ElroLiaOnlineDatabase ElroLiaOnlineDatabase;
	/// <summary>
	/// Supplies the language list, the preferred language and the section preferences, and is
	/// passed on to every ExportToAxis and ImportFromAxis this form creates.
	/// </summary>
	private readonly Command _revitCommandIntf;
	private readonly ExternalCommandData _mCommandData;
	/// <summary>
	/// Null when no command data was given. Every path that reads the Revit document through it
	/// then goes unused or is skipped by the commandData check in SetCaptions.
	/// </summary>
	private readonly UIDocument _mActiveDocument;
	/// <summary>
	/// Seeded from the constructor's ref arguments, but later results are written only to these
	/// fields, never back through the ref parameters. Callers must read the fields after the dialog
	/// closes.
	/// </summary>
	public ExportResult ExportState;
	public ImportResult ImportState;
	/// <summary>
	/// Filled by GetSelectedCategories just before Export. It holds the checked category tags minus
	/// the Supports tag, which travels separately through ExportSupportsToo.
	/// </summary>
	private BuiltInCategory[] _fSelectedCategories;
	/// <summary>
	/// Cached by FillTreeData when the Supports or Loads node gets enabled. They stay null if no
	/// qualifying element was found, and button1_Click treats null as "do not export".
	/// </summary>
	private TreeNode _supportNode;
	private TreeNode _loadNode;
	/// <summary>
	/// Set while the form changes controls by code, so that cbLanguage, tvImport and their check
	/// handlers ignore the events this raises.
	/// </summary>
	private bool _creating;
	/// <summary>
	/// Raised for import-only construction and on every import run. FormClosing clears it again
	/// when the dialog ends with Cancel.
	/// </summary>
	public bool ImportHappened;
	public DefaultSupportParameters FdefSupportParameters;
	/// <summary>
	/// Mirrors cbOnlySelected through its CheckedChanged handler, so code outside the form can read
	/// the choice.
	/// </summary>
	public bool OnlySelected = false;
	private IContainer components;
	private Button CloseButton;
	private GroupBox groupBox1;
	private RadioButton rbExportToAxis;
	private RadioButton rbExportToFile;
	private GroupBox groupBox2;
	private TreeView treeView1;
	private Button button1;
	private SaveFileDialog saveFileDialog1;
	private ToolTip toolTip1;
	private GroupBox gbLanguage;
	private ComboBox cbLanguage;
	private GroupBox gbImportSettings;
	private GroupBox gbStructMod;
	private CheckBox chStructMod;
	private GroupBox gbJoin;
	private Label lbIfCLoser;
	private TextBox edJoin;
	private Label label5;
	private GroupBox gbTol;
	private TextBox edTol;
	private Label label6;
	private GroupBox gbIvek;
	private TextBox edDegree;
	private Label lbByAngle;
	private TextBox edMaxElt;
	private Label lbMaxDev;
	private RadioButton rbDegree;
	private RadioButton rbSmooth;
	private GroupBox gbBetoltes;
	private RadioButton rbFrissit;
	private RadioButton rbFelulir;
	private RadioButton rbUseArchitectural;
	private RadioButton rbUseAnalytical;
	private ProgressBar pbMain;
	private ProgressBar pbActual;
	private GroupBox gbTranslation;
	private CheckBox cbEltolasZ;
	private CheckBox cbEltolas;
	private GroupBox gbBrepSlice;
	private Label label2;
	private TextBox edSliceNum;
	private CheckBox cbGenStatFromBrep;
	private Label label3;
	private TabControl tabControl1;
	private TabPage tabExport;
	private TabPage tabImport;
	private GroupBox gbImport;
	private Panel panel2;
	private Button btnImportFile;
	private TextBox tbImportFile;
	private Label label4;
	private GroupBox groupBox3;
	private GroupBox groupBox4;
	private PictureBox pbImp;
	private GroupBox groupBox9;
	private TextBox tbEdTolImp;
	private Label label11;
	private GroupBox groupBox11;
	private RadioButton rbRefreshImp;
	private RadioButton rbOverWriteImp;
	private TreeView tvImport;
	private OpenFileDialog openFileDialog1;
	private Label lbAnnotationValue;
	private Label label10;
	private Label lbDesignerValue;
	private Label label8;
	private Label lbProjectValue;
	private Label lbProject;
	private RadioButton rbCreateNew;
	private Button btnSupportParams;
	private CheckBox cbOnlySelected;
	private Button button3;
	private Button button4;
	private Label label7;
	private GroupBox gbWorkFlow;
	private CheckBox cbWorkFlow;
	private PictureBox pictureBox1;
	private Label label9;
	private ComboBox cbAxisVersion;
	private Panel panel1;
	private Button button2;
	private TextBox tbExportFile;
	private Label label1;
	private GroupBox gbKulpontossag;
	private RadioButton rbCsakLatvany;
	private RadioButton rbIgazi;
	private CheckBox cbLogDetail;

	public MyMainForm(
		ExternalCommandData commandData,
		Command revitCommandIntf,
		ref ExportResult exportState,
		ref ImportResult importState,
		bool onlyImport)
	{
		// Any failure during setup is logged and swallowed, so the caller still gets a form even
		// if setup stopped partway.
		try
		{
			// These fields must be set before InitializeComponent and the setup calls below,
			// because SetCaptions and FillTreeData read them.
			this._revitCommandIntf = revitCommandIntf;
			this._mCommandData = commandData;
			if (commandData != null)
				this._mActiveDocument = this._mCommandData.Application.ActiveUIDocument;
			this.ExportState = exportState;
			this.ImportState = importState;
			this.InitializeComponent();
			// Overrides the designer layout: the file box sits 143 px from the left of panel1 and
			// stretches to 6 px short of its right edge.
			tbExportFile.Anchor = AnchorStyles.Top;
			tbExportFile.Left = 143;
			tbExportFile.Top = 3;
			tbExportFile.Width = panel1.Width - tbExportFile.Left - 6;
			tbExportFile.Height = 20;
			// Keeps cbLanguage_SelectedIndexChanged from firing its save-and-relabel logic while
			// FillLanguages sets the first selection.
			this._creating = true;
			if (onlyImport)
				this.ImportHappened = true;
			// Must run before SetCaptions, because disabling the export tab here makes SetCaptions
			// skip building the export tree.
			this.ImportTypeBeallitas(onlyImport);
			this.SetCaptions();
			this.FillLanguages();
			this.treeView1.ExpandAll();
			Log.Debug("DefaultSupportParameters.LoadFromFile()");
			FdefSupportParameters = DefaultSupportParameters.LoadFromFile();
			gbWorkFlow.Visible = true;
			this._creating = false;
		}
		catch (Exception ex)
		{
			Log.Exception(nameof (MyMainForm) + " constructor", ex);
		}
	}

	/// <summary>
	/// The field is assigned before Load is awaited, so it is already non-null while loading is
	/// still in progress. No other code in this form assigns it.
	/// </summary>
	public async Task LoadSectionsAndMaterials()
	{
		ElroLiaOnlineDatabase = new ElroLiaOnlineDatabase();
		await ElroLiaOnlineDatabase.Load();
	}

	/// <summary>
	/// In import-only mode the export side is switched off. Otherwise overwrite and refresh import
	/// are allowed only for a writable document, and the save dialog opens in the document's folder
	/// once the document has a path.
	/// </summary>
	public void ImportTypeBeallitas(bool onlyImport)
	{
		if (onlyImport)
		{
			this.ExportFulTiltas();
		}
		else
		{
			this.rbOverWriteImp.Enabled = !this._mActiveDocument.Document.IsReadOnlyFile;
			this.rbRefreshImp.Enabled = !this._mActiveDocument.Document.IsReadOnlyFile;
			if (!string.IsNullOrEmpty(this._mActiveDocument.Document.PathName))
				this.saveFileDialog1.InitialDirectory = Path.GetDirectoryName(this._mActiveDocument.Document.PathName);
		}
	}

	/// <summary>
	/// Binds the combo to (enum value, display text) pairs, one for each VersionEnum member, and
	/// selects the last one. The selected enum, unboxed to its integer, picks the material
	/// standards to load.
	/// </summary>
	private void FillVersionCombo()
	{
		this.cbAxisVersion.Items.Clear();
		IEnumerable<ab<VersionEnum, string>> source =
			from VersionEnum e in Enum.GetValues(typeof(VersionEnum))
			select new ab<VersionEnum, string>(e, VersionRec.ToStringEnums((Enum) e));
		this.cbAxisVersion.ValueMember = "enumType";
		this.cbAxisVersion.DataSource = (object) source.ToList<ab<VersionEnum, string>>();
		this.cbAxisVersion.DisplayMember = "enumName";
		this.cbAxisVersion.SelectedIndex = this.cbAxisVersion.Items.Count - 1;
		int selectedValue = (int) this.cbAxisVersion.SelectedValue;
		AxisMaterials.FillSupportedStandards(selectedValue);
	}

	/// <summary>
	/// Copies the geometry and model-handling controls into the settings record. Any text that does
	/// not parse falls back to a fixed default (tolerance 1E-05, join distance 0.01, max deviation
	/// 0.05, slice count 5).
	/// </summary>
	public void FillSettingsRec(ref RRevitImportSettings rec)
	{
		int num1;
		double parsed;
		double num2 = double.TryParse(this.edTol.Text.Trim(), out parsed) ? parsed : 1E-05;
		rec.rEps = num2;
		double num3 = double.TryParse(this.edJoin.Text.Trim(), out parsed) ? parsed : 0.01;
		rec.rAura = num3;
		// Only one tessellation mode is active at a time. The unused field is set to -1: degree
		// mode writes rTessDistance = -1.0, and distance mode writes rTessDegree = -1.
		rec.rTessByDegree = this.rbDegree.Checked;
		if (rec.rTessByDegree)
		{
			int num4;
			// The degree is clamped to 5..15. For example, "20" becomes 15, "3" becomes 5, and
			// non-numeric text also gives 5.
			if (int.TryParse(this.edDegree.Text.Trim(), out num4))
			{
				num1 = num4;
				if (num1 < 5)
					num1 = 5;
				else if (num1 > 15)
					num1 = 15;
			}
			else
				num1 = 5;
			rec.rTessDegree = num1;
			rec.rTessDistance = -1.0;
		}
		else
		{
			double num5 = double.TryParse(this.edMaxElt.Text.Trim(), out parsed) ? parsed : 0.05;
			rec.rTessDegree = -1;
			rec.rTessDistance = num5;
		}
		rec.rModStatModell = this.chStructMod.Checked;
		// Overwrite wins over create-new, and when neither radio button is checked the record
		// falls back to refresh.
		if (this.rbOverWriteImp.Checked)
			rec.rImportType = eImportType.EimpOverWrite;
		else if (this.rbCreateNew.Checked)
			rec.rImportType = eImportType.EimpCreateNew;
		else
			rec.rImportType = eImportType.EimpRefresh;
		rec.rMoveToOrigo = this.cbEltolas.Checked;
		// The Z shift is honoured only together with the main translation checkbox, even if
		// cbEltolasZ was left checked.
		rec.rMoveToOrigoZ = this.cbEltolas.Checked && this.cbEltolasZ.Checked;
		rec.rSliceWireFrames = this.cbGenStatFromBrep.Checked;
		rec.rSliceCount = int.TryParse(this.edSliceNum.Text.Trim(), out num1) ? num1 : 5;
		rec.rClearbefore = this.rbFrissit.Checked;
		rec.rUseEccentricity = this.rbIgazi.Checked;
	}

	/// <summary>
	/// Binds the command's language list and selects the entry matching PrefLanguage.
	/// </summary>
	private void FillLanguages()
	{
		this.cbLanguage.DataSource = (object) this._revitCommandIntf.Languages;
		this.cbLanguage.DisplayMember = "LocalizedName";
		this.cbLanguage.ValueMember = "ID";
		foreach (object obj in this.cbLanguage.Items)
		{
			// The loop stops at the first item that is either not a LanguageData or whose LocId
			// equals PrefLanguage. If none matches, the selection made by data binding is kept.
			if (!(obj is LanguageData item) || !(item.LocId != this._revitCommandIntf.PrefLanguage))
			{
				this.cbLanguage.SelectedItem = obj;
				break;
			}
		}
	}

	/// <summary>
	/// Import-only mode. Export is disabled, the import tab is brought forward, and create-new is
	/// forced with the whole model-handling group locked.
	/// </summary>
	public void ExportFulTiltas()
	{
		this.tabExport.Enabled = false;
		this.tabControl1.SelectedTab = this.tabImport;
		this.rbOverWriteImp.Enabled = false;
		this.rbRefreshImp.Enabled = false;
		this.rbCreateNew.Checked = true;
		this.groupBox11.Enabled = false;
	}

	/// <summary>
	/// Both increments clamp at Maximum, so extra steps past the planned count leave the bar full
	/// instead of throwing.
	/// </summary>
	public void IncMainProgress() => this.pbMain.Value = Math.Min(this.pbMain.Value + 1, this.pbMain.Maximum);

	public void IncActualProgress() => this.pbActual.Value = Math.Min(this.pbActual.Value + 1, this.pbActual.Maximum);

	/// <summary>
	/// Sets the value to 0 before the new maximum, so the bar restarts empty for the next batch of
	/// maxCount steps.
	/// </summary>
	public void ResetActualProgress(int maxCount)
	{
		this.pbActual.Value = 0;
		this.pbActual.Maximum = maxCount;
	}

	/// <summary>
	/// Runs at construction and again after each language change. It reads every caption from the
	/// strings resources under the current UI culture.
	/// </summary>
	private void SetCaptions()
	{
		string exportToAxis = strings.ExportToAxis;
		this.Text = exportToAxis + " " + Assembly.GetExecutingAssembly().GetName().Version?.ToString();
		exportToAxis = strings.ExportSettings;
		this.groupBox1.Text = exportToAxis;
		exportToAxis = strings.SaveToFile;
		this.rbExportToFile.Text = exportToAxis;
		exportToAxis = strings.WithCOM;
		this.rbExportToAxis.Text = exportToAxis;
		this.groupBox2.Text = strings.ElementsToExport;
		this.gbTol.Text = strings.GeomTol;
		this.CloseButton.Text = strings.Close;
		this.label1.Text = strings.FileName;
		this.gbLanguage.Text = strings.LangSet;
		this.label7.Text = strings.Language;
		this.toolTip1.SetToolTip((Control) this.button2, strings.SelFileToExp);
		this.toolTip1.SetToolTip((Control) this.button1, strings.StartExport);
		this.toolTip1.SetToolTip((Control) this.CloseButton, strings.CancelsCommand);
		this.toolTip1.SetToolTip((Control) this.button4, strings.SectRecogPrefs);
		this.toolTip1.SetToolTip((Control) this.button3, strings.MatRecogPrefs);
		this.gbImportSettings.Text = strings.GeomSettings;
		this.gbBetoltes.Text = strings.ModelHandling;
		this.rbFelulir.Text = strings.OverWrite;
		this.rbFrissit.Text = strings.Refresh;
		this.gbIvek.Text = strings.ArcTess;
		this.lbMaxDev.Text = strings.MaxDev;
		this.lbByAngle.Text = strings.ByAngle;
		this.gbJoin.Text = strings.Joining;
		this.lbIfCLoser.Text = strings.IfCloser;
		this.gbStructMod.Text = strings.StructMod;
		this.chStructMod.Text = strings.JoinAuto;
		this.rbUseAnalytical.Text = strings.UseAnalytical;
		this.rbUseArchitectural.Text = strings.UseArchitectural;
		this.cbEltolas.Text = strings.Translate;
		this.cbEltolasZ.Text = strings.TranslateZ;
		this.cbGenStatFromBrep.Text = strings.StatFromBREP;
		this.label2.Text = strings.SliceLinear;
		this.cbOnlySelected.Text = strings.ExpSel;
		this.gbKulpontossag.Text = strings.Kulpontossag;
		this.rbCsakLatvany.Text = strings.KulpCsakLatvany;
		this.rbIgazi.Text = strings.KulpFelhasznalas;
		this.label4.Text = strings.FileName;
		this.groupBox3.Text = strings.ElementsToImport;
		this.groupBox4.Text = strings.GeomSettingsAndInfo;
		this.groupBox9.Text = strings.GeomTol;
		this.groupBox11.Text = strings.ModelHandling;
		this.rbOverWriteImp.Text = strings.OverWrite;
		this.rbRefreshImp.Text = strings.Refresh;
		this.rbCreateNew.Text = strings.CreateNew;
		this.lbProject.Text = strings.Project;
		this.label8.Text = strings.Designer;
		this.label10.Text = strings.Comment;
		this.btnSupportParams.Text = strings.SupPars;
		this.gbImport.Text = strings.ImportSettings;
		this.cbWorkFlow.Text = strings.EmbedWorkFlowParams;
		this.toolTip1.SetToolTip((Control) this.pictureBox1, strings.WorkFlowHint);
		this.label9.Text = strings.AxisVMversion;
		// Rebuilds the export tree only when a Revit document exists and export is allowed.
		// Rebuilding clears all checks and sets them again from the document contents.
		if (this._mCommandData != null && this.tabExport.Enabled)
			this.FillTreeData();
		// Once an import file has been pre-read, the import object relabels the import tree.
		// Otherwise only the root node text is translated.
		if (this.FImportObj != null)
			this.FImportObj.FQuantities.SetTreeView(this.tvImport);
		else
			this.tvImport.Nodes[0].Text = strings.AllWithStatic;
	}

	/// <summary>
	/// Depth-first, pre-order walk that adds every descendant of node to wList but not node itself.
	/// </summary>
	public static void GetAllNodes(TreeNode node, ICollection<TreeNode> wList)
	{
		foreach (TreeNode node1 in node.Nodes)
		{
			wList.Add(node1);
			if (node1.Nodes.Count > 0)
				GetAllNodes(node1, wList);
		}
	}

	/// <summary>
	/// Only checked nodes reach the Tag cast. Group nodes have no Tag, but they stay gray and
	/// treeView1_BeforeCheck blocks checking gray nodes. The Supports tag is dropped here because
	/// supports are exported through ExportSupportsToo.
	/// </summary>
	private void GetSelectedCategories()
	{
		List<TreeNode> wList = new List<TreeNode>();
		GetAllNodes(this.treeView1.Nodes[0], wList);
		this._fSelectedCategories = (from node in wList
		where node.Checked
		where (long) (BuiltInCategory) node.Tag != -2009641L
		select (BuiltInCategory) node.Tag).ToArray<BuiltInCategory>();
	}

	/// <summary>
	/// Builds the export tree from fixed English labels, then FillTreeNodesText translates the
	/// labels, tags the leaves with categories and grays everything. Categories that really occur
	/// in the document are turned black and checked again.
	/// </summary>
	private void FillTreeData()
	{
		double num2;
		// Unparsable tolerance text falls back to 1E-05. The ExportToAxis built below is used only
		// to obtain its Exportables list.
		double num3 = double.TryParse(this.edTol.Text.Trim(), out num2) ? num2 : 1E-05;
		this.treeView1.Nodes.Clear();
		TreeNode node1 = this.treeView1.Nodes.Add("All items with statical models");
		TreeNode node2 = node1.Nodes.Add("Geometric items");
		TreeNode node3 = node2.Nodes.Add("Linear elements");
		node3.Nodes.Add("Trusses");
		node3.Nodes.Add("Columns");
		node3.Nodes.Add("Beams");
		TreeNode node4 = node2.Nodes.Add("Surface elements");
		node4.Nodes.Add("Walls");
		node4.Nodes.Add("Floors");
		node4.Nodes.Add("Structural floors");
		node4.Nodes.Add("Ramps");
		node4.Nodes.Add("Roofs");
		node1.Nodes.Add("Loads");
		node1.Nodes.Add("Supports");
		ExportToAxis exportToAxis = new ExportToAxis(this._mCommandData, this._revitCommandIntf, this._mActiveDocument, num3, this.rbUseAnalytical.Checked, this, this.cbWorkFlow.Checked);
		BuiltInCategory[] builtInCategoryArray = exportToAxis.Exportables.ToArray<BuiltInCategory>();
		Document document = this._mActiveDocument.Document;
		List<TreeNode> list = new List<TreeNode>();
		GetAllNodes(this.treeView1.Nodes[0], list);
		this.treeView1.Nodes[0].Text = strings.AllWithStatic;
		// Must follow the tree construction: the label text is the switch key, so these labels
		// have to match FillTreeNodesText exactly or it throws.
		FillTreeNodesText(list);

		bool loadFound = false;
		// Element categories that turn on the Loads node. It is only enabled once one of these has
		// been seen.
		List<BuiltInCategory> loadCategories = new List<BuiltInCategory>
		{
			(BuiltInCategory) (-2005201),
			(BuiltInCategory) (-2005202),
			(BuiltInCategory) (-2005203)
		};
		// Only instances are visited; element types are skipped. Elements without a category are
		// ignored.
		foreach (Element element in Utils.GetStructuralElements(in document, builtInCategoryArray).WhereElementIsNotElementType())
		{
			if (element.Category != null)
			{
				BuiltInCategory category = (BuiltInCategory) element.Category.Id.Value;
				if (!loadFound && loadCategories.IndexOf(category) != -1)
					loadFound = true;
				// The loop breaks on the first node whose tag equals the category. Loads and
				// Supports come last in the depth-first list, so they are only reached, and
				// marked, for an element whose category matched no earlier node. A load element,
				// for example, enables both.
				foreach (TreeNode treeNode in list)
				{
					if (treeNode.Tag != null)
					{
						if ((BuiltInCategory) treeNode.Tag == category)
						{
							treeNode.ForeColor = Color.Black;
							treeNode.Checked = true;
							break;
						}
						if (loadFound && (long) (BuiltInCategory) treeNode.Tag == -2005200L)
						{
							this._loadNode = treeNode;
							treeNode.ForeColor = Color.Black;
							treeNode.Checked = true;
						}
						if ((long) (BuiltInCategory) treeNode.Tag == -2009641L)
						{
							this._supportNode = treeNode;
							treeNode.ForeColor = Color.Black;
							treeNode.Checked = true;
						}
					}
				}
			}
		}
		this.treeView1.ExpandAll();
	}

	/// <summary>
	/// Resets every node to unchecked and gray, swaps the English label for the localized one, and
	/// tags leaves with their category. The three group labels get text only. Any other label
	/// throws RevitAxisExportException.
	/// </summary>
	public static void FillTreeNodesText(List<TreeNode> treeNodes)
	{
		foreach (TreeNode treeNode in treeNodes)
		{
			treeNode.Checked = false;
			treeNode.ForeColor = Color.Gray;
			string text = treeNode.Text;
			switch (text)
			{
				case "Trusses":
					treeNode.Text = strings.Trusses;
					treeNode.Tag = (object) (BuiltInCategory) (-2009600);
					continue;
				case "Supports":
					treeNode.Text = strings.Supports;
					treeNode.Tag = (object) (BuiltInCategory) (-2009641);
					continue;
				case "Columns":
					treeNode.Text = strings.Columns;
					treeNode.Tag = (object) (BuiltInCategory) (-2001330);
					continue;
				case "Beams":
					treeNode.Text = strings.Beams;
					treeNode.Tag = (object) (BuiltInCategory) (-2001320);
					continue;
				case "Walls":
					treeNode.Text = strings.Walls;
					treeNode.Tag = (object) (BuiltInCategory) (-2000011);
					continue;
				case "Floors":
					treeNode.Text = strings.Floors;
					treeNode.Tag = (object) (BuiltInCategory) (-2000032);
					continue;
				case "Structural floors":
					treeNode.Text = strings.StructuralFloors;
					treeNode.Tag = (object) (BuiltInCategory) (-2001300);
					continue;
				case "Ramps":
					treeNode.Text = strings.Ramps;
					treeNode.Tag = (object) (BuiltInCategory) (-2000180);
					continue;
				case "Roofs":
					treeNode.Text = strings.Roofs;
					treeNode.Tag = (object) (BuiltInCategory) (-2000035);
					continue;
				case "Loads":
					treeNode.Text = strings.Loads;
					treeNode.Tag = (object) (BuiltInCategory) (-2005200);
					continue;
				case "Reinforcements":
					treeNode.Text = strings.Reinforcements;
					treeNode.Tag = (object) (BuiltInCategory) (-2009016);
					continue;
				default:
					// A node with children that is not one of the three known groups, or a
					// childless node with an unknown label, stops the whole build with an
					// exception.
					if (treeNode.Nodes.Count > 0)
					{
						switch (text)
						{
							case "Geometric items":
								treeNode.Text = strings.GeometricItems;
								continue;
							case "Linear elements":
								treeNode.Text = strings.LinElements;
								continue;
							case "Surface elements":
								treeNode.Text = strings.SurfElements;
								continue;
							default:
								throw new RevitAxisExportException(strings.UnhandledFillTree);
						}
					}
					throw new RevitAxisExportException(strings.UnhandledFillTree);
			}
		}
	}

	/// <summary>
	/// Handler for the COM export radio button. Most geometry options apply only to COM export, and
	/// the file path panel only to file export. Join and structural-model options also require
	/// architectural rather than analytical geometry.
	/// </summary>
	private void radioButton2_CheckedChanged(object sender, EventArgs e)
	{
		this.panel1.Enabled = !this.rbExportToAxis.Checked;
		this.gbBetoltes.Enabled = this.rbExportToAxis.Checked;
		this.gbIvek.Enabled = this.rbExportToAxis.Checked;
		this.gbJoin.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
		this.gbStructMod.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
		this.cbEltolas.Enabled = this.rbExportToAxis.Checked;
		this.cbEltolasZ.Enabled = this.rbExportToAxis.Checked && this.cbEltolas.Checked;
		this.cbOnlySelected.Enabled = true;
		this.gbBrepSlice.Enabled = this.rbExportToAxis.Checked;
		this.edSliceNum.Enabled = this.rbExportToAxis.Checked && this.cbGenStatFromBrep.Checked;
		this.gbKulpontossag.Enabled = this.rbExportToAxis.Checked;
	}

	/// <summary>
	/// Counterpart for the file radio button. Unlike the COM handler, it always disables the Z
	/// shift box instead of tying it to cbEltolas.
	/// </summary>
	private void radioButton1_CheckedChanged(object sender, EventArgs e)
	{
		this.panel1.Enabled = this.rbExportToFile.Checked;
		this.gbBetoltes.Enabled = this.rbExportToAxis.Checked;
		this.gbIvek.Enabled = this.rbExportToAxis.Checked;
		this.gbJoin.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
		this.gbStructMod.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
		this.cbEltolas.Enabled = this.rbExportToAxis.Checked;
		this.cbEltolasZ.Enabled = false;
		this.cbOnlySelected.Enabled = true;
		this.gbBrepSlice.Enabled = this.rbExportToAxis.Checked;
		this.edSliceNum.Enabled = this.rbExportToAxis.Checked && this.cbGenStatFromBrep.Checked;
		this.gbKulpontossag.Enabled = this.rbExportToAxis.Checked;
	}

	/// <summary>
	/// The COM export choice is hidden at load, which leaves file export (checked by default in the
	/// designer) as the only visible mode.
	/// </summary>
	private void MyMainForm_Load(object sender, EventArgs e)
	{
		this.toolTip1.SetToolTip((Control) this.button2, strings.SelFileToExp);
		this.toolTip1.SetToolTip((Control) this.button1, strings.StartExport);
		this.toolTip1.SetToolTip((Control) this.CloseButton, strings.CancelsCommand);
		this.rbExportToAxis.Visible = false;
		this.FillVersionCombo();
	}

	private void button2_Click(object sender, EventArgs e)
	{
		if (this.saveFileDialog1.ShowDialog() != DialogResult.OK)
			return;
		this.tbExportFile.Text = this.saveFileDialog1.FileName;
	}

	/// <summary>
	/// OK handler, also set with DialogResult.OK, for both tabs. Tab 0 builds an exporter and
	/// exports the checked categories. The import tab runs Read and PushToRevit on the object made
	/// by btnImportFile_Click. Errors are logged and mapped to erUnkownError on the active side.
	/// </summary>
	private void button1_Click(object sender, EventArgs e)
	{
		FileLogger fileLogger = null;
		string fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
		// The detail level is set before either branch, so it also applies to the file log opened
		// below.
		Logger.Main.Level = this.cbLogDetail.Checked ? eLogLevel.Debug : eLogLevel.Info;
		try
		{
			if (this.tabControl1.SelectedIndex == 0)
			{
				if (this.rbExportToFile.Checked)
				{
					// A blank path ends the dialog with erNoFileName and no exporter.
					if (!(this.tbExportFile.Text.Trim() != ""))
					{
						this.ExportState = ExportResult.erNoFileName;
						this.FExportObj = null;
						this.Close();
						return;
					}
					double num2;
					double num3 = double.TryParse(this.edTol.Text.Trim(), out num2) ? num2 : 1E-05;
					// Log output for this run is also written next to the export file, as
					// "<path>.log", until the finally block closes it.
					fileLogger = new FileLogger(this.tbExportFile.Text.Trim() + ".log", new ILogDispacher[1]
					{
						Logger.Main
					});
					this.Log.Info("Revit to ElroLia inteface version:" + fileVersion);
					this.FExportObj = new ExportToAxis(this._mCommandData, this._revitCommandIntf, this._mActiveDocument, this.tbExportFile.Text.Trim(), num3, this.rbUseAnalytical.Checked, this, this.cbWorkFlow.Checked);
				}
				else
				{
					double num5;
					double num6 = double.TryParse(this.edTol.Text.Trim(), out num5) ? num5 : 1E-05;
					this.FExportObj = new ExportToAxis(this._mCommandData, this._revitCommandIntf, this._mActiveDocument, num6, this.rbUseAnalytical.Checked, this, this.cbWorkFlow.Checked);
				}
				if (this.FExportObj == null)
					return;
				// Tells the exporter which target version the combo selected before any data is
				// written.
				int selectedValue = (int) this.cbAxisVersion.SelectedValue;
				this.FExportObj.VersionInfo.FromInt(selectedValue);
				this.GetSelectedCategories();
				this.FExportObj.ExportSupportsToo = this._supportNode != null && this._supportNode.Checked;
				this.FExportObj.ExportLoadsToo = this._loadNode != null && this._loadNode.Checked;
				bool failed = false;
				// Export is tracked in 7 main steps. pbActual is reset here and restarted per step
				// through ResetActualProgress.
				this.pbMain.Maximum = 7;
				this.pbMain.Value = 0;
				this.pbMain.Visible = true;
				this.pbActual.Value = 0;
				this.pbActual.Visible = true;
				// Export returns false when it fails or is stopped. The success message also needs
				// failed to stay false, so a true result with failed set closes without a message.
				if (this.FExportObj.Export(this._fSelectedCategories, ref failed))
				{
					if (!failed)
					{
						this.Log.Info("Exporting data succeeded");
						MessageBox.Show("Exporting data succeeded", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						this.Close();
					}
				}
				else
				{
					this.Log.Warning("Exporting data failed or stopped by user");
					MessageBox.Show("Exporting data failed or stopped by user", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				this.pbMain.Visible = false;
				this.pbActual.Visible = false;
				this.Close();
			}
			else
			{
				// Import requires that btnImportFile_Click has already created FImportObj for this
				// path. Its log goes to "<path>.log".
				fileLogger = new FileLogger(this.tbImportFile.Text.Trim() + ".log", new ILogDispacher[1]
				{
					Logger.Main
				});
				this.Log.Info("ElroLia to Revit inteface version:" + fileVersion);
				this.ImportHappened = true;
				this.pbMain.Maximum = 14;
				this.pbMain.Value = 0;
				this.pbMain.Visible = true;
				this.pbActual.Value = 0;
				this.pbActual.Visible = true;
				if (this.FImportObj.Read())
				{
					this.IncMainProgress();
					// Create-new is the default unless overwrite or refresh is checked. In
					// import-only mode those two are disabled.
					eImportType importType = eImportType.EimpCreateNew;
					if (this.rbOverWriteImp.Checked)
						importType = eImportType.EimpOverWrite;
					else if (this.rbRefreshImp.Checked)
						importType = eImportType.EimpRefresh;
					if (this.FImportObj.PushToRevit(importType))
					{
						// Workflow parameters are applied only when the file is workflow
						// compatible and both injections succeed, which are evaluated in that
						// order. New elements get workflow GUIDs except in refresh mode.
						if (this.FImportObj.FProjectInfo.WorkFlowCompatible
							&& this.FImportObj.WorkFlow.TryToInjectWorkFlowParamsToProject()
							&& this.FImportObj.WorkFlow.TryToInjectProjectParameters())
						{
							try
							{
								if (importType != eImportType.EimpRefresh)
									this.FImportObj.WorkFlow.SetNewElemenetsWorkFlowGuid();
							}
							finally
							{
								// Runs even if GUID assignment throws, so the project's previous
								// shared parameters file is put back after every successful
								// injection.
								this.FImportObj.WorkFlow.RestoreFormerSharedParamsFile();
							}
						}
						this.Log.Info("Importing data succeeded");
					}
					else
					{
						this.ImportState = ImportResult.erProjectPreparation;
						string msg = "Importing data failed";
						this.Log.Info(msg);
					}
				}
				this.Close();
				this.Log.Info("Importing finished.");
				this.pbMain.Visible = false;
				this.pbActual.Visible = false;
			}
		}
		catch (Exception ex)
		{
			this.Log.Exception("button1_Click(OK)", ex);
			if (this.tabControl1.SelectedIndex == 0) this.ExportState = ExportResult.erUnkownError;
			else this.ImportState = ImportResult.erUnkownError;
		}
		finally
		{
			fileLogger?.Close();
		}
	}

	/// <summary>
	/// Gray nodes mark categories with no elements in the document, so checking them is refused.
	/// </summary>
	private void treeView1_BeforeCheck(object sender, TreeViewCancelEventArgs e)
	{
		if (Color.Gray != e.Node.ForeColor)
			return;
		e.Cancel = true;
	}

	/// <summary>
	/// Only records why the dialog ended. The button's DialogResult.Cancel does the actual closing.
	/// </summary>
	private void CloseButton_Click(object sender, EventArgs e)
	{
		if (this.tabControl1.SelectedTab == this.tabExport && this.tabExport.Enabled)
			this.ExportState = ExportResult.erUserStopAtMain;
		else
			this.ImportState = ImportResult.erSimpleExit;
	}

	/// <summary>
	/// Applies a new UI language: it stores the choice, switches the thread's UI culture so the
	/// strings resources resolve in that language, relabels the form and persists the preference.
	/// </summary>
	private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (this._creating)
			return;
		LanguageData selectedItem = this.cbLanguage.SelectedItem as LanguageData;
		if (selectedItem != null)
			this._revitCommandIntf.PrefLanguage = selectedItem.LocId;
		Thread.CurrentThread.CurrentUICulture = new CultureInfo(this._revitCommandIntf.PrefLanguage);
		this.SetCaptions();
		Command.WritePrefLanguage(this._revitCommandIntf.PrefLanguage);
		// Refreshing the bound list can change the combo's selection, so the matching item is
		// reselected with _creating raised to stop this handler from re-entering.
		this._revitCommandIntf.Languages.ResetBindings();
		this._creating = true;
		foreach (object obj in this.cbLanguage.Items)
		{
			if (!(obj is LanguageData item) || !(item.LocId != this._revitCommandIntf.PrefLanguage))
			{
				this.cbLanguage.SelectedItem = obj;
				break;
			}
		}
		this._creating = false;
	}

	private void rbSmooth_CheckedChanged(object sender, EventArgs e)
	{
		this.lbMaxDev.Enabled = this.rbSmooth.Checked;
		this.edMaxElt.Enabled = this.rbSmooth.Checked;
		this.lbByAngle.Enabled = !this.rbSmooth.Checked;
		this.edDegree.Enabled = !this.rbSmooth.Checked;
	}

	private void rbDegree_CheckedChanged(object sender, EventArgs e)
	{
		this.lbMaxDev.Enabled = !this.rbDegree.Checked;
		this.edMaxElt.Enabled = !this.rbDegree.Checked;
		this.lbByAngle.Enabled = this.rbDegree.Checked;
		this.edDegree.Enabled = this.rbDegree.Checked;
	}

	/// <summary>
	/// Both geometry-source buttons run the same rule: joining and structural-model options need
	/// COM export with architectural geometry.
	/// </summary>
	private void rbUseAnalytical_Click(object sender, EventArgs e)
	{
		this.gbJoin.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
		this.gbStructMod.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
	}

	private void rbUseArchitectural_Click(object sender, EventArgs e)
	{
		this.gbJoin.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
		this.gbStructMod.Enabled = this.rbExportToAxis.Checked && !this.rbUseAnalytical.Checked;
	}

	private void cbEltolas_CheckedChanged(object sender, EventArgs e) => this.cbEltolasZ.Enabled = this.cbEltolas.Checked;

	private void cbGenStatFromBrep_CheckedChanged(object sender, EventArgs e) => this.edSliceNum.Enabled = this.cbGenStatFromBrep.Checked;

	/// <summary>
	/// Opens the import file, builds the importer with the current tolerance and support defaults,
	/// and pre-reads it to show the preview image and the project, designer and comment labels.
	/// Empty metadata strings leave the labels unchanged.
	/// </summary>
	private void btnImportFile_Click(object sender, EventArgs e)
	{
		if (this.openFileDialog1.ShowDialog() != DialogResult.OK)
			return;
		this.tbImportFile.Text = this.openFileDialog1.FileName;
		if (!(this.tbImportFile.Text.Trim() != ""))
		{
			// A blank name ends the dialog with erNoFileName and clears any earlier importer.
			this.ImportState = ImportResult.erNoFileName;
			this.FImportObj = null;
			this.Close();
		}
		else
		{
			using (FileLogger fileLogger = new FileLogger(this.tbImportFile.Text.Trim() + ".log", new ILogDispacher[1]
			{
				Logger.Main
			}))
			{
				double num2;
				double tolerance = double.TryParse(this.tbEdTolImp.Text.Trim(), out num2) ? num2 : 1E-05;
				// The importer is told whether the dialog runs in import-only mode through the
				// disabled state of the export tab.
				this.FImportObj = new ImportFromAxis(this._mCommandData, this._revitCommandIntf, this._mActiveDocument, this.tbImportFile.Text.Trim(), tolerance, this, !this.tabExport.Enabled, this.FdefSupportParameters);
				// Suppresses the tvImport check handlers while the pre-read may fill the import
				// tree by code.
				this._creating = true;
				try
				{
					if (this.FImportObj.PreRead())
					{
						this.pbImp.Image = (Image) this.FImportObj.PreviewImage;
						if (this.FImportObj.Project != "")
							this.lbProjectValue.Text = this.FImportObj.Project;
						if (this.FImportObj.Designer != "")
							this.lbDesignerValue.Text = this.FImportObj.Designer;
						if (this.FImportObj.Comment != "")
							this.lbAnnotationValue.Text = this.FImportObj.Comment;
					}
					else
						this.ImportState = ImportResult.erPreReadError;
				}
				catch (Exception ex)
				{
					this.Log.Exception(nameof (btnImportFile_Click), ex);
				}
				finally
				{
					this._creating = false;
				}
			}
		}
	}

	/// <summary>
	/// Keeps the importer's tolerance in step with the text box after the file is opened.
	/// Unparsable text gives 1E-05.
	/// </summary>
	private void tbEdTolImp_TextChanged(object sender, EventArgs e)
	{
		if (this.FImportObj == null)
			return;
		double num2;
		this.FImportObj.Epsilon = double.TryParse(this.tbEdTolImp.Text.Trim(), out num2) ? num2 : 1E-05;
	}

	public TreeView ImportTreeView => this.tvImport;

	/// <summary>
	/// The same gray-node block as the export tree, except while _creating, so code can still set
	/// checks during setup.
	/// </summary>
	private void tvImport_BeforeCheck(object sender, TreeViewCancelEventArgs e)
	{
		if (this._creating || Color.Gray != e.Node.ForeColor)
			return;
		e.Cancel = true;
	}

	/// <summary>
	/// Copies a parent's check state to its non-gray children. Each child change raises AfterCheck
	/// again, so the change cascades through the whole subtree.
	/// </summary>
	private void tvImport_AfterCheck(object sender, TreeViewEventArgs e)
	{
		if (this._creating)
			return;
		TreeNode node1 = e.Node;
		if (node1.Nodes.Count <= 0)
			return;
		foreach (TreeNode treeNode in node1.Nodes.Cast<TreeNode>().Where<TreeNode>((Func<TreeNode, bool>) (node => node.ForeColor != Color.Gray)))
			treeNode.Checked = node1.Checked;
	}

	/// <summary>
	/// Keeps the user from switching back to a disabled export tab in import-only mode.
	/// </summary>
	private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
	{
		if (e.TabPage != this.tabExport || this.tabExport.Enabled)
			return;
		e.Cancel = true;
	}

	/// <summary>
	/// Support defaults are saved on every close. A Cancel result (the Close button) clears
	/// ImportHappened even after an import-only start.
	/// </summary>
	private void MyMainForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		this.FdefSupportParameters.SaveToFile();
		if (this.DialogResult != DialogResult.Cancel)
			return;
		this.ImportHappened = false;
	}

	/// <summary>
	/// The defaults are replaced only when the parameter dialog returns OK, by reloading them from
	/// the data that dialog holds.
	/// </summary>
	private void btnSupportParams_Click(object sender, EventArgs e)
	{
		DefaultSupportParamsForm paramsForm = new DefaultSupportParamsForm(this.FdefSupportParameters);
		if (paramsForm.ShowDialog() != DialogResult.OK)
			return;
		this.FdefSupportParameters = DefaultSupportParameters.LoadFrom(paramsForm.OrigData);
	}

	private void cbOnlySelected_CheckedChanged(object sender, EventArgs e)
	{
		OnlySelected = cbOnlySelected.Checked;
	}

	private void button3_Click(object sender, EventArgs e)
	{
		// Uses the database assigned by LoadSectionsAndMaterials. It is still null if that method
		// has not run.
		MaterialRecognitionForm materialEketteFrissitForm = new MaterialRecognitionForm(ElroLiaOnlineDatabase);
		materialEketteFrissitForm.ShowDialog();
	}

	private void button4_Click(object sender, EventArgs e)
	{
		SectionSetting prefs = new(this._revitCommandIntf, SectionSetting.FormType.PreferencesSetting);
		prefs.ShowDialog();
	}

	/// <summary>
	/// SelectedValue is null while the combo has no bound items yet, for example during data
	/// binding, so that case is skipped.
	/// </summary>
	private void cbAxisVersion_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Standards refresh on every version change; initial fill is done in FillVersionCombo.
		if (this.cbAxisVersion.SelectedValue == null)
			return;
			
		int selectedValue = (int) this.cbAxisVersion.SelectedValue;
		AxisMaterials.FillSupportedStandards(selectedValue);
	}

	private void TvImport_AfterSelect(object sender, TreeViewEventArgs e) {}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
			this.components.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer-generated layout and wiring. Besides positions from the resource file, it sets the
	/// starting choices that the handlers rely on: file export, analytical geometry, degree-based
	/// tessellation, slicing, structural model joining, create-new import and the overwrite load
	/// mode checked. OK and Close carry DialogResult OK and Cancel, so either one ends the modal
	/// dialog after its click handler.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = (IContainer) new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (MyMainForm));
		this.CloseButton = new Button();
		this.groupBox1 = new GroupBox();
		this.label9 = new Label();
		this.panel1 = new Panel();
		this.button2 = new Button();
		this.tbExportFile = new TextBox();
		this.label1 = new Label();
		this.cbAxisVersion = new ComboBox();
		this.rbExportToAxis = new RadioButton();
		this.rbExportToFile = new RadioButton();
		this.groupBox2 = new GroupBox();
		this.gbWorkFlow = new GroupBox();
		this.pictureBox1 = new PictureBox();
		this.cbWorkFlow = new CheckBox();
		this.cbOnlySelected = new CheckBox();
		this.gbImportSettings = new GroupBox();
		this.gbKulpontossag = new GroupBox();
		this.rbCsakLatvany = new RadioButton();
		this.rbIgazi = new RadioButton();
		this.gbBrepSlice = new GroupBox();
		this.label3 = new Label();
		this.label2 = new Label();
		this.edSliceNum = new TextBox();
		this.cbGenStatFromBrep = new CheckBox();
		this.gbTranslation = new GroupBox();
		this.cbEltolasZ = new CheckBox();
		this.cbEltolas = new CheckBox();
		this.rbUseArchitectural = new RadioButton();
		this.rbUseAnalytical = new RadioButton();
		this.gbStructMod = new GroupBox();
		this.chStructMod = new CheckBox();
		this.gbJoin = new GroupBox();
		this.lbIfCLoser = new Label();
		this.edJoin = new TextBox();
		this.label5 = new Label();
		this.gbTol = new GroupBox();
		this.edTol = new TextBox();
		this.label6 = new Label();
		this.gbIvek = new GroupBox();
		this.edDegree = new TextBox();
		this.lbByAngle = new Label();
		this.edMaxElt = new TextBox();
		this.lbMaxDev = new Label();
		this.rbDegree = new RadioButton();
		this.rbSmooth = new RadioButton();
		this.gbBetoltes = new GroupBox();
		this.rbFrissit = new RadioButton();
		this.rbFelulir = new RadioButton();
		this.treeView1 = new TreeView();
		this.button1 = new Button();
		this.saveFileDialog1 = new SaveFileDialog();
		this.toolTip1 = new ToolTip(this.components);
		this.button3 = new Button();
		this.button4 = new Button();
		this.gbLanguage = new GroupBox();
		this.cbLogDetail = new CheckBox();
		this.label7 = new Label();
		this.cbLanguage = new ComboBox();
		this.pbMain = new ProgressBar();
		this.pbActual = new ProgressBar();
		this.tabControl1 = new TabControl();
		this.tabExport = new TabPage();
		this.tabImport = new TabPage();
		this.groupBox3 = new GroupBox();
		this.groupBox4 = new GroupBox();
		this.btnSupportParams = new Button();
		this.lbAnnotationValue = new Label();
		this.label10 = new Label();
		this.lbDesignerValue = new Label();
		this.label8 = new Label();
		this.lbProjectValue = new Label();
		this.lbProject = new Label();
		this.pbImp = new PictureBox();
		this.groupBox9 = new GroupBox();
		this.tbEdTolImp = new TextBox();
		this.label11 = new Label();
		this.groupBox11 = new GroupBox();
		this.rbCreateNew = new RadioButton();
		this.rbRefreshImp = new RadioButton();
		this.rbOverWriteImp = new RadioButton();
		this.tvImport = new TreeView();
		this.gbImport = new GroupBox();
		this.panel2 = new Panel();
		this.btnImportFile = new Button();
		this.tbImportFile = new TextBox();
		this.label4 = new Label();
		this.openFileDialog1 = new OpenFileDialog();
		this.groupBox1.SuspendLayout();
		this.panel1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		this.gbWorkFlow.SuspendLayout();
		((ISupportInitialize) this.pictureBox1).BeginInit();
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
		((ISupportInitialize) this.pbImp).BeginInit();
		this.groupBox9.SuspendLayout();
		this.groupBox11.SuspendLayout();
		this.gbImport.SuspendLayout();
		this.panel2.SuspendLayout();
		this.SuspendLayout();
		componentResourceManager.ApplyResources((object) this.CloseButton, "CloseButton");
		this.CloseButton.DialogResult = DialogResult.Cancel;
		this.CloseButton.Name = "CloseButton";
		this.toolTip1.SetToolTip((Control) this.CloseButton, componentResourceManager.GetString("CloseButton.ToolTip"));
		this.CloseButton.UseVisualStyleBackColor = true;
		this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
		componentResourceManager.ApplyResources((object) this.groupBox1, "groupBox1");
		this.groupBox1.Controls.Add((Control) this.label9);
		this.groupBox1.Controls.Add((Control) this.panel1);
		this.groupBox1.Controls.Add((Control) this.cbAxisVersion);
		this.groupBox1.Controls.Add((Control) this.rbExportToAxis);
		this.groupBox1.Controls.Add((Control) this.rbExportToFile);
		this.groupBox1.FlatStyle = FlatStyle.Flat;
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.groupBox1, componentResourceManager.GetString("groupBox1.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label9, "label9");
		this.label9.Name = "label9";
		this.toolTip1.SetToolTip((Control) this.label9, componentResourceManager.GetString("label9.ToolTip"));
		componentResourceManager.ApplyResources((object) this.panel1, "panel1");
		this.panel1.Controls.Add((Control) this.button2);
		this.panel1.Controls.Add((Control) this.tbExportFile);
		this.panel1.Controls.Add((Control) this.label1);
		this.panel1.Name = "panel1";
		this.toolTip1.SetToolTip((Control) this.panel1, componentResourceManager.GetString("panel1.ToolTip"));
		componentResourceManager.ApplyResources((object) this.button2, "button2");
		this.button2.Image = (Image) Properties.Resources.folder;
		this.button2.Name = "button2";
		this.toolTip1.SetToolTip((Control) this.button2, componentResourceManager.GetString("button2.ToolTip"));
		this.button2.UseVisualStyleBackColor = true;
		this.button2.Click += new EventHandler(this.button2_Click);
		componentResourceManager.ApplyResources((object) this.tbExportFile, "tbExportFile");
		this.tbExportFile.Name = "tbExportFile";
		this.toolTip1.SetToolTip((Control) this.tbExportFile, componentResourceManager.GetString("tbExportFile.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label1, "label1");
		this.label1.Name = "label1";
		this.toolTip1.SetToolTip((Control) this.label1, componentResourceManager.GetString("label1.ToolTip"));
		componentResourceManager.ApplyResources((object) this.cbAxisVersion, "cbAxisVersion");
		this.cbAxisVersion.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbAxisVersion.FormattingEnabled = true;
		this.cbAxisVersion.Items.AddRange(new object[1]
		{
			(object) componentResourceManager.GetString("cbAxisVersion.Items")
		});
		this.cbAxisVersion.Name = "cbAxisVersion";
		this.cbAxisVersion.Sorted = true;
		this.toolTip1.SetToolTip((Control) this.cbAxisVersion, componentResourceManager.GetString("cbAxisVersion.ToolTip"));
		this.cbAxisVersion.SelectedIndexChanged += new EventHandler(this.cbAxisVersion_SelectedIndexChanged);
		componentResourceManager.ApplyResources((object) this.rbExportToAxis, "rbExportToAxis");
		this.rbExportToAxis.Name = "rbExportToAxis";
		this.toolTip1.SetToolTip((Control) this.rbExportToAxis, componentResourceManager.GetString("rbExportToAxis.ToolTip"));
		this.rbExportToAxis.UseVisualStyleBackColor = true;
		this.rbExportToAxis.CheckedChanged += new EventHandler(this.radioButton2_CheckedChanged);
		componentResourceManager.ApplyResources((object) this.rbExportToFile, "rbExportToFile");
		this.rbExportToFile.Checked = true;
		this.rbExportToFile.Name = "rbExportToFile";
		this.rbExportToFile.TabStop = true;
		this.toolTip1.SetToolTip((Control) this.rbExportToFile, componentResourceManager.GetString("rbExportToFile.ToolTip"));
		this.rbExportToFile.UseVisualStyleBackColor = true;
		this.rbExportToFile.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
		componentResourceManager.ApplyResources((object) this.groupBox2, "groupBox2");
		this.groupBox2.Controls.Add((Control) this.gbWorkFlow);
		this.groupBox2.Controls.Add((Control) this.cbOnlySelected);
		this.groupBox2.Controls.Add((Control) this.gbImportSettings);
		this.groupBox2.Controls.Add((Control) this.treeView1);
		this.groupBox2.FlatStyle = FlatStyle.Flat;
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.groupBox2, componentResourceManager.GetString("groupBox2.ToolTip"));
		componentResourceManager.ApplyResources((object) this.gbWorkFlow, "gbWorkFlow");
		this.gbWorkFlow.Controls.Add((Control) this.pictureBox1);
		this.gbWorkFlow.Controls.Add((Control) this.cbWorkFlow);
		this.gbWorkFlow.Name = "gbWorkFlow";
		this.gbWorkFlow.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbWorkFlow, componentResourceManager.GetString("gbWorkFlow.ToolTip"));
		componentResourceManager.ApplyResources((object) this.pictureBox1, "pictureBox1");
		this.pictureBox1.Name = "pictureBox1";
		this.pictureBox1.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.pictureBox1, componentResourceManager.GetString("pictureBox1.ToolTip"));
		componentResourceManager.ApplyResources((object) this.cbWorkFlow, "cbWorkFlow");
		this.cbWorkFlow.Name = "cbWorkFlow";
		this.toolTip1.SetToolTip((Control) this.cbWorkFlow, componentResourceManager.GetString("cbWorkFlow.ToolTip"));
		this.cbWorkFlow.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.cbOnlySelected, "cbOnlySelected");
		this.cbOnlySelected.Name = "cbOnlySelected";
		this.toolTip1.SetToolTip((Control) this.cbOnlySelected, componentResourceManager.GetString("cbOnlySelected.ToolTip"));
		this.cbOnlySelected.UseVisualStyleBackColor = true;
		this.cbOnlySelected.CheckedChanged += new EventHandler(this.cbOnlySelected_CheckedChanged);
		componentResourceManager.ApplyResources((object) this.gbImportSettings, "gbImportSettings");
		this.gbImportSettings.Controls.Add((Control) this.gbKulpontossag);
		this.gbImportSettings.Controls.Add((Control) this.gbBrepSlice);
		this.gbImportSettings.Controls.Add((Control) this.gbTranslation);
		this.gbImportSettings.Controls.Add((Control) this.rbUseArchitectural);
		this.gbImportSettings.Controls.Add((Control) this.rbUseAnalytical);
		this.gbImportSettings.Controls.Add((Control) this.gbStructMod);
		this.gbImportSettings.Controls.Add((Control) this.gbJoin);
		this.gbImportSettings.Controls.Add((Control) this.gbTol);
		this.gbImportSettings.Controls.Add((Control) this.gbIvek);
		this.gbImportSettings.Controls.Add((Control) this.gbBetoltes);
		this.gbImportSettings.FlatStyle = FlatStyle.Flat;
		this.gbImportSettings.Name = "gbImportSettings";
		this.gbImportSettings.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbImportSettings, componentResourceManager.GetString("gbImportSettings.ToolTip"));
		componentResourceManager.ApplyResources((object) this.gbKulpontossag, "gbKulpontossag");
		this.gbKulpontossag.Controls.Add((Control) this.rbCsakLatvany);
		this.gbKulpontossag.Controls.Add((Control) this.rbIgazi);
		this.gbKulpontossag.FlatStyle = FlatStyle.Flat;
		this.gbKulpontossag.Name = "gbKulpontossag";
		this.gbKulpontossag.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbKulpontossag, componentResourceManager.GetString("gbKulpontossag.ToolTip"));
		componentResourceManager.ApplyResources((object) this.rbCsakLatvany, "rbCsakLatvany");
		this.rbCsakLatvany.Name = "rbCsakLatvany";
		this.toolTip1.SetToolTip((Control) this.rbCsakLatvany, componentResourceManager.GetString("rbCsakLatvany.ToolTip"));
		this.rbCsakLatvany.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.rbIgazi, "rbIgazi");
		this.rbIgazi.Checked = true;
		this.rbIgazi.Name = "rbIgazi";
		this.rbIgazi.TabStop = true;
		this.toolTip1.SetToolTip((Control) this.rbIgazi, componentResourceManager.GetString("rbIgazi.ToolTip"));
		this.rbIgazi.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.gbBrepSlice, "gbBrepSlice");
		this.gbBrepSlice.Controls.Add((Control) this.label3);
		this.gbBrepSlice.Controls.Add((Control) this.label2);
		this.gbBrepSlice.Controls.Add((Control) this.edSliceNum);
		this.gbBrepSlice.Controls.Add((Control) this.cbGenStatFromBrep);
		this.gbBrepSlice.FlatStyle = FlatStyle.Flat;
		this.gbBrepSlice.Name = "gbBrepSlice";
		this.gbBrepSlice.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbBrepSlice, componentResourceManager.GetString("gbBrepSlice.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label3, "label3");
		this.label3.Name = "label3";
		this.toolTip1.SetToolTip((Control) this.label3, componentResourceManager.GetString("label3.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label2, "label2");
		this.label2.Name = "label2";
		this.toolTip1.SetToolTip((Control) this.label2, componentResourceManager.GetString("label2.ToolTip"));
		componentResourceManager.ApplyResources((object) this.edSliceNum, "edSliceNum");
		this.edSliceNum.Name = "edSliceNum";
		this.toolTip1.SetToolTip((Control) this.edSliceNum, componentResourceManager.GetString("edSliceNum.ToolTip"));
		componentResourceManager.ApplyResources((object) this.cbGenStatFromBrep, "cbGenStatFromBrep");
		this.cbGenStatFromBrep.Checked = true;
		this.cbGenStatFromBrep.CheckState = CheckState.Checked;
		this.cbGenStatFromBrep.Name = "cbGenStatFromBrep";
		this.toolTip1.SetToolTip((Control) this.cbGenStatFromBrep, componentResourceManager.GetString("cbGenStatFromBrep.ToolTip"));
		this.cbGenStatFromBrep.UseVisualStyleBackColor = true;
		this.cbGenStatFromBrep.CheckedChanged += new EventHandler(this.cbGenStatFromBrep_CheckedChanged);
		componentResourceManager.ApplyResources((object) this.gbTranslation, "gbTranslation");
		this.gbTranslation.Controls.Add((Control) this.cbEltolasZ);
		this.gbTranslation.Controls.Add((Control) this.cbEltolas);
		this.gbTranslation.FlatStyle = FlatStyle.Flat;
		this.gbTranslation.Name = "gbTranslation";
		this.gbTranslation.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbTranslation, componentResourceManager.GetString("gbTranslation.ToolTip"));
		componentResourceManager.ApplyResources((object) this.cbEltolasZ, "cbEltolasZ");
		this.cbEltolasZ.Name = "cbEltolasZ";
		this.toolTip1.SetToolTip((Control) this.cbEltolasZ, componentResourceManager.GetString("cbEltolasZ.ToolTip"));
		this.cbEltolasZ.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.cbEltolas, "cbEltolas");
		this.cbEltolas.Name = "cbEltolas";
		this.toolTip1.SetToolTip((Control) this.cbEltolas, componentResourceManager.GetString("cbEltolas.ToolTip"));
		this.cbEltolas.UseVisualStyleBackColor = true;
		this.cbEltolas.CheckedChanged += new EventHandler(this.cbEltolas_CheckedChanged);
		componentResourceManager.ApplyResources((object) this.rbUseArchitectural, "rbUseArchitectural");
		this.rbUseArchitectural.Name = "rbUseArchitectural";
		this.toolTip1.SetToolTip((Control) this.rbUseArchitectural, componentResourceManager.GetString("rbUseArchitectural.ToolTip"));
		this.rbUseArchitectural.UseVisualStyleBackColor = true;
		this.rbUseArchitectural.Click += new EventHandler(this.rbUseArchitectural_Click);
		componentResourceManager.ApplyResources((object) this.rbUseAnalytical, "rbUseAnalytical");
		this.rbUseAnalytical.Checked = true;
		this.rbUseAnalytical.Name = "rbUseAnalytical";
		this.rbUseAnalytical.TabStop = true;
		this.toolTip1.SetToolTip((Control) this.rbUseAnalytical, componentResourceManager.GetString("rbUseAnalytical.ToolTip"));
		this.rbUseAnalytical.UseVisualStyleBackColor = true;
		this.rbUseAnalytical.Click += new EventHandler(this.rbUseAnalytical_Click);
		componentResourceManager.ApplyResources((object) this.gbStructMod, "gbStructMod");
		this.gbStructMod.Controls.Add((Control) this.chStructMod);
		this.gbStructMod.FlatStyle = FlatStyle.Flat;
		this.gbStructMod.Name = "gbStructMod";
		this.gbStructMod.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbStructMod, componentResourceManager.GetString("gbStructMod.ToolTip"));
		componentResourceManager.ApplyResources((object) this.chStructMod, "chStructMod");
		this.chStructMod.Checked = true;
		this.chStructMod.CheckState = CheckState.Checked;
		this.chStructMod.Name = "chStructMod";
		this.toolTip1.SetToolTip((Control) this.chStructMod, componentResourceManager.GetString("chStructMod.ToolTip"));
		this.chStructMod.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.gbJoin, "gbJoin");
		this.gbJoin.Controls.Add((Control) this.lbIfCLoser);
		this.gbJoin.Controls.Add((Control) this.edJoin);
		this.gbJoin.Controls.Add((Control) this.label5);
		this.gbJoin.FlatStyle = FlatStyle.Flat;
		this.gbJoin.Name = "gbJoin";
		this.gbJoin.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbJoin, componentResourceManager.GetString("gbJoin.ToolTip"));
		componentResourceManager.ApplyResources((object) this.lbIfCLoser, "lbIfCLoser");
		this.lbIfCLoser.Name = "lbIfCLoser";
		this.toolTip1.SetToolTip((Control) this.lbIfCLoser, componentResourceManager.GetString("lbIfCLoser.ToolTip"));
		componentResourceManager.ApplyResources((object) this.edJoin, "edJoin");
		this.edJoin.Name = "edJoin";
		this.toolTip1.SetToolTip((Control) this.edJoin, componentResourceManager.GetString("edJoin.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label5, "label5");
		this.label5.Name = "label5";
		this.toolTip1.SetToolTip((Control) this.label5, componentResourceManager.GetString("label5.ToolTip"));
		componentResourceManager.ApplyResources((object) this.gbTol, "gbTol");
		this.gbTol.Controls.Add((Control) this.edTol);
		this.gbTol.Controls.Add((Control) this.label6);
		this.gbTol.FlatStyle = FlatStyle.Flat;
		this.gbTol.Name = "gbTol";
		this.gbTol.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbTol, componentResourceManager.GetString("gbTol.ToolTip"));
		componentResourceManager.ApplyResources((object) this.edTol, "edTol");
		this.edTol.Name = "edTol";
		this.toolTip1.SetToolTip((Control) this.edTol, componentResourceManager.GetString("edTol.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label6, "label6");
		this.label6.Name = "label6";
		this.toolTip1.SetToolTip((Control) this.label6, componentResourceManager.GetString("label6.ToolTip"));
		componentResourceManager.ApplyResources((object) this.gbIvek, "gbIvek");
		this.gbIvek.Controls.Add((Control) this.edDegree);
		this.gbIvek.Controls.Add((Control) this.lbByAngle);
		this.gbIvek.Controls.Add((Control) this.edMaxElt);
		this.gbIvek.Controls.Add((Control) this.lbMaxDev);
		this.gbIvek.Controls.Add((Control) this.rbDegree);
		this.gbIvek.Controls.Add((Control) this.rbSmooth);
		this.gbIvek.FlatStyle = FlatStyle.Flat;
		this.gbIvek.Name = "gbIvek";
		this.gbIvek.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbIvek, componentResourceManager.GetString("gbIvek.ToolTip"));
		componentResourceManager.ApplyResources((object) this.edDegree, "edDegree");
		this.edDegree.Name = "edDegree";
		this.toolTip1.SetToolTip((Control) this.edDegree, componentResourceManager.GetString("edDegree.ToolTip"));
		componentResourceManager.ApplyResources((object) this.lbByAngle, "lbByAngle");
		this.lbByAngle.Name = "lbByAngle";
		this.toolTip1.SetToolTip((Control) this.lbByAngle, componentResourceManager.GetString("lbByAngle.ToolTip"));
		componentResourceManager.ApplyResources((object) this.edMaxElt, "edMaxElt");
		this.edMaxElt.Name = "edMaxElt";
		this.toolTip1.SetToolTip((Control) this.edMaxElt, componentResourceManager.GetString("edMaxElt.ToolTip"));
		componentResourceManager.ApplyResources((object) this.lbMaxDev, "lbMaxDev");
		this.lbMaxDev.Name = "lbMaxDev";
		this.toolTip1.SetToolTip((Control) this.lbMaxDev, componentResourceManager.GetString("lbMaxDev.ToolTip"));
		componentResourceManager.ApplyResources((object) this.rbDegree, "rbDegree");
		this.rbDegree.Checked = true;
		this.rbDegree.Name = "rbDegree";
		this.rbDegree.TabStop = true;
		this.toolTip1.SetToolTip((Control) this.rbDegree, componentResourceManager.GetString("rbDegree.ToolTip"));
		this.rbDegree.UseVisualStyleBackColor = true;
		this.rbDegree.CheckedChanged += new EventHandler(this.rbDegree_CheckedChanged);
		componentResourceManager.ApplyResources((object) this.rbSmooth, "rbSmooth");
		this.rbSmooth.Name = "rbSmooth";
		this.toolTip1.SetToolTip((Control) this.rbSmooth, componentResourceManager.GetString("rbSmooth.ToolTip"));
		this.rbSmooth.UseVisualStyleBackColor = true;
		this.rbSmooth.CheckedChanged += new EventHandler(this.rbSmooth_CheckedChanged);
		componentResourceManager.ApplyResources((object) this.gbBetoltes, "gbBetoltes");
		this.gbBetoltes.Controls.Add((Control) this.rbFrissit);
		this.gbBetoltes.Controls.Add((Control) this.rbFelulir);
		this.gbBetoltes.FlatStyle = FlatStyle.Flat;
		this.gbBetoltes.Name = "gbBetoltes";
		this.gbBetoltes.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbBetoltes, componentResourceManager.GetString("gbBetoltes.ToolTip"));
		componentResourceManager.ApplyResources((object) this.rbFrissit, "rbFrissit");
		this.rbFrissit.Name = "rbFrissit";
		this.toolTip1.SetToolTip((Control) this.rbFrissit, componentResourceManager.GetString("rbFrissit.ToolTip"));
		this.rbFrissit.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.rbFelulir, "rbFelulir");
		this.rbFelulir.Checked = true;
		this.rbFelulir.Name = "rbFelulir";
		this.rbFelulir.TabStop = true;
		this.toolTip1.SetToolTip((Control) this.rbFelulir, componentResourceManager.GetString("rbFelulir.ToolTip"));
		this.rbFelulir.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.treeView1, "treeView1");
		this.treeView1.CheckBoxes = true;
		this.treeView1.Name = "treeView1";
		this.treeView1.Nodes.AddRange(new TreeNode[1]
		{
			(TreeNode) componentResourceManager.GetObject("treeView1.Nodes")
		});
		this.toolTip1.SetToolTip((Control) this.treeView1, componentResourceManager.GetString("treeView1.ToolTip"));
		this.treeView1.BeforeCheck += new TreeViewCancelEventHandler(this.treeView1_BeforeCheck);
		componentResourceManager.ApplyResources((object) this.button1, "button1");
		this.button1.DialogResult = DialogResult.OK;
		this.button1.Name = "button1";
		this.toolTip1.SetToolTip((Control) this.button1, componentResourceManager.GetString("button1.ToolTip"));
		this.button1.UseVisualStyleBackColor = true;
		this.button1.Click += new EventHandler(this.button1_Click);
		componentResourceManager.ApplyResources((object) this.saveFileDialog1, "saveFileDialog1");
		this.saveFileDialog1.RestoreDirectory = true;
		this.toolTip1.AutoPopDelay = 5000;
		this.toolTip1.InitialDelay = 1000;
		this.toolTip1.ReshowDelay = 100;
		this.toolTip1.ShowAlways = true;
		componentResourceManager.ApplyResources((object) this.button3, "button3");
		this.button3.Image = (Image) Properties.Resources.layers;
		this.button3.Name = "button3";
		this.toolTip1.SetToolTip((Control) this.button3, componentResourceManager.GetString("button3.ToolTip"));
		this.button3.UseVisualStyleBackColor = true;
		this.button3.Click += new EventHandler(this.button3_Click);
		componentResourceManager.ApplyResources((object) this.button4, "button4");
		this.button4.Image = (Image) Properties.Resources.section;
		this.button4.Name = "button4";
		this.toolTip1.SetToolTip((Control) this.button4, componentResourceManager.GetString("button4.ToolTip"));
		this.button4.UseVisualStyleBackColor = true;
		this.button4.Click += new EventHandler(this.button4_Click);
		componentResourceManager.ApplyResources((object) this.gbLanguage, "gbLanguage");
		this.gbLanguage.Controls.Add((Control) this.cbLogDetail);
		this.gbLanguage.Controls.Add((Control) this.button4);
		this.gbLanguage.Controls.Add((Control) this.label7);
		this.gbLanguage.Controls.Add((Control) this.button3);
		this.gbLanguage.Controls.Add((Control) this.cbLanguage);
		this.gbLanguage.FlatStyle = FlatStyle.Flat;
		this.gbLanguage.Name = "gbLanguage";
		this.gbLanguage.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbLanguage, componentResourceManager.GetString("gbLanguage.ToolTip"));
		componentResourceManager.ApplyResources((object) this.cbLogDetail, "cbLogDetail");
		this.cbLogDetail.Name = "cbLogDetail";
		this.toolTip1.SetToolTip((Control) this.cbLogDetail, componentResourceManager.GetString("cbLogDetail.ToolTip"));
		this.cbLogDetail.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.label7, "label7");
		this.label7.Name = "label7";
		this.toolTip1.SetToolTip((Control) this.label7, componentResourceManager.GetString("label7.ToolTip"));
		componentResourceManager.ApplyResources((object) this.cbLanguage, "cbLanguage");
		this.cbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbLanguage.FormattingEnabled = true;
		this.cbLanguage.Items.AddRange(new object[5]
		{
			(object) componentResourceManager.GetString("cbLanguage.Items"),
			(object) componentResourceManager.GetString("cbLanguage.Items1"),
			(object) componentResourceManager.GetString("cbLanguage.Items2"),
			(object) componentResourceManager.GetString("cbLanguage.Items3"),
			(object) componentResourceManager.GetString("cbLanguage.Items4")
		});
		this.cbLanguage.Name = "cbLanguage";
		this.cbLanguage.Sorted = true;
		this.toolTip1.SetToolTip((Control) this.cbLanguage, componentResourceManager.GetString("cbLanguage.ToolTip"));
		this.cbLanguage.SelectedIndexChanged += new EventHandler(this.cbLanguage_SelectedIndexChanged);
		componentResourceManager.ApplyResources((object) this.pbMain, "pbMain");
		this.pbMain.Name = "pbMain";
		this.toolTip1.SetToolTip((Control) this.pbMain, componentResourceManager.GetString("pbMain.ToolTip"));
		componentResourceManager.ApplyResources((object) this.pbActual, "pbActual");
		this.pbActual.Name = "pbActual";
		this.toolTip1.SetToolTip((Control) this.pbActual, componentResourceManager.GetString("pbActual.ToolTip"));
		componentResourceManager.ApplyResources((object) this.tabControl1, "tabControl1");
		this.tabControl1.Controls.Add((Control) this.tabExport);
		this.tabControl1.Controls.Add((Control) this.tabImport);
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.SelectedIndex = 0;
		this.toolTip1.SetToolTip((Control) this.tabControl1, componentResourceManager.GetString("tabControl1.ToolTip"));
		this.tabControl1.Selecting += new TabControlCancelEventHandler(this.tabControl1_Selecting);
		componentResourceManager.ApplyResources((object) this.tabExport, "tabExport");
		this.tabExport.Controls.Add((Control) this.groupBox1);
		this.tabExport.Controls.Add((Control) this.groupBox2);
		this.tabExport.Name = "tabExport";
		this.toolTip1.SetToolTip((Control) this.tabExport, componentResourceManager.GetString("tabExport.ToolTip"));
		this.tabExport.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.tabImport, "tabImport");
		this.tabImport.Controls.Add((Control) this.groupBox3);
		this.tabImport.Controls.Add((Control) this.gbImport);
		this.tabImport.Name = "tabImport";
		this.toolTip1.SetToolTip((Control) this.tabImport, componentResourceManager.GetString("tabImport.ToolTip"));
		this.tabImport.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.groupBox3, "groupBox3");
		this.groupBox3.Controls.Add((Control) this.groupBox4);
		this.groupBox3.Controls.Add((Control) this.tvImport);
		this.groupBox3.FlatStyle = FlatStyle.Flat;
		this.groupBox3.Name = "groupBox3";
		this.groupBox3.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.groupBox3, componentResourceManager.GetString("groupBox3.ToolTip"));
		componentResourceManager.ApplyResources((object) this.groupBox4, "groupBox4");
		this.groupBox4.Controls.Add((Control) this.btnSupportParams);
		this.groupBox4.Controls.Add((Control) this.lbAnnotationValue);
		this.groupBox4.Controls.Add((Control) this.label10);
		this.groupBox4.Controls.Add((Control) this.lbDesignerValue);
		this.groupBox4.Controls.Add((Control) this.label8);
		this.groupBox4.Controls.Add((Control) this.lbProjectValue);
		this.groupBox4.Controls.Add((Control) this.lbProject);
		this.groupBox4.Controls.Add((Control) this.pbImp);
		this.groupBox4.Controls.Add((Control) this.groupBox9);
		this.groupBox4.Controls.Add((Control) this.groupBox11);
		this.groupBox4.Name = "groupBox4";
		this.groupBox4.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.groupBox4, componentResourceManager.GetString("groupBox4.ToolTip"));
		componentResourceManager.ApplyResources((object) this.btnSupportParams, "btnSupportParams");
		this.btnSupportParams.Name = "btnSupportParams";
		this.toolTip1.SetToolTip((Control) this.btnSupportParams, componentResourceManager.GetString("btnSupportParams.ToolTip"));
		this.btnSupportParams.UseVisualStyleBackColor = true;
		this.btnSupportParams.Click += new EventHandler(this.btnSupportParams_Click);
		componentResourceManager.ApplyResources((object) this.lbAnnotationValue, "lbAnnotationValue");
		this.lbAnnotationValue.AutoEllipsis = true;
		this.lbAnnotationValue.Name = "lbAnnotationValue";
		this.toolTip1.SetToolTip((Control) this.lbAnnotationValue, componentResourceManager.GetString("lbAnnotationValue.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label10, "label10");
		this.label10.Name = "label10";
		this.toolTip1.SetToolTip((Control) this.label10, componentResourceManager.GetString("label10.ToolTip"));
		componentResourceManager.ApplyResources((object) this.lbDesignerValue, "lbDesignerValue");
		this.lbDesignerValue.AutoEllipsis = true;
		this.lbDesignerValue.Name = "lbDesignerValue";
		this.toolTip1.SetToolTip((Control) this.lbDesignerValue, componentResourceManager.GetString("lbDesignerValue.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label8, "label8");
		this.label8.Name = "label8";
		this.toolTip1.SetToolTip((Control) this.label8, componentResourceManager.GetString("label8.ToolTip"));
		componentResourceManager.ApplyResources((object) this.lbProjectValue, "lbProjectValue");
		this.lbProjectValue.AutoEllipsis = true;
		this.lbProjectValue.Name = "lbProjectValue";
		this.toolTip1.SetToolTip((Control) this.lbProjectValue, componentResourceManager.GetString("lbProjectValue.ToolTip"));
		componentResourceManager.ApplyResources((object) this.lbProject, "lbProject");
		this.lbProject.Name = "lbProject";
		this.toolTip1.SetToolTip((Control) this.lbProject, componentResourceManager.GetString("lbProject.ToolTip"));
		componentResourceManager.ApplyResources((object) this.pbImp, "pbImp");
		this.pbImp.BackColor = Color.Transparent;
		this.pbImp.Name = "pbImp";
		this.pbImp.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.pbImp, componentResourceManager.GetString("pbImp.ToolTip"));
		componentResourceManager.ApplyResources((object) this.groupBox9, "groupBox9");
		this.groupBox9.Controls.Add((Control) this.tbEdTolImp);
		this.groupBox9.Controls.Add((Control) this.label11);
		this.groupBox9.FlatStyle = FlatStyle.Flat;
		this.groupBox9.Name = "groupBox9";
		this.groupBox9.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.groupBox9, componentResourceManager.GetString("groupBox9.ToolTip"));
		componentResourceManager.ApplyResources((object) this.tbEdTolImp, "tbEdTolImp");
		this.tbEdTolImp.Name = "tbEdTolImp";
		this.toolTip1.SetToolTip((Control) this.tbEdTolImp, componentResourceManager.GetString("tbEdTolImp.ToolTip"));
		this.tbEdTolImp.TextChanged += new EventHandler(this.tbEdTolImp_TextChanged);
		componentResourceManager.ApplyResources((object) this.label11, "label11");
		this.label11.Name = "label11";
		this.toolTip1.SetToolTip((Control) this.label11, componentResourceManager.GetString("label11.ToolTip"));
		componentResourceManager.ApplyResources((object) this.groupBox11, "groupBox11");
		this.groupBox11.Controls.Add((Control) this.rbCreateNew);
		this.groupBox11.Controls.Add((Control) this.rbRefreshImp);
		this.groupBox11.Controls.Add((Control) this.rbOverWriteImp);
		this.groupBox11.FlatStyle = FlatStyle.Flat;
		this.groupBox11.Name = "groupBox11";
		this.groupBox11.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.groupBox11, componentResourceManager.GetString("groupBox11.ToolTip"));
		componentResourceManager.ApplyResources((object) this.rbCreateNew, "rbCreateNew");
		this.rbCreateNew.Checked = true;
		this.rbCreateNew.Name = "rbCreateNew";
		this.rbCreateNew.TabStop = true;
		this.toolTip1.SetToolTip((Control) this.rbCreateNew, componentResourceManager.GetString("rbCreateNew.ToolTip"));
		this.rbCreateNew.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.rbRefreshImp, "rbRefreshImp");
		this.rbRefreshImp.Name = "rbRefreshImp";
		this.toolTip1.SetToolTip((Control) this.rbRefreshImp, componentResourceManager.GetString("rbRefreshImp.ToolTip"));
		this.rbRefreshImp.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.rbOverWriteImp, "rbOverWriteImp");
		this.rbOverWriteImp.Name = "rbOverWriteImp";
		this.toolTip1.SetToolTip((Control) this.rbOverWriteImp, componentResourceManager.GetString("rbOverWriteImp.ToolTip"));
		this.rbOverWriteImp.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources((object) this.tvImport, "tvImport");
		this.tvImport.CheckBoxes = true;
		this.tvImport.Name = "tvImport";
		this.tvImport.Nodes.AddRange(new TreeNode[1]
		{
			(TreeNode) componentResourceManager.GetObject("tvImport.Nodes")
		});
		this.toolTip1.SetToolTip((Control) this.tvImport, componentResourceManager.GetString("tvImport.ToolTip"));
		this.tvImport.BeforeCheck += new TreeViewCancelEventHandler(this.tvImport_BeforeCheck);
		this.tvImport.AfterCheck += new TreeViewEventHandler(this.tvImport_AfterCheck);
		this.tvImport.AfterSelect += new TreeViewEventHandler(this.TvImport_AfterSelect);
		componentResourceManager.ApplyResources((object) this.gbImport, "gbImport");
		this.gbImport.Controls.Add((Control) this.panel2);
		this.gbImport.FlatStyle = FlatStyle.Flat;
		this.gbImport.Name = "gbImport";
		this.gbImport.TabStop = false;
		this.toolTip1.SetToolTip((Control) this.gbImport, componentResourceManager.GetString("gbImport.ToolTip"));
		componentResourceManager.ApplyResources((object) this.panel2, "panel2");
		this.panel2.Controls.Add((Control) this.btnImportFile);
		this.panel2.Controls.Add((Control) this.tbImportFile);
		this.panel2.Controls.Add((Control) this.label4);
		this.panel2.Name = "panel2";
		this.toolTip1.SetToolTip((Control) this.panel2, componentResourceManager.GetString("panel2.ToolTip"));
		componentResourceManager.ApplyResources((object) this.btnImportFile, "btnImportFile");
		this.btnImportFile.Image = (Image) Properties.Resources.folder;
		this.btnImportFile.Name = "btnImportFile";
		this.toolTip1.SetToolTip((Control) this.btnImportFile, componentResourceManager.GetString("btnImportFile.ToolTip"));
		this.btnImportFile.UseVisualStyleBackColor = true;
		this.btnImportFile.Click += new EventHandler(this.btnImportFile_Click);
		componentResourceManager.ApplyResources((object) this.tbImportFile, "tbImportFile");
		this.tbImportFile.Name = "tbImportFile";
		this.toolTip1.SetToolTip((Control) this.tbImportFile, componentResourceManager.GetString("tbImportFile.ToolTip"));
		componentResourceManager.ApplyResources((object) this.label4, "label4");
		this.label4.Name = "label4";
		this.toolTip1.SetToolTip((Control) this.label4, componentResourceManager.GetString("label4.ToolTip"));
		componentResourceManager.ApplyResources((object) this.openFileDialog1, "openFileDialog1");
		this.openFileDialog1.RestoreDirectory = true;
		componentResourceManager.ApplyResources((object) this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add((Control) this.tabControl1);
		this.Controls.Add((Control) this.pbActual);
		this.Controls.Add((Control) this.pbMain);
		this.Controls.Add((Control) this.gbLanguage);
		this.Controls.Add((Control) this.button1);
		this.Controls.Add((Control) this.CloseButton);
		this.FormBorderStyle = FormBorderStyle.Fixed3D;
		this.MaximizeBox = false;
		this.Name = "MyMainForm";
		this.SizeGripStyle = SizeGripStyle.Hide;
		this.toolTip1.SetToolTip((Control) this, componentResourceManager.GetString("$this.ToolTip"));
		this.FormClosing += new FormClosingEventHandler(this.MyMainForm_FormClosing);
		this.Load += new EventHandler(this.MyMainForm_Load);
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.gbWorkFlow.ResumeLayout(false);
		((ISupportInitialize) this.pictureBox1).EndInit();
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
		((ISupportInitialize) this.pbImp).EndInit();
		this.groupBox9.ResumeLayout(false);
		this.groupBox9.PerformLayout();
		this.groupBox11.ResumeLayout(false);
		this.groupBox11.PerformLayout();
		this.gbImport.ResumeLayout(false);
		this.panel2.ResumeLayout(false);
		this.panel2.PerformLayout();
		this.ResumeLayout(false);
	}
}
