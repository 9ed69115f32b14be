/*
 * Lets the user map the materials of an imported model to materials of the active Revit document,
 * using two tree views. The constructor only stores the import object and sets captions, so
 * FillLists must run before the form is shown. Each imported material becomes a red leaf whose Tag
 * is a Nodedata holding the pending choice. The Apply arrow, or a double-click on a Revit
 * material, writes the selected Revit node into that Nodedata and turns the leaf black. OK is
 * enabled only once no red node is left, and closing with OK copies the choices onto the import
 * object's materials.
 */
using System.Collections;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RevitApiDLL.Properties;
using RevitApiDLL.Resources;
using Color = System.Drawing.Color;

namespace RevitApiDLL
{
    public partial class ImportMaterialSetting : Form
    {
        readonly ImportFromAxis importobj;
        /// <summary>
        /// Every imported-material leaf created by FillImportedMats; FormClosing reads the
        /// assignments back through this list.
        /// </summary>
        readonly List<TreeNode> importantnodes = new List<TreeNode>();

        #region inicialization
        public ImportMaterialSetting(ImportFromAxis importFromAxis)
        {
            importobj = importFromAxis;
            this.InitializeComponent();
            SetCaptions();
        }

        public void FillLists()
        {
            FillTreeView();
            FillImportedMats();
        }

        void FillTreeView()
        {
            // Collects every Material element of the active document, groups them by
            // MaterialCategory, and adds one bold root per category with a child per material
            // whose Tag is the Revit Material.
            FilteredElementCollector collector = new FilteredElementCollector(importobj.FActiveDocument);
                    collector.OfClass(typeof(Material));
            var elements = collector.ToElements().Cast<Material>();
            
            //category-ba rendezi az anyagokat
            var filtered = elements.GroupBy(
                x => x.MaterialCategory,
                x => x);

            //kategóriákat felveszi listázó gyökerekként
            foreach (var matsbycat in filtered)
            {
                TreeNode Category = tvRevitMaterials.Nodes.Add(matsbycat.Key);
                Category.NodeFont =
                    new Font(this.tvRevitMaterials.Font, FontStyle.Bold);
                foreach (var mat in matsbycat)
                {
                    TreeNode amat = Category.Nodes.Add(mat.Name);
                    amat.Tag = mat;
                    amat.NodeFont =
                        new Font(this.tvRevitMaterials.Font, FontStyle.Regular);
                }
            }

            // The last root carries a null Tag and is recognised by its text: ProcessNode treats
            // any Revit node with a null Tag as a request for a new material, and the AfterSelect
            // handlers keep category roots (also null Tag) from enabling Apply.
            tvRevitMaterials.Nodes.Add(strings.NewMatFromElroLia).Tag = null;
        }

        /// <summary>
        /// Gathers the distinct material indices used by regions (FAnyagIndex) and structural
        /// elements (FAnyagSz). For example, regions using 3 and elements using 3 and 5 give {3,
        /// 5}. Materials are then grouped by TipKodStr, and only groups containing at least one
        /// used index are listed.
        /// </summary>
        void FillImportedMats()
        {
            //felhasznált tulajdonságok
            List<int> UsedAxisMaterials = new List<int>();
            foreach (KeyValuePair<int,AxRegioAdat> kpr in importobj.FAxRegiok)
            {
                int propind = kpr.Value.FAnyagIndex;
                if (!UsedAxisMaterials.Contains(propind)) UsedAxisMaterials.Add(propind);
            }

            foreach (KeyValuePair<int,SzerkelemAdat> kpr2 in importobj.FAxSzerkelemek)
            {
                int propind2 = kpr2.Value.FAnyagSz;
                if (!UsedAxisMaterials.Contains(propind2)) UsedAxisMaterials.Add(propind2);
            }

            var filtered2 = importobj.FAxMaterials.Values.
                GroupBy(x=>x.TipKodStr(), x=>x).
                Where(g=>g.Any(x=>UsedAxisMaterials.Contains(x.FIndex)));

            //tipus szerint rendezi listazasra
            foreach (var matsbytype in filtered2)
            {
                TreeNode Category = tvImportedMaterials.Nodes.Add(matsbytype.Key);
                Category.NodeFont =
                    new Font(this.tvImportedMaterials.Font, FontStyle.Bold);
                // Inside a listed group every material gets a node, except those with FIndex 0.
                foreach (AxMaterial mat in matsbytype)
                {
                    //usedmaterilas bejegyzesek torlese
                    if (mat.FIndex == 0)
                    {
                    }
                    else
                    {
                        // Name keeps the bare material name so ProcessNode can rebuild the label
                        // after each assignment.
                        TreeNode amat = Category.Nodes.Add(mat.RNev != null?mat.RNev.Trim():"Unknown");
                        amat.Tag = new Nodedata(mat);
                        amat.Name = amat.Text;
                        // Red marks an unassigned leaf; FindNextUnsolvedNode and AllItemIsSolved
                        // search for this colour.
                        amat.ForeColor = Color.Red;
                        amat.NodeFont =
                            new Font(this.tvImportedMaterials.Font, FontStyle.Regular);
                        importantnodes.Add(amat);
                    }
                }
            }
            tvImportedMaterials.ExpandAll();
        }
        #endregion

