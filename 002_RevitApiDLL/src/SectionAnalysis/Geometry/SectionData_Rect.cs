/*
 * Models a rectangular section of height H and width B in millimetres, taken from a Revit
 * rectangular section, from explicit values, or as a 300×50 default. Draw scales the rectangle
 * uniformly so its larger side fills the 70% area set by the base Draw, centers it, fills and
 * outlines it, and then dimensions the right edge as "h" and the top edge as "b". WriteToStream
 * appends H and B after the base type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class SectionData_Rect : SectionData
    {
        double H, B;

        public SectionData_Rect(StructuralSectionRectangular rect, StructuralSectionShape shape) : base(shape)
        {
            // Revit returns lengths in internal units. Converting here gives H and B in
            // millimetres, matching the values of the other constructors.
            H = UnitUtils.ConvertFromInternalUnits(rect.Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(rect.Width, UnitTypeId.Millimeters);
        }

        public SectionData_Rect() : base(StructuralSectionShape.RectPar)
        {
            H = 300;
            B = 50;
        }

        public SectionData_Rect(double _H, double _B) : base(StructuralSectionShape.RectPar)
        {
            H = _H;
            B = _B;
        }

        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
        }

        /// <summary>
        /// Called from the base constructor before H and B are set, so it lists only the names: H
        /// at index 0 and B at index 1.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> ord = new List<ParamNameOrderRec>();
            ord.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            ord.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            return ord;
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);

            // A zero side would divide by zero in the scaling. Instead the canvas stays blank, and
            // no disabled sign is drawn either.
            if (H == 0 || B == 0) return;
            float arany = 1;
            // Example: a 200×200 visible area gives w1 = h1 = 140. With H = 300 and B = 50, arany
            // ≈ 0.467, w1 ≈ 23.3 and P1 ≈ (88.3, 30).
            if (H > B)
            {
                arany = (float)(h1 / H);
                w1 = arany * (float)B;
            }
            else
            {
                arany = (float)(w1 / B);
                h1 = arany * (float)H;
            }
            PointF P1 = new PointF() { X = (float)((w - w1) / 2f), Y = (float)((h - h1) / 2) };
            Pen P = new Pen(KonturSzin, 1);
            SolidBrush FillBrush = new SolidBrush(KitoltesSzin);
            g.FillRectangle(FillBrush, P1.X, P1.Y, w1, h1);
            g.DrawRectangle(P, P1.X, P1.Y, w1, h1);

            // Passing the rectangle's center lets DrawDimension choose the side for each
            // dimension.
            PointF ImageCp = new PointF() { X = (float)(w / 2), Y = (float)(h / 2) };
            DrawDimension(g, new PointF(P1.X + w1, P1.Y + h1), new PointF(P1.X + w1, P1.Y), ImageCp, "h", SzovegFont);
            DrawDimension(g, new PointF(P1.X, P1.Y), new PointF(P1.X + w1, P1.Y), ImageCp, "b", SzovegFont);

            if (Enabled == false) DrawDisabledSign(g);
        }
    }
}
