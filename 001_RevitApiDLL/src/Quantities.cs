/*
 * Holds element counts read from a binary stream and uses them to build a category tree in which
 * available element kinds are checked and drawn in black. SetTreeView builds a fixed node
 * hierarchy and lets MyMainForm collect and label the nodes. It then marks leaves by category
 * through CheckNodeOfType and finally passes checks upward from leaves to groups to the root.
 */
#region

using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using RevitApiDLL.Resources;
using Color = System.Drawing.Color;
using TreeNode = System.Windows.Forms.TreeNode;

#endregion

namespace RevitApiDLL
{

    //Beam, column, wall, slab, nodal support, lin support, area support
    public class Quantities
    {
        internal int BeamCount;
        internal int ColumnCount;
        internal int WallCount;
        internal int SlabCount;
        internal int NodalSupportCount;
        internal int LinearSupportCount;
        internal int AreaSupportCount;
        /// <summary>
        /// This count is not read from the stream, so it keeps 1 unless something else sets it.
        /// That makes the reinforcement check pass.
        /// </summary>
        internal int ReinforcementCount = 1;

        internal void LoadFromStream(System.IO.BinaryReader reader, int version)
        {

            // The stream stores SlabCount before WallCount, unlike the field declarations. The
            // read order has to match the stored layout.
            BeamCount = reader.ReadInt32("Quantities", "BeamCount");
            ColumnCount = reader.ReadInt32("Quantities", "ColumnCount");
            SlabCount = reader.ReadInt32("Quantities", "SlabCount");
            WallCount = reader.ReadInt32("Quantities", "WallCount");
            NodalSupportCount = reader.ReadInt32("Quantities", "NodalSupportCount");
            LinearSupportCount = reader.ReadInt32("Quantities", "LinearSupportCount");
            AreaSupportCount = reader.ReadInt32("Quantities", "AreaSupportCount");
        }

        /// <summary>
        /// Marks at most the first node whose Tag equals category, and does nothing when condition
        /// is false. Every Tag must be null or a boxed BuiltInCategory, otherwise the unboxing cast
        /// throws.
        /// </summary>
        internal void CheckNodeOfType(List<TreeNode> treeNodes, bool condition, BuiltInCategory category)
        {
            if (!condition)
                return;
            foreach (TreeNode node in treeNodes.Where(node => node.Tag != null)
                .Where(node => (BuiltInCategory)node.Tag == category))
            {
                node.ForeColor = Color.Black;
                node.Checked = true;
                break;
            }
        }


        internal void SetTreeView(System.Windows.Forms.TreeView tree)
        {
            tree.Enabled = true;
            tree.Nodes.Clear();
            TreeNode node = tree.Nodes.Add("All items with statical models");
            TreeNode allGeomNode = node.Nodes.Add("Geometric items");
            TreeNode allLine = allGeomNode.Nodes.Add("Linear elements");
            allLine.Nodes.Add("Columns");
            allLine.Nodes.Add("Beams");
            TreeNode allPlane = allGeomNode.Nodes.Add("Surface elements");
            allPlane.Nodes.Add("Walls");
            allPlane.Nodes.Add("Floors");
            TreeNode allSupport = node.Nodes.Add("Supports");
            TreeNode allReinf = node.Nodes.Add("Reinforcements");
            List<TreeNode> treeNodes = new List<TreeNode>();
            // The list is collected only after the whole hierarchy exists, so the matching below
            // sees every node. The root's text is then replaced from resources.
            MyMainForm.GetAllNodes(tree.Nodes[0], treeNodes);
            tree.Nodes[0].Text = strings.AllWithStatic;
            MyMainForm.FillTreeNodesText(treeNodes);
            CheckNodeOfType(treeNodes, BeamCount > 0, BuiltInCategory.OST_StructuralFraming);
            CheckNodeOfType(treeNodes, ColumnCount > 0, BuiltInCategory.OST_StructuralColumns);
            CheckNodeOfType(treeNodes, WallCount > 0, BuiltInCategory.OST_Walls);
            CheckNodeOfType(treeNodes, SlabCount > 0, BuiltInCategory.OST_Floors);
            // Any one of the three support counts is enough. The category is passed as a raw
            // number.
            CheckNodeOfType(treeNodes, NodalSupportCount > 0 || LinearSupportCount > 0 || AreaSupportCount > 0,
                (BuiltInCategory)(-2009641));
            CheckNodeOfType(treeNodes, ReinforcementCount > 0, (BuiltInCategory)(-2009016));
            // Group checks are derived bottom-up. Linear and Surface come from the counts,
            // Geometric from those two, and the root from Geometric or Supports.
            // allSupport.Checked reflects only what CheckNodeOfType set on that node, and
            // Reinforcements does not feed the root.
            if (BeamCount > 0 || ColumnCount > 0)
            {
                allLine.Checked = true;
                allLine.ForeColor = Color.Black;
            }
            if (WallCount > 0 || SlabCount > 0)
            {
                allPlane.Checked = true;
                allPlane.ForeColor = Color.Black;
            }
            if (allLine.Checked || allPlane.Checked)
            {
                allGeomNode.Checked = true;
                allGeomNode.ForeColor = Color.Black;
            }
            if (allGeomNode.Checked || allSupport.Checked)
            {
                node.Checked = true;
                node.ForeColor = Color.Black;
            }
            tree.ExpandAll();
        }
    }
}
