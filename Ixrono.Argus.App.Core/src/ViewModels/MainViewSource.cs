/*
 * Names the sources of the main view; default(MainViewSource) is MyTours, not None.
 */
namespace Ixrono.Argus.App.Core.ViewModels
{
    public enum MainViewSource
    {
        MyTours,
        AllTours,
        None
    }
}
