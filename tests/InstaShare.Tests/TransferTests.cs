using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using InstaShare.Droid.Service;
using InstaShare.Models;
using Xunit;
using ErrorEventArgs = InstaShare.Models.ErrorEventArgs;

namespace InstaShare.Tests
{
    // The file protocol on port 8888 and the network info exchange on port 8910, between this phone and itself.
    [Collection("Phone")]
    public class TransferTests
    {
        readonly Phone phone;
        readonly Global global = Global.getInstance();

        public TransferTests(Phone phone)
        {
            this.phone = phone;
        }

        string SelectFileFor(string ipAddress, int length)
        {
            string source = Phone.WriteFile(Path.Combine(phone.Storage, "outbox", Guid.NewGuid().ToString("N") + ".mp4"), length);
            global.SelectedMediaDict.Clear();
            global.SelectedMediaDict.Add(source, new MediaAsset { Name = Path.GetFileName(source), Path = source, Type = MediaAssetType.Video });
            global.selectedFileReceiverDevice = new WifiDirectDevice { DeviceIpAddress = ipAddress };
            global.isConnected = true;
            return source;
        }

        [Fact]
        public void SentFileArrivesByteForByteWithProgressEndingAtOne()
        {
            string source = SelectFileFor("127.0.0.1", 6 * 1024 * 1024 + 17); // more than one 5 MB chunk
            global.Target_file_path = Directory.CreateDirectory(Path.Combine(phone.Storage, "inbox-" + Guid.NewGuid().ToString("N"))).FullName;
            var sent = new List<FileSendingEventArgs>();
            var received = new List<FileReceiverEventArgs>();
            string receiverState = null;
            EventHandler<FileSendingEventArgs> onSent = (sender, e) => { lock (sent) sent.Add(e); };
            EventHandler<FileReceiverEventArgs> onReceived = (sender, e) => { lock (received) received.Add(e); };
            EventHandler<ReceiverStateEventArgs> onState = (sender, e) => receiverState = e.currentState;
            global.wifi.FileSendingStatusChangedAction += onSent;
            global.wifi.FileReceivingStatusChangedAction += onReceived;
            global.wifiReceiver.wifiReceiverStateChangedEvent += onState;
            try
            {
                global.wifiReceiver.StartListener();
                Assert.True(Phone.WaitFor(() => receiverState == "Running"));
                global.wifi.StartSending();

                Assert.True(Phone.WaitFor(() => received.Any(e => e.fileReceivingState == "Completed") && sent.Any(e => e.fileSendingState == "Completed")));
                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(Path.Combine(global.Target_file_path, Path.GetFileName(source))));
                Assert.Equal(1f, received.Last().progressValue);
                Assert.Equal(1f, sent.Last().progressValue);
                Assert.True(sent.First().progressValue < 1f);
            }
            finally
            {
                global.wifiReceiver.StopReceiver();
                Assert.True(Phone.WaitFor(() => receiverState == "Stopped"));
                global.wifi.FileSendingStatusChangedAction -= onSent;
                global.wifi.FileReceivingStatusChangedAction -= onReceived;
                global.wifiReceiver.wifiReceiverStateChangedEvent -= onState;
                global.SelectedMediaDict.Clear();
                global.isConnected = false;
            }
        }

        [Fact]
        public void SendingWithNobodyListeningSaysTheReceiverIsNotReady()
        {
            SelectFileFor("127.0.0.1", 100);
            ErrorEventArgs error = null;
            EventHandler<ErrorEventArgs> onError = (sender, e) => error = e;
            global.wifiSender.wifiDirectActionErrorevent += onError;
            try
            {
                global.wifi.StartSending();
                Assert.True(Phone.WaitFor(() => error != null));
                Assert.Equal("Receiver is not ready. Please ask your receiver to click on Receive Button to start receiver", error.errorMessage);
            }
            finally
            {
                global.wifiSender.wifiDirectActionErrorevent -= onError;
                global.SelectedMediaDict.Clear();
                global.isConnected = false;
            }
        }

        [Fact]
        public void NetworkInfoAddsTheSendingPhoneWithItsAddress()
        {
            global.isConnected = true;
            global.connected_devices.Clear();
            Task listener = Task.Run(() => Receiver.wifiFileReceiver.StartNetworkInfoListener());
            try
            {
                Sender.sender.StartNetworkInfoSender("127.0.0.1");
                Assert.True(Phone.WaitFor(() => global.connected_devices.Any(d => d.DeviceName == global.MyDeviceName)));
                Assert.Equal("127.0.0.1", global.connected_devices.Single(d => d.DeviceName == global.MyDeviceName).DeviceIpAddress);
            }
            finally
            {
                // the listener ends at its next connection once the phone is no longer connected
                global.isConnected = false;
                Assert.True(Phone.WaitFor(() => { try { new TcpClient("127.0.0.1", 8910).Close(); } catch (SocketException) { } return listener.Wait(200); }));
                global.connected_devices.Clear();
            }
        }
    }
}
