using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace RevitApiDLL
{
    public class SectionData_SplitParFlange : SectionData
    {

        /// <summary>
        /// r is the root fillet radius. Zero gives square corners, and unlike the other four fields
        /// it is not checked by Draw.
        /// </summary>
        double H = 0;
        double B = 0;
        double tf = 0;
        double tw = 0;
        double r = 0;

        #region constructors

        /// <summary>
        /// Default section: 300 deep, a 150 by 15 flange, a 10 web and a 15 root radius.
        /// </summary>
        public SectionData_SplitParFlange()
            : base(StructuralSectionShape.ISplitParallelFlange)
        {
            H = 300;
            B = 150;
            tf = 15;
            tw = 10;
            r = 15;
        }

        public SectionData_SplitParFlange(double _H, double _B, double _tf, double _tw, double _r)
            : base(StructuralSectionShape.ISplitParallelFlange)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r = _r;
        }
        #endregion

        #region class functions

        /// <summary>
        /// Indexes 0 to 4 follow the write order in WriteToStream.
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
                Name = "r"
            });
            return RetList;
        }

        /// <summary>
        /// The base record comes first, then the five doubles in the same order GetParamNames
        /// indexes them.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, String prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r, prefix, "r");
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // Stops after the base drawing when a main dimension is zero, which also prevents a
            // division by zero in the scale below.
            if ((H == 0) || (B == 0) || (tf == 0) || (tw == 0))
                return;

            // Uses a uniform scale from whichever of H and B is larger, so the section keeps its
            // proportions. With the defaults, ratio = h1 / 300 and w1 = h1 / 2.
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
            // The flange has a constant thickness, so tf can be shown at any point on the
            // outstand. The code uses 0.6 of the width, just right of the web.
            DrawDimension(g, new PointF(TopLeft.X + 0.6f * w1, TopLeft.Y + (float)(ratio * tf)), new PointF(TopLeft.X + 0.6f * w1, TopLeft.Y), CG, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), CG, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), CG, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1 - 0.5f * (float)(ratio * tw), TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(ratio * tw), TopLeft.Y + 0.5f * h1), CG, "tw", SzovegFont, 1);
            // The circle centre is placed at the right fillet's centre from CalcPoints: half the
            // web thickness plus r right of the axis, and tf plus r below the top.
            DrawRadiusDimension(g, new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(ratio * tw) + (float)(ratio * r), TopLeft.Y + (float)(ratio * tf) + (float)(ratio * r)), (float)(ratio * r), "r", SzovegFont, DimOrient.edoNW, true);

            if (!Enabled) DrawDisabledSign(g);

        }

        /// <summary>
        /// Builds the outline in scaled units, starting at the top left and going clockwise on
        /// screen, then back up the left side. Example with the defaults, Ratio 1 and TopLeft
        /// (0,0): (0,0), (150,0), (150,15), (95,15), an arc about (95,30) to (80,30), then
        /// (80,300), (70,300), (70,30), an arc about (55,30) to (55,15), then (0,15) and back to
        /// (0,0).
        /// </summary>
        protected override void CalcPoints(System.Drawing.PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float TF = (float)(Ratio * tf); //flange thickness
            float TW = (float)(Ratio * tw); //web thickness
            float h = (float)(Ratio * H);   //overall height
            float b = (float)(Ratio * B);   //overall width
            float CornerRadius = (float)(Ratio * r);

            float vd = (b - TW - 2f * CornerRadius) * 0.5f;

            PointF period = new PointF(TopLeft.X, TopLeft.Y);                       //left top corner
            PointF endperiod = new PointF(TopLeft.X + b, TopLeft.Y);                //right top corner
            PointF TC = new PointF();
            AddNextLine(ref period, ref endperiod, List);
            endperiod.Y = endperiod.Y + TF;                                         //right bottom corner of flange
            AddNextLine(ref period, ref endperiod, List);
            // Moves back to the axis, then out by half the web thickness plus the radius, which is
            // where the right fillet meets the flange underside.
            endperiod.X = endperiod.X - 0.5f * b + CornerRadius + 0.5f * TW;        // begin of right arc
            AddNextLine(ref period, ref endperiod, List);
            // With r zero, no arc is added and the corners stay square, because CornerRadius is
            // then zero in all the offsets.
            if (r > 0)
            {
                // The fillet centre sits directly below the arc start and level with the arc end,
                // so it lies outside the steel at the concave corner.
                TC.X = endperiod.X;
                endperiod.X = endperiod.X - CornerRadius;                               // lower right end of arc
                endperiod.Y = endperiod.Y + CornerRadius;    
                TC.Y = endperiod.Y;
                AddNextArc(ref period, ref endperiod, TC, List, true);      // arc
            }
            endperiod.Y = TopLeft.Y + h;                            // lower right end corner of web
            AddNextLine(ref period, ref endperiod, List);     // web end
            endperiod.X = endperiod.X - TW;                         // lower left end corner of web
            AddNextLine(ref period, ref endperiod, List);       // web lower end 
            // Rises up the left web face to the level where the left fillet starts. With no
            // fillet, that level is the flange underside.
            endperiod.Y = TopLeft.Y + TF + CornerRadius;                       // begin of left arc
            AddNextLine(ref period, ref endperiod, List);
            if (r > 0)
            {
                // The left fillet centre is one radius left of the web face, at the same height.
                // The arc ends directly above it, on the flange underside.
                TC = endperiod;
                TC.X = TC.X - CornerRadius;
                endperiod = TC;                                    // left end of arc
                endperiod.Y = TopLeft.Y + TF;
                AddNextArc(ref period, ref endperiod, TC, List, true); // arc
            }
            endperiod.X = TopLeft.X;
            AddNextLine(ref period, ref endperiod, List);       // bottom of left flange part
            endperiod = TopLeft;                                    // left top corner
            AddNextLine(ref period, ref endperiod, List);       // left edge of flange
        }
        #endregion
    }
}
