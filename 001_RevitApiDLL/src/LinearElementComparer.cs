/*
 * Decides whether an existing Revit linear element matches an imported linear record, answering
 * Equal, Different or DontKnow. Compare rebuilds element data from the Revit element, then runs
 * material, frame-curve and section checks; any DontKnow wins, three Equals give Equal, anything
 * else gives Different. A check that gives up may set AmbiguityReason. The section check first
 * compares analysed section contours and, only if they differ, opens the element's family document
 * to compare the profiles of its forms, closing that document afterwards.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.IO;
using System.Reflection;


namespace RevitApiDLL
{
    public class LinearElementComparer : ElementComparer
    {
        public LinearElementComparer(Element elem1, ImportAdat elem2, ImportFromAxis importObj, Document document, WorkFlow workFlowObj) : base(elem1, elem2, importObj, document, workFlowObj) { }

        /// <summary>
        /// All three checks run even after one gives DontKnow, so AmbiguityReason holds the reason
        /// of the last check that set it. Any exception, including one from a check, returns
        /// DontKnow with UnknownError.
        /// </summary>
        public override CompareResult Compare()
        {
            try
            {
                // A null export object means no bounding box is read for this temporary data.
                LinearElementData megLevo = new LinearElementData(Elem1, null);
                SzerkelemAdat szerkelem = Elem2 as SzerkelemAdat;

                if (szerkelem == null) return CompareResult.DontKnow;
                if (!megLevo.HasData) return CompareResult.DontKnow;

                CompareResult FA = MaterialCompare(szerkelem, megLevo);
                CompareResult FC = FrameCompare(szerkelem, megLevo);
                CompareResult FE = SectionCompare(szerkelem, megLevo);

                if (FA == CompareResult.DontKnow || FC == CompareResult.DontKnow) return CompareResult.DontKnow;
                if (FE == CompareResult.DontKnow) return CompareResult.DontKnow;

                if (FA == CompareResult.Equal && FC == CompareResult.Equal && FE == CompareResult.Equal) return CompareResult.Equal;

                return CompareResult.Different;
            }
            catch (Exception)
            {
                AmbiguityReason = AmbiguityReason.UnknownError;
                return CompareResult.DontKnow;
            }
        }

        /// <summary>
        /// A geometry-only comparison type always counts the material as equal. Otherwise the Revit
        /// side needs a material with a structural asset and a statical-model material with data,
        /// or the result is DontKnow with NoRevitMaterial.
        /// </summary>
        private CompareResult MaterialCompare(SzerkelemAdat szerkelem, LinearElementData megLevo)
        {
            if (WorkFlowObj.CompareType == WorkFlowCompareType.Geometry) return CompareResult.Equal;

            if (!megLevo.TryGetMaterial(out Material x))
            {
                AmbiguityReason = AmbiguityReason.NoRevitMaterial;
                return CompareResult.DontKnow;
            }

            // The imported material is looked up by the record's material index; if it has no
            // assigned Revit material and may not create one, mat stays null and reading its
            // properties below throws, which Compare turns into DontKnow.
            AxMaterial AxMat = ImportObj.FAxMaterials[szerkelem.FAnyagSz];
            //HATAROZAT-77
            Material mat = AxMat.AssignedMaterial;
            if(mat == null && AxMat.CreateNewMaterial)
            {
                //átmenetileg létrehozzuk az axis anyagot
                mat = AxMat.ToMaterial();
            }
            megLevo.HasMaterial(out MaterialRec structuralmat);
            if (structuralmat == null)
            {
                AmbiguityReason = AmbiguityReason.NoRevitMaterial;
                return CompareResult.DontKnow;
            }

            MaterialRec Y = new MaterialRec(mat, Document);
            // Equal requires matching category, class and structural asset id, and the
            // statical-model material's name must equal the name built from the imported material.
            if (x.MaterialCategory != mat.MaterialCategory
                || x.MaterialClass != mat.MaterialClass
                || x.StructuralAssetId != mat.StructuralAssetId
                || structuralmat.Name != Y.Name)
            {
                return CompareResult.Different;
            }

            return CompareResult.Equal;
        }

        /// <summary>
        /// Needs exactly one Revit curve whose runtime type equals the imported curve's, so a line
        /// never matches an arc. Lines match in either direction within 1e-05; arcs match only in
        /// the same direction, with the centers also within 1e-05. Other curve types give DontKnow
        /// with UnImplementedFrameType.
        /// </summary>
        private CompareResult FrameCompare(SzerkelemAdat szerkelem, LinearElementData megLevo)
        {
            if (megLevo.FCurves.Count != 1) return CompareResult.Different; //nem 1 görbe van
            Curve M = ImportObj.CurveFromGeomRec(szerkelem.FVonalGeomRec);

            if (M.GetType() != megLevo.FCurves[0].GetType()) return CompareResult.Different; //más görberekord alapján

            Line axLine = M as Line;
            if (axLine != null)
            {
                Line revitline = (Line)megLevo.FCurves[0];
                XYZ p1, p2, op1, op2;
                p1 = axLine.GetEndPoint(0);
                p2 = axLine.GetEndPoint(1);
                op1 = revitline.GetEndPoint(0);
                op2 = revitline.GetEndPoint(1);
                if ((p1.IsAlmostEqualTo(op1, 1e-05) && p2.IsAlmostEqualTo(op2, 1e-05)) ||
                    (p1.IsAlmostEqualTo(op2, 1e-05) && p2.IsAlmostEqualTo(op1, 1e-05))) return CompareResult.Equal;
                else return CompareResult.Different;
            }

            Arc axArc = M as Arc;
            if (axArc != null)
            {
                Arc revitArc = (Arc)megLevo.FCurves[0];
                XYZ p1, p2, pc, op1, op2, opc;
                p1 = axArc.GetEndPoint(0);
                p2 = axArc.GetEndPoint(1);
                pc = axArc.Center;
                op1 = revitArc.GetEndPoint(0);
                op2 = revitArc.GetEndPoint(1);
                opc = revitArc.Center;
                if (p1.IsAlmostEqualTo(op1, 1e-05) && p2.IsAlmostEqualTo(op2, 1e-05) && pc.IsAlmostEqualTo(opc, 1e-05)) return CompareResult.Equal;
                else return CompareResult.Different;
            }

            AmbiguityReason = AmbiguityReason.UnImplementedFrameType;
            return CompareResult.DontKnow;

        }

        /// <summary>
        /// True when any curve array in the collection holds at least one arc.
        /// </summary>
        private static bool HasArcs(System.Collections.IEnumerable polygons)
        {
            return polygons.Cast<CurveArray>().Any(polygon => polygon.OfType<Arc>().Any());
        }

        /// <summary>
        /// Records whose start and end sections differ give DontKnow with TaperedLinearElemenent.
        /// Otherwise the analysed Revit section contours, or the profile curves when the analyzer
        /// returns none, are compared with the imported section's contours, scaled by the
        /// metre-to-foot factor, under an identity matrix.
        /// </summary>
        private CompareResult SectionCompare(SzerkelemAdat szerkelem, LinearElementData megLevo)
        {
            if (szerkelem.FSzelv1 != szerkelem.FSzelv2)
            {
                AmbiguityReason = AmbiguityReason.TaperedLinearElemenent;
                return CompareResult.DontKnow;
            }


            SectionAnalyzer analyzer = new SectionAnalyzer(megLevo.FElem, null, null, null);
            CurveArrArray revitcurves = analyzer.GetSectionPoints(ImportObj.FActiveDocument);
            if (revitcurves == null || revitcurves.Size == 0)
            {
                revitcurves = new CurveArrArray();
                revitcurves.Append(megLevo.FProfile.Curves);
            }
            CurveArrArray axcurves = ImportObj.FAxSections[szerkelem.FSzelv1].ContoursFromSection(null, 0, false, MathUtils.ConvMToFoot(1));
            Matrix4x4 axm = Matrix4x4.Identity();
            CompareResult result = EqualCurveArrays(revitcurves, axcurves, axm) ? CompareResult.Equal : CompareResult.Different;

            if (result == CompareResult.Equal) return result;

            // Only a mismatch gets here; an editable family gets a second comparison using the
            // profiles of its forms inside the family document.
            FamilyInstance fi = megLevo.FElem as FamilyInstance;
            if (fi == null) return result;
            Family fam = fi.Symbol.Family;
            if (fam == null) return result;
            if (!fam.IsEditable) return result;
            Document famdocument = Document.EditFamily(fam);
            try
            {
                string path = famdocument.PathName;
                string directoryPath = Path.GetDirectoryName(path);
                string templatedirectoryPath = Path
                        .GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                        + "\\Templates\\Prototypes";
                // Families whose file sits in the Templates\Prototypes folder next to the
                // executing assembly keep the first result.
                if (directoryPath == templatedirectoryPath)
                {
                    //ez valahonnan letöltött revit-speciális szerkezeti tartó; azt nem bántjuk
                    return result;
                }
                FilteredElementCollector extrusions = new FilteredElementCollector(famdocument).OfClass(typeof(Extrusion));
                FilteredElementCollector sweeps = new FilteredElementCollector(famdocument).OfClass(typeof(Sweep));
                FilteredElementCollector revolutions = new FilteredElementCollector(famdocument).OfClass(typeof(Revolution));
                FilteredElementCollector blends = new FilteredElementCollector(famdocument).OfClass(typeof(Blend));
                IEnumerable<Element> reps = extrusions.ToElements()
                    .Concat(sweeps.ToElements())
                    .Concat(revolutions.ToElements())
                    .Concat(blends.ToElements());
                // Profiles are taken from extrusion and revolution sketches and sweep profile
                // sketches, and from blends only their top profile.
                revitcurves = new CurveArrArray();
                byte gyartas = ImportObj.FAxSections[szerkelem.FSzelv1].Szelvenyrec.RGyartas;
                Element[] reps_array = reps as Element[] ?? reps.ToArray();
                var reps_count = reps_array.Count();
                foreach (var repres in reps_array)
                {
                    Extrusion extrusion = repres as Extrusion;
                    Sweep sweep = repres as Sweep;
                    Revolution revolution = repres as Revolution;
                    Blend blend = repres as Blend;
                    CurveArrArray outline = null;
                    if (extrusion != null) outline = extrusion.Sketch.Profile;
                    if (revolution != null) outline = revolution.Sketch.Profile;
                    if (sweep != null) outline = sweep.ProfileSketch.Profile;
                    if (blend != null) outline = blend.TopProfile;
                    if (outline == null) continue;
                    // With more than one form, the section record's value picks the outlines: 1
                    // keeps only outlines containing an arc, 3 only those without one, any other
                    // value all of them. Example: a family with one arced and one straight
                    // extrusion and a value of 3 contributes only the straight outline.
                    if (reps_count > 1)
                    {
                        switch (gyartas)
                        {
                            case 1: //hajlitott; csak az ivesek
                                if (HasArcs(outline))
                                {
                                    foreach (CurveArray ca in outline) { revitcurves.Append(ca); }
                                }
                                break;
                            case 3: //hidegen hajlitott; csak az egyenesek
                                    if (!HasArcs(outline))
                                    {
                                        foreach (CurveArray ca in outline) { revitcurves.Append(ca); }
                                    }
                                    break;
                            default: //hengerelt, csövezett
                                    //minden kontúrt hozzaadunkf
                                    foreach (CurveArray ca in outline) { revitcurves.Append(ca); }
                                    break;
                        }
                    }
                    else //csak egy kontúr
                    {
                        foreach (CurveArray ca in outline) { revitcurves.Append(ca); }
                    }
                }
                // If no outline was collected, the first Different result stands.
                if (revitcurves.Size > 0) result = EqualCurveArrays(revitcurves, axcurves, axm) ? CompareResult.Equal : CompareResult.Different;
                return result;
            }
            finally
            {
                // Closing without saving runs on every exit path, so the opened family document is
                // neither left open nor saved.
                famdocument.Close(false);
            }
        }
    }
}
