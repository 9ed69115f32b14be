/*
 * Declares the option enums for the ClipperLib namespace: clip operations, fill rules, path roles
 * and offset join and end styles, plus two internal enums for edge direction and side.
 */
using System.Diagnostics.Contracts;

namespace ClipperLib
{
	/// <summary>
	/// Members take implicit values in listed order, so ctIntersection is 0 and is the default
	/// value of a ClipType field.
	/// </summary>
	public enum ClipType { 
		ctIntersection, 
		ctUnion, 
		ctDifference, 
		ctXor
	}
	
	internal enum Direction {dRightToLeft, dLeftToRight};
	
	internal enum EdgeSide {esLeft, esRight};
	
	public enum EndType { 
		etClosedPolygon, 
		etClosedLine, 
		etOpenButt, 
		etOpenSquare, 
		etOpenRound
	}
	
	public enum JoinType { 
		jtSquare, 
		jtRound, 
		jtMiter
	}
	
	public enum PolyFillType { 
		pftEvenOdd, 
		pftNonZero, 
		pftPositive, 
		pftNegative
	}
	
	public enum PolyType { 
		ptSubject, 
		ptClip
	}
}
