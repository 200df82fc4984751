/*
 * Declares asynchronous hello calls: one with a username and password, one without arguments, both
 * returning success flags, and one taking a vehicle code.
 */
using System;
using System.Threading.Tasks;
using Ixrono.Argus.Models.Responses;
using RestSharp;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IHelloRestService
    {
        Task<bool> SimpleHelloAsync(string username, string password);

        Task<bool> HiAsync();

        Task<HelloResponse> HelloAsync(String vehicleCode);
    }
}
