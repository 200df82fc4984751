/*
 * Declares opening an external navigation app for an address, or for coordinates plus an address,
 * with a name and an MvvmCross view-model type argument; both return bool.
 */
using Ixrono.Argus.Models;
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace Ixrono.Argus.App.Plugins
{
    public interface INavigationPlugin
    {
        bool OpenNavigationApp<TViewModel>(Address address, string name) where TViewModel : MvxViewModel;

        bool OpenNavigationApp<TViewModel>(List<GeoCoordinate> coordinates, Address address, string name) where TViewModel : MvxViewModel;
    }
}
