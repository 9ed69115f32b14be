// Stands in for the Revit API (RevitAPI.dll): the enumerations the add-in names.
// Values the add-in writes as raw numbers (e.g. (BuiltInCategory)(-2005200L)) carry those numbers,
// matched to the named value the sibling code uses at the same place; the others are arbitrary.

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only the categories the add-in names are here. Revit's enumeration has many more, and code
    /// naming any of them will not compile against this stub.
    /// </summary>
    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_Walls = -2000001, OST_Floors = -2000002, OST_Roofs = -2000003, OST_Ramps = -2000004,
        OST_Columns = -2000005, OST_StructuralColumns = -2000006, OST_StructuralFraming = -2000007,
        OST_StructuralFramingSystem = -2000008, OST_StructuralFoundation = -2000009, OST_Rebar = -2000010,
        OST_StructuralTruss = -2009600, OST_AreaRein = -2009003,
        OST_IsolatedFoundationAnalytical = -2009641, OST_FoundationSlabAnalytical = -2009643,
        OST_Loads = -2005200, OST_PointLoads = -2005201, OST_LineLoads = -2005202, OST_AreaLoads = -2005203,
        OST_LoadCases = -2005210, OST_LoadCasesDead = -2005211, OST_LoadCasesLive = -2005212,
        OST_LoadCasesWind = -2005213, OST_LoadCasesSnow = -2005214, OST_LoadCasesRoofLive = -2005215,
        OST_LoadCasesAccidental = -2005216, OST_LoadCasesTemperature = -2005217, OST_LoadCasesSeismic = -2005218,
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        FAMILY_BASE_LEVEL_OFFSET_PARAM = -1001116, FAMILY_TOP_LEVEL_OFFSET_PARAM = -1001117,
        FLOOR_PARAM_IS_STRUCTURAL = -1001954,
        ALL_MODEL_INSTANCE_COMMENTS = -1001098, ALL_MODEL_TYPE_COMMENTS = -1001099,
        BEAM_H_JUSTIFICATION = -1001100, BEAM_V_JUSTIFICATION = -1001101, END_Z_OFFSET_VALUE = -1001102,
        START_Z_OFFSET_VALUE = -1001103, Z_OFFSET_VALUE = -1001104, YZ_JUSTIFICATION = -1001105,
        STRUCTURAL_YZ_JUSTIFICATION = -1001106, STRUCTURAL_BEND_DIR_ANGLE = -1001107,
        STRUCTURAL_ELEVATION_AT_BOTTOM = -1001108, STRUCTURAL_ELEVATION_AT_TOP = -1001109,
        STRUCTURAL_MATERIAL_ID = -1001110, STRUCTURAL_MATERIAL_PARAM = -1001111,
        FAMILY_BASE_LEVEL_PARAM = -1001112, FAMILY_TOP_LEVEL_PARAM = -1001113, SLANTED_COLUMN_TYPE_PARAM = -1001114,
        FLOOR_HEIGHTABOVELEVEL_PARAM = -1001115,
        WALL_BASE_CONSTRAINT = -1001120, WALL_BASE_OFFSET = -1001121, WALL_HEIGHT_TYPE = -1001122,
        WALL_TOP_OFFSET = -1001123, WALL_USER_HEIGHT_PARAM = -1001124, WALL_KEY_REF_PARAM = -1001125,
        PHY_MATERIAL_PARAM_BEHAVIOR = -1001200, PHY_MATERIAL_PARAM_YOUNG_MOD1 = -1001201,
        PHY_MATERIAL_PARAM_YOUNG_MOD2 = -1001202, PHY_MATERIAL_PARAM_YOUNG_MOD3 = -1001203,
        PHY_MATERIAL_PARAM_POISSON_MOD1 = -1001204, PHY_MATERIAL_PARAM_POISSON_MOD2 = -1001205,
        PHY_MATERIAL_PARAM_POISSON_MOD3 = -1001206, PHY_MATERIAL_PARAM_SHEAR_MOD1 = -1001207,
        PHY_MATERIAL_PARAM_SHEAR_MOD2 = -1001208, PHY_MATERIAL_PARAM_SHEAR_MOD3 = -1001209,
        PHY_MATERIAL_PARAM_EXP_COEFF1 = -1001210, PHY_MATERIAL_PARAM_EXP_COEFF2 = -1001211,
        PHY_MATERIAL_PARAM_EXP_COEFF3 = -1001212, PHY_MATERIAL_PARAM_UNIT_WEIGHT = -1001213,
        PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS = -1001214, PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH = -1001215,
        PHY_MATERIAL_PARAM_CONCRETE_COMPRESSION = -1001216, PHY_MATERIAL_PARAM_LIGHT_WEIGHT = -1001217,
        PHY_MATERIAL_PARAM_SHEAR_PARALLEL = -1001218, PHY_MATERIAL_PARAM_TENSION_PARALLEL = -1001219,
        PHY_MATERIAL_PARAM_TENSION_PERPENDICULAR = -1001220, PHY_MATERIAL_PARAM_COMPRESSION_PARALLEL = -1001221,
        PHY_MATERIAL_PARAM_COMPRESSION_PERPENDICULAR = -1001222,
    }

    /// <summary>
    /// Only PG_DATA is defined besides INVALID, while Revit's parameter-group enumeration has many
    /// more members, so PG_DATA's numeric value here (0) need not match Revit's.
    /// </summary>
    public enum BuiltInParameterGroup { INVALID = -1, PG_DATA }
    public enum StorageType { None, Integer, Double, String, ElementId }
    public enum ElementTypeGroup { WallType, WallFoundationType, FloorType }
    public enum EndCapCondition { CapOpen, NoEndCap }
    public enum ExportRange { CurrentView, VisibleRegionOfCurrentView, SetOfViews }
    public enum FailureProcessingResult { Continue, ProceedWithCommit, ProceedWithRollBack, WaitForUserInput }
    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }
    public enum FitDirectionType { Horizontal, Vertical }
    public enum ImageFileType { BMP, JPEGLossless, PNG }
    public enum ImageResolution { DPI_72, DPI_150, DPI_300, DPI_600 }
    public enum ZoomFitType { FitToPage, Zoom }
    public enum MaterialFunctionAssignment { None, Structure, Substrate, Insulation, Finish1, Finish2, Membrane }
    public enum ProfilePlaneLocation { Start, Middle, End }
    public enum SlabShapeCreaseType { Invalid, Boundary, UserDrawn }
    public enum SlabShapeVertexType { Invalid, Corner, Edge, Interior }
    public enum StructuralAssetClass { Undefined, Basic, Generic, Metal, Concrete, Wood, Liquid, Gas, Plastic }
    public enum StructuralBehavior { Isotropic, Orthotropic, TransverseIsotropic }
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error }
    public enum ViewFamily { FloorPlan, StructuralPlan, CeilingPlan, ThreeDimensional }
    /// <summary>
    /// Revit's ViewDetailLevel also has Undefined, ahead of Coarse. This stub lacks it, so Coarse
    /// is 0 here and is the type's default value.
    /// </summary>
    public enum ViewDetailLevel { Coarse, Medium, Fine }
    /// <summary>
    /// Revit's WallKind also has Unknown (-1), which this stub lacks, so a wall of unknown kind has
    /// no value here.
    /// </summary>
    public enum WallKind { Basic, Curtain, Stacked }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum AnalyticalStructuralRole { StructuralRoleBeam, StructuralRoleColumn, StructuralRoleFloor, StructuralRoleWall, StructuralRoleFoundation }
    public enum AreaReinforcementLayerType { TopMajor, TopMinor, BottomMajor, BottomMinor }
    public enum LoadOrientTo { Project, WorkPlane, HostLocalCoordinateSystem }
    public enum LoadCombinationType { Combination, Envelope }
    public enum LoadCombinationState { Serviceability, Ultimate }
    public enum RebarHookOrientation { Left = 1, Right = -1 }
    public enum RebarStyle { Standard, StirrupTie }
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
    public enum YJustification { Left, Center, Origin, Right }
    public enum YZJustificationOption { Uniform, Independent }
    public enum ZJustification { Top, Center, Origin, Bottom }
}
