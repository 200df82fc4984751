/*
 * Lifecycle hooks for a view model; OnBackPressed answers asynchronously with a boolean.
 */
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Interfaces
{
    public interface IViewModel
    {
        void OnCreate();
        void OnResume();
        void RaiseChanged();
        Task<bool> OnBackPressed();
    }
}
