/*
 * Order date filters 0 to 5; their order differs from TaskFilter, so numeric casts between them
 * mismatch.
 */
namespace Ixrono.Argus.Models.Requests
{
  public enum OrderDateFilterOption
  {
    All,
    BeforeToday,
    PreviouslyFailed,
    Today,
    Tomorrow,
    AfterTomorrow,
  }
}
