/*
 * Builds support records for export from Revit elements. Nodal supports take a family instance's
 * point location and its bounding box. Linear supports take a continuous footing's analytical
 * curve or, failing that, its wall's location curve. Area supports carry only their type.
 * SupportData writes the type and owner id before the base data, and each subclass writes the base
 * part before its own fields. The result is one fixed field order per record. Points are moved by
 * the project location transform and converted with AsMeter.
 */
#region Namespaces

using System.IO;
using Autodesk.Revit.DB;
using axData;
using Autodesk.REX.Framework;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using REX.Geometry;
using REX.Geometry.Topology;
using Group = Autodesk.Revit.DB.Group;
using Line = Autodesk.Revit.DB.Line;
using Transform = Autodesk.Revit.DB.Transform;

#endregion

namespace RevitApiDLL
{
  /// <summary>
  /// Pairs a footing with its wall and owner id. FWall may start null; LinearSupportData can later
  /// fill it in on this shared wrapper.
  /// </summary>
  public class ContFootingWrapper
  {
    public ContFootingWrapper(string ownerId, Wall wall, Element footing)
    {
      OwnerId = ownerId;
      FWall = wall;
      Footing = footing;
    }

    public string OwnerId;
    public Wall FWall;
    public Element Footing;
  }

  public abstract class SupportData : ExportData
  {
    protected ESupportType Ftype = ESupportType.estNodal;
    protected string       FOwnerId;


