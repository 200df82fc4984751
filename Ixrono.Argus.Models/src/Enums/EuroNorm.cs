/*
 * Emission classes Euro_I to Euro_VI, implicitly numbered 0 to 5.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum EuroNorm
  {
    Euro_I,
    Euro_II,
    Euro_III,
    Euro_IV,
    Euro_V,
    Euro_VI,
  }
}
