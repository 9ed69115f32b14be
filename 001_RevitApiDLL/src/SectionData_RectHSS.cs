/*
 * Defines a rectangular hollow section and draws it as two rounded rectangles. The outer one is B
 * by H with corner radius r2. The inner one is inset by the wall t with radius r1 and filled white
 * to show the hollow. It needs no outline list and draws through rounded-rectangle calls on the
 * Graphics object.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System.Drawing;
using System;

namespace RevitApiDLL
{
    public class SectionData_RectHSS : SectionData
    {
        private double H = 0.0;
        private double B = 0.0;
        private double t = 0.0;
        private double r1 = 0.0;
        private double r2 = 0.0;

        public SectionData_RectHSS() : base((StructuralSectionShape)14)
        {
            H = 300.0; B = 150.0; t = 10.0; r1 = 15.0; r2 = 25.0;
        }

        public SectionData_RectHSS(double _H, double _B, double _t, double _r1, double _r2) : base((StructuralSectionShape)14)
        {
            H = _H; B = _B; t = _t; r1 = _r1; r2 = _r2;
        }


        /// <summary>
        /// Index order matches the order WriteToStream writes the values in.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            ret.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            ret.Add(new ParamNameOrderRec() { Index = 2, Name = "t" });
            ret.Add(new ParamNameOrderRec() { Index = 3, Name = "r1" });
            ret.Add(new ParamNameOrderRec() { Index = 4, Name = "r2" });
            return ret;
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(t, prefix, "t");
            writer.WriteDouble(r1, prefix, "r1");
            writer.WriteDouble(r2, prefix, "r2");
        }


        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // Only H and B are checked; with t at zero the inset is zero and the white inner
            // rectangle covers the whole outer fill.
            if (H == 0.0 || B == 0.0) return;
            float _ratio = 1.0f;
            // E.g. defaults with h1 150: ratio 0.5, w1 75.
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

            RectangleF BaseRect = new RectangleF(TopLeft, new SizeF(w1, h1));
            // Scaled radii are truncated to int, so r2 25 at ratio 0.5 gives 12.
            g.FillRoundedRectangle(_brush, BaseRect, (int)(_ratio * r2));
            g.DrawRoundedRectangle(_pen, BaseRect, (int)(_ratio * r2));
            // A negative Inflate moves every side in by t, so each size shrinks by 2t; at ratio
            // 0.5 the defaults give an inner box of 65 by 140.
            BaseRect.Inflate((float)(-_ratio * t), (float)(-_ratio * t));
            g.FillRoundedRectangle(new SolidBrush(Color.White), BaseRect, (int)(_ratio * r1));
            g.DrawRoundedRectangle(_pen, BaseRect, (int)(_ratio * r1));

            PointF CP = new PointF((float)(w * 0.5), (float)(h * 0.5));
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CP, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + (float)(t * _ratio), TopLeft.Y + 0.5f * h1), CP, "t", SzovegFont, 1);

            // DP is the centre of the inner top-left fillet, t + r1 in from both edges; mirrored
            // across the vertical centre line it anchors the r2 label on the right.
            PointF DP = new PointF(TopLeft.X + (float)(_ratio * t) + (float)(_ratio * r1), TopLeft.Y + (float)(_ratio * t) + (float)(_ratio * r1));
            DrawRadiusDimension(g, DP, (float)(_ratio * r1), "r1", SzovegFont, SectionData.DimOrient.edoNW, true);
            MirrorToVerticalLine(ref DP, TopLeft.X + 0.5f * w1);
            DrawRadiusDimension(g, DP, (float)(_ratio * r2), "r2", SzovegFont, SectionData.DimOrient.edoNE, false);
            if (!Enabled) DrawDisabledSign(g);
        }


    }
}
