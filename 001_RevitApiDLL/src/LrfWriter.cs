/*
 * Writes point lists as a plain-text file. The file holds a header with the format version, then a
 * BEGINDATA block with one "x ;y ;z" line per point and a blank line between polygons, then
 * ENDDATA. The public CreateLrf overloads collect polygons into a private instance through AddPoly
 * and then call WriteToFile. When closing is on, a polygon whose last point differs from its first
 * gets the first point repeated at its end.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RevitApiDLL
{
    internal class LrfWriter
    {
        private const uint cFileVersion = 1;
        private const int cPrec = 10;
        private const string cPointSep = " ;"; // after point
        private const string cDecSep = "."; // decimal point
        private const string cEmpty = "";
        private readonly string _fileName;
        private readonly bool _closePoly;
        private readonly List<Vector3[]> _polygons = new List<Vector3[]>();
        /// <summary>
        /// A fixed "." decimal separator and 10 decimals keep the output independent of the machine
        /// culture, e.g. 1.5 is written as "1.5000000000". The group separator of this
        /// NumberFormatInfo is empty, so the N format writes no grouping.
        /// </summary>
        private readonly System.Globalization.NumberFormatInfo _nfi = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = cDecSep,
            NumberGroupSeparator = cEmpty,
            NumberDecimalDigits = cPrec
        };

        private LrfWriter(string fileName, bool closePoly = true)
        {
            _fileName = fileName;
            _closePoly = closePoly;
        }

        private void AddPoly(Vector3[] poly)
        {
            _polygons.Add(poly);
        }

        private void WriteToFile()
        {
            // The file is overwritten, not appended, in the system default encoding, and the
            // finally block closes it even if a write throws.
            TextWriter tw = new StreamWriter(_fileName, false, Encoding.Default);
            try
            {
                WriteHeader(tw);
                for (var i = 0; i < _polygons.Count; i++)
                {
                    this.WritePolyToFile(tw, _polygons[i]);
                    // A blank line separates polygons but none follows the last, since WriteTrail
                    // writes its own.
                    if (i < _polygons.Count - 1) tw.WriteLine("");
                }
                WriteTrail(tw);
            }
            finally
            {
                tw.Close();
            }
        }


        private static void WriteHeader(TextWriter tw)
        {
            tw.WriteLine("HEADER");
            tw.WriteLine("VERSION = " + cFileVersion.ToString());
            tw.WriteLine("");

            tw.WriteLine("BEGINDATA");
        }

        private void WritePolyToFile(TextWriter tw, IReadOnlyList<Vector3> poly)
        {
            Vector3[] poly2 = poly.ToArray();
            foreach (var v in poly2)
            {
                WritePointToFile(tw, v);
            }
            if (!_closePoly) return;
            // Points within 0.00001 of each other count as equal, so a ring already closed up to
            // rounding gets no extra point.
            if (!MathUtils.IsEqualVector(poly2.First(), poly2.Last(), 0.00001))
            {
                WritePointToFile(tw, poly[0]);
            }
        }

        private void WritePointToFile(TextWriter tw, Vector3 point)
        {
            // For point (2, -0.25, 10) this writes "2.0000000000 ;-0.2500000000 ;10.0000000000".
            var txt2 = string.Format(_nfi, "{0:N}", point.x) +
                      cPointSep +
                      string.Format(_nfi, "{0:N}", point.y) +
                      cPointSep +
                      string.Format(_nfi, "{0:N}", point.z);
            tw.WriteLine(txt2);
        }


        private static void WriteTrail(TextWriter tw)
        {
            tw.WriteLine("");
            tw.WriteLine("ENDDATA");
        }


        /// <summary>
        /// Joins all curves into one polygon. Each curve adds its points except its last, and only
        /// the final curve also adds its last point. For example, curves of 3, 3 and 2 points give
        /// 2 + 2 + 1 + 1 = 6 points, so where each curve starts at the previous curve's end, each
        /// joint is written once.
        /// </summary>
        public static void CreateLrf(string filename, IList<Curve> polygons, bool closeThem = true)
        {
            var lrf = new LrfWriter(filename, closeThem);
            var points = new List<Vector3>();
            var pts = polygons.ToArray();
            for (var i = 0; i < pts.Length; i++)
            {
                var t = RevitCurveExtension.ToVector3A(pts[i]);
                for (var j = 0; j < t.Length - 1; j++)
                {
                    points.Add(t[j]);
                }
                if (i == pts.Length - 1)
                {
                    points.Add(t.Last());
                }
            }
            lrf.AddPoly(points.ToArray());
            lrf.WriteToFile();
        }

        /// <summary>
        /// The whole array becomes a single polygon.
        /// </summary>
        public static void CreateLrf(string filename, Vector3[] polygons, bool closeThem = true)
        {
            LrfWriter lrf = new LrfWriter(filename, closeThem);
            lrf.AddPoly(polygons);
            lrf.WriteToFile();
        }

        /// <summary>
        /// Each inner array becomes its own polygon, in order.
        /// </summary>
        public static void CreateLrf(string filename, Vector3[][] polygons, bool closeThem = true)
        {
            LrfWriter lrf = new LrfWriter(filename, closeThem);
            foreach (var polygon in polygons)
            {
                lrf.AddPoly(polygon);
            }
            lrf.WriteToFile();
        }

        /// <summary>
        /// Groups are flattened in order and written as separate polygons, with nothing marking
        /// where a group ends.
        /// </summary>
        public static void CreateLrf(string filename, Vector3[][][] polygons, bool closeThem = true)
        {
            LrfWriter lrf = new LrfWriter(filename, closeThem);
            foreach (var polygon in polygons.SelectMany(polygon => polygon))
            {
                lrf.AddPoly(polygon);
            }
            lrf.WriteToFile();
        }
    }
}
