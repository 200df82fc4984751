/*
 * Sends one FollowUpdate, or deletes follow data for a user and vehicle pair.
 */
using System;
using System.Threading.Tasks;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IFollowRestService
    {
        Task<bool> SendUpdateAsync(FollowUpdate update);

        Task<bool> DeleteFollowData(Guid userId, Guid vehicleId);
    }
}
