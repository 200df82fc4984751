using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// The shared stop screen of the activity, peek and eCMR details: one layout bound to the
	/// ActivityDetailsViewModel members all three view models inherit.
	/// </summary>
	public abstract class ActivityBaseDetailsView<TViewModel> : CompatViewBase<TViewModel>
		where TViewModel : ActivityDetailsViewModel
	{
		protected ActivityBaseDetailsView() : base(Resource.Layout.activity_details)
		{
		}
	}
}
