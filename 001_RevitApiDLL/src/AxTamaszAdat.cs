/*
 * Reads support records from a binary stream, with fields that depend on both support type and
 * format version. A point support with defined associated geometry can be turned into a new
 * vertical column member. That column hangs from the support node, and its lower end is appended
 * to the owner's shared vertex list. AxTamaszAdatList holds the loaded records. FOwner supplies
 * the vertex list that CspIndex and the new column's end indices refer to.
 */
#region Namespaces

using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.REX.Framework;
using axData;
using REX.Geometry;
using REX.Geometry.Topology;
using Group = Autodesk.Revit.DB.Group;
using Line = Autodesk.Revit.DB.Line;
using Transform = Autodesk.Revit.DB.Transform;

#endregion

namespace RevitApiDLL
{
  #region 10. Támaszadat
  public class AxTamaszAdatList : DataList<AxTamaszAdat>
  {
    public AxTamaszAdatList()
    {
    }
  }

  public class AxTamaszAdat
  {
    internal ImportFromAxis FOwner;
    /// <summary>
    /// This stays -1 until the record is loaded from a stream.
    /// </summary>
    internal int CspIndex = -1;
    internal eTamaszTipus Tipus = eTamaszTipus.CsptGlob;
    internal int VonalIndex;
    internal int FeluletIndex1;
    internal int FeluletIndex2;
    internal int RegioIndex1;
    internal int RegioIndex2;
    internal int RefIndex;
    internal int RefX;
    /// <summary>
    /// This stays -1 unless a CsptTrieder record of version 6 or later is read.
    /// </summary>
    internal int RefZ = -1;
    internal TalajParam Alapozas;
    internal AsszocGeomRec AsszocGeom;
    internal string AxisRevitWorkFlowGuid;

    public Wall WallRepresentation { get; protected set; } = null;
    public AnalyticalElement AnalyticalWallRepresentation { get; protected set; } = null;



    public AxTamaszAdat(ImportFromAxis importobj)
    {
      FOwner = importobj;
    }

    public static AxTamaszAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version)
    {
      var result = new AxTamaszAdat(importobj);
      result.LoadFromStream(reader, prefix, version);
      return result;
    }

    /// <summary>
    /// CspIndex and the type byte come first, and the type decides which index fields follow. The
    /// five Elmenti/rudlok/elrelativ types read five indices, plus RefIndex from version 6.
    /// CsptReferencia reads RefIndex in every version, and CsptTrieder reads RefX and RefZ from
    /// version 6. Types such as CsptGlob and Izolator read nothing in this switch.
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      CspIndex = reader.ReadInt32(prefix, "CspIndex");
      Tipus = (eTamaszTipus)reader.ReadByte(prefix, "Tipus");
      switch (Tipus)
      {
        case eTamaszTipus.CsptRudlok:
        case eTamaszTipus.CsptElrelativ:
        case eTamaszTipus.ElmentiGlob:
        case eTamaszTipus.ElmentiLok:
        case eTamaszTipus.ElmentiRef:
          VonalIndex = reader.ReadInt32(prefix, "VonalIndex");
          FeluletIndex1 = reader.ReadInt32(prefix, "FeluletIndex1");
          FeluletIndex2 = reader.ReadInt32(prefix, "FeluletIndex2");
          RegioIndex1 = reader.ReadInt32(prefix, "RegioIndex1");
          RegioIndex2 = reader.ReadInt32(prefix, "RegioIndex2");
          if (version >= 6)
            RefIndex = reader.ReadInt32(prefix, "RefIndex");
          break;
        case eTamaszTipus.CsptReferencia:
          RefIndex = reader.ReadInt32(prefix, "RefIndex");
          break;
        case eTamaszTipus.CsptTrieder:
          if (version >= 6)
          {
            RefX = reader.ReadInt32(prefix, "RefX");
            RefZ = reader.ReadInt32(prefix, "RefZ");
          }
          break;
      }
      // The guid string is present only for the listed types and only from version 6. A type
      // outside the list must not consume it, or every later field would be misread. An empty
      // string leaves the guid null.
      if (version >= 6)
      {
        var ategTipusok = new[]
        {
          eTamaszTipus.CsptGlob,
          eTamaszTipus.CsptRudlok,
          eTamaszTipus.CsptElrelativ,
          eTamaszTipus.CsptReferencia,
          eTamaszTipus.CsptTrieder,
          eTamaszTipus.Izolator,
          eTamaszTipus.ElmentiLok,
          eTamaszTipus.ElmentiGlob,
          eTamaszTipus.ElmentiRef
        };
        if ( ategTipusok.Contains(Tipus))
          {
            string revitGuid = reader.ReadString(prefix, "guid");
          if (!string.IsNullOrEmpty(revitGuid))
          {
            AxisRevitWorkFlowGuid = revitGuid;
          }
        }
      }
      // Both structs are reset to default and then read last, with the unchanged prefix, for every
      // type and version.
      AsszocGeom = default(AsszocGeomRec);
      AsszocGeom.LoadFromStream(reader, prefix, version);
      Alapozas = default(TalajParam);
      Alapozas.LoadFromStream(reader, prefix, version);
    }

    /// <summary>
    /// Only these five types count as point supports, so the Elmenti types and Izolator are
    /// excluded.
    /// </summary>
    internal bool isPontSzeruTamasz => (Tipus == eTamaszTipus.CsptRudlok || Tipus == eTamaszTipus.CsptGlob || Tipus == eTamaszTipus.CsptReferencia || Tipus == eTamaszTipus.CsptElrelativ || Tipus == eTamaszTipus.CsptTrieder);

    /// <summary>
    /// Visszaadja az alapozás effektusát vonalmerev/alátámasztott szerkezeti
    /// elemmel. Ez az effektus meghatározott Alsó Geom paraméterek mellett
    /// jelenik csak meg.
    /// </summary>
    internal SzerkelemAdat AtalakitasSzerkelemme()
    {
      // The method returns null unless the record is a point support, AsszocGeom.RDef is set, and
      // CspIndex is above 0. Vertex 0 and the default -1 are therefore both rejected.
      if (!(isPontSzeruTamasz && AsszocGeom.RDef && CspIndex > 0)) return null;
      var start = FOwner.FVertices[CspIndex];
      double height = AsszocGeom.RAlsoGeom.RMagassag;
      // The end point lies RMagassag below the start along global Z. For example, start (1,2,5)
      // with height 0.8 gives (1,2,4.2).
      var end = start.Add(new XYZ(0, 0, -height));
      // Each call appends a new vertex to the shared list, so calling twice adds two vertices. The
      // returned index becomes R2 of the line.
      int vege = FOwner.FVertices.Add(end);
      var gm = new VonalGeomRec(FOwner) { R1 = CspIndex, RVonalGeomTip = eVonalGeomTip.VgtEgyenes, R2 = vege };
      // The column uses one section at both ends and an identity matrix. FLokX is 1, so no row
      // flip applies, and FSzerkelemId stays 0.
      var result = new SzerkelemAdat(FOwner)
      {
        FAnyagSz = AsszocGeom.RAlsoGeom.RAnyagIndex,
        FSzelv1 = AsszocGeom.RAlsoGeom.RSzelvenyIndex,
        FSzelv2 = AsszocGeom.RAlsoGeom.RSzelvenyIndex,
        FLokX = 1,
        FIsColumn = true,
        FVonalGeomRec = gm,
        FMatrix = new Matrix3x3(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ),
        FKellTamaszAla = true,
      };
      return result;
    }
  }
  #endregion
}
