// Stands in for MvvmCross's view model requests and loader (MvvmCross.ViewModels), which are not served here.
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross.ViewModels
{
    /// <summary>What the presenter is asked to show: the view model type and the presentation values.</summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> PresentationValues { get; set; }

        public static MvxViewModelRequest GetDefaultRequest(Type viewModelType) => new MvxViewModelRequest(viewModelType);
    }

    /// <summary>A request carrying a view model already built and prepared by the navigation service.</summary>
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance)
            : base(viewModelInstance?.GetType())
        {
            ViewModelInstance = viewModelInstance;
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
    }

    /// <summary>
    /// Builds a view model through IoC for a view started without one: its Init (see <see cref="CallInit"/>) runs,
    /// saved state is reloaded, then Start, Prepare and Initialize run (a failing Initialize does not fail the load).
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;

            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(request.ViewModelType);
            CallInit(viewModel);
            if (savedState != null)
                viewModel.ReloadState(savedState);
            viewModel.Start();
            viewModel.Prepare();
            try
            {
                viewModel.Initialize();
            }
            catch (Exception)
            {
                // As in MvvmCross, which watches Initialize's task instead of waiting for it.
            }
            return viewModel;
        }

        /// <summary>
        /// MvvmCross's convention: a view model's public parameterless Init runs first as it is loaded, before
        /// Start and Prepare.
        /// </summary>
        internal static void CallInit(IMvxViewModel viewModel)
            => viewModel.GetType().GetMethod("Init", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)?.Invoke(viewModel, null);
    }
}
