/*
 * Base and concrete classes for parametric cross-section previews and their serialization. Each
 * subclass names its parameters in a fixed order, writes the shape type followed by its values
 * through the BinaryWriter helpers, and draws a scaled, centred picture of the profile with
 * dimension annotations on a GDI+ Graphics. Draw in the base must run first, because it clears the
 * canvas and sets the w, h, w1 and h1 fields that the subclasses rescale and DrawDisabledSign
 * reuses. AddNextLine and AddNextArc chain DrawLineGeomRec segments that DrawPolygon later turns
 * into one filled path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System.Drawing.Drawing2D;

namespace RevitApiDLL
{
    /// <summary>
    /// One named parameter with its position in the section's parameter order; the subclasses
    /// number their entries from 0.
    /// </summary>
    [DataContract()]
    public class ParamNameOrderRec
    {
        /// <summary>
        /// Writes Name before Index, each tagged with the given prefix.
        /// </summary>
        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteString(Name, prefix, "Name");
            writer.WriteInt32(Index, prefix, "Index");
        }

        [DataMember]
        public string Name = "";
        [DataMember]
        public int Index = -1;
    }

    public abstract class SectionData
    {
        #region --- Class implementation ---

        /// <summary>
        /// GetParamNames is virtual-dispatched from this base constructor, so it runs before the
        /// subclass constructor body; subclass fields such as H or B still hold their initial
        /// values then, and overrides must not depend on them. A null result becomes an empty list
        /// so ParamNamesOrdered is non-null after construction.
        /// </summary>
        protected SectionData(StructuralSectionShape _Type)
        {
            Type = _Type;
            ParamNamesOrdered = GetParamNames();
            if (ParamNamesOrdered == null)
                ParamNamesOrdered = new List<ParamNameOrderRec>();
        }

        /// <summary>
        /// Eight compass directions for placing a radius leader. Screen Y grows downward, so edoN
        /// uses a negative Y offset and edoS a positive one.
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

        protected abstract List<ParamNameOrderRec> GetParamNames();

        /// <summary>
        /// The shape type is written first as an int; overrides call this before writing their own
        /// parameters, so the type tag always precedes them.
        /// </summary>
        public virtual void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            writer.WriteInt((int)Type, prefix, "Type");
        }
        protected double RadianToDegree(double angle)
        {
            return angle * (180.0 / System.Math.PI);
        }

        /// <summary>
        /// The segment is recorded and FirstPoint is moved to LastPoint through the ref, so
        /// successive calls with a shared running point produce a connected chain.
        /// </summary>
        protected void AddNextLine(ref PointF FirstPoint, ref PointF LastPoint, List<DrawLineGeomRec> List)
        {
            DrawLineGeomRec V = new DrawLineGeomRec(FirstPoint, LastPoint);
            List.Add(V);
            FirstPoint = LastPoint;
        }

        /// <summary>
        /// Builds an arc from FirstPoint to LastPoint around CenterPoint. Both endpoint angles come
        /// from Atan2 and are normalised to 0..360 degrees, and the sweep is the forward difference
        /// between them. Smaller chooses which of the two possible arcs is kept, and FirstPoint
        /// advances as in AddNextLine.
        /// </summary>
        protected void AddNextArc(ref PointF FirstPoint, ref PointF LastPoint, PointF CenterPoint, List<DrawLineGeomRec> List, bool Smaller = true)
        {
            double FisrtAngle = Math.Atan2((FirstPoint.Y - CenterPoint.Y), (FirstPoint.X - CenterPoint.X));
            if (FisrtAngle < 0.0)
                FisrtAngle += 2 * Math.PI;
            double SecondAngle = Math.Atan2((LastPoint.Y - CenterPoint.Y), (LastPoint.X - CenterPoint.X));
            if (SecondAngle < 0.0)
                SecondAngle += 2 * Math.PI;
            FisrtAngle = RadianToDegree(FisrtAngle);
            SecondAngle = RadianToDegree(SecondAngle);
            if (SecondAngle == 0.0)
                SecondAngle = 360.0;
            // When the end angle lies before the start angle, a full turn is added so the
            // difference is a forward sweep; e.g. start 350 and end 10 become 350 and 370, giving
            // 20.
            if (SecondAngle < FisrtAngle)
                SecondAngle = 360.0 + SecondAngle;//a másik nyílásszöggel

            SecondAngle = SecondAngle - FisrtAngle;
            // With Smaller the sweep is kept at or below 180 in magnitude: 270 becomes -90, so the
            // arc runs the other way. Without it, a sweep under 180 is swapped for the long way
            // round, e.g. 90 becomes -270.
            if (Smaller)
            {
                if (SecondAngle > 180.0)
                {
                    SecondAngle = SecondAngle - 360.0;//Előjeles szöget adunk át!
                }
            }
            else
            {
                if (SecondAngle < 180.0)
                {
                    SecondAngle = SecondAngle - 360.0;//Előjeles szöget adunk át!
                }
            }
            // The start angle and signed sweep, both in degrees, are stored in the form
            // DrawPolygon hands to GraphicsPath.AddArc.
            DrawLineGeomRec A = new DrawLineGeomRec(FirstPoint, LastPoint, CenterPoint, FisrtAngle, SecondAngle);
            List.Add(A);
            FirstPoint = LastPoint;
        }


        /// <summary>
        /// Reflects P in place across the vertical line x = X; e.g. P.X = 30 with X = 50 gives 70.
        /// </summary>
        protected void MirrorToVerticalLine(ref PointF P, float X)
        {
            P.X = 2 * X - P.X;
        }


        /// <summary>
        /// Reflects P in place across the horizontal line y = Y.
        /// </summary>
        protected void MirrorToHorizontalLine(ref PointF P, float Y)
        {
            P.Y = 2 * Y - P.Y;
        }

        /// <summary>
        /// Draws a linear dimension for the segment SP–EP, offset 20·Row pixels to one side, with
        /// tick marks at both ends and Text written along it. ImageCP is a reference point, the
        /// drawing centre in the callers, whose direction from SP decides which side the dimension
        /// goes. A higher Row moves it further out, so several dimensions can be stacked.
        /// </summary>
        protected void DrawDimension(Graphics g, PointF SP, PointF EP, PointF ImageCP, string Text, Font F, int Row = 1)
        {
            Pen P = new Pen(Kottaszin, 1);
            Vector3 S = new Vector3();
            S.Create(SP.X, SP.Y, 0);
            Vector3 E = new Vector3();
            E.Create(EP.X, EP.Y, 0);
            Vector3 D = E.Subtract(S);
            double l = D.Length();
            D.Normalize();
            Vector3 O = D.Clone();

            Vector3 Im = new Vector3();
            Im.Create(ImageCP.X, ImageCP.Y, 0);
            Vector3 X = S.Subtract(Im);
            X.Normalize();
            double y;
            // Turns the unit direction (x, y) into its normal (-y, x); O keeps the original
            // direction along the segment.
            y = D.x; D.x = -D.y; D.y = y;

            // The sign of s, taken from the normal and the direction from ImageCP to SP, decides
            // the side. A negative s negates the normal and sets Flipped, which later keeps the
            // tick slant consistent.
            double s = X.ScalarX(D);
            bool Flipped = false;
            if (Math.Sign(s) == -1)
            {
                D.Negate();//Pozitív síkban legyen
                Flipped = true;
            }
            //Eltolás
            S = S.Add(D.Multiply((float)(20 * Row)));
            E = E.Add(D.Multiply((float)(20 * Row)));

            // The dimension line overshoots each end by 2.5 pixels along the segment direction.
            Vector3 D1 = S.Add(O.Multiply(-2.5));
            Vector3 D2 = E.Add(O.Multiply(2.5));
            g.DrawLine(P, (float)D1.x, (float)D1.y, (float)D2.x, (float)D2.y);

            // Short cross marks 5 pixels long, perpendicular to the line, at both ends; vcenter
            // keeps the end-mark point for the text-fit test below.
            D1 = S.Add(D.Multiply(2.5));
            D2 = S.Add(D.Multiply(-2.5));
            Vector3 D3 = E.Add(D.Multiply(2.5));
            Vector3 D4 = E.Add(D.Multiply(-2.5));
            Vector3 vcenter = D3.Clone();
            g.DrawLine(P, (float)D1.x, (float)D1.y, (float)D2.x, (float)D2.y);
            g.DrawLine(P, (float)D3.x, (float)D3.y, (float)D4.x, (float)D4.y);

            // Shifting the two ends of each mark in opposite directions along O turns it into a
            // slanted stroke. When the normal was negated the two ends swap sides, so the signs
            // are swapped to keep the same slant.
            D1 = D1.Add(O.Multiply((Flipped ? 0.5 : -0.5) * 5));
            D2 = D2.Add(O.Multiply((Flipped ? -0.5 : 0.5) * 5));
            D3 = D3.Add(O.Multiply((Flipped ? 0.5 : -0.5) * 5));
            D4 = D4.Add(O.Multiply((Flipped ? -0.5 : 0.5) * 5));

            g.DrawLine(P, (float)D1.x, (float)D1.y, (float)D2.x, (float)D2.y);
            g.DrawLine(P, (float)D3.x, (float)D3.y, (float)D4.x, (float)D4.y);

            // The distance from the start mark to the end mark stands in for the available length.
            // If the text fits, it is centred on the line's midpoint; otherwise it is placed
            // before the start, 1.2 text widths back.
            SizeF TextSize = g.MeasureString(Text, F);
            double dist = Vector3.Distance(D1, vcenter);
            Vector3 TextPont = S.Clone();
            double size = TextSize.Width;
            if (dist >= size)
            {
                TextPont.AddToMe(O.Multiply(l * 0.5));
                TextPont = TextPont.Add(D.Multiply(1.25));
                TextPont = TextPont.Subtract(O.Multiply(0.5 * TextSize.Width));

            }
            else
            {
                TextPont.AddToMe(O.Multiply(-TextSize.Width * 1.2));
                TextPont = TextPont.Add(D.Multiply(1.25));
            }
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // The origin is moved to the text point and rotated by the line's angle so the label
            // runs along the line. Drawing at y = -Height puts it on the normal side, and
            // ResetTransform restores the identity transform afterwards.
            g.TranslateTransform((float)TextPont.x, (float)TextPont.y);
            double angle = System.Math.Atan2(O.y, O.x);

            g.RotateTransform((float)RadianToDegree(angle)); //Ennyivel elforgatjuk a rendszert.

            g.DrawString(Text, F, new SolidBrush(Kottaszin), new PointF(0.0f, -TextSize.Height));
            g.ResetTransform();

        }

        /// <summary>
        /// Draws a radius leader for a circle centred at Origo: an arrowhead on the circle in the
        /// direction Orient, a small cross at the leader's start and the label Text. Inside draws
        /// from the centre out to the circle. Otherwise the leader starts outside the circle and
        /// points inward. The switch also picks a text alignment suited to each direction.
        /// </summary>
        protected void DrawRadiusDimension(Graphics g, PointF Origo, float Radius, string Text, Font font, DimOrient Orient, bool Inside = true)
        {
            Pen P = new Pen(Kottaszin, 1);
            StringFormat SF = new StringFormat(StringFormatFlags.NoClip);
            PointF MP = Origo;
            PointF Diff = new PointF();
            switch (Orient)
            {
                case DimOrient.edoN:
                    {
                        Diff.X = 0;
                        Diff.Y = -Radius;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Center;
                            SF.LineAlignment = StringAlignment.Near;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Center;
                            SF.LineAlignment = StringAlignment.Far;
                        }
                        break;
                    }
                case DimOrient.edoNE:
                    {
                        // 0.70710677 is the sine and cosine of 45 degrees, so the diagonal offsets
                        // still have length Radius.
                        Diff.X = Radius * 0.70710677f;
                        Diff.Y = -Radius * 0.70710677f;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Far;
                            SF.LineAlignment = StringAlignment.Near;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Near;
                            SF.LineAlignment = StringAlignment.Far;
                        }
                        break;
                    }
                case DimOrient.edoE:
                    {
                        Diff.X = Radius;
                        Diff.Y = 0;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Far;
                            SF.LineAlignment = StringAlignment.Center;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Near;
                            SF.LineAlignment = StringAlignment.Center;
                        }
                        break;
                    }
                case DimOrient.edoSE:
                    {
                        Diff.X = Radius * 0.70710677f;
                        Diff.Y = Radius * 0.70710677f;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Far;
                            SF.LineAlignment = StringAlignment.Far;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Near;
                            SF.LineAlignment = StringAlignment.Near;
                        }
                        break;
                    }
                case DimOrient.edoS:
                    {
                        Diff.X = 0;
                        Diff.Y = Radius;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Center;
                            SF.LineAlignment = StringAlignment.Far;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Center;
                            SF.LineAlignment = StringAlignment.Near;
                        }
                        break;
                    }
                case DimOrient.edoSW:
                    {
                        Diff.X = -Radius * 0.70710677f;
                        Diff.Y = Radius * 0.70710677f;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Near;
                            SF.LineAlignment = StringAlignment.Far;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Far;
                            SF.LineAlignment = StringAlignment.Near;
                        }
                        break;
                    }
                case DimOrient.edoW:
                    {
                        Diff.X = -Radius;
                        Diff.Y = 0;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Near;
                            SF.LineAlignment = StringAlignment.Center;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Far;
                            SF.LineAlignment = StringAlignment.Center;
                        }
                        break;
                    }
                case DimOrient.edoNW:
                    {
                        Diff.X = -Radius * 0.70710677f;
                        Diff.Y = -Radius * 0.70710677f;
                        if (Inside)
                        {
                            SF.Alignment = StringAlignment.Near;
                            SF.LineAlignment = StringAlignment.Near;
                        }
                        else
                        {
                            SF.Alignment = StringAlignment.Far;
                            SF.LineAlignment = StringAlignment.Far;
                        }
                        break;
                    }
            }

            //Ez a sugár végpont értéke
            PointF EndPoint1 = new PointF();
            EndPoint1.X = MP.X + Diff.X;
            EndPoint1.Y = MP.Y + Diff.Y;
            // For an outside leader the start point is pushed out by the same offset again, to
            // twice the radius from Origo; e.g. Radius 10 toward edoE puts the arrow tip at
            // Origo.X+10 and the start at Origo.X+20.
            if (Inside == false)
            {
                //A ponteltolás mértéke
                float DistX = EndPoint1.X - MP.X;
                float DistY = EndPoint1.Y - MP.Y;
                //Most a kiinduló pont lesz a végponttal kapcsolatban az eltolt érték
                MP.X = EndPoint1.X + DistX;
                MP.Y = EndPoint1.Y + DistY;
            }
            Vector3 EP1 = new Vector3();
            EP1.Create(EndPoint1.X, EndPoint1.Y, 0);
            Vector3 ND = new Vector3();
            ND.Create(EndPoint1.X - MP.X, EndPoint1.Y - MP.Y, 0);
            ND.Normalize();
            Vector3 OD = ND.Clone();
            double temp;
            // OD is ND turned by 90 degrees, (x, y) to (y, -x), and is used for the arrowhead's
            // sideways spread and the text offset.
            temp = OD.x; OD.x = OD.y; OD.y = -temp;
            // The arrowhead is two strokes meeting at the tip, starting 4 pixels back along the
            // leader and 1.5 pixels to either side.
            Vector3 R1 = EP1.Subtract(ND.Multiply(4));
            Vector3 R1_1 = R1.Add(OD.Multiply(1.5));
            Vector3 R1_2 = R1.Add(OD.Multiply(-1.5));
            g.DrawLine(P, MP, EndPoint1);
            g.DrawLine(P, new PointF((float)R1_1.x, (float)R1_1.y), EndPoint1);
            g.DrawLine(P, new PointF((float)R1_2.x, (float)R1_2.y), EndPoint1);
            g.DrawLine(P, new PointF(MP.X - 2, MP.Y), new PointF(MP.X + 2, MP.Y));
            g.DrawLine(P, new PointF(MP.X, MP.Y - 2), new PointF(MP.X, MP.Y + 2));
            SizeF TextSize = g.MeasureString(Text, font);
            // Leader length minus the 4-pixel arrowhead decides whether the text fits beside it;
            // the leader is Radius long in both modes.
            double size = Math.Sqrt((MP.X - EndPoint1.X) * (MP.X - EndPoint1.X) + ((MP.Y - EndPoint1.Y) * (MP.Y - EndPoint1.Y)));
            size = size - 4;
            Vector3 TextPont = new Vector3();
            TextPont.Create(MP.X, MP.Y, 0);
            // When it fits, the label is placed partway along the leader and offset sideways by
            // 1.2 text heights, and the alignment chosen by the switch is replaced with
            // Center/Near. Otherwise the label sits 2 pixels behind the start point using the
            // switch's alignment.
            if (size >= TextSize.Width)
            {
                TextPont.AddToMe(ND.Multiply(0.5 * Radius));
                TextPont.AddToMe(OD.Multiply(TextSize.Height * 1.2));
                TextPont.AddToMe(ND.Multiply(0.5 * TextSize.Width));
                SF.Alignment = StringAlignment.Center;
                SF.LineAlignment = StringAlignment.Near;

            }
            else
            {
                TextPont.AddToMe(ND.Multiply(-2));
            }
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.TranslateTransform((float)TextPont.x, (float)TextPont.y);
            g.DrawString(Text, font, new SolidBrush(Kottaszin), new PointF(0, 0), SF);
            g.ResetTransform();

        }
        #region Rajzolási dolgok

        /// <summary>
        /// Fraction of the visible area the section may occupy; e.g. a 200×100 canvas gives a
        /// 140×70 box.
        /// </summary>
        protected const double RajzKitoltes = 0.7;

        /// <summary>
        /// Set by the constructor and written first by WriteToStream.
        /// </summary>
        protected StructuralSectionShape Type = default(StructuralSectionShape);

        /// <summary>
        /// Canvas width, set by Draw from the clip bounds and used to centre the picture and by
        /// DrawDisabledSign.
        /// </summary>
        protected float w = 0;

        protected float h = 0;

        /// <summary>
        /// Target box width, initially RajzKitoltes·w; subclass Draw overrides shrink one of w1 or
        /// h1 to keep the section's proportions.
        /// </summary>
        protected float w1 = 0;

        protected float h1 = 0;

        protected Color KitoltesSzin =  Color.FromArgb(255, 232, 206, 87);
                                                     

        protected Color KonturSzin =  Color.FromArgb(255, 0, 0, 0);

        protected Color Kottaszin =  Color.FromArgb(255, 197, 46, 21);

        protected Color Szovegszin =  Color.FromArgb(255, 18, 112, 29);

        /// <summary>
        /// Font for the dimension labels.
        /// </summary>
        protected Font SzovegFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular);

        /// <summary>
        /// Parameter names in the order the subclass defines, filled once in the constructor.
        /// </summary>
        public List<ParamNameOrderRec> ParamNamesOrdered = null;

        /// <summary>
        /// The base version adds nothing; overrides append outline segments scaled by Ratio from
        /// TopLeft.
        /// </summary>
        protected virtual void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {

        }

        /// <summary>
        /// Clears the visible area to white and sets w, h and the 70% box w1, h1; overrides call
        /// this first and then adjust w1 or h1.
        /// </summary>
        public virtual void Draw(Graphics g, bool Enabled)
        {
            g.FillRectangle(new SolidBrush(Color.White), g.VisibleClipBounds);
            w = g.VisibleClipBounds.Width;
            h = g.VisibleClipBounds.Height;

            w1 = (float)(RajzKitoltes * w);
            h1 = (float)(RajzKitoltes * h);
        }

        /// <summary>
        /// Adds the segments to a single GraphicsPath in list order, so they must already be
        /// arranged as a connected outline. Arcs use the square of side 2·radius around CP with the
        /// stored start and sweep angles. Segments of any other type are skipped, and the path is
        /// filled before its outline is drawn.
        /// </summary>
        public void DrawPolygon(Graphics g, List<DrawLineGeomRec> List, Brush B, Pen P)
        {
            GraphicsPath hPath = new GraphicsPath();

            foreach (DrawLineGeomRec L in List)
            {
                if (L.Type == LineType.Linear)
                {
                    hPath.AddLine(L.SP, L.EP);         
                }
                else if (L.Type == LineType.Circular)
                {
                    float radius = L.Radius();

                    RectangleF r = new RectangleF(L.CP.X - radius, L.CP.Y - radius, 2 * radius, 2 * radius);
                    hPath.AddArc(r, (float)L.StartAngle, (float)L.SweepAngle);
                }
            }
            Region reg = new Region(hPath);
            g.FillRegion(B, reg);
            g.DrawPath(P, hPath);
        }

        /// <summary>
        /// Crosses the whole canvas with two semi-transparent red diagonals; it relies on Draw
        /// having set w and h for the current Graphics.
        /// </summary>
        public void DrawDisabledSign(Graphics g)
        {
            Pen redP = new Pen(Color.FromArgb(120, 255, 0, 0), 3);
            PointF LeftTop = new PointF()
            {
                X = 0,
                Y = 0

            };

            PointF LeftBottom = new PointF()
            {
                X = 0,
                Y = h

            };

            PointF RightBottom = new PointF()
            {
                X = w,
                Y = h

            };
            PointF RightTop = new PointF()
            {
                X = w,
                Y = 0

            };
            g.DrawLine(redP, LeftTop, RightBottom);
            g.DrawLine(redP, LeftBottom, RightTop);
        }
        #endregion
        #endregion --- Class memebers ---
    }

    /// <summary>
    /// Solid rectangle preview with height H and width B in model units; the default constructor
    /// uses 300 by 50.
    /// </summary>
    public class SectionData_Rect : SectionData
    {
        #region --- Class implementation ---

        double H = 0.0;

        double B = 0.0;

        public SectionData_Rect() : base(StructuralSectionShape.RectangleParameterized)
        {
            H = 300.0;
            B = 50.0;
        }

        public SectionData_Rect(double _H, double _B) : base(StructuralSectionShape.RectangleParameterized)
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
        /// The order H then B matches the order WriteToStream writes the values.
        /// </summary>
        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Ret = new List<ParamNameOrderRec>();
            Ret.Add(new ParamNameOrderRec()
            {
                Index = 0,
                Name = "H"
            });
            Ret.Add(new ParamNameOrderRec()
            {
                Index = 1,
                Name = "B"
            });
            return Ret;
        }

        /// <summary>
        /// The larger dimension fills its side of the box and the other is scaled by the same
        /// factor. E.g. a 200×200 canvas gives a 140 box; with H 300 and B 50, Kitoltes is 140/300
        /// ≈ 0.467 and the drawn width is about 23.3 pixels. The result is centred on the canvas.
        /// </summary>
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // A zero dimension leaves only the white background from base.Draw, and the disabled
            // cross is not drawn.
            if (H == 0 || B == 0)
                return;
            float Kitoltes = 1;

            if (H > B)
            {
                Kitoltes = h1 / (float)(H);
                w1 = Kitoltes * (float)(B);
            }
            else
            {
                Kitoltes = w1 / (float)(B);
                h1 = Kitoltes * (float)(H);
            }
            PointF TP = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen P = new Pen(KonturSzin, 1);
            SolidBrush B1 = new SolidBrush(KitoltesSzin);
            g.FillRectangle(B1, TP.X, TP.Y, w1, h1);
            g.DrawRectangle(P, TP.X, TP.Y, w1, h1);
            PointF Droppoint = new PointF((float)(w * 0.5), (float)(h * 0.5));
            //Dimensions
            DrawDimension(g, new PointF(TP.X + w1, TP.Y + h1), new PointF(TP.X + w1, TP.Y), Droppoint, "h", SzovegFont);
            DrawDimension(g, new PointF(TP.X, TP.Y), new PointF(TP.X + w1, TP.Y), Droppoint, "b", SzovegFont);
            if(!Enabled)
                DrawDisabledSign(g);

        }
        #endregion --- Class memebers ---
    }

    /// <summary>
    /// Hollow circular pipe preview with outer diameter D and wall thickness t; the default
    /// constructor uses 300 and 10.
    /// </summary>
    public class SectionData_Pipe : SectionData
    {
        #region --- Class implementation ---

        double D = 0.0;

        double t = 0.0;

        public SectionData_Pipe() : base(StructuralSectionShape.PipeStandard)
        {
            D = 300.0;
            t = 10.0;
        }

        public SectionData_Pipe(double _D, double _t) : base(StructuralSectionShape.PipeStandard)
        {
            D = _D;
            t = _t;
        }

        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, "D");
            writer.WriteDouble(t, prefix, "t");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Ret = new List<ParamNameOrderRec>();
            Ret.Add(new ParamNameOrderRec()
            {
                Index = 0,
                Name = "D"
            });
            Ret.Add(new ParamNameOrderRec()
            {
                Index = 1,
                Name = "t"
            });
            return Ret;
        }

        /// <summary>
        /// The circle's size is the smaller side of the box, and Kitoltes converts model units to
        /// pixels. E.g. on a 200×100 canvas the box is 140×70, the circle 70 pixels, and with D 300
        /// the scale is about 0.233, so t 10 gives a wall about 2.3 pixels thick.
        /// </summary>
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            float Kitoltes = 1;

            if (D == 0 || t == 0)
                return;
            if (w1 < h1)
            {
                Kitoltes = w1 / (float)(D);
                h1 = w1;
            }
            else
            {
                Kitoltes = h1 / (float)(D);
                w1 = h1;
            }
            PointF TP = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));
            Pen P = new Pen(KonturSzin, 1);
            SolidBrush B1 = new SolidBrush(KitoltesSzin);
            g.FillEllipse(B1, TP.X, TP.Y, w1, h1);
            g.DrawEllipse(P, TP.X, TP.Y, w1, h1);

            // The bore is painted white over the filled disc, inset by the scaled wall thickness
            // on every side, then outlined.
            g.FillEllipse(new SolidBrush(Color.White), TP.X + (float)(Kitoltes * t), TP.Y + (float)(Kitoltes * t), w1 - (float)(2 * Kitoltes * t), h1 - (float)(2 * Kitoltes * t));
            g.DrawEllipse(P, TP.X + (float)(Kitoltes * t), TP.Y + (float)(Kitoltes * t), w1 - (float)(2 * Kitoltes * t), h1 - (float)(2 * Kitoltes * t));

            PointF Droppoint = new PointF((float)(w * 0.5), (float)(h * 0.5));
            //adimensions
            DrawDimension(g, new PointF(TP.X + w1, TP.Y + h1), new PointF(TP.X + w1, TP.Y), Droppoint, "D", SzovegFont);
            // The wall-thickness dimension spans from the inner edge to the outer edge at the top
            // of the circle.
            DrawDimension(g, new PointF(TP.X + 0.5f * w1, TP.Y + (float)(Kitoltes * t)), new PointF(TP.X + 0.5f * w1, TP.Y), Droppoint, "t", SzovegFont);
            if (!Enabled)
                DrawDisabledSign(g);
        }
        #endregion --- Class memebers ---
    }
}
