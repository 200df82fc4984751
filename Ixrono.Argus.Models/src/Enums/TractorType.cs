/*
 * Tractor kinds implicitly numbered 0 to 9, so TREKKER is zero, the default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum TractorType
  {
    TREKKER,
    BAKWAGEN,
    BAKWAGEN_KOEL,
    BAKWAGEN_KOEL_COMBI,
    BAKWAGEN_KLEIN,
    BAKWAGEN_KLEIN_KOEL,
    BAKWAGEN_KLEIN_KOEL_COMBI,
    AUTO,
    BESTELBUSJE,
    FIETS,
  }
}
