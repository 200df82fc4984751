/*
 * Defines abstract view model bases: one discards its navigation parameter, the other keeps it in
 * InitialParameter and carries it through saved and reloaded state bundles.
 */
using System;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;

namespace Ixrono.Argus.App.Core.ViewModels
{
    /// <summary>
    /// View model base without parameters
    /// </summary>
    public abstract class ViewModelBase : ViewModelBase<object, object>
    {
        /// <summary>
        /// Empty override, so the parameter is dropped and no base Prepare runs.
        /// </summary>
        public override void Prepare(object parameter)
        {

        }
    }

    /// <summary>
    /// Base view model with parameter
    /// </summary>
    /// <typeparam name="TParameter">Parameter Type</typeparam>
    public abstract class ViewModelBase<TParameter> : ViewModelBase<TParameter, object>
    {
        protected TParameter InitialParameter;

        /// <summary>
        /// Runs the parameterless base Prepare first, then keeps the parameter for
        /// SaveStateToBundle to persist.
        /// </summary>
        public override void Prepare(TParameter parameter)
        {
            base.Prepare();
            InitialParameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.SaveState<ViewModelBase<TParameter>>(InitialParameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Mirrors SaveStateToBundle after the base state, so InitialParameter is restored when
            // the view model is rebuilt from a bundle.
            InitialParameter = state.ReloadState<ViewModelBase<TParameter>, TParameter>();
        }
    }
}
