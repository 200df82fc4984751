/*
 * Tracks the photo step: to take, missing, or added; default is TakePhoto.
 */
namespace Ixrono.Argus.App.Core.ViewModels
{
    public enum PhotoState
    {
        TakePhoto,
        PhotoMissing,
        PhotoAdded
    }
}
