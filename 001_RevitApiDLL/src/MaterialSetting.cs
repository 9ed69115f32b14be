/*
 * Runs a dialog where the user assigns statical-model materials to exported Revit elements. The
 * elements arrive in two lists, those with a material and those lacking one. The constructor fills
 * the category and material filter combos, shows the element rows, and restores the last combo
 * positions from a JSON file in the user's application data folder. The filter combos narrow the
 * material list through FillMaterialsOf. Apply writes the chosen material into every element of
 * the selected rows, re-splits the two lists and refills the view. Closing saves the combo
 * positions again, and on OK it asks for confirmation while any element still lacks a material.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using RevitApiDLL.Resources;

// ReSharper disable UnusedVariable

#pragma warning disable 169

namespace RevitApiDLL
{
    public class MaterialSetting : Form
    {
        #region Properties-Data
        /// <summary>
        /// Combo positions kept between sessions; DataContractJsonSerializer writes the three
        /// DataMember fields by name and ignores everything else.
        /// </summary>
        [DataContract]
        internal class RMaterialFormSettings
        {
            [DataMember]
            internal int rStandardCBIndex;
            [DataMember]
            internal int rMatTypeCBIndex;
            [DataMember]
            internal int rMaterialsCBIndex;

            /// <summary>
            /// Zero selects the first entry of each combo, which for both filter combos is the
            /// no-filter entry.
            /// </summary>
            internal void Init()
            {
                rStandardCBIndex = 0;
                rMatTypeCBIndex = 0;
                rMaterialsCBIndex = 0;
            }

            /// <summary>
            /// File.Create truncates any earlier file, so each save replaces the whole state rather
            /// than merging with it.
            /// </summary>
            internal void SaveToJson(string fileName)
            {
                using (var stream1 = File.Create(fileName, 1024, FileOptions.None))
                {
                    var ser = new DataContractJsonSerializer(GetType());
                    ser.WriteObject(stream1, this);
                }
            }

            /// <summary>
            /// Deserialization does not run this constructor, but a field missing from the file
            /// still stays 0, the same value Init gives it.
            /// </summary>
            internal RMaterialFormSettings()
            {
                Init();
            }
        }

        /// <summary>
        /// Row payload for the list view: one ListData per row, holding every element merged into
        /// that row by name.
        /// </summary>
        internal class ListData
        {
            internal List<ElementData> Elements=new List<ElementData>();
        }

        /// <summary>
        /// Replaced by the deserialized object when the settings file loads, and written back on
        /// every close.
        /// </summary>
        private RMaterialFormSettings _comboStates;
        /// <summary>
        /// Distinct categories of the ElementData entries in StaticalModels; FillListView reads the
        /// filter choice back as _fAvailableCategories[SelectedIndex - 1].
        /// </summary>
        private readonly BuiltInCategory[] _fAvailableCategories;
        private readonly ExportToAxis _exportObj;
        /// <summary>
        /// These may be lazy LINQ queries (buttonApply assigns such queries), so each enumeration
        /// can reflect the elements' current material state.
        /// </summary>
        public IEnumerable<ExportData> Hasmats;
        public IEnumerable<ExportData> Lackmats;
        /// <summary>
        /// Materials currently listed in cbMaterial, in the same order, so cbMaterial.SelectedIndex
        /// maps straight back to a material in buttonApply.
        /// </summary>
        private IEnumerable<AxisMaterial> _filteredmats;
        private readonly bool _fLoading;
        #endregion

        #region Nested types

        private Panel panel1;
        private GroupBox groupBox2;
        private ComboBox cbVisibleItems;
        private GroupBox groupBox1;
        private Label label2;
        private Label label3;
        private ComboBox cbMaterialTypeFilter;
        private ComboBox cbMaterialStandardFilter;
        public ListView listView1;
        private Panel panel2;
        private Button button2;
        private Button button1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Label label1;
        private ComboBox cbMaterial;
        private ImageList imageList1;
        private Button buttonApply;

        #endregion

        #region Constructors
        public MaterialSetting(ExportToAxis data, IEnumerable<ExportData> hasmats, IEnumerable<ExportData> lackmats)
        {
            _exportObj = data;
            // Set before InitializeComponent and SetCaptions so the resource lookups they make use
            // the preferred language.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(_exportObj.CommandInterFace.PrefLanguage); //Set language here                        
            Hasmats = hasmats;
            Lackmats = lackmats;
            InitializeComponent();
            SetCaptions();
            var staticalelements =
                _exportObj.StaticalModels.Where((exportData) => exportData is ElementData);
            // The HashSet keeps each category once however many elements share it.
            var selected = new HashSet<BuiltInCategory>(staticalelements.Select((exportData) => exportData.Category));
            _fAvailableCategories = selected.ToArray();
            cbVisibleItems.BeginUpdate();
            try
            {
                // Index 0 is "All"; FillListView treats any other index as a category filter.
                cbVisibleItems.Items.Add(strings.All);
                foreach (BuiltInCategory t in _fAvailableCategories)
                {
                    switch (t)
                    {
                        case BuiltInCategory.OST_Floors:
                            cbVisibleItems.Items.Add(strings.Floors);
                            break;
                        case BuiltInCategory.OST_Walls:
                            cbVisibleItems.Items.Add(strings.Walls);
                            break;
                        case BuiltInCategory.OST_Roofs:
                            cbVisibleItems.Items.Add(strings.Roofs);
                            break;
                        case BuiltInCategory.OST_Ramps:
                            cbVisibleItems.Items.Add(strings.Ramps);
                            break;
                        case BuiltInCategory.OST_StructuralFraming:
                            cbVisibleItems.Items.Add(strings.Beams);
                            break;
                        case BuiltInCategory.OST_StructuralColumns:
                            cbVisibleItems.Items.Add(strings.Columns);
                            break;
                        case BuiltInCategory.OST_StructuralTruss:
                            cbVisibleItems.Items.Add(strings.Trusses);
                            break;
                    }
                }
                
                FillMaterialStandards();
                FillMaterialTypes();
                // Both filters start at "no filter", which is index 0 in each combo and -1 here.
                FillMaterialsOf(-1, -1);
            }
            finally
            {
                cbVisibleItems.EndUpdate();
                // Moving from no selection to index 0 raises SelectedIndexChanged, whose handler
                // builds the list view for the first time.
                cbVisibleItems.SelectedIndex = 0;
                _fLoading = false;
                // Defaults stay in place when no settings file exists yet.
                _comboStates = new RMaterialFormSettings();
                var filename = CreateComboStatesFilename();
                if (File.Exists(filename))
                {
                    LoadSettingsFromJson(filename);
                }
            }
        }

        private static string CreateComboStatesFilename()
        {
            // CreateDirectory does nothing when the folder already exists, so callers can use the
            // path straight away.
            var dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ElroLia\";
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, StringConst.materialSettingsForm);
        }

        private void LoadSettingsFromJson(string fileName)
        {
            using (var stream1 = File.OpenRead(fileName))
            {
                var ser = new DataContractJsonSerializer(_comboStates.GetType());
                // An empty file is skipped, leaving the default zero positions in place.
                stream1.Position = 0;
                if (stream1.Length > 0)
                {
                    _comboStates = (RMaterialFormSettings)ser.ReadObject(stream1);
                    // Each stored index is applied only while the combo still has that many
                    // entries, since the lists can be shorter than when the state was saved.
                    if (cbMaterialStandardFilter.Items.Count > _comboStates.rStandardCBIndex)
                    {
                        cbMaterialStandardFilter.SelectedIndex = _comboStates.rStandardCBIndex;
                    }

                    if (cbMaterialTypeFilter.Items.Count > _comboStates.rMatTypeCBIndex)
                    {
                        cbMaterialTypeFilter.SelectedIndex = _comboStates.rMatTypeCBIndex;
                    }

                    // Restored last: changing either filter above raises its handler, which
                    // refills cbMaterial and resets it to entry 0, so an earlier restore would be
                    // overwritten.
                    if (cbMaterial.Items.Count > _comboStates.rMaterialsCBIndex)
                    {
                        cbMaterial.SelectedIndex = _comboStates.rMaterialsCBIndex;
                    }
                }
            }
        }

        #endregion

        #region Private methods

        private void SetCaptions()
        {
            Text = strings.MatsOfItems;
            groupBox2.Text = strings.VisibleItems;
            groupBox1.Text = strings.MatsOfItems;
            label2.Text = strings.Standard;
            label3.Text = strings.MaterialType;
            label1.Text = strings.Materials;
            columnHeader2.Text = strings.ItemName;
            columnHeader3.Text = strings.MaterialName;
            button2.Text = strings.Cancel;
            buttonApply.Text = strings.Apply;
        }

        /// <summary>
        /// The combo is data-bound to key/value pairs so SelectedValue gives the standard itself;
        /// the no-filter entry has key -1, which FillMaterialsOf treats as "no standard".
        /// </summary>
        private void FillMaterialStandards()
        {
            cbMaterialStandardFilter.Items.Clear();
            cbMaterialStandardFilter.BeginUpdate();
            var entrysCollection = new List<KeyValuePair<int, string>>();
            try
            {
                entrysCollection.Add(new KeyValuePair<int, string>(-1, strings.NoFilter));
                foreach (var item in AxisMaterials.supportedStandards)
                {
                    // Titles is indexed by the standard's numeric value, not by its position in
                    // supportedStandards.
                    entrysCollection.Add(new KeyValuePair<int, string>((int)item, AxisMaterials.Titles[(int)item]));
                }
                cbMaterialStandardFilter.DisplayMember = "Value";
                cbMaterialStandardFilter.ValueMember = "Key";
                cbMaterialStandardFilter.DataSource = entrysCollection;
            }
            finally
            {
                cbMaterialStandardFilter.EndUpdate();
            }
        }

        /// <summary>
        /// Filled as plain strings: entry 0 is no filter, so SelectedIndex - 1 gives -1 for no
        /// filter, and the entry at index n gives type value n - 1 (e.g. index 3 gives type 2).
        /// </summary>
        private void FillMaterialTypes()
        {
            cbMaterialTypeFilter.Items.Clear();
            cbMaterialTypeFilter.BeginUpdate();
            try
            {
                cbMaterialTypeFilter.Items.Add(strings.NoFilter);
                foreach (var name in AxisMaterials.MaterialTypeNames)
                {
                    cbMaterialTypeFilter.Items.Add(name);
                }
            }
            finally
            {
                cbMaterialTypeFilter.EndUpdate();
            }
        }

        /// <summary>
        /// Negative arguments mean "no filter"; the two signs choose one of four provider
        /// overloads.
        /// </summary>
        private void FillMaterialsOf(int standardindex, int typeindex)
        {
            if (standardindex >= 0 && typeindex >= 0)
            {
                _filteredmats =
                    _exportObj.CommandInterFace.MainForm.ElroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf(
                        (AxisStandard)standardindex, (AxisMaterialType)typeindex);
            }
            else if (standardindex >= 0 && typeindex < 0)
            {
                _filteredmats =
                    _exportObj.CommandInterFace.MainForm.ElroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf(
                        (AxisStandard)standardindex);
            }
            else if (standardindex < 0 && typeindex >= 0)
            {
                _filteredmats =
                    _exportObj.CommandInterFace.MainForm.ElroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf(
                        (AxisMaterialType)typeindex);
            }
            else
            {
                _filteredmats = _exportObj.CommandInterFace.MainForm.ElroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf();
            }
            cbMaterial.Items.Clear();
            var an_array = _filteredmats.ToArray();
            // With no matches the combo is left empty and disabled, so SelectedIndex is -1 and
            // buttonApply finds no material.
            if (an_array.Any())
            {
                cbMaterial.Enabled = true;
                cbMaterial.BeginUpdate();
                try
                {
                    foreach (var a in an_array)
                    {
                        cbMaterial.Items.Add(a.Name);
                    }
                    // Selecting the first match means Apply always has a material whenever the
                    // list is non-empty.
                    cbMaterial.SelectedIndex = 0;
                }
                finally
                {
                    cbMaterial.EndUpdate();
                }
            }
            else
                cbMaterial.Enabled = false;
        }

        /// <summary>
        /// Rows are merged by element name: one row per distinct FElem.Name, whose ListData tag
        /// holds every element with that name. The names list grows in step with lw.Items, so a
        /// position in names is also the row's position in the list view; a column sort the user
        /// chose is set aside while the rows are added and applied again after.
        /// </summary>
        public void FillListView()
        {
            var lw = listView1;
            var sorter = lw.ListViewItemSorter;
            var sorting = lw.Sorting;
            // With a sorter set, Items.Add would insert at the sorted position and break the match
            // between names positions and row positions, so sorting is off while rows are added.
            lw.ListViewItemSorter = null;
            lw.Sorting = SortOrder.None;
            lw.Items.Clear();
            lw.Groups.Clear();
            lw.BeginUpdate();

            try
            {
                lw.Groups.Add(new ListViewGroup(strings.ItemsDefMat, HorizontalAlignment.Left));
                lw.Groups.Add(new ListViewGroup(strings.ItemsNoDefMat, HorizontalAlignment.Left));

                var hasmat = lw.Groups[0];
                var lackmat = lw.Groups[1];

                List<string> names = new List<string>();
                // Both branches build rows the same way; this one also skips every element whose
                // category is not the chosen one.
                if (cbVisibleItems.SelectedIndex != 0)
                {
                    // Row numbers start at 1 in each group: three distinct names with material and
                    // two without show 1, 2, 3 then 1, 2.
                    var index = 1;
                    var category = _fAvailableCategories[cbVisibleItems.SelectedIndex - 1];
                    foreach (var exportData in Hasmats)
                    {
                        if (exportData.Category != category)
                            continue;
                        // A name seen before, in either list, adds the element to that existing
                        // row instead of making a new one.
                        var i = names.IndexOf(exportData.FElem.Name);
                        if (i == -1)
                        {
                            var lvitem = lw.Items.Add(index.ToString());
                            ListData ld = new ListData();
                            ld.Elements.Add(exportData as ElementData);
                            names.Add(exportData.FElem.Name);
                            lvitem.SubItems.Add(exportData.FElem.Name);
                            lvitem.SubItems.Add((exportData as ElementData)?.staticalmodelmaterial.Name);
                            lvitem.Group = hasmat;
                            lvitem.Tag = ld;
                            // Image 0 marks a material from the Axis database and 1 marks any
                            // other assigned material.
                            lvitem.ImageIndex = ((ElementData)exportData).staticalmodelmaterial.IsAxisMaterial ? 0 : 1;
                            index++;
                        }
                        else
                        {
                            // A row whose Tag is not ListData is skipped, so the element is left
                            // out of every row.
                            if (!(lw.Items[i].Tag is ListData ld)) continue;
                            ld.Elements.Add(exportData as ElementData);
                        }
                    }
                    // The lacking-material pass restarts numbering for its own group, but it
                    // shares the names list, so an element whose name already has a row in the
                    // first group is merged into that row.
                    index = 1;
                    foreach (var exportData in Lackmats)
                    {
                        if (exportData.Category != category)
                            continue;
                        var i = names.IndexOf(exportData.FElem.Name);
                        if (i == -1)
                        {
                            var lvitem = lw.Items.Add(index.ToString());
                            ListData ld = new ListData();
                            ld.Elements.Add(exportData as ElementData);
                            names.Add(exportData.FElem.Name);
                            lvitem.SubItems.Add(exportData.FElem.Name);
                            // Elements without a material show "--" and image 2.
                            lvitem.SubItems.Add("--");
                            lvitem.Group = lackmat;
                            lvitem.Tag = ld;
                            lvitem.ImageIndex = 2;
                            index++;
                        }
                        else
                        {
                            if (!(lw.Items[i].Tag is ListData ld)) continue;
                            ld.Elements.Add(exportData as ElementData);
                        }
                    }
                }
                else
                {
                    // The "All" view: the same merge-by-name passes as above with no category
                    // test.
                    var index = 1;
                    foreach (var exportData in Hasmats)
                    {
                        var i = names.IndexOf(exportData.FElem.Name);
                        if (i == -1)
                        {
                            var lvitem = lw.Items.Add(index.ToString());
                            ListData ld = new ListData();
                            ld.Elements.Add(exportData as ElementData);
                            names.Add(exportData.FElem.Name);
                            lvitem.SubItems.Add(exportData.FElem.Name);
                            lvitem.SubItems.Add((exportData as ElementData)?.staticalmodelmaterial.Name);
                            lvitem.Group = hasmat;
                            lvitem.Tag = ld;
                            lvitem.ImageIndex = ((ElementData)(exportData)).staticalmodelmaterial.IsAxisMaterial ? 0 : 1;
                            index++;
                        }
                        else
                        {
                            if (!(lw.Items[i].Tag is ListData ld)) continue;
                            ld.Elements.Add(exportData as ElementData);
                        }
                    }
                    index = 1;
                    foreach (var exportData in Lackmats)
                    {
                        var i = names.IndexOf(exportData.FElem.Name);
                        if (i == -1)
                        {
                            var lvitem = lw.Items.Add(index.ToString());
                            ListData ld = new ListData();
                            ld.Elements.Add(exportData as ElementData);
                            names.Add(exportData.FElem.Name);
                            lvitem.SubItems.Add(exportData.FElem.Name);
                            lvitem.SubItems.Add("--");
                            lvitem.Group = lackmat;
                            lvitem.Tag = ld;
                            lvitem.ImageIndex = 2;
                            index++;
                        }
                        else
                        {
                            if (!(lw.Items[i].Tag is ListData ld)) continue;
                            ld.Elements.Add(exportData as ElementData);
                        }
                    }
                }
            }
            finally
            {
                // The saved order and comparer are restored only after EndUpdate, so the finished
                // list is sorted once.
                lw.EndUpdate();
                lw.Sorting = sorting;
                lw.ListViewItemSorter = sorter;
            }
        }

        #endregion

        #region Event handlers
        private void cbVisibleItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading) return;
            FillListView();
        }

        private void cbMaterialStandardFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading) return;
            // SelectedValue is the standard key (-1 for no filter), while the type filter passes
            // its position minus one, as FillMaterialTypes sets out.
            FillMaterialsOf((int)cbMaterialStandardFilter.SelectedValue, cbMaterialTypeFilter.SelectedIndex - 1);
        }

        private void cbMaterialTypeFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading) return;
            FillMaterialsOf((int)cbMaterialStandardFilter.SelectedValue, cbMaterialTypeFilter.SelectedIndex - 1);

        }

        private void MaterialSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            string filename;
            // Only the OK button (DialogResult.OK) triggers the check; Cancel and the window close
            // box skip it.
            if (DialogResult == DialogResult.OK)
            {
                // Count() runs the Lackmats query again, so it reflects any materials assigned
                // with Apply.
                if (Lackmats.Count() != 0)
                {
                    DialogResult dialogResult = MessageBox.Show(Resources.strings.WarnUndefMat
                                                                + Environment.NewLine + Resources.strings.AreYouSure,
                        "Info", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dialogResult != DialogResult.Yes)
                    {
                        // Cancelling keeps the dialog open so the user can assign the missing
                        // materials.
                        e.Cancel = true;
                    }
                }
            }
            // Positions are saved on every close attempt, including a cancelled one, and are
            // stored as indexes, matching how LoadSettingsFromJson restores them.
            _comboStates.rStandardCBIndex = cbMaterialStandardFilter.SelectedIndex;
            _comboStates.rMatTypeCBIndex = cbMaterialTypeFilter.SelectedIndex;
            _comboStates.rMaterialsCBIndex = cbMaterial.SelectedIndex;
            filename = CreateComboStatesFilename();
            _comboStates.SaveToJson(filename);
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // ElementAtOrDefault returns null for index -1 (empty material combo), so nothing is
            // applied.
            var m = _filteredmats?.ElementAtOrDefault(cbMaterial.SelectedIndex);
            if (m == null)
                return;
            var selectedItems = listView1.SelectedIndices;
            foreach (var selectedItem in selectedItems)
            {
                // Selected indices are row positions, and each row's ListData carries all
                // same-named elements, so one selected row updates all of them.
                var item = listView1.Items[(int)selectedItem];
                if (!(item.Tag is ListData ld)) continue;
                foreach (var exportData in ld.Elements)
                {
                    // Each element gets its own new MaterialRec built from the chosen material's
                    // name, standard and type code.
                    exportData.staticalmodelmaterial = new MaterialRec(m.Name, m.Standard, m.TypeCode);
                }
            }
            // The two lists are rebuilt from StaticalModels, keeping elements that have data, so
            // elements just given a material move to the first group.
            var getmodels =
               _exportObj.StaticalModels.Where(
                     (exportData) =>
                     exportData is ElementData element && element.HasData);
            Hasmats = getmodels.Where((exportData => ((ElementData)exportData).HasMaterial()));
            // Except yields Hasmats' complement among getmodels; both are lazy, so they are
            // evaluated when FillListView enumerates them.
            Lackmats = getmodels.Except(Hasmats);
            FillListView();
        }

        /// <summary>
        /// -1 matches no column, so the first click on any column starts an ascending sort.
        /// </summary>
        private int _sortColumnIndex = -1;

        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // A click on a new column starts ascending; a repeat click on the same column flips
            // the order.
            if (e.Column != _sortColumnIndex)
            {
                // Set the sort column to the new column.
                _sortColumnIndex = e.Column;
                listView1.Sorting = SortOrder.Ascending;
            }
            else
            {
                // Determine what the last sort order was and change it.
                listView1.Sorting = (listView1.Sorting == SortOrder.Ascending) ?
                   SortOrder.Descending : SortOrder.Ascending;
            }
            // Call the sort method to manually sort.
            listView1.Sort();
            // Set the ListViewItemSorter property to a new ListViewItemComparer
            // object. Setting this property immediately sorts the
            // ListView using the ListViewItemComparer object.
            listView1.ListViewItemSorter = new ListViewItemStringComparer(e.Column,
                listView1.Sorting);
        }
        #endregion

        #region Windows dizájner által generált kód
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns imageList1, which was created with it, so disposing the container
            // releases the images as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialSetting));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbVisibleItems = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbMaterial = new ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbMaterialTypeFilter = new System.Windows.Forms.ComboBox();
            this.cbMaterialStandardFilter = new System.Windows.Forms.ComboBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbVisibleItems);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cbVisibleItems
            // 
            this.cbVisibleItems.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbVisibleItems, "cbVisibleItems");
            this.cbVisibleItems.FormattingEnabled = true;
            this.cbVisibleItems.Name = "cbVisibleItems";
            this.cbVisibleItems.SelectedIndexChanged += new System.EventHandler(this.cbVisibleItems_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonApply);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbMaterialTypeFilter);
            this.groupBox1.Controls.Add(this.cbMaterialStandardFilter);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbMaterial
            // 
            this.cbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMaterial, "cbMaterial");
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Name = "cbMaterial";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbMaterialTypeFilter
            // 
            this.cbMaterialTypeFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMaterialTypeFilter, "cbMaterialTypeFilter");
            this.cbMaterialTypeFilter.FormattingEnabled = true;
            this.cbMaterialTypeFilter.Name = "cbMaterialTypeFilter";
            this.cbMaterialTypeFilter.SelectedIndexChanged += new System.EventHandler(this.cbMaterialTypeFilter_SelectedIndexChanged);
            // 
            // cbMaterialStandardFilter
            // 
            this.cbMaterialStandardFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMaterialStandardFilter, "cbMaterialStandardFilter");
            this.cbMaterialStandardFilter.FormattingEnabled = true;
            this.cbMaterialStandardFilter.Name = "cbMaterialStandardFilter";
            this.cbMaterialStandardFilter.SelectedIndexChanged += new System.EventHandler(this.cbMaterialStandardFilter_SelectedIndexChanged);
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Name = "listView1";
            this.listView1.SmallImageList = this.imageList1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "1455743702_applixware.png");
            this.imageList1.Images.SetKeyName(1, "revit.png");
            this.imageList1.Images.SetKeyName(2, "deletered.png");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // MaterialSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.Name = "MaterialSetting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MaterialSetting_FormClosing);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
#pragma warning restore 169
