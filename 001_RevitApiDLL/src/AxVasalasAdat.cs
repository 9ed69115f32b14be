/*
 * Holds the reinforcement description of one structural element read from a binary stream, plus a
 * list type for such records. CreateFromStream builds the object with its importer and calls
 * LoadFromStream. LoadFromStream reads a size-prefixed record: a header, then a settings block
 * from record version 3 on, then reinforcement layers until the record's byte length is used up.
 * Each layer gets this object as its owner and reads the element type set here, so the header must
 * be read before any layer. The first and last layers are exposed as top and bottom reinforcement.
 */
using Autodesk.Revit;
using System;
using System.IO;
using System.Collections.Generic;
using axData;

namespace RevitApiDLL
{
    public class AxVasalasAdatList : DataList<AxVasalasAdat>
    {
        public AxVasalasAdatList()
        {
        }
    }

    public class AxVasalasAdat : ImportAdat
    {
        public readonly Logger
            Log = Logger.GetChannel("Vasalás", eLogLevel.Debug);

        public int ElementID;
        public eElementType ElementType { get; internal set; }

        /// <summary>
        /// Filled in stream order by LoadFromStream. Index 0 is the top layer and the last index is
        /// the bottom layer.
        /// </summary>
        public readonly List<AxVasalasReteg>
            FVasalasRetegek = new List<AxVasalasReteg>();
        public Matrix4x4 FMatrix;


        public AxVasalasReteg TopReinforcement
        {
            // With one layer, that layer is the top reinforcement and BottomReinforcement is null.
            // With three layers, index 0 is top, index 2 is bottom, and index 1 is neither.
            get => FVasalasRetegek.Count > 0 ? FVasalasRetegek[0] : null;
        }
        public AxVasalasReteg BottomReinforcement
        {
            get => FVasalasRetegek.Count > 1 ? FVasalasRetegek[FVasalasRetegek.Count - 1] : null;
        }
        public double rRegioVastagsag;

        public readonly List<int> ContourReinforcementIds = new List<int>();
        public readonly List<int> ExtraReinforcementIds = new List<int>();
        public string MaterialQuality { get; set; } = "B500A";
        /// <summary>
        /// Keyed by each descriptor's RebarDescriptorID as read; a repeated ID in the stream makes
        /// Dictionary.Add throw.
        /// </summary>
        public readonly Dictionary<int, TRegioRebarDescriptor> RebarDescriptors = new Dictionary<int, TRegioRebarDescriptor>();

        public bool rKellSzeges;
        public bool rKellLyukerosites;
        public bool rToldHosszSzabvSzerinti;
        public bool rLehorgHosszSzabvSzerinti;

        // kicsit specialisak: Beállitások

        public AxVasalasAdat(ImportFromAxis importobj)
            : base()
        {
            // Sets only the inherited FOwner; all data stays empty or at its default until
            // LoadFromStream runs.
            FOwner = importobj;
        }

        public static AxVasalasAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader,
            string prefix, int version)
        {
            var stream = new AxVasalasAdat(importobj);
            stream.LoadFromStream(reader, prefix, version);
            return stream;
        }

        public double rLyukerositoAtmero;
        public double rLH1;
        public double rLH2;
        public eLeszegesTipus rLeszegesPreferencia;
        public eNemEgyertelmuViselkedes rNemEgyertelmuViselkedes;
        public bool rKellZartKengyelHaRovid;
        public double rRovidArany;

        public readonly List<RLeszegesRec> rLeszegesek = new List<RLeszegesRec>();

        public eBeagyRegioKezeles rBeagyRegio_KNB;
        public eBeagyRegioKezeles rBeagyRegio_BNK;

        public bool rFal;
        public eKengyelKialakitas rKengyelTipus;
        public bool rKengyelMindenkepp;
        public bool rKellTerbeliveTetel;

