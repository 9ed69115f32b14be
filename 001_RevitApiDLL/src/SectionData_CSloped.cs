/*
 * Defines a channel-shaped section whose flanges have sloped inner faces, writes its six
 * dimensions to a stream and draws a scaled outline with dimension labels. Draw picks a scale, and
 * CalcPoints then builds the outline as a chain of lines and arcs starting at the top-left corner.
 * CalcCircleParams supplies fillet centres and tangent points for one flange in local units.
 * CalcPoints scales those points, mirrors them across the vertical centre line and later across
 * the horizontal one to get the second flange. Draw reads two arcs from that chain by position to
 * place the radius labels, so the segment order is part of the contract.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System.Drawing;
using System;

namespace RevitApiDLL
{
    public class SectionData_CSloped : SectionData
    {
        /// <summary>
        /// Dimensions in input units: tw is the web on the left, r1 rounds the web root, r2 the
        /// flange tip, and tf is the flange thickness where the sloped face crosses x = c in
        /// CalcCircleParams.
        /// </summary>
        private double H = 0.0;
        private double B = 0.0;
        private double tf = 0.0;
        private double tw = 0.0;
        private double r1 = 0.0;
        private double r2 = 0.0;

        /// <summary>
        /// Both constructors pass the same StructuralSectionShape code to the base.
        /// </summary>
        public SectionData_CSloped() : base((StructuralSectionShape)10)
        {
            H = 300.0; B = 150.0; tf = 25.0; tw = 10.0; r1 = 15.0; r2 = 15.0;
        }

        public SectionData_CSloped(double _H, double _B, double _tf, double _tw, double _r1, double _r2) : base((StructuralSectionShape)10)
        {
            H = _H; B = _B; tf = _tf; tw = _tw; r1 = _r1; r2 = _r2;
        }

        /// <summary>
        /// Base data goes first, then the six dimensions in this fixed order, which a reader of the
        /// stream has to follow.
        /// </summary>
        public override void WriteToStream(System.IO.BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r1, prefix, "r1");
            writer.WriteDouble(r2, prefix, "r2");
        }

        /// <summary>
        /// Index fixes each parameter's position and matches the order WriteToStream writes them
        /// in.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            ret.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            ret.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            ret.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            ret.Add(new ParamNameOrderRec() { Index = 4, Name = "r1" });
            ret.Add(new ParamNameOrderRec() { Index = 5, Name = "r2" });
            return ret;
        }

        /// <summary>
        /// Works in unscaled local coordinates with x = 0 at the flange tip and y = 0 at the top
        /// edge. O1 is the centre of the r2 tip fillet and M1 its tangent point on the sloped face.
        /// O2 is the centre of the r1 root fillet and M2 its tangent point. A is the length of the
        /// straight tip edge.
        /// </summary>
        private void CalcCircleParams(ref double A, ref double Beta, ref PointF O1, ref PointF M1, ref PointF O2, ref PointF M2)
        {
            double c = 0.0;

            // The test on H picks the slope angle in radians and the distance c from the tip at
            // which the face reaches thickness tf.
            if (H <= 300.0)
            {
                Beta = 0.07982998571223732;
                c = B / 2;
            }
            else
            {
                Beta = 0.04995839572194277;
                c = (B - tw) / 2;
            }
            // b is the run of the sloped face between the fillet centres and d its rise; e and f
            // are the vertical offsets from a fillet centre to the face for radii r1 and r2. With
            // the defaults, c = 75 and b = 150 - 15 - 15 - 10 = 110.
            double b = B - r1 - r2 - tw;
            double d = Math.Tan(Beta) * b;
            double e = r1 / Math.Cos(Beta);
            double f = r2 / Math.Cos(Beta);
            double D = tf;
            // The face lies f above O1 at x = r2 and rises tan(Beta) per unit, so this A puts it
            // at height tf when x = c; with the defaults A = 25 - f - tan(Beta) * 60.
            A = D - f - Math.Tan(Beta) * (c - r2);

            // O2 sits e beyond the face at its far end so its circle touches the face; M1 and M2
            // step each radius along the face normal from its centre.
            O2.X = (float)(B - tw - r1);
            O2.Y = (float)(A + f + d + e);
            O1.X = (float)r2;
            O1.Y = (float)A;
            M1.X = (float)(r2 - Math.Sin(Beta) * r2);
            M1.Y = (float)(A + Math.Cos(Beta) * r2);
            M2.X = (float)(B - tw - r1 + Math.Sin(Beta) * r1);
            M2.Y = (float)(O2.Y - Math.Cos(Beta) * r1);

            // Beta leaves this method holding a second constant chosen by the same H test, not the
            // radian value used above.
            if (H <= 300.0)
            {
                Beta = 85.426;
            }
            else
            {
                Beta = 87.138;
            }
        }

        /// <summary>
        /// Traces the closed outline clockwise from TopLeft: top edge, tip, r2 fillet, sloped face,
        /// r1 fillet, web face, then the lower flange in reverse, and finally the bottom and left
        /// edges. Each Add call continues from the current point CP, so the order of the calls is
        /// the order of the outline.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();

            float A = 0.0f, _tw = (float)(Ratio * tw), _H = (float)(Ratio * H), _B = (float)(Ratio * B), _r1 = (float)(Ratio * r1), _r2 = (float)(Ratio * r2);
            float vertMid = TopLeft.X + _B * 0.5f, horMid = TopLeft.Y + _H * 0.5f;
            double circleA = 0.0;
            double Beta = 0.0;

            PointF SP = new PointF(), O1 = new PointF(), M1 = new PointF(), O2 = new PointF(), M2 = new PointF();

            CalcCircleParams(ref circleA, ref Beta, ref O1, ref M1, ref O2, ref M2);
            // Local points are scaled by Ratio and shifted to TopLeft, then mirrored across
            // vertMid so the flange tip lands on the right edge.
            O1.X = O1.X * Ratio + TopLeft.X;
            O1.Y = O1.Y * Ratio + TopLeft.Y;
            O2.X = O2.X * Ratio + TopLeft.X;
            O2.Y = O2.Y * Ratio + TopLeft.Y;
            M1.X = M1.X * Ratio + TopLeft.X;
            M1.Y = M1.Y * Ratio + TopLeft.Y;
            M2.X = M2.X * Ratio + TopLeft.X;
            M2.Y = M2.Y * Ratio + TopLeft.Y;

            MirrorToVerticalLine(ref O1, vertMid);
            MirrorToVerticalLine(ref O2, vertMid);
            MirrorToVerticalLine(ref M1, vertMid);
            MirrorToVerticalLine(ref M2, vertMid);

            A = (float)(circleA * Ratio);

            PointF CP = new PointF(TopLeft.X, TopLeft.Y);
            SP = new PointF(TopLeft.X + _B, TopLeft.Y);
            AddNextLine(ref CP, ref SP, List);
            SP.Y = SP.Y + A;
            AddNextLine(ref CP, ref SP, List);
            SP = M1;
            AddNextArc(ref CP, ref SP, O1, List, true);
            SP = M2;
            AddNextLine(ref CP, ref SP, List);

            // The r1 fillet ends on the web's inner face at x = tw, level with its centre O2.
            SP.X = TopLeft.X + _tw;
            SP.Y = O2.Y;
            AddNextArc(ref CP, ref SP, O2, List, true);
            // Mirroring across horMid turns the upper fillet points into the lower flange's; SP
            // moves to the matching web point, so the next line runs down the web.
            MirrorToHorizontalLine(ref O1, horMid);
            MirrorToHorizontalLine(ref O2, horMid);
            MirrorToHorizontalLine(ref M1, horMid);
            MirrorToHorizontalLine(ref M2, horMid);

            MirrorToHorizontalLine(ref SP, horMid);
            AddNextLine(ref CP, ref SP, List);

            // The lower flange is traced in reverse: r1 fillet, sloped face, r2 fillet ending at
            // height H - A on the right edge.
            SP = M2;
            AddNextArc(ref CP, ref SP, O2, List, true);
            SP = M1;
            AddNextLine(ref CP, ref SP, List);
            SP.X = TopLeft.X + _B;
            SP.Y = TopLeft.Y + _H - A;
            AddNextArc(ref CP, ref SP, O1, List, true);
            SP.Y = TopLeft.Y + _H;
            AddNextLine(ref CP, ref SP, List);
            // Mirroring the bottom-right corner across vertMid gives the bottom-left corner before
            // the outline closes at TopLeft.
            MirrorToVerticalLine(ref SP, vertMid);
            AddNextLine(ref CP, ref SP, List);
            SP = TopLeft;
            AddNextLine(ref CP, ref SP, List);

        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // With any of these four at zero, only the base drawing is shown.
            if (H == 0.0 || B == 0.0 || tf == 0.0 || tw == 0.0) return;
            float _ratio = 1.0f;
            // The larger of H and B fills its box side and the other side is rescaled; e.g. H 300,
            // B 150, h1 150 gives ratio 0.5 and w1 75.
            if (H > B)
            {
                _ratio = (float)(h1 / H);
                w1 = _ratio * (float)B;
            }
            else
            {
                _ratio = (float)(w1 / B);
                h1 = _ratio * (float)H;
            }

            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));

            Pen _pen = new Pen(KonturSzin, 1.0f);
            SolidBrush _brush = new SolidBrush(KitoltesSzin);

            List<DrawLineGeomRec> List = new List<DrawLineGeomRec>();
            CalcPoints(TopLeft, _ratio, ref List);
            DrawPolygon(g, List, _brush, _pen);
            PointF CP = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // tf is dimensioned at mid-width on the top flange, H on the right edge, B along the
            // top and tw across the web at half height; CP is the centre of the w by h area.
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y + (float)(_ratio * tf)), new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y), CP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CP, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + (float)(_ratio * tw), TopLeft.Y + 0.5f * h1), CP, "tw", SzovegFont, 1);


            PointF SP = new PointF(), CP2 = new PointF();
            // Entry 2 is the arc around O1 (upper r2 fillet) and entry 6 the arc around the
            // mirrored O2 (lower r1 fillet).
            CP2 = List[2].CP;
            SP = List[6].CP;
            DrawRadiusDimension(g, SP, (float)(_ratio * r1), "r1", SzovegFont, SectionData.DimOrient.edoSW, true);
            DrawRadiusDimension(g, CP2, (float)(_ratio * r2), "r2", SzovegFont, SectionData.DimOrient.edoSE, false);
            if (!Enabled) DrawDisabledSign(g);

        }


    }
}
