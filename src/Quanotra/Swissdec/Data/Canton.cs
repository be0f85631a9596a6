/*
 * Lists the Swiss cantons by their two-letter abbreviations, followed by an EX member.
 */
namespace Quanotra.Swissdec.Data
{
  public enum Canton
  {
    AG,
    AI,
    AR,
    BE,
    BL,
    BS,
    FR,
    GE,
    GL,
    GR,
    JU,
    LU,
    NE,
    NW,
    OW,
    SG,
    SH,
    SO,
    SZ,
    TG,
    TI,
    UR,
    VD,
    VS,
    ZG,
    ZH,
    EX
  }
}
