/*
 * Record types that read structural-model data from a binary stream field by field, plus a set of
 * default support dimensions kept as JSON. Each record's LoadFromStream reads its values in a
 * fixed order. Nested records are loaded in place by their own LoadFromStream, so a composite
 * record's layout is its parts laid end to end. A dotted prefix such as "p.X" or "p.Rt1" is passed
 * down to each nested record, and the reads and LogDebug calls receive it as their label.
 * DefaultSupportParameters stands apart: it loads, saves and copies itself through
 * DataContractJsonSerializer.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Autodesk.Revit.DB;
using axData;
using axDrawingDLL;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
	/// <summary>
	/// Holds seven joint slots, each a CsukloTip in Tipus with a value in Merevseg; until loaded,
	/// every Merevseg slot is 1e8.
	/// </summary>
	public class CsukloRec
	{
		internal CsukloTip[] Tipus = new CsukloTip[7];
		internal double[] Merevseg = new double[7] { 1e8, 1e8, 1e8, 1e8, 1e8, 1e8, 1e8 };
		
		/// <summary>
		/// Reads the entries interleaved, one Int32 then one Double for each index, so slot i's
		/// pair sits before slot i+1's; the loop count comes from Tipus.Length, and the Int32 is
		/// cast to CsukloTip without a range check.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			for (int i = 0; i < Tipus.Length; i++) {
				int csukloTip = reader.ReadInt32($"{prefix}.Csuklo[{i}]", "CsukloTip");
				Tipus[i] = (CsukloTip)csukloTip;
				Merevseg[i] = reader.ReadDouble($"{prefix}.Csuklo[{i}]", "Merevseg");
			}
		}
		/// <summary>
		/// Only Tipus is consulted: the result is true when all seven entries equal CsukloTip.Fix,
		/// so one entry of any other kind gives false whatever Merevseg holds.
		/// </summary>
		internal bool IsFixed()
		{
			return Tipus.All(csukloTip => csukloTip == CsukloTip.Fix);
		}
	}

	struct BordaKiosztasRec
	{
		internal bool RDef;
		internal eBordaExcTip RExcTip;
		internal double Rh;
		internal double Rv;
		internal double Rd;
		internal double RExc;
		/// <summary>
		/// Layout: RDef, then RExcTip as a single byte cast to eBordaExcTip without checking that
		/// it is a defined member, then four doubles in the order Rh, Rv, Rd, RExc.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			RDef = reader.ReadBoolean(prefix, "RDef");
			RExcTip = (eBordaExcTip) reader.ReadByte(prefix, "RExcTip");
			reader.LogDebug($"{prefix}.RExcTip:{RExcTip}");
			Rh = reader.ReadDouble(prefix, "Rh");
			Rv = reader.ReadDouble(prefix, "Rv");
			Rd = reader.ReadDouble(prefix, "Rd");
			RExc = reader.ReadDouble(prefix, "RExc");
		}
	}

	struct BordasRegioRec
	{
		internal BordaKiosztasRec X;
		internal BordaKiosztasRec Y;
		internal XYZ ROrigo;
		internal bool RTenylegesBorda;
		/// <summary>
		/// The X block comes first, then the Y block, each a full BordaKiosztasRec read under
		/// prefix.X or prefix.Y, followed by ROrigo and RTenylegesBorda.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			X.LoadFromStream(reader, $"{prefix}.X", version);
			Y.LoadFromStream(reader, $"{prefix}.Y", version);
			ROrigo = reader.ReadXYZ(prefix, "ROrigo");
			RTenylegesBorda = reader.ReadBoolean(prefix, "RTenylegesBorda");
		}
	}
	
	struct UregesRegioRec
	{
		internal bool RDef;
		internal XYZ ROrigo;
		internal int RIrany;
		internal double Rd;
		internal eUregTipus RUregTipus;
		internal double RDiam;
		internal double Rb;
		internal double Rh;
		/// <summary>
		/// A fixed header (RDef, ROrigo, RIrany, Rd, the RUregTipus byte) comes first; after it,
		/// only the fields belonging to the shape that was read are present in the stream.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader,string prefix, int version)
		{
			RDef = reader.ReadBoolean(prefix, "RDef");
			ROrigo = reader.ReadXYZ(prefix, "ROrigo");
			RIrany = reader.ReadInt32(prefix, "RIrany");
			Rd = reader.ReadDouble(prefix, "Rd");
			RUregTipus = (eUregTipus) reader.ReadByte(prefix, "RUregTipus");
			reader.LogDebug($"{prefix}.RUregTipus:{RUregTipus}");
			// UtKor reads one double (RDiam), UtTeglalap reads two (Rb, Rh) and UtEgyedi reads
			// none; fields of the other shapes keep their earlier values, which are 0 on a fresh
			// struct. Any other byte throws ArgumentOutOfRangeException after the header has been
			// consumed.
			switch (RUregTipus) {
				case eUregTipus.UtKor:
					RDiam = reader.ReadDouble(prefix, "RDiam");
					break;
				case eUregTipus.UtTeglalap:
					Rb = reader.ReadDouble(prefix, "Rb");
					Rh = reader.ReadDouble(prefix, "Rh");
					break;
				case eUregTipus.UtEgyedi:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}

	struct KompozitBordasRegioRec
	{
		internal bool RDef;
		internal int RAnyag;
		internal int RSzelv;
		internal XYZ ROrigo;
		internal int RIrany;
		internal double Rd;
		internal eBordaExcTip RExcTip;
		internal double RExc;
		internal bool RVanExcMerevseg;
		internal double RExcMerevseg;
		internal bool RTenylegesBorda;
		/// <summary>
		/// Eleven values are read strictly in this order; RExcMerevseg is read even when
		/// RVanExcMerevseg is false, so the layout does not vary.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			RDef = reader.ReadBoolean(prefix, "RDef");
			RAnyag = reader.ReadInt32(prefix, "RAnyag");
			RSzelv = reader.ReadInt32(prefix, "RSzelv");
			ROrigo = reader.ReadXYZ(prefix, "ROrigo");
			RIrany = reader.ReadInt32(prefix, "RIrany");
			Rd = reader.ReadDouble(prefix, "Rd");
			RExcTip = (eBordaExcTip) reader.ReadByte(prefix, "RExcTip");
			RExc = reader.ReadDouble(prefix, "RExc");
			RVanExcMerevseg = reader.ReadBoolean(prefix, "RVanExcMerevseg");
			RExcMerevseg = reader.ReadDouble(prefix, "RExcMerevseg");
			RTenylegesBorda = reader.ReadBoolean(prefix, "RTenylegesBorda");
		}
	}

	struct Rect2D
	{
		internal double X1;
		internal double Y1;
		internal double X2;
		internal double Y2;
		/// <summary>
		/// Unlike the other records, this uses the plain unlabelled ReadDouble calls and writes a
		/// single debug line once all four corners are read.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			X1 = reader.ReadDouble();
			Y1 = reader.ReadDouble();
			X2 = reader.ReadDouble();
			Y2 = reader.ReadDouble();
			reader.LogDebug($"{prefix}.Rect2D: ( {X1} ; {Y1} ; {X2} ; {Y2} )");
		}
	}
	
	struct Footing2
	{
		internal eAlaptestTipus2 RAlaptestTipus2;
		internal double Rh1;
		internal double Rh2;
		internal Rect2D Rt1;
		internal Rect2D Rt2;
		/// <summary>
		/// Layout is the type byte, Rh1 and Rh2, then two Rect2D blocks of four doubles each; Rt1
		/// and Rt2 are replaced with fresh structs before loading.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			RAlaptestTipus2 = (eAlaptestTipus2) reader.ReadByte(prefix, "RAlaptestTipus2");
			reader.LogDebug($"{prefix}.RAlaptestTipus2:{RAlaptestTipus2}");
			Rh1 = reader.ReadDouble(prefix, "Rh1");
			Rh2 = reader.ReadDouble(prefix, "Rh2");
			Rt1 = new Rect2D();
			Rt1.LoadFromStream(reader, $"{prefix}.Rt1", version);
			Rt2 = new Rect2D();
			Rt2.LoadFromStream(reader, $"{prefix}.Rt2", version);
		}
	}

	struct AlaptestRec
	{
		internal eAlaptestTipus2 RAlaptestTipus2;
		internal double Rh1;
		internal double Rh2;
		internal double RTakaras;
		internal double RvSzb;
		internal eAlaptestSzimmetria RAlaptestSzimmetria;
		internal double Rbx;
		internal double Rx1;
		internal double Rx2;
		internal double Rdx1;
		internal double Rdx2;
		internal eTamaszParamTipus RTipus;
		internal double Rby;
		internal double Ry1;
		internal double Ry2;
		internal double Rdy1;
		internal double Rdy2;
		/// <summary>
		/// Three byte-sized enums are interleaved with the doubles, after Rh1/Rh2/RTakaras/RvSzb,
		/// after the x group and before the y group, so their position must match exactly.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			RAlaptestTipus2 = (eAlaptestTipus2) reader.ReadByte(prefix, "RAlaptestTipus2");
			reader.LogDebug($"{prefix}.RAlaptestTipus2:{RAlaptestTipus2}");
			Rh1 = reader.ReadDouble(prefix, "Rh1");
			Rh2 = reader.ReadDouble(prefix, "Rh2");
			RTakaras = reader.ReadDouble(prefix, "RTakaras");
			RvSzb= reader.ReadDouble(prefix, "RvSzb");
			RAlaptestSzimmetria = (eAlaptestSzimmetria) reader.ReadByte(prefix, "RAlaptestSzimmetria");
			reader.LogDebug($"{prefix}.RAlaptestSzimmetria:{RAlaptestSzimmetria}");
			Rbx = reader.ReadDouble(prefix, "Rbx");
			Rx1 = reader.ReadDouble(prefix, "Rx1");
			Rx2 = reader.ReadDouble(prefix, "Rx2");
			Rdx1 = reader.ReadDouble(prefix, "Rdx1");
			Rdx2 = reader.ReadDouble(prefix, "Rdx2");
			RTipus = (eTamaszParamTipus) reader.ReadByte(prefix, "RTipus");
			reader.LogDebug($"{prefix}.RTipus:{RTipus}");
			Rby = reader.ReadDouble(prefix, "Rby");
			Ry1 = reader.ReadDouble(prefix, "Ry1");
			Ry2 = reader.ReadDouble(prefix, "Ry2");
			Rdy1 = reader.ReadDouble(prefix, "Rdy1");
			Rdy2 = reader.ReadDouble(prefix, "Rdy2");
		}
	}

	[DataContract]
	public class DefaultSupportParameters
	{
		const string fFileName = "DefSupportParams.json";

		[DataMember]
		internal double RLinearSupportWidth = 1.0;
		[DataMember]
		internal double RLinearSupportHeight = 1.0;
		[DataMember]
		internal double RLinearSupportExtension = 0.1;
		[DataMember]
		internal double RNodalSupportHeight = 0.5;
		[DataMember]
		internal double RNodalSupportWidth = 1.0;

		/// <summary>
		/// Places the file in a fixed subfolder of the user's roaming application-data folder and
		/// creates that folder on every call; Directory.CreateDirectory does nothing if it already
		/// exists.
		/// </summary>
		private static string CreateFilename(string namebase)
		{
			string directory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\ElroLia\\";
			Directory.CreateDirectory(directory);
			return Path.Combine(directory, namebase);
		}

		/// <summary>
		/// A missing file and a zero-length file both give a new default instance; otherwise the
		/// JSON is deserialised, and any exception from the serializer reaches the caller.
		/// </summary>
		internal static DefaultSupportParameters LoadFromFile()
		{
			string configFilename = CreateFilename(fFileName);
			if (!File.Exists(configFilename))
				return new DefaultSupportParameters();

			using (FileStream input = File.OpenRead(configFilename)) {
				DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
				input.Position = 0;
				if (input.Length > 0) {
					return (DefaultSupportParameters) ser.ReadObject(input);
				}
			}

			return new DefaultSupportParameters();
		}

		internal void SaveToFile()
		{
			string configFilename = CreateFilename(fFileName);

			// File.Create replaces any existing file, so each save writes the whole object from
			// scratch.
			using (FileStream output = File.Create(configFilename, 1024, FileOptions.None)) {
				DataContractJsonSerializer ser = new DataContractJsonSerializer(GetType());
				ser.WriteObject(output, this);
			}
		}

		/// <summary>
		/// Makes a deep copy by writing the DataMember fields to JSON in memory and reading them
		/// back, so the result shares no state with this instance.
		/// </summary>
		internal DefaultSupportParameters Clone()
		{
			MemoryStream memoryStream = new MemoryStream();
			DataContractJsonSerializer ser1 = new DataContractJsonSerializer(GetType());
			ser1.WriteObject(memoryStream, this);
			memoryStream.Position = 0;
			DataContractJsonSerializer ser2 = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
			if (memoryStream.Length > 0) {
				return (DefaultSupportParameters) ser2.ReadObject(memoryStream);
			}

			return null;
		}

		/// <summary>
		/// The same in-memory JSON round trip as Clone, but applied to other, giving a new object
		/// independent of it.
		/// </summary>
		internal static DefaultSupportParameters LoadFrom(DefaultSupportParameters other)
		{
			MemoryStream memoryStream = new MemoryStream();
			DataContractJsonSerializer ser1 = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
			ser1.WriteObject(memoryStream, other);
			memoryStream.Position = 0;
			DataContractJsonSerializer ser2 = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
			if (memoryStream.Length > 0) {
				return (DefaultSupportParameters) ser2.ReadObject(memoryStream);
			}

			return null;		
		}

	}
	
		struct TalajParam
	{
		internal bool RDef;
		internal eTamaszParamTipus RTipus;
		internal AlaptestRec RAlapTestRec;
		internal Footing2 RSzamAlaptestRec;
		/// <summary>
		/// RDef is read first; when it is false, nothing else is read and the remaining fields keep
		/// their earlier values. Otherwise RTipus, an AlaptestRec and a Footing2 follow in that
		/// order.
		/// </summary>
		internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			RDef = reader.ReadBoolean(prefix, "");
			if (!RDef) return;
			RTipus = (eTamaszParamTipus) reader.ReadByte(prefix, "RTipus");
			reader.LogDebug($"{prefix}.RTipus:{RTipus}");
			RAlapTestRec = new AlaptestRec();
			RAlapTestRec.LoadFromStream(reader, $"{prefix}.RAlapTestRec", version);
			RSzamAlaptestRec = new Footing2();
			RSzamAlaptestRec.LoadFromStream(reader, $"{prefix}.RSzamAlaptestRec", version);
		}
	}
	
	struct AsszocGeomRec
	{
		internal bool RDef;
		internal eAsszocGeomTipus RTipus;
		internal TamaszAsszocGeomItem RAlsoGeom;
		internal TamaszAsszocGeomItem RFelsoGeom;

	/// <summary>
	/// Both items are reset before RDef is checked, RAlsoGeom with RFalSzelesseg 1.0, so even an
	/// undefined record ends up with fresh items and that default.
	/// </summary>
	internal void LoadFromStream(BinaryReader reader, string prefix, int version)
		{
			RDef = reader.ReadBoolean(prefix, "RDef");
			RAlsoGeom = new TamaszAsszocGeomItem() { RFalSzelesseg = 1.0 };
			RFelsoGeom = new TamaszAsszocGeomItem();
			if (!RDef) return;
			RTipus = (eAsszocGeomTipus) reader.ReadByte(prefix, "RTipus");
			reader.LogDebug($"{prefix}.RTipus:{RTipus}");
			RAlsoGeom.RDef = reader.ReadBoolean(prefix, "RAlsoGeom.RDef");
			// The lower item's fields are present only when its RDef is true. TamasszocPont adds a
			// section index and two more booleans, TamasszocVonal adds one double (RFalSzelesseg),
			// and any other RTipus adds nothing.
			if (RAlsoGeom.RDef) {
				RAlsoGeom.RAnyagIndex = reader.ReadInt32(prefix, "RAlsoGeom.RAnyagIndex");
				RAlsoGeom.RMagassag = reader.ReadDouble(prefix, "RAlsoGeom.RMagassag");
				RAlsoGeom.RDir1CsukloAlso = reader.ReadBoolean(prefix, "RAlsoGeom.RDir1CsukloAlso");
				RAlsoGeom.RDir1CsukloFelso = reader.ReadBoolean(prefix, "RAlsoGeom.RDir1CsukloFelso");
				switch (RTipus) {
					case eAsszocGeomTipus.TamasszocPont:
						RAlsoGeom.RSzelvenyIndex = reader.ReadInt32(prefix, "RAlsoGeom.RSzelvenyIndex");
						RAlsoGeom.RDir2CsukloAlso = reader.ReadBoolean(prefix, "RAlsoGeom.RDir2CsukloAlso");
						RAlsoGeom.RDir2CsukloFelso = reader.ReadBoolean(prefix, "RAlsoGeom.RDir2CsukloFelso");
						break;
					case eAsszocGeomTipus.TamasszocVonal:
						RAlsoGeom.RFalSzelesseg = reader.ReadDouble(prefix, "RAlsoGeom.RFalSzelesseg");
						break;
				}
			}

			// The upper item's RDef is read whatever the lower item held, and its body follows the
			// same per-RTipus layout as the lower one.
			RFelsoGeom.RDef = reader.ReadBoolean(prefix, "RFelsoGeom.RDef");
			if (!RFelsoGeom.RDef) return;
			RFelsoGeom.RAnyagIndex = reader.ReadInt32(prefix, "RFelsoGeom.RAnyagIndex");
			RFelsoGeom.RMagassag = reader.ReadDouble(prefix, "RFelsoGeom.RMagassag");
			RFelsoGeom.RDir1CsukloAlso = reader.ReadBoolean(prefix, "RFelsoGeom.RDir1CsukloAlso");
			RFelsoGeom.RDir1CsukloFelso = reader.ReadBoolean(prefix, "RFelsoGeom.RDir1CsukloFelso");
			switch (RTipus) {
				case eAsszocGeomTipus.TamasszocPont:
					RFelsoGeom.RSzelvenyIndex = reader.ReadInt32(prefix, "RFelsoGeom.RSzelvenyIndex");
					RFelsoGeom.RDir2CsukloAlso = reader.ReadBoolean(prefix, "RFelsoGeom.RDir2CsukloAlso");
					RFelsoGeom.RDir2CsukloFelso = reader.ReadBoolean(prefix, "RFelsoGeom.RDir2CsukloFelso");
					break;
				case eAsszocGeomTipus.TamasszocVonal:
					RFelsoGeom.RFalSzelesseg = reader.ReadDouble(prefix, "RFelsoGeom.RFalSzelesseg");
					break;
			}
		}
	}
}
