/*
 * Decides whether an existing Revit wall or floor matches an imported region record, answering
 * Equal, Different or DontKnow. Compare rejects regions carrying any of five special flags, builds
 * wall or floor data from the Revit element, and combines material, thickness and outline checks;
 * any DontKnow wins and only three Equals give Equal.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    public class PlanarElementComparer : ElementComparer
    {
        public PlanarElementComparer(Element elem1, ImportAdat elem2, ImportFromAxis importObj, Document document, WorkFlow workFlowObj) : base(elem1, elem2, importObj, document, workFlowObj) { }

        /// <summary>
        /// Follows the same rules as the linear comparer's material check, with the imported
        /// material looked up by the region's material index; a geometry-only comparison skips it.
        /// </summary>
        private CompareResult MaterialCompare(AxRegioAdat regio, RegionData megLevo)
        {
            if (WorkFlowObj.CompareType == WorkFlowCompareType.Geometry) return CompareResult.Equal;

            if (!megLevo.TryGetMaterial(out Material x))
            {
                AmbiguityReason = AmbiguityReason.NoRevitMaterial;
                return CompareResult.DontKnow;
            }

            AxMaterial AxMat = ImportObj.FAxMaterials[regio.FAnyagIndex];
            //HATAROZAT-77
            Material mat = AxMat.AssignedMaterial;
            if (mat == null && AxMat.CreateNewMaterial)
            {
                //átmenetileg létrehozzuk az axis anyagot
                mat = AxMat.ToMaterial();
            }
            MaterialRec structuralmat = null;
            megLevo.HasMaterial(out structuralmat);
            if (structuralmat == null)
            {
                AmbiguityReason = AmbiguityReason.NoRevitMaterial;
                return CompareResult.DontKnow;
            }

            MaterialRec Y = new MaterialRec(mat, Document);
            if (x.MaterialCategory != mat.MaterialCategory
                || x.MaterialClass != mat.MaterialClass
                || x.StructuralAssetId != mat.StructuralAssetId
                || structuralmat.Name != Y.Name)
            {
                //van különbség
                return CompareResult.Different;
            }

            return CompareResult.Equal;
        }

        /// <summary>
        /// A Revit element without loops gives DontKnow with ImproperOrMissingSection. The Revit
        /// loops are copied curve by curve into curve arrays and matched against the imported
        /// contours, with the region's matrix at a zero origin passed along.
        /// </summary>
        private CompareResult PolygonCompare(AxRegioAdat regio, RegionData megLevo)
        {
            if (megLevo.Loops == null || megLevo.Loops.Count == 0)
            {
                AmbiguityReason = AmbiguityReason.ImproperOrMissingSection;
                return CompareResult.DontKnow;
            }

            // Feet per metre puts the analysis contours into Revit internal units at the region's
            // own matrix and z level.
            CurveArrArray axcurves = regio.FKontur.ContoursFromSection(regio.FMatrix, regio.FzKoord, false, MathUtils.c_MToFoot);
            CurveArrArray revitcurves = new CurveArrArray();
            foreach (var loop in megLevo.Loops)
            {
                CurveArray ca = new CurveArray();
                foreach (var curve in loop.Loop)
                {
                    ca.Append(curve);
                }
                revitcurves.Append(ca);
            }
            Matrix4x4 axm = new Matrix4x4(regio.FMatrix, XYZ.Zero);
            return EqualCurveArrays(axcurves, revitcurves, axm) ? CompareResult.Equal : CompareResult.Different;
        }

        /// <summary>
        /// Thickness matches when the absolute difference is below 1e-05, so both values must be in
        /// the same unit. Example: 0.2 and 0.200001 differ by 1e-06 and count as equal.
        /// </summary>
        private static CompareResult WidthCompare(AxRegioAdat regio, RegionData megLevo)
        {
            return Math.Abs(regio.FVastagsag - megLevo.Thickness) < 1e-05 ? CompareResult.Equal : CompareResult.Different;
        }

        public override CompareResult Compare()
        {
            // Any exception yields DontKnow with UnknownError.
            try
            {
                AxRegioAdat regio = Elem2 as AxRegioAdat;
                if (regio == null) return CompareResult.DontKnow;

                // Any of these five flags on the record makes the comparison unsupported, so it
                // returns DontKnow without setting AmbiguityReason.
                if (regio.FValtVast || regio.FUreges || regio.FKompozit || regio.FBordas || regio.FKulpontos)
                    return CompareResult.DontKnow;

                RegionData megLevo;
                // FIsWall chooses between wall and floor data, and both are built with a null
                // export object.
                if (regio.FIsWall) megLevo = new WallRegionData(Elem1, null);
                else megLevo = new FloorRegionData(Elem1, null);
                if (!megLevo.HasData) return CompareResult.DontKnow;

                CompareResult FA = MaterialCompare(regio, megLevo);
                CompareResult FC = WidthCompare(regio, megLevo);
                CompareResult FE = PolygonCompare(regio, megLevo);
                if (FA == CompareResult.DontKnow || FC == CompareResult.DontKnow || FE == CompareResult.DontKnow)
                    return CompareResult.DontKnow;

                if (FA == CompareResult.Equal && FC == CompareResult.Equal && FE == CompareResult.Equal)
                {
                    //minden felírt adat azonos
                    return CompareResult.Equal;
                }

                return CompareResult.Different;
            }
            catch (Exception)
            {
                AmbiguityReason = AmbiguityReason.UnknownError;
                return CompareResult.DontKnow;
            }

        }

    }
}
