using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.REX.Framework.GraphicsSystem;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace RevitApiDLL
{
    public class SectionData_IWelded : SectionData
    {
        /// <summary>
        /// Section dimensions in the units passed to the constructor. All six must be non-zero for
        /// Draw to render the outline.
        /// </summary>
        double H = 0;
        double B1 = 0;
        double B2 = 0;
        double tw = 0;
        double tf1 = 0;
        double tf2 = 0;

        #region constructors for Data

        /// <summary>
        /// Default section: 300 deep, a 100 by 20 top flange, a 200 by 20 bottom flange and an 8
        /// web. The bottom flange is therefore the wider one and sets the drawing width.
        /// </summary>
        public SectionData_IWelded() : base(StructuralSectionShape.IWelded)
        {
            H = 300;
            B1 = 100;
            B2 = 200;
            tw = 8;
            tf1 = 20;
            tf2 = 20;
        }
        /// <summary>
        /// Stores the values exactly as given, with no range checks. A zero in any of them makes
        /// Draw skip the outline.
        /// </summary>
        public SectionData_IWelded(double _H, double _B1, double _B2, double _tw, double _tf1, double _tf2)
            : base(StructuralSectionShape.IWelded)
        {
            H = _H;
            B1 = _B1;
            B2 = _B2;
            tw = _tw;
            tf1 = _tf1;
            tf2 = _tf2;
        }

        #endregion

        #region class functions
        /// <summary>
        /// Writes the base record first, then the six doubles in the same order GetParamNames
        /// indexes them. Reordering these calls changes the stream layout.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, String prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B1, prefix, "B1");
            writer.WriteDouble(B2, prefix, "B2");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(tf1, prefix, "tf1");
            writer.WriteDouble(tf2, prefix, "tf2");
        }

        /// <summary>
        /// Indexes 0 to 5 follow the write order in WriteToStream.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> RetList = new List<ParamNameOrderRec>();
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 0,
                Name = "H"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 1,
                Name = "B1"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 2,
                Name = "B2"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 3,
                Name = "tw"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 4,
                Name = "tf1"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 5,
                Name = "tf2"
            });
            return RetList;
        }

        /// <summary>
        /// Builds the outline in scaled drawing units, centred on a vertical axis CX that the wider
        /// flange fixes, so both flanges and the web are symmetric about it. Each step changes one
        /// coordinate of endperiod and appends a segment: along the top, down the right side and
        /// back up the left. Example with the defaults, Ratio 1 and TopLeft (0,0): CX = 100, and
        /// the points run (50,0), (150,0), (150,20), (104,20), (104,280), (200,280), (200,300),
        /// (0,300), (0,280), (96,280), (96,20), (50,20), then back to (50,0).
        /// </summary>
        protected override void CalcPoints(System.Drawing.PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float             TW = (float)(Ratio * tw);
            float            TF1 = (float)(Ratio * tf1);
            float            TF2 = (float)(Ratio * tf2);
            float              h = (float)(Ratio * H);
            float             b1 = (float)(Ratio * B1);
            float             b2 = (float)(Ratio * B2);
            float            wm = Math.Max(b1, b2);
            float           CX = TopLeft.X + wm * 0.5f;
            float           CY = TopLeft.Y + h * 0.5f;
            // The outline starts at the left end of the top flange, half the top flange width to
            // the left of the axis CX.
            PointF      period = new PointF(CX - b1 * 0.5f, TopLeft.Y);
            PointF endperiod = new PointF(period.X + b1, period.Y);
            AddNextLine(ref period, ref endperiod, List);

            endperiod.Y = endperiod.Y + TF1;
            AddNextLine(ref period, ref endperiod, List);

            // From the right end of the top flange, steps back half the flange width to CX and
            // then out half the web thickness, which reaches the web's right face.
            endperiod.X = endperiod.X - b1 * 0.5f + TW * 0.5f;
            AddNextLine(ref period, ref endperiod, List);

            // Goes down the web to the top face of the bottom flange. The end is measured from
            // TopLeft, so this step does not depend on TF1.
            endperiod.Y = TopLeft.Y + h - TF2;
            AddNextLine(ref period, ref endperiod, List);

            endperiod.X = endperiod.X + b2 * 0.5f - TW * 0.5f;
            AddNextLine(ref period, ref endperiod, List);

            endperiod.Y = TopLeft.Y + h;
            AddNextLine(ref period, ref endperiod, List);

            // Spans the full bottom flange width, from its right end to its left end.
            endperiod.X = endperiod.X - b2;
            AddNextLine(ref period, ref endperiod, List);

            endperiod.Y = endperiod.Y - TF2;
            AddNextLine(ref period, ref endperiod, List);

            endperiod.X = endperiod.X + b2 * 0.5f - TW * 0.5f;
            AddNextLine(ref period, ref endperiod, List);

            endperiod.Y = TopLeft.Y + TF1;
            AddNextLine(ref period, ref endperiod, List);

            endperiod.X = endperiod.X - 0.5f * b1 + 0.5f * TW;
            AddNextLine(ref period, ref endperiod, List);

            endperiod.Y = TopLeft.Y;
            AddNextLine(ref period, ref endperiod, List);
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // The zero checks also keep the scale divisions below from dividing by zero.
            if ((H == 0) || (B1 == 0) || (B2 == 0) || (tf1 == 0) || (tf2 == 0) || (tw == 0))
                return;

            // Scales by the larger of H and the wider flange so the section keeps its proportions.
            // With the defaults, H = 300 exceeds 200, so ratio = h1 / 300 and w1 becomes two
            // thirds of h1.
            float ratio = 1f;
            if (H > Math.Max(B1, B2))
            {
                ratio = h1 / (float)H;
                w1 = ratio * (float)Math.Max(B1, B2);
            }
            else
            {
                ratio = (float)(w1 / Math.Max(B1, B2));
                h1 = ratio * (float)H;
            }
            // Offsets the w1 by h1 box so that it is centred within w by h.
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen Tollvast = new Pen(KonturSzin, 1.0f);
            SolidBrush Kitoltes = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> Points = new List<DrawLineGeomRec>();
            CalcPoints(TopLeft, ratio, ref Points);
            DrawPolygon(g, Points, Kitoltes, Tollvast);

            // With TopLeft centred, CG.X equals the outline's axis CX. That is why the flange and
            // web width dimensions below are placed symmetric about CG.X.
            PointF CG = new PointF((float)(w * 0.5), (float)(h * 0.5));
            this.w1 = ratio * ((float)Math.Max(B1, B2));
            // Three chained dimensions on the right edge split H into tf2, the clear web depth and
            // tf1, reading upward from the bottom.
            DrawDimension(g, new PointF(TopLeft.X + w1, (float)(ratio * H) + TopLeft.Y), new PointF(TopLeft.X + w1, (float)(ratio * (H - tf2)) + TopLeft.Y), CG, "tf2", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, (float)(ratio * (H - tf2)) + TopLeft.Y), new PointF(TopLeft.X + w1, (float)(ratio * tf1) + TopLeft.Y), CG, "H-tf1-tf2", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, (float)(ratio * tf1) + TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CG, "tf1", SzovegFont, 1);

            // Overall H covers the same run as the chain above and differs from it only in its
            // final argument, 2.
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CG, "H", SzovegFont, 2);

            // B1 lies on the top edge and B2 on the bottom edge, each centred on CG.X. tw is
            // measured across the web at mid-height.
            DrawDimension(g, new PointF(CG.X - (float)(ratio * B1) * 0.5f, TopLeft.Y), new PointF(CG.X + (float)(ratio * B1) * 0.5f, TopLeft.Y), CG, "B1", SzovegFont, 1);
            DrawDimension(g, new PointF(CG.X - (float)(ratio * B2) * 0.5f, TopLeft.Y + (float)(ratio * H)), new PointF(CG.X + (float)(ratio * B2) * 0.5f, TopLeft.Y + (float)(ratio * H)), CG, "B2", SzovegFont, 1);
            DrawDimension(g, new PointF(CG.X - (float)(ratio * tw) * 0.5f, TopLeft.Y + 0.5f * h1), new PointF(CG.X + (float)(ratio * tw) * 0.5f, TopLeft.Y + 0.5f * h1), CG, "tw", SzovegFont, 1);

            // Drawn after everything else, so it lies over the finished preview.
            if (!Enabled) DrawDisabledSign(g);
        }
        #endregion
    }
}
