/*
 * Declares asynchronous logging of plain messages at info and error levels.
 */
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface ILogRestService
    {
        Task LogInfo(string message);

        Task LogError(string message);
    }
}
