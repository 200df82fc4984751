/*
 * Pager page for a ToursViewModel. Its view is the tours layout inflated through the fragment's
 * binding context, so the layout's bindings resolve against that view model.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Fragments
{
    public class ToursFragment : MvxFragment<ToursViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Passing null as the root leaves the layout unattached; the fragment manager adds the
            // returned view to the container.
            return this.BindingInflate(Resource.Layout.ResourceTypeTours, null);
        }
    }
}
