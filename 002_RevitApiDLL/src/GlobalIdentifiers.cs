/*
 * Holds compile-time string constants and one version enum used across the add-in: parameter
 * names, file and folder names, template names keyed by host version and section shape, culture
 * codes and resource keys for the language list, a registry location, and fixed messages. Because
 * they are const, each value is copied into every assembly that compiles against it, so a change
 * reaches that assembly only when it is rebuilt. The command's Execute reads the registry entries,
 * builds its culture from the stored code, lists the languages from these pairs and formats the
 * COM error code into its message.
 */
namespace RevitApiDLL
{
  /// <summary>
  /// Static and made only of const fields, so it cannot be instantiated and every value is fixed at
  /// compile time; that lets these values serve as switch case labels and attribute arguments.
  /// </summary>
  public static class StringConst
  {
    #region Const ElroLia strings

    /// <summary>
    /// Each of the list, section name, section type and section subtype names has _1 and _2
    /// companions, while importedFromAxis and taperingElement stand alone. The text, not the
    /// identifier, is what any lookup sees: axisParamList holds "AxisParamsList", with Params in
    /// the plural.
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

    /// <summary>
    /// The text includes a period and a space, so an exact comparison must match it character for
    /// character.
    /// </summary>
    public const string refLevel = "Ref. Level";

    /// <summary>
    /// Both suffixes start with an underscore so they can be appended straight to a base name: a
    /// base "Foo" gives "Foo_col" and "Foo_beam".
    /// </summary>
    public const string col = "_col";

    public const string beam = "_beam";

    /// <summary>
    /// These phrases are fixed English text, not looked up in the strings resources like the
    /// messages the command reports, so they do not follow the chosen UI language.
    /// </summary>
    public const string createStrucElem = "Create structural linear element";

    public const string createFootingElem = "Create structural footing element";
    #endregion

    #region Revit version-specific paths

    /// <summary>
    /// Both folder names start with a backslash and are meant for plain concatenation: root +
    /// templatesFolder gives root\Templates. Path.Combine treats a second argument with a leading
    /// backslash as rooted and returns it alone, dropping the root.
    /// </summary>
    public const string templatesFolder = "\\Templates";

    public const string protoTypesFolder = "\\Prototypes";

    public const string element = "Element";

    /// <summary>
    /// Wall names exist only for 2024, 2025 and 2026, while the col, beam and found names below
    /// cover every year from 2019 to 2026, so a lookup by year has no wall constant before 2024.
    /// </summary>
    public const string wall2026 = "wall_2026";

    public const string wall2025 = "wall_2025";

    public const string wall2024 = "wall_2024";

    /// <summary>
    /// The plain names follow one rule: identifier colYYYY holds "col_YYYY", and the beam and found
    /// blocks below do the same with their own prefix.
    /// </summary>
    public const string col2026 = "col_2026";

    public const string col2025 = "col_2025";

    public const string col2024 = "col_2024";

    public const string col2023 = "col_2023";

    public const string col2022 = "col_2022";

    public const string col2021 = "col_2021";

    public const string col2020 = "col_2020";

    public const string col2019 = "col_2019";

    public const string beam2026 = "beam_2026";

    public const string beam2025 = "beam_2025";

    public const string beam2024 = "beam_2024";

    public const string beam2023 = "beam_2023";

    public const string beam2022 = "beam_2022";

    public const string beam2021 = "beam_2021";

    public const string beam2020 = "beam_2020";

    public const string beam2019 = "beam_2019";

    public const string found2026 = "found_2026";

    public const string found2025 = "found_2025";

    public const string found2024 = "found_2024";

    public const string found2023 = "found_2023";

    public const string found2022 = "found_2022";

    public const string found2021 = "found_2021";

    public const string found2020 = "found_2020";

    public const string found2019 = "found_2019";

