/*
 * Defines abstract view model bases that start the resolved IRPCService when constructed; the
 * parameterless variant discards its navigation parameter.
 */
using System;
using MvvmCross;
using Ixrono.Argus.App.Core.Services.Interfaces;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public abstract class ViewModelSocketBase : ViewModelSocketBase<object, object>
    {
        public override void Prepare(object parameter)
        {

        }
    }

    public abstract class ViewModelSocketBase<TViewModelParameter, TViewModelReturn> : ViewModelBase<TViewModelParameter, TViewModelReturn>
    {
        protected ViewModelSocketBase()
        {
            // Any exception from resolving or starting the service is swallowed, so construction
            // carries on regardless.
            try
            {
                Mvx.IoCProvider.Resolve<IRPCService>().Start();
            }
            catch (Exception)
            {
            }
        }
    }
}