        #region captions
        private void SetCaptions()
        {
            this.Text = RevitApiDLL.Resources.strings.MapMats;
            lbAxisMats.Text = RevitApiDLL.Resources.strings.ImpMats;
            lbRevitMats.Text = RevitApiDLL.Resources.strings.RevMats;
            button2.Text = strings.Cancel;
        }
        #endregion

        #region treeview click processing
        //hozzarendelendo element meghatarozas
        private static bool FindNextUnsolvedNode(IEnumerable nodes, ref TreeNode Found)
        {
            // Depth-first pre-order search that returns the first red node, so after each
            // assignment selection moves to the next unassigned material from the top of the tree.
            foreach (TreeNode node in nodes)
            {
                if (node.ForeColor == Color.Red)
                {
                    Found = node;
                    return true;
                }
                else if (FindNextUnsolvedNode(node.Nodes, ref Found))
                    return true;
            }

            return false;
        }

        //minden elem hozzarendelodott mar?
        private static bool AllItemIsSolved(IEnumerable nodes)
        {
            // Returns true when no node at any depth is red; an empty tree counts as solved.
            foreach (TreeNode node in nodes)
            {
                if (node.ForeColor == Color.Red)
                    return false;
                if (!AllItemIsSolved(node.Nodes))
                    return false;
            }
            return true;
        }

        //tars, le van mar rendelve valami?
        private static bool MarVannakTarsitottElemek(TreeNode node_imp)
        {
            // A leaf reports whether it already has a Revit material or a create-new flag. A group
            // root (null Tag) reports whether any descendant does, so the overwrite prompt also
            // covers whole groups.
            if (node_imp == null)
                return false;
            Nodedata nd = (Nodedata) node_imp.Tag;
            if (nd != null)
            {
                return nd.CreateNew || nd.revitmat != null;
            }
            return node_imp.Nodes.Cast<TreeNode>().Any(MarVannakTarsitottElemek);
        }
        //hozzarendeles
        static void ProcessNode(TreeNode node_imp, TreeNode node_revit)
        {
            // For a leaf, a null Revit node clears the assignment, a material node assigns that
            // material, and the null-Tag node sets CreateNew. For a group root, the same Revit
            // node is applied recursively to every child, so selecting a type root assigns one
            // material to the whole group.
            if (node_imp == null) return;
            Nodedata nd = (Nodedata) node_imp.Tag;
            if (nd != null)
            {
                if (node_revit == null)
                {
                    //torlom a hozzarendelest
                    nd.CreateNew = false;
                    node_imp.Text = node_imp.Name;
                    nd.revitmat = null;
                    node_imp.ForeColor = Color.Red;
                }
                else if (node_revit.Tag != null)
                {
                    nd.CreateNew = false;
                    node_imp.Text = node_imp.Name + " <= " + node_revit.Text;
                    nd.revitmat = (Material) node_revit.Tag;
                    node_imp.ForeColor = Color.Black;
                }
                else
                {
                    nd.CreateNew = true;
                    node_imp.Text = node_imp.Name + " <= <<New>>";
                    node_imp.ForeColor = Color.Black;
                }
                node_imp.Tag = nd;

                return;
            }
            foreach (TreeNode nd_child in node_imp.Nodes)
            {
                ProcessNode(nd_child, node_revit);
            }
        }

        /// <summary>
        /// Asks for confirmation before overwriting existing assignments, assigns, selects the next
        /// unassigned leaf, then enables OK only when every leaf is solved.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            TreeNode imp = tvImportedMaterials.SelectedNode;
            TreeNode revit = tvRevitMaterials.SelectedNode;
            if (MarVannakTarsitottElemek(imp))
            {
                DialogResult dr = MessageBox.Show(strings.OverWriteAssignedMats, strings.Confirmation, MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                {
                    return;
                }
            }
            ProcessNode(imp, revit);
            TreeNode Found = null;
            if (FindNextUnsolvedNode(tvImportedMaterials.Nodes, ref Found))
            {
                // Changing the selection raises tvImportedMaterials_AfterSelect, which
                // re-evaluates whether Apply stays enabled.
                tvImportedMaterials.SelectedNode = Found;
            }
            button1.Enabled = AllItemIsSolved(tvImportedMaterials.Nodes);
        }
        #endregion

