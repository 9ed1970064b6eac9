/*
 * Serves one TCP connection with one HTTP response. HandleClient reads the request head with
 * HttpRequest.Read. RouteRequest takes the first Route whose method and URL pattern fit, and
 * WriteResponse sends the status line, headers and body. A route named "Hello Handler" answers
 * fixed text. "Next" answers whether another file follows the index at the end of the URL. Any
 * other matched route serves the file at that index in Global's shared files_list, with 206 when a
 * Range header is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using InstaShare.Droid.Model;
using InstaShare.Models;

namespace InstaShare.Droid.Helper
{
    public class HttpProcessor
    {
        /// <summary>
        /// RouteRequest searches these in list order and takes the first fit, so when patterns
        /// overlap the order decides.
        /// </summary>
        private readonly List<Route> routes;

        public HttpProcessor(List<Route> routes)
        {
            this.routes = routes;
        }

        public void HandleClient(TcpClient client)
        {
            try
            {
                // Both usings dispose the connection after one response, so each connection
                // carries one request; when Read gives null, nothing is written.
                using (client)
                using (Stream stream = client.GetStream())
                {
                    HttpRequest request = HttpRequest.Read(stream);
                    if (request != null)
                    {
                        WriteResponse(stream, RouteRequest(request));
                    }
                }
            }
            catch (IOException)
            {
                // the player closed the connection
            }
        }

        private HttpResponse RouteRequest(HttpRequest request)
        {
            // The method comparison is case-sensitive against the upper-cased method HttpRequest
            // stores, so a route needs "GET", not "get". IsMatch is unanchored unless the pattern
            // anchors itself.
            Route route = routes.Find(r => r.Method == request.Method && Regex.IsMatch(request.Url, r.UrlRegex));
            if (route == null)
            {
                return HttpBuilder.NotFound();
            }
            try
            {
                // This is checked before the index is parsed, so the hello URL need not end in a
                // number.
                if (route.Name == "Hello Handler")
                {
                    return new HttpResponse { StatusCode = "200", ReasonPhrase = "OK", ContentAsUTF8 = "Hello from InstaShare" };
                }
                List<string> files = Global.getInstance().files_list;
                // Takes the text after the last slash: "/file/3" gives 3. A trailing slash or a
                // query string makes int.Parse throw, which ends in a 500.
                int index = int.Parse(request.Url.Substring(request.Url.LastIndexOf('/') + 1));
                if (route.Name == "Next")
                {
                    // With 4 files, index 2 gives "true" (3 < 4) and index 3 gives "false".
                    return new HttpResponse { StatusCode = "200", ReasonPhrase = "OK", ContentAsUTF8 = index + 1 < files.Count ? "true" : "false" };
                }
                // Headers use case-insensitive keys, so "range" counts too; only the header's
                // presence picks 206.
                bool isRange = request.Headers.ContainsKey("Range");
                return new HttpResponse
                {
                    StatusCode = isRange ? "206" : "200",
                    ReasonPhrase = isRange ? "Partial Content" : "OK",
                    Headers = HttpResponse.setHeaders(files[index], request),
                    Content = HttpResponse.setFileContent(files[index], request)
                };
            }
            catch (Exception)
            {
                // Any failure above, such as an unparsable index or one past the list, is answered
                // with 500.
                return HttpBuilder.InternalServerError();
            }
        }

        private static void WriteResponse(Stream stream, HttpResponse response)
        {
            byte[] content = response.Content ?? new byte[0];
            // A Content-Length set by the handler is kept; otherwise the body length is added,
            // which is 0 for a null body.
            if (!response.Headers.ContainsKey("Content-Length"))
            {
                response.Headers.Add("Content-Length", content.Length.ToString());
            }
            StringBuilder head = new StringBuilder("HTTP/1.1 " + response.StatusCode + " " + response.ReasonPhrase + "\r\n");
            foreach (KeyValuePair<string, string> header in response.Headers)
            {
                head.Append(header.Key + ": " + header.Value + "\r\n");
            }
            head.Append("\r\n");
            // Any non-ASCII character in the head becomes '?'; the body bytes follow unchanged.
            byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }
    }
}
