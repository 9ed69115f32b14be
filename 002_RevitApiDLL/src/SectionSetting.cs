/*
 * Lets the user choose, per section name, how a cross-section is recognised: automatically (radio
 * index 0), from the axis section library (1), by mapping file-read dimensions onto a structural
 * section shape (2), or skipped (3). In preference mode, rows stand for records of
 * _recognitionData; OK saves them, and any other close reloads the copy taken on Shown. In export
 * mode, LinearElements are grouped by family instance name, and each edit goes to every element of
 * the selected group. Selecting a row loads its stored values under _blockchange, the combo
 * handlers write later choices back, and _fLoading mutes those handlers during refills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RevitApiDLL.Resources;

using Autodesk.Revit.DB.Structure.StructuralSections;

namespace RevitApiDLL
{
  /// <summary>
  /// Form whose two buttons close it with OK or Cancel as DialogResult; SectionSetting_FormClosing
  /// decides what to commit from that result.
  /// </summary>
  public class SectionSetting : Form
  {
    /// <summary>
    /// One row of the export-time list: all elements sharing a family instance name, with flags
    /// taken from the first element added.
    /// </summary>
    internal class ListData
    {
      /// <summary>
      /// True when the first element's recognition result was esrRex; EnableMethod uses it to
      /// enable or disable the automatic radio for this row.
      /// </summary>
      internal bool CanUseAutomatic;
      internal bool Tapered;
      /// <summary>
      /// Every element edited together when this row is selected; lvSections_SelectedIndexChanged
      /// hands this list to _selectedElements.
      /// </summary>
      internal List<LinearElementData> Elements = new List<LinearElementData>();
    }

    /// <summary>
    /// Chooses the data source: PreferencesSetting edits _recognitionData, while ExportTime edits
    /// the SectionData of LinearElements.
    /// </summary>
    public enum FormType
    {
      PreferencesSetting,
      ExportTime
    }

    /// <summary>The text of a combo item, "" for none (Mono's ListControl throws on null).</summary>
    private class ItemTextComboBox : ComboBox
    {
      /// <summary>
      /// Because this hides rather than overrides the base method, it applies only where the
      /// receiver is typed as ItemTextComboBox, as with cbSubTypes, cbSections and cbEndSection in
      /// this class.
      /// </summary>
      public new string GetItemText(object item) => item == null ? "" : base.GetItemText(item);
    }

    /// <summary>
    /// Created only in preference mode, and used only in the PreferencesSetting branches and in the
    /// delete-all handler, whose button is hidden at export time.
    /// </summary>
    private readonly SavedSectionRecognitionData _recognitionData;
    private readonly FormType _formType;
    /// <summary>
    /// Elements of the selected export-time row, or null when no single row is selected; the combo
    /// and radio handlers write their values to every one of them.
    /// </summary>
    private List<LinearElementData> _selectedElements;
    /// <summary>
    /// File-read dimensions of the selected row (its FileAnalysisResultStart);
    /// FillSelectedShapeParams and panel1_Paint compare its DimensionCount with the shape's
    /// parameter count.
    /// </summary>
    private SectionParameters _selectedSectionParameters;

    /// <summary>
    /// The ordered parameter list of the shape currently shown; it is the same list object the
    /// cached SectionData holds, so sorting it reorders the cache too.
    /// </summary>
    private List<ParamNameOrderRec> _names;

    /// <summary>
    /// Receives one recognition result per export row when the dialog closes with OK; the closing
    /// handler calls AddData on it, so the caller assigns it first.
    /// </summary>
    public SavedSectionRecognitionData SectionRecognitionData;

    /// <summary>
    /// Input for export mode, read by FillList when the form is shown; elements whose FElem is not
    /// a FamilyInstance get no row.
    /// </summary>
    public List<LinearElementData> LinearElements = new List<LinearElementData>();

    /// <summary>
    /// Set while code, not the user, moves the axis-library combos, so the fill and change handlers
    /// skip writing combo values into the selected record or group.
    /// </summary>
    private bool _blockchange;
    /// <summary>
    /// Column lvSections is sorted on; it is -1 before the first header click, so the first click
    /// on any column sorts ascending.
    /// </summary>
    private int _sortColumnIndex = -1;

    private readonly Command _commandIntf;

    private readonly List<Control> _selectedSectionParameterControls = new List<Control>();

    /// <summary>
    /// Cache of SectionData per position in cbSectionShapes, created on first display by
    /// FillSelectedShapeParams; the parameter orders edited with Up and Down live here until the
    /// closing handler copies them into records.
    /// </summary>
    private readonly SectionData[] _sectionTypes = new SectionData[16];
    /// <summary>
    /// True from construction until the first Feltoltes finishes, and again during each refill;
    /// change handlers return early while it is set, so filling the combos writes nothing back.
    /// </summary>
    private bool _fLoading = true;
    
    /// <summary>
    /// Two-column grid of name/value labels inside gbMapping, created on first use and emptied on
    /// later calls.
    /// </summary>
    private TableLayoutPanel _parametersTlp;

    private System.ComponentModel.IContainer components;
    private Panel pnlSection;
    private ListView lvSections;
    private GroupBox gbRecognition;
    private RadioButton rbSkip;
    private RadioButton rbMapping;
    private RadioButton rbFromAxis;
    private RadioButton rbAutomatic;
    private ComboBox cbSectionTypes;
    private ItemTextComboBox cbSubTypes;
    private ItemTextComboBox cbSections;
    private Label lbSectionType;
    private Label label1;
    private Label label2;
    private GroupBox gbAxisLibrary;
    private GroupBox gbMapping;
    private Label label5;
    private Label label6;
    private Label label4;
    private Label label3;
    private ComboBox cbSectionShapes;
    private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer1;
    private Button button2;
    private Button button1;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private ImageList imageList1;
    private ListView lvAvailPars;
    private Button btnDown;
    private Button btnUp;
    private ColumnHeader columnHeader4;
    private ColumnHeader columnHeader3;
    private ToolTip toolTip1;
    private ItemTextComboBox cbEndSection;
    private Label lbEndSection;
    private Button btnDeleteAll;

    /// <summary>
    /// Both modes build the controls and localised captions; only preference mode creates the
    /// recognition store and shows the delete-all button.
    /// </summary>
    public SectionSetting(Command commandIntf, FormType formType)
    {
      _commandIntf = commandIntf;
      _formType = formType;

      if (this._formType == FormType.ExportTime) // no recognition type option
      {
        // Set before InitializeComponent so that the resources and captions applied below load in
        // the preferred language.
        System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(commandIntf.PrefLanguage);
        InitializeComponent();
        SetCaptions();
        btnDeleteAll.Visible = false;
        return;
      }      
      else
      {
        InitializeComponent();
        SetCaptions();
        btnDeleteAll.Visible = true;
        _recognitionData = new SavedSectionRecognitionData();
        return;
      }
    }

    /// <summary>
    /// Overwrites the designer captions with texts from the strings resources, so they follow the
    /// current UI culture.
    /// </summary>
    private void SetCaptions()
    {
      this.Text = strings.SectionRecognition;
      this.columnHeader2.Text = strings.SectionName;
      this.gbRecognition.Text = strings.RecognitionTypes;
      this.rbAutomatic.Text = strings.Automatic;
      this.rbFromAxis.Text = strings.FromAxLib;
      this.rbMapping.Text = strings.MappingToAxis;
      this.rbSkip.Text = strings.SkipSect;
      this.gbAxisLibrary.Text = strings.AxSectLib;
      this.lbSectionType.Text = strings.SectionTypes;
      this.label1.Text = strings.SectionSubtypes;
      this.label2.Text = strings.StartSection;
      this.lbEndSection.Text = strings.EndSection;
      this.gbMapping.Text = strings.SectionParMapping;
      this.label3.Text = strings.Analres;
      this.label5.Text = strings.SectionType;
      this.label4.Text = strings.ParamsInFile;
      this.label6.Text = strings.AvailPars;
      this.button2.Text = strings.Cancel;
      this.btnDeleteAll.Text = strings.DeleteAllPrefs;
    }
    /// <summary>
    /// Refills the section list, the axis types and the shape list with _fLoading set, so the
    /// selection changes these fills cause do not reach the handlers; the attribute lets only one
    /// call per instance run at a time.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    private void Feltoltes()
    {
      _fLoading = true;
      try
      {
        FillList(); //feltöltés: tábla   - OK       
        FillSectionTypes(); //feltöltés: lista  
        FillSectionShapes();  //feltöltés: Listbox
      }
      finally { _fLoading = false; }


    }

    /// <summary>
    /// Draws the selected shape's sketch in pnlSection. It returns without drawing in axis-library
    /// mode, when no shape is selected, when the shape's SectionData has not yet been cached by
    /// FillSelectedShapeParams, or when the row has no file dimensions.
    /// </summary>
    private void panel1_Paint(object sender, PaintEventArgs e)
    {
      if(rbFromAxis.Checked) // no selection here as this is numbered sections       
        return;
      if(!(cbSectionShapes.SelectedItem is SectionShapeRec))
        return;
      SectionData secRect = this._sectionTypes[cbSectionShapes.SelectedIndex];
      if(secRect == null)
        return;
      if(_selectedSectionParameters==null)
        return;
      this.OnPaint(e);
      // The flag is true only when the file gave exactly as many dimensions as the shape has
      // parameters, the same test that enables reordering in FillSelectedShapeParams.
      secRect.Draw(e.Graphics, _selectedSectionParameters.DimensionCount == secRect.ParamNamesOrdered.Count);
    }

    /// <summary>
    /// Because filling happens here rather than in the constructor, LinearElements assigned after
    /// construction and before showing are listed.
    /// </summary>
    private void SectionSetting_Shown(object sender, EventArgs e)
    {
      Feltoltes();
      // The copy taken here, before any edit, is what FormClosing reloads when the dialog is not
      // accepted.
      if (_formType == FormType.PreferencesSetting)
        _recognitionData.SaveToTemp();
    }

    /// <summary>
    /// The four radios pass the method index that ChangeMethod stores as the recognition type and
    /// also uses as the row's image index.
    /// </summary>
    private void rbAutomatic_Click(object sender, EventArgs e)
    { ChangeMethod(0); }

    private void rbFromAxis_Click(object sender, EventArgs e)
    { ChangeMethod(1); }

    private void rbMapping_Click(object sender, EventArgs e)
    { ChangeMethod(2); }

    private void rbSkip_Click(object sender, EventArgs e)
    { ChangeMethod(3); }

    /// <summary>
    /// Rebuilds lvSections from the store for the current mode; addedsections holds names in row
    /// order, so a name's index there is also its row index in lvSections.
    /// </summary>
    private void FillList()
    {
      lvSections.Items.Clear();
      lvSections.BeginUpdate();
      try
      {
        // Export rows are numbered from 1 and preference rows from 0. In preference mode the Tag
        // is the record's position in _recognitionData.List, which the handlers index with.
        int i = _formType == FormType.ExportTime ? 1 : 0;
        List<string> addedsections = new List<string>();
        switch (_formType)
        {
          case FormType.PreferencesSetting:
            foreach (SectionRecognitionResult elem in _recognitionData.List)
            {
              string s = elem.RevitSectionName;
              // Rows are grouped by name, so only the first record with a given name gets a row;
              // its Tag is that record's position in the list, duplicates skipped or not.
              int index = addedsections.IndexOf(s);
              if (index == -1)
              {
                ListViewItem li = lvSections.Items.Add(i.ToString());
                li.Tag = _recognitionData.List.IndexOf(elem); i++;
                li.SubItems.Add(s);
                SetListItemImage(elem, li);
                li.ForeColor = elem.Unset() ? Color.Red : Color.Black;
                addedsections.Add(s);
              }
            }
            break;
          case FormType.ExportTime:
            foreach (var le in LinearElements)
            {
              // Only family instances are listed, and their Name is the grouping key.
              var fi = le.FElem as Autodesk.Revit.DB.FamilyInstance;
              if (fi == null)
                continue;

              string s = fi.Name;
              int index = addedsections.IndexOf(s);
              if (index == -1)
              {
                ListViewItem li = lvSections.Items.Add(i.ToString());
                var ld = new ListData();
                ld.Elements.Add(le);
                // Automatic stays available only when the group's first element was recognised as
                // esrRex; later elements added to the group do not change the flag.
                ld.CanUseAutomatic = le.SectionData.RecognitionType ==
                                     SectionAnalysisResultType.esrRex;
                ld.Tapered = le.SectionData.Tapered;
                li.SubItems.Add(s);
                SetListItemImage(le.SectionData, li);
                li.Tag = ld;
                li.ForeColor = le.SectionData.Unset() ? Color.Red : Color.Black;
                i++;
                addedsections.Add(s);
              }
              else
              {
                // A repeated name joins the existing row; the index from addedsections is valid
                // here because rows and names are always added together.
                var it = lvSections.Items[index].Tag as ListData;
                it?.Elements.Add(le);
              }
            }
            break;
          default:
            MessageBox.Show("This branch has not been implemented: " + _formType);
            break;
        }
      }
      finally
      {
        lvSections.EndUpdate();
      }
    }

    /// <summary>
    /// Maps a recognition type to one of the four images in imageList1; the image index is later
    /// read back as the method index (0 automatic, 1 axis library, 2 mapping, 3 skip). Any other
    /// type leaves ImageIndex unchanged.
    /// </summary>
    private static void SetListItemImage(SectionRecognitionResult elem, ListViewItem li)
    {
      switch (elem.RecognitionType)
      {
        case SectionAnalysisResultType.esrRex:
          li.ImageIndex = 0;
          break;
        case SectionAnalysisResultType.esrUserSelect:
          li.ImageIndex = 1;
          break;
        case SectionAnalysisResultType.esrFile:
          li.ImageIndex = 2;
          break;
        case SectionAnalysisResultType.esrFailure:
          li.ImageIndex = 3;
          break;
      }
    }

    /// <summary>
    /// Sets up the right-hand panels for a newly selected row: index is the row's image index,
    /// canDoAutomatic gates the automatic radio, and tapered enables the end-section combo in
    /// axis-library mode.
    /// </summary>
    private void EnableMethod(int index, bool canDoAutomatic, bool tapered)
    {
      gbRecognition.Enabled = true;
      gbAxisLibrary.Enabled = false;
      gbMapping.Enabled = false;
      rbAutomatic.Enabled = canDoAutomatic;
      switch (index)
      {
        case 0:
          rbAutomatic.Checked = true;
          break;
        case 1:
          rbFromAxis.Checked = true;
          gbAxisLibrary.Enabled = true;
          // EnableMethod runs when a row is selected: _blockchange keeps the combos from being
          // written into that row before its stored values are shown.
          _blockchange = true;
          try { FillSectionTypes(); }
          finally { _blockchange = false; }
          break;
        case 2:
          rbMapping.Checked = true;
          gbMapping.Enabled = true;
          break;
        case 3:
          rbSkip.Checked = true;
          break;
      }
      if (gbMapping.Enabled) //clear left side does not work otherwise if selected from another section
        FillSelectedShapeParams();
      else
      {
        // Outside mapping mode, the available-parameter list is emptied and the sketch panel is
        // painted over once with the control colour; the next Paint event runs panel1_Paint again.
        lvAvailPars.Items.Clear();
        var g = pnlSection.CreateGraphics();
        g.FillRectangle(new SolidBrush(SystemColors.Control), g.VisibleClipBounds);
      }
      // The end-section controls follow tapering only in axis-library mode; in the other modes the
      // whole gbAxisLibrary group is disabled above.
      if (index == 1)
      {
        lbEndSection.Enabled = tapered;
        cbEndSection.Enabled = tapered;
      }
    }

    /// <summary>
    /// Called when radiobuttons change
    /// </summary>
    /// <param name="index">index</param>
    private void ChangeMethod(int index)
    {
      // Applies a radio choice to the selected row: it updates the row's image, enables the
      // matching group, and writes the recognition type into the record or into every element of
      // the group.
      if(lvSections.SelectedItems.Count != 1)
        return;

      var selLi = lvSections.SelectedItems[0];
      // set image
      switch(index)
      {
        case 0:
          // At export time the automatic image is shown only for groups that allow automatic
          // recognition; otherwise the row keeps its previous image.
          if (_formType == FormType.ExportTime)
          {
            var td = selLi.Tag as ListData;
            if(td != null && td.CanUseAutomatic)
              selLi.ImageIndex = 0;
          }
          else
            selLi.ImageIndex = 0;
          break;
        case 1:
          selLi.ImageIndex = 1;
          break;
        case 2:
          selLi.ImageIndex = 2;
          break;
        case 3:
          selLi.ImageIndex = 3;
          break;
      }
      lvSections.Invalidate();
      gbAxisLibrary.Enabled = index == 1;
      gbMapping.Enabled = index == 2;
      bool tapered = false;
      switch (_formType)
      {
        case FormType.PreferencesSetting:
          // In this mode the Tag holds the record's list position, so the int cast is valid only
          // here.
          _recognitionData.List[(int)selLi.Tag].RecognitionType = (SectionAnalysisResultType)index;
          tapered = _recognitionData.List[(int)selLi.Tag].Tapered;
          break;
        case FormType.ExportTime:
          foreach (var lid in _selectedElements)
          {
            lid.SectionData.RecognitionType = (SectionAnalysisResultType)index;
            // The end section is enabled if any element of the group is tapered.
            tapered = tapered || lid.SectionData.Tapered;
          }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      if (!gbMapping.Enabled)
      {
        lvAvailPars.Items.Clear();
        var g = pnlSection.CreateGraphics();
        g.FillRectangle(new SolidBrush(SystemColors.Control), g.VisibleClipBounds);
      }
      else
        FillSelectedShapeParams();
      if(index == 1)
      {
        lbEndSection.Enabled = tapered;
        cbEndSection.Enabled = tapered;
      }
    }

    /// <summary>
    /// First writes the current axis combo values into the selected record or group, then reloads
    /// the type list from AxisSectionsProvider with an empty first item. A stored AxisType is
    /// SelectedIndex - 1, so the empty item stands for -1: with types [X, Y], choosing Y (index 2)
    /// stores 1.
    /// </summary>
    private void FillSectionTypes()
    {
      int axisType = -1;
      switch(_formType)
      {
        case FormType.PreferencesSetting:
          if(!_blockchange && lvSections.SelectedItems.Count == 1)
          {
            ListViewItem li = lvSections.SelectedItems[0];
            SectionRecognitionResult data = _recognitionData.List[(int)li.Tag];
            if(data != null)
            {
              data.AxisType = cbSectionTypes.SelectedIndex - 1;
              axisType = data.AxisType;
              data.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
              data.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
              data.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
            }
          }
          break;
        case FormType.ExportTime:
          if(_selectedElements != null && !_blockchange)
            foreach(var lid in _selectedElements)
            {
              lid.SectionData.AxisType = cbSectionTypes.SelectedIndex - 1;
              lid.SectionData.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
              lid.SectionData.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
              lid.SectionData.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
            }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      List<string> types = new List<string>();
      bool ok = _commandIntf.MainForm.ElroLiaOnlineDatabase.AxisSectionsProvider.GetTypes(ref types);
      // If the provider fails, the combo keeps its old items and selection.
      if(!ok) return;

      cbSectionTypes.Items.Clear();
      cbSectionTypes.BeginUpdate();
      try
      {
        cbSectionTypes.Items.Add(""); //add empty
        foreach(string s in types)
          cbSectionTypes.Items.Add(s);
        SelSectionType(axisType);
      }
      finally
      {
        cbSectionTypes.EndUpdate();
      }
    }

    /// <summary>
    /// Inverse of the SelectedIndex - 1 rule: an AxisType of -1 selects the empty item at position
    /// 0.
    /// </summary>
    private void SelSectionType(int axisType)
    {
      cbSectionTypes.SelectedIndex = axisType + 1;
    }

    /// <summary>
    /// Does the same write-back as FillSectionTypes, then refills the subtype combo for the type at
    /// combo position index, where 0 is the empty item; the provider is given index - 1.
    /// </summary>
    private void FillSectionSubTypes(int index)
    {
      string axisSubType = "";
      switch(_formType)
      {
        case FormType.PreferencesSetting:
          if(!_blockchange && lvSections.SelectedItems.Count == 1)
          {
            ListViewItem li = lvSections.SelectedItems[0];
            SectionRecognitionResult data = _recognitionData.List[(int)li.Tag];
            if(data != null)
            {
              data.AxisType = cbSectionTypes.SelectedIndex - 1;
              data.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
              axisSubType = data.AxisSubType;
              data.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
              data.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
            }
          }
          break;
        case FormType.ExportTime:
          if(_selectedElements != null && !_blockchange)
            foreach(var lid in _selectedElements)
            {
              lid.SectionData.AxisType = cbSectionTypes.SelectedIndex - 1;
              lid.SectionData.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
              axisSubType = lid.SectionData.AxisSubType;
              lid.SectionData.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
              lid.SectionData.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
            }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      cbSubTypes.Items.Clear();
      // With no type chosen, the subtype list stays empty and both section combos fall back to
      // their empty item, if they have one.
      if(index == 0)
      {
        SelSection(cbSections, "");
        SelSection(cbEndSection, "");
        return;
      }

      List<string> subtypes = new List<string>();
      bool ok = _commandIntf.MainForm.ElroLiaOnlineDatabase.AxisSectionsProvider.GetSubtypes(index - 1, ref subtypes);
      if(!ok) return;

      cbSubTypes.BeginUpdate();
      try
      {
        cbSubTypes.Items.Add(""); //add empty
        foreach(string s in subtypes)
          cbSubTypes.Items.Add(s);
        // Reselects the stored subtype by display text, or the empty item if that subtype is no
        // longer offered.
        SelSectionSubType(axisSubType);
      }
      finally
      {
        cbSubTypes.EndUpdate();
      }
    }

    /// <summary>
    /// Selects the first item whose display text equals axisSubType; if none matches, it selects
    /// item 0, which is the empty entry after a refill.
    /// </summary>
    private void SelSectionSubType(string axisSubType)
    {
      // linq implitly captures cbSubtypes which is bad
      var temp = cbSubTypes.Items.Cast<object>().Select(o => new { o, s = cbSubTypes.GetItemText(o) });
      var q = temp.Where(a => a.s == axisSubType).Select(a => a.o);
      foreach(object s in q)
      {
        cbSubTypes.SelectedItem = s;
        return;
      }
      if(cbSubTypes.Items.Count > 0)
        cbSubTypes.SelectedIndex = 0;
    }

    /// <summary>
    /// Writes the combos back like the other fill methods, then loads the section names for the
    /// chosen type and subtype into both the start and end combos, which this method fills with the
    /// same list.
    /// </summary>
    private void FillSections(int typeIndex, int subTypeIndex)
    {
      string sectionNameStart = "";
      string sectionNameEnd = "";
      switch(_formType)
      {
        case FormType.PreferencesSetting:
          if(!_blockchange && lvSections.SelectedItems.Count == 1)
          {
            ListViewItem li = lvSections.SelectedItems[0];
            SectionRecognitionResult data = _recognitionData.List[(int)li.Tag];
            if(data != null)
            {
              data.AxisType = cbSectionTypes.SelectedIndex - 1;
              data.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
              data.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
              data.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
              sectionNameStart = data.AxisSectionNameStart;
              sectionNameEnd = data.AxisSectionNameEnd;
            }
          }
          break;
        case FormType.ExportTime:
          if(_selectedElements != null && !_blockchange)
            foreach(var lid in _selectedElements)
            {
              lid.SectionData.AxisType = cbSectionTypes.SelectedIndex - 1;
              lid.SectionData.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
              lid.SectionData.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
              lid.SectionData.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
              sectionNameStart = lid.SectionData.AxisSectionNameStart;
              sectionNameEnd = lid.SectionData.AxisSectionNameEnd;
            }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      cbSections.Items.Clear();
      // Position 0 in either combo is the empty item, so no library lookup is made; otherwise both
      // provider indices are the combo positions minus one.
      if(typeIndex == 0 || subTypeIndex == 0)
      {
        return;
      }

      var subTypes = new List<string>();
      bool ok = _commandIntf.MainForm.ElroLiaOnlineDatabase.AxisSectionsProvider.GetSections(typeIndex - 1,
        subTypeIndex - 1, ref subTypes);
      if (!ok) return;

      cbSections.Items.Clear();
      cbSections.BeginUpdate();

      cbEndSection.Items.Clear();
      cbEndSection.BeginUpdate();
      try
      {
        // This empty first item is what SelSection falls back to when a stored name is not in the
        // new list.
        cbSections.Items.Add(""); //add empty
        cbEndSection.Items.Add(""); //add empty
        foreach(var s in subTypes)
        {
          cbSections.Items.Add(s);
          cbEndSection.Items.Add(s);
        }
        //do selections
        SelSection(cbSections, sectionNameStart);
        SelSection(cbEndSection, sectionNameEnd);
      }
      finally
      {
        cbSections.EndUpdate();
        cbEndSection.EndUpdate();
      }
    }

    /// <summary>
    /// Selects by display text, so stored names survive a refill that recreates the items;
    /// unmatched names fall back to item 0.
    /// </summary>
    private static void SelSection(ComboBox cb, string axisSectionName)
    {
      // linq implitly captures cb which is bad
      var temp = cb.Items.Cast<object>().Select(o => new { o, s = cb.GetItemText(o) });
      var q = temp.Where(a => a.s == axisSectionName).Select(a => a.o);
      foreach(object s in q)
      {
        cb.SelectedItem = s;
        return;
      }
      if(cb.Items.Count > 0)
        cb.SelectedIndex = 0;
    }

    /// <summary>
    /// Binds the combo to one SectionShapeRec per distinct StructuralSectionShape value that has a
    /// display name, sorted by name, and selects the first.
    /// </summary>
    private void FillSectionShapes()
    {
      cbSectionShapes.BeginUpdate();
      try
      {
        try
        {
          cbSectionShapes.DataSource = null;
          cbSectionShapes.Items.Clear();
        }
        catch(Exception e)
        {
          throw e;
        }

        List<SectionShapeRec> list = new List<SectionShapeRec>();
        // Short shape names (CParallel …) are aliases, so GetValues repeats their values.
        foreach(var shape in ((StructuralSectionShape[])Enum.GetValues(typeof(StructuralSectionShape))).Distinct())
        {
          SectionShapeRec td = new SectionShapeRec(){Value=shape};
          // Shapes whose record has an empty Name are left out of the combo.
          if(td.Name == "") continue;
          list.Add(td);
        }

        // The list is sorted by display name (a bound combo box cannot sort itself), so its index
        // follows display name and not enum order; SelectSectionShape therefore searches by Value.
        cbSectionShapes.DataSource = list.OrderBy(s => s.Name).ToList();
        cbSectionShapes.DisplayMember = "Name";
        cbSectionShapes.ValueMember = "Value";
          
        // When called from Feltoltes this runs with _fLoading set, so this selection does not
        // reach cbSectionShapes_SelectedIndexChanged.
        cbSectionShapes.SelectedIndex = 0;
      }
      finally
      {
        cbSectionShapes.EndUpdate();
      }
    }

    /// <summary>
    /// Finds the combo position whose bound Value equals shape; if none does, the current selection
    /// is left unchanged.
    /// </summary>
    private void SelectSectionShape(StructuralSectionShape shape)
    {
      int index = 0;
      foreach(SectionShapeRec it in cbSectionShapes.Items)
      {
        if(it.Value == shape)
        {
          cbSectionShapes.SelectedIndex = index;
          return;
        }
        index++;
      }
    }

    /// <summary>
    /// Builds the SectionData subclass for a shape. Rect and Rectangular share one class, and any
    /// other shape yields null, in which case FillSelectedShapeParams shows nothing.
    /// </summary>
    private static SectionData CreateSection(StructuralSectionShape shape)
    {
      switch(shape)
      {
        case StructuralSectionShape.CParallel:
          return new SectionData_CParallel();
        case StructuralSectionShape.CSloped:
          return new SectionData_CSloped();
        case StructuralSectionShape.IParallel:
          return new SectionData_IParallel();
        case StructuralSectionShape.ISloped:
          return new SectionData_ISloped();
        case StructuralSectionShape.SplitParFlange:
          return new SectionData_SplitParFlange();
        case StructuralSectionShape.SplitSlopedFlange:
          return new SectionData_SplitSlopedFlange();
        case StructuralSectionShape.IWelded:
          return new SectionData_IWelded();
        case StructuralSectionShape.IWide:
          return new SectionData_IWide();
        case StructuralSectionShape.LAngle:
          return new SectionData_LAngle();
        case StructuralSectionShape.Pipe:
          return new SectionData_Pipe();
        case StructuralSectionShape.RectHSS:
          return new SectionData_RectHSS();
        case StructuralSectionShape.Rect:
          return new SectionData_Rect();
        case StructuralSectionShape.Rectangular:
          return new SectionData_Rect();
        case StructuralSectionShape.Round:
          return new SectionData_Round();
        case StructuralSectionShape.RoundHSS:
          return new SectionData_RoundHSS();
        case StructuralSectionShape.StructuralTees:
          return new SectionData_StructuralTees();
        default:
          return null;
      }
    }

    /// <summary>
    /// Shows the row's file dimensions as label pairs in _parametersTlp, with the name and unit on
    /// the left and the value on the right; invalid parameters are skipped.
    /// </summary>
    private void FillSectionParametersList()
    {
      // clear out dynamically added labels
      foreach(Control lb in _selectedSectionParameterControls)
        gbMapping.Controls.Remove(lb);
      _selectedSectionParameterControls.Clear();

      // The grid is created once, with its position and column widths scaled from 96-dpi pixel
      // values; later calls only empty it.
      if (_parametersTlp == null)
      {
        _parametersTlp = new TableLayoutPanel
        {
          ColumnCount = 2,
          AutoSize = true,
          Dock = DockStyle.None,
          Location = new Point(ScaleToDpi(45), ScaleToDpi(90)),
          Padding = new Padding(0, 0, 0, 0),
        };
        
        _parametersTlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, ScaleToDpi(125)));
        _parametersTlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, ScaleToDpi(125)));

        gbMapping.Controls.Add(_parametersTlp);
      }
      else
      {
        _parametersTlp.Controls.Clear();
        _parametersTlp.RowStyles.Clear();
        _parametersTlp.RowCount = 0;
      }

      if (_selectedSectionParameters == null)
        return;

      
      // add selected section parameters to right panel
      foreach (var par in _selectedSectionParameters.Parameters)
      {
        var varpar = par;
        if (!varpar.Valid)  
          continue;

        var lb = new Label
        {
          Name = "lbPar" + varpar.Name,
          Text = varpar.IsSectionName ? "Section name" : varpar.Name + " [mm]",
          BackColor = gbMapping.BackColor,
          ForeColor = SystemColors.ControlText,
          AutoSize = true,
          Margin = new Padding(0,0,0,0),
        };

        // Values are shown with at most two decimals, so 12.345 appears as 12.35 and 10 as 10; for
        // the section-name entry, the right column holds its Name instead.
        var lb2 = new Label
        {
          Name = "lbVal" + varpar.Name,
          Text = varpar.IsSectionName ? varpar.Name : varpar.Value.ToString("0.##"),
          BackColor = gbMapping.BackColor,
          ForeColor = SystemColors.ControlText,
          AutoSize = true,
          Margin = new Padding(0, 0, 0, 0),
          TextAlign = ContentAlignment.TopRight
        };

        // Each parameter appends one auto-size row and puts its two labels in columns 0 and 1 of
        // that row.
        _parametersTlp.RowCount++;
        _parametersTlp.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        _parametersTlp.Controls.Add(lb, 0, _parametersTlp.RowCount - 1);
        _parametersTlp.Controls.Add(lb2, 1, _parametersTlp.RowCount - 1);

        _selectedSectionParameterControls.Add(lb);
        _selectedSectionParameterControls.Add(lb2);
      }

      // Row heights are set after all rows exist, at 17 pixels scaled from 96 dpi.
      foreach (RowStyle rowStyle in _parametersTlp.RowStyles)
      {
        rowStyle.Height = ScaleToDpi(17);
      }
    }

    /// <summary>
    /// Converts a 96-dpi pixel size to the form's horizontal DPI and truncates the result: at 144
    /// dpi, 125 becomes 187 (187.5 cut down).
    /// </summary>
    private int ScaleToDpi(int pixelValue)
    {
      using (var g = this.CreateGraphics())
      {
        return (int)(pixelValue * g.DpiX / 96.0f);
      }
    }


#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// A new type refills the subtypes, then the sections for whatever subtype position results.
    /// </summary>
    private void cbSectionTypes_SelectedIndexChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;

      FillSectionSubTypes(cbSectionTypes.SelectedIndex);
      FillSections(cbSectionTypes.SelectedIndex, cbSubTypes.SelectedIndex);
    }

#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// A new subtype refills both section combos.
    /// </summary>
    private void cbSubTypes_SelectedIndexChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;

      FillSections(cbSectionTypes.SelectedIndex, cbSubTypes.SelectedIndex);
    }

    /// <summary>
    /// Called when selecting item in list
    /// </summary>
    /// <param name="li">ListViewItem</param>
    /// <param name="data">SectionRecognitionResult</param>
    private void SetCombosBasedOnRecognitionResult(ListViewItem li, SectionRecognitionResult data)
    {
      // Moves the combos to the row's stored values, chosen by the image index that stands for the
      // recognition method; skip rows (3) change nothing.
      switch(li.ImageIndex)
      {
        case 0: //automatic
        case 2: //file result
          SelectSectionShape((StructuralSectionShape)data.SectionType);
          break;
        case 1: //from axis
          // _blockchange stops the change handlers fired by these selections from writing
          // half-restored values into the record; the order type, subtype, start, end lets each
          // handler load the next list before its value is picked.
          _blockchange = true;
          try
          {
            SelSectionType(data.AxisType);
            SelSectionSubType(data.AxisSubType);
            SelSection(cbSections, data.AxisSectionNameStart);
            SelSection(cbEndSection, data.AxisSectionNameEnd);
          }
          finally
          {
            _blockchange = false;
          }
          break;
      }
    }

#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// Handles a user-picked shape: refreshes the parameter list, then stores the shape in the
    /// selected record or group and recolours the row red while the record is still Unset.
    /// </summary>
    private void cbSectionShapes_SelectedIndexChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;

      FillSelectedShapeParams();
      ListViewItem selLi;
      if(lvSections.SelectedItems.Count != 0)
        selLi = lvSections.SelectedItems[0];
      else
        return;
      switch(_formType)
      {
        case FormType.PreferencesSetting:
          {
            SectionRecognitionResult data = _recognitionData.List[(int)selLi.Tag];
            if(data == null)
              return;
            var it = cbSectionShapes.SelectedItem as SectionShapeRec;
            if(it != null)
              data.SectionType = (int)it.Value;
            selLi.ForeColor = data.Unset() ? Color.Red : Color.Black;
          }
          break;
        case FormType.ExportTime:
          if(_selectedElements == null)
            return;
          foreach(var lid in _selectedElements)
          {
            var it = cbSectionShapes.SelectedItem as SectionShapeRec;
            if(it != null)
              lid.SectionData.SectionType = (int)it.Value;
            selLi.ForeColor = lid.SectionData.Unset() ? Color.Red : Color.Black;
          }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Lists the selected shape's parameters in their current order under a leading placeholder
    /// row. Reordering is enabled only when the file's dimension count matches the shape's
    /// parameter count, and in that case the shape is also written to the selected record or group.
    /// </summary>
    private void FillSelectedShapeParams()
    {
      if(_fLoading)
        return;

      var it = cbSectionShapes.SelectedItem as SectionShapeRec;
      if(it == null)
        return;


      var index = cbSectionShapes.SelectedIndex;
      // SectionData is cached per combo position, so the Index edits made by Up and Down persist
      // while the form is open.
      if(_sectionTypes[index] == null)
        _sectionTypes[index] = CreateSection(it.Value);
      if(_sectionTypes[index] == null)
        return;
      _names = _sectionTypes[index].ParamNamesOrdered;

      // Sorts the cached list in place by Index, so a swap made by btnUp_Click or btnDown_Click
      // shows up as the new order.
      _names.Sort((x, y) => x.Index.CompareTo(y.Index));

      lvAvailPars.Items.Clear();
      lvAvailPars.BeginUpdate();
      try
      {
        // Row 0 is a placeholder without a Tag and parameter rows start at 1, which is why the
        // move buttons treat row 1 as the top.
        lvAvailPars.Items.Add("node");
        foreach(var rec in _names)
        {
          var li = lvAvailPars.Items.Add("node");
          li.Tag = rec;
          li.SubItems.Add(rec.Name);
        }
      }
      finally { lvAvailPars.EndUpdate(); }


      if(_selectedSectionParameters != null)
      {
        // For example, a shape with 4 parameters and a file that read 4 dimensions enables the
        // list; 3 dimensions disable it, and nothing is written here.
        bool flag = _names.Count == _selectedSectionParameters.DimensionCount;
        lvAvailPars.Enabled = flag;
        btnUp.Enabled = flag;
        btnDown.Enabled = flag;
        if(flag)
          switch(_formType)
          {
            case FormType.PreferencesSetting:
              if(lvSections.SelectedItems.Count == 1)
              {
                SectionRecognitionResult data = _recognitionData.List[(int)lvSections.SelectedItems[0].Tag];
                if(data != null)
                  data.SectionType = (int)it.Value;
              }
              break;
            case FormType.ExportTime:
              foreach(var lid in _selectedElements)
              {
                lid.SectionData.SectionType = (int)it.Value;
              }
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
      }
      pnlSection.Invalidate();
    }


#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// Enables Up for every parameter row except the first (row 1), and Down for every row except
    /// the last.
    /// </summary>
    private void lvAvailPars_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;
      var selLi = lvAvailPars.SelectedItems;
      if(selLi.Count != 1)
        return;
      btnUp.Enabled = selLi[0].Index > 1;
      btnDown.Enabled = selLi[0].Index < (lvAvailPars.Items.Count - 1);
    }

#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// Moves the selected parameter up by decrementing its Index and incrementing the Index of the
    /// one above, then rebuilds the list. With Index values 0, 1, 2 on rows 1 to 3, Up on row 3
    /// gives it 1 and the old row 2 gets 2, so after sorting they swap.
    /// </summary>
    private void btnUp_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;
      var li = lvAvailPars.SelectedItems;
      if(li.Count != 1)
        return;
      if(li[0].Index <= 1)
        return;

      var a = li[0].Index;
      var p = li[0].Tag as ParamNameOrderRec;
      if(p != null)
        p.Index--;
      p = lvAvailPars.Items[li[0].Index - 1].Tag as ParamNameOrderRec;
      if(p != null)
        p.Index++;
      
      // The rebuild replaces every item, so the moved row is reselected by position afterwards.
      FillSelectedShapeParams();
      lvAvailPars.Items[a - 1].Selected = true;
      btnUp.Enabled = (a - 1) > 1;
    }

#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// Mirror of btnUp_Click: the selected parameter's Index goes up by one and the next one's goes
    /// down by one; the last row cannot move down.
    /// </summary>
    private void btnDown_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;
      var li = lvAvailPars.SelectedItems;
      if(li.Count != 1)
        return;
      if(li[0].Index >= (lvAvailPars.Items.Count - 1))
        return;

      var a = li[0].Index;
      var p = li[0].Tag as ParamNameOrderRec;
      if(p != null)
        p.Index++;
      p = lvAvailPars.Items[li[0].Index + 1].Tag as ParamNameOrderRec;
      if(p != null)
        p.Index--;
      
      FillSelectedShapeParams();
      lvAvailPars.Items[a + 1].Selected = true;
      btnDown.Enabled = (a + 1) < (lvAvailPars.Items.Count - 1);
    }

    /// <summary>
    /// Commits or discards the edits as the dialog closes; only the export branch can cancel the
    /// close.
    /// </summary>
    private void SectionSetting_FormClosing(object sender, FormClosingEventArgs e)
    {
      switch(_formType)
      {
        case FormType.PreferencesSetting:
          if(DialogResult == DialogResult.OK)
          {
            // Mapped records take the parameter order edited here, as at export time; the shape
            // combo moves with _fLoading set so its handlers write nothing.
            _fLoading = true;
            foreach(var data in _recognitionData.List.Where(d => d.RecognitionType == SectionAnalysisResultType.esrFile && d.SectionType != -1))
            {
              SelectSectionShape((StructuralSectionShape)data.SectionType);
              // Takes the cached order if this shape was shown in the form, otherwise keeps the
              // record's own list, otherwise uses the shape's default order.
              data.ParamNamesOrdered = _sectionTypes[cbSectionShapes.SelectedIndex]?.ParamNamesOrdered ?? data.ParamNamesOrdered
                ?? CreateSection((StructuralSectionShape)data.SectionType)?.ParamNamesOrdered;
            }
            _recognitionData.SaveData();
          }
          else
            _recognitionData.LoadFromTemp();
          break;
        case FormType.ExportTime:
          if(DialogResult != DialogResult.OK) 
            return;
          //check whether one is still unset
          bool aset = false;
          // Each row is judged by its first element, since the handlers applied every edit to the
          // whole group.
          foreach(ListViewItem li in lvSections.Items)
          {
            var it = li.Tag as ListData;
            if(it == null ||it.Elements.Count <= 0) 
              continue;
            SectionRecognitionResult data = it.Elements[0].SectionData;

            if(!data.Unset()) 
              continue;
            aset = true;
            break;
          }
          if(aset)
          {
            // Answering No keeps the dialog open; Yes continues and exports the unset rows as they
            // are.
            DialogResult dr = MessageBox.Show(strings.WarnUndefSect, strings.Error, MessageBoxButtons.YesNo,
              MessageBoxIcon.Error);
            if(dr != DialogResult.Yes)
            {
              e.Cancel = true;
              return;
            }
            e.Cancel = false;
          }

          // Only the first element of each group is added; its data carries the group's choices
          // because the handlers wrote them to every element.
          foreach(ListViewItem li in lvSections.Items)
          {
            var sl = li.Tag as ListData;
            if(sl == null || sl.Elements.Count <= 0)
              continue;
            SectionRecognitionResult data = sl.Elements[0].SectionData;
            if(data.RecognitionType == SectionAnalysisResultType.esrFile)
            {// fill in selected values
              // For mapped rows, the parameter order from the shape cache, or else the shape's
              // default order, is copied into the data before it is added.
              SelectSectionShape((StructuralSectionShape)data.SectionType);
              data.ParamNamesOrdered = _sectionTypes[cbSectionShapes.SelectedIndex] != null
                ? _sectionTypes[cbSectionShapes.SelectedIndex].ParamNamesOrdered
                : CreateSection((StructuralSectionShape)data.SectionType).ParamNamesOrdered;
            }
            SectionRecognitionData.AddData(data);
          }


          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }


    /// <summary>
    /// Shared by both section combos: copies all four axis values from the combos into the selected
    /// record or group and recolours the row by Unset. It is skipped while filling or while
    /// _blockchange is set.
    /// </summary>
    private void DoIndexChanged()
    {
      if(_fLoading)
        return;

      ListViewItem li = null;
      switch(_formType)
      {
        case FormType.PreferencesSetting:
          if(_blockchange)
            return;
          if(lvSections.SelectedItems.Count != 0)
            li = lvSections.SelectedItems[0];
          if(li == null)
            return;

          SectionRecognitionResult data = _recognitionData.List[(int)li.Tag];
          if(data == null)
            return;
          data.AxisType = cbSectionTypes.SelectedIndex - 1;
          data.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
          data.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
          data.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
          li.ForeColor = data.Unset() ? Color.Red : Color.Black;
          break;
        case FormType.ExportTime:
          if(_selectedElements == null || _blockchange)
            return;

          if(lvSections.SelectedItems.Count != 0)
            li = lvSections.SelectedItems[0];
          if(li == null)
            return;
          foreach(var lid in _selectedElements)
          {
            lid.SectionData.AxisType = cbSectionTypes.SelectedIndex - 1;
            lid.SectionData.AxisSubType = cbSubTypes.GetItemText(cbSubTypes.SelectedItem);
            lid.SectionData.AxisSectionNameStart = cbSections.GetItemText(cbSections.SelectedItem);
            lid.SectionData.AxisSectionNameEnd = cbEndSection.GetItemText(cbEndSection.SelectedItem);
            li.ForeColor = lid.SectionData.Unset() ? Color.Red : Color.Black;
          }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

    }

#pragma warning disable IDE1006 // Naming Styles
    private void cbSections_SelectedIndexChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      DoIndexChanged();
    }

#pragma warning disable IDE1006 // Naming Styles
    private void cbEndSection_SelectedIndexChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      DoIndexChanged();
    }

    /// <summary>
    /// reset settings when an other row is selected
    /// </summary>
#pragma warning disable IDE1006 // Naming Styles
    private void lvSections_SelectedIndexChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      // Rebinds every panel to the newly selected row: the radios from the image index, then the
      // file dimension list, then the combos; reordering stays off until a parameter is clicked.
      if(_fLoading)
        return;
      if(lvSections.SelectedItems.Count == 1)
      {
        ListViewItem li = lvSections.SelectedItems[0];
        switch(_formType)
        {
          case FormType.PreferencesSetting:
            {
              int index = (int)li.Tag;

              SectionRecognitionResult data = _recognitionData.List[index];
              if(data == null)
                return;


              // Every preference record may use automatic recognition.
              EnableMethod(li.ImageIndex, true, data.Tapered);

              _selectedSectionParameters = data.FileAnalysisResultStart;
              FillSectionParametersList();
              // Runs after _selectedSectionParameters is set, so a shape change here refreshes the
              // parameter list against the new row's dimension count.
              SetCombosBasedOnRecognitionResult(li, data);
              btnUp.Enabled = false;
              btnDown.Enabled = false;
              // Automatic rows (image 0) show no parameter list.
              if(li.ImageIndex == 0)
              {
                lvAvailPars.Items.Clear();
                lvAvailPars.Enabled = false;
              }
              else
                lvAvailPars.Enabled = true;

              pnlSection.Invalidate();
            }
            break;
          case FormType.ExportTime:
            {
              var sl = li.Tag as ListData;
              if(sl == null)
                return;

              EnableMethod(li.ImageIndex, sl.CanUseAutomatic, sl.Tapered);

              // Set before the combos move below, because their handlers write to
              // _selectedElements.
              _selectedElements = sl.Elements;

              //should be ok to not to check all recognition data in one selection as this should be invisible for the user
              _selectedSectionParameters = _selectedElements[0].SectionData.FileAnalysisResultStart;
              FillSectionParametersList();
              SetCombosBasedOnRecognitionResult(li, _selectedElements[0].SectionData);
              btnUp.Enabled = false;
              btnDown.Enabled = false;
              if(li.ImageIndex == 0)
              {
                lvAvailPars.Items.Clear();
                lvAvailPars.Enabled = false;
              }
              else
                lvAvailPars.Enabled = true;

              pnlSection.Invalidate();
              break;
            }
        }
      }
      else
      {
        // With no row or several rows selected, the groups are disabled and the selection state is
        // cleared, so the handlers have nothing to write to.
        gbAxisLibrary.Enabled = false;
        gbMapping.Enabled = false;
        _selectedElements = null;
        _selectedSectionParameters = null;
        lvAvailPars.Items.Clear();
      }

    }

#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// Clears every saved preference record after confirmation and rebuilds the dialog; Cancel
    /// still reloads the copy from SectionSetting_Shown, so the clearing sticks only on OK.
    /// </summary>
    private void btnDeleteAll_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;
      var dr = MessageBox.Show(strings.AreYouSure, "Info", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
      if(dr != DialogResult.Yes)
        return;
      _recognitionData.Clear();
      // Keeps the refill from writing combo values into a record.
      _blockchange = true;
      try
      { Feltoltes(); }
      finally { _blockchange = false; }
    }

#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// A click on the sorted column flips its order, and a click on another column sorts ascending.
    /// Sorting leaves row Tags unchanged, so the handlers still find their records.
    /// </summary>
    private void lvSections_ColumnClick(object sender, ColumnClickEventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      if(_fLoading)
        return;
      if(e.Column != _sortColumnIndex)
      {
        // Set the sort column to the new column.
        _sortColumnIndex = e.Column;
        // Set the sort order to ascending by default.
        lvSections.Sorting = SortOrder.Ascending;
      }
      else
        // Determine what the last sort order was and change it.
        lvSections.Sorting = (lvSections.Sorting == SortOrder.Ascending) ?
            SortOrder.Descending : SortOrder.Ascending;

      // Call the sort method to manually sort.
      lvSections.Sort();
      // Set the ListViewItemSorter property to a new ListViewItemComparer
      // object.
      this.lvSections.ListViewItemSorter = new ListViewItemStringComparer(e.Column, lvSections.Sorting);
    }

    /// <summary>
    /// Releases the designer container, which owns imageList1 and toolTip1.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: image list keys are in method order (0 automatic to 3 skip), lvSections
    /// allows a single selection, button1 closes with OK and button2 with Cancel, and Shown and
    /// FormClosing are wired at the end.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionSetting));
      this.pnlSection = new Panel();
      this.lvSections = new ListView();
      this.columnHeader1 = new ColumnHeader();
      this.columnHeader2 = new ColumnHeader();
      this.imageList1 = new ImageList(this.components);
      this.gbRecognition = new GroupBox();
      this.rbSkip = new RadioButton();
      this.rbMapping = new RadioButton();
      this.rbFromAxis = new RadioButton();
      this.rbAutomatic = new RadioButton();
      this.cbSectionTypes = new ComboBox();
      this.cbSubTypes = new ItemTextComboBox();
      this.cbSections = new ItemTextComboBox();
      this.lbSectionType = new Label();
      this.label1 = new Label();
      this.label2 = new Label();
      this.gbAxisLibrary = new GroupBox();
      this.cbEndSection = new ItemTextComboBox();
      this.lbEndSection = new Label();
      this.gbMapping = new GroupBox();
      this.btnDown = new Button();
      this.btnUp = new Button();
      this.lvAvailPars = new ListView();
      this.columnHeader4 = new ColumnHeader();
      this.columnHeader3 = new ColumnHeader();
      this.label6 = new Label();
      this.label4 = new Label();
      this.label3 = new Label();
      this.cbSectionShapes = new ComboBox();
      this.label5 = new Label();
      this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
      this.button2 = new Button();
      this.button1 = new Button();
      this.toolTip1 = new ToolTip(this.components);
      this.btnDeleteAll = new Button();
      this.gbRecognition.SuspendLayout();
      this.gbAxisLibrary.SuspendLayout();
      this.gbMapping.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlSection
      // 
      this.pnlSection.BorderStyle = BorderStyle.FixedSingle;
      resources.ApplyResources(this.pnlSection, "pnlSection");
      this.pnlSection.Name = "pnlSection";
      this.pnlSection.Paint += new PaintEventHandler(this.panel1_Paint);
      // 
      // lvSections
      // 
      this.lvSections.Activation = ItemActivation.OneClick;
      resources.ApplyResources(this.lvSections, "lvSections");
      this.lvSections.Columns.AddRange(new ColumnHeader[] {
        this.columnHeader1,
        this.columnHeader2});
      this.lvSections.FullRowSelect = true;
      this.lvSections.GridLines = true;
      this.lvSections.HideSelection = false;
      this.lvSections.MultiSelect = false;
      this.lvSections.Name = "lvSections";
      this.lvSections.SmallImageList = this.imageList1;
      this.lvSections.UseCompatibleStateImageBehavior = false;
      this.lvSections.View = View.Details;
      this.lvSections.ColumnClick += new ColumnClickEventHandler(this.lvSections_ColumnClick);
      this.lvSections.SelectedIndexChanged += new EventHandler(this.lvSections_SelectedIndexChanged);
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // columnHeader2
      // 
      resources.ApplyResources(this.columnHeader2, "columnHeader2");
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "1455742041_Computer.png");
      this.imageList1.Images.SetKeyName(1, "1455743702_applixware.png");
      this.imageList1.Images.SetKeyName(2, "1455744114_link5.png");
      this.imageList1.Images.SetKeyName(3, "1455744264_remove-01.png");
      // 
      // gbRecognition
      // 
      this.gbRecognition.Controls.Add(this.rbSkip);
      this.gbRecognition.Controls.Add(this.rbMapping);
      this.gbRecognition.Controls.Add(this.rbFromAxis);
      this.gbRecognition.Controls.Add(this.rbAutomatic);
      resources.ApplyResources(this.gbRecognition, "gbRecognition");
      this.gbRecognition.Name = "gbRecognition";
      this.gbRecognition.TabStop = false;
      // 
      // rbSkip
      // 
      resources.ApplyResources(this.rbSkip, "rbSkip");
      this.rbSkip.Name = "rbSkip";
      this.rbSkip.UseVisualStyleBackColor = true;
      this.rbSkip.Click += new EventHandler(this.rbSkip_Click);
      // 
      // rbMapping
      // 
      resources.ApplyResources(this.rbMapping, "rbMapping");
      this.rbMapping.Name = "rbMapping";
      this.rbMapping.UseVisualStyleBackColor = true;
      this.rbMapping.Click += new EventHandler(this.rbMapping_Click);
      // 
      // rbFromAxis
      // 
      resources.ApplyResources(this.rbFromAxis, "rbFromAxis");
      this.rbFromAxis.Name = "rbFromAxis";
      this.rbFromAxis.UseVisualStyleBackColor = true;
      this.rbFromAxis.Click += new EventHandler(this.rbFromAxis_Click);
      // 
      // rbAutomatic
      // 
      resources.ApplyResources(this.rbAutomatic, "rbAutomatic");
      this.rbAutomatic.Checked = true;
      this.rbAutomatic.Name = "rbAutomatic";
      this.rbAutomatic.TabStop = true;
      this.rbAutomatic.UseVisualStyleBackColor = true;
      this.rbAutomatic.Click += new EventHandler(this.rbAutomatic_Click);
      // 
      // cbSectionTypes
      // 
      this.cbSectionTypes.DropDownStyle = ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbSectionTypes, "cbSectionTypes");
      this.cbSectionTypes.FormattingEnabled = true;
      this.cbSectionTypes.Name = "cbSectionTypes";
      this.cbSectionTypes.SelectedIndexChanged += new EventHandler(this.cbSectionTypes_SelectedIndexChanged);
      // 
      // cbSubTypes
      // 
      this.cbSubTypes.DropDownStyle = ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbSubTypes, "cbSubTypes");
      this.cbSubTypes.FormattingEnabled = true;
      this.cbSubTypes.Name = "cbSubTypes";
      this.cbSubTypes.SelectedIndexChanged += new EventHandler(this.cbSubTypes_SelectedIndexChanged);
      // 
      // cbSections
      // 
      this.cbSections.DropDownStyle = ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbSections, "cbSections");
      this.cbSections.FormattingEnabled = true;
      this.cbSections.Name = "cbSections";
      this.cbSections.SelectedIndexChanged += new EventHandler(this.cbSections_SelectedIndexChanged);
      // 
      // lbSectionType
      // 
      resources.ApplyResources(this.lbSectionType, "lbSectionType");
      this.lbSectionType.Name = "lbSectionType";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // gbAxisLibrary
      // 
      this.gbAxisLibrary.Controls.Add(this.cbEndSection);
      this.gbAxisLibrary.Controls.Add(this.lbEndSection);
      this.gbAxisLibrary.Controls.Add(this.cbSections);
      this.gbAxisLibrary.Controls.Add(this.label2);
      this.gbAxisLibrary.Controls.Add(this.cbSectionTypes);
      this.gbAxisLibrary.Controls.Add(this.label1);
      this.gbAxisLibrary.Controls.Add(this.cbSubTypes);
      this.gbAxisLibrary.Controls.Add(this.lbSectionType);
      resources.ApplyResources(this.gbAxisLibrary, "gbAxisLibrary");
      this.gbAxisLibrary.Name = "gbAxisLibrary";
      this.gbAxisLibrary.TabStop = false;
      // 
      // cbEndSection
      // 
      this.cbEndSection.DropDownStyle = ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbEndSection, "cbEndSection");
      this.cbEndSection.FormattingEnabled = true;
      this.cbEndSection.Name = "cbEndSection";
      this.cbEndSection.SelectedIndexChanged += new EventHandler(this.cbEndSection_SelectedIndexChanged);
      // 
      // lbEndSection
      // 
      resources.ApplyResources(this.lbEndSection, "lbEndSection");
      this.lbEndSection.Name = "lbEndSection";
      // 
      // gbMapping
      // 
      this.gbMapping.Controls.Add(this.btnDown);
      this.gbMapping.Controls.Add(this.btnUp);
      this.gbMapping.Controls.Add(this.lvAvailPars);
      this.gbMapping.Controls.Add(this.pnlSection);
      this.gbMapping.Controls.Add(this.label6);
      this.gbMapping.Controls.Add(this.label4);
      this.gbMapping.Controls.Add(this.label3);
      this.gbMapping.Controls.Add(this.cbSectionShapes);
      this.gbMapping.Controls.Add(this.label5);
      this.gbMapping.Controls.Add(this.shapeContainer1);
      resources.ApplyResources(this.gbMapping, "gbMapping");
      this.gbMapping.Name = "gbMapping";
      this.gbMapping.TabStop = false;
      // 
      // btnDown
      // 
      resources.ApplyResources(this.btnDown, "btnDown");
      this.btnDown.Name = "btnDown";
      this.toolTip1.SetToolTip(this.btnDown, resources.GetString("btnDown.ToolTip"));
      this.btnDown.UseVisualStyleBackColor = true;
      this.btnDown.Click += new EventHandler(this.btnDown_Click);
      // 
      // btnUp
      // 
      resources.ApplyResources(this.btnUp, "btnUp");
      this.btnUp.Name = "btnUp";
      this.toolTip1.SetToolTip(this.btnUp, resources.GetString("btnUp.ToolTip"));
      this.btnUp.UseVisualStyleBackColor = true;
      this.btnUp.Click += new EventHandler(this.btnUp_Click);
      // 
      // lvAvailPars
      // 
      this.lvAvailPars.AllowDrop = true;
      this.lvAvailPars.Columns.AddRange(new ColumnHeader[] {
        this.columnHeader4,
        this.columnHeader3});
      this.lvAvailPars.FullRowSelect = true;
      this.lvAvailPars.GridLines = true;
      this.lvAvailPars.HeaderStyle = ColumnHeaderStyle.None;
      this.lvAvailPars.HideSelection = false;
      resources.ApplyResources(this.lvAvailPars, "lvAvailPars");
      this.lvAvailPars.Name = "lvAvailPars";
      this.lvAvailPars.UseCompatibleStateImageBehavior = false;
      this.lvAvailPars.View = View.Details;
      this.lvAvailPars.Click += new EventHandler(this.lvAvailPars_Click);
      // 
      // columnHeader4
      // 
      resources.ApplyResources(this.columnHeader4, "columnHeader4");
      // 
      // columnHeader3
      // 
      resources.ApplyResources(this.columnHeader3, "columnHeader3");
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // cbSectionShapes
      // 
      this.cbSectionShapes.DropDownStyle = ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbSectionShapes, "cbSectionShapes");
      this.cbSectionShapes.FormattingEnabled = true;
      this.cbSectionShapes.Name = "cbSectionShapes";
      this.cbSectionShapes.SelectedIndexChanged += new EventHandler(this.cbSectionShapes_SelectedIndexChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // shapeContainer1
      // 
      resources.ApplyResources(this.shapeContainer1, "shapeContainer1");
      this.shapeContainer1.Name = "shapeContainer1";
      this.shapeContainer1.TabStop = false;
      // 
      // button2
      // 
      resources.ApplyResources(this.button2, "button2");
      this.button2.DialogResult = DialogResult.Cancel;
      this.button2.Name = "button2";
      this.button2.UseVisualStyleBackColor = true;
      // 
      // button1
      // 
      resources.ApplyResources(this.button1, "button1");
      this.button1.DialogResult = DialogResult.OK;
      this.button1.Name = "button1";
      this.button1.UseVisualStyleBackColor = true;
      // 
      // btnDeleteAll
      // 
      resources.ApplyResources(this.btnDeleteAll, "btnDeleteAll");
      this.btnDeleteAll.Name = "btnDeleteAll";
      this.btnDeleteAll.UseVisualStyleBackColor = true;
      this.btnDeleteAll.Click += new EventHandler(this.btnDeleteAll_Click);
      // 
      // SectionSetting
      // 
      this.AcceptButton = this.button1;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.button2;
      this.Controls.Add(this.btnDeleteAll);
      this.Controls.Add(this.button2);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.gbMapping);
      this.Controls.Add(this.gbAxisLibrary);
      this.Controls.Add(this.gbRecognition);
      this.Controls.Add(this.lvSections);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "SectionSetting";
      this.FormClosing += new FormClosingEventHandler(this.SectionSetting_FormClosing);
      this.Shown += new EventHandler(this.SectionSetting_Shown);
      this.gbRecognition.ResumeLayout(false);
      this.gbRecognition.PerformLayout();
      this.gbAxisLibrary.ResumeLayout(false);
      this.gbAxisLibrary.PerformLayout();
      this.gbMapping.ResumeLayout(false);
      this.gbMapping.PerformLayout();
      this.ResumeLayout(false);
    }
  }

}
