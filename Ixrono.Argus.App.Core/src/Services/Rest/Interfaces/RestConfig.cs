/*
 * Holds the server connection settings and lazily builds one cached RestSharp client for them.
 * Setting Environment parses an optional prefix (stg, test, beta, or a full http URL) to choose
 * the base Url, and keeps the rest of the string as the environment path. Each change drops the
 * cached client, so the next GetClient call builds a new one against the new Url. When no Url has
 * been set, Url reads the production URL from application settings.
 */
using System.Net;
using MvvmCross;
using RestSharp;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Utils;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public class RestConfig : IRestConfig
    {
        RestSharp.IRestClient _httpClient;
        NetworkCredential _credentials;
        string _url;

        const string StagingPrefix = "stg";
        const string TestPrefix = "test";
        const string BetaPrefix = "beta";
        string _environment;
        public NetworkCredential Credentials
        {
            get => _credentials;
            set => _credentials = value;
        }
        public string Url
        {
            // An empty or whitespace _url falls back to ProdUrl, which is resolved from the IoC
            // container on every read.
            get => string.IsNullOrWhiteSpace(_url) ? Mvx.IoCProvider.Resolve<IApplicationSettings>().ProdUrl : _url;
            protected set => _url = value;
        }

        public string Environment
        {
            get => _environment;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // An empty value resets to the production URL, and the next GetClient builds
                    // a client for it.
                    Url = "";
                    _httpClient = null;
                    _environment = "";
                    return;
                }

                // Either separator is accepted: "stg/depot1" and "STG\depot1" both select
                // StagingUrl and leave "depot1".
                if (value.StartsWithIgnoreCase($@"{StagingPrefix}\") || value.StartsWithIgnoreCase($@"{StagingPrefix}/"))
                {
                    Url = Mvx.IoCProvider.Resolve<IApplicationSettings>().StagingUrl;
                    // Drops the prefix and its one separator character: for "stg/x",
                    // StagingPrefix.Length + 1 is 4, leaving "x".
                    value = value.Substring(StagingPrefix.Length + 1);
                }
                else if (value.StartsWithIgnoreCase($@"{TestPrefix}\") || value.StartsWithIgnoreCase($@"{TestPrefix}/"))
                {
                    Url = Mvx.IoCProvider.Resolve<IApplicationSettings>().TestUrl;
                    value = value.Substring(TestPrefix.Length + 1);
                }
                else if (value.StartsWithIgnoreCase($@"{BetaPrefix}\") || value.StartsWithIgnoreCase($@"{BetaPrefix}/"))
                {
                    Url = Mvx.IoCProvider.Resolve<IApplicationSettings>().BetaUrl;
                    value = value.Substring(BetaPrefix.Length + 1);
                }
                else if (value.StartsWithIgnoreCase("http"))
                {
                    var part = value.LastIndexOf('/') + 1;
                    // part is 0 only when the string has no slash, e.g. "httpfoo"; Url then keeps
                    // its previous value and the whole string becomes the environment.
                    if (part > 0)
                    {
                        Url = value.Substring(0, part - 1);
                        value = value.Substring(part);
                    }
                }
                else
                {
                    // Plain names clear Url, so reads fall back to the production URL.
                    Url = string.Empty;
                }
                // The client captures Url when it is created, so it must be rebuilt after any base
                // change.
                _httpClient = null;
                _environment = value.Trim();
            }
        }
        public IRestClient GetClient()
        {
            if (_httpClient == null)
            {
                // Timeout is in milliseconds, so 60000 is one minute.
                _httpClient = new RestClient(Url) { Timeout = 60000 };
                _httpClient.UseSerializer<JsonNetSerializer>();
            }

            return _httpClient;
        }
    }
}
