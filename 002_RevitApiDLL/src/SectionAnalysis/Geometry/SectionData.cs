/*
 * Provides the base for drawing a parametric cross-section preview with GDI+ and for writing its
 * shape type to a binary stream. Draw clears the visible area to white, stores its size in w and
 * h, and stores the 70% drawing area in w1 and h1. Derived classes call it first, scale their
 * outline into that area, and then annotate it with DrawDimension or DrawRadiusDimension. Outlines
 * are built as DrawLineGeomRec lists through AddNextLine and AddNextArc, each of which advances
 * the shared start point, and DrawPolygon fills and strokes such a list. DrawDisabledSign reads w
 * and h, so it needs an earlier Draw.
 */
using Autodesk.Revit.DB.Structure.StructuralSections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using RevitApiDLL.SectionAnalysis.Utilities;
using Autodesk.Revit.DB.Structure;
using System.Drawing.Drawing2D;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public abstract class SectionData
    {
        public StructuralSectionShape Type;
        /// <summary>
        /// Fill color of the section body, used for the fill brush in SectionData_Rect.Draw.
        /// </summary>
        protected Color KitoltesSzin = Color.FromArgb(255, 232, 206, 87);
        /// <summary>
        /// Outline pen color in SectionData_Rect.Draw.
        /// </summary>
        protected Color KonturSzin = Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// Color of every dimension line, tick, arrowhead and dimension label drawn by this class.
        /// </summary>
        protected Color Kottaszin = Color.FromArgb(255, 197, 46, 21);
        protected Color Szovegszin = Color.FromArgb(255, 18, 112, 29);
        protected Font SzovegFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular);
        /// <summary>
        /// Share of the visible width and height that Draw assigns to w1 and h1. For example, a
        /// 200×150 area gives w1 = 140 and h1 = 105.
        /// </summary>
        protected const double RajzKitoltes = 0.7;

        /// <summary>
        /// Draw sets w and h to the visible clip size and w1 and h1 to the drawing area. Derived
        /// Draw methods may shrink one of w1 or h1 to keep the section's proportions.
        /// </summary>
        protected float w, h,
                        w1, h1;
        public List<ParamNameOrderRec> ParamNamesOrdered;

        protected abstract List<ParamNameOrderRec> GetParamNames();


        /// <summary>
        /// GetParamNames is a virtual call made here, so the override runs before the derived
        /// constructor body. It therefore must not depend on fields that the derived constructor
        /// sets.
        /// </summary>
        protected SectionData(StructuralSectionShape _Type)
        {
            Type = _Type;
            /*
             * A ParamNamesOrdered abstract függvény kitölti a származtatott osztályban a ParamNamesOrdered-et, de a
             * beolvasásnál nem fog beolvasni a szülő osztály ilyen adatokat, ezért itt ki kell tölteni az értékeket 
             * egyszer!
            */
            ParamNamesOrdered = GetParamNames();
        }

        /// <summary>
        /// Writes only the shape type, as an int under the name "Type". Overrides call this first
        /// and then append their own values, so Type always comes before them in the stream.
        /// </summary>
        public virtual void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            writer.WriteInt((int)Type, prefix, "Type");
        }


        /// <summary>
        /// Example: π/2 gives 90.
        /// </summary>
        protected double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        /// <summary>
        /// Appends a straight segment and moves FirstPoint to LastPoint. Successive calls therefore
        /// only need the next vertex in LastPoint to chain an outline corner by corner.
        /// </summary>
        protected void AddNextLine(ref PointF FirstPoint, ref PointF LastPoint, List<DrawLineGeomRec> List)
        {
            DrawLineGeomRec LineGeom = new DrawLineGeomRec(FirstPoint, LastPoint);
            List.Add(LineGeom);
            FirstPoint = LastPoint;
        }

        /// <summary>
        /// Builds an arc around CenterPoint from FirstPoint to LastPoint with angles in GDI+
        /// degrees, measured from +X and clockwise on screen because Y grows downward. Smaller
        /// keeps the arc of at most 180°, so the sweep falls between -180 and 180; otherwise the
        /// longer arc is taken. Like AddNextLine, it advances FirstPoint.
        /// </summary>
        protected void AddNextArc(ref PointF FirstPoint, ref PointF LastPoint, PointF CenterPoint, List<DrawLineGeomRec> List, bool Smaller = true)
        {
            double StartAngle, SweepAngle;
            StartAngle = Math.Atan2(FirstPoint.Y - CenterPoint.Y, FirstPoint.X - CenterPoint.X);
            // Atan2 returns -π..π. Shifting negative values by 2π puts both angles into 0..2π
            // before conversion.
            if (StartAngle < 0)
                StartAngle += 2 * Math.PI;
            SweepAngle = Math.Atan2(LastPoint.Y - CenterPoint.Y, LastPoint.X - CenterPoint.X);
            if (SweepAngle < 0)
                SweepAngle += 2 * Math.PI;
            StartAngle = RadianToDegree(StartAngle);
            SweepAngle = RadianToDegree(SweepAngle);
            // An end point on the +X axis gives 0. Treating it as 360 keeps the end ahead of any
            // start angle.
            if (SweepAngle == 0)
                SweepAngle = 360;
            // After this step the end is never below the start, so the difference is a 0..360
            // sweep in the increasing-angle direction.
            if (SweepAngle < StartAngle)
                SweepAngle += 360;
            // Example: a start straight below the center (90°) and an end on +X (0° → 360) give a
            // sweep of 270, which Smaller turns into -90, the quarter arc going the other way.
            SweepAngle -= StartAngle;
            // A negative sweep draws the arc in the opposite direction. With Smaller false, start
            // 0 and end 90 give 90, which becomes -270.
            if (Smaller)
            {
                if (SweepAngle > 180)
                    SweepAngle -= 360;
            }
            else
            {
                if (SweepAngle < 180)
                    SweepAngle -= 360;
            }
            DrawLineGeomRec Geom = new DrawLineGeomRec(FirstPoint, LastPoint, CenterPoint, StartAngle, SweepAngle);
            List.Add(Geom);
            FirstPoint = LastPoint;
        }

        /// <summary>
        /// Reflects P in place across the vertical line x = X; for example, X = 5 and P.X = 2 give
        /// 8. Y is unchanged.
        /// </summary>
        protected void MirrorToVerticalLine(ref PointF P, float X)// A koordináták tengelyeihez viszonyítva
        {
            P.X = 2 * X - P.X;
        }

        /// <summary>
        /// Reflects P in place across the horizontal line y = Y; for example, Y = 10 and P.Y = 4
        /// give 16. X is unchanged.
        /// </summary>
        protected void MirrorToHorizontalLine(ref PointF P, float Y)
        {
            P.Y = 2 * Y - P.Y;
        }

        /// <summary>
        /// Eight compass positions for DrawRadiusDimension, with N pointing up the screen (negative
        /// Y) and the diagonals at 45°.
        /// </summary>
        protected enum DimOrient
        {
            edoN,
            edoNE,
            edoE,
            edoSE,
            edoS,
            edoSW,
            edoW,
            edoNW
        }

        /// <summary>
        /// Draws a linear dimension between SP and EP. The dimension line is pushed 20 × Row pixels
        /// off the measured edge, onto the side chosen from ImageCP, and gets a perpendicular and a
        /// slanted tick at each end. The label is rotated to follow the line. Row lets several
        /// dimensions along one side stack without overlapping.
        /// </summary>
        protected void DrawDimension(Graphics g, PointF SP, PointF EP, PointF ImageCP, string Text, Font F, int Row = 1)
        {
            Pen P = new Pen(Kottaszin, 1f);

            // Ezek a vectorok a vektor műveletek miatt kellenek
            Vector3 vSP = new Vector3();
            vSP.Create(SP.X, SP.Y, 0);

            Vector3 vEP = new Vector3();
            vEP.Create(EP.X, EP.Y, 0);

            // DimLength keeps the unnormalized distance, which is later used to center the label.
            Vector3 DimVector = vEP.Subtract(vSP); //A pontok különbsége megadja a vektort
            double DimLength = DimVector.Length();
            DimVector.Normalize();

            // DimVectorCopy keeps the unit direction from SP to EP, while DimVector is turned into
            // the perpendicular below.
            Vector3 DimVectorCopy = DimVector.Clone();

            Vector3 vImageCP = new Vector3();
            vImageCP.Create(ImageCP.X, ImageCP.Y, 0);

            Vector3 DimToCPVector = vSP.Subtract(vImageCP); //Ebből a vektorból és a méret vektorból tudjuk eldönteni, milyen irányban lesz merigelegítleges a méretvonal.
            DimToCPVector.Normalize();

            //A feszítővonallal merőleges vektor:

            double tmp = DimVector.x;
            // Rotates (x, y) to (-y, x). For example, a line drawn bottom to top on screen has
            // direction (0, -1) and gets the perpendicular (1, 0).
            DimVector.x = -DimVector.y;
            DimVector.y = tmp;

            // The sign of ScalarX between the ImageCP-to-SP vector and the perpendicular decides
            // the side. A negative value flips the perpendicular and sets Inside, which also
            // mirrors the slant of the second tick pair.
            double sign = DimToCPVector.ScalarX(DimVector);
            bool Inside = false;
            if (Math.Sign(sign) == -1)
            {
                DimVector.Negate();
                Inside = true;
            }

            //Ez a sor kell, hogy a sorban összeálló méretek ne fedjék egymást:
            vSP = vSP.Add(DimVector.Multiply(20 * Row));
            vEP = vEP.Add(DimVector.Multiply(20 * Row));

            //A méretvonal:
            Vector3 DimLineFP = vSP.Add(DimVectorCopy.Multiply(-2.5));
            Vector3 DimLineSP = vEP.Add(DimVectorCopy.Multiply(2.5));
            g.DrawLine(P, (float)DimLineFP.x, (float)DimLineFP.y, (float)DimLineSP.x, (float)DimLineSP.y);

            // Perpendicular ticks 5 px long, centered on each end. VolLO keeps one end of the EP
            // tick from before the slant shift, for the label-fit test.
            DimLineFP = vSP.Add(DimVector.Multiply(2.5));
            DimLineSP = vSP.Add(DimVector.Multiply(-2.5));
            Vector3 DimLineEP = vEP.Add(DimVector.Multiply(2.5));
            Vector3 DimLineLP = vEP.Add(DimVector.Multiply(-2.5));
            Vector3 VolLO = DimLineEP.Clone();
            g.DrawLine(P, (float)DimLineFP.x, (float)DimLineFP.y, (float)DimLineSP.x, (float)DimLineSP.y);
            g.DrawLine(P, (float)DimLineEP.x, (float)DimLineEP.y, (float)DimLineLP.x, (float)DimLineLP.y);
            // Shifting the two ends of each tick 2.5 px in opposite directions along the line
            // turns this second pair into slanted ticks.
            DimLineFP = DimLineFP.Add(DimVectorCopy.Multiply((Inside ? 0.5 : -0.5) * 5));
            DimLineSP = DimLineSP.Add(DimVectorCopy.Multiply((Inside ? -0.5 : 0.5) * 5));
            DimLineEP = DimLineEP.Add(DimVectorCopy.Multiply((Inside ? 0.5 : -0.5) * 5));
            DimLineLP = DimLineLP.Add(DimVectorCopy.Multiply((Inside ? -0.5 : 0.5) * 5));
            g.DrawLine(P, (float)DimLineFP.x, (float)DimLineFP.y, (float)DimLineSP.x, (float)DimLineSP.y);
            g.DrawLine(P, (float)DimLineEP.x, (float)DimLineEP.y, (float)DimLineLP.x, (float)DimLineLP.y);

            //A szöveg középpontja a méretvonal kezdőpontjától még egy kis feszítővonal-függőleges eltolva:
            SizeF TextSize = g.MeasureString(Text, F);
            // The distance from the shifted start-tick end to VolLO approximates the usable line
            // length. If the label is no wider, it is centered on the line; otherwise it is placed
            // before the start, 1.2 label widths back.
            double DimMeasureLineLength = Vector3.Distance(DimLineFP, VolLO);
            Vector3 TextCP = vSP.Clone();
            if (DimMeasureLineLength >= TextSize.Width)
            {
                TextCP.AddToMe(DimVectorCopy.Multiply(DimLength * 0.5));
                TextCP = TextCP.Add(DimVector.Multiply(1.25));
                TextCP = TextCP.Subtract(DimVectorCopy.Multiply(0.5 * TextSize.Width));
            }
            else
            {
                TextCP.AddToMe(DimVectorCopy.Multiply(-TextSize.Width * 1.2));
                TextCP = TextCP.Add(DimVector.Multiply(1.25));
            }
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // Translating and then rotating makes the string run along the line. Drawing at y =
            // -TextSize.Height lifts the text off its anchor by its own height.
            g.TranslateTransform((float)TextCP.x, (float)TextCP.y);
            double rad = Math.Atan2(DimVectorCopy.y, DimVectorCopy.x);
            g.RotateTransform((float)RadianToDegree(rad));
            g.DrawString(Text, F, new SolidBrush(Kottaszin), new PointF(0, -TextSize.Height));
            // ResetTransform restores the identity, which also discards any transform the caller
            // had set on g.
            g.ResetTransform();
        }

        /// <summary>
        /// Draws a radius leader with an arrowhead for a circle of Radius around Origo, at the
        /// compass point Orient. With Inside true, the leader runs from the center to the circle
        /// and the center gets a small cross. With Inside false, the leader starts one radius
        /// beyond the circle and points inward. The label is never rotated, and its alignment comes
        /// from Orient unless it fits along the leader.
        /// </summary>
        protected void DrawRadiusDimension(Graphics g, PointF Origo, float Radius, string Text, Font font, DimOrient Orient, bool Inside = true)
        {
            Pen P = new Pen(Kottaszin, 1f);
            StringFormat rajzfelirat_formatum_globalsarok = new StringFormat(StringFormatFlags.NoClip);

            PointF EP = Origo;
            PointF TextOffset = new();
            // Offsets are in screen coordinates, so N is -Y and S is +Y. For example, Radius 10 at
            // edoNE gives an offset of (7.07, -7.07) from Origo.
            switch (Orient)
            {
                case DimOrient.edoN:
                    TextOffset.X = 0;
                    TextOffset.Y = -Radius;
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Center;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Near;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Center;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Far;
                    }
                    break;
                case DimOrient.edoNE:
                    TextOffset.X = (float)(Radius * Math.Cos(45f / 180f * Math.PI));
                    TextOffset.Y = (float)(-Radius * Math.Sin(45f / 180f * Math.PI));
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Far;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Near;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Near;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Far;
                    }
                    break;
                case DimOrient.edoE:
                    TextOffset.X = Radius;
                    TextOffset.Y = 0;
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Far;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Center;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Near;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Center;
                    }
                    break;
                case DimOrient.edoSE:
                    TextOffset.X = (float)(Radius * Math.Cos(45f / 180f * Math.PI));
                    TextOffset.Y = (float)(Radius * Math.Sin(45f / 180f * Math.PI));
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Far;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Near;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Near;
                    }
                    break;
                case DimOrient.edoS:
                    TextOffset.X = 0;
                    TextOffset.Y = Radius;
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Center;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Center;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Near;
                    }
                    break;
                case DimOrient.edoSW:
                    TextOffset.X = (float)(-Radius * Math.Cos(45f / 180f * Math.PI));
                    TextOffset.Y = (float)(Radius * Math.Sin(45f / 180f * Math.PI));
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Near;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Far;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Near;
                    }
                    break;
                case DimOrient.edoW:
                    TextOffset.X = -Radius;
                    TextOffset.Y = 0;
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Near;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Center;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Far;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Center;
                    }
                    break;
                case DimOrient.edoNW:
                    TextOffset.X = (float)(-Radius * Math.Cos(45f / 180f * Math.PI));
                    TextOffset.Y = (float)(-Radius * Math.Sin(45f / 180f * Math.PI));
                    if (Inside)
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Near;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Near;
                    }
                    else
                    {
                        rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Far;
                        rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Far;
                    }
                    break;
            }

            PointF RadiusEndPoint = new PointF();
            RadiusEndPoint.X = EP.X + TextOffset.X;
            RadiusEndPoint.Y = EP.Y + TextOffset.Y;
            // In the outside case, EP is mirrored through RadiusEndPoint. For example, Origo (0,0)
            // and end (10,0) give EP (20,0), so the leader is still one radius long and ends on
            // the circle.
            if (!Inside)
            {
                float ModX, ModY;
                ModX = RadiusEndPoint.X - EP.X;
                ModY = RadiusEndPoint.Y - EP.Y;
                EP.X = RadiusEndPoint.X + ModX;
                EP.Y = RadiusEndPoint.Y + ModY;
            }

            Vector3 vEP = new Vector3();
            vEP.Create(RadiusEndPoint.X, RadiusEndPoint.Y, 0);
            Vector3 DimVector = new Vector3();
            // DimVector points from EP toward the circle point: outward when inside, inward when
            // outside.
            DimVector.Create(RadiusEndPoint.X - EP.X, RadiusEndPoint.Y - EP.Y, 0); //A pontok különbsége megadja a vektort
            DimVector.Normalize();
            Vector3 DimDirVector = DimVector.Clone();

            //A feszítővonallal merőleges vektor:
            double tmp = DimDirVector.x;
            DimDirVector.x = DimDirVector.y;
            DimDirVector.y = -tmp;

            // The arrowhead base is 4 px back from the circle point, with barbs 1.5 px to each
            // side. Both barb lines meet at RadiusEndPoint.
            Vector3 DimLineFP = vEP.Subtract(DimVector.Multiply(4));
            Vector3 DimLineSP = DimLineFP.Add(DimDirVector.Multiply(1.5));
            Vector3 DimLineEP = DimLineFP.Add(DimDirVector.Multiply(-1.5));
            g.DrawLine(P, EP, RadiusEndPoint);
            g.DrawLine(P,
                new PointF((float)DimLineSP.x, (float)DimLineSP.y),
                RadiusEndPoint);
            g.DrawLine(P,
                new PointF((float)DimLineEP.x, (float)DimLineEP.y),
                RadiusEndPoint);


            // A 4 px cross at EP: the center when Inside is true, the outer start of the leader
            // otherwise.
            g.DrawLine(P,
                new PointF(EP.X - 2f, EP.Y),
                new PointF(EP.X + 2f, EP.Y));

            g.DrawLine(P,
                new PointF(EP.X, EP.Y - 2f),
                new PointF(EP.X, EP.Y + 2f));

            SizeF TextSize = g.MeasureString(Text, font);
            double DimMeasureLineLength = Math.Sqrt(
                (EP.X - RadiusEndPoint.X) * (EP.X - RadiusEndPoint.X) +
                (EP.Y - RadiusEndPoint.Y) * (EP.Y - RadiusEndPoint.Y));
            // Subtracting 4 leaves the leader length without the arrowhead, which is what the
            // label width is compared against.
            DimMeasureLineLength -= 4;
            Vector3 TextCP = new Vector3();
            TextCP.Create(EP.X, EP.Y, 0);
            // When the label fits, the anchor moves along the leader by half a radius plus half
            // the label width and sideways by 1.2 label heights, and the alignment is forced to
            // Center/Near. Otherwise the anchor sits 2 px behind EP and keeps the alignment chosen
            // from Orient.
            if (DimMeasureLineLength >= TextSize.Width)
            {
                TextCP.AddToMe(DimVector.Multiply(0.5 * Radius));
                TextCP.AddToMe(DimDirVector.Multiply(TextSize.Height * 1.2));
                TextCP.AddToMe(DimVector.Multiply(0.5 * TextSize.Width));
                rajzfelirat_formatum_globalsarok.Alignment = StringAlignment.Center;
                rajzfelirat_formatum_globalsarok.LineAlignment = StringAlignment.Near;
            }
            else
            {
                TextCP.AddToMe(DimVector.Multiply(-2));
            }
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.TranslateTransform((float)TextCP.x, (float)TextCP.y);
            g.DrawString(Text, font, new SolidBrush(Kottaszin), new PointF(0, 0), rajzfelirat_formatum_globalsarok);
            g.ResetTransform();
        }
        /// <summary>
        /// The base version leaves List unchanged.
        /// </summary>
        protected virtual void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List) { }

        /// <summary>
        /// Segments are added to one GraphicsPath in list order, and GDI+ joins consecutive
        /// segments of a figure with straight lines, so small gaps between records close up. The
        /// path is filled as a region with B and outlined with P.
        /// </summary>
        public void DrawPolygon(Graphics g, List<DrawLineGeomRec> List, Brush B, Pen P)
        {
            GraphicsPath path = new GraphicsPath();

            foreach (DrawLineGeomRec DLGR in List)
            {
                if (DLGR.Type == LineType.Linear)
                {
                    path.AddLine(DLGR.SP, DLGR.EP);
                }
                else if (DLGR.Type == LineType.Circular)
                {
                    float R = DLGR.Radius();
                    // The bounding square of the arc's circle. AddArc takes it together with the
                    // degree angles stored by AddNextArc.
                    RectangleF Rect = new RectangleF(DLGR.CP.X - R, DLGR.CP.Y - R, 2 * R, 2 * R);
                    path.AddArc(Rect, (float)DLGR.StartAngle, (float)DLGR.SweepAngle);
                }

            }
            Region FillArea = new Region(path);
            g.FillRegion(B, FillArea);
            g.DrawPath(P, path);

        }

        public virtual void Draw(Graphics g, bool Enabled)
        {
            // The whole visible area is cleared to white before any shape is drawn, so each Draw
            // starts from an empty canvas.
            g.FillRectangle(new SolidBrush(Color.White), g.VisibleClipBounds);
            w = g.VisibleClipBounds.Width;
            h = g.VisibleClipBounds.Height;
            w1 = (float)(RajzKitoltes * w);
            h1 = (float)(RajzKitoltes * h);
        }

        /// <summary>
        /// Draws two translucent red diagonals across the w × h area recorded by the last Draw.
        /// Before any Draw, w and h are 0 and no visible cross appears.
        /// </summary>
        public void DrawDisabledSign(Graphics g)
        {
            Pen P = new Pen(Color.FromArgb(120, 255, 0, 0), 3);
            PointF P1 = new PointF() { X = 0, Y = 0 };
            PointF P2 = new PointF() { X = 0, Y = h };
            PointF P3 = new PointF() { X = w, Y = h };
            PointF P4 = new PointF() { X = w, Y = 0 };
            g.DrawLine(P, P1, P3);
            g.DrawLine(P, P2, P4);
        }
    }
}
