// Stands in for REX's content generator (REX.ContentGeneratorLT.dll): the family types and the parametric
// section description the converter gives. The section types live here, where every file that names them
// imports them from.
using System;
using System.Collections.Generic;
using REX.ContentGenerator.Geometry;

namespace REX.ContentGenerator.Families
{
    public enum ECategoryType { etCOLUMN }

    public enum ESectionType
    {
        ERectangular_Solid, ERectangular_Hollow, ECircular_Solid, ECircular_Hollow, ESemiCirc_Hollow,
        EParallelogram, ETrapezoid, EL, EI_IPE, EI_HEA, EI_HEB, ECros_RHS, ECros_Cross, EPolygon, EUser
    }

    /// <summary>A family as the content generator sees it; without a parametric section it says nothing more.</summary>
    public class REXFamilyType
    {
    }

    public class REXFamilyType_ParamSection : REXFamilyType
    {
        public REXFamilyType_ParamSection(REXSectionParamDescription parameters) => Parameters = parameters;
        public REXSectionParamDescription Parameters { get; }
    }

    /// <summary>Section dimensions in metres. For I sections h is the web height between the flanges.</summary>
    public class REXSectionParamDimensions
    {
        public double b { get; set; }
        public double d { get; set; }
        public double h { get; set; }
        public double tf { get; set; }
        public double tw { get; set; }
        public double t { get; set; }
    }

    public class REXSectionParamDescription
    {
        private const int CircleSteps = 32;

        public REXSectionParamDescription(ESectionType sectionType, REXSectionParamDimensions dimensions)
        {
            SectionType = sectionType;
            Dimensions = dimensions;
        }

        public ESectionType SectionType { get; }
        public REXSectionParamDimensions Dimensions { get; }
        /// <summary>The stand-in's family types keep one section along the member, so none is tapered.</summary>
        public REXSectionParamDimensions DimensionsEnd => Dimensions;
        public bool Tapered => false;

        /// <summary>
        /// The outline (and, with holes, the inner outline of a hollow section) drawn from the lower left
        /// corner of its bounding box; GetGeometryParams tells the offset of its centre.
        /// </summary>
        public Contour_Section GetContour(bool withHoles)
        {
            var m = Dimensions;
            double tw = m.tw > 0 ? m.tw : m.t, tf = m.tf > 0 ? m.tf : m.t;
            var shape = new List<ContourCont>();
            switch (SectionType)
            {
                case ESectionType.ECircular_Solid:
                case ESectionType.ECircular_Hollow:
                    shape.Add(Circle(m.d / 2, m.d / 2));
                    if (withHoles && SectionType == ESectionType.ECircular_Hollow)
                        shape.Add(Circle(m.d / 2, m.d / 2 - (m.t > 0 ? m.t : tw)));
                    return new Contour_Section(shape, m.d / 2, m.d / 2);
                case ESectionType.EL:
                    shape.Add(Poly(0, 0, m.b, 0, m.b, tf, tw, tf, tw, m.h, 0, m.h));
                    return new Contour_Section(shape, m.b / 2, m.h / 2);
                case ESectionType.EI_IPE:
                case ESectionType.EI_HEA:
                case ESectionType.EI_HEB:
                    double H = m.h + 2 * tf, l = (m.b - tw) / 2, r = l + tw;
                    shape.Add(Poly(0, 0, m.b, 0, m.b, tf, r, tf, r, H - tf, m.b, H - tf, m.b, H, 0, H, 0, H - tf, l, H - tf, l, tf, 0, tf));
                    return new Contour_Section(shape, m.b / 2, H / 2);
                default:
                    shape.Add(Poly(0, 0, m.b, 0, m.b, m.h, 0, m.h));
                    if (withHoles && SectionType == ESectionType.ERectangular_Hollow)
                        shape.Add(Poly(tw, tw, m.b - tw, tw, m.b - tw, m.h - tw, tw, m.h - tw));
                    return new Contour_Section(shape, m.b / 2, m.h / 2);
            }
        }

        private static ContourCont Poly(params double[] xy)
        {
            var c = new ContourCont();
            for (int i = 0; i < xy.Length; i += 2) c.Points.Add(new ContourPoint(xy[i], xy[i + 1], 0));
            return c;
        }

        private static ContourCont Circle(double centre, double radius)
        {
            var c = new ContourCont();
            for (int i = 0; i < CircleSteps; i++)
            {
                double a = 2 * Math.PI * i / CircleSteps;
                c.Points.Add(new ContourPoint(centre + radius * Math.Cos(a), centre + radius * Math.Sin(a), 0));
            }
            return c;
        }
    }
}
