/*
 * Checks the geometry helpers against values worked out by hand. It covers vector algebra, frames
 * built from three points, a 4 x 4 frame with an origin, rotation about an offset axis, the angle
 * between two vectors, and the conversion of Revit curve loops, where corners given in feet come
 * back in metres.
 */
using System;
using Autodesk.Revit.DB;
using RevitApiDLL;
using Xunit;

public class GeometryTests
{
    [Fact]
    public void VectorAlgebraGivesHandWorkedValues()
    {
        var a = new Vector3(1, 2, 3);
        var b = new Vector3(4, 5, 6);
        // (1,2,3) × (4,5,6) = (2·6 − 3·5, 3·4 − 1·6, 1·5 − 2·4) = (−3, 6, −3); the 32 below is 1·4
        // + 2·5 + 3·6, and the distance is √(3² + 3² + 3²).
        var cross = a.Cross(b);
        Assert.Equal((-3.0, 6.0, -3.0), (cross.x, cross.y, cross.z));
        Assert.Equal(32, a.ScalarX(b));
        Assert.Equal(Math.Sqrt(27), Vector3.Distance(a, b), 12);
        // The part of (0,0,1) along the unit normal (1,0,1)/√2 is (0.5,0,0.5); removing it leaves
        // (−0.5,0,0.5).
        var projected = new Vector3(0, 0, 1).ProjectToPlaneN(new Vector3(1, 0, 1));
        Assert.Equal((-0.5, 0.0, 0.5), (projected.x, projected.y, projected.z));
        // (3,0,4) has length 5, so each part is divided by 5.
        var unit = new Vector3(3, 0, 4).Normal;
        Assert.Equal((0.6, 0.0, 0.8), (unit.x, unit.y, unit.z));
    }

    /// <summary>
    /// X runs from p0 to p1 = +Y, Z toward p2 = +Z, so Y = Z × X = -X: (2,3,4) reads (3,-2,4).
    /// </summary>
    [Fact]
    public void FrameOfThreePointsMapsToLocalAndBack()
    {
        var m = Matrix3x3.CreateTrMatrix(new Vector3(1, 1, 0), new Vector3(1, 3, 0), new Vector3(1, 1, 5));
        var v = new Vector3(2, 3, 4);
        // The expected (3,−2,4) is v dotted with each axis without subtracting the origin (1,1,0);
        // the way back must then restore (2,3,4) exactly.
        m.GlobToLoc(ref v);
        Assert.Equal((3.0, -2.0, 4.0), (v.x, v.y, v.z));
        m.LocToGlob(ref v);
        Assert.Equal((2.0, 3.0, 4.0), (v.x, v.y, v.z));
    }

    [Fact]
    public void Matrix4x4WithOriginMapsThroughVectorMultiply()
    {
        var m = new Matrix4x4(new XYZ(0, 1, 0), new XYZ(-1, 0, 0), XYZ.BasisZ, new XYZ(1, 2, 3));
        var p = new XYZ(1, 4, 3);
        // Unlike the 3 x 3 frame, this one subtracts the origin: (1,4,3) − (1,2,3) = (0,2,0),
        // which lies along X = (0,1,0) and gives (2,0,0).
        m.GlobToLoc(ref p);
        Assert.True(p.IsAlmostEqualTo(new XYZ(2, 0, 0)));
        m.LocToGlob(ref p);
        Assert.True(p.IsAlmostEqualTo(new XYZ(1, 4, 3)));
    }

    [Theory]
    [InlineData(3, 0, 0, 2, 1, 0)]   // a quarter turn about Z through (2,0,0), counter-clockwise
    [InlineData(2, 0, 1, 2, 0, 1)]   // a point on the axis stays
    public void RotateTurnsAboutAnAxisThroughAPoint(double px, double py, double pz, double ex, double ey, double ez)
    {
        // For (3,0,0), the offset (1,0,0) from the axis point turns to (0,1,0), so the result is
        // (2,1,0).
        var r = RevitXYZExtension.Rotate(new XYZ(px, py, pz), new XYZ(2, 0, 0), XYZ.BasisZ, Math.PI / 2);
        Assert.True(r.IsAlmostEqualTo(new XYZ(ex, ey, ez)), r.ToString());
    }

    [Theory]
    [InlineData(0, 1, Math.PI / 2)]
    [InlineData(-1, 1, 3 * Math.PI / 4)]
    public void AngleBetweenVectorsIsMeasuredInTheirPlane(double x2, double y2, double expected)
    {
        Assert.Equal(expected, MathUtils.VectorDeltaAlpha(new Vector3(1, 0, 0), new Vector3(x2, y2, 0)), 12);
    }

    [Fact]
    public void LoopPointsAreCornersInMetresEachOnce()
    {
        var c = new[] { XYZ.Zero, new XYZ(1, 0, 0), new XYZ(1, 1, 0), new XYZ(0, 1, 0) };
        var loop = new CurveLoop();
        for (int i = 0; i < 4; i++)
            loop.Append(Line.CreateBound(c[i], c[(i + 1) % 4]));
        // The four lines share their ends, so four points come back and not eight; the corner
        // (1,1,0) in feet reads 0.3048 m.
        var points = LoopRec.Create(loop, false).GetPoints();
        Assert.Equal(4, points.Count);
        Assert.True(points[2].IsAlmostEqualTo(new XYZ(0.3048, 0.3048, 0)));
    }

    /// <summary>A foundation slab's outline is projected onto its level; a vertical edge becomes a point and no line.</summary>
    [Fact]
    public void ProjectionOnTheLevelLeavesOutVerticalEdges()
    {
        var c = new[] { XYZ.Zero, new XYZ(2, 0, 0), new XYZ(2, 0, 3), new XYZ(0, 0, 3) };
        var loop = new CurveArray();
        for (int i = 0; i < 4; i++)
            loop.Append(Line.CreateBound(c[i], c[(i + 1) % 4]));
        var loops = new CurveArrArray();
        loops.Append(loop);
        // The bottom and top edges run along X and survive as two lines of length 2, while the two
        // vertical edges collapse to points.
        Assert.Equal(2, RevitCurveArrArrayExtension.ProjectOnXY(loops, 1, false, 1)[0].Size);
    }
}
