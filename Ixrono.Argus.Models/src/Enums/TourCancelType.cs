/*
 * Three cancellation modes, 0 to 2; DeleteTour is the default value.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum TourCancelType
  {
    DeleteTour,
    DeleteTourAndTasks,
    RevertToTourConcept,
  }
}
