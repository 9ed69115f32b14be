// Stands in for ClipperLib (Clipper v6's Clipper and IntPoint, as ElementComparer calls them); the work is
// handed on to the Clipper2 package. The enums stay in 001_RevitApiDLL/src/ClipperLib/Enums.cs.
using System.Collections.Generic;
using System.Linq;
using C2 = Clipper2Lib;

namespace ClipperLib
{
    public struct IntPoint
    {
        public long X;
        public long Y;

        /// <summary>Rounds the scaled coordinates to the integer grid the clipper works on.</summary>
        public IntPoint(double x, double y)
        {
            X = (long)System.Math.Round(x);
            Y = (long)System.Math.Round(y);
        }
    }

    public class Clipper
    {
        private readonly C2.Clipper64 _clipper = new C2.Clipper64();

        private static C2.Paths64 ToPaths64(IEnumerable<List<IntPoint>> paths)
        {
            var res = new C2.Paths64();
            foreach (var path in paths)
                res.Add(new C2.Path64(path.Select(p => new C2.Point64(p.X, p.Y))));
            return res;
        }

        public bool AddPaths(List<List<IntPoint>> paths, PolyType polyType, bool closed)
        {
            var p = ToPaths64(paths);
            if (polyType == PolyType.ptClip) _clipper.AddClip(p);
            else if (closed) _clipper.AddSubject(p);
            else _clipper.AddOpenSubject(p);
            return true;
        }

        /// <summary>The solution list is emptied first, then filled with the closed result paths.</summary>
        public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType fillType)
        {
            var res = new C2.Paths64();
            solution.Clear();
            if (!_clipper.Execute((C2.ClipType)((int)clipType + 1), (C2.FillRule)(int)fillType, res))
                return false;
            solution.AddRange(res.Select(p => p.Select(pt => new IntPoint(pt.X, pt.Y)).ToList()));
            return true;
        }

        public void Clear() => _clipper.Clear();

        /// <summary>Sum of the signed areas of the paths (counter-clockwise positive).</summary>
        public static double Area(List<List<IntPoint>> paths) => C2.Clipper.Area(ToPaths64(paths));
    }
}
