/*
 * Runs a small HTTP server on port 8088. startHttpListener sets the port and routes and starts
 * Listen on a pool thread through the server held in Global. Listen then accepts TCP clients in a
 * loop and hands each to its own HttpProcessor on a separate task. stopHttpListener clears
 * IsActive and closes the listener, which ends that loop.
 */
using InstaShare.Droid.Helper;
using InstaShare.Droid.Model;
using InstaShare.Droid.Service;
using InstaShare.Models;
using InstaShare.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace InstaShare.Droid.Service
{
    public class HttpServer : IHttpService
    {
        /// <summary>
        /// Checked only between accepts, so clearing it alone does not release an accept that is
        /// already waiting.
        /// </summary>
        public bool IsActive = true;

        public int Port;
        public TcpListener Listener;
        public List<Route> route_list;

        public async void Listen()
        {
            Global global = Global.getInstance();

            Listener = new TcpListener(IPAddress.Any, Port);
            Listener.Start();

            while (IsActive)
            {
                try
                {
                    // Blocks until a client connects; after stopHttpListener closes the socket
                    // this throws, the catch logs it, and the loop then sees IsActive false and
                    // exits.
                    var s = Listener.AcceptTcpClient();
                    // Each processor gets this local list rather than the route_list field, and
                    // only this list has the isnext route that HttpClientService requests.
                    List<Route> route_list = new List<Route>();
                    route_list.Add(new Route
                    {
                        Name = "Hello Handler",
                        UrlRegex = @"^/$",
                        Method = "GET"
                    });
                    route_list.Add(new Route
                    {
                        Name = "File",
                        UrlRegex = @"^/file/\d+$",
                        Method = "GET"
                    });
                    route_list.Add(new Route
                    {
                        Name = "Next",
                        UrlRegex = @"^/isnext/\d+$",
                        Method = "GET"
                    });
                    HttpProcessor processor = new HttpProcessor(route_list);
                    // Each client runs on its own task, so a slow request does not hold up the
                    // next accept.
                    Task.Run(() =>
                    {
                        processor.HandleClient(s);
                    });
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Exception = " + ex.Message + " stack " + ex.StackTrace);
                }
            }
        }

        public async void startHttpListener()
        {
            var global = Global.getInstance();

            this.Port = 8088;
            this.route_list = new List<Route>();
            this.route_list.Add(new Route
            {
                Name = "Hello Handler",
                UrlRegex = @"^/$",
                Method = "GET"
            });
            this.route_list.Add(new Route
            {
                Name = "File",
                UrlRegex = @"^/file/\d+$",
                Method = "GET"
            });
            this.IsActive = true;
            Task.Run(() =>
            {
                // Listen runs on the instance held in Global, on a pool thread, so the caller is
                // not blocked by the accept loop.
                global.httpServer.Listen();
            });
        }

        public void stopHttpListener()
        {
            try
            {
                IsActive = false;
                // Closing the socket makes a waiting AcceptTcpClient throw so the loop can end; if
                // Listen never created Listener, this throws and is only logged.
                Listener.Server.Close();
                Listener.Stop();
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception = " + e.Message);
            }

        }
    }
}
