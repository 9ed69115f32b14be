using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using RevitApiDLL;
using Xunit;

public class ImportReadTests
{
    /// <summary>
    /// An import file of version 7 after its pre-read part: two vertices, a line, a level, a
    /// 0.3 x 0.5 rectangle section, a concrete material, a beam on the line and a 4 x 2 slab at 3 m.
    /// </summary>
    static void WriteFile(string path)
    {
        using (var w = new BinaryWriter(File.Create(path), Encoding.Unicode))
        {
            void S(string s) { w.Write(s.Length); w.Write(s.ToCharArray()); }
            void D(params double[] values) { foreach (var v in values) w.Write(v); }
            void Identity() => D(1, 0, 0, 0, 1, 0, 0, 0, 1);
            void Rectangle(double b, double h)
            {
                w.Write(1); w.Write(4);
                double[] x = { 0, b, b, 0 }, y = { 0, 0, h, h };
                for (int i = 0; i < 4; i++) { D(x[i], y[i], x[(i + 1) % 4], y[(i + 1) % 4]); w.Write((byte)eEdgeType.EtLine); }
            }
            w.Write(2); D(0, 0, 0, 5, 0, 0);                                          // vertices
            w.Write(1); w.Write((byte)0); w.Write(1); w.Write(2); D(0, 0, 0, 0, 0, 1, 0); // line 1
            w.Write(1); S("L1"); D(3); w.Write(7);                                     // level
            w.Write(1); S("R30x50"); w.Write((int)eSzelvenyAlak.SzAlakTeglalap); w.Write((byte)0);
            D(0, 0, 0.3, 0.5); D(new double[22]); w.Write(false); D(0, 0); w.Write(0); D(new double[6]);
            Rectangle(0.3, 0.5);                                                       // section 1
            w.Write(1); S("C30/37"); w.Write((int)AxisMaterialType.amtConcrete);
            D(new double[15]); D(30e3); D(new double[5]);                              // material 1
            w.Write(1); w.Write(11); w.Write(false); w.Write(1); Identity(); S("");    // member 11
            w.Write((byte)0); w.Write(1); w.Write(2); D(new double[7]);
            w.Write(1); w.Write(1); w.Write(1); w.Write((byte)1); w.Write(0); w.Write(0); w.Write(false);
            w.Write(false); w.Write(false); w.Write((byte)0); D(new double[6]);
            w.Write((byte)eReferenciaTipus.RefNincs); D(new double[4]);
            for (int i = 0; i < 14; i++) { w.Write(0); D(0); }
            w.Write(1); w.Write(false); Identity(); D(3, 0, 0, 3, 0.2); w.Write(1); w.Write(1); w.Write(21); S("");
            Rectangle(4, 2); for (int i = 0; i < 6; i++) w.Write(false);               // region 21
            w.Write(0); w.Write(0); w.Write(0); w.Write(0);                             // supports, rebars, hinges, rebar steels
        }
    }

    [Fact]
    public void ReadLoadsLevelsMaterialSectionMemberAndRegion()
    {
        string path = Path.GetTempFileName();
        WriteFile(path);
        var import = new ImportFromAxis(path) { FActiveDocument = new Application().NewProjectDocument("") };
        typeof(ImportFromAxis).GetField("_file", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(import, File.OpenRead(path));

        Assert.True(import.Read());

        Assert.Equal(new[] { "BaseLevel", "L1" }, import.FAxLevels.Select(l => l.Name));
        Assert.Equal(3 / 0.3048, import.FAxLevels.FindByIndex(1).Elevation, 6);
        Assert.Equal(("C30/37", AxisMaterialType.amtConcrete, 30e3), (import.FAxMaterials[1].RNev, import.FAxMaterials[1].RTipKod, import.FAxMaterials[1].NyomoFesz));
        double[] geoms = null;
        Assert.Equal(new[] { "H", "B" }, import.FAxSections[1].SectionParams(ref geoms));
        Assert.Equal(new[] { 0.5, 0.3 }, geoms);
        SzerkelemAdat member = import.FAxSzerkelemek[11];
        Assert.Equal((2, 1, 5.0), (member.FVonalGeomRec.R2, member.FSzelv1, member.Length()));
        AxRegioAdat region = import.FAxRegiok[21];
        Assert.Equal(4, region.FGlobContours[0].Size);
        Assert.Equal(3, region.GetLowestPoint().Z, 9);
        Assert.True(region.FGlobContours[0][1].GetEndPoint(1).IsAlmostEqualTo(new XYZ(4, 2, 3)));
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, -1)]
    public void ArcEdgeOfASectionBulgesToTheSideOfItsDirection(bool positiveAngle, double midY)
    {
        var edge = new PolygonEdge { X1 = 1, X2 = -1 };
        edge.Info.EdgeType = eEdgeType.EtCircleArc;
        edge.Info.PositiveAngle = positiveAngle;
        var section = new AxSection();
        section.Kontur.Add(new Polygon { Edges = new[] { edge } });
        var arc = (Arc)section.ContoursFromSection(null, 0, false, 2)[0][0];
        Assert.Equal(2 * midY, arc.Evaluate(0.5, true).Y, 6);
    }
}