    /// <summary>
    /// From here each shape variant has a col block and a beam block of eight years, 2026 down to
    /// 2019. The text is built as shape, member kind, optional lower-case variant tag and year,
    /// while the identifier puts kind and year first: col2024_Pre_L_Ri0_Ro0 holds
    /// "L_col_ri0_ro0_2024". The shape part keeps its own case, as in rect, I, T, RHSS, O, L and
    /// Pipe.
    /// </summary>
    public const string col2026_Pre_Rect = "rect_col_2026";
    public const string col2025_Pre_Rect = "rect_col_2025";
    public const string col2024_Pre_Rect = "rect_col_2024";
    public const string col2023_Pre_Rect = "rect_col_2023";
    public const string col2022_Pre_Rect = "rect_col_2022";
    public const string col2021_Pre_Rect = "rect_col_2021";
    public const string col2020_Pre_Rect = "rect_col_2020";
    public const string col2019_Pre_Rect = "rect_col_2019";

    public const string beam2026_Pre_Rect = "rect_beam_2026";
    public const string beam2025_Pre_Rect = "rect_beam_2025";
    public const string beam2024_Pre_Rect = "rect_beam_2024";
    public const string beam2023_Pre_Rect = "rect_beam_2023";
    public const string beam2022_Pre_Rect = "rect_beam_2022";
    public const string beam2021_Pre_Rect = "rect_beam_2021";
    public const string beam2020_Pre_Rect = "rect_beam_2020";
    public const string beam2019_Pre_Rect = "rect_beam_2019";

    public const string col2026_Pre_I = "I_col_2026";
    public const string col2025_Pre_I = "I_col_2025";
    public const string col2024_Pre_I = "I_col_2024";
    public const string col2023_Pre_I = "I_col_2023";
    public const string col2022_Pre_I = "I_col_2022";
    public const string col2021_Pre_I = "I_col_2021";
    public const string col2020_Pre_I = "I_col_2020";
    public const string col2019_Pre_I = "I_col_2019";

    public const string beam2026_Pre_I = "I_beam_2026";
    public const string beam2025_Pre_I = "I_beam_2025";
    public const string beam2024_Pre_I = "I_beam_2024";
    public const string beam2023_Pre_I = "I_beam_2023";
    public const string beam2022_Pre_I = "I_beam_2022";
    public const string beam2021_Pre_I = "I_beam_2021";
    public const string beam2020_Pre_I = "I_beam_2020";
    public const string beam2019_Pre_I = "I_beam_2019";

    /// <summary>
    /// The r0 tag goes between the member kind and the year, so col2023_Pre_I_R0 holds
    /// "I_col_r0_2023"; the T blocks below use the same order.
    /// </summary>
    public const string col2026_Pre_I_R0 = "I_col_r0_2026";
    public const string col2025_Pre_I_R0 = "I_col_r0_2025";
    public const string col2024_Pre_I_R0 = "I_col_r0_2024";
    public const string col2023_Pre_I_R0 = "I_col_r0_2023";
    public const string col2022_Pre_I_R0 = "I_col_r0_2022";
    public const string col2021_Pre_I_R0 = "I_col_r0_2021";
    public const string col2020_Pre_I_R0 = "I_col_r0_2020";
    public const string col2019_Pre_I_R0 = "I_col_r0_2019";

    public const string beam2026_Pre_I_R0 = "I_beam_r0_2026";
    public const string beam2025_Pre_I_R0 = "I_beam_r0_2025";
    public const string beam2024_Pre_I_R0 = "I_beam_r0_2024";
    public const string beam2023_Pre_I_R0 = "I_beam_r0_2023";
    public const string beam2022_Pre_I_R0 = "I_beam_r0_2022";
    public const string beam2021_Pre_I_R0 = "I_beam_r0_2021";
    public const string beam2020_Pre_I_R0 = "I_beam_r0_2020";
    public const string beam2019_Pre_I_R0 = "I_beam_r0_2019";

    public const string col2026_Pre_T = "T_col_2026";
    public const string col2025_Pre_T = "T_col_2025";
    public const string col2024_Pre_T = "T_col_2024";
    public const string col2023_Pre_T = "T_col_2023";
    public const string col2022_Pre_T = "T_col_2022";
    public const string col2021_Pre_T = "T_col_2021";
    public const string col2020_Pre_T = "T_col_2020";
    public const string col2019_Pre_T = "T_col_2019";

