using System.Collections.Generic;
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

    // A 4 x 3 slab outline with its corner at (x, 0), rising `tilt` along y; `split` starts it halfway
    // along its first side, so that its last side runs on into its first.
    static CurveArrArray Slab(double x, double tilt = 0, bool split = false)
    {
        var p = new List<XYZ> { new XYZ(x, 0, 0), new XYZ(x + 4, 0, 0), new XYZ(x + 4, 3, 3 * tilt), new XYZ(x, 3, 3 * tilt) };
        if (split) p.Insert(1, new XYZ(x + 2, 0, 0));
        int n = p.Count, s = split ? 1 : 0;
        var loop = new CurveArray();
        for (int i = 0; i < n; i++) loop.Append(Line.CreateBound(p[(i + s) % n], p[(i + s + 1) % n]));
        var res = new CurveArrArray();
        res.Append(loop);
        return res;
    }

    [Theory]
    [InlineData(0, 0, false, true)]     // the same outline
    [InlineData(0, 0, true, true)]      // the same outline, started halfway along a side
    [InlineData(1, 0, false, false)]    // overlapping, a quarter apart
    [InlineData(10, 0, false, false)]   // disjoint
    [InlineData(0, 1, false, false)]    // the same in plan, but tilted: the normals differ
    public void OutlinesAreEqualOnlyWhenEachCoversTheOther(double shift, double tilt, bool split, bool equal) =>
        Assert.Equal(equal, Outlines.Equal(Slab(0), Slab(shift, tilt, split)));
}
