/*
 * Extracts a member's cross-section as loops of Revit curves in internal units. For a family
 * instance with a structural section, bar-type shapes produce a rectangle or circle centered on
 * the origin from the section's sizes. Any other shape cuts the member's solid with a plane across
 * the middle of its location curve and returns the loops of the cut face. Sweeps return their
 * profile sketch loops unchanged. Any other element type throws, while a family instance without a
 * usable section, location curve or solid yields an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;


namespace RevitApiDLL.SectionAnalysis.Utilities
{
    public static class SectionGeometryExtractor
    {
        
        public static CurveArrArray GetSectionPoints(Element element, Document document)
        {
            CurveArrArray profile = new CurveArrArray();

            if (element is FamilyInstance fi)
            {
                if (fi.Symbol is FamilySymbol fs)
                {
                    var structSection = fs.GetStructuralSection();
                    if (structSection != null)
                    {

                        

                        switch (structSection.StructuralSectionShape)
                        {
                            case StructuralSectionShape.FabricatedBar:
                            case StructuralSectionShape.RectangularBar:
                                {
                                    // The shape tag and the section class can disagree; in that
                                    // case the break leaves the profile empty.
                                    if (structSection is not StructuralSectionRectangular rect) break;
                                    double w2 = rect.Width / 2;
                                    double h2 = rect.Height / 2;

                                    // Four lines running counterclockwise from the bottom-left
                                    // corner, each ending where the next starts, forming one
                                    // closed loop.
                                    var rectCurves = new CurveArray();
                                    rectCurves.Append(Line.CreateBound(new XYZ(-w2, -h2, 0), new XYZ(w2, -h2, 0)));
                                    rectCurves.Append(Line.CreateBound(new XYZ(w2, -h2, 0), new XYZ(w2, h2, 0)));
                                    rectCurves.Append(Line.CreateBound(new XYZ(w2, h2, 0), new XYZ(-w2, h2, 0)));
                                    rectCurves.Append(Line.CreateBound(new XYZ(-w2, h2, 0), new XYZ(-w2, -h2, 0)));

                                    profile.Append(rectCurves);
                                    break;
                                }

                            case StructuralSectionShape.RoundBar:
                            case StructuralSectionShape.ConcreteRound:
                                {
                                    if (structSection is not StructuralSectionRound round) break;

                                    double r = round.Diameter / 2;
                                    var roundCurves = new CurveArray();

                                    // Two half-circle arcs through three points each: the top half
                                    // from +X over +Y to -X, then the bottom half back under -Y.
                                    // Together they close one loop with diameter round.Diameter.
                                    roundCurves.Append(Arc.Create(
                                        new XYZ(r, 0, 0), new XYZ(0, r, 0), new XYZ(-r, 0, 0)));
                                    roundCurves.Append(Arc.Create(
                                        new XYZ(-r, 0, 0), new XYZ(0, -r, 0), new XYZ(r, 0, 0)));

                                    profile.Append(roundCurves);
                                    break;
                                }

                            default:
                                {
                                    

                                    // Only members placed along a curve have an axis to orient the
                                    // cutting plane.
                                    if (fi.Location is not LocationCurve locationCurve) break;
                                    var opts = new Options
                                    {
                                        DetailLevel = ViewDetailLevel.Fine

                                    };
                                    // Geometry is read at fine detail, independent of any view (Revit
                                    // refuses a view beside a detail level), so the solid is whole.
                                    GeometryElement geoElement = element.get_Geometry(opts);


                                    if (geoElement == null) break;

                                    // Takes the first Solid found directly in the geometry
                                    // element; if there is none, the result stays empty.
                                    Solid solid = geoElement
                                        .OfType<Solid>()
                                        .FirstOrDefault();

                                    if (solid == null) break;

                                    XYZ dir;
                                    XYZ origin;

                                    // A line has a constant direction. For other curves, BasisX of
                                    // the derivatives at the normalized mid parameter 0.5 gives
                                    // the tangent there.
                                    if (locationCurve.Curve is Line line)
                                    {
                                        dir = line.Direction.Normalize();
                                        origin = line.Evaluate(0.5, true);
                                    }
                                    else
                                    {
                                        // általános görbe esetén
                                        dir = locationCurve.Curve.ComputeDerivatives(0.5, true).BasisX.Normalize();
                                        origin = locationCurve.Curve.Evaluate(0.5, true);
                                    }

                                    // The plane sits at the mid point with its normal along the
                                    // axis, so it lies across the member at its middle.
                                    Plane plane = Plane.CreateByNormalAndOrigin(dir, origin);
                                    // Replaces the empty profile created at the start.
                                    profile = GetIntersectionCurves(solid, plane);
                                    break;
                                }
                        }

                    }

                }
            }

            else if (element is Sweep sw)
            {

                // Each CurveArray in the sketch profile is one loop and is appended as is.
                foreach (CurveArray curveArray in sw.ProfileSketch.Profile)
                {
                    profile.Append(curveArray);
                }

            }

            else
            {
                throw new Exception("Not supported linear elemnet or not linear?");
            }


            return profile;
        }


        /// <summary>
        /// Cuts the solid with the half-space of the plane and keeps the planar faces of the
        /// remainder that are parallel to the plane and lie on it, such as the cut face. Every edge
        /// loop of such a face, including the outer boundary and any holes, becomes one CurveArray.
        /// The 0.001 tolerances are in Revit internal length units.
        /// </summary>
        private static CurveArrArray GetIntersectionCurves(Solid solid, Plane plane)
        {
            CurveArrArray profile = new CurveArrArray();
            Solid s2 = BooleanOperationsUtils.CutWithHalfSpace(solid, plane);

            XYZ normal = plane.Normal;
            XYZ planeOrigin = plane.Origin;

            foreach (Face face in s2.Faces)
            {
                if (face is PlanarFace planarFace)
                {
                    // a sík-elem normálja és a referencia-síkod normálja
                    XYZ faceNormal = planarFace.FaceNormal;

                    // sík-elem "origó" pontja (bármelyik pont a síkon)
                    XYZ facePoint = planarFace.Origin;

                    // Ellenőrzés: párhuzamos-e a sík-elem a vágási síkkal
                    if (faceNormal.CrossProduct(plane.Normal).GetLength() < 0.001)
                    {
                        // Ellenőrzés: rajta van-e a sík-elem a referencia síkon
                        double distance = Math.Abs(plane.Normal.DotProduct(facePoint - planeOrigin));
                        if (distance < 0.001)
                        {
                            IList<CurveLoop> loops = face.GetEdgesAsCurveLoops();
                            foreach (CurveLoop curveLoop in loops)
                            {
                                
                                var curveArray = new CurveArray();

                                foreach (Curve curve in curveLoop)
                                {
                                    curveArray.Append(curve);
                                }

                                // Empty loops are skipped, so callers only receive arrays that
                                // contain curves.
                                if (!curveArray.IsEmpty)
                                    profile.Append(curveArray);
                            }
                        }
                    }
                    

                }

            }

            return profile;
        }

    }
}
