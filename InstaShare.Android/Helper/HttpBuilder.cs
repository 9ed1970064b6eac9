/*
 * Builds ready-made error replies: each static factory returns a new HttpResponse with its status
 * code and reason phrase as strings and a short plain-text body stored as UTF-8 bytes through the
 * ContentAsUTF8 setter.
 */
using InstaShare.Droid.Model;
using System;

namespace InstaShare.Droid.Helper
{
    public class HttpBuilder
    {
        public static HttpResponse InternalServerError()
        {
            return new HttpResponse()
            {
                ReasonPhrase = "InternalServerError",

                StatusCode = "500",

                ContentAsUTF8 = "Internal Server Error"
            };
        }

        public static HttpResponse NotFound()
        {
            return new HttpResponse()
            {
                ReasonPhrase = "NotFound",

                StatusCode = "404",

                ContentAsUTF8 = "Page Not Found"
            };
        }
    }
}