    public const string beam2026_Pre_T = "T_beam_2026";
    public const string beam2025_Pre_T = "T_beam_2025";
    public const string beam2024_Pre_T = "T_beam_2024";
    public const string beam2023_Pre_T = "T_beam_2023";
    public const string beam2022_Pre_T = "T_beam_2022";
    public const string beam2021_Pre_T = "T_beam_2021";
    public const string beam2020_Pre_T = "T_beam_2020";
    public const string beam2019_Pre_T = "T_beam_2019";

    public const string col2026_Pre_T_R0 = "T_col_r0_2026";
    public const string col2025_Pre_T_R0 = "T_col_r0_2025";
    public const string col2024_Pre_T_R0 = "T_col_r0_2024";
    public const string col2023_Pre_T_R0 = "T_col_r0_2023";
    public const string col2022_Pre_T_R0 = "T_col_r0_2022";
    public const string col2021_Pre_T_R0 = "T_col_r0_2021";
    public const string col2020_Pre_T_R0 = "T_col_r0_2020";
    public const string col2019_Pre_T_R0 = "T_col_r0_2019";

    public const string beam2026_Pre_T_R0 = "T_beam_r0_2026";
    public const string beam2025_Pre_T_R0 = "T_beam_r0_2025";
    public const string beam2024_Pre_T_R0 = "T_beam_r0_2024";
    public const string beam2023_Pre_T_R0 = "T_beam_r0_2023";
    public const string beam2022_Pre_T_R0 = "T_beam_r0_2022";
    public const string beam2021_Pre_T_R0 = "T_beam_r0_2021";
    public const string beam2020_Pre_T_R0 = "T_beam_r0_2020";
    public const string beam2019_Pre_T_R0 = "T_beam_r0_2019";

    public const string col2026_Pre_Rhss = "RHSS_col_2026";
    public const string col2025_Pre_Rhss = "RHSS_col_2025";
    public const string col2024_Pre_Rhss = "RHSS_col_2024";
    public const string col2023_Pre_Rhss = "RHSS_col_2023";
    public const string col2022_Pre_Rhss = "RHSS_col_2022";
    public const string col2021_Pre_Rhss = "RHSS_col_2021";
    public const string col2020_Pre_Rhss = "RHSS_col_2020";
    public const string col2019_Pre_Rhss = "RHSS_col_2019";

    public const string beam2026_Pre_Rhss = "RHSS_beam_2026";
    public const string beam2025_Pre_Rhss = "RHSS_beam_2025";
    public const string beam2024_Pre_Rhss = "RHSS_beam_2024";
    public const string beam2023_Pre_Rhss = "RHSS_beam_2023";
    public const string beam2022_Pre_Rhss = "RHSS_beam_2022";
    public const string beam2021_Pre_Rhss = "RHSS_beam_2021";
    public const string beam2020_Pre_Rhss = "RHSS_beam_2020";
    public const string beam2019_Pre_Rhss = "RHSS_beam_2019";

    /// <summary>
    /// RHSS has three variants, plain, reqt and r0, and each tag sits between the member kind and
    /// the year, so beam2020_Pre_Rhss_Reqt holds "RHSS_beam_reqt_2020".
    /// </summary>
    public const string col2026_Pre_Rhss_Reqt = "RHSS_col_reqt_2026";
    public const string col2025_Pre_Rhss_Reqt = "RHSS_col_reqt_2025";
    public const string col2024_Pre_Rhss_Reqt = "RHSS_col_reqt_2024";
    public const string col2023_Pre_Rhss_Reqt = "RHSS_col_reqt_2023";
    public const string col2022_Pre_Rhss_Reqt = "RHSS_col_reqt_2022";
    public const string col2021_Pre_Rhss_Reqt = "RHSS_col_reqt_2021";
    public const string col2020_Pre_Rhss_Reqt = "RHSS_col_reqt_2020";
    public const string col2019_Pre_Rhss_Reqt = "RHSS_col_reqt_2019";

