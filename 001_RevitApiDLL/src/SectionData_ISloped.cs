using RevitApiDLL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL
{
	/// <summary>
	/// Lejtős Övű I keresztmetszet leíró osztály
	/// </summary>
	public class SectionData_ISloped : SectionData
	{
		private double H = 0;
		private double B = 0;
		private double tf = 0;
		private double tw = 0;
		private double r1 = 0;
		private double r2 = 0;

		public SectionData_ISloped() : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.ISlopedFlange)
		{
			H = 300;
			B = 150;
			tf = 25;
			tw = 10;
			r1 = 15;
			r2 = 15;
		}

		public SectionData_ISloped(double _H, double _B, double _tf, double _tw, double _r1, double _r2) : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.ISlopedFlange)
		{
			H = _H;
			B = _B;
			tf = _tf;
			tw = _tw;
			r1 = _r1;
			r2 = _r2;
		}

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();

            // ezután jönnek a saját paraméterlista elemek
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            Result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            Result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            Result.Add(new ParamNameOrderRec() { Index = 4, Name = "r1" });
            Result.Add(new ParamNameOrderRec() { Index = 5, Name = "r2" });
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
			writer.WriteDouble(r1, prefix, "r1");
			writer.WriteDouble(r2, prefix, "r2");
		}

		/// <summary>
		/// Works from the section's top-left corner for the top-left quarter only. O1 and M1 are
		/// the centre and tangent point of the r2 fillet at the flange tip; O2 and M2 are those of
		/// the r1 fillet at the web.
		/// </summary>
		private void CalcCircleParams(ref double A, 
										ref double Beta,
										ref PointF O1, 
										ref PointF M1, 
										ref PointF O2, 
										ref PointF M2)
		{
			// Beta is used in radians by Math.Cos, Math.Sin and Math.Tan below.
			Beta = 0.13909594148207133;
			double bs = B / 4;
			double t0 = tf;
			double r_2 = r2;
			// A is the flange thickness at the outer edge: tf less r2/cos(Beta) and less
			// tan(Beta)*(bs - r2). This makes the tangent line from M1 to M2 reach depth tf
			// exactly at x = bs = B/4.
			A = t0 - r_2 / Math.Cos(Beta) - Math.Tan(Beta) * (bs - r_2);

			double r_1 = r1;

			double cb_0 = 0;
			double cb_1 = 0;
			double cb_2 = 0;

			cb_0 = r_2 / Math.Cos(Beta);
			cb_1 = Math.Tan(Beta) * (2 * bs - r_1 - r_2 - 0.5 * (tw));
			cb_2 = r_1 / Math.Cos(Beta);

			// O2 sits r1 left of the web face at B/2 - tw/2. Its height adds cb_1, the rise of the
			// slope over the horizontal distance between the two centres, plus each radius divided
			// by cos(Beta).
			O1.X = (float)(r_2);
			O1.Y = (float)(A);
			O2.X = (float)(2 * bs - r_1 - (tw) * 0.5);
			O2.Y = (float)(A + cb_0 + cb_1 + cb_2);

			// M1 and M2 lie in opposite directions from their centres along the same angle. The
			// segment between them therefore has slope tan(Beta) and meets both circles at right
			// angles to their radii.
			M1.X = (float)(r_2 - Math.Sin(Beta) * r_2);
			M1.Y = (float)(A + Math.Cos(Beta) * r_2);
			M2.X = (float)(2 * bs - r_1 - (tw) * 0.5 + Math.Sin(Beta) * r_1);
			M2.Y = (float)(A + cb_0 + cb_1 + cb_2 - Math.Cos(Beta) * r_1);

			Beta = 82.03;
		}

		/// <summary>
		/// The locals r1 and r2 below hide the fields and hold scaled radii, while CalcCircleParams
		/// still reads the unscaled fields. Its points are then multiplied by Ratio and shifted by
		/// TopLeft.
		/// </summary>
		protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<RevitApiDLL.DrawLineGeomRec> List)
		{

			List.Clear();

			// öv vastagsága a szélen
			float t = 0;

			// gerincvastagság
			float w = (float)(Ratio * tw);

			// magasság és szélesség
			float h = (float)(Ratio * H);
			float b = (float)(Ratio * B);

			// lágysugarak
			float r1 = (float)(Ratio * this.r1);
			float r2 = (float)(Ratio * this.r2);


			float cx = TopLeft.X + 0.5f * b;
			float cy = TopLeft.Y + 0.5f * h;
			double Alpha = 0;
			double Beta = 0;

			// körív-adatok
			PointF O1 = new PointF();
			PointF M1 = new PointF();
			PointF O2 = new PointF();
			PointF M2 = new PointF();
			PointF O = new PointF();

			CalcCircleParams(ref Alpha, ref Beta, ref O1, ref M1, ref O2, ref M2);

			O1.X = O1.X * Ratio + TopLeft.X;
			O1.Y = O1.Y * Ratio + TopLeft.Y;
			O2.X = O2.X * Ratio + TopLeft.X;
			O2.Y = O2.Y * Ratio + TopLeft.Y;
			M1.X = M1.X * Ratio + TopLeft.X;
			M1.Y = M1.Y * Ratio + TopLeft.Y;
			M2.X = M2.X * Ratio + TopLeft.X;
			M2.Y = M2.Y * Ratio + TopLeft.Y;

			// t is the scaled edge thickness A, used for the flange tips at all four corners.
			t = (float)(Alpha * Ratio);

			PointF R1 = new PointF(TopLeft.X, TopLeft.Y);
			PointF R2 = new PointF(TopLeft.X + b, TopLeft.Y);

			AddNextLine(ref R1, ref R2, List);

			R2.Y = R2.Y + t;

			AddNextLine(ref R1, ref R2, List);

			// The four points start in the top-left quarter. Each mirror across cx or cy moves
			// them to the quarter the walk reaches next: top-right, bottom-right, bottom-left,
			// then back to top-left.
			MirrorToVerticalLine(ref O1, cx);
			MirrorToVerticalLine(ref O2, cx);
			MirrorToVerticalLine(ref M1, cx);
			MirrorToVerticalLine(ref M2, cx);

			R2 = M1;
			O = O1;

			AddNextArc(ref R1, ref R2, O, List, true);

			R2 = M2;

			AddNextLine(ref R1, ref R2, List);

			// The root fillet ends on the web's right face at cx + w/2, level with its centre O2.
			R2.X = TopLeft.X + b * 0.5f + 0.5f * w;
			R2.Y = O2.Y;
			O = O2;

			AddNextArc(ref R1, ref R2, O, List, true);

			MirrorToHorizontalLine(ref O1, cy);
			MirrorToHorizontalLine(ref O2, cy);
			MirrorToHorizontalLine(ref M1, cy);
			MirrorToHorizontalLine(ref M2, cy);
			MirrorToHorizontalLine(ref R2, cy);

			AddNextLine(ref R1, ref R2, List);

			R2 = M2;
			O = O2;

			AddNextArc(ref R1, ref R2, O, List, true);

			R2 = M1;

			AddNextLine(ref R1, ref R2, List);

			R2.X = TopLeft.X + b;
			R2.Y = TopLeft.Y + h - t;
			O = O1;

			AddNextArc(ref R1, ref R2, O, List, true);

			R2.Y = TopLeft.Y + h;

			AddNextLine(ref R1, ref R2, List);

			MirrorToVerticalLine(ref R2, cx);

			AddNextLine(ref R1, ref R2, List);

			MirrorToVerticalLine(ref O1, cx);
			MirrorToVerticalLine(ref O2, cx);
			MirrorToVerticalLine(ref M1, cx);
			MirrorToVerticalLine(ref M2, cx);

			// R2 has not moved since the bottom edge, so this call joins the same corner to
			// itself. Any change to the number or order of calls in this method shifts the
			// LineData positions that Draw reads.
			AddNextLine(ref R1, ref R2, List);

			R2.Y = TopLeft.Y + h - t;

			AddNextLine(ref R1, ref R2, List);

			R2 = M1;
			O = O1;

			AddNextArc(ref R1, ref R2, O, List, true);

			R2 = M2;

			AddNextLine(ref R1, ref R2, List);

			O = O2;
			R2.X = TopLeft.X + b * 0.5f - w * 0.5f;
			R2.Y = O.Y;

			AddNextArc(ref R1, ref R2, O, List, true);

			MirrorToHorizontalLine(ref O1, cy);
			MirrorToHorizontalLine(ref O2, cy);
			MirrorToHorizontalLine(ref M1, cy);
			MirrorToHorizontalLine(ref M2, cy);
			MirrorToHorizontalLine(ref R2, cy);

			AddNextLine(ref R1, ref R2, List);

			R2 = M2;
			O = O2;

			AddNextArc(ref R1, ref R2, O, List, true);

			R2 = M1;

			AddNextLine(ref R1, ref R2, List);

			O = O1;
			// The tip fillet ends on the left edge at the height of O1, t below TopLeft, where the
			// last line up to TopLeft starts.
			R2.X = TopLeft.X;
			R2.Y = O.Y;

			AddNextArc(ref R1, ref R2, O, List, true);

			R2 = TopLeft;

			AddNextLine(ref R1, ref R2, List);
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

			// The tf label stands at three quarters of the width, B/4 in from the right edge,
			// where CalcCircleParams makes the sloped underside reach depth tf.
			PointF Center = new PointF((float)(w * 0.5), (float)(h * 0.5));

            // méretek bejelölése
            // tf

            DrawDimension(g,
				new PointF(TopLeft.X + 0.75f * w1, TopLeft.Y + (float)(Ratio * tf)),
				new PointF(TopLeft.X + 0.75f * w1, TopLeft.Y),
				Center,
				"tf", SzovegFont, 1);

			// H

			DrawDimension(g,
				new PointF(TopLeft.X + w1, TopLeft.Y + h1),
				new PointF(TopLeft.X + w1, TopLeft.Y),
				Center,
				"H", SzovegFont, 1);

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


			// r2

			PointF R1;
			PointF R2;
			// Counting one LineData entry per AddNextLine or AddNextArc call in CalcPoints,
			// position 17 is the top-left root fillet around O2 (radius r1) and 19 the top-left
			// tip fillet around O1 (radius r2). Hence R2 feeds the r1 label and R1 the r2 label.
			R2 = LineData[17].CP;
			R1 = LineData[19].CP;
			DrawRadiusDimension(g,
				R1,
				(float)(Ratio * r2),
				"r2",
				SzovegFont,
				DimOrient.edoSW,
				false);

			// r1

			DrawRadiusDimension(g,
				R2,
				(float)(Ratio * r1),
				"r1",
				SzovegFont,
				DimOrient.edoNE,
				true);

			if (!Enabled)
				DrawDisabledSign(g);
		}
	}

}
