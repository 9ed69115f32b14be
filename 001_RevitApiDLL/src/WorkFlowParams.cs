using System.Windows.Forms;
using RevitApiDLL.Resources;

namespace RevitApiDLL
{
    /// <summary>
    /// Dialog of a refresh import: what the compare considers, what happens to an element found
    /// ambiguous, and to an old element the file no longer holds. The first choices are WorkFlow's
    /// defaults except for the compare, which offers both.
    /// </summary>
    public class WorkFlowParams : Form
    {
        private readonly RadioButton rbGeomAndMaterial = new RadioButton { Text = strings.GeomAndMaterial, Checked = true, AutoSize = true };
        private readonly RadioButton rbKeepOld = new RadioButton { Text = strings.KeepOld, AutoSize = true };
        private readonly RadioButton rbEraseThem = new RadioButton { Text = strings.EraseThem, AutoSize = true };

        public WorkFlowCompareType CompareType => rbGeomAndMaterial.Checked ? WorkFlowCompareType.GeometryAndMaterial : WorkFlowCompareType.Geometry;
        public TaskAtAmbiguousCase AmbiguousCase => rbKeepOld.Checked ? TaskAtAmbiguousCase.KeepOld : TaskAtAmbiguousCase.ImportNew;
        public NotFoundElementTask NotFoundElement => rbEraseThem.Checked ? NotFoundElementTask.DeletThem : NotFoundElementTask.LeavUnchanged;

        public WorkFlowParams()
        {
            Text = strings.WorkFlowParamsFormHeader;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            AcceptButton = ok;
            Controls.Add(Flow(
                Group(strings.ParamsToConsiderInWorkFlow, new RadioButton { Text = strings.OnlyGeom, AutoSize = true }, rbGeomAndMaterial),
                Group("", new RadioButton { Text = strings.ImportNew, Checked = true, AutoSize = true }, rbKeepOld),
                Group("", new RadioButton { Text = strings.KeepOriginals, Checked = true, AutoSize = true }, rbEraseThem),
                ok));
        }

        private static FlowLayoutPanel Flow(params Control[] controls)
        {
            var flow = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            flow.Controls.AddRange(controls);
            return flow;
        }

        private static GroupBox Group(string caption, RadioButton first, RadioButton second)
        {
            var box = new GroupBox { Text = caption, AutoSize = true };
            box.Controls.Add(Flow(first, second));
            return box;
        }
    }
}
