/*
 * Trailer kinds with explicit codes 1 to 27 plus NVT at 99. No member is zero, so a
 * default-initialised field holds 0 and matches no name. Codes come in consecutive triples: a base
 * kind, its KOEL variant and its KOEL_COMBI variant.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum TrailerType
  {
    BAKWAGEN = 1,
    BAKWAGEN_KOEL = 2,
    BAKWAGEN_KOEL_COMBI = 3,
    BAKWAGEN_KLEIN = 4,
    BAKWAGEN_KLEIN_KOEL = 5,
    BAKWAGEN_KLEIN_KOEL_COMBI = 6,
    CITY_8_00 = 7,
    CITY_8_00_KOEL = 8,
    CITY_8_00_KOEL_COMBI = 9,
    CITY_9_80 = 10,
    CITY_9_80_KOEL = 11,
    CITY_9_80_KOEL_COMBI = 12,
    CITY_10_50 = 13,
    CITY_10_50_KOEL = 14,
    CITY_10_50_KOEL_COMBI = 15,
    CITY_11_20 = 16,
    CITY_11_20_KOEL = 17,
    CITY_11_20_KOEL_COMBI = 18,
    CITY_11_60 = 19,
    CITY_11_60_KOEL = 20,
    CITY_11_60_KOEL_COMBI = 21,
    EURO_13_60 = 22,
    EURO_13_60_KOEL = 23,
    EURO_13_60_KOEL_COMBI = 24,
    KORTE_CITY_8_85 = 25,
    KORTE_CITY_8_85_KOEL = 26,
    KORTE_CITY_8_85_KOEL_COMBI = 27,
    /// <summary>
    /// 99 sits apart from the 1 to 27 run, so new kinds can take 28 onward.
    /// </summary>
    NVT = 99,
  }
}
