using System.IO;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    public static class RevitXYZExtension
    {
            public static Logger Log = Logger.GetChannel("RevitXYZExt.", eLogLevel.Debug);

        /// <summary>
        /// Multiplies by cMeterToFeet, so the input must be in meters; AsMeter divides by the same
        /// factor.
        /// </summary>
        public static XYZ AsFeet(this XYZ meter)
        {
            return (meter * RevitExtensionClass.cMeterToFeet);
        }
        public static XYZ AsMeter(this XYZ feet)
        {
            return (feet / RevitExtensionClass.cMeterToFeet);
        }
        /// <summary>
        /// The double overload uses MathUtils, while the XYZ overloads use cMeterToFeet, so the two
        /// may differ by rounding.
        /// </summary>
        public static double AsMeter(this double d)
        { return MathUtils.ConvFeetToMetres(d); }
        //<summary>
        //XYZ modified by trasformation
        //<param name="transform">As Transform</param>
        //</summary>
        public static XYZ CreateTransformed(this XYZ xyz, Transform transform)
        {
            return transform.OfPoint(xyz);
        }

        //<summary>
        //Converts XYZ point to Vector3
        //</summary>
        public static Vector3 ToVector3( this XYZ point)
        {
            Vector3 vect; vect = new Vector3();
            vect.Create(point.X, point.Y, point.Z);
            return vect;
        }

        //<summary>
        //Point of the plane given by UV coordinates in mm, in feet
        //</summary>
        public static XYZ MmToFootPlanePoint(this Plane plane, UV pt)
        {
            // The U and V values are scaled along the plane's XVec and YVec, converted from
            // millimeters to feet, and then added to the origin, which is already in feet.
            return plane.Origin
                + MathUtils.ConvMmToFootPoint(pt.U * plane.XVec)
                + MathUtils.ConvMmToFootPoint(pt.V * plane.YVec);
        }

        //<summary>
        //Dönterés terv szintjében. (Origótól vett távolság nem változik)
        //</summary>
  //<param name="O">Origó</param>
  //<param name="Axis">Forgatás tengelyének térbeli helyvektora</param>
  //<param name="alfa">Radiánban rögzített szög pozitív bal csavar értelemben</param>
  //<return> forgatott pont helyvektora. A transzformációs mátrixok attól még léteznek!
 
        public static XYZ Rotate(this XYZ P, 
            XYZ O, 
            XYZ Axis,
            double alfa)
        {
            Matrix3x3 ret = new Matrix3x3();
            ret.CreateAsRotMat(new Vector3(Axis.X, Axis.Y, Axis.Z), alfa);
            return ret.Rotate( O, P );
        }
        public static  void WriteXYZ(this BinaryWriter bw, XYZ value, string name = null)
       => bw.WriteXYZ( value, "", name);
        public static void WriteXYZ(this XYZ value, BinaryWriter bw, string prefix, string name) => bw.WriteXYZ(value, prefix, name);

        public static void WriteXYZ(this BinaryWriter bw, XYZ value, string prefix, string name )
        {
            // A null name suppresses the log, whereas ReadXYZ suppresses it on an empty name.
            if (name != null) Log.Debug($"{prefix}.WriteXYZ({name})=>({value.X},{value.Y},{value.Z})");
            bw.WriteDouble(value.X);
            bw.WriteDouble(value.Y);
            bw.WriteDouble(value.Z);
        }
       
    }
}
