/*
 * Declares one asynchronous call that fetches the list of UserMessageStandard entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IUserMessageStandardRestService
    {
        Task<List<UserMessageStandard>> GetStandardUserMessages();
    }
}
