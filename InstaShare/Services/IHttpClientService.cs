/*
 * Client contract stored in Global.httpClientService; one true/false query.
 */
namespace InstaShare.Services
{
    public interface IHttpClientService
    {
        bool isNextMedia();
    }
}
