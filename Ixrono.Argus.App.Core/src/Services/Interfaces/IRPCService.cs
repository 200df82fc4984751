/*
 * Keeps a settable IRefreshableViewModel. Start and Register are asynchronous; Stop is not.
 */
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Interfaces;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IRPCService
    {
        IRefreshableViewModel CurrentViewModel { get; set; }
        Task Start();
        void Stop();
        Task Register();
    }
}
