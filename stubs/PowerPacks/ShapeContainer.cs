// Stands in for Visual Basic PowerPacks' ShapeContainer (Microsoft.VisualBasic.PowerPacks.Vs.dll): a plain
// control, since the add-in's SectionSetting designer only creates it, names it and adds it to a group box.
namespace Microsoft.VisualBasic.PowerPacks
{
    public class ShapeContainer : System.Windows.Forms.Control
    {
    }
}
