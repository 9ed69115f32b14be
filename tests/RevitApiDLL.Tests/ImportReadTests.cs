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
        using (var w = new ImportFile(path))
        {
            w.Vertices(0, 0, 0, 5, 0, 0);
            w.Lines(1, 2);
            w.Levels(("L1", 3));
            w.Sections(("R30x50", 0.3, 0.5));
            w.Materials(("C30/37", AxisMaterialType.amtConcrete, 30e3));
            w.Write(1); w.Member(11, false, 1, 1, 2, 1, 1);
            w.Write(1); w.Region(21, false, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, 3, 0.2, 1, 1, 0, 0, 4, 0, 4, 2, 0, 2);
            w.I(0, 0, 0, 0);                                                           // supports, rebars, hinges, rebar steels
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

/// <summary>
/// Writes an import file field by field in the layout ImportFromAxis reads (strings: Int32 char
/// count + UTF-16 chars; lists: Int32 count + records).
/// </summary>
public class ImportFile : BinaryWriter
{
    public ImportFile(string path) : base(File.Create(path), Encoding.Unicode) { }
    public void S(string s) { Write(s.Length); Write(s.ToCharArray()); }
    public void D(params double[] values) { foreach (var v in values) Write(v); }
    public void I(params int[] values) { foreach (var v in values) Write(v); }
    /// <summary>One polygon of straight edges through the corners (x, y pairs).</summary>
    public void Polygon(params double[] xy)
    {
        I(1, xy.Length / 2);
        for (int i = 0; i < xy.Length; i += 2) { D(xy[i], xy[i + 1], xy[(i + 2) % xy.Length], xy[(i + 3) % xy.Length]); Write((byte)eEdgeType.EtLine); }
    }
    /// <summary>Version, project data with a 4 x 3 picture, the seven quantities and the workflow GUIDs.</summary>
    public void Head(int version, bool workflow, int[] quantities, params (string guid, EWorkFlowElementType type, int id)[] guids)
    {
        var png = new MemoryStream();
        new System.Drawing.Bitmap(4, 3).Save(png, System.Drawing.Imaging.ImageFormat.Png);
        Write(version); D(0); S("8.0"); S("Hall"); S("Designer"); S("Remark"); Write(true); Write((int)png.Length); Write(png.ToArray()); Write(workflow);
        I(quantities);
        Write(guids.Length);
        foreach (var g in guids) { S(g.guid); Write((byte)g.type); I(1, g.id); }
    }
    public void Vertices(params double[] xyz) { Write(xyz.Length / 3); D(xyz); }
    public void Lines(params int[] ends) { Write(ends.Length / 2); for (int i = 0; i < ends.Length; i += 2) { Write((byte)0); I(ends[i], ends[i + 1]); D(0, 0, 0, 0, 0, 1, 0); } }
    public void Levels(params (string name, double z)[] levels) { Write(levels.Length); foreach (var l in levels) { S(l.name); D(l.z); Write(7); } }
    public void Sections(params (string name, double b, double h)[] sections)
    {
        Write(sections.Length);
        foreach (var s in sections)
        {
            S(s.name); Write((int)eSzelvenyAlak.SzAlakTeglalap); Write((byte)0); D(0, 0, s.b, s.h); D(new double[22]); Write(false); D(0, 0); Write(0); D(new double[6]);
            Polygon(0, 0, s.b, 0, s.b, s.h, 0, s.h);
        }
    }
    public void Materials(params (string name, AxisMaterialType type, double fc)[] materials)
    {
        Write(materials.Length);
        foreach (var m in materials) { S(m.name); Write((int)m.type); D(new double[15]); D(m.fc); D(new double[5]); }
    }
    /// <summary>A member on the line from vertex r1 to r2 (an arc: its centre, normal and angle); a column's local x is vertical.</summary>
    public void Member(int id, bool column, int level, int r1, int r2, int section, int material, double[] arc = null)
    {
        I(id); Write(column); I(level); D(column ? new double[] { 0, 0, 1, 1, 0, 0, 0, 1, 0 } : new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }); S("");
        Write((byte)(arc == null ? eVonalGeomTip.VgtEgyenes : eVonalGeomTip.VgtIv)); I(r1, r2); D(arc ?? new double[7]);
        I(section, section, material); Write((byte)1); I(0, 0); Write(false); Write(false); Write(false); Write((byte)0); D(new double[6]);
        Write((byte)eReferenciaTipus.RefNincs); D(new double[4]);
        for (int i = 0; i < 14; i++) { Write(0); D(0); }
    }
    /// <summary>A region: the rows of its plane's frame, the plane's local z, its outline corners (x, y pairs).</summary>
    public void Region(int id, bool wall, double[] frame, double z, double thickness, int material, int level, params double[] outline)
    {
        Write(wall); D(frame); D(z, 0, 0, z, thickness); I(material, level, id); S("");
        Polygon(outline); for (int i = 0; i < 6; i++) Write(false);
    }
}
