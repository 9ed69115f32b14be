/*
 * Holds six section dimensions in millimetres and draws a T outline with a sloped flange
 * underside, built like the split sloped-flange shape with the same tip and root fillet
 * construction. The difference is that both web faces lean inward toward the bottom edge.
 * CalcCircleParams gives left-half points in unscaled millimetres. CalcPoints scales them and
 * mirrors them across the centre line for the right half and then back. Draw fits the figure by
 * one ratio, fills the traced outline and places dimension marks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;

namespace RevitApiDLL.SectionAnalysis.Geometry;

public class SectionData_StructuralTees : SectionData
{
	private double H;

	private double B;

	private double tf;

	private double tw;

	private double r1;

	private double r2;

	public SectionData_StructuralTees(StructuralSectionStructuralTees structuralTees, StructuralSectionShape shape)
		: base(shape)
	{
		H = UnitUtils.ConvertFromInternalUnits(structuralTees.Height, UnitTypeId.Millimeters);
		B = UnitUtils.ConvertFromInternalUnits(structuralTees.Width, UnitTypeId.Millimeters);
		tf = UnitUtils.ConvertFromInternalUnits(structuralTees.FlangeThickness, UnitTypeId.Millimeters);
		tw = UnitUtils.ConvertFromInternalUnits(structuralTees.WebThickness, UnitTypeId.Millimeters);
		// FlangeFillet is stored as r1 and WebFillet as r2; the outline uses r1 at the web root
		// and r2 at the flange tips.
		r1 = UnitUtils.ConvertFromInternalUnits(structuralTees.FlangeFillet, UnitTypeId.Millimeters);
		r2 = UnitUtils.ConvertFromInternalUnits(structuralTees.WebFillet, UnitTypeId.Millimeters);
	}

	public SectionData_StructuralTees()
		: base(StructuralSectionShape.StructuralTees)
	{
		H = 300.0;
		B = 150.0;
		tf = 15.0;
		tw = 15.0;
		r1 = 15.0;
		r2 = 10.0;
	}

	/// <summary>
	/// Values are stored as given; there is no unit conversion on this path.
	/// </summary>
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

	/// <summary>
	/// Base fields first, then H, B, tf, tw, r1 and r2; GetParamNames lists the same order as
	/// indexes 0–5.
	/// </summary>
	public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
	{
		base.WriteToStream(writer, FileVersion, prefix);
		writer.WriteDouble(H, prefix, "H");
		writer.WriteDouble(B, prefix, "B");
		writer.WriteDouble(tf, prefix, "tf");
		writer.WriteDouble(tw, prefix, "tw");
		writer.WriteDouble(r1, prefix, "r1");
		writer.WriteDouble(r2, prefix, "r2");
	}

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
			Name = "r1"
		});
		list.Add(new ParamNameOrderRec
		{
			Index = 5,
			Name = "r2"
		});
		return list;
	}

	private void CalcCircleParams(ref double A, ref double Beta, ref PointF O1, ref PointF M1, ref PointF O2, ref PointF M2)
	{
		Beta = 0.13909594148207133;
		double num = B / 4.0;
		double num2 = tf;
		double num3 = r2;
		// A is the tip depth that puts the underside, tangent to the r2 tip circle, at depth tf a
		// quarter of B in from the tip.
		A = num2 - num3 / Math.Cos(Beta) - Math.Tan(Beta) * (num - num3);
		double num4 = r1;
		double num5 = 0.0;
		double num6 = 0.0;
		double num7 = 0.0;
		num5 = num3 / Math.Cos(Beta);
		num6 = Math.Tan(Beta) * (2.0 * num - num4 - num3 - 0.5 * tw);
		num7 = num4 / Math.Cos(Beta);
		O1.X = (float)num3;
		O1.Y = (float)A;
		// The root fillet centre is r1 left of the web face and r1 perpendicular below the
		// underside, found by adding r1/cos(Beta) to the line depth at that x.
		O2.X = (float)(2.0 * num - num4 - (double)tw * 0.5);
		O2.Y = (float)(A + num5 + num6 + num7);
		// Each tangent point lies one radius from its centre along the underside's normal, so the
		// arcs meet the sloped segment smoothly.
		M1.X = (float)((double)num3 - Math.Sin(Beta) * (double)num3);
		M1.Y = (float)(A + Math.Cos(Beta) * (double)num3);
		M2.X = (float)(2.0 * num - num4 - (double)tw * 0.5 + Math.Sin(Beta) * (double)num4);
		M2.Y = (float)(A + num5 + num6 + num7 - Math.Cos(Beta) * (double)num4);
		Beta = 82.03;
	}

	/// <summary>
	/// Traces the same clockwise chain as the sloped-flange shape, except that the web faces are
	/// straight lines that move toward the centre line at the bottom.
	/// </summary>
	protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
	{
		List.Clear();
		float num = 0f;
		float num2 = (float)((double)Ratio * tw);
		float num3 = (float)((double)Ratio * H);
		float num4 = (float)((double)Ratio * B);
		float num5 = (float)((double)Ratio * r1);
		float num6 = (float)((double)Ratio * r2);
		float num7 = TopLeft.X + num4 * 0.5f;
		float num8 = TopLeft.Y + num3 * 0.5f;
		double A = 0.0;
		double Beta = 0.0;
		PointF p;
		PointF O = p = default(PointF);
		PointF p2;
		PointF M = p2 = default(PointF);
		PointF pointF = default(PointF);
		CalcCircleParams(ref A, ref Beta, ref O, ref M, ref pointF, ref p);
		// Scales by Ratio, then shifts by TopLeft, putting each point in drawing coordinates.
		O.X = O.X * Ratio + TopLeft.X;
		O.Y = O.Y * Ratio + TopLeft.Y;
		pointF.X = pointF.X * Ratio + TopLeft.X;
		pointF.Y = pointF.Y * Ratio + TopLeft.Y;
		M.X = M.X * Ratio + TopLeft.X;
		M.Y = M.Y * Ratio + TopLeft.Y;
		p.X = p.X * Ratio + TopLeft.X;
		p.Y = p.Y * Ratio + TopLeft.Y;
		num = (float)(A * (double)Ratio);
		PointF CP = new PointF(TopLeft.X, TopLeft.Y);
		PointF pointF2 = new PointF(TopLeft.X + num4, TopLeft.Y);
		AddNextLine(ref CP, ref pointF2, List);
		pointF2.Y += num;
		AddNextLine(ref CP, ref pointF2, List);
		// Moves the left-half points to the right side; the matching calls further down bring them
		// back.
		MirrorToVerticalLine(ref O, num7);
		MirrorToVerticalLine(ref pointF, num7);
		MirrorToVerticalLine(ref M, num7);
		MirrorToVerticalLine(ref p, num7);
		pointF2 = M;
		p2 = O;
		AddNextArc(ref CP, ref pointF2, p2, List, LeftTurn: true);
		pointF2 = p;
		AddNextLine(ref CP, ref pointF2, List);
		pointF2.X = TopLeft.X + num4 * 0.5f + num2 * 0.5f;
		pointF2.Y = pointF.Y;
		p2 = pointF;
		AddNextArc(ref CP, ref pointF2, p2, List, LeftTurn: true);
		// num9 is an angle in radians, as Math.Tan takes it; the bottom of the right web face
		// moves inward by (H/2)·tan(num9) from the line x = centre + tw/2.
		double num9 = 0.026179939;
		pointF2.X -= num3 * 0.5f * (float)Math.Tan(num9);
		pointF2.Y = TopLeft.Y + num3;
		AddNextLine(ref CP, ref pointF2, List);
		// The mirrored corner is the bottom-left one, so the bottom edge is tw minus twice that
		// inward shift.
		MirrorToVerticalLine(ref pointF2, num7);
		AddNextLine(ref CP, ref pointF2, List);
		MirrorToVerticalLine(ref O, num7);
		MirrorToVerticalLine(ref pointF, num7);
		MirrorToVerticalLine(ref M, num7);
		MirrorToVerticalLine(ref p, num7);
		pointF2 = pointF;
		// The line up from the bottom-left corner ends at O2.X + r1, the untapered left web face,
		// giving the mirrored lean.
		pointF2.X += num5;
		p2 = pointF;
		AddNextLine(ref CP, ref pointF2, List);
		pointF2 = p;
		AddNextArc(ref CP, ref pointF2, p2, List, LeftTurn: true);
		pointF2 = M;
		AddNextLine(ref CP, ref pointF2, List);
		pointF2 = O;
		pointF2.X = TopLeft.X;
		p2 = O;
		AddNextArc(ref CP, ref pointF2, p2, List, LeftTurn: true);
		pointF2 = TopLeft;
		AddNextLine(ref CP, ref pointF2, List);
	}

	public override void Draw(Graphics g, bool Enabled)
	{
		base.Draw(g, Enabled);
		if (H == 0.0 || B == 0.0 || tf == 0.0 || tw == 0.0)
		{
			return;
		}
		float num = 1f;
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
		// tf is marked B/4 in from the right tip, the point where the underside is exactly tf
		// deep.
		DrawDimension(g, new PointF(topLeft.X + 0.75f * w1, topLeft.Y + (float)(num * tf)), new PointF(topLeft.X + 0.75f * w1, topLeft.Y), pointF, "tf", SzovegFont, 1);
		DrawDimension(g, new PointF(topLeft.X + w1, topLeft.Y + h1), new PointF(topLeft.X + w1, topLeft.Y), pointF, "H", SzovegFont, 1);
		DrawDimension(g, new PointF(topLeft.X, topLeft.Y), new PointF(topLeft.X + w1, topLeft.Y), pointF, "B", SzovegFont, 1);
		DrawDimension(g, new PointF(topLeft.X + 0.5f * w1 - 0.5f * (float)(num * tw), topLeft.Y + 0.5f * h1), new PointF(topLeft.X + 0.5f * w1 + 0.5f * (float)(num * tw), topLeft.Y + 0.5f * h1), pointF, "tw", SzovegFont, 1);
		// These fixed indexes follow the segment order CalcPoints emits; changing the number or
		// order of segments there moves the r1 and r2 marks.
		PointF O = List[10].CP;
		PointF M = List[8].CP;
		DrawRadiusDimension(g, M, (float)(num * r1), "r1", SzovegFont, SectionData.DimOrient.edoNE, bDiameter: true);
		DrawRadiusDimension(g, O, (float)(num * r2), "r2", SzovegFont, SectionData.DimOrient.edoSW, bDiameter: true);
		if (!Enabled)
		{
			DrawDisabledSign(g);
		}
	}
}
