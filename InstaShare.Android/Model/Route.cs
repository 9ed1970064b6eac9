/*
 * One routing entry: a name, a URL pattern and an HTTP method.
 */
namespace InstaShare.Droid.Model
{
    public class Route
    {
        public string Name { get; set; }
        public string UrlRegex { get; set; }
        public string Method { get; set; }
    }
}
