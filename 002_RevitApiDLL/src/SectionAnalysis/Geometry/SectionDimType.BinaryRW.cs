using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    /// <summary>
    /// L angle drawn with its vertical leg on the left and its horizontal leg along the bottom
    /// (screen y grows downward); the fillet radii shape the outline but Draw does not check them
    /// for zero.
    /// </summary>
    public class SectionData_LAngle : SectionData
    {
        /// <summary>
        /// Leg height and width, thickness of the horizontal leg (tf) and the vertical leg (tw),
        /// root fillet r1 and toe fillet r2, all in millimetres once a constructor has run.
        /// </summary>
        private double H;
        private double B;
        private double tf;
        private double tw;
        private double r1;
        private double r2;

        /// <summary>
        /// Revit stores lengths in internal units, so every value is converted to millimetres; the
        /// shape argument goes to the base unchanged instead of being fixed to LAngle as in the
        /// other constructors.
        /// </summary>
        public SectionData_LAngle(StructuralSectionGeneralW lAngle, StructuralSectionShape shape) : base(shape)
        {
            H = UnitUtils.ConvertFromInternalUnits(lAngle.Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(lAngle.Width, UnitTypeId.Millimeters);
            tf = UnitUtils.ConvertFromInternalUnits(lAngle.FlangeThickness, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(lAngle.WebThickness, UnitTypeId.Millimeters);
            r1 = UnitUtils.ConvertFromInternalUnits(lAngle.FlangeFillet, UnitTypeId.Millimeters);
            r2 = UnitUtils.ConvertFromInternalUnits(lAngle.WebFillet, UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Preset 200 by 150 angle with 15 mm legs; the shape is fixed to LAngle.
        /// </summary>
        public SectionData_LAngle() : base(StructuralSectionShape.LAngle)
        {
            H = 200d;
            B = 150d;
            tf = 15d;
            tw = 15d;
            r1 = 15d;
            r2 = 10d;
        }

        /// <summary>
        /// Values are stored as given, so callers must pass millimetres to match the Revit
        /// constructor; nothing is validated.
        /// </summary>
        public SectionData_LAngle(double _H, double _B, double _tf, double _tw, double _r1, double _r2) : base(StructuralSectionShape.LAngle)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r1 = _r1;
            r2 = _r2;
        }

        /// <summary>
        /// The base record is written first, then the six values in the fixed order H, B, tf, tw,
        /// r1, r2, which must stay in step with GetParamNames.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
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
        /// Indices 0 to 5 mirror the write order in WriteToStream, so adding or reordering a
        /// parameter means changing both methods together.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec { Index = 0, Name = "H" });
            ret.Add(new ParamNameOrderRec { Index = 1, Name = "B" });
            ret.Add(new ParamNameOrderRec { Index = 2, Name = "tf" });
            ret.Add(new ParamNameOrderRec { Index = 3, Name = "tw" });
            ret.Add(new ParamNameOrderRec { Index = 4, Name = "r1" });
            ret.Add(new ParamNameOrderRec { Index = 5, Name = "r2" });
            return ret;
        }

        /// <summary>
        /// Traces the closed outline clockwise on screen from TopLeft, the outer top corner of the
        /// vertical leg: across its top, the r2 toe arc, down its inner face, the r1 root arc,
        /// along the horizontal leg's inner face, the second r2 toe arc, down the end face, back
        /// along the bottom and up to TopLeft.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            // The list is passed by reference and cleared first, so a reused list never keeps
            // segments from an earlier call.
            List.Clear();
            // Each dimension is scaled once to drawing units; with Ratio 0.5, for example, the
            // default 200 mm height becomes 100.
            float _tf = (float)(Ratio * tf);
            float _tw = (float)(Ratio * tw);
            float _H = (float)(Ratio * H);
            float _B = (float)(Ratio * B);
            float _R1 = (float)(Ratio * r1);
            float _R2 = (float)(Ratio * r2);
            // Centre of the upper toe arc, r2 left of the leg's inner face and r2 below its top,
            // so the arc runs from (tw - r2, 0) to (tw, r2) relative to TopLeft.
            PointF RCenter = new PointF(TopLeft.X + _tw - _R2, TopLeft.Y + _R2);
            PointF CP = new PointF(TopLeft.X, TopLeft.Y);
            PointF P = new PointF(TopLeft.X + _tw - _R2, TopLeft.Y);
            AddNextLine(ref CP, ref P, List);
            P.X = TopLeft.X + _tw;
            P.Y = TopLeft.Y + _R2;
            AddNextArc(ref CP, ref P, RCenter, List);
            // Stops r1 above the horizontal leg's inner face, where the root arc begins.
            P.Y = TopLeft.Y + _H - _tf - _R1;
            AddNextLine(ref CP, ref P, List);
            // The root arc's centre lies r1 to the right, at (tw + r1, H - tf - r1), and the arc
            // ends on the inner face at (tw + r1, H - tf).
            RCenter = P;
            RCenter.X += _R1;
            P = RCenter;
            P.Y += _R1;
            AddNextArc(ref CP, ref P, RCenter, List);
            // Stops r2 short of the leg's end so the second toe arc can round that corner.
            P.X = TopLeft.X + _B - _R2;
            AddNextLine(ref CP, ref P, List);
            // The toe arc ends on the end face r2 below the inner face; its centre is r2 to the
            // left of that point, at (B - r2, H - tf + r2).
            P.X = TopLeft.X + _B;
            P.Y = TopLeft.Y + _H - _tf + _R2;
            RCenter = P;
            RCenter.X -= _R2;
            AddNextArc(ref CP, ref P, RCenter, List);
            // The last three lines close the shape: down the end face, along the bottom to x = 0,
            // and up the outer face to TopLeft.
            P.Y = TopLeft.Y + _H;
            AddNextLine(ref CP, ref P, List);
            P.X = TopLeft.X;
            AddNextLine(ref CP, ref P, List);
            P = TopLeft;
            AddNextLine(ref CP, ref P, List);
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // A zero H or B would make Ratio infinite and a zero tf or tw would leave a leg with
            // no thickness, so nothing is drawn past the base in those cases.
            if ((H == 0d) || (B == 0d) || (tf == 0d) || (tw == 0d)) return;
            float Ratio = 1f;
            // The larger of H and B is scaled to h1 or w1, and the other value is recomputed with
            // the same Ratio so proportions are kept; with the defaults 200 and 150 and h1 = 100,
            // Ratio is 0.5 and w1 becomes 75.
            if (H > B)
            {
                Ratio = (float)(h1 / H);
                w1 = Ratio * (float)B;
            }
            else
            {
                Ratio = (float)(w1 / B);
                h1 = Ratio * (float)H;
            }
            // Centres the scaled section by placing TopLeft half the spare room in from the left
            // and top.
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush br = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> Points = new List<DrawLineGeomRec>();
            CalcPoints(TopLeft, Ratio, ref Points);            
            DrawPolygon(g, Points, br, pen);
            PointF CenterOfSection = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // tf is measured on the horizontal leg at 60% of the scaled width, from the bottom
            // edge up to its inner face; H runs along the right side, B along the bottom and tw
            // across the vertical leg at mid-height.
            DrawDimension(g, new PointF(TopLeft.X + 0.6f * w1, TopLeft.Y + (float)(Ratio * H)), new PointF(TopLeft.X + 0.6f * w1, TopLeft.Y + (float)(Ratio * (H- tf))), CenterOfSection, "tf", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterOfSection, "H", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + (float)(Ratio * H)), new PointF(TopLeft.X + w1, TopLeft.Y + (float)(Ratio * H)), CenterOfSection, "B", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + (float)(Ratio * tw), TopLeft.Y + 0.5f * h1), CenterOfSection, "tw", SzovegFont);
            PointF LabelP = new PointF();
            PointF CP = new PointF();
            DrawLineGeomRec LineRec;
            // Indices 1 and 3 match the second and fourth AddNext calls in CalcPoints, the upper
            // r2 toe arc and the r1 root arc, so reordering those calls would attach the radius
            // labels to other segments.
            LineRec = Points[1];
            CP = LineRec.CP;

            LineRec = Points[3];
            LabelP = LineRec.CP;
            // The r1 label uses the root arc record's CP and the r2 label the toe arc record's CP;
            // only the r2 call passes the extra false argument.
            DrawRadiusDimension(g, LabelP, (float)(Ratio * r1), "r1", SzovegFont, DimOrient.edoSW);
            DrawRadiusDimension(g, CP, (float)(Ratio * r2), "r2", SzovegFont, DimOrient.edoNE, false);
            // The disabled sign is drawn last so it lies over the section and its dimensions.
            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }

    }

    /// <summary>
    /// Solid round bar described only by its diameter D in millimetres.
    /// </summary>
    public class SectionData_Round : SectionData
    {
        private double D;

        /// <summary>
        /// Converts the Revit diameter from internal units to millimetres and passes the shape to
        /// the base as given.
        /// </summary>
        public SectionData_Round(StructuralSectionRound round, StructuralSectionShape shape) : base(shape)
        {
            D = UnitUtils.ConvertFromInternalUnits(round.Diameter, UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Preset 300 mm bar with the shape fixed to RoundBar.
        /// </summary>
        public SectionData_Round() : base(StructuralSectionShape.RoundBar)
        {
            D = 300d;
        }

        public SectionData_Round(double _D) : base(StructuralSectionShape.RoundBar)
        {
            D = _D;
        }

        /// <summary>
        /// Writes D after the base record, matching index 0 in GetParamNames.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, "D");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec { Index = 0, Name = "D" });
            return ret;
        }
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            float Ratio = 1f;
            // A zero D would divide by zero in Ratio, so the method stops after base.Draw.
            if (D == 0d) return;
            // The circle must fit the smaller of w1 and h1, so both are set to that value and
            // Ratio maps D onto it; w1 = 120, h1 = 90 and D = 300 give Ratio 0.3 and a 90 by 90
            // circle.
            if (w1 < h1)
            {
                Ratio = (float)(w1 / D);
                h1 = w1;
            }
            else
            {
                Ratio = (float)(h1 / D);
                w1 = h1;
            }
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush br = new SolidBrush(KitoltesSzin);
            // The fill is painted before the outline so the one-pixel contour stays visible on
            // top.
            g.FillEllipse(br, TopLeft.X, TopLeft.Y, w1, h1);
            g.DrawEllipse(pen, TopLeft.X, TopLeft.Y, w1, h1);
            PointF CenterOfSection = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // D is dimensioned along the right side of the circle's bounding square.
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterOfSection, "D", SzovegFont);
            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }
    }

    /// <summary>
    /// Rectangular hollow section with wall thickness t, inner corner radius r1 and outer corner
    /// radius r2, drawn as two nested rounded rectangles.
    /// </summary>
    public class SectionData_RectHSS : SectionData
    {
        /// <summary>
        /// Height, width, wall thickness and the inner and outer fillet radii, in millimetres.
        /// </summary>
        private double H;
        private double B;
        private double t;
        private double r1;
        private double r2;

        /// <summary>
        /// Converts each Revit value to millimetres; WallDesignThickness supplies t.
        /// </summary>
        public SectionData_RectHSS(StructuralSectionGeneralH rectHss, StructuralSectionShape shape) : base(shape)
        {
            H = UnitUtils.ConvertFromInternalUnits(rectHss.Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(rectHss.Width, UnitTypeId.Millimeters);
            t = UnitUtils.ConvertFromInternalUnits(rectHss.WallDesignThickness, UnitTypeId.Millimeters);
            r1 = UnitUtils.ConvertFromInternalUnits(rectHss.InnerFillet, UnitTypeId.Millimeters);
            r2 = UnitUtils.ConvertFromInternalUnits(rectHss.OuterFillet, UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Preset 300 by 150 section with a 10 mm wall; the shape is fixed to RectangleHSS.
        /// </summary>
        public SectionData_RectHSS() : base(StructuralSectionShape.RectangleHSS)
        {
            H = 300d;
            B = 150d;
            t = 10d;
            r1 = 15d;
            r2 = 25d;
        }

        public SectionData_RectHSS(double _H, double _B, double _t, double _r1, double _r2) : base(StructuralSectionShape.RectangleHSS)
        {
            H = _H;
            B = _B;
            t = _t;
            r1 = _r1;
            r2 = _r2;
        }

        /// <summary>
        /// The base record is written first, then H, B, t, r1 and r2 in the order GetParamNames
        /// lists them.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(t, prefix, "t");
            writer.WriteDouble(r1, prefix, "r1");
            writer.WriteDouble(r2, prefix, "r2");
        }
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec { Index = 0, Name = "H" });
            ret.Add(new ParamNameOrderRec { Index = 1, Name = "B" });
            ret.Add(new ParamNameOrderRec { Index = 2, Name = "t" });
            ret.Add(new ParamNameOrderRec { Index = 3, Name = "r1" });
            ret.Add(new ParamNameOrderRec { Index = 4, Name = "r2" });
            return ret;
        }
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // Only H and B are checked because they are the divisors for Ratio; a zero t or radius
            // still draws.
            if ((H == 0d) || (B == 0d)) return;
            float Ratio = 1f;
            // As for the L angle, the larger of H and B sets Ratio and the other side is derived
            // from it.
            if (H > B)
            {
                Ratio = (float)(h1 / H);
                w1 = Ratio * (float)B;
            }
            else
            {
                Ratio = (float)(w1 / B);
                h1 = Ratio * (float)H;
            }
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush br = new SolidBrush(KitoltesSzin);
            // The corner radii are truncated to int. With the defaults and h1 = 150, Ratio is 0.5,
            // giving a 75 by 150 outer rectangle with radius 12 (from 12.5). Inflating by -5 on
            // each side then gives a 65 by 140 inner rectangle with radius 7 (from 7.5).
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(TopLeft, new SizeF(w1, h1));
            g.FillRoundedRectangle(br, rect, (int)(Ratio * r2));
            g.DrawRoundedRectangle(pen, rect, (int)(Ratio * r2));
            // Inflating by a negative amount shrinks each side by the scaled wall, so width and
            // height each drop by twice Ratio times t.
            rect.Inflate((float)(-Ratio * t), (float)(-Ratio * t));
            // The hollow is painted white over the filled outer shape, so the fill does not show
            // inside it.
            g.FillRoundedRectangle(new SolidBrush(System.Drawing.Color.White), rect, (int)(Ratio * r1));
            g.DrawRoundedRectangle(pen, rect, (int)(Ratio * r1));
            PointF CenterOfSection = new PointF((float)(w * 0.5), (float)(h * 0.5));
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterOfSection, "H", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CenterOfSection, "B", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + h1 * 0.5f), new PointF(TopLeft.X + (float)(t * Ratio), TopLeft.Y + h1 * 0.5f), CenterOfSection, "t", SzovegFont);
            // Centre of the inner top-left fillet, inset from the corner by the scaled wall plus
            // the scaled r1 in both directions.
            PointF CP = new PointF(TopLeft.X + (float)(Ratio * t) + (float)(Ratio * r1), TopLeft.Y + (float)(Ratio * t) + (float)(Ratio * r1));
            DrawRadiusDimension(g, CP, (float)(Ratio * r1), "r1", SzovegFont, DimOrient.edoNW);
            // The same point, reflected across the vertical line through the middle of the scaled
            // width, anchors the r2 label on the right.
            MirrorToVerticalLine(ref CP, TopLeft.X + w1 * 0.5f);
            DrawRadiusDimension(g, CP, (float)(Ratio * r2), "r2", SzovegFont, DimOrient.edoNE, false);
            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }
    }

    /// <summary>
    /// Circular hollow section with outer diameter D and wall thickness t, drawn as a white disc
    /// over a filled circle.
    /// </summary>
    public class SectionData_RoundHSS : SectionData
    {
        private double D;
        private double t;

        /// <summary>
        /// Converts the diameter and wall thickness from Revit internal units to millimetres.
        /// </summary>
        public SectionData_RoundHSS(StructuralSectionRoundHSS roundHSS, StructuralSectionShape shape) : base(shape)
        {
            D = UnitUtils.ConvertFromInternalUnits(roundHSS.Diameter, UnitTypeId.Millimeters);
            t = UnitUtils.ConvertFromInternalUnits(roundHSS.WallDesignThickness, UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Preset 300 mm tube with a 10 mm wall; the shape is fixed to RoundHSS.
        /// </summary>
        public SectionData_RoundHSS() : base(StructuralSectionShape.RoundHSS)
        {
            D = 300d;
            t = 10d;
        }

        public SectionData_RoundHSS(double _D, double _t) : base(StructuralSectionShape.RoundHSS)
        {
            D = _D;
            t = _t;
        }

        /// <summary>
        /// The base record is written first, then D and t, in the order of indices 0 and 1 in
        /// GetParamNames.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, "D");
            writer.WriteDouble(t, prefix, "t");
        }
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec { Index = 0, Name = "D" });
            ret.Add(new ParamNameOrderRec { Index = 1, Name = "t" });
            return ret;
        }
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            float Ratio = 1f;
            // A zero D would divide by zero and a zero t would leave no wall, so either stops the
            // drawing.
            if ((D == 0d) || (t == 0d)) return;
            // As for the solid bar, both sides are set to the smaller of w1 and h1, and D is
            // scaled onto that value.
            if (w1 < h1)
            {
                Ratio = (float)(w1 / D);
                h1 = w1;
            }
            else
            {
                Ratio = (float)(h1 / D);
                w1 = h1;
            }
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush br = new SolidBrush(KitoltesSzin);
            g.FillEllipse(br, TopLeft.X, TopLeft.Y, w1, h1);
            g.DrawEllipse(pen, TopLeft.X, TopLeft.Y, w1, h1);
            // The inner circle is inset by Ratio times t on each side; D = 300, t = 10 and a
            // 150-wide square give Ratio 0.5, an inset of 5 and a 140-wide hole.
            g.FillEllipse(new SolidBrush(System.Drawing.Color.White), TopLeft.X + (float)(Ratio * t), TopLeft.Y + (float)(Ratio * t), w1 - (float)(2.0f * Ratio * t), h1 - (float)(2.0f * Ratio * t));
            g.DrawEllipse(pen, TopLeft.X + (float)(Ratio * t), TopLeft.Y + (float)(Ratio * t), w1 - (float)(2.0f * Ratio * t), h1 - (float)(2.0f * Ratio * t));
            PointF CenterOfSection = new PointF((float)(w * 0.5), (float)(h * 0.5));
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterOfSection, "D", SzovegFont);
            // t is dimensioned at the top centre, from the inner circle up to the outer edge.
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y + (float)(Ratio*t)), new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y), CenterOfSection, "t", SzovegFont);            
            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }

    }

    public class SectionData_IWelded : SectionData
    {
        /// <summary>
        /// Overall height, top and bottom flange widths, web thickness and top and bottom flange
        /// thicknesses, in millimetres.
        /// </summary>
        private double H;
        private double B1;
        private double B2;
        private double tw;
        private double tf1;
        private double tf2;

        /// <summary>
        /// Converts all six Revit values to millimetres.
        /// </summary>
        public SectionData_IWelded(StructuralSectionIWelded iWelded, StructuralSectionShape shape) : base(shape)
        {
            H = UnitUtils.ConvertFromInternalUnits(iWelded.Height, UnitTypeId.Millimeters);
            B1 = UnitUtils.ConvertFromInternalUnits(iWelded.TopFlangeWidth, UnitTypeId.Millimeters);
            B2 = UnitUtils.ConvertFromInternalUnits(iWelded.BottomFlangeWidth, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(iWelded.WebThickness, UnitTypeId.Millimeters);
            tf1 = UnitUtils.ConvertFromInternalUnits(iWelded.TopFlangeThickness, UnitTypeId.Millimeters);
            tf2 = UnitUtils.ConvertFromInternalUnits(iWelded.BottomFlangeThickness, UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Preset 300 mm high section with a 100 mm top flange and a 200 mm bottom flange; the
        /// shape is fixed to IWelded.
        /// </summary>
        public SectionData_IWelded() : base(StructuralSectionShape.IWelded)
        {
            H = 300d;
            B1 = 100d;
            B2 = 200d;
            tw = 8d;
            tf1 = 20d;
            tf2 = 20d;
        }

        public SectionData_IWelded(double _H, double _B1, double _B2, double _tw, double _tf1, double _tf2) : base(StructuralSectionShape.IWelded)
        {
            H = _H;
            B1 = _B1;
            B2 = _B2;
            tw = _tw;
            tf1 = _tf1;
            tf2 = _tf2;
        }

        /// <summary>
        /// Writes the six values after the base record, in the order of GetParamNames indices 0 to
        /// 5.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B1, prefix, "B1");
            writer.WriteDouble(B2, prefix, "B2");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(tf1, prefix, "tf1");
            writer.WriteDouble(tf2, prefix, "tf2");
        }
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec { Index = 0, Name = "H" });
            ret.Add(new ParamNameOrderRec { Index = 1, Name = "B1" });
            ret.Add(new ParamNameOrderRec { Index = 2, Name = "B2" });
            ret.Add(new ParamNameOrderRec { Index = 3, Name = "tw" });
            ret.Add(new ParamNameOrderRec { Index = 4, Name = "tf1" });
            ret.Add(new ParamNameOrderRec { Index = 5, Name = "tf2" });
            return ret;
        }
        /// <summary>
        /// Walks twelve edges clockwise from TopLeft, the left end of the top flange. The web is
        /// centred under the top flange at x = B1/2, and the bottom flange is centred on that same
        /// axis. So when B2 exceeds B1, the bottom flange's left end lies B2/2 - B1/2 to the left
        /// of TopLeft.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float _tw = (float)(Ratio * tw);
            float _tf1 = (float)(Ratio * tf1);
            float _tf2 = (float)(Ratio * tf2);
            float _H = (float)(Ratio * H);
            float _B1 = (float)(Ratio * B1);
            float _B2 = (float)(Ratio * B2);
            PointF prev = new PointF(TopLeft.X , TopLeft.Y);
            PointF next = new PointF(prev.X + _B1, prev.Y);
            AddNextLine(ref prev, ref next, List);
            next.Y = next.Y + _tf1;
            AddNextLine(ref prev, ref next, List);
            // Moves left from the flange's right end to the web's right face at x = B1/2 + tw/2.
            next.X = next.X - _B1 * 0.5f + _tw * 0.5f;
            AddNextLine(ref prev, ref next, List);
            next.Y = TopLeft.Y + _H - _tf2;
            AddNextLine(ref prev, ref next, List);
            // The bottom flange's right end is at x = B1/2 + B2/2, half of B2 from the web axis.
            next.X = next.X + _B2 * 0.5f - _tw * 0.5f;
            AddNextLine(ref prev, ref next, List);
            next.Y = TopLeft.Y + _H;
            AddNextLine(ref prev, ref next, List);
            // The bottom flange's left end is at x = B1/2 - B2/2.
            next.X = next.X - _B2;
            AddNextLine(ref prev, ref next, List);
            next.Y = next.Y - _tf2;
            AddNextLine(ref prev, ref next, List);
            // Back to the right, to the web's left face at x = B1/2 - tw/2.
            next.X = next.X + _B2 * 0.5f - _tw * 0.5f;            
            AddNextLine(ref prev, ref next, List);
            next.Y = TopLeft.Y + _tf1;
            AddNextLine(ref prev, ref next, List);
            // Returns to x = 0 under the top flange before closing upward to TopLeft.
            next.X = next.X - 0.5f * _B1 + 0.5f * _tw;
            AddNextLine(ref prev, ref next, List);
            next.Y = TopLeft.Y;
            AddNextLine(ref prev, ref next, List);
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // All six dimensions must be non-zero; H and the wider flange are the divisors for
            // Ratio.
            if ((H == 0d) || (B1 == 0d) || (B2 == 0d) || (tf1 == 0d) || (tf2 == 0d) || (tw == 0d)) return;
            float Ratio = 1f;
            // H competes with the wider flange to set Ratio. When H is larger, w1 becomes the
            // scaled top flange width, so TopLeft centres the top flange; the defaults with h1 =
            // 150 give Ratio 0.5 and w1 = 50.
            if (H > Math.Max(B1, B2))
            {
                Ratio = (float)(h1 / H);
                w1 = Ratio * (float)B1;
            }
            else
            {
                Ratio = (float)(w1 / Math.Max(B1, B2));
                h1 = Ratio * (float)H;
            }
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush br = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> Points = new List<DrawLineGeomRec>();
            CalcPoints(TopLeft, Ratio, ref Points);
            DrawPolygon(g, Points, br, pen);
            PointF CenterOfSection = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // w1 is reset to the scaled wider flange so the vertical dimensions line up at
            // TopLeft.X + w1; with the defaults and Ratio 0.5 this is 100.
            w1 = Ratio * (float)Math.Max(B1, B2);
            // Three stacked vertical dimensions split the height into tf2, the clear web depth H -
            // tf1 - tf2 and tf1; the overall H dimension follows at the same x with an extra
            // argument of 2.
            DrawDimension(g, new PointF(TopLeft.X + 1.0f * w1, TopLeft.Y + (float)(Ratio * H)), new PointF(TopLeft.X + 1.0f * w1, TopLeft.Y + (float)(Ratio * (H-tf2))), CenterOfSection, "tf2", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X + 1.0f * w1, TopLeft.Y + (float)(Ratio * (H - tf2))), new PointF(TopLeft.X + 1.0f * w1, TopLeft.Y + (float)(Ratio * tf1)), CenterOfSection, "H-tf1-tf2", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X + 1.0f * w1, TopLeft.Y + (float)(Ratio * tf1)), new PointF(TopLeft.X + 1.0f * w1, TopLeft.Y), CenterOfSection, "tf1", SzovegFont);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterOfSection, "H", SzovegFont, 2);
            // The flange widths and tw are centred on CenterOfSection instead of TopLeft, with B1
            // along the top edge and B2 along the bottom.
            DrawDimension(g, new PointF(CenterOfSection.X - (float)(Ratio * B1) * 0.5f, TopLeft.Y), new PointF(CenterOfSection.X + (float)(Ratio * B1) * 0.5f, TopLeft.Y), CenterOfSection, "B1", SzovegFont);
            DrawDimension(g, new PointF(CenterOfSection.X - (float)(Ratio * B2) * 0.5f, TopLeft.Y + (float)(Ratio*H)), new PointF(CenterOfSection.X + (float)(Ratio * B2) * 0.5f, TopLeft.Y + (float)(Ratio * H)), CenterOfSection, "B2", SzovegFont);
            DrawDimension(g, new PointF(CenterOfSection.X - (float)(Ratio * tw) * 0.5f, TopLeft.Y + 0.5f * h1), new PointF(CenterOfSection.X + (float)(Ratio * tw) * 0.5f, TopLeft.Y + 0.5f * h1), CenterOfSection, "tw", SzovegFont);
            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }

    }
}