        /// <summary>
        /// Stays 0 until the settings block is read, which happens only for record version 3 or
        /// later.
        /// </summary>
        public int rBetonAcelAnyagIndex { get; set; } = 0;

        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // Taken before the size field is read, so outerStreamSize counts from the start of the
            // record, including its own eight bytes.
            long readStartPosition = reader.BaseStream.Position;
            Log.Debug($"readStartPosition:{readStartPosition}");

            long outerStreamSize = reader.ReadInt64(prefix, nameof(outerStreamSize));
            // The record's own version decides this record's layout, while the version argument is
            // what gets passed down to the nested loaders.
            int streamVersion = reader.ReadInt32(prefix, nameof(streamVersion));

            ElementID = reader.ReadInt32(prefix, nameof(ElementID));

            ElementType = (eElementType)reader.ReadByte(prefix, "ElemType");

            Log.Debug($"{prefix}.ElemType:{ElementType}");

            // from version 3 on
            if (streamVersion >= 3)
            {
                // Records below version 3 have no settings block, so FMatrix, the id lists, the
                // descriptors and every r-prefixed field keep their defaults.
                LoadReinforcementParams(reader, prefix + ".Params", version);
            }

            int i = 0;
            // The layer count is not stored; layers are read while the position is before the
            // record's end. For example, a record starting at 100 with size 500 reads layers until
            // position 600 is reached or passed.
            while (reader.BaseStream.Position < readStartPosition + outerStreamSize)
            {
                var layer = new AxVasalasReteg(this);
                layer.LoadFromStream(reader, $"{prefix}.ReinforcementLayer[{i}]", version);
                FVasalasRetegek.Add(layer);
                i++;
            }
        }

        /// <summary>
        /// Reads the settings block field by field in a fixed order that must match the writer
        /// exactly. Reading one field too many or too few shifts every later value.
        /// </summary>
        private void LoadReinforcementParams(BinaryReader reader, string prefix, int version)
        {
            Log.Debug($"{prefix}.loader version:{version}");
            FMatrix = reader.ReadMatrix4x4(prefix, "FMatrix");
            rRegioVastagsag = reader.ReadDouble(prefix, nameof(rRegioVastagsag));
            // Each id list is stored as an Int32 count followed by that many Int32 ids. Items are
            // appended to whatever the list already holds.
            reader.ReadList<int>(ContourReinforcementIds,
                (BinaryReader _reader, string _prefix, int _version) =>
                {
                    return _reader.ReadInt32(_prefix, "ID");
                }, prefix, "Konturvasak", version);
            reader.ReadList<int>(ExtraReinforcementIds,
                (BinaryReader _reader, string _prefix, int _version) =>
                {
                    return _reader.ReadInt32(_prefix, "ID");
                }, prefix, "Erositovasak", version);
            reader.ReadDictionary(RebarDescriptors,
                (BinaryReader _reader, string _prefix, int _version) =>
                {
                    var item = new TRegioRebarDescriptor();
                    item.LoadFromStream(_reader, _prefix, _version);
                    return item;
                }, (TRegioRebarDescriptor D) => { return D.RebarDescriptorID; },
                prefix, nameof(RebarDescriptors), version);

            rKellSzeges = reader.ReadBoolean(prefix, nameof(rKellSzeges));
            rKellLyukerosites = reader.ReadBoolean(prefix, nameof(rKellLyukerosites));
            rToldHosszSzabvSzerinti = reader.ReadBoolean(prefix, nameof(rToldHosszSzabvSzerinti));
            rLehorgHosszSzabvSzerinti = reader.ReadBoolean(prefix, nameof(rLehorgHosszSzabvSzerinti));

            rLyukerositoAtmero = reader.ReadDouble(prefix, nameof(rLyukerositoAtmero));
            rLH1 = reader.ReadDouble(prefix, nameof(rLH1));
            rLH2 = reader.ReadDouble(prefix, nameof(rLH2));
            // The byte is cast to the enum without a range check, so an undefined value is kept as
            // is.
            rLeszegesPreferencia = (eLeszegesTipus)reader.ReadByte(prefix, nameof(rLeszegesPreferencia));
            rNemEgyertelmuViselkedes = (eNemEgyertelmuViselkedes)reader.ReadByte(prefix, nameof(rNemEgyertelmuViselkedes));
            rKellZartKengyelHaRovid = reader.ReadBoolean(prefix, nameof(rKellZartKengyelHaRovid));
            rRovidArany = reader.ReadDouble(prefix, nameof(rRovidArany));

            rBeagyRegio_KNB = (eBeagyRegioKezeles)reader.ReadByte(prefix, nameof(rBeagyRegio_KNB));
            rBeagyRegio_BNK = (eBeagyRegioKezeles)reader.ReadByte(prefix, nameof(rBeagyRegio_BNK));

            reader.ReadList<RLeszegesRec>(rLeszegesek,
                (BinaryReader _reader, string _prefix, int _version) =>
                {
                    // Object initializer members are evaluated in the order written, so this order
                    // is the on-stream order of each record's fields.
                    var item = new RLeszegesRec()
                    {
                        rVonalIndex = _reader.ReadInt32(_prefix, nameof(RLeszegesRec.rVonalIndex)),
                        rKulsoPerem = _reader.ReadBoolean(_prefix, nameof(RLeszegesRec.rKulsoPerem)),
                        rEgyertelmu = _reader.ReadBoolean(_prefix, nameof(RLeszegesRec.rEgyertelmu)),
                        rKoriv = _reader.ReadBoolean(_prefix, nameof(RLeszegesRec.rKoriv)),
                        rSP = _reader.ReadXYZ(_prefix, nameof(RLeszegesRec.rSP)),
                        rEP = _reader.ReadXYZ(_prefix, nameof(RLeszegesRec.rEP)),
                        rKP = _reader.ReadXYZ(_prefix, nameof(RLeszegesRec.rKP)),
                        rNormV = _reader.ReadXYZ(_prefix, nameof(RLeszegesRec.rNormV)),
                        rRegioIndex = _reader.ReadInt32(_prefix, nameof(RLeszegesRec.rRegioIndex)),
                        rTipus = (eLeszegesTipus)_reader.ReadByte(_prefix, nameof(RLeszegesRec.rTipus)),
                        rMasikVastagsaga = _reader.ReadDouble(_prefix, nameof(RLeszegesRec.rMasikVastagsaga)),
                        rMasikNorm = _reader.ReadXYZ(_prefix, nameof(RLeszegesRec.rMasikNorm)),
                        rAnyagIrany = _reader.ReadXYZ(_prefix, nameof(RLeszegesRec.rAnyagIrany)),
                    };

                    return item;
                }, prefix, nameof(RLeszegesRec), version);
            rFal = reader.ReadBoolean(prefix, nameof(rFal));
            rKengyelTipus = (eKengyelKialakitas)reader.ReadByte(prefix, nameof(rKengyelTipus));
            rKengyelMindenkepp = reader.ReadBoolean(prefix, nameof(rKengyelMindenkepp));
            rKellTerbeliveTetel = reader.ReadBoolean(prefix, nameof(rKellTerbeliveTetel));

            // Last field of the settings block; layer data follows directly after it.
            rBetonAcelAnyagIndex = reader.ReadInt32(prefix, nameof(rBetonAcelAnyagIndex));
        }

        [Obsolete("Nem használt")]
        public void AddToLinear()
        {
        }

        [Obsolete("Nem használt")]
        Autodesk.Revit.DB.XYZ new_point(Autodesk.Revit.DB.XYZ p_1, double x, double y, double z
            , Autodesk.Revit.DB.XYZ x_dir, Autodesk.Revit.DB.XYZ y_dir)
        {
            Autodesk.Revit.DB.XYZ wP_2 = p_1 + x * x_dir;
            Autodesk.Revit.DB.XYZ wP_3 = wP_2 + y * y_dir;
            return new Autodesk.Revit.DB.XYZ(wP_3.X, wP_3.Y, wP_3.Z + z);
        }

        [Obsolete("Nem használt")]
        public void GenerateRC(Autodesk.Revit.DB.Document Document)
        {
        }
    }
}
