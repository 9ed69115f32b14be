/*
 * Declares the shared enums and small records used around import and export: direction flags,
 * selection outcomes, element and support kinds, language ids, ambiguity reasons, result codes,
 * material types and design standards. JobAfterImport describes the follow-up job for one imported
 * item. AmbiguousElementRec pairs such a job with the reason it could not be identified.
 */
using System;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
   /// <summary>
   /// With [Flags] the values are bits that combine, for example X | ZNeg = 1 | 32 = 33; Nothing is
   /// its own bit, 64, rather than zero.
   /// </summary>
   [Flags]
	public enum SpecialDirection
	{X = 1, Y = 2, Z = 4, Xneg = 8, YNeg = 16, ZNeg = 32, Nothing = 64}
	
	public enum MeshMainDir {Mmd1, Mmd2};

   /// <summary>
   /// The values are separate bits and 8 is not used, so they can be ORed into an int, for example
   /// New | Modify = 6.
   /// </summary>
   public enum SelectAfter
   {
       Unchanged=1,
       New=2,
       Modify=4,
       Ambiguous=16,
       Nothing=32
   };
   public enum ActionType
   {
       eatPoint,
       eatLine,
       eatArea
   };
   public enum NotFoundElementTask
   {
       LeavUnchanged=0,
       DeletThem=1
   }
   
   public  enum CsukloTip
	{Fix=0,
	 Szabad,
	 Felmerev,
	 Keplekeny,
	 PushOver};
	
    public enum LineType
   {
       Linear,Circular,Other
   }

   public enum LocationType
   {
       eltPoint,
       eltCurve,
       eltNone
   }

   public enum ESupportType
   {
       estNodal,
       estLinear,
       estSurface
   }

   public enum EWorkFlowElementType
   {
       Domain,
       Member,
       NodeSupport,
       EdgeSupport,
       DomainSupport
   }

   public enum ELanguageId
   {
       elHun,
       elGer,
       elEn,
       elFr,
       elIt,
       elPl,
       elBr,
       elRo,
       elNl
   }

   /// <summary>
   /// Each corner is a single bit and All = 15 is their union, 1 + 2 + 4 + 8; testing (value &amp;
   /// TopLeft) != 0 checks one corner.
   /// </summary>
   public enum RectangleEdgeFilter
   {
       None=0,
       TopLeft=1,
       TopRight=2,
       BottomLeft=4,
       BottomRight=8,
       All=15
   }

   public struct JobAfterImport	
{
	internal WorkFlowType Jobtype;
	internal bool Szerkelem;
	internal int Importindex;
	internal string WorkFlowGuid;
}

   public struct AmbiguousElementRec 
	{
	 internal JobAfterImport Element;
	 internal AmbiguityReason Reason;   //This element isn't idenfied , because of this reason
	}
	
	public enum AmbiguityReason
	{UnknownError,	
	 NoRevitMaterial,
	 UnImplementedFrameType,
	 TaperedLinearElemenent,
	 ImproperOrMissingSection,
	 CurvedWall,
	 SectionFromAxis}

	/// <summary>
	/// In both result enums success is zero and every failure or stop is negative, so a caller can
	/// test result &lt; 0.
	/// </summary>
	public enum ExportResult {erOK = 0, erUnkownError = -1, erNoProject = -2, erUserStopAtMain = -3, erUserStopAtMaterials = -4, erUserStopAtSections = -5, erNoFileName = -6, erFileSave = -7, erCOMserver = -8, erSimpleExit = -9}

	public enum ImportResult {erOK = 0, erUnkownError = -1, erVersionError = -2, erPreReadError = -3, erUserStopAtMain = -4, erUserStopAtMaterials = -5, erUserStopAtSections = -6, erNoFileName = -7, erProjectPreparation = -8, erSimpleExit = -9, erReadError = -10}

	public enum MaterialRecognitionType {Auto, User}

	public enum AxisMaterialType
	{
	 amtMisc = 0,amtSteel = 1,amtConcrete = 2,amtWood = 3,amtAluminium = 4,amtBrick = 5,amtSoil = 6,amtReinforcementbar = 100}

	public enum AxisStandard
	{
	 easEC = 0,easDIN = 1,easMSZ = 2,easSTAS = 3,easNEN = 4,easSIA = 5,easITA = 6,easEC_A = 7,easEC_D = 8,easEC_UK = 9,easEC_NL = 10,easEC_B = 11,easEC_FIN = 12,easEC_HU = 13,easEC_RO = 14,easEC_CZ = 15,easEC_SK = 16,easEC_PL = 17,easEC_DK = 18,easEC_S = 19,easUS = 20,easCA_NBCC1995 = 21,easCA_NBCC_2010 = 22,easCA_CSA_S6_06 = 23,easEC_LV = 24,easEC_NO = 25,easEC_GR = 26,easEC_NP = 27,easEC_UNE = 28}
}
