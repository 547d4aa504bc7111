/*
 * Sends in-memory streams to a server as one multipart/form-data POST, writing each part by hand
 * onto the request stream. Every failure is logged and reported as false instead of thrown. This
 * includes a non-2xx answer, which normally throws from GetResponse and lands in the catch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using log4net;

namespace VellaLix.Utils.Common
{
    public class HttpConnector
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HttpConnector).Name);

        /// <summary>
        /// Posts the named streams as one multipart/form-data body, each as a file part under its
        /// own name, with the content key in a header. True when the server answers 2xx.
        /// </summary>
        public static bool HttpPostData(string url, string pathAndQuery, int timeoutMs, Dictionary<string, MemoryStream> files, string key)
        {
            // A fresh random boundary per call makes it unlikely to appear inside the file bytes;
            // the bytes themselves are not checked for it.
            string boundary = "----" + Guid.NewGuid().ToString("N");
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Timeout = timeoutMs;
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                // A null key still sends the header, with an empty value.
                request.Headers["X-Content-Key"] = key ?? string.Empty;
                using (Stream body = request.GetRequestStream())
                {
                    foreach (KeyValuePair<string, MemoryStream> file in files)
                    {
                        // Each part is written as the delimiter line, its headers, a blank line,
                        // the raw bytes and a closing CRLF. The dictionary key serves as both the
                        // form name and the file name.
                        write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.Key
                            + "\"; filename=\"" + file.Key + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                        // MemoryStream.WriteTo writes the whole buffer whatever its Position, so a
                        // stream that was already read to its end is still sent in full.
                        file.Value.WriteTo(body);
                        write(body, "\r\n");
                    }
                    // The closing delimiter ends with "--". With an empty dictionary, this line is
                    // the whole body.
                    write(body, "--" + boundary + "--\r\n");
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode / 100 == 2;
                }
            }
            catch (Exception e)
            {
                // pathAndQuery is used only in this message; the request itself goes to url.
                log.Warn("post " + pathAndQuery + " failed: " + e.Message);
                return false;
            }
        }

        private static void write(Stream stream, string text)
        {
            // The boundary lines and part headers go out as UTF-8, so non-ASCII part names are
            // sent as UTF-8 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
