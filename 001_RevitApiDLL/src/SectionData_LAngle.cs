/*
 * Defines an angle section with a vertical leg on the left and a horizontal leg along the bottom,
 * writes its six dimensions to a stream and draws a scaled outline with dimension labels. Draw
 * picks the scale and centres the shape. CalcPoints traces the outline as lines and arcs from the
 * top-left corner. Draw then takes two arcs from that list by position to anchor the radius
 * labels.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System.Drawing;
using System;

namespace RevitApiDLL
{
    public class SectionData_LAngle : SectionData
    {
        /// <summary>
        /// tw is the thickness of the vertical leg and tf that of the bottom leg; r2 rounds both
        /// leg tips and r1 the inner root, as CalcPoints places them.
        /// </summary>
        private double H = 0.0;
        private double B = 0.0;
        private double tf = 0.0;
        private double tw = 0.0;
        private double r1 = 0.0;
        private double r2 = 0.0;

        public SectionData_LAngle() : base((StructuralSectionShape)11)
        {
            H = 200.0; B = 150.0; tf = 15.0; tw = 15.0; r1 = 15.0; r2 = 10.0;
        }

        public SectionData_LAngle(double _H, double _B, double _tf, double _tw, double _r1, double _r2) : base((StructuralSectionShape)11)
        {
            H = _H; B = _B; tf = _tf; tw = _tw; r1 = _r1; r2 = _r2;
        }

        /// <summary>
        /// Base data first, then the six dimensions in this fixed order.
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
        /// Index order matches the order WriteToStream uses.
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
        /// Clockwise from TopLeft, with each Add call continuing from SP. With the defaults, Ratio
        /// 1 and TopLeft (0,0): (5,0), arc about (5,10) to (15,10), (15,170), arc about (30,170) to
        /// (30,185), (140,185), arc about (140,195) to (150,195), (150,200), (0,200), (0,0).
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();

            float _tf = (float)(Ratio * tf), _tw = (float)(Ratio * tw), _H = (float)(Ratio * H), _B = (float)(Ratio * B), _r1 = (float)(Ratio * r1), _r2 = (float)(Ratio * r2);


            PointF CP = new PointF(TopLeft.X + _tw - _r2, TopLeft.Y + _r2);
            PointF SP = new PointF(TopLeft.X, TopLeft.Y);
            PointF TP = new PointF(TopLeft.X + _tw - _r2, TopLeft.Y);
            AddNextLine(ref SP, ref TP, List);
            TP.X = TopLeft.X + _tw;
            TP.Y = TopLeft.Y + _r2;

            AddNextArc(ref SP, ref TP, CP, List, true);
            TP.Y = TopLeft.Y + _H - _tf - _r1;
            AddNextLine(ref SP, ref TP, List);

            // The root fillet centre is r1 right of the inner face's end; its arc ends r1 lower,
            // on the bottom leg's upper face at H - tf.
            CP = TP;
            CP.X = CP.X + _r1;
            TP = CP;
            TP.Y = TP.Y + _r1;
            AddNextArc(ref SP, ref TP, CP, List, true);
            TP.X = TopLeft.X + _B - _r2;
            AddNextLine(ref SP, ref TP, List);
            // The bottom leg's tip arc is centred r2 left of the right edge and r2 below the leg's
            // upper face.
            TP.X = TopLeft.X + _B;
            TP.Y = TopLeft.Y + _H - _tf + _r2;
            CP = TP;
            CP.X = CP.X - _r2;
            AddNextArc(ref SP, ref TP, CP, List, true);
            TP.Y = TopLeft.Y + _H;
            AddNextLine(ref SP, ref TP, List);
            TP.X = TopLeft.X;
            AddNextLine(ref SP, ref TP, List);
            TP = TopLeft;
            AddNextLine(ref SP, ref TP, List);

        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // With any of these four at zero, only the base drawing is shown.
            if (H == 0.0 || B == 0.0 || tf == 0.0 || tw == 0.0) return;
            float _ratio = 1.0f;
            // The larger of H and B fills its box side; the other of w1 and h1 is rewritten to
            // keep the proportion.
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
            // tf is dimensioned on the bottom leg at 0.6 of the width, H on the right edge, B
            // along the bottom and tw across the vertical leg at half height.
            DrawDimension(g, new PointF(TopLeft.X + 0.6f * w1, TopLeft.Y + (float)(_ratio * H)), new PointF(TopLeft.X + 0.6f * w1, TopLeft.Y + (float)(_ratio * (H - tf))), CP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CP, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + (float)(_ratio * H)), new PointF(TopLeft.X + w1, TopLeft.Y + (float)(_ratio * H)), CP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + (float)(_ratio * tw), TopLeft.Y + 0.5f * h1), CP, "tw", SzovegFont, 1);

            PointF SP = new PointF(), CP2 = new PointF();
            // Entry 1 is the r2 arc at the top of the vertical leg and entry 3 the r1 root fillet,
            // so reordering CalcPoints moves these labels.
            CP2 = List[1].CP;
            SP = List[3].CP;
            DrawRadiusDimension(g, SP, (float)(_ratio * r1), "r1", SzovegFont, SectionData.DimOrient.edoSW, true);
            DrawRadiusDimension(g, CP2, (float)(_ratio * r2), "r2", SzovegFont, SectionData.DimOrient.edoNE, false);
            if (!Enabled) DrawDisabledSign(g);

        }

    }
}
