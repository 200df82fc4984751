namespace Ixrono.Argus.Models.Enums
{
  public enum TrailerType
  {
    /// <summary>
    /// Numbering starts at 1, so 0 matches no member and shows an unset trailer. NVT is fixed at
    /// 99, apart from the 1 to 27 run. Members come in base, KOEL and KOEL_COMBI groups of three,
    /// so CITY_9_80 is 10, its KOEL is 11 and its KOEL_COMBI is 12.
    /// </summary>
    BAKWAGEN = 1,
    BAKWAGEN_KOEL = 2,
    BAKWAGEN_KOEL_COMBI = 3,
    BAKWAGEN_KLEIN = 4,
    BAKWAGEN_KLEIN_KOEL = 5,
    BAKWAGEN_KLEIN_KOEL_COMBI = 6,
    CITY_8_00 = 7,
    CITY_8_00_KOEL = 8,
    CITY_8_00_KOEL_COMBI = 9,
    CITY_9_80 = 10, // 0x0000000A
    CITY_9_80_KOEL = 11, // 0x0000000B
    CITY_9_80_KOEL_COMBI = 12, // 0x0000000C
    CITY_10_50 = 13, // 0x0000000D
    CITY_10_50_KOEL = 14, // 0x0000000E
    CITY_10_50_KOEL_COMBI = 15, // 0x0000000F
    CITY_11_20 = 16, // 0x00000010
    CITY_11_20_KOEL = 17, // 0x00000011
    CITY_11_20_KOEL_COMBI = 18, // 0x00000012
    CITY_11_60 = 19, // 0x00000013
    CITY_11_60_KOEL = 20, // 0x00000014
    CITY_11_60_KOEL_COMBI = 21, // 0x00000015
    EURO_13_60 = 22, // 0x00000016
    EURO_13_60_KOEL = 23, // 0x00000017
    EURO_13_60_KOEL_COMBI = 24, // 0x00000018
    KORTE_CITY_8_85 = 25, // 0x00000019
    KORTE_CITY_8_85_KOEL = 26, // 0x0000001A
    KORTE_CITY_8_85_KOEL_COMBI = 27, // 0x0000001B
    NVT = 99, // 0x00000063
  }
}
