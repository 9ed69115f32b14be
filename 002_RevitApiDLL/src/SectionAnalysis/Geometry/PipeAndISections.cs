/*
 * Converts Revit steel section parameters for a round pipe, a parallel-flange I-beam and a
 * sloped-flange I-beam into millimetre values, stores them, writes them to a binary stream and
 * draws a dimensioned preview of each profile. Each class can be built from a Revit section
 * object, from built-in defaults or from explicit numbers. Draw calls the base Draw first, then
 * scales the profile to fit the base's drawing box and centres it. The two I-shapes build their
 * outline as a list of line and arc records in CalcPoints, which DrawPolygon then fills and
 * strokes. Draw then places dimension labels on that outline.
 */
using RevitApiDLL.SectionAnalysis.Utilities;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.DB;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;


namespace RevitApiDLL.SectionAnalysis.Geometry
{
    /// <summary>
    /// Hollow circular section described only by outer diameter D and wall thickness t, both in
    /// millimetres.
    /// </summary>
    public class SectionData_Pipe : SectionData
    {
        private double D;
        private double t;

        /// <summary>
        /// Reads the diameter and the wall design thickness from the same Revit object through two
        /// different base types, converting each from Revit internal units to millimetres.
        /// </summary>
        public SectionData_Pipe(StructuralSectionPipeStandard pipeStandard, StructuralSectionShape shape)
            : base(shape)
        {
            D = UnitUtils.ConvertFromInternalUnits(((StructuralSectionRound)pipeStandard).Diameter, UnitTypeId.Millimeters);
            t = UnitUtils.ConvertFromInternalUnits(((StructuralSectionGeneralR)pipeStandard).WallDesignThickness, UnitTypeId.Millimeters);
        }

        /// <summary>
        /// The default pipe is 300 mm across with a 10 mm wall.
        /// </summary>
        public SectionData_Pipe() : base(StructuralSectionShape.PipeStandard)
        {
            D = 300.0;
            t = 10.0;
        }

        public SectionData_Pipe(double _D, double _t)
            : base(StructuralSectionShape.PipeStandard)
        {
            D = _D;
            t = _t;
        }

        /// <summary>
        /// The base record is written before D and t, and D comes before t; a reader of this stream
        /// has to read the values in that same order.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, "D");
            writer.WriteDouble(t, prefix, "t");
        }

