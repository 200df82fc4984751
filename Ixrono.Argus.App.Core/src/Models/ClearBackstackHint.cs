/*
 * Presentation hint that carries a view name derived from a view model name.
 */
using MvvmCross.ViewModels;

namespace Ixrono.Argus.App.Core.Models;

public class ClearBackstackHint : MvxPresentationHint
{
    public string View { get; }

    public ClearBackstackHint(string viewModelName = "MainViewModel") : base((MvxBundle)null)
    {
        // Replace removes every "Model", so the default "MainViewModel" becomes "MainView"; a null
        // name gives a null View.
        View = viewModelName?.Replace("Model", "");
    }
}
