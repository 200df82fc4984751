/*
 * View models reload through Refresh; preventMultiRefresh is false when omitted.
 */
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Interfaces
{
    public interface IRefreshableViewModel
    {
        Task Refresh(bool preventMultiRefresh = false);
    }
}
