/*
 * Describes a structural T with sloped flanges and a web that narrows toward its bottom end. The
 * class writes its six dimensions to a stream and draws a dimensioned preview of it.
 * CalcCircleParams computes, in unscaled local coordinates, the tip depth and the centres and
 * tangent points of the flange tip arc and web root arc for one half. CalcPoints scales those
 * points and mirrors them to trace the right half, then mirrors them back for the left half. Along
 * the way it moves each web face inward at the bottom. Draw fills the outline and reads two of its
 * arc records to place the radius dimensions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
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
    public class SectionData_StructuralTees : SectionData
    {
        /// <summary>
        /// r1 is the web root radius and r2 is the flange tip radius, as CalcCircleParams uses
        /// them. Draw checks neither for zero.
        /// </summary>
        double H = 0;
        double B = 0;
        double tf = 0;
        double tw = 0;
        double r1 = 0;
        double r2 = 0;

        #region constructors

        /// <summary>
        /// Default section: 300 deep, 150 wide, tf 15, web 15, root radius 15 and tip radius 10.
        /// </summary>
        public SectionData_StructuralTees()
            : base(StructuralSectionShape.StructuralTees)
        {
            H = 300;
            B = 150;
            tf = 15;
            tw = 15;
            r1 = 15;
            r2 = 10;
        }
        public SectionData_StructuralTees(double _H, double _B, double _tf, double _tw, double _r1, double _r2)
            : base(StructuralSectionShape.StructuralTees)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r1 = _r1;
            r2 = _r2;
        }
        #endregion

        #region class functions

        /// <summary>
        /// The base record comes first, then the six doubles in the same order GetParamNames
        /// indexes them.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, String prefix)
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
                Name = "B"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 2,
                Name = "tf"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 3,
                Name = "tw"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 4,
                Name = "r1"
            });
            RetList.Add(new ParamNameOrderRec()
            {
                Index = 5,
                Name = "r2"
            });
            return RetList;
        }

        /// <summary>
        /// Works in unscaled units, with x from the left edge and y downward. The flange underside
        /// is a line at slope tan(Beta) through depth tf at x = L, a quarter of the width from the
        /// tip. The tip circle (radius r2) and the root circle (radius r1) are both tangent to it.
        /// With the defaults, A ≈ 15 − 10.10 − 3.85 ≈ 1.05, O1 = (10, 1.05) and O2 = (52.5,
        /// ≈32.25).
        /// </summary>
        void CalcCircleParams(ref double A
                            , ref double Beta
                            , ref PointF O1
                            , ref PointF M1
                            , ref PointF O2
                            , ref PointF M2
                            )
        {
            //  Beta (slope of flange)
            // beta'= 90 - 82.03 = 7.97 degs = 0.13909594148207133 rad
            Beta = 0.13909594148207133; 

            // Inside this method, H shadows the field and holds tf. R is r2 and r is r1.
            double L = B / 4;
            double H = tf;
            double R = r2;
            // The line's depth at x = R, minus the centre's offset R / cos(Beta) above the line,
            // gives the tip circle centre depth. That depth is also the length of the vertical tip
            // edge.
            A = H - R / Math.Cos(Beta) - Math.Tan(Beta) * (L - R);

            double r = r1;
            double XR1 = 0;
            double YR2 = 0;
            double XR3 = 0;
            // These three terms carry O1's depth down to O2: back to the line, along its slope to
            // O2's x, and past the line by r / cos(Beta). This puts O2 under the flange, beside
            // the web.
            XR1 = R / Math.Cos(Beta);
            YR2 = Math.Tan(Beta) * (2 * L - r - R - 0.5 * tw);
            XR3 = r / Math.Cos(Beta);

            O1.X = (float)(R);
            O1.Y = (float)(A);
            // This equals B/2 − tw/2 − r1, one root radius left of the web face at its top.
            O2.X = (float)(2 * L - r - tw * 0.5);
            O2.Y = (float)(A + XR1 + YR2 + XR3);

            // The tangent points on the sloped line lie one radius from each centre along the
            // line's normal.
            M1.X = (float)(R - Math.Sin(Beta) * R);
            M1.Y = (float)(A + Math.Cos(Beta) * R);
            M2.X = (float)(2 * L - r - tw * 0.5 + Math.Sin(Beta) * r);
            M2.Y = (float)(A + XR1 + YR2 + XR3 - Math.Cos(Beta) * r);
            Beta = 82.03;
        }


        /// <summary>
        /// Traces the outline in scaled drawing units, clockwise on screen from the top left. Going
        /// by the Add calls, the list gets twelve records in this order: top edge, right tip edge,
        /// right tip arc, right underside, right root arc, right web face, bottom, left web face,
        /// left root arc, left underside, left tip arc, left tip edge. Draw relies on indexes 8 and
        /// 10 of that order.
        /// </summary>
        protected override void CalcPoints(System.Drawing.PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float V2 = 0;                            // Lower slope end
            float TW = (float)(Ratio * tw);          // Web thickness
            float h = (float)(Ratio * H);            // overall height
            float b = (float)(Ratio * B);            // overall width
            float R = (float)(Ratio * r1);           // lower radius
            float r = (float)(Ratio * r2);           // upper radius
            float CX = TopLeft.X + b * 0.5f;
            float CY = TopLeft.Y + h * 0.5f;
            double Beta = 0.0;                       // The slope of the flange, needed to calc in rads
            double A = 0.0;
            PointF O1 = new PointF(), O2 = new PointF(),
                    M1 = new PointF(), M2 = new PointF();

            // The returned points are unscaled. Each one is scaled by Ratio and offset by TopLeft,
            // and A scaled becomes the tip edge depth V2.
            CalcCircleParams(ref A, ref Beta, ref O1, ref M1, ref O2, ref M2);
            O1.X = O1.X * Ratio + TopLeft.X;
            O1.Y = O1.Y * Ratio + TopLeft.Y;
            O2.X = O2.X * Ratio + TopLeft.X;
            O2.Y = O2.Y * Ratio + TopLeft.Y;
            M1.X = M1.X * Ratio + TopLeft.X;
            M1.Y = M1.Y * Ratio + TopLeft.Y;
            M2.X = M2.X * Ratio + TopLeft.X;
            M2.Y = M2.Y * Ratio + TopLeft.Y;
            V2 = (float)(A * Ratio);

            PointF period = new PointF(TopLeft.X, TopLeft.Y);    // A felso ov bal sarka
            PointF endperiod = new PointF(TopLeft.X + b, TopLeft.Y); // A felso ov jobb sarka
            AddNextLine(ref period, ref endperiod, List);
            endperiod.Y = endperiod.Y + V2;                      // A felso ov also jobb sarka
            AddNextLine(ref period, ref endperiod, List);
            // The points were computed for the left half. Mirroring them across CX places them on
            // the right half.
            MirrorToVerticalLine(ref O1, CX);         // Tukrozzuk a koveteleket a fuggoleges kozepvonalra
            MirrorToVerticalLine(ref O2, CX);
            MirrorToVerticalLine(ref M1, CX);
            MirrorToVerticalLine(ref M2, CX);
            endperiod = M1;                                      // right flange tip arc end
            AddNextArc(ref period, ref endperiod, O1, List, true);   // right flange tip arc around O1
            endperiod = M2;                                      // begin of right root arc
            AddNextLine(ref period, ref endperiod, List);        // right sloped flange underside
            // The right root arc ends on the web face at its top, half the web thickness right of
            // CX and level with O2.
            endperiod.X = TopLeft.X + b * 0.5f + TW * 0.5f;      // right side of web
            endperiod.Y = O2.Y;
            AddNextArc(ref period, ref endperiod, O2, List, true);   // right root arc around O2
            // Beta is reused here as the web taper of 1.5 degrees. The bottom end of the face
            // moves inward by half the scaled height times tan(Beta). With H = 300 at Ratio 1,
            // that is about 3.93. The web then narrows from 15 at its root to about 7.14 at the
            // bottom.
            Beta = 1.5 * Math.PI / 180.0;                        // taper of the web
            endperiod.X = endperiod.X - (h * 0.5f) * (float)Math.Tan(Beta);
            endperiod.Y = TopLeft.Y + h;                         // Also vegpont
            AddNextLine(ref period, ref endperiod, List);        // Also vastagsag szakasza              
            // Mirroring the tapered bottom point gives the bottom's left corner, so the left face
            // tapers by the same amount.
            MirrorToVerticalLine(ref endperiod, CX);  // Tukrozott also vegpont
            AddNextLine(ref period, ref endperiod, List);        // Also vastagsag masodik szakasza
            // The second round of mirroring returns the arc points to the left half.
            MirrorToVerticalLine(ref O1, CX);         // Tukrozzuk a koveteleket a fuggoleges kozepvonalra
            MirrorToVerticalLine(ref O2, CX);
            MirrorToVerticalLine(ref M1, CX);
            MirrorToVerticalLine(ref M2, CX);
            // O2 plus one root radius is the top of the left web face. The line from the bottom
            // corner up to it is the tapered left face.
            endperiod = O2;
            endperiod.X = endperiod.X + R;                       // left side of web
            AddNextLine(ref period, ref endperiod, List);        // left edge of web
            endperiod = M2;                                      // end of left root arc
            AddNextArc(ref period, ref endperiod, O2, List, true);   // left root arc around O2
            endperiod = M1;                                      // begin of left flange tip arc
            AddNextLine(ref period, ref endperiod, List);        // left sloped flange underside
            // The left tip arc ends on the left edge at depth V2, where the vertical tip edge
            // begins.
            endperiod = O1;
            endperiod.X = TopLeft.X;                             // left flange tip arc end
            AddNextArc(ref period, ref endperiod, O1, List, true);   // left flange tip arc around O1
            endperiod = TopLeft;                                 // A bal felso sarkahoz visszaternek    
            AddNextLine(ref period, ref endperiod, List);        // Bal felso vegpont a bal felso sarokhoz
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // Only the four main dimensions are checked. Zero H or B would otherwise divide by
            // zero in the scale below.
            if ((H == 0) || (B == 0) || (tf == 0) || (tw == 0))
                return;

            // Uses a uniform scale from whichever of H and B is larger, so proportions are kept.
            // With the defaults, ratio = h1 / 300 and w1 = h1 / 2.
            float ratio = 1f;
            if (H > B)
            {
                ratio = h1 / (float)H;
                w1 = ratio * (float)B;
            }
            else
            {
                ratio = w1 / (float)B;
                h1 = ratio * (float)H;
            }
            PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen Tollvast = new Pen(KonturSzin, 1.0f);
            SolidBrush Kitoltes = new SolidBrush(KitoltesSzin);
            List<DrawLineGeomRec> Points = new List<DrawLineGeomRec>();
            CalcPoints(TopLeft, ratio, ref Points);
            DrawPolygon(g, Points, Kitoltes, Tollvast);

            PointF CG = new PointF((float)(w * 0.5), (float)(h * 0.5));
            // The underside passes through depth tf a quarter of the width from the right tip,
            // which is three quarters across. That is where tf is dimensioned.
            DrawDimension(g, new PointF(TopLeft.X + 0.75f * w1, TopLeft.Y + (float)(ratio * tf)), new PointF(TopLeft.X + 0.75f * w1, TopLeft.Y), CG, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CG, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CG, "B", SzovegFont, 1);
            // tw is measured at mid-height across the nominal web thickness, even though the drawn
            // web is tapered there.
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1 - 0.5f * (float)(ratio * tw), TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(ratio * tw), TopLeft.Y + 0.5f * h1), CG, "tw", SzovegFont, 1);
            // Counting one record per Add call in CalcPoints, index 10 is the left tip arc around
            // O1 and index 8 is the left root arc around O2. That is why r2 uses index 10 and r1
            // uses index 8.
            PointF DimPoint1 = Points[10].CP;
            PointF DimPoint2 = Points[8].CP;
            DrawRadiusDimension(g, DimPoint2, (float)(ratio * r1), "r1", SzovegFont, DimOrient.edoNE, true);
            DrawRadiusDimension(g, DimPoint1, (float)(ratio * r2), "r2", SzovegFont, DimOrient.edoSW, true);

            if (!Enabled) DrawDisabledSign(g);
        }
        #endregion
    }
}
