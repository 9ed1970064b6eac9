/*
 * Server contract stored in Global.httpServer: listen, start and stop.
 */
namespace InstaShare.Services
{
    public interface IHttpService
    {
        void Listen();
        void startHttpListener();
        void stopHttpListener();
    }
}
