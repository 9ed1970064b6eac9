/*
 * Receiver contract: start and stop listening, with state changes reported by one event.
 */
using System;
using InstaShare.Models;

namespace InstaShare.Services
{
    public interface IWifiReceiver
    {
        event EventHandler<ReceiverStateEventArgs> wifiReceiverStateChangedEvent;

        void StartListener();
        void StopReceiver();
    }
}
