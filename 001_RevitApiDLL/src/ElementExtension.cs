/*
 * Geometry helpers for Revit elements: building a sphere solid, and finding the foundations tied
 * to a wall. GetConnectingFoundations first requires the element to have a horizontal planar face
 * pointing down, found by scanning its geometry solids. Only then does it gather dependent
 * structural-foundation elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using REX.Geometry;

namespace RevitApiDLL
{
  public static class ElementExtension
  {
    /// <summary>
    /// The comparison is strict, so a value exactly equal to eps does not count as zero.
    /// </summary>
    static bool IsZero(double a, double eps)
    {
      return eps > Math.Abs(a);
    }

    /// <summary>
    /// A vector counts as vertical when both its X and Y parts are within eps, whatever its Z.
    /// </summary>
    static bool IsVertical(XYZ v, double eps)
    {
      return ElementExtension.IsZero(v.X, eps) && ElementExtension.IsZero(v.Y, eps);
    }

    public static Solid CreateSphereAt(XYZ centre, double radius)
    {
      Frame frame = new Autodesk.Revit.DB.Frame(centre, Autodesk.Revit.DB.XYZ.BasisX, Autodesk.Revit.DB.XYZ.BasisY, Autodesk.Revit.DB.XYZ.BasisZ);
      // The half circle runs from the bottom pole through centre + radius·X to the top pole, and
      // the line back down closes the loop. Revolving this half disc a full turn about the frame's
      // Z axis through centre sweeps out the whole ball.
      Autodesk.Revit.DB.Arc arc = Autodesk.Revit.DB.Arc.Create(centre - radius * XYZ.BasisZ, centre + radius * XYZ.BasisZ, centre + radius * XYZ.BasisX);
      Autodesk.Revit.DB.Line diameter = Autodesk.Revit.DB.Line.CreateBound(arc.GetEndPoint(1), arc.GetEndPoint(0));
      var loop = new CurveLoop();
      loop.Append(arc);
      loop.Append(diameter);
      var loops = new List<CurveLoop>(1) { loop };
      return GeometryCreationUtilities.CreateRevolvedGeometry(frame, loops, 0.0, 2 * Math.PI);
    }
    /// <summary>
    /// Returns the first planar face, in geometry order, whose normal is vertical within tolerance
    /// and has negative Z. Returns null when no solid holds such a face.
    /// </summary>
    private static PlanarFace GetBottomFaceOfWall
        (Element wall, double tolerance)
    {
      Options opt = wall.Document.Application.Create.NewGeometryOptions();
      foreach (GeometryObject obj in wall.get_Geometry(opt))
      {
        Solid solid = obj as Solid;

        if (null == solid)
        {
          continue;
        }
        foreach (Face face in solid.Faces)
        {
          PlanarFace p = face as PlanarFace;

          if (null == p)
          {
            continue;
          }
          if (IsVertical(p.FaceNormal, tolerance) && 0 > p.FaceNormal.Z)
          {
            return p;
          }
        }
      }
      return null;
    }

    public static List<ContFootingWrapper> GetConnectingFoundations(this Element item)
    {
      // Null, not an empty list, signals that no bottom face was found; an empty list means no
      // matching foundations.
      if (GetBottomFaceOfWall(item, 1e-05) == null)
      {
          return null;
      }

      var filter = new ElementMulticategoryFilter(new List<ElementId>() { new ElementId(BuiltInCategory.OST_StructuralFoundation) });
      var depIds = item.GetDependentElements((filter));


      var res = new List<ContFootingWrapper>();
      foreach (var id in depIds)
      {
        var el = item.Document.GetElement(id);
        // Only footing family instances and WallFoundation elements are wrapped; other dependents
        // in the category are dropped. When item is not a Wall, item as Wall passes null.
        if (el is FamilyInstance && (el as FamilyInstance).StructuralType == StructuralType.Footing)
        {
          var cf = new ContFootingWrapper(item.UniqueId, item as Wall, el);
          res.Add(cf);
        }
        else if (el is WallFoundation)
        {
          var cf = new ContFootingWrapper(item.UniqueId, item as Wall, el as WallFoundation);
          res.Add(cf);
        }
      }

      return res;
    }

  }
}
