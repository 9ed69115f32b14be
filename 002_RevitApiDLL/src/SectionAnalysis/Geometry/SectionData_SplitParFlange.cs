/*
 * Holds five section dimensions in millimetres, writes them after the base record and draws a
 * dimensioned T-shaped outline: a full-width flange tf deep over a centred web tw wide, joined by
 * fillets of radius r. Draw picks one scale factor from the larger of H and B and centres the
 * figure. CalcPoints then traces the outline at that scale into segment records, and DrawPolygon
 * fills and strokes them before the dimension marks go on top.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;

namespace RevitApiDLL.SectionAnalysis.Geometry;

public class SectionData_SplitParFlange : SectionData
{
	private double H;

	private double B;

	private double tf;

	private double tw;

	private double r;

	public SectionData_SplitParFlange(StructuralSectionISplitParallelFlange iSplitParallelFlange, StructuralSectionShape shape)
		: base(shape)
	{
		// Revit lengths arrive in internal units; converting each to millimetres here keeps the
		// drawing and the stream output in one unit.
		H = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.Height, UnitTypeId.Millimeters);
		B = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.Width, UnitTypeId.Millimeters);
		tf = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.FlangeThickness, UnitTypeId.Millimeters);
		tw = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.WebThickness, UnitTypeId.Millimeters);
		r = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.WebFillet, UnitTypeId.Millimeters);
	}

	public SectionData_SplitParFlange()
		: base(StructuralSectionShape.ISplitParallelFlange)
	{
		H = 300.0;
		B = 150.0;
		tf = 15.0;
		tw = 10.0;
		r = 15.0;
	}

	/// <summary>
	/// Values are stored as given, with none of the millimetre conversion the Revit constructor
	/// applies.
	/// </summary>
	public SectionData_SplitParFlange(double _H, double _B, double _tf, double _tw, double _r)
		: base(StructuralSectionShape.ISplitParallelFlange)
	{
		H = _H;
		B = _B;
		tf = _tf;
		tw = _tw;
		r = _r;
	}

	/// <summary>
	/// Index order 0–4 matches the order WriteToStream writes H, B, tf, tw and r.
	/// </summary>
	protected override List<ParamNameOrderRec> GetParamNames()
	{
		List<ParamNameOrderRec> list = new List<ParamNameOrderRec>();
		list.Add(new ParamNameOrderRec
		{
			Index = 0,
			Name = "H"
		});
		list.Add(new ParamNameOrderRec
		{
			Index = 1,
			Name = "B"
		});
		list.Add(new ParamNameOrderRec
		{
			Index = 2,
			Name = "tf"
		});
		list.Add(new ParamNameOrderRec
		{
			Index = 3,
			Name = "tw"
		});
		list.Add(new ParamNameOrderRec
		{
			Index = 4,
			Name = "r"
		});
		return list;
	}

	public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
	{
		// Base fields go first; the five doubles then follow in a fixed order that forms this
		// shape's stream layout.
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
		// A zero H or B would divide by zero in the ratio below, so drawing ends after the base
		// drawing; a zero tf or tw ends it too.
		if (H == 0.0 || B == 0.0 || tf == 0.0 || tw == 0.0)
		{
			return;
		}
		float num = 1f;
		// One ratio scales both axes so proportions hold: the longer side sets it and the other of
		// w1/h1 is recomputed. Example: H = 300, B = 150, h1 = 200 gives a ratio of 0.667 and w1 =
		// 100.
		if (H > B)
		{
			num = (float)((double)h1 / H);
			w1 = num * (float)B;
		}
		else
		{
			num = (float)((double)w1 / B);
			h1 = num * (float)H;
		}
		PointF topLeft = new PointF((float)((double)(w - w1) * 0.5), (float)((double)(h - h1) * 0.5));
		Pen pen = new Pen(KonturSzin, 1f);
		SolidBrush brush = new SolidBrush(KitoltesSzin);
		List<DrawLineGeomRec> List = new List<DrawLineGeomRec>();
		CalcPoints(topLeft, num, ref List);
		DrawPolygon(g, List, brush, pen);
		PointF pointF = new PointF((float)((double)w * 0.5), (float)((double)h * 0.5));
		DrawDimension(g, new PointF(topLeft.X + 0.6f * w1, topLeft.Y + num * (float)tf), new PointF(topLeft.X + 0.6f * w1, topLeft.Y), pointF, "tf", SzovegFont, 1);
		DrawDimension(g, new PointF(topLeft.X + w1, topLeft.Y + h1), new PointF(topLeft.X + w1, topLeft.Y), pointF, "H", SzovegFont, 1);
		DrawDimension(g, new PointF(topLeft.X, topLeft.Y), new PointF(topLeft.X + w1, topLeft.Y), pointF, "B", SzovegFont, 1);
		DrawDimension(g, new PointF(topLeft.X + 0.5f * w1 - 0.5f * (float)(num * tw), topLeft.Y + 0.5f * h1), new PointF(topLeft.X + 0.5f * w1 + 0.5f * (float)(num * tw), topLeft.Y + 0.5f * h1), pointF, "tw", SzovegFont, 1);
		// The radius mark centre equals the right fillet's arc centre in CalcPoints: the web face
		// plus r across, the flange underside plus r down.
		DrawRadiusDimension(g, new PointF(topLeft.X + 0.5f * w1 + 0.5f * (float)(num * tw) + (float)(num * r), topLeft.Y + (float)(num * tf) + (float)(num * r)), (float)(num * r), "r", SzovegFont, SectionData.DimOrient.edoNW, bDiameter: true);
		if (!Enabled)
		{
			DrawDisabledSign(g);
		}
	}

	/// <summary>
	/// Traces the outline clockwise, each Add call continuing from CP. With the defaults, Ratio 1
	/// and TopLeft (0,0), the path is (0,0), (150,0), (150,15), (95,15), arc to (80,30), (80,300),
	/// (70,300), (70,30), arc to (55,15), (0,15), back to (0,0).
	/// </summary>
	protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
	{
		List.Clear();
		float num = (float)((double)Ratio * tf);
		float num2 = (float)((double)Ratio * tw);
		float num3 = (float)((double)Ratio * H);
		float num4 = (float)((double)Ratio * B);
		float num5 = (float)((double)Ratio * r);
		float num6 = (num4 - num2 - 2f * num5) * 0.5f;
		PointF CP = new PointF(TopLeft.X, TopLeft.Y);
		PointF CP2 = new PointF(TopLeft.X + num4, TopLeft.Y);
		PointF pointF = default(PointF);
		AddNextLine(ref CP, ref CP2, List);
		CP2.Y += num;
		AddNextLine(ref CP, ref CP2, List);
		// Moves to where the right fillet starts: the centre line plus half the web plus r.
		CP2.X = CP2.X - 0.5f * num4 + num5 + 0.5f * num2;
		AddNextLine(ref CP, ref CP2, List);
		// With r = 0 both arcs are skipped and the flange meets the web at a sharp corner.
		if ((double)r > 0.0)
		{
			pointF.X = CP2.X;
			CP2.X -= num5;
			CP2.Y += num5;
			pointF.Y = CP2.Y;
			AddNextArc(ref CP, ref CP2, pointF, List, LeftTurn: true);
		}
		CP2.Y = TopLeft.Y + num3;
		AddNextLine(ref CP, ref CP2, List);
		CP2.X -= num2;
		AddNextLine(ref CP, ref CP2, List);
		CP2.Y = TopLeft.Y + num + num5;
		AddNextLine(ref CP, ref CP2, List);
		if ((double)r > 0.0)
		{
			// The left fillet centre sits r left of the web face at the same height, so the arc
			// ends on the flange underside at depth tf.
			pointF = CP2;
			pointF.X -= num5;
			CP2 = pointF;
			CP2.Y = TopLeft.Y + num;
			AddNextArc(ref CP, ref CP2, pointF, List, LeftTurn: true);
		}
		CP2.X = TopLeft.X;
		AddNextLine(ref CP, ref CP2, List);
		CP2 = TopLeft;
		AddNextLine(ref CP, ref CP2, List);
	}
}
