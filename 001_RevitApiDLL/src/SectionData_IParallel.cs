using RevitApiDLL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL
{
	/// <summary>
	/// Párhuzamos Öv I keresztmetszet leíró osztály
	/// </summary>
	public class SectionData_IParallel : SectionData
	{
		private double H = 0;
		private double B = 0;
		private double tf = 0;
		private double tw = 0;
		private double r = 0;

		public SectionData_IParallel() : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.IParallelFlange)
		{
			H = 300;
			B = 80;
			tf = 20;
			tw = 10;
			r = 15;
		}

		public SectionData_IParallel(double _H, double _B, double _tf, double _tw, double _r) : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.IParallelFlange)
		{
			H = _H;
			B = _B;
			tf = _tf;
			tw = _tw;
			r = _r;
		}

		/// <summary>
		/// After the base data the doubles follow the same sequence as the Index values in
		/// GetParamNames.
		/// </summary>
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

        public override void Draw(Graphics g, bool Enabled)
		{
			base.Draw(g, Enabled);

			if (H == 0 || B == 0 || tf == 0 || tw == 0)
				return;

			// a keresztmetszetnek a belefér a rendelkezésre álló négyzetbe
			// ezért meg kell állapítani, hogy melyik méret az irányadó (H vagy B)
			// és ehhez képest mennyi a rajzolandó méret:

			float Ratio = 1;
			// The larger of H and B sets Ratio and the other extent is rescaled; the zero check
			// above means neither divisor is zero. The defaults H=300 and B=80 give Ratio = h1/300
			// and w1 = 80*Ratio.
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

			// The tw label spans the web centred at mid-width. The radius label is centred at (B/2
			// + tw/2 + r, tf + r) times Ratio, which is the top-right fillet centre that
			// CalcPoints places last; this holds in both Ratio branches.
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
				"r", SzovegFont, DimOrient.edoNW, true);

			if (!Enabled)
				DrawDisabledSign(g);
		}

		/// <summary>
		/// Goes down the left tip of the top flange, along its underside, through the top-left
		/// fillet, down the web's left face, through the bottom-left fillet and out along the
		/// bottom flange. It then climbs the right side in mirror order and ends along the top
		/// edge. Only R2 is moved before each call.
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

			// These are the straight lengths between fillets. Since 2*hbelso + 2*r1 + w = b and
			// vbelso + 2*t + 2*r1 = h, the final line lands on TopLeft. With the defaults and
			// Ratio 1: hbelso = (80-10-30)/2 = 20 and vbelso = 300-40-30 = 230.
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
				// The centre sits straight below the arc start and level with its end. With the
				// defaults this arc runs from (20,20) about (20,35) to (35,35), on the web face x
				// = (b-w)/2. When r is zero the arcs are skipped, and the straight lengths alone
				// still add up to b and h.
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

			// On the right half the underside, bottom-right fillet, web right face and top-right
			// fillet come in reverse, walking upward.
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
