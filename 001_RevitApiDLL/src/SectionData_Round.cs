/*
 * Defines a solid circular section of diameter D, writes D after the base data and draws a filled
 * circle centred in the drawing area with its diameter dimension.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System.Drawing;
using System;

namespace RevitApiDLL
{
    public class SectionData_Round : SectionData
    {
        private double D = 0.0;

        public SectionData_Round() : base((StructuralSectionShape)13)
        {
            D = 300.0;
        }

        public SectionData_Round(double _D) : base((StructuralSectionShape)13)
        {
            D = _D;
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, "D");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ret = new List<ParamNameOrderRec>();
            ret.Add(new ParamNameOrderRec() { Index = 0, Name = "D" });
            return ret;
        }

        /// <summary>
        /// The circle fits the smaller of w1 and h1, and both are set to that size; with w1 200 and
        /// h1 150 the ratio is 150 / D and w1 becomes 150.
        /// </summary>
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            float _ratio = 1.0f;
            // Returns after the base drawing when D is zero, before any division by D.
            if (D == 0.0) return;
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

            PointF CP = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // D is dimensioned along the right side of the bounding square.
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CP, "D", SzovegFont, 1);

            if (!Enabled) DrawDisabledSign(g);

        }


    }
}
