/*
 * Declares enumerations only, with no logic: import modes, element, edge and curve kinds, rebar
 * attributes, the numbered eSzelvenyAlak set and further option sets. All but eSzelvenyAlak take
 * implicit values counted from zero in written order, so inserting or moving a member renumbers
 * every later one and changes what any stored or compared number means.
 */
namespace RevitApiDLL
{
  public enum eImportType { EimpOverWrite, EimpRefresh, EimpCreateNew }

  public enum eElementType { Linear, Region, VirtualBeam }

  public enum eRudExcTip
  {
    RexNone,
    Rexfeluletborda,
    Rexlocal,
    Rexreloffs,
    Rexgroup,
    Rexref
  }

  public enum eEdgeType { EtPoint, EtLine, EtCircleArc, EtEllipse }
  /// <summary>
  /// The only internal enum here; like eVonalGeomTip it has five members ending in Invalid, so an
  /// integer cast between the two keeps its meaning only while both keep this order.
  /// </summary>
  internal enum eCurveType { Line, Arc, Ellipse, Bezier, Invalid }
  public enum eVonalGeomTip { VgtEgyenes, VgtIv, VgtEllipszis, VgtBezier, VgtInvalid }
  public enum eFaTipus { FaTomorKemeny, FaGlulam, FaLvl, FaTomorPuha, FaEgyeb }

  /// <summary>
  /// Explicit values: SzAlakEgyedi is 0 and the others run without gaps from 100 to 131, so each
  /// member is tied to its number, not its place, and a new member needs an unused number.
  /// </summary>
  public enum eSzelvenyAlak
  {
    SzAlakEgyedi = 0,
    SzAlakI = 100,
    SzAlakU = 101,
    SzAlakL = 102,
    SzAlakGyuru = 103,
    SzAlakKor = 104,
    SzAlakTeglalap = 105,
    SzAlakC = 106,
    SzAlakZ = 107,
    SzAlakS = 108,
    SzAlakJ = 109,
    SzAlakT = 110,
    SzAlakZart = 111,
    SzAlak2L = 112,
    SzAlakFelKor = 113,
    SzAlakKiekeltI = 114,
    SzAlakVfSokszog = 115,
    SzAlakNemSzimmI = 116,
    SzAlak2UOpened = 117,
    SzAlak2I = 118,
    SzAlakDoboz = 119,
    SzAlak2UClosed = 120,
    SzAlak2LFlange = 121,
    SzAlakKerekitettTegla = 122,
    SzAlakTomorTeglaZart = 123,
    SzAlakTomorIHid = 124,
    SzAlakTomorTv = 125,
    SzAlakTomorTHid = 126,
    SzAlakTomorCso = 127,
    SzAlakTomorTrapez = 128,
    SzAlak2Lx = 129,
    SzAlak4L = 130,
    SzAlakKereszt = 131
  }

  public enum eRebarProfilType { AnyRebar, Hairpin, Stirrup, OpeningExtraRebar, AreaRebar, ExtraRebar };
  public enum eRebarType { Ribbed, Welded, Plain };
  /// <summary>
  /// Unset is last, so default(eRebarSurface) and an unassigned field of this type read as Plain,
  /// not Unset.
  /// </summary>
  public enum eRebarSurface { Plain, Textured, Unset };
  public enum eRebarRole { Main, Shear, Ligature, Stud, Punching, Edge, Ring, UserDefined, NotDefined, Unset };

  public enum eAlaptestSzimmetria { AszNegyzet, AszTeglalap, AszTglX, AszTglY, AszTglXy, AszCcSav, AszNccSav, AszCncSav, AszNcncSav }
  public enum eAlaptestTipus2 { AtLemez, AtLepcsos, AtCsonkagula }
  public enum eAsszocGeomTipus { TamasszocPont, TamasszocVonal }
  public enum eBeagyRegioKezeles { ebrkKulon, ebrkAtlogatas, ebrkAtvezet }
  public enum eBordaExcTip { EtEgyedi, EtFelso, EtKozepso, EtAlso }
  public enum eKengyelKialakitas { ekkZartSarok45, ekkZartSarok90, ekkZartAtfedesKozepen, ekkZartAtfedes, ekkKetU }
  public enum eLeszegesTipus { eltHajtu, eltAtlogatas, eltVinkli, eltSemmi }
  public enum eLogLevel { Critical, Warning, Info, Debug, All }
  public enum eNemEgyertelmuViselkedes { eneLeszeges, eneKihagyas }
  public enum eReferenciaTipus { RefPont, RefVektor, RefTengely, RefSik, RefBeta, RefNincs }
  public enum eTamaszParamTipus { TptCsomoponti, TptVonalmenti }

  public enum eTamaszTipus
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
    Izolator
  }

  public enum eTartomanyExcentricitas { ExcNincs, ExcAllando, ExcEgyiranyu, ExcKetiranyu, ExcFelsoSik, ExcAlsoSik, ExcNone }
  public enum eTartomanyVastagsagValtozas { VvNincs, VvEgyiranyu, VvKetiranyu, VvNone }
  public enum eUregTipus { UtKor, UtTeglalap, UtEgyedi }
}
