using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Models;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class NavigationServiceExtensions
    {
        /// <summary>
        /// Changes the presentation to show clearing the backstack
        /// </summary>
        /// <typeparam name="TViewModel">ViewModel navigating to</typeparam>
        /// <returns>Task</returns>
        public static async Task NavigateClearStack<TViewModel>(this IMvxNavigationService navigationService)
            where TViewModel : IMvxViewModel
        {
            // Only changes the presentation with a hint named after TViewModel. It does not issue
            // a navigation request.
            var clearStackHint = new ClearBackstackHint(typeof(TViewModel).Name);
            await navigationService.ChangePresentation(clearStackHint);
        }
    }
}
