using RevitApiDLL.SectionAnalysis.Utilities;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Graphics = System.Drawing.Graphics;
using Pen = System.Drawing.Pen;

using static Autodesk.Revit.DB.UnitUtils;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class SectionData_IWide : SectionData
    {
        /// <summary>
        /// Overall height, flange width, flange thickness, web thickness and fillet radius. They
        /// are millimetres when read from Revit. Draw skips the picture if any of the first four is
        /// zero, while r may be zero.
        /// </summary>
        private double H = 0;
        private double B = 0;
        private double tf = 0;
        private double tw = 0;
        private double r = 0;

        /// <summary>
        /// Copies the Revit section's values, converting each from Revit internal units to
        /// millimetres; the shape argument is handed to the base unchanged.
        /// </summary>
        public SectionData_IWide(StructuralSectionIWideFlange iWide,
            StructuralSectionShape shape) : base(shape)
        {
            H = ConvertFromInternalUnits(iWide.Height, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            B = ConvertFromInternalUnits(iWide.Width, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tf = ConvertFromInternalUnits(iWide.FlangeThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tw = ConvertFromInternalUnits(iWide.WebThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            r = ConvertFromInternalUnits(iWide.WebFillet, Autodesk.Revit.DB.UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Sample 300 by 300 section with 25 flanges, a 10 web and 25 fillets, tagged as
        /// IWideFlange.
        /// </summary>
        public SectionData_IWide() : base(StructuralSectionShape.IWideFlange)
        {
            this.H = 300;
            this.B = 300;
            this.tf = 25;
            this.tw = 10;
            this.r = 25;
        }

        /// <summary>
        /// Takes the values as given, with no unit conversion and no range checks.
        /// </summary>
        public SectionData_IWide(double _H, double _B,
                                        double _tf, double _tw,
                                        double _r) : base(StructuralSectionShape.IWideFlange)
        {
            this.H = _H;
            this.B = _B;
            this.tf = _tf;
            this.tw = _tw;
            this.r = _r;
        }
        /// <summary>
        /// Names and positions of the five parameters, in the same order WriteToStream writes them.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> result = new List<ParamNameOrderRec>();
            result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            result.Add(new ParamNameOrderRec() { Index = 4, Name = "r" });

            return result;
        }

        /// <summary>
        /// Base data goes first, then the five doubles. Changing their order or count changes the
        /// stream layout after the base part.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(this.H, prefix, "H");
            writer.WriteDouble(this.B, prefix, "B");
            writer.WriteDouble(this.tf, prefix, "tf");
            writer.WriteDouble(this.tw, prefix, "tw");
            writer.WriteDouble(this.r, prefix, "r");
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);

            // A zero B would divide by zero in the scale below. r is not tested because CalcPoints
            // skips the arcs when it is zero.
            if ((H == 0) || (B == 0) || (tf == 0) || (tw == 0))
            {
                return;
            }

            // The larger of H and B sets the scale against h1 or w1, and the other side is
            // recomputed from it so proportions are kept. Example: h1 = 200, H = 300, B = 150
            // gives ratio 0.667 and w1 = 100. With H equal to B the width branch is used. The
            // recomputed field is written back and used by every point below.
            float ratio = 1;
            if (H > B)
            {
                ratio = (float)(h1 / H);
                w1 = (float)(ratio * B);
            }
            else
            {
                ratio = (float)(w1 / B);
                h1 = (float)(ratio * H);
            }

            // Centres the scaled outline in the w by h area: with w = 400 and w1 = 100 the left
            // edge sits at 150.
            PointF TopLeft = new PointF((float)((w - w1) / 2), (float)((h - h1) / 2));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush brush = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> Points = new List<DrawLineGeomRec>();

            // CalcPoints fills Points in screen coordinates from TopLeft and ratio; DrawPolygon
            // then fills it with the KitoltesSzin brush and outlines it with the KonturSzin pen.
            CalcPoints(TopLeft, ratio, ref Points);
            DrawPolygon(g, Points, brush, pen);

            // gCenter, passed to every DrawDimension call, is the centre of the drawing area.
            // x_dim is half the scaled web thickness and y_dim the scaled flange thickness.
            PointF gCenter = new PointF((float)(w / 2), (float)(h / 2));
            float x_dim = (float)(ratio * tw / 2);
            float y_dim = (float)(ratio * tf);
            PointF StartPoint;
            PointF EndPoint;

            // The tf, H-2*tf, tf chain runs up the right edge from the bottom, each segment
            // starting where the previous one ended.
            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(ratio * tf));
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tf", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(ratio * tf));
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y + (float)(ratio * tf));
            DrawDimension(g, StartPoint, EndPoint, gCenter, "H-2*tf", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + (float)(ratio * tf));
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tf", SzovegFont, 1);

            // Overall H spans the same right edge as the chain above and is the only call here
            // passing 2 as the last argument.
            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "H", SzovegFont, 2);

            StartPoint = new PointF(TopLeft.X, TopLeft.Y);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "B", SzovegFont, 1);

            // tw spans the web at mid-height, centred on the outline's middle.
            StartPoint = new PointF(TopLeft.X + 0.5F * w1 - x_dim, TopLeft.Y + 0.5F * h1);
            EndPoint = new PointF(TopLeft.X + 0.5F * w1 + x_dim, TopLeft.Y + 0.5F * h1);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tw", SzovegFont, 1);

            // The radius label starts at the centre of the top-right fillet: half the web plus r
            // right of the middle, and tf plus r below the top.
            StartPoint = new PointF(TopLeft.X + 0.5F * w1 + x_dim + (float)(ratio * this.r), TopLeft.Y + y_dim + (float)(ratio * this.r));
            DrawRadiusDimension(g, StartPoint, (float)(ratio * r), "r", SzovegFont, DimOrient.edoNW, true);

            // Disabled sections get an extra sign drawn over the finished picture.
            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }

        /// <summary>
        /// Traces the outline counterclockwise as seen on screen: down the left half, across the
        /// bottom, up the right half and back along the top to TopLeft.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            // Clearing first lets the caller hand in a list that already holds entries.
            List.Clear();

            float tf_F = (float)(Ratio * tf);
            float tw_F = (float)(Ratio * tw);
            float H_F = (float)(Ratio * H);
            float B_F = (float)(Ratio * B);
            float r_F = (float)(Ratio * r);

            // x_part is each flange's straight underside from tip to fillet, and y_part is the
            // straight web face between fillets. So x_part + r + tw + r + x_part = B and tf + r +
            // y_part + r + tf = H. With the defaults at ratio 1: x_part = (300 - 10 - 50) / 2 =
            // 120 and y_part = 300 - 50 - 50 = 200.
            float x_part = (B_F - tw_F - (2 * r_F)) / 2;
            float y_part = H_F - (2 * tf_F) - (2 * r_F);


            // Each step sets only points1, the next vertex. The chain depends on AddNextLine and
            // AddNextArc, which take points by ref, to make each segment start where the previous
            // one ended.
            PointF points = new PointF(TopLeft.X, TopLeft.Y);
            PointF points1 = new PointF(TopLeft.X, TopLeft.Y + tf_F);
            PointF arc = new PointF();
            AddNextLine(ref points, ref points1, List);
            points1.X = points1.X + x_part;
            AddNextLine(ref points, ref points1, List);
            // A fillet moves r across and r down, with its centre r below its start point, so the
            // arc is tangent to both the flange underside and the web face. When r is 0 the arc is
            // skipped, and x_part and y_part already cover the whole corner, so the outline still
            // closes.
            if (r > 0)
            {
                arc.X = points1.X;
                points1.X = points1.X + r_F;
                points1.Y = points1.Y + r_F;
                arc.Y = points1.Y;
                AddNextArc(ref points, ref points1, arc, List, true);
            }
            points1.Y = points1.Y + y_part;
            AddNextLine(ref points, ref points1, List);
            // The lower-left fillet turns back onto the top face of the bottom flange. Its centre
            // is r left of the web face, level with the fillet's start.
            if (r > 0)
            {
                arc.Y = points1.Y;
                points1.X = points1.X - r_F;
                points1.Y = points1.Y + r_F;
                arc.X = points1.X;
                AddNextArc(ref points, ref points1, arc, List, true);
            }

            // Back out to the left tip, down the bottom flange edge, across the full width and up
            // the right tip. The right half that follows mirrors the left in reverse.
            points1.X = points1.X - x_part;
            AddNextLine(ref points, ref points1, List);
            points1.Y = points1.Y + tf_F;
            AddNextLine(ref points, ref points1, List);
            points1.X = points1.X + B_F;
            AddNextLine(ref points, ref points1, List);
            points1.Y = points1.Y - tf_F;
            AddNextLine(ref points, ref points1, List);

            points1.X = points1.X - x_part;
            AddNextLine(ref points, ref points1, List);
            if (r > 0)
            {
                arc.X = points1.X;
                points1.X = points1.X - r_F;
                points1.Y = points1.Y - r_F;
                arc.Y = points1.Y;
                AddNextArc(ref points, ref points1, arc, List, true);
            }
            points1.Y = points1.Y - y_part;
            AddNextLine(ref points, ref points1, List);
            if (r > 0)
            {
                arc.Y = points1.Y;
                points1.X = points1.X + r_F;
                points1.Y = points1.Y - r_F;
                arc.X = points1.X;
                AddNextArc(ref points, ref points1, arc, List, true);
            }
            // The final line along the top returns to TopLeft, closing the outline.
            points1.X = points1.X + x_part;
            AddNextLine(ref points, ref points1, List);
            points1.Y = points1.Y - tf_F;
            AddNextLine(ref points, ref points1, List);
            points1.X = points1.X - B_F;
            AddNextLine(ref points, ref points1, List);
        }
    }

    /// <summary>
    /// C section with parallel flanges: a web of thickness tw at the left, two flanges of width B
    /// and thickness tf reaching right, and fillets of radius r only at the two inner web-to-flange
    /// corners.
    /// </summary>
    public class SectionData_CParallel : SectionData
    {
        private double H = 0;
        private double B = 0;
        private double tf = 0;
        private double tw = 0;
        private double r = 0;

        /// <summary>
        /// Converts each Revit value from internal units to millimetres; the shape goes to the
        /// base.
        /// </summary>
        public SectionData_CParallel(StructuralSectionCParallelFlange cParallel,
            StructuralSectionShape shape) : base(shape)
        {
            H = ConvertFromInternalUnits(cParallel.Height, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            B = ConvertFromInternalUnits(cParallel.Width, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tf = ConvertFromInternalUnits(cParallel.FlangeThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tw = ConvertFromInternalUnits(cParallel.WebThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            r = ConvertFromInternalUnits(cParallel.WebFillet, Autodesk.Revit.DB.UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Sample section 300 high and 50 wide, with 15 flanges, a 10 web and 15 fillets.
        /// </summary>
        public SectionData_CParallel() : base(StructuralSectionShape.CParallel)
        {
            this.H = 300;
            this.B = 50;
            this.tf = 15;
            this.tw = 10;
            this.r = 15;
        }

        public SectionData_CParallel(double _H, double _B, double _tf,
                                                double _tw, double _r) : base(StructuralSectionShape.CParallel)
        {
            this.H = _H;
            this.B = _B;
            this.tf = _tf;
            this.tw = _tw;
            this.r = _r;
        }

        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(this.H, prefix, "H");
            writer.WriteDouble(this.B, prefix, "B");
            writer.WriteDouble(this.tf, prefix, "tf");
            writer.WriteDouble(this.tw, prefix, "tw");
            writer.WriteDouble(this.r, prefix, "r");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> result = new List<ParamNameOrderRec>();
            result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            result.Add(new ParamNameOrderRec() { Index = 4, Name = "r" });

            return result;
        }

        /// <summary>
        /// Traces the outline clockwise on screen. It runs across the top, in under the top flange,
        /// round the upper fillet, down the web face and round the lower fillet, then out to the
        /// lower tip and around the outer edges back to TopLeft.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();

            float tf_F = (float)(Ratio * tf);
            float tw_F = (float)(Ratio * tw);
            float H_F = (float)(Ratio * H);
            float B_F = (float)(Ratio * B);
            float r_F = (float)(Ratio * r);

            float x_part = (B_F - tw_F - 2 * r_F) / 2;
            float y_part = H_F - 2 * tf_F - 2 * r_F;
            // Horizontal mirror line at mid-height. The lower fillet is built by reflecting the
            // upper fillet's end point and centre across it.
            float gCenter_Y = TopLeft.Y + H_F / 2;

            PointF points = new PointF(TopLeft.X, TopLeft.Y);
            PointF points1 = new PointF(TopLeft.X + B_F, TopLeft.Y);
            PointF arc = new PointF();

            AddNextLine(ref points, ref points1, List);
            points1.Y = points1.Y + tf_F;
            AddNextLine(ref points, ref points1, List);
            // Stops r short of the web face, at TopLeft.X + tw + r, where the upper fillet starts.
            points1.X = TopLeft.X + tw_F + r_F;
            AddNextLine(ref points, ref points1, List);

            // The fillet centre lies r below that start point, and the arc ends r left of the
            // centre, on the web's inner face at TopLeft.X + tw.
            arc.X = points1.X;
            arc.Y = points1.Y + r_F;

            points1 = arc;
            points1.X = points1.X - r_F;
            AddNextArc(ref points, ref points1, arc, List, true);

            // Reflection turns the upper fillet's end and centre into the lower ones. With the
            // defaults at ratio 1 and TopLeft.Y = 0, both sit at y = 30 and move to y = 270, so
            // the next line is the straight web face.
            MirrorToHorizontalLine(ref points1, gCenter_Y);
            MirrorToHorizontalLine(ref arc, gCenter_Y);

            AddNextLine(ref points, ref points1, List);
            // The lower fillet ends r directly below its centre, on the lower flange's top face at
            // H - tf (285 in the example).
            points1.X = points1.X + r_F;
            points1.Y = arc.Y + r_F;

            AddNextArc(ref points, ref points1, arc, List, true);
            // Out to the flange tip, down its thickness to the bottom, back across to the left
            // edge, and up to TopLeft to close.
            points1.X = TopLeft.X + B_F;
            AddNextLine(ref points, ref points1, List);

            points1.Y = TopLeft.Y + H_F;
            AddNextLine(ref points, ref points1, List);
            points1.X = TopLeft.X;
            AddNextLine(ref points, ref points1, List);
            points1 = TopLeft;
            AddNextLine(ref points, ref points1, List);
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);

            if ((H == 0) || (B == 0) || (tf == 0) || (tw == 0))
            {
                return;
            }

            float ratio = 1;
            if (H > B)
            {
                ratio = (float)(h1 / H);
                w1 = (float)(ratio * B);
            }
            else
            {
                ratio = (float)(w1 / B);
                h1 = (float)(ratio * H);
            }

            PointF TopLeft = new PointF((float)((w - w1) / 2), (float)((h - h1) / 2));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush brush = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> Points = new List<DrawLineGeomRec>();

            CalcPoints(TopLeft, ratio, ref Points);
            DrawPolygon(g, Points, brush, pen);

            PointF gCenter = new PointF((float)(w / 2), (float)(h / 2));
            PointF StartPoint;
            PointF EndPoint;

            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(ratio * tf));
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tf", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(ratio * tf));
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y + (float)(ratio * tf));
            DrawDimension(g, StartPoint, EndPoint, gCenter, "H-2*tf", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + (float)(ratio * tf));
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tf", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "H", SzovegFont, 2);

            StartPoint = new PointF(TopLeft.X, TopLeft.Y);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "B", SzovegFont, 1);

            // tw is measured from the left edge at mid-height.
            StartPoint = new PointF(TopLeft.X, TopLeft.Y + 0.5F * h1);
            EndPoint = new PointF(TopLeft.X + (float)(ratio * tw), TopLeft.Y + 0.5F * h1);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tw", SzovegFont, 1);

            // The radius label starts at the upper fillet's centre, tw plus r from the left and tf
            // plus r from the top, the same centre CalcPoints used.
            StartPoint = new PointF(TopLeft.X + (float)(ratio * tw) + (float)(ratio * r), TopLeft.Y + (float)(ratio * tf) + (float)(ratio * r));
            DrawRadiusDimension(g, StartPoint, (float)(ratio * r), "r", SzovegFont, DimOrient.edoNW, true);

            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }
    }

    /// <summary>
    /// C section with sloped inner flange faces. The web of thickness tw sits at the left, and each
    /// flange has two rounded corners on its sloped inner face, sized by r1 and r2.
    /// </summary>
    public class SectionData_CSloped : SectionData
    {
        /// <summary>
        /// H, B, tf and tw as in the other shapes, plus the two corner radii. Draw skips the
        /// picture if any of the first four is zero.
        /// </summary>
        private double H = 0;
        private double B = 0;
        private double tf = 0;
        private double tw = 0;
        private double r1 = 0;
        private double r2 = 0;

        public SectionData_CSloped(StructuralSectionCSlopedFlange cSloped,
            StructuralSectionShape shape) : base(shape)
        {
            H = ConvertFromInternalUnits(cSloped.Height, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            B = ConvertFromInternalUnits(cSloped.Width, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tf = ConvertFromInternalUnits(cSloped.FlangeThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tw = ConvertFromInternalUnits(cSloped.WebThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            // r1 is the web fillet and r2 is the flange fillet as read from Revit. The drawing
            // code places r2 at the flange tip and r1 next to the web, in line with its own
            // labels.
            r1 = ConvertFromInternalUnits(cSloped.WebFillet, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            r2 = ConvertFromInternalUnits(cSloped.FlangeFillet, Autodesk.Revit.DB.UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Sample section 300 high and 150 wide, with a 25 flange, a 10 web and both radii 15.
        /// </summary>
        public SectionData_CSloped() : base(StructuralSectionShape.CSloped)
        {
            this.H = 300;
            this.B = 150;
            this.tf = 25;
            this.tw = 10;
            this.r1 = 15;
            this.r2 = 15;
        }

        public SectionData_CSloped(double _H, double _B, double _tf,
                                                double _tw, double _r1, double _r2) : base(StructuralSectionShape.CSloped)
        {
            this.H = _H;
            this.B = _B;
            this.tf = _tf;
            this.tw = _tw;
            this.r1 = _r1;
            this.r2 = _r2;

        }

        /// <summary>
        /// Six doubles follow the base data, r1 before r2, matching GetParamNames.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(this.H, prefix, "H");
            writer.WriteDouble(this.B, prefix, "B");
            writer.WriteDouble(this.tf, prefix, "tf");
            writer.WriteDouble(this.tw, prefix, "tw");
            writer.WriteDouble(this.r1, prefix, "r1");
            writer.WriteDouble(this.r2, prefix, "r2");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> result = new List<ParamNameOrderRec>();
            result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            result.Add(new ParamNameOrderRec() { Index = 4, Name = "r1" });
            result.Add(new ParamNameOrderRec() { Index = 5, Name = "r2" });

            return result;
        }

        /// <summary>
        /// Works in an unscaled local frame with the flange tip at x = 0, the top at y = 0 and the
        /// web's inner face at x = B - tw. It returns A (the depth of the tip circle's centre O1),
        /// the two centres O1 and O2, and the tangent points M1 and M2, all for the upper flange.
        /// </summary>
        private void CalcCircleParams(ref double A, ref double Beta, ref PointF O1,
                                   ref PointF M1, ref PointF O2, ref PointF M2)
        {
            // The slope angle Beta, in radians as Math.Tan needs, and e, the distance from the tip
            // where the flange depth equals tf, are chosen by height alone, with 300 as the
            // boundary.
            double e = 0;
            if (H <= 300)
            {
                Beta = 0.07982998571223732;
                e = B / 2;
            }
            else
            {
                Beta = 0.04995839572194277;
                e = (B - tw) / 2;
            }

            // b is the horizontal gap between the centres (O2.X - O1.X), and l is the face's rise
            // across it. lr1 and lr2 are the vertical offsets from the face to a centre at
            // distance r1 or r2 along its normal. With the defaults, e = 75 and b = 150 - 15 - 15
            // - 10 = 110.
            double b = B - r1 - r2 - tw;
            double l = Math.Tan(Beta) * b;
            double lr1 = r1 / Math.Cos(Beta);
            double lr2 = r2 / Math.Cos(Beta);

            double htf = tf;

            // The inner face passes depth tf at x = e and deepens toward the web with slope
            // tan(Beta), so at x = r2 it lies at tf - tan(Beta)(e - r2). O1 sits lr2 above that
            // point, inside the flange.
            A = htf - lr2 - Math.Tan(Beta) * (e - r2);

            // O2 lies r1 from the web face and lr1 below the face's depth at its x, so the
            // web-side arc is concave and its centre lies outside the flange.
            O2.X = (float)(B - tw - r1);
            O2.Y = (float)(A + lr2 + l + lr1);

            O1.X = (float)r2;
            O1.Y = (float)A;

            // M1 and M2 are where the arcs touch the sloped face: each centre is moved by its
            // radius along the face normal, (-sin, +cos) from O1 and (+sin, -cos) from O2.
            M1.X = (float)(r2 - Math.Sin(Beta) * r2);
            M1.Y = (float)(A + Math.Cos(Beta) * r2);

            M2.X = (float)(B - tw - r1 + Math.Sin(Beta) * r1);
            M2.Y = (float)(O2.Y - Math.Cos(Beta) * r1);

            // Beta is overwritten for the caller after the points are done; all the geometry above
            // used the first value.
            if (H <= 300)
            {
                Beta = 85.426;
            }
            else
            {
                Beta = 87.138;
            };
        }

        /// <summary>
        /// Traces the outline clockwise on screen. The upper flange's arcs and sloped face come
        /// from CalcCircleParams, and mirroring them across mid-height gives the lower flange.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();

            float Alfa_F = 0;
            float tw_F = (float)(Ratio * tw);
            float H_F = (float)(Ratio * H);
            float b_F = (float)(Ratio * B);
            float r1_F = (float)(Ratio * r1);
            float r2_F = (float)(Ratio * r2);
            float gCenter_x = TopLeft.X + b_F / 2;
            float gCenter_y = TopLeft.Y + H_F / 2;
            double Alfa = 0;
            double Beta = 0;
            PointF O1 = new PointF();
            PointF M1 = new PointF();
            PointF O2 = new PointF();
            PointF M2 = new PointF();
            PointF arc = new PointF();

            CalcCircleParams(ref Alfa, ref Beta, ref O1, ref M1, ref O2, ref M2);

            // Local coordinates are scaled by Ratio and shifted by TopLeft before any mirroring,
            // so they share the screen frame of gCenter_x and gCenter_y.
            O1.X = (float)(O1.X * Ratio + TopLeft.X);
            O1.Y = (float)(O1.Y * Ratio + TopLeft.Y);
            O2.X = (float)(O2.X * Ratio + TopLeft.X);
            O2.Y = (float)(O2.Y * Ratio + TopLeft.Y);
            M1.X = (float)(M1.X * Ratio + TopLeft.X);
            M1.Y = (float)(M1.Y * Ratio + TopLeft.Y);
            M2.X = (float)(M2.X * Ratio + TopLeft.X);
            M2.Y = (float)(M2.Y * Ratio + TopLeft.Y);

            // The local frame has the tip at x = 0 and the web on the right. Reflecting across the
            // vertical centre puts the web at the left, matching the web face at TopLeft.X + tw_F
            // used below.
            MirrorToVerticalLine(ref O1, gCenter_x);
            MirrorToVerticalLine(ref O2, gCenter_x);
            MirrorToVerticalLine(ref M1, gCenter_x);
            MirrorToVerticalLine(ref M2, gCenter_x);

            // Alfa_F is O1's scaled depth. The tip's vertical edge runs straight down to it, where
            // the tip arc starts, level with its centre.
            Alfa_F = (float)(Alfa * Ratio);

            PointF points = new PointF(TopLeft.X, TopLeft.Y);
            PointF points1 = new PointF(TopLeft.X + b_F, TopLeft.Y);

            AddNextLine(ref points, ref points1, List);

            points1.Y = points1.Y + Alfa_F;
            AddNextLine(ref points, ref points1, List);

            // Round the tip about O1 to M1, along the sloped face to M2, then round the web-side
            // corner about O2 to the web face at O2's depth.
            points1 = M1;
            arc = O1;
            AddNextArc(ref points, ref points1, arc, List, true);
            points1 = M2;
            AddNextLine(ref points, ref points1, List);
            points1.X = TopLeft.X + tw_F;
            points1.Y = O2.Y;
            arc = O2;
            AddNextArc(ref points, ref points1, arc, List, true);

            // Reflecting every key point across mid-height gives the lower flange; points1, now on
            // the web face, becomes the end of the straight web segment.
            MirrorToHorizontalLine(ref O1, gCenter_y);
            MirrorToHorizontalLine(ref O2, gCenter_y);
            MirrorToHorizontalLine(ref M1, gCenter_y);
            MirrorToHorizontalLine(ref M2, gCenter_y);
            MirrorToHorizontalLine(ref points1, gCenter_y);

            AddNextLine(ref points, ref points1, List);
            // The lower flange is walked in reverse: web-side arc to M2, sloped face to M1, then
            // the tip arc to the right edge at H_F - Alfa_F.
            points1 = M2;
            arc = O2;
            AddNextArc(ref points, ref points1, arc, List, true);
            points1 = M1;
            AddNextLine(ref points, ref points1, List);
            points1.X = TopLeft.X + b_F;
            points1.Y = TopLeft.Y + H_F - Alfa_F;
            arc = O1;
            AddNextArc(ref points, ref points1, arc, List, true);
            points1.Y = TopLeft.Y + H_F;
            AddNextLine(ref points, ref points1, List);

            // Reflecting the bottom-right corner across the vertical centre gives the bottom-left
            // corner. The last line then climbs the web's outer face to TopLeft.
            MirrorToVerticalLine(ref points1, gCenter_x);
            AddNextLine(ref points, ref points1, List);

            points1 = TopLeft;

            AddNextLine(ref points, ref points1, List);
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);

            if ((H == 0) || (B == 0) || (tf == 0) || (tw == 0))
            {
                return;
            }

            float ratio = 1;
            if (H > B)
            {
                ratio = (float)(h1 / H);
                w1 = (float)(ratio * B);
            }
            else
            {
                ratio = (float)(w1 / B);
                h1 = (float)(ratio * H);
            }

            PointF TopLeft = new PointF((float)((w - w1) / 2), (float)((h - h1) / 2));
            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush brush = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> Points = new List<DrawLineGeomRec>();

            CalcPoints(TopLeft, ratio, ref Points);
            DrawPolygon(g, Points, brush, pen);

            PointF gCenter = new PointF((float)(w / 2), (float)(h / 2));
            PointF StartPoint;
            PointF EndPoint;

            // tf is marked at mid-width from the top. For heights up to 300, e is B/2, so this is
            // where CalcCircleParams makes the flange depth equal tf.
            StartPoint = new PointF(TopLeft.X + 0.5F * w1, TopLeft.Y + (float)(ratio * tf));
            EndPoint = new PointF(TopLeft.X + 0.5F * w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tf", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X + w1, TopLeft.Y + h1);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "H", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X, TopLeft.Y);
            EndPoint = new PointF(TopLeft.X + w1, TopLeft.Y);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "B", SzovegFont, 1);

            StartPoint = new PointF(TopLeft.X, TopLeft.Y + 0.5F * h1);
            EndPoint = new PointF(TopLeft.X + (float)(ratio * tw), TopLeft.Y + 0.5F * h1);
            DrawDimension(g, StartPoint, EndPoint, gCenter, "tw", SzovegFont, 1);

            PointF StartPoint_r1 = new PointF();
            PointF StartPoint_r2 = new PointF();

            // Counting one entry per AddNextLine or AddNextArc call in CalcPoints, index 2 is the
            // upper arc around O1 and index 6 the lower arc around the mirrored O2; their CP
            // values anchor the two radius labels.
            StartPoint_r2 = Points[2].CP;
            StartPoint_r1 = Points[6].CP;

            DrawRadiusDimension(g, StartPoint_r1, (float)(ratio * r1), "r1", SzovegFont, DimOrient.edoSW, true);

            DrawRadiusDimension(g, StartPoint_r2, (float)(ratio * r2), "r2", SzovegFont, DimOrient.edoSE, false);

            if (!Enabled)
            {
                DrawDisabledSign(g);
            }
        }
    }

}
