/*
 * Backs a small menu that switches follow-me location tracking and opens the settings and
 * tour-creation screens. IsFollowing reads its state from the inherited update service, and
 * writing it starts or stops follow-me tracking there. Whether the toggle is visible comes from an
 * app setting. Both commands are created in Prepare, so they are null until Prepare has run.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Services;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public class SubSettingsViewModel : ViewModelBase
    {
		#region Properties
		public bool IsFollowing
		{
			get
			{
				// Reports false when no update service is available.
				return UpdateService != null && UpdateService.IsFollowing;
			}
			set
			{
				if (value)
                {
                    UpdateService.StartServices(LocationTrackingType.FollowMe);
                }
				else
                {
                    UpdateService.StopServices(LocationTrackingType.FollowMe);
                }

				// Raised after the start or stop call, so bindings read the service's resulting
				// state rather than the value that was written.
				RaisePropertyChanged(() => IsFollowing);
			}
		}

		public bool IsFollowingVisible
		{
			get { return Settings.AppSettings.EnableFollowMeToggle; }
		}

        public IMvxAsyncCommand SettingsCommand { get; private set; }
        public IMvxAsyncCommand CreateTourCommand { get; private set; }

        public override void Prepare()
		{
			base.Prepare();

            SettingsCommand = new MvxAsyncCommand(ShowSettings);
            CreateTourCommand = new MvxAsyncCommand(CreateTour);

            CheckAndToggleUserMessageSections();
        }

        private async Task ShowSettings()
		{
            await NavigationService.Navigate<SettingsViewModel>();
        }

        private async Task CreateTour()
        {
            // Opens the scan screen with an empty list of scan results. The Guid the screen
            // returns is not used here.
            await NavigationService.Navigate<TourScanViewModel, System.Collections.Generic.List<TourScanResult>, Guid>(new System.Collections.Generic.List<TourScanResult>());
        }
        #endregion
    }
}
