/*
 * Shared HTTP layer for the app's REST services, built on RestSharp, with the client, credentials
 * and environment taken from the resolved IRestConfig. GET helpers throw on failure and turn 401
 * into UnauthorizedAccessException, while POST and PUT helpers return the raw response, or null
 * when no credentials are set. HttpPostToQueue keeps requests through the file storage service
 * under the request type's name and flushes them under one static lock. LogException reports
 * errors through a log service resolved on each call, and Log posts directly to the log route.
 */
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Interfaces;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Ixrono.Argus.Models;


namespace Ixrono.Argus.App.Core.Services.Rest
{
    public abstract class BaseRestService
    {
        private readonly IFileStorageService _storageService;
        protected readonly IAppInfoPlugin _appInfo;
        protected readonly IDeviceInfoPlugin _deviceInfo;
        private readonly IRestConfig _restConfig;
        /// <summary>
        /// Static, so one lock covers every derived service and every request type: only one queue
        /// pass runs in the process at a time.
        /// </summary>
        private static readonly SemaphoreSlim _queueLock = new SemaphoreSlim(1, 1);

        protected IRestConfig RestConfig => _restConfig;
        protected string Environment => _restConfig.Environment;

        /// <summary>
        /// Dependencies come from the MvvmCross IoC container here, so every derived service needs
        /// those registrations in place before it is created.
        /// </summary>
        protected BaseRestService()
        {
            _storageService = Mvx.IoCProvider.Resolve<IFileStorageService>();
            _appInfo = Mvx.IoCProvider.Resolve<IAppInfoPlugin>();
            _deviceInfo = Mvx.IoCProvider.Resolve<IDeviceInfoPlugin>();
            _restConfig = Mvx.IoCProvider.Resolve<IRestConfig>();
        }

        /// <summary>
        /// retries counts total attempts, not extra ones. With retries 2, the first failure drops
        /// it to 1 and loops, and the second drops it to 0 and rethrows the caught exception. With
        /// retries 0 or less no request is made and default is returned.
        /// </summary>
        protected async Task<TResponse> HttpGetWithRetry<TResponse>(string route, Dictionary<string, object> parameters = null, int timeOutSeconds = 30,int retries = 1)
        {
            TResponse lastResponse = default;
            while (retries > 0)
            {
                try
                {
                    lastResponse = await HttpGet<TResponse>(route, parameters, timeOutSeconds);
                    return lastResponse;
                }
                catch
                {
                    retries--;

                    if (retries > 0)
                        continue;

                    throw;
                }
            }
            return lastResponse;

        }
        /// <summary>
        /// Appends the request to a stored per-type queue, then tries to send every queued item,
        /// newest first. Items older than a day are dropped unsent. Items stay queued unless the
        /// server answers success with true. One call runs at a time, so overlapping calls neither
        /// send an item twice nor store over each other's queue.
        /// </summary>
        protected async Task<bool> HttpPostToQueue<TRequest>(string route, TRequest requestObject) where TRequest : class, ITimeStamp, new()
        {
            await _queueLock.WaitAsync();
            try
            {
                var requestKey = typeof(TRequest).Name;
                // Loads the stored list for this request type, or an empty one when none is
                // stored. The key is the type name, so each request type has its own queue.
                var queue = _storageService.RetrieveObject(requestKey, new List<TRequest>(),false);

                queue.Add(requestObject);
                // Stored before sending, so the new request is kept even if the send pass is
                // interrupted.
                _storageService.StoreObject(queue, requestKey, false);

                // Walks backwards so RemoveAt only shifts items already visited; the new item,
                // last in the list, is sent first.
                for (var i = queue.Count - 1; i >= 0; i--)
                {
                    TRequest currentObject = null;

                    try
                    {
                        currentObject = queue[i];
                        // Example: at 12:00 today the cut-off is 12:00 yesterday, so an item
                        // stamped 11:59 yesterday is dropped without being sent.
                        var cutOffDate = DateTime.Now.AddDays(-1);

                        if (currentObject.TimeStamp < cutOffDate)
                        {
                            queue.RemoveAt(i);
                            continue;
                        }

                        // With no credentials set, HttpPost returns null, so the next line throws,
                        // the error is logged and the item stays queued.
                        var response = await HttpPost<TRequest, BoolResponse>(route, currentObject);

                        if (response.IsSuccessful && response.Data.Value)
                            queue.RemoveAt(i);
                    }
                    catch (Exception e)
                    {
                        // A failure on one item is logged, and the pass moves on to the next older
                        // item.
                        await LogException("Error in AddToQueue while sending the stored requests", e, currentObject);
                    }
                }

                // Saves the queue without the sent and expired items; true is returned even if
                // some items are still unsent.
                _storageService.StoreObject(queue, requestKey, false);
                return true;
            }
            catch (Exception e)
            {
                // Reached when loading or storing the queue fails; the finally block still
                // releases the lock.
                await LogException("Error in AddToQueue", e);
                return false;
            }
            finally
            {
                _queueLock.Release();
            }
        }

        /// <summary>
        /// Unwraps one level of InnerException, so the logged message and stack trace come from the
        /// inner error.
        /// </summary>
        protected async Task LogException(string message, Exception exc = null, object obj = null)
        {
            if (exc?.InnerException != null)
                exc = exc.InnerException;

            string content = "";
            try
            {
                // A payload that fails to serialize is ignored, and the entry is logged with empty
                // content instead.
                if (obj != null)
                    content = JsonConvert.SerializeObject(obj);
            }
            catch { }

            await Mvx.IoCProvider.Resolve<ILogRestService>().LogError(message + ". Message: " + (exc?.Message ?? "<no exception>") + ", StackTrace: " + (exc?.StackTrace ?? "<no exception>") + ", Content: " + content);
        }

