using Autodesk.Revit.DB;
using RevitApiDLL;
using Xunit;

public class ElementComparerTests
{
    // Reaches the outline comparison the planar and linear comparers share.
    class Outlines : ElementComparer
    {
        Outlines() : base(null, null, null, null, null) { }
        public override CompareResult Compare() => CompareResult.Equal;
        public static bool Equal(CurveArrArray a, CurveArrArray b) => EqualCurveArrays(a, b, Matrix4x4.Identity());
    }

    // A 4 x 3 slab outline with its corner at (x, 0), rising `tilt` along y.
    static CurveArrArray Slab(double x, double tilt = 0)
    {
        var p = new[] { new XYZ(x, 0, 0), new XYZ(x + 4, 0, 0), new XYZ(x + 4, 3, 3 * tilt), new XYZ(x, 3, 3 * tilt) };
        var loop = new CurveArray();
        for (int i = 0; i < 4; i++) loop.Append(Line.CreateBound(p[i], p[(i + 1) % 4]));
        var res = new CurveArrArray();
        res.Append(loop);
        return res;
    }

    [Theory]
    [InlineData(0, 0, true)]     // the same outline
    [InlineData(1, 0, false)]    // overlapping, a quarter apart
    [InlineData(10, 0, false)]   // disjoint
    [InlineData(0, 1, false)]    // the same in plan, but tilted: the normals differ
    public void OutlinesAreEqualOnlyWhenEachCoversTheOther(double shift, double tilt, bool equal) =>
        Assert.Equal(equal, Outlines.Equal(Slab(0), Slab(shift, tilt)));
}
