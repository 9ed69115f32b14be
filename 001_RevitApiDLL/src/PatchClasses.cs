using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

namespace RevitApiDLL
{
    public static class RevitExtensionClass
    {
        public static void RebarTeszt()
        {

        }
        #region Mértékegység átváltó konstansok
        /// <summary>
        /// Factors are public static fields, not constants, so any code that changes them alters
        /// every conversion.
        /// </summary>
        public static double cMeterToInch = 39.37007874;
        /// <summary>
        /// METRIC - 3.2808399
        /// IMPERIAL - 3.28084
        /// </summary>
        public static double cMeterToFeet = 3.2808399;
        #endregion
        #region Mértékegység Átváltó metodok

        /// <summary>
        /// Átváltja a méter hosszt Inch(hüvelyk) hosszúságra.
        /// 1 m = 39.37007874 inch
        /// </summary>
        /// <param name="meter">Méterben megadott hosszúság.</param>
        /// <returns>Inch-be megadott hosszúság.</returns>
        public static double Convert_MeterToInch(this double meter)
        {
            return meter * cMeterToInch;
        }

        /// <summary>
        /// Átváltja az Inch(hüvelyk) hosszt méterre.
        /// </summary>
        /// <param name="feet">Inch-ben megadott hosszúság.</param>
        /// <returns>Méterben megadott hosszúság.</returns>
        public static double Convert_InchToMeter(this double feet)
        {
            // The parameter is named feet but holds inches; it divides by the meter to inch
            // factor.
            return feet / cMeterToInch;
        }
        /// <summary>
        /// Átváltja a méter hosszt Feet(láb) hosszúságra.
        /// </summary>
        /// <param name="meter">Méterben megadott hosszúság.</param>
        /// <returns>Feet-ben megadott hosszúság.</returns>
        public static double Convert_MeterToFeet(this double meter)
        {
            return meter * cMeterToFeet;
        }

        /// <summary>
        /// Átváltja a Feet(láb) hosszt méterre.
        /// </summary>
        /// <param name="feet">Feet-ben megadott hosszúság.</param>
        /// <returns>Méterben megadott hosszúság.</returns>
        public static double Convert_FeetToMeter(this double feet)
        {
            return feet / cMeterToFeet;
        }
        #endregion


        public delegate void WriterDelegate<D>(BinaryWriter writer, VersionRec FileVersion, int index, D item, string prefix);

        /// <summary>
        /// Kiírja a listát.
        /// </summary>
        /// <typeparam name="D">Tipusparaméter, a listában található tipus</typeparam>
        /// <param name="items">Lista, aminek az elemeit ki. kell iratni.</param>
        /// <param name="writer">Fájl, a beléírás.</param>
        /// <param name="FileVersion">Fájl verzió</param>
        /// <param name="loop">Beirni való logika metódust.</param>
        public static void WriteData<D>(this IList<D> items, BinaryWriter writer, VersionRec FileVersion, WriterDelegate<D> loop, string prefix = null)
        {
            // The count is written first so the reader knows how many items follow; each item gets
            // the prefix with its index.
            int itemsCount = items.Count();
            writer.WriteInt32(itemsCount, prefix, "Count");
            for (int i = 0; i < items.Count; i++)
            {
                D item = items[i];
                loop(writer, FileVersion, i, item, $"{prefix}[{i}]");
            }
        }

    }




    public static class RevitTransformExtension
    {
        /// <summary>
        /// Basis vectors are scaled too, not just the origin, so the result is no longer
        /// orthonormal.
        /// </summary>
        public static Transform Convert_MeterToFeet(this Transform transform)
        {
            Transform result = Transform.Identity;

            result.BasisX = transform.BasisX * RevitExtensionClass.cMeterToFeet;
            result.BasisY = transform.BasisY * RevitExtensionClass.cMeterToFeet;
            result.BasisZ = transform.BasisZ * RevitExtensionClass.cMeterToFeet;
            result.Origin = transform.Origin * RevitExtensionClass.cMeterToFeet;

            return result;
        }
    }
}