    public const string beam2026_Pre_Rhss_Reqt = "RHSS_beam_reqt_2026";
    public const string beam2025_Pre_Rhss_Reqt = "RHSS_beam_reqt_2025";
    public const string beam2024_Pre_Rhss_Reqt = "RHSS_beam_reqt_2024";
    public const string beam2023_Pre_Rhss_Reqt = "RHSS_beam_reqt_2023";
    public const string beam2022_Pre_Rhss_Reqt = "RHSS_beam_reqt_2022";
    public const string beam2021_Pre_Rhss_Reqt = "RHSS_beam_reqt_2021";
    public const string beam2020_Pre_Rhss_Reqt = "RHSS_beam_reqt_2020";
    public const string beam2019_Pre_Rhss_Reqt = "RHSS_beam_reqt_2019";

    public const string col2026_Pre_Rhss_R0 = "RHSS_col_r0_2026";
    public const string col2025_Pre_Rhss_R0 = "RHSS_col_r0_2025";
    public const string col2024_Pre_Rhss_R0 = "RHSS_col_r0_2024";
    public const string col2023_Pre_Rhss_R0 = "RHSS_col_r0_2023";
    public const string col2022_Pre_Rhss_R0 = "RHSS_col_r0_2022";
    public const string col2021_Pre_Rhss_R0 = "RHSS_col_r0_2021";
    public const string col2020_Pre_Rhss_R0 = "RHSS_col_r0_2020";
    public const string col2019_Pre_Rhss_R0 = "RHSS_col_r0_2019";

    public const string beam2026_Pre_Rhss_R0 = "RHSS_beam_r0_2026";
    public const string beam2025_Pre_Rhss_R0 = "RHSS_beam_r0_2025";
    public const string beam2024_Pre_Rhss_R0 = "RHSS_beam_r0_2024";
    public const string beam2023_Pre_Rhss_R0 = "RHSS_beam_r0_2023";
    public const string beam2022_Pre_Rhss_R0 = "RHSS_beam_r0_2022";
    public const string beam2021_Pre_Rhss_R0 = "RHSS_beam_r0_2021";
    public const string beam2020_Pre_Rhss_R0 = "RHSS_beam_r0_2020";
    public const string beam2019_Pre_Rhss_R0 = "RHSS_beam_r0_2019";

    public const string col2026_Pre_O = "O_col_2026";
    public const string col2025_Pre_O = "O_col_2025";
    public const string col2024_Pre_O = "O_col_2024";
    public const string col2023_Pre_O = "O_col_2023";
    public const string col2022_Pre_O = "O_col_2022";
    public const string col2021_Pre_O = "O_col_2021";
    public const string col2020_Pre_O = "O_col_2020";
    public const string col2019_Pre_O = "O_col_2019";

    public const string beam2026_Pre_O = "O_beam_2026";
    public const string beam2025_Pre_O = "O_beam_2025";
    public const string beam2024_Pre_O = "O_beam_2024";
    public const string beam2023_Pre_O = "O_beam_2023";
    public const string beam2022_Pre_O = "O_beam_2022";
    public const string beam2021_Pre_O = "O_beam_2021";
    public const string beam2020_Pre_O = "O_beam_2020";
    public const string beam2019_Pre_O = "O_beam_2019";

    public const string col2026_Pre_L = "L_col_2026";
    public const string col2025_Pre_L = "L_col_2025";
    public const string col2024_Pre_L = "L_col_2024";
    public const string col2023_Pre_L = "L_col_2023";
    public const string col2022_Pre_L = "L_col_2022";
    public const string col2021_Pre_L = "L_col_2021";
    public const string col2020_Pre_L = "L_col_2020";
    public const string col2019_Pre_L = "L_col_2019";

    public const string beam2026_Pre_L = "L_beam_2026";
    public const string beam2025_Pre_L = "L_beam_2025";
    public const string beam2024_Pre_L = "L_beam_2024";
    public const string beam2023_Pre_L = "L_beam_2023";
    public const string beam2022_Pre_L = "L_beam_2022";
    public const string beam2021_Pre_L = "L_beam_2021";
    public const string beam2020_Pre_L = "L_beam_2020";
    public const string beam2019_Pre_L = "L_beam_2019";

