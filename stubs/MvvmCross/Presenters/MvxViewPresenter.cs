// Stands in for MvvmCross's view presenter contract (MvvmCross.Presenters), which is not served here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    /// <summary>
    /// Keeps the presentation hint handlers by hint type; ChangePresentation runs the one registered for
    /// the hint's type (or a base type of it).
    /// </summary>
    public abstract class MvxViewPresenter : IMvxViewPresenter
    {
        private readonly Dictionary<Type, Func<MvxPresentationHint, Task<bool>>> _presentationHintHandlers = new Dictionary<Type, Func<MvxPresentationHint, Task<bool>>>();

        public abstract Task<bool> Show(MvxViewModelRequest request);
        public abstract Task<bool> Close(IMvxViewModel viewModel);

        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint
        {
            _presentationHintHandlers[typeof(THint)] = hint => action((THint)hint);
        }

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            return HandlePresentationChange(hint);
        }

        protected Task<bool> HandlePresentationChange(MvxPresentationHint hint)
        {
            for (var type = hint?.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (_presentationHintHandlers.TryGetValue(type, out var handler))
                    return handler(hint);
            }
            return Task.FromResult(false);
        }
    }
}