        /// <summary>
        /// Index gives each parameter name's position, matching the order in which WriteToStream
        /// writes the values.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "D" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "t" });
            return Result;
        }

        /// <summary>
        /// A pipe is always round, so the drawing box is made square on its shorter side and D is
        /// scaled into it.
        /// </summary>
        public override void Draw(Graphics g, Boolean Enabled)
        {
            base.Draw(g, Enabled);
            float Ratio = 1;
            // With a zero diameter or wall the method returns after base.Draw, so nothing of the
            // pipe is drawn and the disabled sign is not drawn either.
            if ((D == 0) || (t == 0))
                return;
            // Calculate the drawing scale factor
            if (w1 < h1)
            {
                // If the box is narrower than it is tall, the width sets the scale and the height
                // is cut to match. For example, w1 = 200 and h1 = 150 give Ratio = 150 / 300 = 0.5
                // for the default pipe, and w1 becomes 150.
                Ratio = (float)(w1 / D);
                h1 = w1;
            }
            else
            {
                Ratio = (float)(h1 / D);
                w1 = h1;
            }
            // Calculate top left point of section geometric
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen aPen = new Pen(KonturSzin, 1);
            SolidBrush aBrush = new SolidBrush(KitoltesSzin);
            // The full disc is filled with the fill colour first. The white inner disc drawn next
            // covers its middle, so only the ring of the wall stays coloured.
            g.FillEllipse(aBrush, TopLeft.X, TopLeft.Y, w1, h1);
            g.DrawEllipse(aPen, TopLeft.X, TopLeft.Y, w1, h1);
            // The inner disc is inset by the scaled wall on every side. With Ratio 0.5 and t = 10
            // it starts 5 px in and is 150 - 10 = 140 px across.
            g.FillEllipse(new SolidBrush(System.Drawing.Color.White), TopLeft.X + (float)(Ratio * t), TopLeft.Y + (float)(Ratio * t), w1 - (float)(2.0f * Ratio * t), h1 - (float)(2 * Ratio * t));
            g.DrawEllipse(aPen, TopLeft.X + (float)(Ratio * t), TopLeft.Y + (float)(Ratio * t), w1 - (float)(2.0f * Ratio * t), h1 - (float)(2 * Ratio * t));
            PointF CenterP = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // D is dimensioned along the right edge of the bounding square, from bottom to top.
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterP, "D", SzovegFont, 1);
            // The t dimension spans the wall at the top of the circle, from the inner edge up to
            // the outer edge.
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y + (float)(Ratio * t)), new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y), CenterP, "t", SzovegFont, 1);
            if (!Enabled)
                DrawDisabledSign(g);
        }
    }

    /// <summary>
    /// I-section with parallel flanges: height H, width B, flange thickness tf, web thickness tw
    /// and web-to-flange fillet radius r, all in millimetres.
    /// </summary>
    public class SectionData_IParallel : SectionData
    {
        private double H;
        private double B;
        private double tf;
        private double tw;
        private double r;

        /// <summary>
        /// Height and width come from the rectangular base of the Revit section, and the
        /// thicknesses and fillet come from its hot-rolled base. All of them are converted to
        /// millimetres.
        /// </summary>
        public SectionData_IParallel(StructuralSectionIParallelFlange iParallel, StructuralSectionShape shape)
            : base(shape)
        {
            H = UnitUtils.ConvertFromInternalUnits(((StructuralSectionRectangular)iParallel).Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(((StructuralSectionRectangular)iParallel).Width, UnitTypeId.Millimeters);
            tf = UnitUtils.ConvertFromInternalUnits(((StructuralSectionHotRolled)iParallel).FlangeThickness, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(((StructuralSectionHotRolled)iParallel).WebThickness, UnitTypeId.Millimeters);
            r = UnitUtils.ConvertFromInternalUnits(((StructuralSectionHotRolled)iParallel).WebFillet, UnitTypeId.Millimeters);
        }

        public SectionData_IParallel() : base(StructuralSectionShape.IParallelFlange)
        {
            H = 300.0;
            B = 80.0;
            tf = 20.0;
            tw = 10.0;
            r = 15.0;
        }

        /// <summary>
        /// The values are stored unchecked. CalcPoints assumes that B is at least tw + 2r and H at
        /// least 2tf + 2r; otherwise the straight flange and web pieces get negative lengths.
        /// </summary>
        public SectionData_IParallel(double _H, double _B, double _tf, double _tw, double _r)
            : base(StructuralSectionShape.IParallelFlange)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r = _r;
        }

        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r, prefix, "r");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            Result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            Result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            Result.Add(new ParamNameOrderRec() { Index = 4, Name = "r" });
            return Result;
        }

        /// <summary>
        /// H, B, tf and tw must be non-zero to draw the profile, but r may be zero; CalcPoints then
        /// leaves out the fillet arcs.
        /// </summary>
        public override void Draw(Graphics g, Boolean Enabled)
        {
            base.Draw(g, Enabled);
            if ((H == 0) || (B == 0) || (tf == 0) || (tw == 0))
                return;
            // Calculate the drawing scale factor
            float Ratio = 1;
            if (H > B)
            {
                // The larger of H and B sets the scale, and the other box side is shrunk to keep
                // the proportions. With h1 = 200 and the default H = 300, B = 80, Ratio is about
                // 0.667 and w1 becomes about 53.3.
                Ratio = (float)(h1 / H);
                w1 = (float)(Ratio * B);
            }
            else
            {
                Ratio = (float)(w1 / B);
                h1 = (float)(Ratio * H);
            }
            // Calculate top left point of section geometric
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen aPen = new Pen(KonturSzin, 1);
            SolidBrush aBrush = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> SectionPoints = new List<DrawLineGeomRec>();
            // CalcPoints needs TopLeft and Ratio from the fitting step above, because it returns
            // outline points that are already in screen coordinates.
            CalcPoints(TopLeft, Ratio, ref SectionPoints);
            DrawPolygon(g, SectionPoints, aBrush, aPen);
            // Draw dimensions
            PointF CenterP = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // Three stacked dimensions on the right edge split the height into bottom flange,
            // clear web height and top flange. The full height H is drawn with offset level 2 so
            // it sits outside them.
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y + h1 - Ratio * (float)tf), CenterP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1 - Ratio * (float)tf), new PointF(TopLeft.X + w1, TopLeft.Y + Ratio * (float)tf), CenterP, "H-2*tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + Ratio * (float)tf), new PointF(TopLeft.X + w1, TopLeft.Y), CenterP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterP, "H", SzovegFont, 2);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CenterP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1 - 0.5f * Ratio * (float)tw, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + 0.5f * w1 + 0.5f * Ratio * (float)tw, TopLeft.Y + 0.5f * h1), CenterP, "tw", SzovegFont, 1);
            // The radius label sits at the centre of the fillet to the right of the web under the
            // top flange. That point lies half the web plus r to the right of the centre line, and
            // tf plus r below the top.
            DrawRadiusDimension(g, new PointF(TopLeft.X + 0.5f * w1 + 0.5f * Ratio * (float)tw + Ratio * (float)r, TopLeft.Y + Ratio * (float)tf + Ratio * (float)r), Ratio * (float)r, "r", SzovegFont, DimOrient.edoNW, true);
            if (!Enabled)
                DrawDisabledSign(g);
        }

        /// <summary>
        /// Traces the closed outline from the top-left corner: down the left flange tip, along the
        /// underside of the top flange, round the fillet, down the left web face and on to the
        /// bottom flange. It then crosses the bottom, comes back up the right side and ends on the
        /// top edge. P1 is moved step by step to each next vertex.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float tf1 = (float)(Ratio * tf);
            float tw1 = (float)(Ratio * tw);
            float H1 = (float)(Ratio * H);
            float B1 = (float)(Ratio * B);
            float r1 = (float)(Ratio * r);
            // r2 is the straight part of the flange underside on one side of the web. With the
            // defaults at Ratio 0.5, B1 = 40, tw1 = 5 and r1 = 7.5, which gives r2 = (40 - 5 - 15)
            // / 2 = 10, so 10 + 7.5 + 5 + 7.5 + 10 = 40 closes the width.
            float r2 = (B1 - tw1 - 2.0f * r1) * 0.5f;
            // h2 is the straight web face between the two fillets. With the same defaults, H1 =
            // 150 and tf1 = 10, which gives 150 - 20 - 15 = 115.
            float h2 = H1 - 2.0f * tf1 - 2.0f * r1;
            PointF P0 = new PointF(TopLeft.X, TopLeft.Y);
            PointF P1 = new PointF(TopLeft.X, TopLeft.Y + tf1);
            PointF CP = new PointF();

            AddNextLine(ref P0, ref P1, List);
            P1.X = P1.X + r2;
            AddNextLine(ref P0, ref P1, List);
            // For this concave fillet the centre stays below the start point, at the same X and at
            // the Y of the end point, which is r1 further right and r1 lower. When r is zero the
            // arc is skipped, and because r1 is then zero as well, the lines still meet.
            if (r > 0)
            {
                CP.X = P1.X;
                P1.X = P1.X + r1;
                P1.Y = P1.Y + r1;
                CP.Y = P1.Y;
                AddNextArc(ref P0, ref P1, CP, List, true);
            }
            P1.Y = P1.Y + h2;
            AddNextLine(ref P0, ref P1, List);
            if (r > 0)
            {
                CP.Y = P1.Y;
                P1.X = P1.X - r1;
                P1.Y = P1.Y + r1;
                CP.X = P1.X;
                AddNextArc(ref P0, ref P1, CP, List, true);
            }
            P1.X = P1.X - r2;
            AddNextLine(ref P0, ref P1, List);
            // After the fillet and the flange underside, the pen drops by tf1 to the bottom edge,
            // crosses the full width B1 and climbs the right flange tip. The right side then
            // mirrors the left in reverse order.
            P1.Y = P1.Y + tf1;
            AddNextLine(ref P0, ref P1, List);
            P1.X = P1.X + B1;
            AddNextLine(ref P0, ref P1, List);
            P1.Y = P1.Y - tf1;
            AddNextLine(ref P0, ref P1, List);
            P1.X = P1.X - r2;
            AddNextLine(ref P0, ref P1, List);
            if (r > 0)
            {
                CP.X = P1.X;
                P1.X = P1.X - r1;
                P1.Y = P1.Y - r1;
                CP.Y = P1.Y;
                AddNextArc(ref P0, ref P1, CP, List, true);
            }
            P1.Y = P1.Y - h2;
            AddNextLine(ref P0, ref P1, List);
            if (r > 0)
            {
                CP.Y = P1.Y;
                P1.X = P1.X + r1;
                P1.Y = P1.Y - r1;
                CP.X = P1.X;
                AddNextArc(ref P0, ref P1, CP, List, true);
            }
            P1.X = P1.X + r2;
            AddNextLine(ref P0, ref P1, List);
            P1.Y = P1.Y - tf1;
            AddNextLine(ref P0, ref P1, List);
            P1.X = P1.X - B1;
            AddNextLine(ref P0, ref P1, List);
        }
    }

    /// <summary>
    /// I-section with sloped inner flange faces: H, B, tf and tw, plus r1 for the web fillet and r2
    /// for the rounding at the flange tip, all in millimetres.
    /// </summary>
    public class SectionData_ISloped : SectionData
    {
        private double H;
        private double B;
        private double tf;
        private double tw;
        private double r1;
        private double r2;

        public SectionData_ISloped(StructuralSectionISlopedFlange iSloped, StructuralSectionShape shape)
            : base(shape)
        {
            H = UnitUtils.ConvertFromInternalUnits(((StructuralSectionRectangular)iSloped).Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(((StructuralSectionRectangular)iSloped).Width, UnitTypeId.Millimeters);
            tf = UnitUtils.ConvertFromInternalUnits(((StructuralSectionHotRolled)iSloped).FlangeThickness, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(((StructuralSectionHotRolled)iSloped).WebThickness, UnitTypeId.Millimeters);
            r1 = UnitUtils.ConvertFromInternalUnits(((StructuralSectionHotRolled)iSloped).WebFillet, UnitTypeId.Millimeters);
            r2 = UnitUtils.ConvertFromInternalUnits(((StructuralSectionGeneralI)iSloped).FlangeFillet, UnitTypeId.Millimeters);
        }

        public SectionData_ISloped() : base(StructuralSectionShape.ISlopedFlange)
        {
            H = 300.0;
            B = 150.0;
            tf = 25.0;
            tw = 10.0;
            r1 = 15.0;
            r2 = 15.0;
        }

        public SectionData_ISloped(double _H, double _B, double _tf, double _tw, double _r1, double _r2)
            : base(StructuralSectionShape.ISlopedFlange)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r1 = _r1;
            r2 = _r2;
        }

        /// <summary>
        /// The names are in the same order that WriteToStream uses for the values.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            Result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            Result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            Result.Add(new ParamNameOrderRec() { Index = 4, Name = "r1" });
            Result.Add(new ParamNameOrderRec() { Index = 5, Name = "r2" });
            return Result;
        }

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
        /// Works out, in unscaled millimetres for the upper-left quarter of the section (origin at
        /// the top-left corner, Y down), where the two fillet circles sit on the sloped flange
        /// underside. O1 and M1 are the centre and the slope tangent point of the tip fillet r2; O2
        /// and M2 are the centre and the slope tangent point of the web fillet r1. A is the flange
        /// thickness at the outer tip.
        /// </summary>
        private void CalcCircleParams(ref double A, ref double Beta, ref PointF O1, ref PointF M1, ref PointF O2, ref PointF M2)
        {
            Beta = 13.909594148207133E-02;
            // B_2 is a quarter of the width, so 2 * B_2 is the centre line. With the default B =
            // 150, B_2 is 37.5 and the centre line is at 75.
            double B_2 = B / 4.0;
            double c2 = tf;
            double r2t = r2;
            double r1t = r1;
            // The slope angle Beta is used through its cosine and tangent. A starts from tf and
            // subtracts the drop of the sloped face between the tip fillet and the point B/4 from
            // the edge, which shows that tf is taken at a quarter of the width.
            A = c2 - r2t / Math.Cos(Beta) - Math.Tan(Beta) * (B_2 - r2t);
            double a21 = 0.0; double a22 = 0.0; double a2 = 0.0;
            a21 = r2t / Math.Cos(Beta);
            a22 = Math.Tan(Beta) * (2 * B_2 - r1t - r2t - 0.5 * tw);
            a2 = r1t / Math.Cos(Beta);
            // The tip fillet centre lies r2 in from the outer edge at depth A. The web fillet
            // centre lies r1 and half the web short of the centre line; with the defaults that is
            // 75 - 15 - 5 = 55.
            O1.X = (float)r2t;
            O1.Y = (float)A;
            O2.X = (float)(2 * B_2 - r1t - tw * 0.5);
            O2.Y = (float)(A + a21 + a22 + a2);
            // Each tangent point is offset from its circle centre by the radius along the normal
            // of the slope. It lies up and to the left for the tip fillet, and down and to the
            // right for the web fillet.
            M1.X = (float)(r2t - Math.Sin(Beta) * r2t);
            M1.Y = (float)(A + Math.Cos(Beta) * r2t);
            M2.X = (float)(2 * B_2 - r1t - tw * 0.5 + Math.Sin(Beta) * r1t);
            M2.Y = (float)(A + a21 + a22 + a2 - Math.Cos(Beta) * r1t);
            Beta = 82.03;
        }

        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float A = 0;
            float tw1 = (float)(Ratio * tw);
            float H1 = (float)(Ratio * H);
            float B1 = (float)(Ratio * B);
            float r11 = (float)(Ratio * r1);
            float r21 = (float)(Ratio * r2);
            float Pos1X = TopLeft.X + B1 * 0.5f;
            float Pos1Y = TopLeft.Y + H1 * 0.5f;
            // Calculate the needed params
            double Beta_5 = 0; double Alfa_5 = 0;
            PointF O1; PointF P1; PointF O2; PointF P2;
            O1 = new PointF(); P1 = new PointF(); O2 = new PointF(); P2 = new PointF();
            // The tangent points come back crossed: P2 receives M1, the tip fillet point, and P1
            // receives M2, the web fillet point. The code below relies on this pairing.
            CalcCircleParams(ref Alfa_5, ref Beta_5, ref O1, ref P2, ref O2, ref P1);
            // The quarter-section points are scaled and moved into screen coordinates so they line
            // up with TopLeft and the scaled sizes.
            O1.X = O1.X * Ratio + TopLeft.X;
            O1.Y = O1.Y * Ratio + TopLeft.Y;
            O2.X = O2.X * Ratio + TopLeft.X;
            O2.Y = O2.Y * Ratio + TopLeft.Y;
            P1.X = P1.X * Ratio + TopLeft.X;
            P1.Y = P1.Y * Ratio + TopLeft.Y;
            P2.X = P2.X * Ratio + TopLeft.X;
            P2.Y = P2.Y * Ratio + TopLeft.Y;
            // A, the flange tip thickness, is scaled the same way, because it is used directly as
            // a vertical offset from the top and bottom edges.
            A = (float)(Alfa_5 * Ratio);
            PointF P0 = new PointF(TopLeft.X, TopLeft.Y);
            // The trace starts along the top edge to the top-right corner and then goes down the
            // right flange tip by A.
            PointF P1v = new PointF(TopLeft.X + B1, TopLeft.Y);
            AddNextLine(ref P0, ref P1v, List);
            P1v.Y = P1v.Y + A;
            AddNextLine(ref P0, ref P1v, List);
            // The circle points are computed for the left half. Mirroring them about the vertical
            // centre line moves them to the upper-right quarter before the right side is traced.
            MirrorToVerticalLine(ref O1, Pos1X);
            MirrorToVerticalLine(ref O2, Pos1X);
            MirrorToVerticalLine(ref P1, Pos1X);
            MirrorToVerticalLine(ref P2, Pos1X);
            // Tip fillet around O1 to the slope, then the sloped underside to the web fillet
            // tangent point. The web fillet around O2 ends on the right web face, at the height of
            // its centre.
            P1v = P2;
            PointF O1v = O1;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            P1v = P1;
            AddNextLine(ref P0, ref P1v, List);
            P1v.X = TopLeft.X + B1 * 0.5f + tw1 * 0.5f;
            P1v.Y = O2.Y;
            O1v = O2;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            // Mirroring about the horizontal centre line carries every circle point, and the
            // current web point, to the lower-right quarter, so the next line runs straight down
            // the web face.
            MirrorToHorizontalLine(ref O1, Pos1Y);
            MirrorToHorizontalLine(ref O2, Pos1Y);
            MirrorToHorizontalLine(ref P1, Pos1Y);
            MirrorToHorizontalLine(ref P2, Pos1Y);
            MirrorToHorizontalLine(ref P1v, Pos1Y);
            AddNextLine(ref P0, ref P1v, List);
            P1v = P1;
            O1v = O2;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            P1v = P2;
            AddNextLine(ref P0, ref P1v, List);
            P1v.X = TopLeft.X + B1;
            P1v.Y = TopLeft.Y + H1 - A;
            O1v = O1;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            P1v.Y = TopLeft.Y + H1;
            AddNextLine(ref P0, ref P1v, List);
            // The bottom-right corner is mirrored to the bottom-left corner to draw the bottom
            // edge.
            MirrorToVerticalLine(ref P1v, Pos1X);
            AddNextLine(ref P0, ref P1v, List);
            // The points are mirrored back to the left half, which is now the lower-left quarter
            // because they are still flipped. The left side is then traced upward in reverse order
            // and mirrored once more to the upper-left quarter.
            MirrorToVerticalLine(ref O1, Pos1X);
            MirrorToVerticalLine(ref O2, Pos1X);
            MirrorToVerticalLine(ref P1, Pos1X);
            MirrorToVerticalLine(ref P2, Pos1X);
            AddNextLine(ref P0, ref P1v, List);
            P1v.Y = TopLeft.Y + H1 - A;
            AddNextLine(ref P0, ref P1v, List);
            P1v = P2;
            O1v = O1;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            P1v = P1;
            AddNextLine(ref P0, ref P1v, List);
            O1v = O2;
            P1v.X = TopLeft.X + B1 * 0.5f - tw1 * 0.5f;
            P1v.Y = O1v.Y;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            MirrorToHorizontalLine(ref O1, Pos1Y);
            MirrorToHorizontalLine(ref O2, Pos1Y);
            MirrorToHorizontalLine(ref P1, Pos1Y);
            MirrorToHorizontalLine(ref P2, Pos1Y);
            MirrorToHorizontalLine(ref P1v, Pos1Y);
            AddNextLine(ref P0, ref P1v, List);
            P1v = P1;
            O1v = O2;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            P1v = P2;
            AddNextLine(ref P0, ref P1v, List);
            O1v = O1;
            P1v.X = TopLeft.X;
            P1v.Y = O1v.Y;
            AddNextArc(ref P0, ref P1v, O1v, List, true);
            // The outline closes back at the top-left corner, where it started.
            P1v = TopLeft;
            AddNextLine(ref P0, ref P1v, List);
        }

        /// <summary>
        /// The scale is fitted the same way as for the parallel-flange section, and the outline
        /// comes from CalcPoints. The fillet radius labels reuse circle centres stored in that
        /// outline.
        /// </summary>
        public override void Draw(Graphics g, Boolean Enabled)
        {
            base.Draw(g, Enabled);
            if ((H == 0) || (B == 0) || (tf == 0) || (tw == 0))
                return;
            // Calculate the drawing scale factor
            float Ratio = 1;
            if (H > B)
            {
                Ratio = (float)(h1 / H);
                w1 = (float)(Ratio * B);
            }
            else
            {
                Ratio = (float)(w1 / B);
                h1 = (float)(Ratio * H);
            }
            // Calculate top left point of section geometric
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen aPen = new Pen(KonturSzin, 1);
            SolidBrush aBrush = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> SectionPoints = new List<DrawLineGeomRec>();
            CalcPoints(TopLeft, Ratio, ref SectionPoints);
            DrawPolygon(g, SectionPoints, aBrush, aPen);
            // Draw dimensions
            PointF CenterP = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // The tf dimension is drawn at three quarters of the width, which is B/4 from the
            // right edge, where CalcCircleParams takes tf to apply.
            DrawDimension(g, new PointF(TopLeft.X + 0.75f * w1, TopLeft.Y + Ratio * (float)tf), new PointF(TopLeft.X + 0.75f * w1, TopLeft.Y), CenterP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CenterP, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CenterP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1 - 0.5f * Ratio * (float)tw, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + 0.5f * w1 + 0.5f * Ratio * (float)tw, TopLeft.Y + 0.5f * h1), CenterP, "tw", SzovegFont, 1);
            PointF P0; PointF P1;
            P0 = new PointF(); P1 = new PointF();
            // With one record per AddNextLine or AddNextArc call in CalcPoints, counted from zero,
            // entry 17 is the web fillet arc and entry 19 is the tip fillet arc on the upper left.
            // Adding or removing any call before them in CalcPoints shifts these indices.
            P1 = SectionPoints[17].CP; P0 = SectionPoints[19].CP;
            DrawRadiusDimension(g, P0, Ratio * (float)r2, "r2", SzovegFont, DimOrient.edoSW, false);
            DrawRadiusDimension(g, P1, Ratio * (float)r1, "r1", SzovegFont, DimOrient.edoNE, true);
            // Add sign 'Disabled' if disabled
            if (!Enabled)
                DrawDisabledSign(g);
        }
    }

}
