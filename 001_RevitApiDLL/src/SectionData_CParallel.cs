/*
 * Describes a parallel-flange C section by H, B, tf, tw and r, writes those values to a binary
 * stream after the base data, and draws a dimensioned preview. Draw picks a scale and centres the
 * section. It then has CalcPoints rebuild the outline as lines and fillet arcs in a list, fills
 * that list through DrawPolygon and labels the sizes. The five fields are set only by the
 * constructors. GetParamNames and WriteToStream both use the order H, B, tf, tw, r.
 */
using RevitApiDLL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL
{
	/// <summary>
	/// Párhuzamos Övű C keresztmetszet leíró osztály
	/// </summary>
	public class SectionData_CParallel : SectionData
	{
		private double H = 0;
		private double B = 0;
		private double tf = 0;
		private double tw = 0;
		private double r = 0;

        public SectionData_CParallel() : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.CParallelFlange)
        {
			H = 300;
			B = 50;
			tf = 15;
			tw = 10;
			r = 15;
        }

        /// <summary>
        /// Values are stored as given; a zero H, B, tf or tw later makes Draw stop after the base
        /// drawing.
        /// </summary>
        public SectionData_CParallel(double _H, double _B, double _tf, double _tw, double _r ) : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.CParallelFlange)
        {
			H = _H;
			B = _B;
			tf = _tf;
			tw = _tw;
			r = _r;
        }

        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
		{
			// kulcsra még szükség lehet, ezért kiiratjuk az ősosztályt is
			base.WriteToStream(writer, FileVersion, prefix);
			writer.WriteDouble(H, prefix, "H");
			writer.WriteDouble(B, prefix, "B");
			writer.WriteDouble(tf, prefix, "tf");
			writer.WriteDouble(tw, prefix, "tw");
			writer.WriteDouble(r, prefix, "r");
		}

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();

            // ezután jönnek a saját paraméterlista elemek
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            Result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            Result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            Result.Add(new ParamNameOrderRec() { Index = 4, Name = "r" });
            return Result;
        }

        /// <summary>
        /// Walks the outline clockwise on screen from TopLeft: top edge, flange tip, flange
        /// underside, upper fillet, web inner face (the web is on the left), lower fillet, lower
        /// flange, then the bottom and left edges. R1 is never reassigned here; R2 is moved to the
        /// next corner before each AddNextLine or AddNextArc call.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<RevitApiDLL.DrawLineGeomRec> List)
		{

			List.Clear();

			// alap és felső szélesség
			float t = (float)(Ratio * tf);
			// These locals w and h hide the inherited members of the same name for the rest of
			// this method.
			float w = (float)(Ratio * tw);

			// magasság és szélesség
			float h = (float)(Ratio * (H));
			float b = (float)(Ratio * B);

			// lágysugár
			float r1 = (float)(Ratio * r);

			float hbelso = (b - w - 2 * r1) * 0.5f;
			float vbelso = h - 2 * t - 2 * r1;
			float cy = TopLeft.Y + 0.5f * h;

			PointF R1 = new PointF(TopLeft.X, TopLeft.Y);
			PointF R2 = new PointF(TopLeft.X + b, TopLeft.Y);
            PointF O = new PointF();
            AddNextLine(ref R1, ref R2, List);

			R2.Y = R2.Y + t;
			AddNextLine(ref R1, ref R2, List);

			R2.X = (float)(TopLeft.X + w + r1);
			AddNextLine(ref R1, ref R2, List);

			// lágysugár
			O.X = R2.X;
			// The fillet centre lies r1 below the flange underside and r1 right of the web face.
			// With the defaults and Ratio 1 the arc runs from (25,15) about (25,30) to (10,30),
			// measured from TopLeft.
			O.Y = R2.Y + r1;
			R2 = O;
			R2.X = R2.X - r1;

			AddNextArc(ref R1, ref R2, O, List, true);

			// Mirroring across cy reuses the upper fillet for the lower one: with h=300 the end
			// (10,30) becomes (10,270) and the centre (25,270).
			MirrorToHorizontalLine(ref R2, cy);
			MirrorToHorizontalLine(ref O, cy);

			AddNextLine(ref R1, ref R2, List);

			R2.X = R2.X + r1;
			R2.Y = O.Y + r1;

			// lágysugár
			AddNextArc(ref R1, ref R2, O, List, true);

			R2.X = TopLeft.X + b;
			AddNextLine(ref R1, ref R2, List);

			R2.Y = TopLeft.Y + h;
			AddNextLine(ref R1, ref R2, List);

			R2.X = TopLeft.X;
			AddNextLine(ref R1, ref R2, List);

			R2 = TopLeft;
			AddNextLine(ref R1, ref R2, List);
		}


        public override void Draw(Graphics g, bool Enabled)
		{
			base.Draw(g, Enabled);

			// This return also skips the disabled mark.
			if (H == 0 || B == 0 || tf == 0 || tw == 0)
				return;

			// a keresztmetszetnek a belefér a rendelkezésre álló négyzetbe
			// ezért meg kell állapítani, hogy melyik méret az irányadó (H vagy B)
			// és ehhez képest mennyi a rajzolandó méret:

			float Ratio = 1;
			// The larger of H and B governs, and equal values take the else branch; the zero check
			// above keeps both divisors non-zero. With H=300 and B=50, Ratio is h1/300 and w1
			// becomes 50*Ratio, a sixth of h1.
			if (H > B)
			{
				Ratio = (float)(h1 / H);
				w1 = Ratio * (float)B;
			}
			else
			{
				Ratio = (float)(w1 / B);
				h1 = Ratio * (float)H;
			}

			// Splits the leftover w-w1 and h-h1 space evenly on both sides.
			PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));

			Pen P = new Pen(KonturSzin, 1);
			SolidBrush B2 = new SolidBrush(KitoltesSzin);

			List<RevitApiDLL.DrawLineGeomRec> LineData = new List<RevitApiDLL.DrawLineGeomRec>();
			CalcPoints(TopLeft, Ratio, ref LineData);
			DrawPolygon(g, LineData, B2, P);

			// The radius label below is centred on (tw+r, tf+r) times Ratio from TopLeft, the same
			// point CalcPoints uses as the upper fillet centre, so the two must change together.
			PointF Center = new PointF((float)(w * 0.5), (float)(h * 0.5));

			// méretek bejelölése
			// tf

			DrawDimension(g,
				new PointF(TopLeft.X + w1, TopLeft.Y + h1),
				new PointF(TopLeft.X + w1, TopLeft.Y +h1 - (float)(Ratio * tf)),
				Center,
				"tf", SzovegFont, 1);

			// H-2tf

			DrawDimension(g,
				new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(Ratio * tf)),
				new PointF(TopLeft.X + w1, TopLeft.Y + (float)(Ratio * tf)),
				Center,
				"H-2*tf", SzovegFont, 1);

			// tf

			DrawDimension(g,
				new PointF(TopLeft.X + w1, TopLeft.Y + (float)(Ratio * tf)),
				new PointF(TopLeft.X + w1, TopLeft.Y),
				Center,
				"tf", SzovegFont, 1);

			// H

			DrawDimension(g,
				new PointF(TopLeft.X + w1, TopLeft.Y + h1),
				new PointF(TopLeft.X + w1, TopLeft.Y),
				Center,
				"H", SzovegFont, 2);

			// B

			DrawDimension(g,
				new PointF(TopLeft.X, TopLeft.Y),
				new PointF(TopLeft.X + w1, TopLeft.Y),
				Center,
				"B", SzovegFont, 1);

			// tw

			DrawDimension(g,
				new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1),
				new PointF(TopLeft.X + (float)(Ratio * tw), TopLeft.Y + 0.5f * h1),
				Center,
				"tw", SzovegFont, 1);
			
			// r

			DrawRadiusDimension(g,
				new PointF(TopLeft.X + (float)(Ratio * tw) + (float)(Ratio * r), 
									TopLeft.Y + (float)(Ratio * tf) + (float)(Ratio * r)),
				(float)(Ratio * r), 
				"r", 
				SzovegFont, 
				DimOrient.edoNW,
				true);

			if (!Enabled)
				DrawDisabledSign(g);
		}

	}

}