        /// <summary>
        /// Apply needs a selection in both trees, and the Revit selection must be a material leaf
        /// or the new-material root.
        /// </summary>
        private void tvImportedMaterials_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvRevitMaterials.SelectedNode == null)
                btnApply.Enabled = false;
            else
            {
                bool enableapply = tvRevitMaterials.SelectedNode.Tag != null ||
                                   tvRevitMaterials.SelectedNode.Text == strings.NewMatFromElroLia;
                btnApply.Enabled = enableapply;
            }
        }

        private void tvRevitMaterials_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvImportedMaterials.SelectedNode == null)
                btnApply.Enabled = false;
            else
            {
                // Uses the newly selected node from the event arguments; the imported tree only
                // has to have some selection.
                bool enableapply = e.Node.Tag != null || e.Node.Text == strings.NewMatFromElroLia;
                btnApply.Enabled = enableapply;
            }
        }

        /// <summary>
        /// Runs only when the dialog closes with OK. Each leaf's choice is written to every
        /// AxMaterial with the same RNev and RTipKod, so duplicated imported materials all receive
        /// the same mapping.
        /// </summary>
        private void ImportMaterialSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK) return;
            foreach (TreeNode node in importantnodes)
            {
                Nodedata nd = (Nodedata) node.Tag;
                string name = nd.axismat.RNev;
                AxisMaterialType tip = nd.axismat.RTipKod;
                foreach (AxMaterial elem in importobj.FAxMaterials.Values.Where(material => material.RNev == name && material.RTipKod == tip))
                {
                    elem.AssignedMaterial = nd.revitmat;
                    elem.CreateNewMaterial = nd.CreateNew;
                }
            }
        }

        /// <summary>
        /// Shows the hovered leaf's assignment as a tooltip. toolTip1.Tag remembers the last
        /// hovered node so the text is reset only when the node under the cursor changes; group
        /// roots and empty space clear it.
        /// </summary>
        private void tvImportedMaterials_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode tn = tvImportedMaterials.GetNodeAt(e.X, e.Y);

            if (tn != null)
            {
                if (tn != this.toolTip1.Tag)
                {
                    // Set tooltip associated with TreeView based on what the 
                    // mouse is hovering over
                    if (tn.Tag != null)
                    {
                        Nodedata nd = (Nodedata) tn.Tag;
                        string tip = nd.ToString();
                        this.toolTip1.SetToolTip(this.tvImportedMaterials, tip);
                    }
                    else
                    {
                        this.toolTip1.SetToolTip(this.tvImportedMaterials,"");
                    }
                }
            }
            else
            {
                this.toolTip1.SetToolTip(this.tvImportedMaterials, "");
            }
            // Store the node that we're hovering over
            this.toolTip1.Tag = tn;
        }

        private void tvRevitMaterials_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a Revit material applies it only when btnApply is enabled.
            if (btnApply.Enabled)
                btnApply_Click(sender,e);
        }

    }


    /// <summary>
    /// Pending mapping for one imported material, kept in its tree node's Tag until the form closes
    /// with OK.
    /// </summary>
    class Nodedata
    {
        internal AxMaterial axismat = null;
        internal Material revitmat = null;
        internal bool CreateNew = false;

        internal Nodedata(AxMaterial _axismat)
        {
            axismat = _axismat;
        }

        /// <summary>
        /// CreateNew is checked first, so a leaf marked for a new material shows the new-material
        /// caption even if revitmat still holds an earlier choice.
        /// </summary>
        public override string ToString()
        {
            if (CreateNew)
                return RevitApiDLL.Resources.strings.NewMatFromElroLia;
            return revitmat != null ? revitmat.Name : RevitApiDLL.Resources.strings.NoMatAssigned;
        }
    }

    /// <summary>
    /// Orders ListViewItems by the text of one sub-item column, ascending by default.
    /// </summary>
    class ListViewItemStringComparer : IComparer
    {
        private readonly int _col;
        private readonly SortOrder _order;

        public ListViewItemStringComparer()
        {
            _col = 0;
            _order = SortOrder.Ascending;
        }
        public ListViewItemStringComparer(int column, SortOrder order)
        {
            _col = column;
            _order = order;
        }
        public int Compare(Object x, Object y) // IComparer member
        {
            int retVal = -1;  // Assume x is less than y
            ListViewItem lix = x as ListViewItem;
            ListViewItem liy = y as ListViewItem;
            // Non-ListViewItem arguments, or a column index outside the first item's sub-items,
            // compare as equal.
            if (lix == null || liy == null)
                return 0;
            // Compare x and y as strings.    
            if (_col < 0 || _col >= lix.SubItems.Count) return 0;        
            // Ordinal comparison is case-sensitive by character code, so "B" sorts before "a".
            // Descending order negates the result, putting "a" first.
            retVal = String.CompareOrdinal(lix.SubItems[_col].Text, liy.SubItems[_col].Text);
            // If the sort order is decending, change returned value       
            if (_order == SortOrder.Descending) retVal *= -1;

            return retVal;
        }
    }

}
