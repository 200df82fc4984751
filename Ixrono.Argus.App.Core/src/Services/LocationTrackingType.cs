/*
 * Two tracking reasons; AcceptedTour is the default, with value zero.
 */
namespace Ixrono.Argus.App.Core.Services
{
    public enum LocationTrackingType
    {
        AcceptedTour,
        FollowMe
    }
}