    /// <summary>
    /// L has four variants: plain, ri0, ri0 with ro0, and ro0. In the combined tag ri0 always comes
    /// before ro0, so "L_col_ro0_ri0_2026" matches no constant here.
    /// </summary>
    public const string col2026_Pre_L_Ri0 = "L_col_ri0_2026";
    public const string col2025_Pre_L_Ri0 = "L_col_ri0_2025";
    public const string col2024_Pre_L_Ri0 = "L_col_ri0_2024";
    public const string col2023_Pre_L_Ri0 = "L_col_ri0_2023";
    public const string col2022_Pre_L_Ri0 = "L_col_ri0_2022";
    public const string col2021_Pre_L_Ri0 = "L_col_ri0_2021";
    public const string col2020_Pre_L_Ri0 = "L_col_ri0_2020";
    public const string col2019_Pre_L_Ri0 = "L_col_ri0_2019";

    public const string beam2026_Pre_L_Ri0 = "L_beam_ri0_2026";
    public const string beam2025_Pre_L_Ri0 = "L_beam_ri0_2025";
    public const string beam2024_Pre_L_Ri0 = "L_beam_ri0_2024";
    public const string beam2023_Pre_L_Ri0 = "L_beam_ri0_2023";
    public const string beam2022_Pre_L_Ri0 = "L_beam_ri0_2022";
    public const string beam2021_Pre_L_Ri0 = "L_beam_ri0_2021";
    public const string beam2020_Pre_L_Ri0 = "L_beam_ri0_2020";
    public const string beam2019_Pre_L_Ri0 = "L_beam_ri0_2019";

    public const string col2026_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2026";
    public const string col2025_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2025";
    public const string col2024_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2024";
    public const string col2023_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2023";
    public const string col2022_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2022";
    public const string col2021_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2021";
    public const string col2020_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2020";
    public const string col2019_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2019";

    public const string beam2026_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2026";
    public const string beam2025_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2025";
    public const string beam2024_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2024";
    public const string beam2023_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2023";
    public const string beam2022_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2022";
    public const string beam2021_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2021";
    public const string beam2020_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2020";
    public const string beam2019_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2019";

    public const string col2026_Pre_L_Ro0 = "L_col_ro0_2026";
    public const string col2025_Pre_L_Ro0 = "L_col_ro0_2025";
    public const string col2024_Pre_L_Ro0 = "L_col_ro0_2024";
    public const string col2023_Pre_L_Ro0 = "L_col_ro0_2023";
    public const string col2022_Pre_L_Ro0 = "L_col_ro0_2022";
    public const string col2021_Pre_L_Ro0 = "L_col_ro0_2021";
    public const string col2020_Pre_L_Ro0 = "L_col_ro0_2020";
    public const string col2019_Pre_L_Ro0 = "L_col_ro0_2019";

    public const string beam2026_Pre_L_Ro0 = "L_beam_ro0_2026";
    public const string beam2025_Pre_L_Ro0 = "L_beam_ro0_2025";
    public const string beam2024_Pre_L_Ro0 = "L_beam_ro0_2024";
    public const string beam2023_Pre_L_Ro0 = "L_beam_ro0_2023";
    public const string beam2022_Pre_L_Ro0 = "L_beam_ro0_2022";
    public const string beam2021_Pre_L_Ro0 = "L_beam_ro0_2021";
    public const string beam2020_Pre_L_Ro0 = "L_beam_ro0_2020";
    public const string beam2019_Pre_L_Ro0 = "L_beam_ro0_2019";

    public const string col2026_Pre_Pipe = "Pipe_col_2026";
    public const string col2025_Pre_Pipe = "Pipe_col_2025";
    public const string col2024_Pre_Pipe = "Pipe_col_2024";
    public const string col2023_Pre_Pipe = "Pipe_col_2023";
    public const string col2022_Pre_Pipe = "Pipe_col_2022";
    public const string col2021_Pre_Pipe = "Pipe_col_2021";
    public const string col2020_Pre_Pipe = "Pipe_col_2020";
    public const string col2019_Pre_Pipe = "Pipe_col_2019";

