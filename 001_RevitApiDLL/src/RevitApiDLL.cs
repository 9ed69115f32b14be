/*
 * Defines the shared vocabulary of the add-in: enums for import and export results, workflow and
 * selection states, ambiguity reasons, materials, design standards and languages, plus small
 * record structs and two logging interfaces. StringConst gathers the fixed strings the add-in
 * uses: parameter names, file base names per shape, kind and year, file extensions, messages,
 * culture names and a registry path. No member carries behaviour. The only rules live in how the
 * enum numbers are assigned, and several enums share or skip numbers in ways that matter when
 * values are cast or stored. The aliases pin Point, Floor, Line and View to the Revit DB types, so
 * unqualified uses don't resolve to same-named types such as System.Windows.Point.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using ClipperLib;
using Point = Autodesk.Revit.DB.Point;
using Floor = Autodesk.Revit.DB.Floor;
using Line = Autodesk.Revit.DB.Line;
using View = Autodesk.Revit.DB.View;

namespace RevitApiDLL
{
    /// <summary>
    /// Explicit values 0, 1 and 2, so Linear is the default and reordering the members would not
    /// change their numbers.
    /// </summary>
    public enum LineType
    {
        Linear = 0,
        Circular = 1,
        Other = 2
    }

    public enum ActionType
    {
        eatPoint = 0,
        eatLine = 1,
        eatArea = 2
    };

    /// <summary>
    /// Each member is its own bit, so directions combine with bitwise OR and are tested with a
    /// mask: X | Z is 5, and 5 &amp; Y is 0. Nothing is bit 64 rather than 0, so it can sit next to
    /// direction bits. A value with no bits set (0) is a separate state that has no name.
    /// </summary>
    [Flags]
    public enum SpecialDirection
    {
        X = 1,
        Y = 2,
        Z = 4,
        Xneg = 8,
        YNeg = 16,
        ZNeg = 32,
        Nothing = 64
    }

    /// <summary>
    /// A plain record of public fields with no logic. default(RLeszegesRec) has zero ints and
    /// doubles, false flags and null XYZ references. Copying the struct copies those references, so
    /// both copies point at the same XYZ objects.
    /// </summary>
    public struct RLeszegesRec
    {
        public int rVonalIndex;
        public bool rKulsoPerem;
        public bool rEgyertelmu;
        public bool rKoriv;
        public XYZ rSP;
        public XYZ rEP;
        public XYZ rKP;
        public XYZ rNormV;
        public int rRegioIndex;
        public eLeszegesTipus rTipus;
        public double rMasikVastagsaga;
        public XYZ rMasikNorm;
        public XYZ rAnyagIrany;
    }

    /// <summary>
    /// Ambigous elements after Axis Import 
    /// </summary>
    public struct AmbiguousElementRec
    {
        /// <summary>
        /// The fields are internal inside a public struct. Code outside this assembly can see the
        /// type but can only make a default instance, where Element is a default JobAfterImport and
        /// Reason is UnknownError (0).
        /// </summary>
        internal JobAfterImport Element;
        internal AmbiguityReason Reason;
    }

    /// <summary>
    /// The members are distinct bits and 8 is not taken, so they can be OR-ed. Without [Flags], a
    /// combined value prints as a number. There is no 0 member, so default(SelectAfter) matches
    /// none of them. Casting to WorkFlowType keeps 1, 2, 4 and 16, but 32 is Nothing here and
    /// UnchangedWithOldAxisObject there.
    /// </summary>
    public enum SelectAfter { Unchanged = 1, New = 2, Modify = 4, Ambiguous = 16, Nothing = 32 };



    /// <summary>
    /// LeavUnchanged is 0, so a field of this type that is never assigned holds LeavUnchanged
    /// rather than DeletThem.
    /// </summary>
    public enum NotFoundElementTask { LeavUnchanged = 0, DeletThem = 1 };

    /// <summary>
    /// It has no access modifier, so it is internal to this assembly, unlike the public enums
    /// around it.
    /// </summary>
    enum RacsTipus
    {
        RacsNormal = 0,
        RacsHuzas = 1,
        RacsNyomas = 2
    };

    /// <summary>
    /// Three-valued: a result that is not Equal is not necessarily Different, because DontKnow (2)
    /// is its own case and a two-way test would sort it wrongly.
    /// </summary>
    public enum CompareResult { Equal = 0, Different = 1, DontKnow = 2 };

    //Analysis Result
    public enum SectionAnalysisResultType { esrRex = 0, esrUserSelect = 1, esrFile = 2, esrFailure = 3 }

    /// <summary>
    /// ImportNew is 0 and KeepOld is 1, so an unset value of this type reads as ImportNew.
    /// </summary>
    public enum TaskAtAmbiguousCase { ImportNew=0, KeepOld=1 };

    /// <summary>
    /// Explicit values 0 to 4, with Fix as the default 0 and PushOver the highest.
    /// </summary>
    public enum CsukloTip { Fix = 0, Szabad = 1, Felmerev = 2, Keplekeny = 3, PushOver = 4 };

    /// <summary>
    /// reason of ambigousentity
    /// </summary>
    public enum AmbiguityReason
    {
        /// <summary>
        /// UnknownError is 0, so an AmbiguousElementRec whose Reason was never set reads as
        /// UnknownError.
        /// </summary>
        UnknownError = 0,
        NoRevitMaterial = 1,
        UnImplementedFrameType = 2,
        TaperedLinearElemenent = 3,
        ImproperOrMissingSection = 4,
        CurvedWall = 5,
        SectionFromAxis = 6
    }

    /// <summary>
    /// Result of mdoel import
    /// </summary>
public enum ImportResult
    {
        /// <summary>
        /// erOK is 0 and every failure is negative, erSimpleExit included, so a test of result &lt;
        /// 0 also catches a plain exit. Equal names carry different numbers than in ExportResult
        /// (erUserStopAtMain is -4 here and -3 there), so the two types convert only by name, never
        /// by casting the number.
        /// </summary>
        erOK = 0,
        erUnkownError = -1,
        erVersionError = -2,
        erPreReadError = -3,
        erUserStopAtMain = -4,
        erUserStopAtMaterials = -5,
        erUserStopAtSections = -6,
        erNoFileName = -7,
        /// <summary>
        /// Error preparing the Revit project items
        /// </summary>
        erProjectPreparation = -8,
        /// <summary>
        /// Simple exit from the process
        /// </summary>
        erSimpleExit = -9,
        /// <summary>
        /// erReadError is the lowest value. The codes run without gaps from 0 down to -10.
        /// </summary>
        erReadError= -10
    }

    /// <summary>
    /// Result of mdoel export
    /// </summary>
    public enum ExportResult
    {
        /// <summary>
        /// The same zero-for-success and negative-for-failure scheme, running 0 to -9. erNoProject,
        /// erFileSave and erCOMserver have no counterpart in ImportResult, and erPreReadError,
        /// erVersionError, erProjectPreparation and erReadError have none here.
        /// </summary>
        erOK = 0,
        erUnkownError = -1,
        erNoProject = -2,
        erUserStopAtMain = -3,
        erUserStopAtMaterials = -4,
        erUserStopAtSections = -5,
        erNoFileName = -6,
        erFileSave = -7,
        erCOMserver = -8,
        erSimpleExit = -9
    }

    /// <summary>
    /// Struct for imported workflow of revit elements. Length is needed to select element  from revit elements.
    /// </summary>
    public struct JobAfterImport
    {
        /// <summary>
        /// WorkFlowType defines no member for 0, so a default JobAfterImport carries
        /// (WorkFlowType)0, which matches none of its named states. In the same default, Szerkelem
        /// is false, Importindex is 0 and WorkFlowGuid is null.
        /// </summary>
        internal WorkFlowType Jobtype;
        /// <summary>
        /// bool schows if element create as Structural element or not
        /// </summary>
        internal bool Szerkelem;

        /// <summary>
        /// Index woithin Axis. 0..max-1 for instance adds 10000 for headers
        /// </summary>
        internal int Importindex;
        /// <summary>
        /// Workflow Guid
        /// </summary>
        internal string WorkFlowGuid;
    }

    //Type of load comboning element
    public enum LoadType
    {
        /// <summary>
        /// Implicit numbering: eltAction is 0, eltLoadCase is 1 and eltLoadCombination is 2.
        /// Inserting a member shifts the numbers of every member after it.
        /// </summary>
        eltAction, eltLoadCase, eltLoadCombination
    }

    //Type of node or surface support
    public enum ESupportType
    {
        /// <summary>
        /// Numbered by position: estNodal is 0, estLinear is 1 and estSurface is 2.
        /// </summary>
        estNodal, estLinear, estSurface
    }

    /// <summary>
    /// Type of struct element workflow object 
    /// </summary>
    public enum EWorkFlowElementType
    {
        /// <summary>
        /// Domain, not used
        /// </summary>
        Domain,
        /// <summary>
        /// member or surface
        /// </summary>
        Member,
        /// <summary>
        /// Node support
        /// </summary>
        NodeSupport,
        /// <summary>
        /// Edge support 
        /// </summary>
        EdgeSupport,
        /// <summary>
        /// Domain support. Not used
        /// </summary>
        DomainSupport,
        /// <summary>
        /// Surface element (wall, floor, roof): compared like a member
        /// </summary>
        PlanarElement
    }

    /// <summary>
    /// Workflow change colleting types. 
    /// </summary>
    public enum WorkFlowCompareType
    {
        /// <summary>
        /// Geometry is 0, the value an unassigned field of this type starts with.
        /// </summary>
        Geometry, GeometryAndMaterial
    }

    /// <summary>
    /// For pre-command restore, denotes which version of the element is retained. The numbers
    /// match SelectAfter (Ambiguous = 16). UnchangedWithOldAxisObject keeps the model's element and
    /// skips the imported one; AmbiguousData leaves the choice to the user.
    /// </summary>
    public enum WorkFlowType { Unchanged = 1, New = 2, Modify = 4, Delete = 8, AmbiguousData = 16, UnchangedWithOldAxisObject = 32 }

    /// <summary>
    /// A mutable value type whose default is (0, 0, 0). Fields change one at a time, and a copy
    /// taken before a change keeps the old numbers.
    /// </summary>
    public struct Vector3I
    {
        public int x;
        public int y;
        public int z;
    }

    /// <summary>
    /// shcemea type to identify a surface boundary
    /// </summary>
    public enum LocationType
    {
        /// <summary>
        /// eltNone is 2, not 0, so a default LocationType is eltPoint rather than eltNone.
        /// </summary>
        eltPoint, eltCurve, eltNone
    }

    /// <summary>
    /// Hex literals: the first seven members run 0 to 6, while amtReinforcementbar is 0x64, decimal
    /// 100, leaving 7 to 99 unassigned. amtMisc (0) is the default.
    /// </summary>
    public enum AxisMaterialType
    {
        amtMisc = 0x0,
        amtSteel = 0x1,
        amtConcrete = 0x2,
        amtWood = 0x3,
        amtAluminium = 0x4,
        amtBrick = 0x5,
        amtSoil = 0x6,
        amtReinforcementbar = 0x64
    }

    /// <summary>
    /// 29 members numbered implicitly 0 to 28 in listed order, for example easEC 0, easUS 20,
    /// easCA_NBCC1995 21 and easEC_UNE 28. Inserting or reordering members changes the number of
    /// each member after the change.
    /// </summary>
    public enum AxisStandard
    {
        easEC, easDIN, easMSZ, easSTAS, easNEN, easSIA, easITA,
        easEC_A, easEC_D, easEC_UK, easEC_NL, easEC_B, easEC_FIN, easEC_HU,
        easEC_RO, easEC_CZ, easEC_SK, easEC_PL, easEC_DK, easEC_S, easUS,
        easCA_NBCC1995, easCA_NBCC_2010, easCA_CSA_S6_06, easEC_LV, easEC_NO,
        easEC_GR, easEC_NP, easEC_UNE
    }

    /// <summary>
    /// Positions run from elHun 0 to elNl 8. That is not the order of the language names in
    /// StringConst, which lists English first, so an index into one does not pick the same language
    /// in the other.
    /// </summary>
    public enum ELanguageId
    {
        elHun, elGer, elEn, elFr, elIt, elPl, elBr, elRo, elNl
    }

    public enum MaterialRecognitionType { Auto = 0, User = 1 };

    public enum MeshMainDir { Mmd1 = 0, Mmd2 = 1 };

    /// <summary>
    /// The corners are single bits and All is 15 = 1 | 2 | 4 | 8, so corners combine by OR (TopLeft
    /// | BottomRight = 9) and (filter &amp; TopRight) != 0 tests one corner. The type lacks
    /// [Flags], so a combined value such as 9 prints as a number.
    /// </summary>
    public enum RectangleEdgeFilter
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = 15
    }

    /// <summary>
    /// Both log interfaces extend IDisposable, so an implementation is released through Dispose or
    /// a using block. AddListener and RemoveListener report their outcome as a bool rather than by
    /// throwing.
    /// </summary>
    public interface ILogDispacher : IDisposable
    {
        /// <summary>
        /// oldEvents is optional, so a call that omits it passes false.
        /// </summary>
        bool AddListener(ILogListener item, bool oldEvents = false);
        bool RemoveListener(ILogListener item);
        bool CheckListenerBeforeAdd(ILogListener item);
        void NotifyListeners(LogEvent ev);
    }

    public interface ILogListener : IDisposable
    {
        void AddEvent(LogEvent ev);
        eLogLevel Level { get; }
    }

    /// <summary>
    /// Every member is const, so the compiler copies each value into the code that uses it. A
    /// changed string reaches another assembly only after that assembly is rebuilt.
    /// </summary>
    public static class StringConst
    {
        /// <summary>
        /// A base name plus _1 and _2 variants. The same three-name pattern repeats below for
        /// section name, section type and section subtype.
        /// </summary>
        public const string axisParamList = "AxisParamsList";
        public const string axisParamList1 = "AxisParamsList_1";
        public const string axisParamList2 = "AxisParamsList_2";

        public const string importedFromAxis = "ImportedFromAxis";

        public const string axisSectionName = "AxisSectionName";
        public const string axisSectionName1 = "AxisSectionName_1";
        public const string axisSectionName2 = "AxisSectionName_2";

        public const string taperingElement = "TaperingElement";

        public const string axisSectionType = "AxisSectionType";
        public const string axisSectionType1 = "AxisSectionType_1";
        public const string axisSectionType2 = "AxisSectionType_2";

        public const string axisSectionSubType = "AxisSectionSubType";
        public const string axisSectionSubType1 = "AxisSectionSubType_1";
        public const string axisSectionSubType2 = "AxisSectionSubType_2";

        public const string refLevel = "Ref. Level";

        public const string col = "_col";
        public const string beam = "_beam";

        public const string createStrucElem = "Create structural linear element";
        public const string createFootingElem = "Create structural footing element";

        /// <summary>
        /// Both folder names begin with a backslash. Appending one to a directory without a
        /// trailing separator gives dir\Templates. Passed as the second argument of Path.Combine,
        /// the rooted value replaces the first path and yields just \Templates.
        /// </summary>
        public const string templatesFolder = @"\Templates";
        public const string protoTypesFolder = @"\Prototypes";

        public const string element = "Element";

    /// <summary>
    /// File base names without an extension, which extRfa holds separately. wall exists for only
    /// one year, while col, beam and found each cover the same six year suffixes.
    /// </summary>
    public const string wall2024 = "wall_2024";

    public const string col2024 = "col_2024";

        public const string col2023 = "col_2023";

        public const string col2022 = "col_2022";

        public const string col2021 = "col_2021";

        public const string col2020 = "col_2020";

        public const string col2019 = "col_2019";

		public const string beam2024 = "beam_2024";

        public const string beam2023 = "beam_2023";

        public const string beam2022 = "beam_2022";

        public const string beam2021 = "beam_2021";

        public const string beam2020 = "beam_2020";

        public const string beam2019 = "beam_2019";

        //found_2020.rfa
        public const string found2024 = "found_2024";

        public const string found2023 = "found_2023";

        public const string found2022 = "found_2022";

        public const string found2021 = "found_2021";

        public const string found2020 = "found_2020";

        public const string found2019 = "found_2019";


        public const string col2024_Pre_Rect = "rect_col_2024";
        public const string col2023_Pre_Rect = "rect_col_2023"; 
        public const string col2022_Pre_Rect = "rect_col_2022";
        public const string col2021_Pre_Rect = "rect_col_2021"; 
        public const string col2020_Pre_Rect = "rect_col_2020";
        public const string col2019_Pre_Rect = "rect_col_2019";

		public const string beam2024_Pre_Rect = "rect_beam_2024";
        public const string beam2023_Pre_Rect = "rect_beam_2023"; 
        public const string beam2022_Pre_Rect = "rect_beam_2022";
        public const string beam2021_Pre_Rect = "rect_beam_2021"; 
        public const string beam2020_Pre_Rect = "rect_beam_2020";
        public const string beam2019_Pre_Rect = "rect_beam_2019";

        public const string col2024_Pre_I = "I_col_2024";
        public const string col2023_Pre_I = "I_col_2023"; 
        public const string col2022_Pre_I = "I_col_2022";
        public const string col2021_Pre_I = "I_col_2021"; 
        public const string col2020_Pre_I = "I_col_2020";
        public const string col2019_Pre_I = "I_col_2019";
		
        public const string beam2024_Pre_I = "I_beam_2024";
        public const string beam2023_Pre_I = "I_beam_2023"; 
        public const string beam2022_Pre_I = "I_beam_2022";
        public const string beam2021_Pre_I = "I_beam_2021"; 
        public const string beam2020_Pre_I = "I_beam_2020";
        public const string beam2019_Pre_I = "I_beam_2019";

        public const string col2024_Pre_I_R0 = "I_col_r0_2024";
        public const string col2023_Pre_I_R0 = "I_col_r0_2023"; 
        public const string col2022_Pre_I_R0 = "I_col_r0_2022";
        public const string col2021_Pre_I_R0 = "I_col_r0_2021"; 
        public const string col2020_Pre_I_R0 = "I_col_r0_2020";
        public const string col2019_Pre_I_R0 = "I_col_r0_2019";

		public const string beam2024_Pre_I_R0 = "I_beam_r0_2024";
        public const string beam2023_Pre_I_R0 = "I_beam_r0_2023"; 
        public const string beam2022_Pre_I_R0 = "I_beam_r0_2022";
        public const string beam2021_Pre_I_R0 = "I_beam_r0_2021"; 
        public const string beam2020_Pre_I_R0 = "I_beam_r0_2020";
        public const string beam2019_Pre_I_R0 = "I_beam_r0_2019";

        public const string col2024_Pre_T = "T_col_2024";
        public const string col2023_Pre_T = "T_col_2023"; 
        public const string col2022_Pre_T = "T_col_2022";
        public const string col2021_Pre_T = "T_col_2021"; 
        public const string col2020_Pre_T = "T_col_2020";
        public const string col2019_Pre_T = "T_col_2019";

        public const string beam2024_Pre_T = "T_beam_2024";
		public const string beam2023_Pre_T = "T_beam_2023";
        public const string beam2022_Pre_T = "T_beam_2022";
        public const string beam2021_Pre_T = "T_beam_2021";
        public const string beam2020_Pre_T = "T_beam_2020";
        public const string beam2019_Pre_T = "T_beam_2019";

        public const string col2024_Pre_T_R0 = "T_col_r0_2024";
        public const string col2023_Pre_T_R0 = "T_col_r0_2023"; 
        public const string col2022_Pre_T_R0 = "T_col_r0_2022";
        public const string col2021_Pre_T_R0 = "T_col_r0_2021";
        public const string col2020_Pre_T_R0 = "T_col_r0_2020";
        public const string col2019_Pre_T_R0 = "T_col_r0_2019";

        public const string beam2024_Pre_T_R0 = "T_beam_r0_2024";
        public const string beam2023_Pre_T_R0 = "T_beam_r0_2023"; 
        public const string beam2022_Pre_T_R0 = "T_beam_r0_2022";
        public const string beam2021_Pre_T_R0 = "T_beam_r0_2021";
        public const string beam2020_Pre_T_R0 = "T_beam_r0_2020";
        public const string beam2019_Pre_T_R0 = "T_beam_r0_2019";

        public const string col2024_Pre_Rhss = "RHSS_col_2024";
        public const string col2023_Pre_Rhss = "RHSS_col_2023";
        public const string col2022_Pre_Rhss = "RHSS_col_2022";
        public const string col2021_Pre_Rhss = "RHSS_col_2021";
        public const string col2020_Pre_Rhss = "RHSS_col_2020";
        public const string col2019_Pre_Rhss = "RHSS_col_2019";

        public const string beam2024_Pre_Rhss = "RHSS_beam_2024";
        public const string beam2023_Pre_Rhss = "RHSS_beam_2023"; 
        public const string beam2022_Pre_Rhss = "RHSS_beam_2022";
        public const string beam2021_Pre_Rhss = "RHSS_beam_2021"; 
        public const string beam2020_Pre_Rhss = "RHSS_beam_2020";
        public const string beam2019_Pre_Rhss = "RHSS_beam_2019";

        public const string col2024_Pre_Rhss_Reqt = "RHSS_col_reqt_2024"; 
        public const string col2023_Pre_Rhss_Reqt = "RHSS_col_reqt_2023";       
        public const string col2022_Pre_Rhss_Reqt = "RHSS_col_reqt_2022";
        public const string col2021_Pre_Rhss_Reqt = "RHSS_col_reqt_2021";    
        public const string col2020_Pre_Rhss_Reqt = "RHSS_col_reqt_2020";
        public const string col2019_Pre_Rhss_Reqt = "RHSS_col_reqt_2019";

        public const string beam2024_Pre_Rhss_Reqt = "RHSS_beam_reqt_2024";
		public const string beam2023_Pre_Rhss_Reqt = "RHSS_beam_reqt_2023";
        public const string beam2022_Pre_Rhss_Reqt = "RHSS_beam_reqt_2022";
        public const string beam2021_Pre_Rhss_Reqt = "RHSS_beam_reqt_2021";
        public const string beam2020_Pre_Rhss_Reqt = "RHSS_beam_reqt_2020";
        public const string beam2019_Pre_Rhss_Reqt = "RHSS_beam_reqt_2019";

        public const string col2024_Pre_Rhss_R0 = "RHSS_col_r0_2024";        
        public const string col2023_Pre_Rhss_R0 = "RHSS_col_r0_2023";     
        public const string col2022_Pre_Rhss_R0 = "RHSS_col_r0_2022"; 
        public const string col2021_Pre_Rhss_R0 = "RHSS_col_r0_2021";      
        public const string col2020_Pre_Rhss_R0 = "RHSS_col_r0_2020";
        public const string col2019_Pre_Rhss_R0 = "RHSS_col_r0_2019";

        public const string beam2024_Pre_Rhss_R0 = "RHSS_beam_r0_2024";
        public const string beam2023_Pre_Rhss_R0 = "RHSS_beam_r0_2023"; 
        public const string beam2022_Pre_Rhss_R0 = "RHSS_beam_r0_2022";
        public const string beam2021_Pre_Rhss_R0 = "RHSS_beam_r0_2021"; 
        public const string beam2020_Pre_Rhss_R0 = "RHSS_beam_r0_2020";
        public const string beam2019_Pre_Rhss_R0 = "RHSS_beam_r0_2019";

        public const string col2024_Pre_O = "O_col_2024";     
        public const string col2023_Pre_O = "O_col_2023";  
        public const string col2022_Pre_O = "O_col_2022";
        public const string col2021_Pre_O = "O_col_2021";      
        public const string col2020_Pre_O = "O_col_2020"; 
        public const string col2019_Pre_O = "O_col_2019"; 

        public const string beam2024_Pre_O = "O_beam_2024";
        public const string beam2023_Pre_O = "O_beam_2023"; 
        public const string beam2022_Pre_O = "O_beam_2022";
        public const string beam2021_Pre_O = "O_beam_2021"; 
        public const string beam2020_Pre_O = "O_beam_2020";
        public const string beam2019_Pre_O = "O_beam_2019";
		
        public const string col2024_Pre_L = "L_col_2024";
        public const string col2023_Pre_L = "L_col_2023"; 
        public const string col2022_Pre_L = "L_col_2022";
        public const string col2021_Pre_L = "L_col_2021"; 
        public const string col2020_Pre_L = "L_col_2020";
        public const string col2019_Pre_L = "L_col_2019";

        public const string beam2024_Pre_L = "L_beam_2024";
        public const string beam2023_Pre_L = "L_beam_2023"; 
        public const string beam2022_Pre_L = "L_beam_2022";
        public const string beam2021_Pre_L = "L_beam_2021";
        public const string beam2020_Pre_L = "L_beam_2020";
        public const string beam2019_Pre_L = "L_beam_2019";

		public const string col2024_Pre_L_Ri0 = "L_col_ri0_2024";      
        public const string col2023_Pre_L_Ri0 = "L_col_ri0_2023"; 
        public const string col2022_Pre_L_Ri0 = "L_col_ri0_2022";
        public const string col2021_Pre_L_Ri0 = "L_col_ri0_2021"; 
        public const string col2020_Pre_L_Ri0 = "L_col_ri0_2020";
        public const string col2019_Pre_L_Ri0 = "L_col_ri0_2019";
		
		public const string beam2024_Pre_L_Ri0 = "L_beam_ri0_2024";
        public const string beam2023_Pre_L_Ri0 = "L_beam_ri0_2023"; 
        public const string beam2022_Pre_L_Ri0 = "L_beam_ri0_2022";
        public const string beam2021_Pre_L_Ri0 = "L_beam_ri0_2021"; 
        public const string beam2020_Pre_L_Ri0 = "L_beam_ri0_2020";
        public const string beam2019_Pre_L_Ri0 = "L_beam_ri0_2019";

		public const string col2024_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2024";
        public const string col2023_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2023";
        public const string col2022_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2022";
        public const string col2021_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2021"; 
        public const string col2020_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2020"; 
        public const string col2019_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2019";
		
		public const string beam2024_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2024";
        public const string beam2023_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2023";
        public const string beam2022_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2022"; 
        public const string beam2021_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2021";
        public const string beam2020_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2020"; 
        public const string beam2019_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2019";

        public const string col2024_Pre_L_Ro0 = "L_col_ro0_2024";
        public const string col2023_Pre_L_Ro0 = "L_col_ro0_2023";
        public const string col2022_Pre_L_Ro0 = "L_col_ro0_2022"; 
        public const string col2021_Pre_L_Ro0 = "L_col_ro0_2021"; 
        public const string col2020_Pre_L_Ro0 = "L_col_ro0_2020";
        public const string col2019_Pre_L_Ro0 = "L_col_ro0_2019";

        public const string beam2024_Pre_L_Ro0 = "L_beam_ro0_2024";
        public const string beam2023_Pre_L_Ro0 = "L_beam_ro0_2023";
        public const string beam2022_Pre_L_Ro0 = "L_beam_ro0_2022";
        public const string beam2021_Pre_L_Ro0 = "L_beam_ro0_2021";
        public const string beam2020_Pre_L_Ro0 = "L_beam_ro0_2020";
        public const string beam2019_Pre_L_Ro0 = "L_beam_ro0_2019";

        public const string col2024_Pre_Pipe = "Pipe_col_2024";  
        public const string col2023_Pre_Pipe = "Pipe_col_2023"; 
        public const string col2022_Pre_Pipe = "Pipe_col_2022";
        public const string col2021_Pre_Pipe = "Pipe_col_2021"; 
        public const string col2020_Pre_Pipe = "Pipe_col_2020"; 
        public const string col2019_Pre_Pipe = "Pipe_col_2019";

        public const string beam2024_Pre_Pipe = "Pipe_beam_2024";
        public const string beam2023_Pre_Pipe = "Pipe_beam_2023"; 
        public const string beam2022_Pre_Pipe = "Pipe_beam_2022";
        public const string beam2021_Pre_Pipe = "Pipe_beam_2021"; 
        public const string beam2020_Pre_Pipe = "Pipe_beam_2020";
        public const string beam2019_Pre_Pipe = "Pipe_beam_2019";

        /// <summary>
        /// Two names with the same words in opposite order. They are distinct strings and never
        /// compare equal.
        /// </summary>
        public const string elroLiaRevitExport = "ElroLia_Revit_Export";
        public const string revitElroLiaExport = "Revit_ElroLia_Export";

        public const string materialSettingsForm = "MaterialSettingsForm.json";

        /// <summary>
        /// Extensions include the leading dot, so each is appended directly to a base name.
        /// </summary>
        public const string extRfa = ".rfa";
        public const string extRft = ".rft";
        public const string extRvt = ".rvt";

        public const string extJson = ".json";

        /// <summary>
        /// comError1 has one {0} slot and is filled with string.Format and a single argument.
        /// comError2 has no slot and is used as is.
        /// </summary>
        public const string comError1 = "ElroLia COM server error. Error code: {0}";
        public const string comError2 = "COM server error";
        public const string sikeresImport = "Sikeres import";

        public const string englishLang = "English";
        public const string germanLang = "German";
        public const string italianLang = "Italian";
        public const string hungarianLang = "Hungarian";
        public const string frenchLang = "French";
        public const string polishLang = "Polish";
        public const string brazilianLang = "Brazilian";
        public const string rumanianLang = "Rumanian";
        public const string dutchLang = "Dutch";

        /// <summary>
        /// Culture names in language-region form that CultureInfo accepts. Brazilian maps to pt-BR,
        /// Portuguese as used in Brazil, and English to the British region.
        /// </summary>
        public const string englishShort = "en-GB";
        public const string germanShort = "de-DE";
        public const string italianShort = "it-IT";
        public const string hungarianShort = "hu-HU";
        public const string frenchShort = "fr-FR";
        public const string polishShort = "pl-PL";
        public const string brazilianShort = "pt-BR";
        public const string rumanianShort = "ro-RO";
        public const string dutchShort = "nl-NL";

        public const string info = "Info";

        /// <summary>
        /// A regular string literal, so each \\ becomes one backslash. The value is a subkey path
        /// to be opened under a registry hive, not a full path that includes the hive.
        /// </summary>
        public const string revitAddInRegKey = "SOFTWARE\\ELROLIA\\REVITADDIN";
        public const string prefLang = "PREFLANG";

        public const string matCreatedBasedOnAxis = "Material is created based on imported data from ElroLia";
        public const string isoTropic = "Isotropic";
        /// <summary>
        /// Lower-case false: bool.Parse accepts it regardless of case, but an ordinal comparison
        /// with bool.ToString(), which gives False, does not match.
        /// </summary>
        public const string falseStr = "false";
        public const string materialStr = "Material_";

        public const string allWithStatic = "All items with statical models";
        public const string geomItems = "Geometric items";
        public const string linearItems = "Linear elements";
        public const string Columns = "Columns";
        public const string Beams = "Beams";
        public const string SurfaceElements = "Surface elements";
        public const string Walls = "Walls";
        public const string Floors = "Floors";
        public const string Supports = "Supports";
        public const string Reinforcements = "Reinforcements";
        public const string ElroLia = "ElroLia";
        /// <summary>
        /// This is the four-letter text empty, not string.Empty, so it never matches a zero-length
        /// string.
        /// </summary>
        public const string Empty = "empty";

        public const string clearProject = "Clear project";
        public const string baseLevel = "BaseLevel";

        public const string structFloorFromAxis = "Structural floor from ElroLia";
        public const string structWallFromAxis = "Structural wall from ElroLia";
        public const string structFoundationSlabFromAxis = "Structural FoundationSlab from ElroLia";

        public const string foundationSlabFromAxis = "Foundation slab from ElroLia";
        public const string foundationFromAxis = "Foundation from ElroLia";

        public const string suppportWallFromAxis = "Support wall from ElroLia";
        /// <summary>
        /// This holds the same text as structWallFromAxis, so a stored value cannot show which of
        /// the two constants produced it.
        /// </summary>
        public const string structuralWallFromAxis = "Structural wall from ElroLia";
        public const string defGenWallFromAxis = "Default generated support from ElroLia";

        public const string defFoundation = "def_foundation_";
        public const string importingElements = "Importing elements";
        public const string importingHoles = "Importing holes";
        public const string importingSupportElements = "Importing support elements";
        public const string importingHolesToFSlabs = "Importing holes into floor slabs";
        public const string importingWorkFlowGuid = "Importing WorkFlowGuids";
        public const string length = "length";
        public const string defSupportFile = "DefSupportParams.json";

        /// <summary>
        /// Plain messages with no format slots, unlike comError1.
        /// </summary>
        public const string twopointsneeded = "2 points are expected for a line";
        public const string threepointsneeded = "3 points are expected for a circular arc";
        public const string unhandledcase = "Unhandled case";

        public const string unhandledloadtype = "Unhandled load type";
        public const string unknownnature = "Unknown nature";
        public const string workflowparameter = "AxisRevitWorkflowID";
        public const string workflowgroup = "Axis_WorkFlow";
        
        /// <summary>
        /// A base name without an extension; extTxt supplies the .txt that follows it.
        /// </summary>
        public const string sharedParametersFileName = "SharedParameters";
        public const string extTxt = ".txt";

        public const string injectProjectParams = "Injecting project parameters";
        public const string injectWorkFlowParams = "Injecting workflow parameters";
        /// <summary>
        /// Canonical 8-4-4-4-12 hex GUID text, so Guid.Parse or new Guid(string) accepts it without
        /// reformatting.
        /// </summary>
        public const string workFlowParameterGuid = "f40c8803-b270-4587-8fea-8a3388d2315f";

        public const string deletingObjects = "Deleting objects from project";

    }

    /// <summary>
    /// axis Model version
    /// </summary>
    public enum VersionEnum
    {
        /// <summary>
        /// The Description attributes are metadata only: the display text is read through
        /// reflection on the enum field, while ToString still returns AxisX5 and so on. The
        /// explicit numbers are not consecutive and 0 is not a member, so a default or an arbitrary
        /// cast int may be undefined; Enum.IsDefined tells which.
        /// </summary>
        [Description("ElroLia X5")]
        AxisX5 = 1501,
        [Description("ElroLia X6")]
        AxisX6 = 1601,
        [Description("ElroLia X7")]
        AxisX7 = 1701
    }

    /// <summary>
    /// Internal fields in a public struct. A default instance has every flag false, both indices 0,
    /// and RMagassag and RFalSzelesseg 0.
    /// </summary>
    public struct TamaszAsszocGeomItem
    {
        internal bool RDef;
        internal int RAnyagIndex;
        internal double RMagassag;
        internal bool RDir1CsukloAlso;
        internal bool RDir1CsukloFelso;
        internal int RSzelvenyIndex;
        internal bool RDir2CsukloAlso;
        internal bool RDir2CsukloFelso;
        internal double RFalSzelesseg;
    }

    /// <summary>
    /// A single-field wrapper; a default instance has a RoundingRadius of 0.
    /// </summary>
    public struct TChamfer
    {
        public double RoundingRadius;
    }

    /// <summary>
    /// Internal by default. The three arrays start null in a default instance, and copying a Triang
    /// shares the same arrays rather than their contents.
    /// </summary>
    struct Triang
    {
        internal double[] Rp1;
        internal double[] Rp2;
        internal double[] Rp3;
    }
}
