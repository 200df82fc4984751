/*
 * Loads the standard user messages from the server with one GET and unwraps the result container.
 * A null container, a container with Ok false, or an exception yields a fresh empty list, and
 * exceptions are also logged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class UserMessageStandardRestService : BaseRestService, IUserMessageStandardRestService
    {
        public async Task<List<UserMessageStandard>> GetStandardUserMessages()
        {
            try
            {
                var standardUserMessagesResultContainer= await HttpGet<ResultContainer<List<UserMessageStandard>>>(Environment + Routes.UserMessageStandard);

                // When Ok is true, the container's Result is returned as it is.
                return standardUserMessagesResultContainer is null || !standardUserMessagesResultContainer.Ok ? new List<UserMessageStandard>() : 
                    standardUserMessagesResultContainer.Result;
            }
            catch (Exception ex)
            {
                LogException("Error in getting the standard user messages", ex);
                return new List<UserMessageStandard>();
            }
        }
    }
}
