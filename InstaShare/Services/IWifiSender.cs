using System;
using InstaShare.Models;

namespace InstaShare.Services
{
    /// <summary>
    /// Exposes one event carrying error title, message and action options.
    /// </summary>
    public interface IWifiSender
    {
        event EventHandler<ErrorEventArgs> wifiDirectActionErrorevent;
    }
}
