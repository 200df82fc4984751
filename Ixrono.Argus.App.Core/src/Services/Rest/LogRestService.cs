/*
 * Sends log messages to the server through the inherited Log helper. Information-level messages
 * are sent only when the InfoLoggingEnabled application setting is on, while errors are passed
 * through unconditionally.
 */
using System.Threading.Tasks;
using MvvmCross;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class LogRestService : BaseRestService, ILogRestService
    {
        public async Task LogInfo(string message)
        {
            // Settings are resolved on each call, so a change to the flag takes effect on the next
            // message.
            if (Mvx.IoCProvider.Resolve<IApplicationSettings>().AppSettings.InfoLoggingEnabled)
            {
                await Log(LogLevel.Information, message);
            }
        }

        public async Task LogError(string message)
        {
            await Log(LogLevel.Error, message);
        }
    }
}