        /// <summary>
        /// Posts one log entry directly, not through the queue; every exception is swallowed and
        /// the server's answer is ignored.
        /// </summary>
        protected async Task Log(LogLevel level, string message)
        {
            try
            {
                // Messages are cut to their first 500 characters; a null message stays null.
                var request = new LogEntry()
                {
                    LogLevel = level,
                    Id = _restConfig.Credentials?.UserName,
                    AppVersion = _appInfo?.AppVersion,
                    OsVersion = _deviceInfo.OSVersion,
                    DeviceId = _deviceInfo.DeviceId,
                    Message = message?.Length > 500 ? message.Substring(0, 500) : message,
                    TimeStamp = DateTime.Now
                };

                await HttpPost<LogEntry, BoolResponse>(_restConfig.Environment + Routes.Log, request);
            }
            catch (Exception) { }
        }

        #region RestClient
        /// <summary>
        /// Returns the deserialized body on success. 401 is checked before the transport error, so
        /// an unauthorized answer always becomes UnauthorizedAccessException, which
        /// HelloRestService catches apart from other errors. Other failures rethrow RestSharp's
        /// exception or a generic one naming the status and route.
        /// </summary>
        protected async Task<TResponse> HttpGet<TResponse>(string route, Dictionary<string, object> parameters = null, int timeOutSeconds = 30)
        {
            var request = GetRequest(route, parameters);
            var response = await _restConfig.GetClient().ExecuteAsync<TResponse>(request);
            if (response.IsSuccessful)
                return response.Data;
            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                throw new UnauthorizedAccessException();
            else if (response.ErrorException != null)
                throw response.ErrorException;
            else
                throw new Exception($"Received error status {response.StatusCode} on route {route} (details: {response.ErrorMessage ?? "<none>"})");
        }
        /// <summary>
        /// Only reports whether the call succeeded: it never throws on an error status and discards
        /// the body.
        /// </summary>
        protected async Task<bool> HttpGet(string route, Dictionary<string, object> parameters = null, int timeOutSeconds = 30)
        {
            var request = GetRequest(route, parameters);
            var response = await _restConfig.GetClient().ExecuteAsync(request);
            return response.IsSuccessful;
        }
        /// <summary>
        /// Returns null without sending when no credentials are set. Otherwise it returns the raw
        /// response, so callers must handle null and check IsSuccessful.
        /// </summary>
        protected async Task<IRestResponse<TResponse>> HttpPost<TRequest, TResponse>(string route, TRequest requestObject)
            where TRequest : class, new()
        {
            if (_restConfig.Credentials == null)
                return null;

            var postRequest = PostRequest(route, requestObject);
            return await _restConfig.GetClient().ExecuteAsync<TResponse>(postRequest);
        }
        /// <summary>
        /// Works like HttpPost, but the body is sent as is, without the RequestBase wrapper.
        /// </summary>
        protected async Task<IRestResponse<TResponse>> HttpPostWithoutBase<TRequest, TResponse>(string route, TRequest requestObject)
            where TRequest : class, new()
        {
            if (_restConfig.Credentials == null)
                return null;

            var postRequest = PostRequestWithoutBase(route, requestObject);
            return await _restConfig.GetClient().ExecuteAsync<TResponse>(postRequest);
        }

        private RestRequest PostRequest<TRequest>(string route, TRequest requestObject = null)
           where TRequest : class, new()
        {
            var request = new RestRequest(route, Method.POST)
            {
                Credentials = _restConfig.Credentials
            };

            // The body is sent as the Data property of a RequestBase envelope.
            if (requestObject != null)
                request.AddJsonBody(new RequestBase<TRequest> { Data = requestObject });

            request.AddHeader("Accept", "application/json");

            return request;
        }
        private RestRequest PostRequestWithoutBase<TRequest>(string route, TRequest requestObject = null)
          where TRequest : class, new()
        {
            var request = new RestRequest(route, Method.POST)
            {
                Credentials = _restConfig.Credentials
            };

            if (requestObject != null)
                request.AddJsonBody(requestObject);

            request.AddHeader("Accept", "application/json");

            return request;
        }
        private RestRequest GetRequest(string route, Dictionary<string, object> parameters = null)
        {
            var request = new RestRequest(route, Method.GET)
            {
                Credentials = _restConfig.Credentials
            };

            // For a GET request RestSharp sends these as query-string parameters; a null
            // dictionary adds none.
            if (parameters != null)
                foreach (var parameter in parameters)
                    request.AddParameter(parameter.Key, parameter.Value);

            request.AddHeader("Accept", "application/json");

            return request;
        }
        #endregion
        #region Others
        /// <summary>
        /// Sends a PUT with no body; like HttpPost, it returns null when no credentials are set.
        /// </summary>
        protected async Task<IRestResponse<TResponse>> HttpPut<TResponse>(string route)
        {
            if (_restConfig.Credentials == null)
                return null;

            var postRequest = PutRequest(route);
            return await _restConfig.GetClient().ExecuteAsync<TResponse>(postRequest);
        }

        private RestRequest PutRequest(string route)
        {
            var request = new RestRequest(route, Method.PUT)
            {
                Credentials = _restConfig.Credentials
            };

            request.AddHeader("Accept", "application/json");

            return request;
        }
        #endregion
    }
}
