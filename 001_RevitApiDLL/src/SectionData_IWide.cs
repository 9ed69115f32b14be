using RevitApiDLL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL
{
	/// <summary>
	/// Széles Övű I keresztmetszet leíró osztály
	/// </summary>
	public class SectionData_IWide : SectionData
	{
		private double H = 0;
		private double B = 0;
		private double tf = 0;
		private double tw = 0;
		private double r = 0;

        /// <summary>
        /// Passes the IWideFlange shape to the base and starts from a square sample section.
        /// </summary>
        public SectionData_IWide() : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.IWideFlange)
        {
			H = 300;
			B = 300;
			tf = 25;
			tw = 10;
			r = 25;
        }

        public SectionData_IWide(double _H, double _B, double _tf, double _tw, double _r ) : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.IWideFlange)
        {
			H = _H;
			B = _B;
			tf = _tf;
			tw = _tw;
			r = _r;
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

		public override void Draw(Graphics g, bool Enabled)
		{
			base.Draw(g, Enabled);

			if (H == 0 || B == 0 || tf == 0 || tw == 0)
				return;

			// a keresztmetszetnek a belefér a rendelkezésre álló négyzetbe
			// ezért meg kell állapítani, hogy melyik méret az irányadó (H vagy B)
			// és ehhez képest mennyi a rajzolandó méret:

			float Ratio = 1;
			// With the square defaults H equals B, so the else branch runs: Ratio = w1/300 and h1
			// becomes 300*Ratio, equal to w1. The zero check above keeps both divisors non-zero.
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

			PointF TopLeft = new PointF((float)((w - w1) * 0.5), (float)((h - h1) * 0.5));

			Pen P = new Pen(KonturSzin, 1);
			SolidBrush B2 = new SolidBrush(KitoltesSzin);

			List<RevitApiDLL.DrawLineGeomRec> LineData = new List<RevitApiDLL.DrawLineGeomRec>();
			CalcPoints(TopLeft, Ratio, ref LineData);
			DrawPolygon(g, LineData, B2, P);

			// The H-2*tf label covers the web height between the flanges on the right edge. The
			// radius label's centre, (B/2 + tw/2 + r, tf + r) scaled, matches the top-right fillet
			// centre built in CalcPoints.
			PointF Center = new PointF((float)(w * 0.5), (float)(h * 0.5));

			// méretek bejelölése
			// tf

			DrawDimension(g,
				new PointF(TopLeft.X + w1, TopLeft.Y + h1),
				new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(Ratio * tf)),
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
				new PointF(TopLeft.X + 0.5f * w1 - 0.5f * (float)(Ratio * tw), TopLeft.Y + 0.5f * h1),
				new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(Ratio * tw), TopLeft.Y + 0.5f * h1),
				Center,
				"tw", SzovegFont, 1);

			// r

			DrawRadiusDimension(g,
				new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(Ratio * tw) + (float)(Ratio * r),
									TopLeft.Y + (float)(Ratio * tf) + (float)(Ratio * r)),
				(float)(Ratio * r),
				"r",
				SzovegFont,
				DimOrient.edoNW, true);

			if (!Enabled)
				DrawDisabledSign(g);
		}

		/// <summary>
		/// Traces the outline from TopLeft: the left tip of the top flange, its underside, the
		/// top-left fillet, the web's left face and the bottom-left fillet. It then follows the
		/// bottom flange and climbs back up the right side, finishing along the top edge. Only R2
		/// is changed before each AddNextLine or AddNextArc call.
		/// </summary>
		protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<RevitApiDLL.DrawLineGeomRec> List)
		{

			List.Clear();

			// alap és felső szélesség
			float t = (float)(Ratio * tf);
			float w = (float)(Ratio * tw);

			// magasság és szélesség
			float h = (float)(Ratio * (H));
			float b = (float)(Ratio * B);

			// lágysugár
			float r1 = (float)(Ratio * r);

			// These are the straight lengths between the fillets. Because 2*hbelso + 2*r1 + w = b
			// and vbelso + 2*t + 2*r1 = h, the last line ends at TopLeft. With the defaults and
			// Ratio 1: hbelso = (300-10-50)/2 = 120 and vbelso = 300-50-50 = 200.
			float hbelso = (b - w - 2 * r1) * 0.5f;
			float vbelso = h - 2 * t - 2 * r1;

			PointF R1 = new PointF(TopLeft.X, TopLeft.Y);
			PointF R2 = new PointF(TopLeft.X, TopLeft.Y + t);
			PointF O = new PointF();
			AddNextLine(ref R1, ref R2, List);

			R2.X = R2.X + hbelso;
			AddNextLine(ref R1, ref R2, List);

			// lágysugár
			if (r > 0)
			{
				// The centre is level with the arc end and straight below its start. With the
				// defaults this gives a quarter circle from (120,25) to (145,50) about (120,50).
				// When r is zero the arcs are skipped, and the straight lengths alone still sum to
				// b and h.
				O.X = R2.X;
				R2.X = R2.X + r1;
				R2.Y = R2.Y + r1;
				O.Y = R2.Y;
				AddNextArc(ref R1, ref R2, O, List, true);
			}

			R2.Y = R2.Y + vbelso;
			AddNextLine(ref R1, ref R2, List);

			// lágysugár
			if (r > 0)
			{
				O.Y = R2.Y;
				R2.X = R2.X - r1;
				R2.Y = R2.Y + r1;
				O.X = R2.X;
				AddNextArc(ref R1, ref R2, O, List, true);
			}

			// mostan visszamegyünk balra
			R2.X = R2.X - hbelso;
			AddNextLine(ref R1, ref R2, List);

			R2.Y = R2.Y + t;
			AddNextLine(ref R1, ref R2, List);

			R2.X = R2.X + b;
			AddNextLine(ref R1, ref R2, List);

			R2.Y = R2.Y - t;
			AddNextLine(ref R1, ref R2, List);

			// The right half repeats the left in mirror order, walked upward: flange underside,
			// bottom-right fillet, web right face, top-right fillet.
			R2.X = R2.X - hbelso;
			AddNextLine(ref R1, ref R2, List);

			if (r > 0)
			{
				O.X = R2.X;
				R2.X = R2.X - r1;
				R2.Y = R2.Y - r1;
				O.Y = R2.Y;
				AddNextArc(ref R1, ref R2, O, List, true);
			}

			R2.Y = R2.Y - vbelso;
			AddNextLine(ref R1, ref R2, List);

			if (r > 0)
			{
				O.Y = R2.Y;
				R2.X = R2.X + r1;
				R2.Y = R2.Y - r1;
				O.X = R2.X;
				AddNextArc(ref R1, ref R2, O, List, true);
			}

			R2.X = R2.X + hbelso;
			AddNextLine(ref R1, ref R2, List);

			R2.Y = R2.Y - t;
			AddNextLine(ref R1, ref R2, List);

			R2.X = R2.X - b;
			AddNextLine(ref R1, ref R2, List);
		}
	}

}
