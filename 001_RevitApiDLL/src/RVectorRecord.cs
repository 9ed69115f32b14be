/*
 * Removes duplicate 3D points by snapping each coordinate to an integer grid cell and keying a
 * dictionary on that cell. RVectorRecord.Create computes the cell, and VectorComparer treats two
 * records as equal when their cells match. Vector3List builds a record with its scale before every
 * lookup, add or delete. The dictionary value and the record's Index carry an index supplied by
 * the caller, and WriteToStream writes out every stored key.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Runtime.CompilerServices;

namespace RevitApiDLL
{
	public struct RVectorRecord
	{
		public Vector3 Vector;
		public Vector3I StoreData;
		public int Index;

		/// <summary>
		/// Eps acts as a multiplier, and Vector3List passes 1/epsilon. With a scale of 1000, x =
		/// 1.2345 gives Floor(1234.5) = 1234 and x = -0.0005 gives Floor(-0.5) = -1.
		/// </summary>
		public void Create(Vector3 V, double Eps)
		{
			this.Vector = V;
			StoreData.x = (int)Math.Floor((V.x) * Eps);
			StoreData.y = (int)Math.Floor((V.y) * Eps);
			StoreData.z = (int)Math.Floor((V.z) * Eps);
		}

		public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
		{
			writer.WriteDouble(Vector.x, pref: prefix, source: "Vector.x");
			writer.WriteDouble(Vector.y, pref: prefix, source: "Vector.y");
			writer.WriteDouble(Vector.z, pref: prefix, source: "Vector.z");
			writer.WriteInt32(StoreData.x, pref: prefix, source: "StoreData.x");
			writer.WriteInt32(StoreData.y, pref: prefix, source: "StoreData.y");
			writer.WriteInt32(StoreData.z, pref: prefix, source: "StoreData.z");
			writer.WriteInt32(Index, pref: prefix, source: "Index");
		}
	}

	internal class VectorComparer : IEqualityComparer<RVectorRecord>
	{
		/// <summary>
		/// Only the grid cell counts: Vector and Index are ignored, so records built from two
		/// points in the same cell are duplicates.
		/// </summary>
		public bool Equals(RVectorRecord A, RVectorRecord B)
		{
			return (A.StoreData.x == B.StoreData.x) && (A.StoreData.y == B.StoreData.y) && (A.StoreData.z == B.StoreData.z);
		}

		public int GetHashCode(RVectorRecord A)
		{
			return Math.Abs(A.StoreData.x + A.StoreData.y + A.StoreData.z);
		}
	}

	public class Vector3List : Dictionary<RVectorRecord, int>
	{
		/// <summary>
		/// Precision for distinguishing vectors
		/// </summary>
		private double fEps = 0.00001;

		private readonly double fScale = 1_100_000;

		/// <summary>
		/// Passing the comparer to the base dictionary makes every key match by grid cell; an
		/// epsilon of 0.001 gives fScale = 1000.
		/// </summary>
		public Vector3List(double _Epsilon) : base(new VectorComparer())
		{
			fEps = _Epsilon;
			fScale = 1 / fEps;
		}

		private int IndexOf(RVectorRecord V)
		{
			int Ret = -1;
			if (TryGetValue(V, out Ret))
			{
				return Ret;
			}
			else
			{
				return -1;
			}
		}

		private int IndexOf(Vector3 V)
		{
			RVectorRecord item = new RVectorRecord();
			item.Create(V, fScale);
			return IndexOf(item);
		}

		public bool ContainsVector(Vector3 V, out int Index)
		{
			RVectorRecord vector = new RVectorRecord();
			vector.Create(V, fScale);
			Index = IndexOf(vector);
			return Index > -1;
		}

		public bool ContainsVector(RVectorRecord V, out int Index)
		{
			Index = IndexOf(V);
			return Index > -1;
		}

		public bool AddVector(Vector3 V, int Index, out int PointID)
		{
			RVectorRecord item = new RVectorRecord();
			item.Create(V, fScale);
			item.Index = Index;
			int ExistsID = -1;
			// A new point gets the entry count before insertion as its PointID, while a duplicate
			// reports the value stored with the matching key.
			if (!ContainsVector(item, out ExistsID))
			{
				PointID = this.Count();
				Add(item, Index);
				return true;
			}
			else
			{
				PointID = ExistsID;
				return false;
			}
		}

		public void DeleteVector(Vector3 V)
		{
			RVectorRecord item = new RVectorRecord();
			item.Create(V, fScale);
			// The comparer ignores Index, so this record removes whatever entry shares its cell.
			item.Index = 0;
			Remove(item);
		}

		public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
		{
			var keys = Keys.ToArray();
			int size = keys.Count();
			writer.WriteInt32(size, pref: prefix, source: "Count");
			size = 0;
			foreach (var item in keys)
			{
				// Pre-increment makes the prefixes one-based (VR[1], VR[2], ...) in dictionary
				// enumeration order.
				item.WriteToStream(writer, Version, $"VR[{++size}]");
			}
		}
	}
}
