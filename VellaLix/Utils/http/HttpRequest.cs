/*
 * Builds and runs a synchronous HttpWebRequest from a method, a URI and optional JSON text. A
 * process-wide set of headers is added to every request. The subclasses only fix the method name.
 * SetAdditionalHeader writes the shared header map, and send and GetAdditionalHeaders read it, all
 * under one lock, so a request never sees a half-updated map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace VellaLix.Utils.http
{
    /// <summary>
    /// One REST request: method, URI and an optional JSON body. Every request carries the
    /// additional headers, which the service sets after sign-in.
    /// </summary>
    public abstract class HttpRequest
    {
        /// <summary>
        /// Static and read at send time, so a header set now also reaches requests that were built
        /// earlier but are not yet sent.
        /// </summary>
        private static readonly Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();

        public Uri uri { get; private set; }
        private readonly string method;
        private string data;

        protected HttpRequest(Uri uri, string method)
        {
            this.uri = uri;
            this.method = method;
        }

        public void setData(string data)
        {
            this.data = data;
        }

        public static void SetAdditionalHeader(string name, string value)
        {
            lock (additionalHeaders)
            {
                // Setting an existing name replaces its value rather than adding a second header.
                additionalHeaders[name] = value;
            }
        }

        /// <summary>
        /// The additional headers as one "Name: value\r\n" text, the form WebBrowser.Navigate takes.
        /// </summary>
        public static string GetAdditionalHeaders()
        {
            lock (additionalHeaders)
            {
                // For example, the headers A = 1 and B = 2 give "A: 1\r\nB: 2\r\n", in the
                // dictionary's enumeration order.
                return string.Concat(additionalHeaders.Select(h => h.Key + ": " + h.Value + "\r\n"));
            }
        }

        /// <summary>
        /// Sends the request and returns the body; an HTTP error status is returned with its body,
        /// a failed connection throws.
        /// </summary>
        public string send(out int statusCode)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            // A fixed 10-second limit for getting the request stream and the response.
            request.Timeout = 10000;
            lock (additionalHeaders)
            {
                foreach (KeyValuePair<string, string> header in additionalHeaders)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }
            if (data != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                // ContentType must be set before GetRequestStream; HttpWebRequest rejects header
                // changes once the request has started.
                request.ContentType = "application/json; charset=utf-8";
                using (Stream body = request.GetRequestStream())
                {
                    body.Write(bytes, 0, bytes.Length);
                }
            }
            else if (method != "GET")
            {
                // Declares an explicitly empty body for a POST or PUT that has no data.
                request.ContentLength = 0;
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // The status is set only when a response exists. Every other path leaves by an
                // exception, so the out parameter is never read unset.
                statusCode = (int)response.StatusCode;
                return reader.ReadToEnd();
            }
        }
    }

    public class HttpGet : HttpRequest
    {
        public HttpGet(Uri uri) : base(uri, "GET") { }
    }

    public class HttpPost : HttpRequest
    {
        public HttpPost(Uri uri) : base(uri, "POST") { }
    }

    public class HttpPut : HttpRequest
    {
        public HttpPut(Uri uri) : base(uri, "PUT") { }
    }
}