    public const string beam2026_Pre_Pipe = "Pipe_beam_2026";
    public const string beam2025_Pre_Pipe = "Pipe_beam_2025";
    public const string beam2024_Pre_Pipe = "Pipe_beam_2024";
    public const string beam2023_Pre_Pipe = "Pipe_beam_2023";
    public const string beam2022_Pre_Pipe = "Pipe_beam_2022";
    public const string beam2021_Pre_Pipe = "Pipe_beam_2021";
    public const string beam2020_Pre_Pipe = "Pipe_beam_2020";
    public const string beam2019_Pre_Pipe = "Pipe_beam_2019";

    /// <summary>
    /// This and the next name use the same words in opposite order, so swapping the two still
    /// compiles and the mistake shows only at run time.
    /// </summary>
    public const string elroLiaRevitExport = "ElroLia_Revit_Export";

    public const string revitElroLiaExport = "Revit_ElroLia_Export";

    /// <summary>
    /// This file name already carries its .json extension, so appending extJson as well would give
    /// a name ending in ".json.json".
    /// </summary>
    public const string materialSettingsForm = "MaterialSettingsForm.json";


    #endregion 

    //file extension
    public const string extRfa = ".rfa";

    /// <summary>
    /// Like extRfa these extensions include the leading dot, the form Path.GetExtension returns.
    /// That method keeps the file's own letter case, so compare against these values ignoring case.
    /// </summary>
    public const string extRft = ".rft";

    public const string extRvt = ".rvt";

    public const string extJson = ".json";

    /// <summary>
    /// The command fills {0} with its integer Comservererror through string.Format, so code 5 gives
    /// "... Error code: 5". Only one argument is passed, so adding a {1} placeholder would make
    /// string.Format throw FormatException.
    /// </summary>
    public const string comError1 = "ElroLia COM server error. Error code: {0}";

    /// <summary>
    /// No placeholder, so this text can be shown as it is without string.Format.
    /// </summary>
    public const string comError2 = "COM server error";

    public const string sikeresImport = "Sikeres import";

    #region language

    //language strings in shortanmes
    public const string englishLang = "English";

    /// <summary>
    /// Each language name is used as a key, not as display text: LanguageData passes it to
    /// strings.ResourceManager.GetString on every read of LocalizedName. Changing a value therefore
    /// needs a resource entry of the same name, because GetString returns null for a missing key.
    /// The command lists the languages in its own order (Hungarian first, Dutch last), so the order
    /// of declaration here does not matter.
    /// </summary>
    public const string germanLang = "German";

    public const string italianLang = "Italian";

    public const string hungarianLang = "Hungarian";

    public const string frenchLang = "French";

    public const string polishLang = "Polish";

    public const string brazilianLang = "Brazilian";

    public const string rumanianLang = "Rumanian";

    public const string dutchLang = "Dutch";

    /// <summary>
    /// The short codes are culture names passed to new CultureInfo. englishShort is also the
    /// fallback when the registry key or value is missing. A stored code that is not a known
    /// culture makes CultureInfo throw, and Execute's catch then reports it as an unexpected error
    /// instead of opening the window.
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
    /// A subkey path under the current user's hive; each doubled backslash in the literal is one
    /// separator. Writing uses CreateSubKey, which creates the path when it is missing; reading
    /// uses OpenSubKey, which returns null then, and the command's null-conditional read falls back
    /// to English.
    /// </summary>
    public const string revitAddInRegKey = "SOFTWARE\\ELROLIA\\REVITADDIN";

    /// <summary>
    /// The name of the registry value that WritePrefLanguage stores with SetValue. Execute reads it
    /// with "as string", so a value of any non-string type falls back to English like a missing
    /// one.
    /// </summary>
    public const string prefLang = "PREFLANG";

    #endregion

    #region material descriptors

    public const string matCreatedBasedOnAxis = "Material is created based on imported data from ElroLia";

    #endregion

