/*
 * Exercises the file protocol on port 8888 and the network info exchange on port 8910 between the
 * loaded app and itself over loopback, through the Global singleton's wifi, sender and receiver
 * objects. SelectFileFor puts one fresh random .mp4 into the selection, sets the receiving
 * device's address and marks the phone connected before each send. Handlers are added before the
 * action they watch and removed in finally, together with resetting the selection and connection
 * flag, so later tests in the collection start clean. Some cases play the far side by hand with a
 * raw TcpClient or TcpListener, to make a peer leave early, drop the connection or never answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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

        /// <summary>
        /// Each call writes a file with a new random name under outbox, so a transfer never lands
        /// on a file an earlier test left at the receiver. The path is returned for comparing bytes
        /// and for deleting.
        /// </summary>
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
            // A fresh inbox becomes the receiver's target, so the arrived file can be found there
            // by the source's file name.
            global.Target_file_path = Directory.CreateDirectory(Path.Combine(phone.Storage, "inbox-" + Guid.NewGuid().ToString("N"))).FullName;
            var sent = new List<FileSendingEventArgs>();
            var received = new List<FileReceiverEventArgs>();
            string receiverState = null;
            EventHandler<FileSendingEventArgs> onSent = (sender, e) => { lock (sent) sent.Add(e); };
            EventHandler<FileReceiverEventArgs> onReceived = (sender, e) => { lock (received) received.Add(e); };
            // The receiver reports its state as a string. The test waits for "Running" before
            // StartSending, since sending with no receiver raises the not-ready error checked in
            // the next test.
            EventHandler<ReceiverStateEventArgs> onState = (sender, e) => receiverState = e.currentState;
            global.wifi.FileSendingStatusChangedAction += onSent;
            global.wifi.FileReceivingStatusChangedAction += onReceived;
            global.wifiReceiver.wifiReceiverStateChangedEvent += onState;
            try
            {
                global.wifiReceiver.StartListener();
                Assert.True(Phone.WaitFor(() => receiverState == "Running"));
                global.wifi.StartSending();

                // Sender and receiver report on their own threads, so the test waits until both
                // have reported Completed.
                Assert.True(Phone.WaitFor(() => received.Any(e => e.fileReceivingState == "Completed") && sent.Any(e => e.fileSendingState == "Completed")));
                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(Path.Combine(global.Target_file_path, Path.GetFileName(source))));
                Assert.Equal(1f, received.Last().progressValue);
                Assert.Equal(1f, sent.Last().progressValue);
                // With more than one chunk, the first sending report must come before the end,
                // with progress below 1.
                Assert.True(sent.First().progressValue < 1f);

                // a sender that leaves before its whole file has arrived: the receiver aborts the file and is free again
                using (TcpClient leaving = new TcpClient("127.0.0.1", 8888))
                {
                    byte[] name = Encoding.ASCII.GetBytes("clip.mp4");
                    // Writes a header as the test lays it out: the file size 1000 and the name
                    // length as 4-byte Int32s in this machine's byte order, then the name. Only 10
                    // of the promised 1000 bytes follow before the using block closes the
                    // connection.
                    leaving.GetStream().Write(BitConverter.GetBytes(1000).Concat(BitConverter.GetBytes(name.Length)).Concat(name).Concat(new byte[10]).ToArray());
                }
                Assert.True(Phone.WaitFor(() => received.Any(e => e.fileReceivingState == "Aborted")));
                // fileInTransit back to false means the receiver has let go of the aborted file
                // and can take a new sender.
                Assert.False(Receiver.wifiFileReceiver.fileInTransit);
            }
            finally
            {
                // Stops the receiver and waits for "Stopped", so port 8888 is free for the tests
                // that listen on it themselves.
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
            // No receiver is started here, so the connection to 8888 fails and the sender reports
            // its not-ready message.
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
        public void SendingTellsWhenTheConnectionDropsOrTheFileCannotBeRead()
        {
            ErrorEventArgs error = null;
            EventHandler<ErrorEventArgs> onError = (sender, e) => error = e;
            global.wifiSender.wifiDirectActionErrorevent += onError;
            // The test listens on 8888 itself to play a receiver that misbehaves on purpose.
            TcpListener receiver = new TcpListener(IPAddress.Loopback, 8888);
            receiver.Start();
            try
            {
                // the receiver drops the connection after the first bytes
                SelectFileFor("127.0.0.1", 6 * 1024 * 1024);
                global.wifi.StartSending();
                using (Socket dropping = receiver.AcceptSocket())
                {
                    dropping.Receive(new byte[1000]);
                    // Linger on with a zero timeout makes the close send a reset instead of a
                    // normal shutdown, so the sender's later writes fail partway through the 6 MB
                    // file.
                    dropping.LingerState = new LingerOption(true, 0);
                }
                Assert.True(Phone.WaitFor(() => error != null));
                // Only the title is checked for the dropped connection.
                Assert.Equal("Error", error.errorTitle);

                // the selected file is gone: the sender says so and lets the receiver go
                error = null;
                string missing = SelectFileFor("127.0.0.1", 100);
                File.Delete(missing);
                global.wifi.StartSending();
                using (Socket waiting = receiver.AcceptSocket())
                {
                    waiting.ReceiveTimeout = 10000;
                    // The sender still connects and then closes without writing, so Receive
                    // returns 0. The 10 s timeout turns a sender that holds the connection open
                    // into an exception instead of a hang.
                    Assert.Equal(0, waiting.Receive(new byte[100]));
                }
                Assert.True(Phone.WaitFor(() => error != null));
                // The error message names the file that could not be read.
                Assert.Contains(Path.GetFileName(missing), error.errorMessage);
            }
            finally
            {
                receiver.Stop();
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
            // The listener blocks while it waits for connections, so it runs on a pool task that
            // the finally block waits on.
            Task listener = Task.Run(() => Receiver.wifiFileReceiver.StartNetworkInfoListener());
            try
            {
                // Sends this phone's own name to 127.0.0.1. The listener must record it with the
                // address the connection came from.
                Sender.sender.StartNetworkInfoSender("127.0.0.1");
                Assert.True(Phone.WaitFor(() => global.connected_devices.Any(d => d.DeviceName == global.MyDeviceName)));
                Assert.Equal("127.0.0.1", global.connected_devices.Single(d => d.DeviceName == global.MyDeviceName).DeviceIpAddress);

                // the size and the name and address coming in separate reads
                global.connected_devices.Clear();
                using (TcpClient phoneC = new TcpClient("127.0.0.1", 8910))
                {
                    byte[] info = Encoding.UTF8.GetBytes("Phone C:02:00:00:00:00:03:");
                    // Frames the message as the listener reads it: the payload's byte count as
                    // text, padded with 'X' to 12 bytes, then the payload. "Phone
                    // C:02:00:00:00:00:03:" is 26 bytes, so the prefix sent is "26XXXXXXXXXX".
                    phoneC.GetStream().Write(Encoding.UTF8.GetBytes(info.Length.ToString().PadRight(12, 'X')));
                    // The pause makes the prefix and the payload arrive as separate reads, so the
                    // listener has to keep reading until it has the full count.
                    Thread.Sleep(300);
                    phoneC.GetStream().Write(info);
                }
                // The payload carries no address, so the device must be stored with the
                // connection's source address, 127.0.0.1.
                Assert.True(Phone.WaitFor(() => global.connected_devices.Any(d => d.DeviceName == "Phone C" && d.DeviceIpAddress == "127.0.0.1")));
            }
            finally
            {
                // the listener ends at its next connection once the phone is no longer connected
                global.isConnected = false;
                // Each try opens and closes one connection so the listener gets that next
                // connection. A refused connection, once the listener has closed the port, is
                // ignored, and Wait(200) gives the task time to finish.
                Assert.True(Phone.WaitFor(() => { try { new TcpClient("127.0.0.1", 8910).Close(); } catch (SocketException) { } return listener.Wait(200); }));
                global.connected_devices.Clear();
            }
        }
    }
}
