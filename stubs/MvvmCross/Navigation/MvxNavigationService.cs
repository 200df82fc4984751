// Stands in for MvvmCross's navigation service (MvvmCross.Navigation), which is not served here.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// Unlike MvvmCross's navigation service interface, this one declares none of the navigation
    /// events, such as WillNavigate and DidNavigate, so nothing can observe a navigation here.
    /// </summary>
    public interface IMvxNavigationService
    {
        Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel;

        Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>;

        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);

        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);

        Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Builds the view model through IoC, runs its Init (by convention), Start, Prepare, Prepare(parameter) and Initialize, then hands it
    /// to the view presenter from IoC. Navigations with a result complete when the view model is closed.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        protected virtual IMvxViewPresenter ViewPresenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();

        public Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel), presentationBundle, cancellationToken);

        public async Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Construct(typeof(TViewModel));
            viewModel.Prepare();
            viewModel.Prepare(param);
            await Show(viewModel, presentationBundle).ConfigureAwait(false);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = (TViewModel)Construct(typeof(TViewModel));
            viewModel.Prepare();
            viewModel.Prepare(param);
            return await ShowForResult<TResult>(viewModel, presentationBundle, cancellationToken).ConfigureAwait(false);
        }

        protected async Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = Construct(viewModelType);
            viewModel.Prepare();
            await Show(viewModel, presentationBundle).ConfigureAwait(false);
        }

        /// <summary>
        /// Asks the presenter to close the view model; a caller waiting on it for a result gets
        /// default(TResult).
        /// </summary>
        public async Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            var completion = TakeCompletion(viewModel);
            var closed = await ViewPresenter.Close(viewModel).ConfigureAwait(false);
            completion?.TrySetResult(null);
            return closed;
        }

        /// <summary>Asks the presenter to close the view model and hands the result to the caller waiting on it.</summary>
        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            var completion = TakeCompletion(viewModel);
            var closed = await ViewPresenter.Close(viewModel).ConfigureAwait(false);
            completion?.TrySetResult(result);
            return closed;
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default)
            => ViewPresenter.ChangePresentation(hint);

        protected virtual IMvxViewModel Construct(Type viewModelType)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            MvxViewModelLoader.CallInit(viewModel);
            viewModel.Start();
            return viewModel;
        }

        /// <summary>
        /// Initialize is awaited to the end before the presenter is asked to show the view model,
        /// so a slow or failing Initialize delays or fails the navigation, whereas MvvmCross starts
        /// Initialize and shows the view without waiting for it.
        /// </summary>
        private async Task Show(IMvxViewModel viewModel, IMvxBundle presentationBundle)
        {
            await viewModel.Initialize().ConfigureAwait(false);
            var request = new MvxViewModelInstanceRequest(viewModel)
            {
                PresentationValues = presentationBundle?.Data
            };
            await ViewPresenter.Show(request).ConfigureAwait(false);
        }

        private async Task<TResult> ShowForResult<TResult>(IMvxViewModelResult<TResult> viewModel, IMvxBundle presentationBundle, CancellationToken cancellationToken)
        {
            var completion = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = completion;
            if (cancellationToken.CanBeCanceled)
                cancellationToken.Register(() => completion.TrySetCanceled());
            await Show(viewModel, presentationBundle).ConfigureAwait(false);
            var result = await completion.Task.ConfigureAwait(false);
            return result == null ? default(TResult) : (TResult)result;
        }

        /// <summary>
        /// Detaches the waiting caller from the view model before the presenter closes it, so the view's
        /// destruction during the close does not complete it first.
        /// </summary>
        private static TaskCompletionSource<object> TakeCompletion(IMvxViewModel viewModel)
        {
            var resultInterface = viewModel?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxViewModelResult<>));
            if (resultInterface == null)
                return null;
            var property = resultInterface.GetProperty(nameof(IMvxViewModelResult<object>.CloseCompletionSource));
            var completion = (TaskCompletionSource<object>)property.GetValue(viewModel);
            property.SetValue(viewModel, null);
            return completion;
        }
    }
}
