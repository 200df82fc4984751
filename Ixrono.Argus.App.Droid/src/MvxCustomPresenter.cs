/*
 * Android view presenter that also reports the current activity's view model and the view model
 * stack count taken from Setup. Show presents requests normally unless the "Clear" presentation
 * value asks for a fresh task. Close finishes the activity that owns the given view model.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid
{
    public class MvxCustomPresenter : MvxAndroidViewPresenter, ICurrentViewModel
    {   
        public MvxCustomPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
        }

        /// <summary>
        /// This is null when there is no current activity or when that activity is not an MvvmCross
        /// view.
        /// </summary>
        public object CurrentViewModel => (CurrentActivity as IMvxView)?.ViewModel;

        public int ViewModelStackCount => Setup.ViewModelStackCount();

        /// <summary>
        /// A request whose presentation bundle holds "Clear" (ClearStackAndShowViewModel) starts its
        /// activity with ClearTask, so the back stack is cleared before the view model is shown.
        /// </summary>
        public override Task<bool> Show(MvxViewModelRequest request)
        {
            if (request.PresentationValues == null || !request.PresentationValues.ContainsKey("Clear"))
                return base.Show(request);

            var intent = CreateIntentForRequest(request);
            // NewTask is required when starting an activity from the application context rather
            // than from an activity.
            intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
            // Success is reported as soon as the start is requested, before the new activity has
            // necessarily appeared.
            return Task.FromResult(true);
        }

        public override async Task<bool> Close(IMvxViewModel viewModel)
        {
            var activity = CurrentActivity;
            if (!(activity is IMvxView mvxView))
                return false;

            // When the given model is not the foreground one, Setup looks up the activity that
            // owns it; if none is found, nothing is closed.
            if (mvxView.ViewModel != viewModel)
            {
                activity = Setup.GetActivityByViewModel(viewModel.GetType());
                if (activity == null)
                    return false;
            }

            // A failure in Finish is turned into a false result instead of being propagated.
            try
            {
                activity.Finish();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
