using System.IO;
using axData;

namespace RevitApiDLL
{
    /// <summary>
    /// Material of the import file. FIndex is its 1-based index there; 0 marks the default entry
    /// and materials no element uses.
    /// </summary>
    public class AxMaterial
    {
        internal ImportFromAxis FOwner;
        internal int FIndex;
        internal string RNev = "";
        internal AxisMaterialType RTipKod = AxisMaterialType.amtMisc;
        internal double _rE1, _rE2, _rE3, _rPo1, _rPo2, _rPo3, _rG1, _rG2, _rG3, _rHe1, _rHe2, _rHe3, _rFs;
        internal double FolyFesz, TorFesz, NyomoFesz;
        internal double _rfvk, _rft0K, _rft90K, _rfc0K, _rfc90K;
        /// <summary>
        /// The Revit material chosen in the material dialog; CreateNewMaterial asks ToMaterial for
        /// one made from this data instead.
        /// </summary>
        internal Autodesk.Revit.DB.Material AssignedMaterial;
        internal bool CreateNewMaterial;

        public static AxMaterial Create(ImportFromAxis importobj) => new AxMaterial { FOwner = importobj };

        public static AxMaterial CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version, int index)
        {
            AxMaterial result = Create(importobj);
            result.FIndex = index;
            result.LoadFromStream(reader, prefix, version);
            return result;
        }

        /// <summary>
        /// Layout: name, Int32 type code, then 21 doubles whatever the type: moduli E1-E3, Poisson
        /// ratios, shear moduli G1-G3, thermal coefficients, unit weight, yield, tensile and
        /// compressive strength, and the five wood strengths.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            RNev = reader.ReadString(prefix, nameof(RNev));
            RTipKod = (AxisMaterialType)reader.ReadInt32(prefix, nameof(RTipKod));
            double Read(string name) => reader.ReadDouble(prefix, name);
            _rE1 = Read(nameof(_rE1)); _rE2 = Read(nameof(_rE2)); _rE3 = Read(nameof(_rE3));
            _rPo1 = Read(nameof(_rPo1)); _rPo2 = Read(nameof(_rPo2)); _rPo3 = Read(nameof(_rPo3));
            _rG1 = Read(nameof(_rG1)); _rG2 = Read(nameof(_rG2)); _rG3 = Read(nameof(_rG3));
            _rHe1 = Read(nameof(_rHe1)); _rHe2 = Read(nameof(_rHe2)); _rHe3 = Read(nameof(_rHe3));
            _rFs = Read(nameof(_rFs));
            FolyFesz = Read(nameof(FolyFesz)); TorFesz = Read(nameof(TorFesz)); NyomoFesz = Read(nameof(NyomoFesz));
            _rfvk = Read(nameof(_rfvk)); _rft0K = Read(nameof(_rft0K)); _rft90K = Read(nameof(_rft90K));
            _rfc0K = Read(nameof(_rfc0K)); _rfc90K = Read(nameof(_rfc90K));
        }

        /// <summary>
        /// Display name of the type code, as the material catalogue lists the types.
        /// </summary>
        internal string TipKodStr() => (int)RTipKod < AxisMaterials.MaterialTypeNames.Count ? AxisMaterials.MaterialTypeNames[(int)RTipKod] : RTipKod.ToString();

        /// <summary>
        /// The document's material of this name, made from this data when it is missing.
        /// </summary>
        internal Autodesk.Revit.DB.Material ToMaterial()
        {
            var adapter = new AxRevitAdapter(FOwner.FActiveDocument);
            adapter.LoadMaterials();
            return adapter.FindOrCreateMaterial(this);
        }
    }

    /// <summary>
    /// Keyed by FIndex as read.
    /// </summary>
    public class AxMaterialStore : DataDictionary<AxMaterial>
    {
        public AxMaterialStore() : base(d => d.FIndex)
        {
        }
    }

    /// <summary>
    /// Rebar steel of the import file: name and characteristic yield strength. It is read to keep
    /// the stream in step; nothing uses it yet.
    /// </summary>
    internal class AxRebarMaterial
    {
        internal string RNev;
        internal double RFyk;

        internal static AxRebarMaterial CreateFromStream(BinaryReader reader, string prefix, int version) =>
            new AxRebarMaterial { RNev = reader.ReadString(prefix, nameof(RNev)), RFyk = reader.ReadDouble(prefix, nameof(RFyk)) };
    }

    internal class AxRebarMaterialList : DataList<AxRebarMaterial>
    {
    }
}
