/*
 * Converts Revit points into other forms: doubles in a stream, REX Vector3 values, plane-local
 * points and rotated points. The defaults for unit handling differ. WriteToStream converts to
 * meters unless Convert is false, while ToVector3 keeps raw values unless Convert is true.
 */
using Autodesk.Revit.DB;
using System.IO;
using System.Text;
using REX.Geometry;
namespace RevitApiDLL
{
  public static class XYZExtension
  {
    public static void WriteToStream(this XYZ point, MemoryStream ms, bool Convert = true)
    {
      double x = 0.0;
      double y = 0.0;
      double z = 0.0;
      if (Convert == true)
      {
        x = point.X.AsMeter(); // Convert to meters;
        y = point.Y.AsMeter(); // Convert to meters;
        z = point.Z.AsMeter(); // Convert to meters;
      }
      else
      {
        x = point.X;
        y = point.Y;
        z = point.Z;
      }

      BinaryWriter writer = new BinaryWriter(ms, Encoding.Unicode);
      // Writes 24 bytes: x, then y, then z, each as an 8-byte double.
      writer.Write(x);
      writer.Write(y);
      writer.Write(z);
    }
    public static Vector3 ToVector3(this XYZ point, bool Convert = false)
    {
      double x = 0.0;
      double y = 0.0;
      double z = 0.0;
      if (Convert == true)
      {
        x = point.X.AsMeter(); // Convert to meters;
        y = point.Y.AsMeter(); // Convert to meters;
        z = point.Z.AsMeter(); // Convert to meters;
      }
      else
      {
        x = point.X;
        y = point.Y;
        z = point.Z;
      }
      Vector3 vector = new Vector3(); vector.Create(x, y, z);

      return vector;
    }

    public static XYZ MmToFootPlanePoint(this Plane plane, UV pt)
    {
      // pt gives coordinates along XVec and YVec. Each scaled offset goes through
      // MathUtils.ConvMmToFootPoint separately before it is added to the unconverted plane origin.
      return plane.Origin + MathUtils.ConvMmToFootPoint(plane.XVec * pt.U) + MathUtils.ConvMmToFootPoint(plane.YVec * pt.V);
    }

    public static Autodesk.Revit.DB.XYZ Rotate(this Autodesk.Revit.DB.XYZ P, Autodesk.Revit.DB.XYZ O, Autodesk.Revit.DB.XYZ Axis, double alfa)
    {
      Matrix3x3 rotmat = new Matrix3x3();
      // Axis is copied into a REX Vector3 to build the matrix from alfa. O and P are then handed
      // to the matrix's Rotate together.
      rotmat.CreateAsRotMat(new Vector3(Axis.X, Axis.Y, Axis.Z), alfa);

      return rotmat.Rotate(O, P);
    }


  }
}
