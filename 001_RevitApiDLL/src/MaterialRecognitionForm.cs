/*
 * Lets the user choose, for each stored material recognition record, whether it is recognised
 * automatically or mapped to a library material picked through standard and type filters. The
 * constructor fills the list view from a MaterialRecognitionData instance and fills the three
 * combo boxes from the online database providers. Each list row's Tag holds that row's index into
 * the records list, which every handler uses to find the record it edits. Edits change the records
 * directly: Shown stores a temporary copy with SaveToTemp, and FormClosing either saves with
 * SaveData on OK or calls LoadFromTemp otherwise. The _fLoading flag silences the combo handlers
 * while the code itself sets selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RevitApiDLL.MaterialAndSectionRepository;

namespace RevitApiDLL
{
    public partial class MaterialRecognitionForm : Form
    {
        /// <summary>
        /// True while code, not the user, is changing combo selections; the three combo handlers
        /// return at once while it is set, so refilling or reselecting neither refilters the list
        /// nor overwrites the selected record's material.
        /// </summary>
        private bool _fLoading;
        /// <summary>
        /// Library materials currently shown in cbMaterials, in the same order as its items, so a
        /// combo index is also an index into this sequence.
        /// </summary>
        private IEnumerable<AxisMaterial> _filteredmats;
        private readonly ElroLiaOnlineDatabase _elroLiaOnlineDatabase;
        private readonly MaterialRecognitionData _recognitionData;

        public MaterialRecognitionForm(ElroLiaOnlineDatabase elroLiaOnlineDatabase)
        {
            _elroLiaOnlineDatabase = elroLiaOnlineDatabase;
            // Set before InitializeComponent because the designer code and the fill methods set
            // SelectedIndex, which raises the combo handlers.
            _fLoading = true;
            InitializeComponent();
            SetCaptions();
            _recognitionData = new MaterialRecognitionData();
            Feltoltes();
            _fLoading = false;
        }

        private void SetCaptions()
        {
            button2.Text = RevitApiDLL.Resources.strings.Cancel;
            this.Text = RevitApiDLL.Resources.strings.MatRecogPrefs;
            lvMatRecognitions.Columns[1].Text = RevitApiDLL.Resources.strings.MaterialName;
            gbRecognition.Text = RevitApiDLL.Resources.strings.RecognitionTypes;
            rbAutomatic.Text = RevitApiDLL.Resources.strings.Automatic;
            rbUser.Text = RevitApiDLL.Resources.strings.FromAxisMatLib;
            gbAxisLibrary.Text = RevitApiDLL.Resources.strings.AxisMatLib;
            lbStandard.Text = RevitApiDLL.Resources.strings.Standard;
            label1.Text = RevitApiDLL.Resources.strings.MaterialType;
            label2.Text = RevitApiDLL.Resources.strings.Materials;
            btnDeleteAll.Text = RevitApiDLL.Resources.strings.DeleteAllPrefs;
        }

        private void Feltoltes()
        {
            lvMatRecognitions.Items.Clear();
            lvMatRecognitions.BeginUpdate();
            try
            {
                int index = 0;
                foreach (var recognition in _recognitionData.List)
                {
                    // The first column shows the zero-based position, and the same number goes
                    // into Tag below.
                    var item = lvMatRecognitions.Items.Add(index.ToString());
                    item.SubItems.Add(recognition.RevitName);

                    // Image 0 is the computer icon for Auto and 1 the user icon for User, matching
                    // the keys set in imageList1; any other type keeps no image.
                    switch (recognition.Type)
                    {
                        case MaterialRecognitionType.Auto:
                            item.ImageIndex = 0;
                            break;
                        case MaterialRecognitionType.User:
                            item.ImageIndex = 1;
                            break;
                    }

                    // Tag is the key back into _recognitionData.List for all selection and click
                    // handlers, so rows must be added in list order.
                    item.Tag = index++;
                }
            }
            finally
            {
                lvMatRecognitions.EndUpdate();
            }

            // Both filters are reset to no filter and the material combo is refilled with every
            // material.
            FillMaterialStandards();
            FillMaterialTypes();
            FillMaterialsOf(-1, -1);
        }

        private void FillMaterialStandards()
        {
            cbStandard.DisplayMember = "Text";
            cbStandard.ValueMember = "Value";
            cbStandard.Items.Clear();
            cbStandard.BeginUpdate();
            try
            {
                // The no-filter entry gets Value -1 and each standard name gets its position in
                // the names list, so Value always equals the combo index minus one; the handlers
                // rely on this by passing SelectedIndex - 1. Example: the third item, index 2,
                // stands for standard 1.
                int index = -1;
                cbStandard.Items.Add(new { Text = RevitApiDLL.Resources.strings.NoFilter, Value = index++ });
                foreach (string str in _elroLiaOnlineDatabase.AxisMaterialsProvider.ProvideStandardNames())
                    cbStandard.Items.Add(new { Text = str, Value = index++ });
                cbStandard.SelectedIndex = 0;
            }
            finally
            {
                cbStandard.EndUpdate();
            }
        }

        private void FillMaterialTypes()
        {
            cbMaterialTypes.DisplayMember = "Text";
            cbMaterialTypes.ValueMember = "Value";
            cbMaterialTypes.Items.Clear();
            cbMaterialTypes.BeginUpdate();
            try
            {
                // Same numbering as the standards: no filter is -1, and subtype names count from
                // 0.
                int index = -1;
                cbMaterialTypes.Items.Add(new { Text = RevitApiDLL.Resources.strings.NoFilter, Value = index++ });
                foreach (string subTypeName in _elroLiaOnlineDatabase.AxisMaterialSubTypesProvider.ProvideSubTypeNames())
                    cbMaterialTypes.Items.Add(new { Text = subTypeName, Value = index++ });
                cbMaterialTypes.SelectedIndex = 0;
            }
            finally
            {
                cbMaterialTypes.EndUpdate();
            }
        }

        private void FillMaterialsOf(int standardindex, int typeindex)
        {
            // A negative index means no filter on that criterion, which gives four provider calls.
            // A non-negative index is cast straight to the enum, so position n in the names list
            // must correspond to enum value n.
            if (standardindex >= 0 && typeindex >= 0)
                _filteredmats = _elroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisStandard)standardindex, (AxisMaterialType)typeindex);
            else if (standardindex >= 0 && typeindex < 0)
                _filteredmats = _elroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisStandard)standardindex);
            else if (standardindex < 0 && typeindex >= 0)
                _filteredmats = _elroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisMaterialType)typeindex);
            else
                _filteredmats = _elroLiaOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf();

            cbMaterials.Items.Clear();

            var axisMaterials = _filteredmats.ToArray();

            // With no matches the combo stays empty and is disabled, so nothing can be picked.
            if (axisMaterials.Any())
            {
                cbMaterials.Enabled = true;
                cbMaterials.BeginUpdate();

                try
                {
                    foreach (var axisMaterial in axisMaterials)
                        cbMaterials.Items.Add(axisMaterial.Name);

                    // Selecting the first item raises cbMaterials_SelectedIndexChanged; unless
                    // _fLoading is set, that assigns the first material to the selected record, so
                    // changing a filter also changes the record's material.
                    cbMaterials.SelectedIndex = 0;
                }
                finally
                {
                    cbMaterials.EndUpdate();
                }
            }
            else
                cbMaterials.Enabled = false;
        }

        private void lvMatRecognitions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvMatRecognitions.SelectedItems.Count == 1)
            {
                var item = lvMatRecognitions.SelectedItems[0];
                var index = (int)item.Tag;
                if (index < 0)
                {
                    gbRecognition.Enabled = false;
                    gbAxisLibrary.Enabled = false;
                }
                else
                {
                    gbRecognition.Enabled = true;

                    var record = _recognitionData.List[index];

                    switch (record.Type)
                    {
                        case MaterialRecognitionType.Auto:
                            rbAutomatic.Checked = true;
                            rbUser.Checked = false;
                            gbAxisLibrary.Enabled = false;
                            break;
                        case MaterialRecognitionType.User:
                            rbAutomatic.Checked = false;
                            rbUser.Checked = true;
                            gbAxisLibrary.Enabled = true;
                            {
                                // A User record without a material keeps whatever filters and
                                // material the combos already show.
                                if (record.AxisMaterial == null)
                                    return;

                                // Silences the combo handlers so the reselection below neither
                                // refilters twice nor replaces the record's material with the
                                // first filtered one.
                                _fLoading = true;
                                try
                                {
                                    // Anonymous objects compare by their property values, so a new
                                    // object with the same Text and Value finds the matching item.
                                    // Example: standard 2 matches the item at combo index 3. If
                                    // nothing matches, IndexOf gives -1, the selection is cleared,
                                    // and the -2 passed below acts as no filter.
                                    cbStandard.SelectedIndex =
                                        cbStandard.Items.IndexOf(new
                                        {
                                            Text = _elroLiaOnlineDatabase.AxisMaterialsProvider.ProvideStandardNames()[(int)record.AxisMaterial.Standard],
                                            Value = (int)record.AxisMaterial.Standard
                                        });
                                    cbMaterialTypes.SelectedIndex = cbMaterialTypes.Items.IndexOf(new
                                    {
                                        Text = _elroLiaOnlineDatabase.AxisMaterialSubTypesProvider.ProvideSubTypeNames()[(int)record.AxisMaterial.TypeCode],
                                        Value = (int)record.AxisMaterial.TypeCode
                                    });

                                    // The list is refiltered here because the handlers were
                                    // silenced; this must come before picking the material by
                                    // name, which is looked up among the refilled items.
                                    FillMaterialsOf(cbStandard.SelectedIndex - 1, cbMaterialTypes.SelectedIndex - 1);

                                    cbMaterials.SelectedIndex = cbMaterials.Items.IndexOf(record.AxisMaterial.Name);
                                }
                                finally
                                {
                                    _fLoading = false;
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // No row selected, so both groups are greyed out.
                gbRecognition.Enabled = false;
                gbAxisLibrary.Enabled = false;
            }
        }

        private void rbAutomatic_Click(object sender, EventArgs e)
        {
            if (lvMatRecognitions.SelectedIndices.Count != 1)
                return;

            var item = lvMatRecognitions.SelectedItems[0];
            var index = (int)item.Tag;

            if (index < 0)
                return;

            var record = _recognitionData.List[index];

            // Only the type and icon change; the record keeps any library material it already has.
            record.Type = MaterialRecognitionType.Auto;
            item.ImageIndex = 0;
            gbAxisLibrary.Enabled = false;
        }

        private void rbUser_Click(object sender, EventArgs e)
        {
            if (lvMatRecognitions.SelectedIndices.Count != 1)
                return;

            var item = lvMatRecognitions.SelectedItems[0];
            var index = (int)item.Tag;

            if (index < 0)
                return;

            var record = _recognitionData.List[index];

            // No material is assigned here; the record gets one only when a material is picked, or
            // when a filter change reselects the first match.
            record.Type = MaterialRecognitionType.User;
            item.ImageIndex = 1;
            gbAxisLibrary.Enabled = true;
        }

        private void cbStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading)
                return;
            // Both filters are reapplied together, each as its combo index minus one.
            FillMaterialsOf(cbStandard.SelectedIndex - 1, cbMaterialTypes.SelectedIndex - 1);
        }

        private void cbMaterialTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading)
                return;
            FillMaterialsOf(cbStandard.SelectedIndex - 1, cbMaterialTypes.SelectedIndex - 1);
        }

        private void cbMaterials_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading)
                return;

            if (lvMatRecognitions.SelectedIndices.Count != 1)
                return;

            var item = lvMatRecognitions.SelectedItems[0];
            var index = (int)item.Tag;

            if (index < 0)
                return;

            var record = _recognitionData.List[index];

            var axisMatIndex = cbMaterials.SelectedIndex;
            // The index is valid here only because FillMaterialsOf added the cbMaterials items in
            // _filteredmats order.
            var axisMaterial = _filteredmats.ElementAt(axisMatIndex);

            if (axisMaterial == null)
                return;

            record.AxisMaterial = axisMaterial;
        }

        private void MaterialRecognitionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing in any way other than OK, including the window's close box, calls
            // LoadFromTemp to restore the copy taken when the form was shown.
            if (DialogResult == DialogResult.OK)
                _recognitionData.SaveData();
            else
                _recognitionData.LoadFromTemp();
        }

        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            var dialogResult = MessageBox.Show(RevitApiDLL.Resources.strings.AreYouSure, "Info", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (dialogResult != DialogResult.Yes)
                return;

            // Like every other edit, this changes only the in-memory records; FormClosing still
            // chooses between SaveData and LoadFromTemp.
            _recognitionData.Clear();

            // Keeps the combo handlers quiet while Feltoltes resets the filters and refills the
            // materials.
            _fLoading = true;
            try
            {
                Feltoltes();
            }
            finally
            {
                _fLoading = false;
            }
        }

        private void MaterialRecognitionForm_Shown(object sender, EventArgs e)
        {
            // Taken on Shown, after construction and before any user edit, so this is the state
            // LoadFromTemp returns to when the dialog is cancelled.
            _recognitionData.SaveToTemp();
        }
    }
}
