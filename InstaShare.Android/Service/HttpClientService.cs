/*
 * Asks the selected streaming device's server, on port 8088, whether media follows the current
 * index, blocking until the reply arrives; when the device address is empty it returns false
 * without sending a request.
 */
using InstaShare.Models;
using InstaShare.Services;
using System.Net.Http;

namespace InstaShare.Droid.Service
{
    public class HttpClientService : IHttpClientService
    {
        public bool isNextMedia()
        {
            var global = Global.getInstance();

            if (string.IsNullOrEmpty(global.selectedVideoStreamingDevice.DeviceIpAddress))
                return false;

            string url = "http://" + global.selectedVideoStreamingDevice.DeviceIpAddress + ":8088/isnext/" + global.currentMediaIndex;
            HttpClient httpClient = new HttpClient();
            string response = httpClient.GetStringAsync(url).Result;
            // Only the exact body "true" counts; any other text, including "True", gives false.
            if (response == "true") return true;
            else return false;
        }
    }
}
