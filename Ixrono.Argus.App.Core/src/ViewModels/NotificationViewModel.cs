/*
 * Acts as a redirect: on resume it shows the main screen on a cleared stack when no view models
 * are stacked, and otherwise closes itself.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Plugins;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class NotificationViewModel: ViewModelBase
    {

        public override async void OnResume()
        {
            if (Mvx.IoCProvider.Resolve<ICurrentViewModel>().ViewModelStackCount == 0)
            {
                await this.ClearStackAndShowViewModel<MainViewModel>();
            }
            else
            {
                await NavigationService.Close(this);
            }
        }
    }
}
