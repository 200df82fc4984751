/*
 * Sends follow updates and deletes a user's follow data for a vehicle. Both methods log any
 * failure together with their arguments and return false, so callers get only a success flag.
 */
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Responses;
using System;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class FollowRestService : BaseRestService, IFollowRestService
    {
        public async Task<bool> SendUpdateAsync(FollowUpdate update)
        {
            try
            {
                var response = await HttpPost<FollowUpdate, BoolResponse>(Environment + Routes.FollowUpdate, update);
                // Null response, meaning no credentials, or a missing value counts as failure.
                return response?.Data?.Value ?? false;
            }
            catch (Exception e)
            {
                await LogException("Error in SendTourUpdateAsync", e, update);
                return false;
            }
        }

        /// <summary>
        /// The ids go into the path instead of query parameters.
        /// </summary>
        public async Task<bool> DeleteFollowData(Guid userId, Guid vehicleId)
        {
            try
            {
                // HttpGet throws on any error status, and on a 401 it throws
                // UnauthorizedAccessException, so every server failure ends in the logged false
                // return below.
                var response = await HttpGet<BoolResponse>(Environment + Routes.DeleteFollow + string.Format("/{0}/{1}", userId, vehicleId));
                // A null body throws here and is handled the same way.
                return response.Value;
            }
            catch (Exception e)
            {
                await LogException("Error in DeleteFollowData", e, new { userId, vehicleId });
                return false;
            }
        }
    }
}
