using InstaShare.Droid.Model;
using System;

namespace InstaShare.Droid.Helper
{
    public class HttpBuilder
    {
        public static HttpResponse InternalServerError()
        {
            String socketErrorContent = "Internal Server Error";

            return new HttpResponse()
            {
                ReasonPhrase = "InternalServerError",

                StatusCode = "500",

                ContentAsUTF8 = socketErrorContent
            };
        }

        public static HttpResponse NotFound()
        {
            String notFoundErrorContent = "Page Not Found";

            return new HttpResponse()
            {
                ReasonPhrase = "NotFound",

                StatusCode = "404",

                ContentAsUTF8 = notFoundErrorContent
            };
        }
    }
}
