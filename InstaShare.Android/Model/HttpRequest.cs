/*
 * Parses the head of an HTTP request straight from the socket stream. The first line gives the
 * method and URL, and each "name: value" line up to the first blank line becomes a header; any
 * body is left unread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace InstaShare.Droid.Model
{
    public class HttpRequest
    {
        public string Method { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Keys are case-insensitive, and a repeated header keeps its last value.
        /// </summary>
        public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // reads the request line and the headers; null when the client has closed the connection
        public static HttpRequest Read(Stream stream)
        {
            string requestLine = ReadLine(stream);
            if (string.IsNullOrEmpty(requestLine))
            {
                return null;
            }
            string[] tokens = requestLine.Split(' ');
            HttpRequest request = new HttpRequest { Method = tokens[0].ToUpperInvariant(), Url = tokens[1] };
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int separator = line.IndexOf(':');
                // Lines without a colon, or starting with one, are skipped.
                if (separator > 0)
                {
                    request.Headers[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
            return request;
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int next;
            // Reads byte by byte, so nothing past the blank line is consumed. Each byte becomes
            // one char, so UTF-8 is not decoded.
            while ((next = stream.ReadByte()) != -1 && next != '\n')
            {
                if (next != '\r')
                {
                    line.Append((char)next);
                }
            }
            // Gives null only when the stream ended before any byte. A blank line gives "", which
            // ends the header loop, or makes Read return null as a first line.
            return next == -1 && line.Length == 0 ? null : line.ToString();
        }
    }
}
