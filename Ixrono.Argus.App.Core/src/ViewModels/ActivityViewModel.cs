using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using System.Linq;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public class ActivityViewModel : ActivityDetailsViewModel
	{
		public ActivityViewModel(Activity activity, Tour tour, Activity previousActivity, TourDetailsViewModel parentViewModel)
		{
			ParentViewModel = parentViewModel;

			Activity = activity;
			// The activity is changed in place to point at its tour, which the lookup below
			// depends on.
			Activity.Tour = tour;
			PreviousActivity = previousActivity;

			// Settings come from the control tower matching the tour; with no match,
			// EnableNavigation and DisableTasks keep their defaults.
			var controlTower = Mvx.IoCProvider.Resolve<IAuthenticationService>().ControlTowers.FirstOrDefault(x => x.Id == Activity.Tour.ControlTowerId);
			var controlTowerSettings = controlTower?.Settings;
			if (controlTowerSettings != null)
			{
				EnableNavigation = controlTowerSettings.EnableNavigation;
				DisableTasks = controlTowerSettings.DisableTasks;
			}

			Settings = Mvx.IoCProvider.Resolve<IApplicationSettings>();
			// Prepare is called by hand because this row view model is built directly, not through
			// navigation.
			Prepare();
		}
	}
}
