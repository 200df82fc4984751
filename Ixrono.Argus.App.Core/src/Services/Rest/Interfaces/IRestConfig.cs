/*
 * Declares shared REST settings: credentials, an environment name, a read-only Url, and a source
 * for the RestSharp client.
 */
using System.Net;
using RestSharp;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IRestConfig
    {
        NetworkCredential Credentials { get; set; }

        string Url { get; }

        string Environment { get; set; }

        IRestClient GetClient();
    }
}
