/*
 * Models an HTTP response and serves byte ranges of a file labelled as MP4 video. setHeaders and
 * setFileContent each open the file and parse the request's Range header the same way. Both pass
 * the bounds through clampRange, which caps every reply at MAX_CONTENT_SIZE. One builds the header
 * set and the other reads the matching bytes, so callers pair them on the same file and request to
 * keep Content-Length equal to the body length. Without a Range header, both serve from offset 0
 * up to the cap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace InstaShare.Droid.Model
{
    public class HttpResponse
    {
        public string StatusCode { get; set; }

        public string ReasonPhrase { get; set; }

        public byte[] Content { get; set; }

        public Dictionary<string, string> Headers { get; set; }

        public string filePath { get; set; }

        /// <summary>
        /// Write-only convenience: assigning a string stores its UTF-8 bytes in Content, and there
        /// is no getter.
        /// </summary>
        public string ContentAsUTF8
        {
            set {
                setContent(value, Encoding.UTF8);
            }
        }
        /// <summary>
        /// Upper bound of 10 MiB (10,485,760 bytes) on any body that setHeaders or setFileContent
        /// produces. It is a mutable static, so a change affects every later call.
        /// </summary>
        public static int MAX_CONTENT_SIZE = 1024 * 1024 * 10;

        /// <summary>
        /// Encodes the string into Content, replacing any earlier body; an omitted or null encoding
        /// means UTF-8.
        /// </summary>
        public void setContent(string content, Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            Content = encoding.GetBytes(content);
        }

        /// <summary>
        /// Opens the file only to learn its length, so the file has to exist and be readable or the
        /// FileStream constructor throws. Content-Type is always video/mp4, and Content-Range and
        /// Content-Length come from the clamped bounds.
        /// </summary>
        public static Dictionary<string, string> setHeaders(String file_path, HttpRequest request)
        {
            Dictionary<string, string> return_header = new Dictionary<string, string>();

            // -1 marks a bound that is not yet known; req_end keeps it when the header gives no
            // usable end.
            int req_start = -1;
            int req_end = -1;
            int file_size = -1;

            using (FileStream stream = new FileStream(file_path, FileMode.Open, FileAccess.Read))
            {
                //Range 요청 했다고 판단
                if (request.Headers.ContainsKey("Range"))
                {
                    string range = request.Headers["Range"].Replace("bytes=", "");

                    string[] _range = range.Split('-');

                    // Example with a 1000-byte file: 'bytes=100-199' gives start 100, the suffix
                    // form 'bytes=-300' gives start 1000-300 = 700, and 'bytes=500-' gives start
                    // 500.
                    req_start = _range[0].Length > 0 ? int.Parse(_range[0]) : (int)stream.Length - int.Parse(_range[1]);
                    // An explicit end is inclusive in HTTP, so it is bumped by one to become
                    // exclusive, and 199 becomes 200. The suffix and open-ended forms skip this
                    // and keep -1.
                    if (_range[0].Length > 0 && _range.Length > 1 && _range[1].Trim().Length > 0 && int.TryParse(_range[1], out req_end))
                        req_end++;

                    // An open or suffix range runs to the end of the file; for 'bytes=-300' on
                    // 1000 bytes that is 700..1000.
                    if (req_end == -1)
                        req_end = (int)stream.Length;

                    // Keeps the bounds inside the file and trims the span, so a request for 0..50
                    // MiB comes back as 0..10 MiB.
                    clampRange((int)stream.Length, ref req_start, ref req_end);
                }
                else
                {
                    req_start = 0;

                    // Without Range the body starts at 0 and is capped: a 30 MiB file gives 0..10
                    // MiB, while a 5 MB file is sent whole.
                    if ((int)stream.Length >= MAX_CONTENT_SIZE)
                    {
                        req_end = req_start + MAX_CONTENT_SIZE;
                    }
                    else
                    {
                        req_end = (int)stream.Length;
                    }
                }

                file_size = (int)stream.Length;
            }

            return_header.Add("Content-Type", "video/mp4");
            return_header.Add("Accept-Ranges", "bytes");
            // Content-Range uses an inclusive last byte, hence req_end - 1: the range 100..200 of
            // a 1000-byte file is written 'bytes 100-199/1000' with Content-Length 100.
            return_header.Add("Content-Range", string.Format("bytes {0}-{1}/{2}", req_start, req_end - 1, file_size));
            return_header.Add("Content-Length", (req_end - req_start).ToString());
            return_header.Add("Connection", "keep-alive");

            return return_header;
        }

        /// <summary>
        /// Reads the body bytes for the same range that setHeaders reports. The bound computation
        /// here mirrors it step for step, so a change to one has to be made to both or the headers
        /// and body disagree.
        /// </summary>
        public static byte[] setFileContent(String file_path, HttpRequest request)
        {
            using (FileStream stream = new FileStream(file_path, FileMode.Open, FileAccess.Read))
            {
                int req_start = -1;
                int req_end = -1;

                //Range 요청 했다고 판단
                if (request.Headers.ContainsKey("Range"))
                {
                    string range = request.Headers["Range"].Replace("bytes=", "");

                    string[] _range = range.Split('-');

                    req_start = _range[0].Length > 0 ? int.Parse(_range[0]) : (int)stream.Length - int.Parse(_range[1]);
                    if (_range[0].Length > 0 && _range.Length > 1 && _range[1].Trim().Length > 0 && int.TryParse(_range[1], out req_end))
                        req_end++;

                    if (req_end == -1)
                        req_end = (int)stream.Length;

                    clampRange((int)stream.Length, ref req_start, ref req_end);
                }
                else
                {
                    req_start = 0;

                    if ((int)stream.Length >= MAX_CONTENT_SIZE)
                    {
                        req_end = req_start + MAX_CONTENT_SIZE;
                    }
                    else
                    {
                        req_end = (int)stream.Length;
                    }
                }

                //파일을 읽어 content를 설정함.
                byte[] buffer = new byte[req_end - req_start];
                // Seeks to the range start; the buffer is sized to exactly the clamped length.
                stream.Position = req_start;

                int bytesRead = stream.Read(buffer, 0, req_end - req_start);
                stream.Flush();
                stream.Close();

                return buffer;
            }
        }

        /// <summary>
        /// Applies the clamps in order. First, start is moved into 0..length. Next, end is reset to
        /// length when it lies before start or past the file. Last, the span is trimmed to
        /// MAX_CONTENT_SIZE. Example: length 100, start 150, end 120 gives start 100 and end 100,
        /// an empty range.
        /// </summary>
        private static void clampRange(int length, ref int start, ref int end)
        {
            if (start < 0)
                start = 0;
            if (start > length)
                start = length;
            if (end < start || end > length)
                end = length;
            if (end - start > MAX_CONTENT_SIZE)
                end = start + MAX_CONTENT_SIZE;
        }

        /// <summary>
        /// Headers starts as an empty dictionary, so callers can add entries without a null check.
        /// </summary>
        public HttpResponse()
        {
            Headers = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gives a one-line summary such as 'HTTP status 404 NotFound'.
        /// </summary>
        public override string ToString()
        {
            return string.Format("HTTP status {0} {1}", StatusCode, ReasonPhrase);
        }
    }
}