    /// <summary>
    /// The category is taken from the element's category id value. FHasData starts false.
    /// </summary>
    protected SupportData(Element elem, string ownerid, ExportToAxis exportObj) : base(exportObj)
    {
      FElem = elem;
      FId = FElem.UniqueId;
      FOwnerId = ownerid;
      FHasData = false;
      Category = (BuiltInCategory)FElem.Category.Id.Value;
      LevelId = FElem.LevelId;
    }

    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
      writer.WriteInt32((int)Ftype, prefix, "Ftype");
      writer.WriteString(FOwnerId, prefix, "FOwnerId");
      base.WriteData(writer, fileVersion, prefix);
    }
  }

  public class NodalSupportData : SupportData
  {
    public XYZ FPoint;
    public BoundingBoxXYZ FBoundingBox;
    public bool HasSubComponents;
    public bool IsSubComponent;

    /// <summary>
    /// FPoint is set only for a FamilyInstance with a LocationPoint; otherwise it stays null.
    /// </summary>
    public NodalSupportData(Element elem, string id, ExportToAxis exportObj) : base(elem, id, exportObj)
    {
      Ftype = ESupportType.estNodal;

      if (elem is FamilyInstance fi)
      {
        if (fi.Location is LocationPoint lp)
        {
          FPoint = Utils.GetProjectLocationTransform(FElem.Document).OfPoint(lp.Point).AsMeter();
        }
      }

      var doc = ExportObj.ActiveDocument.Document;
      // The box comes from the active view of the export's active document and may be null, which
      // WriteData handles.
      FBoundingBox = elem.get_BoundingBox(doc.ActiveView);

      // A top-level instance with no subcomponents returns with both flags false. A top-level
      // instance with subcomponents sets HasSubComponents, and a nested instance sets
      // IsSubComponent. The box is already stored before any return.
      if (elem is FamilyInstance instance)
      {
        if (instance.SuperComponent == null)
        {
          var subcomponents = instance.GetSubComponentIds();
          if (subcomponents.Count == 0)
          {
            //Csak akkor exportáljuk, ha is komponenseknek öntevékenyen nincs saját geometriája
            return;
          }

          HasSubComponents = true;
        }
        else
          IsSubComponent = true;
      }
    }

    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
      base.WriteData(writer, fileVersion, prefix);
      writer.WriteXYZ(FPoint, prefix, "FPoint");
      writer.WriteBoolean(HasSubComponents, prefix, "HasSubComponents");
      writer.WriteBoolean(IsSubComponent, prefix, "IsSubComponent");
      // A boolean marks whether box data follows. Min, max and origin are transformed and
      // converted with AsMeter. The basis vectors are only rotated with OfVector and not scaled,
      // because they are directions.
      if (FBoundingBox != null)
      {
        writer.WriteBoolean(true, prefix, "FBoundingBox");
        var projLocTransform = Utils.GetProjectLocationTransform(FElem.Document);

        writer.WriteXYZ(projLocTransform.OfPoint(FBoundingBox.Min).AsMeter(), prefix, "wMin");
        writer.WriteXYZ(projLocTransform.OfPoint(FBoundingBox.Max).AsMeter(), prefix, "wMax");
        var transform = FBoundingBox.Transform;
        writer.WriteXYZ(projLocTransform.OfVector(transform.BasisX), prefix, "xVec");
        writer.WriteXYZ(projLocTransform.OfVector(transform.BasisY), prefix, "yVec");
        writer.WriteXYZ(projLocTransform.OfVector(transform.BasisZ), prefix, "zVec");
        writer.WriteXYZ(projLocTransform.OfPoint(transform.Origin).AsMeter(), prefix, "origo");
      }
      else
      {
        writer.WriteBoolean(false, prefix, "FBoundingBox");
      }
    }
  }

  public class LinearSupportData : SupportData
  {
    public IList<Curve> FCurves;
    public Wall         FWall;

    public LinearSupportData(ContFootingWrapper wrapper, ExportToAxis exportObj) :
      base(wrapper.Footing, wrapper.OwnerId, exportObj)
    {
      Ftype = ESupportType.estLinear;
      /* 1. MEGPRÓBÁLUNK EGY ANALITIKAI MODELL VONALAT KERESNI, MERT AZ PONTOSABB.
       * LEHET, HOGY EBBŐL TÚL SOK, LÉNYEGTELEN PONTOT KELL EXPORTÁLNI
       */

      var doc = wrapper.Footing.Document;
      // The analytical member associated with the footing is tried first; when none is found,
      // FCurves stays null.
      var asConMan = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);
      ElementId foundingAnalModelId = asConMan.GetAssociatedElementId(wrapper.Footing.Id);

      if (foundingAnalModelId != null)
      {
        var foundingMember = doc.GetElement(foundingAnalModelId) as AnalyticalMember;
        if (foundingMember != null)
        {
          if (foundingMember != null) FCurves = new List<Curve> { foundingMember.GetCurve() };
        }
      }

      /* 2. AMENNYIBAN AZ ANALITIKAI MODELL GEOMETRIÁJA NEM MEGFELELŐ AZ EXPORT FÁJLBA,
       * KENYSZERÍTJÜK A TARTÓ FALAK LOKÁCIÓS VONALÁNAK EXPORTÁLÁSÁT
       */
      if (FCurves == null)
      {
        if (wrapper.FWall == null)
        {
          ElementClassFilter wallFilter = new ElementClassFilter(typeof(Wall));
          // The footing's first dependent Wall is used. If there is none, the constructor returns
          // with FCurves still null.
          var wallId = wrapper.Footing.GetDependentElements(wallFilter).FirstOrDefault();
          if (wallId == null || !(doc.GetElement(wallId) is Wall wall)) return;
          // The found wall is stored on the wrapper itself, so other users of the same wrapper see
          // it.
          wrapper.FWall = wall;
        }
        if (wrapper.FWall != null)
        {
          var retCurve = (wrapper.FWall.Location as LocationCurve).Curve;
          FCurves = new List<Curve> { retCurve };
        }
      }
    }

    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
      base.WriteData(writer, fileVersion, prefix);
      RevitCurveExtension.WriteToStream(FCurves,  writer, prefix + ".FCurves");
    }
  }

  /// <summary>
  /// Adds only the estSurface type and writes nothing beyond SupportData.
  /// </summary>
  public class AreaSupportData : SupportData
  {
    public AreaSupportData(Element elem, string id, ExportToAxis exportObj) : base(elem, id, exportObj)
    {
      Ftype = ESupportType.estSurface;
    }
  }
}
