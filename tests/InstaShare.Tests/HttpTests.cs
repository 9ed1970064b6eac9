/*
 * Tests streaming over HTTP in two ways: HttpResponse's static header and content builders are
 * called directly with a bare HttpRequest, and the server in Global.httpServer is queried over
 * loopback on port 8088. Each file is random bytes written to a fresh temp folder, so every
 * content check compares against the same file on disk, byte for byte. The server test joins the
 * Phone collection because the port is fixed and the file list lives on the shared Global
 * singleton. Its finally block stops the listener and empties that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InstaShare.Droid.Model;
using InstaShare.Models;
using Xunit;

namespace InstaShare.Tests
{
    public class HttpResponseTests
    {
        /// <summary>
        /// Traced cases: with no Range, all 3000 bytes come back as "bytes 0-2999/3000". With
        /// "bytes=1000-", 2000 bytes come back starting at 1000. A start past the end (5000 on a
        /// 3000-byte file) is clamped to the size with length 0, giving "bytes 3000-2999/3000". A
        /// file over 10 MB is served at most 10 MB at a time, so 10 MB + 5 asked from byte 1
        /// returns 10485760 bytes ending at byte 10485760.
        /// </summary>
        [Theory]
        [InlineData(3000, null, 0, 3000)]
        [InlineData(3000, "bytes=1000-", 1000, 2000)]
        [InlineData(3000, "bytes=5000-", 3000, 0)]
        [InlineData(10 * 1024 * 1024 + 5, null, 0, 10 * 1024 * 1024)]
        [InlineData(10 * 1024 * 1024 + 5, "bytes=1-", 1, 10 * 1024 * 1024)]
        public void HeadersAndContentFollowTheAskedRange(int fileSize, string range, int start, int length)
        {
            // Each case gets its own folder, so no two cases share a file. WriteFile creates the
            // folder.
            string file = Phone.WriteFile(Path.Combine(Path.GetTempPath(), "instashare-range-" + Guid.NewGuid().ToString("N"), "video.mp4"), fileSize);
            HttpRequest request = new HttpRequest();
            if (range != null) request.Headers.Add("Range", range);

            Dictionary<string, string> headers = HttpResponse.setHeaders(file, request);
            byte[] content = HttpResponse.setFileContent(file, request);

            Assert.Equal(length.ToString(), headers["Content-Length"]);
            Assert.Equal($"bytes {start}-{start + length - 1}/{fileSize}", headers["Content-Range"]);
            // The body must be exactly the asked slice of the file, not just the right number of
            // bytes.
            Assert.Equal(File.ReadAllBytes(file).Skip(start).Take(length), content);
        }
    }

    [Collection("Phone")]
    public class HttpServerTests
    {
        /// <summary>
        /// The Phone fixture is accepted but not kept; the test reaches the app through the Global
        /// singleton.
        /// </summary>
        public HttpServerTests(Phone phone)
        {
        }

        [Fact]
        public async Task ServerAnswersFilesRangesNextAndUnknownRoutes()
        {
            Global global = Global.getInstance();
            string folder = Path.Combine(Path.GetTempPath(), "instashare-stream-" + Guid.NewGuid().ToString("N"));
            // The position in files_list is the N in the /file/N and /isnext/N routes: 0 is a.mp4
            // (3000 bytes) and 1 is b.mp4 (5000 bytes).
            global.files_list = new List<string> { Phone.WriteFile(Path.Combine(folder, "a.mp4"), 3000), Phone.WriteFile(Path.Combine(folder, "b.mp4"), 5000) };
            global.httpServer.startHttpListener();
            using (HttpClient client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8088") })
            {
                try
                {
                    // The listener may not accept connections right after the start call, so "/"
                    // is polled until it answers with success. Exceptions thrown before then count
                    // as not ready.
                    Assert.True(Phone.WaitFor(() => { try { return client.GetAsync("/").Result.IsSuccessStatusCode; } catch (Exception) { return false; } }));

                    HttpResponseMessage whole = await client.GetAsync("/file/1");
                    Assert.Equal(HttpStatusCode.OK, whole.StatusCode);
                    Assert.Equal(File.ReadAllBytes(global.files_list[1]), await whole.Content.ReadAsByteArrayAsync());

                    HttpRequestMessage ranged = new HttpRequestMessage(HttpMethod.Get, "/file/0");
                    // RangeHeaderValue(1000, null) sends "bytes=1000-", so the server has to
                    // answer 206 with bytes 1000 to 2999 of a.mp4.
                    ranged.Headers.Range = new RangeHeaderValue(1000, null);
                    HttpResponseMessage part = await client.SendAsync(ranged);
                    Assert.Equal(HttpStatusCode.PartialContent, part.StatusCode);
                    Assert.Equal(File.ReadAllBytes(global.files_list[0]).Skip(1000), await part.Content.ReadAsByteArrayAsync());

                    // isnext is "true" only while another file follows the given index: index 0
                    // has b.mp4 after it, and index 1 is the last of the two.
                    Assert.Equal("true", await client.GetStringAsync("/isnext/0"));
                    Assert.Equal("false", await client.GetStringAsync("/isnext/1"));
                    // An unknown route gets 404, while a file route whose index is past the two
                    // files gets 500.
                    Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/movies")).StatusCode);
                    Assert.Equal(HttpStatusCode.InternalServerError, (await client.GetAsync("/file/7")).StatusCode);
                }
                finally
                {
                    // Stops the listener and empties the list so port 8088 and the shared list are
                    // free for the next test.
                    global.httpServer.stopHttpListener();
                    global.files_list = new List<string>();
                }
            }
        }
    }
}
