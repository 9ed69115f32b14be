/*
 * Caches Revit wall, wall-foundation and floor types keyed by the material and width of their
 * single layer plus a foundation flag, so a matching type can be found before a new one is made.
 * Each subclass constructor filters the document by class and hands the collector to CollectTypes;
 * with a null document the dictionary stays empty.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{ 
	public struct WallAndFloorTypeKey
	{
		public double Width;
		public long MaterialId;
		public bool IsFoundation;

		public override int GetHashCode()
		{
			return Width.GetHashCode() ^ MaterialId.GetHashCode() ^ IsFoundation.GetHashCode();
		}

		/// <summary>
		/// Width is compared with exact ==, so 0.2 and 0.2000001 count as different keys;
		/// GetHashCode XORs the same three fields and so agrees with this.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is WallAndFloorTypeKey key) {
				return Width == key.Width
				    && MaterialId == key.MaterialId
				    && IsFoundation == key.IsFoundation;

			}

			return false;
		}

		public override string ToString() => ToString("WallAndFloorTypeKey");
		public string ToString(string prefix)
		{
			return $"{prefix} matId={MaterialId}, layerWidth={Width:F}m ,isFoundation={IsFoundation}";
		}
	}
	
	public abstract class WallAndFloorTypes: Dictionary<WallAndFloorTypeKey, HostObjAttributes> 
	{
		/// <summary>
		/// Types with no compound structure, or with anything other than exactly one layer, are
		/// skipped. Keys always use isFoundation false, and when two types share a key the first
		/// one enumerated is kept.
		/// </summary>
		protected void CollectTypes(FilteredElementCollector collector)
		{
			foreach (var element in collector) {
				var comp = ((HostObjAttributes) element).GetCompoundStructure();
				if (comp == null) continue;
				if (comp.LayerCount != 1) continue;
				var key = Key(comp.GetMaterialId(0).Value, comp.GetLayerWidth(0), false);
				if (!ContainsKey(key)) Add(key, (HostObjAttributes) element);
			}
		}

		internal WallAndFloorTypeKey Key(long materialId, double width, bool isFoundation) => new WallAndFloorTypeKey
		 {
			Width = width,
			MaterialId = materialId,
			IsFoundation = isFoundation
		};

		internal bool HasTypeOf(WallAndFloorTypeKey key, out HostObjAttributes type)
		{
			return TryGetValue(key, out type);
		}
		
		/// <summary>
		/// Dictionary.Add throws ArgumentException when the key is already present, whereas
		/// CollectTypes checks first.
		/// </summary>
		internal void AddTypeOf(WallAndFloorTypeKey key, HostObjAttributes type)
		{
			Add(key, type);
		}

		internal void RemoveTypeOf(WallAndFloorTypeKey key)
		{
			Remove(key);
		}
		
	}

	public class WallTypes : WallAndFloorTypes
	{
		internal WallTypes(Document doc)
		{
			if (doc == null) return;
			CollectTypes(new FilteredElementCollector(doc).OfClass(typeof(WallType)));
		}
	}

	class WallFoundationTypes : WallAndFloorTypes
	{
		internal WallFoundationTypes(Document doc)
		{
			if (doc == null) return;
			CollectTypes(new FilteredElementCollector(doc).OfClass(typeof(WallFoundationType)));
		}
	}

	class FloorTypes : WallAndFloorTypes
	{
		internal FloorTypes(Document doc)
		{
			if (doc == null) return;
			CollectTypes(new FilteredElementCollector(doc).OfClass(typeof(FloorType)));
		}
	}
}
