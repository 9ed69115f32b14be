/*
 * Declares sixteen enumerations, of which only ImportType is public. None sets an underlying type,
 * so each is int-backed. Members number from zero in declaration order unless given a value, so
 * inserting or reordering a member shifts every later value.
 */
namespace RevitApiDLL
{
    internal enum AlaptestSzimmetria
    {
        AszNegyzet,
        AszTeglalap,
        AszTglX,
        AszTglY,
        AszTglXy,
        AszCcSav,
        AszNccSav,
        AszCncSav,
        AszNcncSav,
    }

    internal enum AlaptestTipus2
    {
        AtLemez,
        AtLepcsos,
        AtCsonkagula,
    }

    internal enum AsszocGeomTipus
    {
        TamasszocPont,
        TamasszocVonal,
    }

    internal enum BordaExcTip
    {
        EtEgyedi,
        EtFelso,
        EtKozepso,
        EtAlso,
    }

    internal enum EdgeType
    {
        EtPoint,
        EtLine,
        EtCircleArc,
        EtEllipse,
    }

    internal enum FaTipus
    {
        FaTomorKemeny,
        FaGlulam,
        FaLvl,
        FaTomorPuha,
        FaEgyeb,
    }

    public enum ImportType
    {
#pragma warning disable CA1707 // Identifiers should not contain underscores
        EimpOverWrite,
#pragma warning restore CA1707 // Identifiers should not contain underscores
#pragma warning disable CA1707 // Identifiers should not contain underscores
#pragma warning disable IDE1006 // Naming Styles
        EimpRefresh,
#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore CA1707 // Identifiers should not contain underscores
#pragma warning disable CA1707 // Identifiers should not contain underscores
#pragma warning disable IDE1006 // Naming Styles
        EimpCreateNew,
#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore CA1707 // Identifiers should not contain underscores
    }

    internal enum ReferenciaTipus
    {
        RefPont,
        RefVektor,
        RefTengely,
        RefSik,
        RefBeta,
        RefNincs,
    }

    internal enum RudExcTip
    {
        RexNone,
        Rexfeluletborda,
        Rexlocal,
        Rexreloffs,
        Rexgroup,
        Rexref,
    }

    /// <summary>
    /// SzAlakEgyedi is fixed at 0 and SzAlakI at 0x64 (100), and every later member counts up from
    /// there. So SzAlakU is 101, SzAlakL is 102, and SzAlakKereszt is 131, with no member between 1
    /// and 99.
    /// </summary>
    internal enum SzelvenyAlak
    {
        SzAlakEgyedi = 0,
        SzAlakI = 0x64,
        SzAlakU,
        SzAlakL,
        SzAlakGyuru,
        SzAlakKor,
        SzAlakTeglalap,
        SzAlakC,
        SzAlakZ,
        SzAlakS,
        SzAlakJ,
        SzAlakT,
        SzAlakZart,
        SzAlak2L,
        SzAlakFelKor,
        SzAlakKiekeltI,
        SzAlakVfSokszog,
        SzAlakNemSzimmI,
        SzAlak2UOpened,
        SzAlak2I,
        SzAlakDoboz,
        SzAlak2UClosed,
        SzAlak2LFlange,
        SzAlakKerekitettTegla,
        SzAlakTomorTeglaZart,
        SzAlakTomorIHid,
        SzAlakTomorTv,
        SzAlakTomorTHid,
        SzAlakTomorCso,
        SzAlakTomorTrapez,
        SzAlak2Lx,
        SzAlak4L,
        SzAlakKereszt
    };

    internal enum TamaszParamTipus
    {
        TptCsomoponti,
        TptVonalmenti,
    }

    internal enum TamaszTipus
    {
        CsptGlob,
        CsptRudlok,
        CsptElrelativ,
        CsptReferencia,
        CsptTrieder,
        ElmentiGlob,
        ElmentiLok,
        ElmentiRef,
        RudAgyazas,
        FeluletAgyazas,
        Izolator,
    }

    internal enum TartomanyExcentricitas
    {
        ExcNincs,
        ExcAllando,
        ExcEgyiranyu,
        ExcKetiranyu,
        ExcFelsoSik,
        ExcAlsoSik,
        /// <summary>
        /// ExcNincs (0) and ExcNone (6) are separate members with different values, so a comparison
        /// against one never matches the other.
        /// </summary>
        ExcNone,
    }

    internal enum TartomanyVastagsagValtozas
    {
        VvNincs,
        VvEgyiranyu,
        VvKetiranyu,
        /// <summary>
        /// As with the excentricity enum, VvNincs is 0 and VvNone is 3.
        /// </summary>
        VvNone,
    }

    internal enum UregTipus
    {
        UtKor,
        UtTeglalap,
        UtEgyedi,
    }

    /// <summary>
    /// The members follow the same order as THairpin's private eCurveType, so VgtEgyenes and Line
    /// are both 0, up to VgtInvalid and Invalid at 4.
    /// </summary>
    internal enum VonalGeomTip
    {
        VgtEgyenes,
        VgtIv,
        VgtEllipszis,
        VgtBezier,
        VgtInvalid,
    }
}
