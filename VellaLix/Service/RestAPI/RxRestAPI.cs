/*
 * Runs a blocking HttpRequest.send on the thread pool and wraps it in an observable. Every outcome
 * becomes one RxHttpResult: a 2xx body, an error status or a thrown exception. The object and
 * no-data variants subscribe to that string observable and only reshape its single result. So
 * sending, the status check and the warning log stay in GetStringResultObservable.
 */
using System;
using System.Reactive.Linq;
using log4net;
using Newtonsoft.Json;
using VellaLix.Utils.http;

namespace VellaLix.Service.RestAPI
{
    /// <summary>
    /// Base of the REST clients: each observable sends its request when subscribed, on the thread
    /// pool, and always ends in one result, never in an error.
    /// </summary>
    public class RxRestAPI
    {
        public const string EncodingUTF8 = "UTF-8";

        protected static readonly ILog Log = LogManager.GetLogger(typeof(RxRestAPI).Name);

        public readonly RestUris uris;

        public RxRestAPI(RestUris uris)
        {
            this.uris = uris;
        }

        public IObservable<RxHttpResult<string>> GetStringResultObservable(HttpRequest request)
        {
            // Observable.Start alone would run the request as soon as this method is called and
            // replay that one result. Defer holds it back until each subscription, so every
            // subscriber sends its own request.
            return Observable.Defer(() => Observable.Start(() =>
            {
                var result = new RxHttpResult<string>();
                try
                {
                    int status;
                    string body = request.send(out status);
                    result.StatusCode = status;
                    // Only statuses 200 to 299 count as success. For example, 204 / 100 is 2 and
                    // the body goes to Data, while 404 / 100 is 4 and it goes to Error.
                    if (status / 100 == 2)
                    {
                        result.Data = body;
                    }
                    else
                    {
                        // A failed status with an empty body still gets a non-empty Error. For
                        // example, 500 with no body gives "HTTP 500".
                        result.Error = string.IsNullOrEmpty(body) ? "HTTP " + status : body;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from send, such as a failed connection, end up here instead of
                    // reaching the subscriber as OnError.
                    result.Error = e.Message;
                }
                if (!result.IsNoError())
                {
                    Log.Warn(request.uri.AbsolutePath + " failed: " + result.Error);
                }
                return result;
            }));
        }

        public IObservable<RxHttpResult<T>> GetObjectResultObservable<T>(HttpRequest request)
        {
            return GetStringResultObservable(request).Select(raw =>
            {
                var result = new RxHttpResult<T> { StatusCode = raw.StatusCode, Error = raw.Error };
                if (raw.IsNoError())
                {
                    try
                    {
                        // The body is parsed only after a 2xx status. A malformed body puts the
                        // parser's message in Error while StatusCode keeps its 2xx value.
                        result.Data = JsonConvert.DeserializeObject<T>(raw.Data);
                    }
                    catch (JsonException e)
                    {
                        result.Error = e.Message;
                    }
                }
                return result;
            });
        }

        public IObservable<RxHttpResult> GetNoDataResultObservable(HttpRequest request)
        {
            // Keeps only the status and the error, so the body of a successful call is dropped.
            return GetStringResultObservable(request).Select(raw => new RxHttpResult { StatusCode = raw.StatusCode, Error = raw.Error });
        }
    }
}