    #region new form

    public const string isoTropic = "Isotropic";

    /// <summary>
    /// Lower case: bool.ToString() yields "False", so an ordinal comparison with this text fails,
    /// whereas bool.Parse accepts either case.
    /// </summary>
    public const string falseStr = "false";

    /// <summary>
    /// A prefix ending in an underscore, ready for a suffix to be appended: "Material_" + 3 gives
    /// "Material_3".
    /// </summary>
    public const string materialStr = "Material_";
    #endregion

    #region monitor

    /// <summary>
    /// Labels in this region are fixed English text, not looked up in the strings resources.
    /// </summary>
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
    #endregion

    #region create new project
    /// <summary>
    /// Holds the word "empty", not an empty string, so it is not interchangeable with string.Empty
    /// and string.IsNullOrEmpty treats it as a value.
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
    /// Holds exactly the same text as structWallFromAxis, so the two constants are equal strings
    /// and cannot both be case labels in one switch.
    /// </summary>
    public const string structuralWallFromAxis = "Structural wall from ElroLia";

    public const string defGenWallFromAxis = "Default generated support from ElroLia";

    /// <summary>
    /// A prefix ending in an underscore; any suffix is appended directly after it.
    /// </summary>
    public const string defFoundation = "def_foundation_";

    /// <summary>
    /// Progress texts in fixed English, one for each import stage.
    /// </summary>
    public const string importingElements = "Importing elements";

    public const string importingHoles = "Importing holes";

    public const string importingSupportElements = "Importing support elements";

    public const string importingHolesToFSlabs = "Importing holes into floor slabs";

    public const string importingWorkFlowGuid = "Importing WorkFlowGuids";
    #endregion

    #region form strings

    public const string length = "length";
    #endregion



    /// <summary>
    /// Like materialSettingsForm, this name already includes its .json extension.
    /// </summary>
    public const string defSupportFile = "DefSupportParams.json";


    #region geometry

    /// <summary>
    /// The point counts, 2 for a line and 3 for a circular arc, are written into the text, so
    /// changing a count in a check does not change these messages.
    /// </summary>
    public const string twopointsneeded = "2 points are expected for a line";

    public const string threepointsneeded = "3 points are expected for a circular arc";

    public const string unhandledcase = "Unhandled case";

    public const string unhandledloadtype = "Unhandled load type";

    public const string unknownnature = "Unknown nature";
    #endregion

    #region shared parameter file
    /// <summary>
    /// This parameter name, its group and the file name below belong together; a shared parameter
    /// file name is built by joining sharedParametersFileName with extTxt, giving
    /// "SharedParameters.txt".
    /// </summary>
    public const string workflowparameter = "AxisRevitWorkflowID";

    public const string workflowgroup = "Axis_WorkFlow";

    public const string sharedParametersFileName = "SharedParameters";

    public const string extTxt = ".txt";

    #endregion

    #region informations
    public const string injectProjectParams = "Injecting project parameters";

    public const string injectWorkFlowParams = "Injecting workflow parameters";


    /// <summary>
    /// A GUID in its 8-4-4-4-12 text form, which new Guid(string) and Guid.Parse accept; since it
    /// is stored as text, a mistyped character surfaces only when it is parsed at run time.
    /// </summary>
    public const string workFlowParameterGuid = "f40c8803-b270-4587-8fea-8a3388d2315f";

    public const string deletingObjects = "Deleting objects from project";

    #endregion
  }

  /// <summary>
  /// Each member has an explicit number, so its place in the list does not set its value. The
  /// display text sits in a DescriptionAttribute that is read through reflection; ToString returns
  /// the member name instead.
  /// </summary>
  public enum VersionEnum
  {
    [System.ComponentModel.Description("ElroLia X5")]
    AxisX5 = 1501,

    [System.ComponentModel.Description("ElroLia X6")]
    AxisX6 = 1601,

    [System.ComponentModel.Description("ElroLia X7")]
    AxisX7 = 1701,

    [System.ComponentModel.Description("ElroLia X7R3")]
    AxisX7R2 = 1702
  };

}
