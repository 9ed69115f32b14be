/*
 * Defines a circular hollow section of diameter D and wall t and writes both after the base data.
 * It draws a filled outer circle with a white inner circle inset by t. D and t dimensions go on
 * top.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System.Drawing;
using System;

namespace RevitApiDLL
{
    public class SectionData_RoundHSS : SectionData
    {
        private double D = 0.0;
        private double t = 0.0;

        public SectionData_RoundHSS() : base((StructuralSectionShape)15)
        {
            D = 300.0; t = 10.0;
        }

        public SectionData_RoundHSS(double _D, double _t) : base((StructuralSectionShape)15)
        {
            D = _D; t = _t;
        }

        /// <summary>
        /// Base data first, then D and t in this order, matching GetParamNames.
        /// </summary>
        public override void WriteToStream(System.IO.BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, "D");
            writer.WriteDouble(t, prefix, "t");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec() { Index = 0, Name = "D" });
            ret.Add(new ParamNameOrderRec() { Index = 1, Name = "t" });
            return ret;
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);

            float _ratio = 1.0f;
            // With D or t at zero, only the base drawing is shown.
            if (D == 0.0 || t == 0.0) return;
            // The smaller of w1 and h1 sets the square the circle fits in, and both are set to it.
            if (w1 < h1)
            {
                _ratio = (float)(w1 / D);
                h1 = w1;
            }
            else
            {
                _ratio = (float)(h1 / D);
                w1 = h1;
            }

            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));

            Pen _pen = new Pen(KonturSzin, 1.0f);
            SolidBrush _brush = new SolidBrush(KitoltesSzin);

            g.FillEllipse(_brush, TopLeft.X, TopLeft.Y, w1, h1);
            g.DrawEllipse(_pen, TopLeft.X, TopLeft.Y, w1, h1);
            // The inner circle is inset by t on every side, so its diameter is D - 2t scaled; with
            // D 300, t 10 and h1 150, ratio 0.5 gives an inset of 5 and an inner diameter of 140.
            g.FillEllipse(new SolidBrush(Color.White), TopLeft.X + (float)(_ratio * t), TopLeft.Y + (float)(_ratio * t), w1 - (float)(2.0f * _ratio * t), h1 - (float)(2.0f * _ratio * t));
            g.DrawEllipse(_pen, TopLeft.X + (float)(_ratio * t), TopLeft.Y + (float)(_ratio * t), w1 - (float)(2.0f * _ratio * t), h1 - (float)(2.0f * _ratio * t));

            PointF CP = new PointF((float)(w * 0.5), (float)(h * 0.5));
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CP, "D", SzovegFont, 1);
            // t is dimensioned at the top centre, from the inner edge up to the outer edge.
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y + (float)(_ratio * t)), new PointF(TopLeft.X + 0.5f * w1, TopLeft.Y), CP, "t", SzovegFont, 1);

            if (!Enabled) DrawDisabledSign(g);

        }


    }
}
