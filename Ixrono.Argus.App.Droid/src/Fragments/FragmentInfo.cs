/*
 * Describes one pager page: its tab title, its fragment type and the view model it shows.
 */
using System;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Fragments
{
    public class FragmentInfo
    {
        public string Title { get; set; }
        public Type FragmentType { get; set; }
        public ViewModelBase ViewModel { get; set; }
    }
}
