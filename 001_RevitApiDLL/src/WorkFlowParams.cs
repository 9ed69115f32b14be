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
            // Laid out by position: the auto-sized flow panels collapse under Mono.
            ClientSize = new System.Drawing.Size(320, 325);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(235, 290) };
            AcceptButton = ok;
            Controls.AddRange(new Control[] {
                Group(strings.ParamsToConsiderInWorkFlow, 10, new RadioButton { Text = strings.OnlyGeom, AutoSize = true }, rbGeomAndMaterial),
                Group("", 100, new RadioButton { Text = strings.ImportNew, Checked = true, AutoSize = true }, rbKeepOld),
                Group("", 190, new RadioButton { Text = strings.KeepOriginals, Checked = true, AutoSize = true }, rbEraseThem),
                ok });
        }

        private static GroupBox Group(string caption, int top, RadioButton first, RadioButton second)
        {
            var box = new GroupBox { Text = caption, Location = new System.Drawing.Point(10, top), Size = new System.Drawing.Size(300, 80) };
            first.Location = new System.Drawing.Point(12, 22);
            second.Location = new System.Drawing.Point(12, 48);
            box.Controls.AddRange(new Control[] { first, second });
            return box;
        }
    }
}
