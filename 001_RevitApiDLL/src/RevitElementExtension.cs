/*
 * Extension helpers on Revit elements: setting built-in parameters of several value types, reading
 * a document's default wall and wall-foundation types, building a sphere solid, and finding
 * foundations that depend on a wall. GetConnectingFoundations first checks, through
 * GetBottomFaceOfWall, that the element's geometry has a downward-facing planar face. It then
 * wraps each dependent structural foundation that is a footing family instance or a WallFoundation
 * in a ContFootingWrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    public static class RevitElementExtension
    {
        public static Logger Log = Logger.GetChannel("RevitElementExt.", eLogLevel.Info);
        #region WriteToStream


        /// <summary>
        /// Each overload looks up the built-in parameter and sets it only when it exists and is
        /// writable; otherwise the call does nothing and reports no error, because the result of
        /// Set is not returned.
        /// </summary>
        public static void ElroLia_ModifyParameter(this Element inst, BuiltInParameter param, ElementId value)
		{
			Parameter par = inst.get_Parameter(param);
			if (par != null && !par.IsReadOnly) par.Set(value);
		}
        public static void ElroLia_ModifyParameter(this Element inst, BuiltInParameter param, string value)
        {
            Parameter par = inst.get_Parameter(param);
            if (par != null && !par.IsReadOnly) par.Set(value);
        }
       

        public static void ElroLia_ModifyParameter(this Element inst, BuiltInParameter param, double value)
		{
			Parameter par = inst.get_Parameter(param);
			if (par != null && !par.IsReadOnly) par.Set(value);
		}

		public static void ElroLia_ModifyParameter(this Element inst, BuiltInParameter param, Int32 value)
		{
			Parameter par = inst.get_Parameter(param);
			if (par != null && !par.IsReadOnly) par.Set(value);
		}

        public static void ElroLia_ModifyParameter(this Element inst, BuiltInParameter param, Boolean value)
        {
            Parameter par = inst.get_Parameter(param);
            // Booleans are stored as the integers 1 and 0.
            if (par != null && !par.IsReadOnly) par.Set(value?1:0);
        }

        #endregion
        #region DefaultTypes
        /// <summary>
        /// Looks up the document's default wall type; the as-cast gives null when the id does not
        /// resolve to a WallType.
        /// </summary>
        public static Autodesk.Revit.DB.WallType ElroLia_GetDefaultWallType(this Document doc)
		{
			ElementId currentId = doc.GetDefaultElementTypeId(ElementTypeGroup.WallType);
			return doc.GetElement(currentId) as Autodesk.Revit.DB.WallType;
		}

		/// <summary>
		/// Same lookup for the default wall foundation type, null when the id does not resolve to
		/// one.
		/// </summary>
		public static Autodesk.Revit.DB.WallFoundationType ElroLia_GetDefaultWallFoundationType(this Document doc)
		{
			ElementId currentId = doc.GetDefaultElementTypeId(ElementTypeGroup.WallFoundationType);
			return doc.GetElement(currentId) as Autodesk.Revit.DB.WallFoundationType;
		}
		#endregion

        #region CreateSolids
        /// <summary>
        /// True when |a| is strictly below eps, for example a = 0.000005 with eps = 0.00001.
        /// </summary>
        private static bool IsZero(double a, double eps)
        {
            return eps > Math.Abs(a);
        }
        /// <summary>
        /// A vector counts as vertical when both X and Y are near zero; Z is not checked, so both
        /// (0, 0, -1) and (0, 0, 1) pass.
        /// </summary>
        private static bool IsVertical(XYZ v, double eps)
        {
            return IsZero(v.X, eps) && IsZero(v.Y, eps);
        }

        /// <summary>
        /// Builds a full sphere. A half-circle arc runs from the bottom pole through centre +
        /// radius·X to the top pole, is closed by the diameter, and is revolved through 2π about
        /// the Z axis of a frame at centre. For example, centre (0,0,0) and radius 1 give an arc
        /// from (0,0,-1) via (1,0,0) to (0,0,1).
        /// </summary>
        [Obsolete("Arc.IsBound check needs!!!")]
        public static Solid CreateSphereAt(XYZ centre, double radius)
        {
            Frame frame = new Frame(centre, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

            Arc halfArc = Arc.Create(centre - radius * XYZ.BasisZ,
              centre + radius * XYZ.BasisZ, centre + radius * XYZ.BasisX);

            // The diameter runs from the arc's end back to its start so that the two curves form a
            // closed loop.
            Line diameter = Line.CreateBound(halfArc.GetEndPoint(1), halfArc.GetEndPoint(0));

            CurveLoop halfCircle = new CurveLoop();
            halfCircle.Append(halfArc);
            halfCircle.Append(diameter);

            List<CurveLoop> loops = new List<CurveLoop>(1);
            loops.Add(halfCircle);
            return GeometryCreationUtilities.CreateRevolvedGeometry(
              frame, loops, 0, 2 * Math.PI);

        }


        /// <summary>
        /// Returns the first planar face, across all solids in the element's geometry, whose normal
        /// is vertical within tolerance and points down; returns null when there is none. Non-solid
        /// geometry and non-planar faces are skipped.
        /// </summary>
        private static PlanarFace GetBottomFaceOfWall(Element wall, double tolerance)
        {
            Options opt = wall.Document.Application.Create.NewGeometryOptions();
            GeometryElement geomElem = wall.get_Geometry(opt);
            foreach (GeometryObject geomObj in geomElem)
            {
                Solid solid = geomObj as Solid;
                if (null == solid) { continue; }
                foreach (Face face in solid.Faces)
                {
                    PlanarFace pf = face as PlanarFace;
                    if (null == pf) { continue; }
                    //Check if the planar face's normal is vertical.
                    if (IsVertical(pf.FaceNormal, tolerance))
                    {
                        // Further filter by the downward-pointing normal
                        // to find bottom faces.
                        if (pf.FaceNormal.Z < 0)
                        {
                            return pf;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when the element has no downward planar face; otherwise
        /// the list may be empty. Only dependents in the structural foundation category are
        /// considered, and those that are neither footing family instances nor WallFoundations are
        /// skipped.
        /// </summary>
        public static List<ContFootingWrapper> GetConnectingFoundations(this Element item)
		{
            PlanarFace pf = GetBottomFaceOfWall(item, 0.00001);
            if (pf == null) return null;

            ElementMulticategoryFilter filter
                = new ElementMulticategoryFilter(new List<ElementId> {
                new ElementId( BuiltInCategory.OST_StructuralFoundation)
                     });

          

            IList<ElementId> dependentElements = item
                  .GetDependentElements(filter);

            List <ContFootingWrapper > retVal = new List<ContFootingWrapper>();

              foreach (ElementId id in dependentElements)
                {
                ElementId foundationToCheck = id;
                Element fElement = item.Document.GetElement(foundationToCheck);

                // A dependent id that no longer resolves to an element is skipped.
                if (fElement == null) continue;

                // A footing FamilyInstance is not a WallFoundation, so the wrapper takes it as the
                // element it is.
                if(fElement is global::Autodesk.Revit.DB.FamilyInstance
                    && (fElement as global::Autodesk.Revit.DB.FamilyInstance).StructuralType == Autodesk.Revit.DB.Structure.StructuralType.Footing)
                {
                    ContFootingWrapper WrapperItem = new ContFootingWrapper(
                        item.UniqueId,
                        item as Wall,
                        fElement);
                    retVal.Add(WrapperItem);
                }
                else
                {
                    if (fElement is Autodesk.Revit.DB.WallFoundation)
                    {       
                        ContFootingWrapper WrapperItem = new ContFootingWrapper(
                                item.UniqueId,
                                item as Wall,
                                fElement as Autodesk.Revit.DB.WallFoundation);
                        retVal.Add(WrapperItem);
                    }
                }
            }

                return retVal;
        }

        #endregion
    }
}
