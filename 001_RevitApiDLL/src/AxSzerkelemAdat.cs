/*
 * Reads one structural member record from a binary stream, where the format version decides which
 * fields are present. The member's length is computed from the owning import's shared vertex list.
 * The store keys each record by FSzerkelemId. CreateFromStream links the record to its owner first
 * and then calls LoadFromStream. Every read there must follow the writer's order, because a
 * skipped or extra read shifts all later values.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using axData;
using System.IO;
using System;

namespace RevitApiDLL
{
  #region 1. Szerkelemadat
  public class AxSzerkelemAdatStore : DataDictionary<SzerkelemAdat>
  {
    /// <summary>
    /// FSzerkelemId is read from the stream only from version 5, so records loaded from older
    /// versions all keep 0 as their key.
    /// </summary>
    public AxSzerkelemAdatStore() : base(d => d.FSzerkelemId)
    {

    }
  }

  public class SzerkelemAdat : ImportAdat
  {
    internal Matrix3x3 FMatrix;
    internal VonalGeomRec FVonalGeomRec;
    internal int FSzelv1;
    internal int FSzelv2;
    internal int FAnyagSz = -1;
    internal byte FLokX;
    internal bool FIsColumn;
    internal int FSzintIndex;
    internal String FamilyFileName = "";
    internal Boolean PrefabFamily = false;
    public int FSzerkelemId;
    internal Boolean FKellTamaszAla;
    internal int FKapcsRegio1;
    internal int FKapcsRegio2;
    internal Boolean FBorda;
    internal Boolean FVanBordaExc;
    internal Boolean FVanRudExc;
    /// <summary>
    /// This default remains when a version 6+ record carries rod eccentricity, because FExcType is
    /// not read in that case.
    /// </summary>
    internal eBordaExcTip FExcType = eBordaExcTip.EtKozepso;
    /// <summary>
    /// Slots 0 and 1 are filled only when FVanRudExc is read as true; otherwise they hold the
    /// enum's zero value.
    /// </summary>
    internal eRudExcTip[] FRudExcTipus = new eRudExcTip[2];
    internal XYZ FExc1;
    internal XYZ FExc2;
    internal ReferenciaRec ReferenciaRec = new ReferenciaRec();
    internal CsukloRec KezdoCsuklo = new CsukloRec();
    internal CsukloRec VegCsuklo = new CsukloRec();
    public AnalyticalMember AnalyticalRepresentation { get; set; }


    public SzerkelemAdat(ImportFromAxis importobj)
    {
      FOwner = importobj;
    }

    public static SzerkelemAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version, int _importIndex)
    {
      var result = new SzerkelemAdat(importobj);
      result.LoadFromStream(reader, prefix, version, _importIndex);
      return result;
    }

    public void LoadFromStream(BinaryReader reader, string prefix, int version, int _importIndex)
    {
      // The guid is read only from version 3 on. An empty or null string leaves
      // AxisRevitWorkFlowGuid unchanged.
      IndexInImport = _importIndex;
      if (version >= 5)
      {
        FSzerkelemId = reader.ReadInt32(prefix, "FSzerkelemId");
      }
      FIsColumn = reader.ReadBoolean(prefix, "FIsColumn");
      FSzintIndex = reader.ReadInt32(prefix, "FSzintIndex");
      FMatrix = reader.ReadMatrix3x3(prefix, "FMatrix", version);


      if (version >= 3)
      {
        string revitGuid = reader.ReadString(prefix, "guid");
        if (!string.IsNullOrEmpty(revitGuid))
        {
          AxisRevitWorkFlowGuid = revitGuid;
        }
      }
      
      // The line geometry gets this record as its owner and is read under the prefix with ".Line"
      // appended.
      FVonalGeomRec = new VonalGeomRec(this);
      FVonalGeomRec.LoadFromStream(reader, prefix + ".Line", version);

      FSzelv1 = reader.ReadInt32(prefix, "FSzelv1");
      FSzelv2 = reader.ReadInt32(prefix, "FSzelv2");
      FAnyagSz = reader.ReadInt32(prefix, "FAnyagSz");
      FLokX = reader.ReadByte(prefix, "FLokX");

      FKapcsRegio1 = reader.ReadInt32(prefix, "FKapcsRegio1");
      FKapcsRegio2 = reader.ReadInt32(prefix, "FKapcsRegio2");
      FBorda = reader.ReadBoolean(prefix, "FBorda");

      // Both flags are reset so that records below version 6 end with no eccentricity flags set.
      FVanBordaExc = false;
      FVanRudExc = false;

      // From version 6, exactly one variant follows the flags. If FVanBordaExc is set, one
      // FExcType byte is read. Otherwise, if FVanRudExc is set, two rod-type bytes are read. If
      // neither is set, one FExcType byte is read. For example, false/true reads two bytes and
      // leaves FExcType at EtKozepso.
      if (version >= 6)
      {
        FVanBordaExc = reader.ReadBoolean(prefix, "FVanBordaExc");
        FVanRudExc = reader.ReadBoolean(prefix, "FVanRudExc");
        if (FVanBordaExc)
          FExcType = (eBordaExcTip)reader.ReadByte(prefix, "FExcType");
        else
        {
          if (FVanRudExc)
          {
            FRudExcTipus[0] = (eRudExcTip)reader.ReadByte(prefix, "FRudExcTipus[0]");
            FRudExcTipus[1] = (eRudExcTip)reader.ReadByte(prefix, "FRudExcTipus[1]");
          }
          else
            FExcType = (eBordaExcTip)reader.ReadByte(prefix, "FExcType");
        }
      }
      else
        FExcType = (eBordaExcTip)reader.ReadByte(prefix, "FExcType");

      FExc1 = RevitDocumentExtension.ReadXYZ(reader, prefix, "FExc1");
      FExc2 = RevitDocumentExtension.ReadXYZ(reader, prefix, "FExc2");

      if (version >= 3)
      {
        ReferenciaRec.LoadFromStream(reader, prefix + ".ReferenciaRec", version);
      }

      // Any FLokX other than 1 negates the first two matrix rows and keeps the third. This equals
      // left-multiplying by diag(-1,-1,1), so the determinant is unchanged. For example, row 0
      // (1,0,0) becomes (-1,0,0).
      if (FLokX != 1)
      {
        FMatrix.fData[0, 0] = -FMatrix.fData[0, 0];
        FMatrix.fData[0, 1] = -FMatrix.fData[0, 1];
        FMatrix.fData[0, 2] = -FMatrix.fData[0, 2];
        FMatrix.fData[1, 0] = -FMatrix.fData[1, 0];
        FMatrix.fData[1, 1] = -FMatrix.fData[1, 1];
        FMatrix.fData[1, 2] = -FMatrix.fData[1, 2];
      }

      // Joint records exist only from version 6. Older records keep the default CsukloRec
      // instances.
      if (version >= 6)
      {
        KezdoCsuklo.LoadFromStream(reader, prefix + ".KezdoCsuklo", version);
        VegCsuklo.LoadFromStream(reader, prefix + ".VegCsuklo", version);
      }
    }

    /// <summary>
    /// A straight line returns the distance between vertices R1 and R2. An arc returns the distance
    /// from RKp to vertex R1 times |RAlfa|, so 2 and -1.5 give 3. Ellipse, Bezier and invalid
    /// geometry return 0, and any other enum value throws.
    /// </summary>
    internal double Length()
    {
      switch (FVonalGeomRec.RVonalGeomTip)
      {
        case eVonalGeomTip.VgtEgyenes:
          XYZ v1 = FOwner.FVertices[FVonalGeomRec.R1];
          XYZ v2 = FOwner.FVertices[FVonalGeomRec.R2];
          return v1.DistanceTo(v2);
        case eVonalGeomTip.VgtIv:
          XYZ v11 = FOwner.FVertices[FVonalGeomRec.R1];
          XYZ v12 = FVonalGeomRec.RKp;
          return v12.DistanceTo(v11) * Math.Abs(FVonalGeomRec.RAlfa);
        case eVonalGeomTip.VgtEllipszis:
        case eVonalGeomTip.VgtBezier:
        case eVonalGeomTip.VgtInvalid:
          return 0;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }
  #endregion
}
