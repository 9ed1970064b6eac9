/*
 * Runs TCP listeners that take in files and peer network announcements over a Wi-Fi Direct link.
 * StartListener puts StartFileReceiver on a pool task. That method binds port 8888 and hands each
 * accepted socket to a new thread running ReadDataFromClient, which reads a length-and-name
 * header, writes the payload into Global's target folder, reports progress through
 * WifiDirectService and replies "SUCCESS". StopReceiver sets fileReceiverAction to "STOP" and
 * connects to its own port over loopback, so the blocked Accept returns and the loop sees the
 * flag. StartNetworkInfoListener follows the same accept-and-thread pattern on port 8910, with
 * ReadNetworkDataFromClient parsing a colon-separated text message into Global's connected device
 * list.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;
using System.Text;
using Xamarin.Forms;
using InstaShare.Services;
using Android.Content;
using Android.Net.Wifi.P2p;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using InstaShare.Models;

namespace InstaShare.Droid.Service
{
    /// <summary>
    /// Every instance method works through the static wifiFileReceiver rather than this. Flags set
    /// on any instance therefore land on whichever Receiver was constructed last, and the listener
    /// loop, worker threads and StopReceiver all see the same fileReceiverAction and fileInTransit.
    /// </summary>
    public class Receiver : IWifiReceiver
    {

        /// <summary>
        /// Assigned by each constructor. It is the single meeting point between the accept loop,
        /// the per-connection threads and StopReceiver, which run on different threads.
        /// </summary>
        public static Receiver wifiFileReceiver;
        /// <summary>
        /// Set while a ReadDataFromClient thread is receiving, and cleared when a transfer
        /// completes, hits an exception or the first Receive finds nothing. StopReceiver reads it
        /// to decide whether to ask the user first. One field is shared by all connection threads,
        /// so any thread that finishes clears it for all of them.
        /// </summary>
        public bool fileInTransit = false;
        /// <summary>
        /// Holds "RUN" or "STOP". StartFileReceiver resets it to "RUN" and StopReceiver may set
        /// "STOP". The accept loop checks it after each Accept, and each transfer loop checks it
        /// before each Receive.
        /// </summary>
        public string fileReceiverAction;
        public StorageService storageService { get; set; }
        /// <summary>
        /// Raised with "Running" once the socket listens, and with "Stopped" when the accept loop
        /// exits or StopReceiver's loopback probe finds its socket already closed.
        /// </summary>
        public event EventHandler<ReceiverStateEventArgs> wifiReceiverStateChangedEvent;
        public event EventHandler<FileReceiverEventArgs> FileReceivingStatusChangedAction;
        public event EventHandler<InstaShare.Models.ErrorEventArgs> wifiReceiverActionErrorevent;

        public Receiver()
        {
            this.storageService = new StorageService();
            // A later construction replaces this reference, after which calls on an earlier
            // instance act on the newer one's flags.
            wifiFileReceiver = this;
        }

        /// <summary>
        /// Blocks its calling thread for as long as the listener lives, because Accept waits inside
        /// the loop; StartListener is what runs it off the caller's thread.
        /// </summary>
        public void StartFileReceiver()
        {
            Global global = Global.getInstance();

            if (!global.isConnected)
            {
                // When not yet connected, it calls global.wifi.isConnected, waits 3 seconds, and
                // gives up without binding if Global.isConnected is still false after that.
                global.wifi.isConnected();
                Thread.Sleep(3000);

                if (!global.isConnected)
                {
                    return;
                }
            }


            // Stops a second call from binding port 8888 again while a loop already owns it. The
            // flag is set only after Bind succeeds, so a Bind that throws leaves it false.
            if (global.isListenerStarted)
            {
                return;
            }

            // Clears a "STOP" left over from an earlier StopReceiver. Without this, the first
            // connection accepted after a restart would end the loop at once.
            wifiFileReceiver.fileReceiverAction = "RUN";
            int iMaxFileBuffer = 5 * 1024 * 1024;

            // Binding to IPAddress.Any lets both the remote peer and StopReceiver's loopback
            // connection reach this same listener.
            IPEndPoint ipep = new IPEndPoint(IPAddress.Any, 8888);
            Socket newsock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            newsock.Bind(ipep);
            global.isListenerStarted = true;
            // Backlog of 5 connections queued while the loop is busy starting a thread for the
            // previous one.
            int num_of_client = 5;
            newsock.Listen(num_of_client);
            Console.WriteLine("Waiting for new client connection");
            ReceiverStateEventArgs receiverStateEventArgs = new ReceiverStateEventArgs();
            receiverStateEventArgs.currentState = "Running";
            receiverStateEventArgs.lastState = "Unknown";
            receiverStateEventArgs.FileInTransit = false;
            receiverStateEventArgs.isWarning = false;
            wifiReceiverStateChangedEvent?.Invoke(this, receiverStateEventArgs);

            // Runs until a "STOP" is seen after an Accept or connection loss is noticed. Both
            // exits clear isListenerStarted before leaving.
            while (global.isListenerStarted)
            {
                // Block main thread until a connection request arrives  
                Socket client = newsock.Accept();
                // Accept blocks, so "STOP" is only noticed when some connection arrives.
                // StopReceiver supplies one over loopback, and it is closed here without being
                // read.
                if (wifiFileReceiver.fileReceiverAction == "STOP")
                {
                    client.Close();
                    global.isListenerStarted = false;
                    break;
                }

                // One thread per connection keeps a long transfer from holding up Accept. These
                // threads run alongside each other and share wifiFileReceiver's fields and the
                // target folder.
                Thread serverThread = new Thread(ReadDataFromClient);
                serverThread.Start(client);
                Console.WriteLine("File Receiver socket created waiting for 5 seconds");

                // Connection loss is checked only after an Accept, so once isConnected turns false
                // the loop ends on the next incoming connection, not immediately.
                if (!global.isConnected)
                {
                    global.isListenerStarted = false;
                    break;
                }

            }
            // Closing the listening socket frees port 8888. Since isListenerStarted is already
            // false on every exit path, a later StartFileReceiver can bind again.
            newsock.Close();
            ReceiverStateEventArgs receiverStateEventArgs1 = new ReceiverStateEventArgs();
            receiverStateEventArgs1.currentState = "Stopped";
            receiverStateEventArgs1.lastState = "Running";
            receiverStateEventArgs1.FileInTransit = false;
            receiverStateEventArgs1.isWarning = false;
            wifiReceiverStateChangedEvent?.Invoke(this, receiverStateEventArgs1);
        }

        /// <summary>
        /// Poll with 1000 microseconds in SelectRead returns true when data is readable or the peer
        /// has closed. Readable with zero bytes Available therefore means closed and gives false.
        /// Example: peer closed gives Poll true, Available 0, result false; 7 bytes waiting gives
        /// Poll true, Available 7, result true; idle open socket gives Poll false, result true.
        /// </summary>
        bool CheckSocketConnected(Socket s)
        {
            // This check is required because other wise after disconnect the Socket.Connected property
            // gives incorrect status, always shows connected
            bool part1 = s.Poll(1000, SelectMode.SelectRead);
            bool part2 = (s.Available == 0);
            if ((part1 && part2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns at once without waiting for the receiver; StartFileReceiver then blocks on a
        /// thread-pool thread.
        /// </summary>
        public void StartListener()
        {
            Task.Run(() => { wifiFileReceiver.StartFileReceiver();  });
        }

        /// <summary>
        /// Chooses between "STOP" and "RUN". If a file is in transit, it waits on the DisplayAlert
        /// result and answering "No" keeps "RUN". Only with "STOP" does it wake the listener over
        /// loopback.
        /// </summary>
        public void StopReceiver()
        {
            if (wifiFileReceiver.fileInTransit)
            {
                bool result = App.Current.MainPage.DisplayAlert("Warning", "Receiver has a File in transit. Please confirm if you still want to Stop Receiver", "Yes", "No").Result;
                if (result)
                {
                    wifiFileReceiver.fileReceiverAction = "STOP";
                }
                else
                {
                    wifiFileReceiver.fileReceiverAction = "RUN";
                }
            }
            else
            {
                wifiFileReceiver.fileReceiverAction = "STOP";
            }

            if (wifiFileReceiver.fileReceiverAction == "STOP")
            {
                try
                {
                    // This loopback connection only wakes the Accept in StartFileReceiver so it
                    // can read "STOP". If nothing is listening on 8888, Connect throws and the
                    // empty catch swallows it, so stopping an idle receiver raises no event here.
                    IPEndPoint ipep = new IPEndPoint(IPAddress.Loopback, 8888);
                    Socket newsock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    newsock.Connect(ipep);
                    // If the listener has already closed this connection when the 1 ms poll runs,
                    // "Stopped" is raised here. StartFileReceiver raises its own "Stopped" when
                    // its loop exits, so subscribers can get it from both places.
                    if (!CheckSocketConnected(newsock))
                    {
                        ReceiverStateEventArgs receiverStateEventArgs = new ReceiverStateEventArgs();
                        receiverStateEventArgs.currentState = "Stopped";
                        receiverStateEventArgs.lastState = "Running";
                        receiverStateEventArgs.FileInTransit = false;
                        receiverStateEventArgs.isWarning = false;
                        wifiReceiverStateChangedEvent?.Invoke(this, receiverStateEventArgs);
                    }
                    newsock.Close();
                }
                catch (Exception)
                {
                }
            }


        }

        /// <summary>
        /// Expects one file per connection. The first Receive must hold an Int32 file length at
        /// bytes 0-3, an Int32 name length at 4-7, the UTF-8 name, then the first file bytes. A
        /// bare 3-byte "END" closes the connection without creating a file.
        /// </summary>
        private void ReadDataFromClient(object clientObject)
        {
            Socket client = null;
            BinaryWriter bw = null;
            string fileName = "";
            string lastState = "";
            string currentState = "";
            // 5 * 1024 * 1024 = 5,242,880 bytes allocated per connection thread, so any single
            // Receive returns at most that many bytes.
            int iMaxFileBuffer = 5 * 1024 * 1024;
            string targetPath = "";
            try
            {
                client = (Socket)clientObject;
                bool bConnected = true;

                Console.WriteLine("New connection estublished. Socket {0}", client.GetHashCode());
                int iReceived;
                int iByteOffset;
                int iFileLength;
                byte[] file_data = new Byte[iMaxFileBuffer];
                // Set before the first Receive so a StopReceiver during a slow start still prompts
                // the user.
                wifiFileReceiver.fileInTransit = true;
                currentState = "Data Receiving";
                iReceived = client.Receive(file_data);
                // Zero bytes means the peer closed without sending anything; no file is created.
                if (iReceived == 0)
                {
                    client.Close();
                    wifiFileReceiver.fileInTransit = false;
                    return;
                }
                // Only a 3-byte read that decodes to "END" is treated as a control message. Any
                // other 3-byte read falls through to header parsing.
                if (iReceived == 3)
                {
                    string strData = Encoding.ASCII.GetString(file_data);
                    if (strData.Substring(0, iReceived) == "END")
                    {
                        client.Close();
                        wifiFileReceiver.fileInTransit = false;
                        return;
                    }
                }
                // BitConverter reads in the platform's byte order. On a little-endian device,
                // bytes 00 10 00 00 give 4096.
                iFileLength = BitConverter.ToInt32(file_data, 0);
                int iFileNameLen = BitConverter.ToInt32(file_data, 4);

                // Path.GetFileName keeps only the last segment of the sent name, so
                // "dir/photo.jpg" is saved as "photo.jpg" directly in targetPath. A name length
                // reaching past the received bytes makes GetString throw, which the general catch
                // reports as "Aborted".
                fileName = Path.GetFileName(Encoding.UTF8.GetString(file_data, 8, iFileNameLen));
                int iByteReceived;
                // Example: a name length of 9 and a first Receive of 1500 bytes give an offset of
                // 17, with 1483 file bytes already in hand.
                iByteOffset = 8 + iFileNameLen;
                iByteReceived = iReceived - iByteOffset;
                
                Global global = Global.getInstance();
                targetPath = global.Target_file_path;
                // The old copy is deleted because FileMode.OpenOrCreate does not truncate. Without
                // this, a shorter new file would keep the tail of a longer old one.
                if (File.Exists(Path.Combine(targetPath, fileName)))
                {
                    File.Delete(Path.Combine(targetPath, fileName));
                }

                bw = new BinaryWriter(File.Open(Path.Combine(targetPath, fileName), FileMode.OpenOrCreate));
                bw.Write(file_data, iByteOffset, iByteReceived);
                FileReceiverEventArgs fileReceiverEventArgs1 = new FileReceiverEventArgs();
                fileReceiverEventArgs1.file_name = fileName;
                fileReceiverEventArgs1.bytes_transferred = iByteReceived;
                fileReceiverEventArgs1.isReceiving = true;
                fileReceiverEventArgs1.fileReceivingState = "InProgress";
                // Progress is a 0-1 fraction, for example 1483 / 4096 ≈ 0.362. A header length of
                // 0 makes this float division give NaN or Infinity rather than throw.
                fileReceiverEventArgs1.progressValue = ((float)iByteReceived / iFileLength);
                WifiDirectService.wifiDirectService.RefreshReceivingProgressbar(fileReceiverEventArgs1);

                while (iByteReceived < iFileLength)
                {
                    // "STOP" is checked before each Receive. The partial file is closed and
                    // deleted and the socket closed, returning with no final progress event.
                    if (wifiFileReceiver.fileReceiverAction == "STOP")
                    {
                        bw.Close();
                        File.Delete(Path.Combine(targetPath, fileName));
                        client.Close();
                        return;
                    }

                    wifiFileReceiver.fileInTransit = true;
                    iReceived = client.Receive(file_data);
                    // Throwing ConnectionReset routes this case through the SocketException
                    // handler, which closes the writer and socket and reports "Aborted".
                    if (iReceived == 0)
                    {
                        // the sender has gone before the whole file arrived
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    bw.Write(file_data, 0, iReceived);
                    iByteReceived = iByteReceived + iReceived;
                    Console.WriteLine("Data received {0}", iByteReceived);
                    FileReceiverEventArgs fileReceiverEventArgs = new FileReceiverEventArgs();
                    fileReceiverEventArgs.file_name = fileName;
                    fileReceiverEventArgs.bytes_transferred = iByteReceived;
                    fileReceiverEventArgs.isReceiving = true;
                    fileReceiverEventArgs.fileReceivingState = "InProgress";
                    fileReceiverEventArgs.progressValue = ((float)iByteReceived / iFileLength);
                    WifiDirectService.wifiDirectService.RefreshReceivingProgressbar(fileReceiverEventArgs);
                }


                // The writer is closed before "SUCCESS" is sent, so the file is fully flushed to
                // disk by the time the sender gets the reply.
                bw.Close();

                Console.WriteLine("Client data sending completed.\n\n");
                currentState = "Data Receiving Completed";

                // The reply is 7 ASCII bytes, "SUCCESS", sent only after the byte count reaches
                // the header's file length.
                byte[] buff = Encoding.ASCII.GetBytes("SUCCESS");
                client.Send(buff);
                client.Close();
                wifiFileReceiver.fileInTransit = false;
                // The final event has isReceiving false and state "Completed", which closes out
                // the progress reporting started by the "InProgress" events.
                FileReceiverEventArgs fileReceiverEventArgs2 = new FileReceiverEventArgs();
                fileReceiverEventArgs2.file_name = fileName;
                fileReceiverEventArgs2.bytes_transferred = iByteReceived;
                fileReceiverEventArgs2.isReceiving = false;
                fileReceiverEventArgs2.fileReceivingState = "Completed";
                fileReceiverEventArgs2.progressValue = ((float)iByteReceived / iFileLength);
                WifiDirectService.wifiDirectService.RefreshReceivingProgressbar(fileReceiverEventArgs2);

            }
            catch (SocketException ex)
            {
                // Closes the writer and socket. Unlike the "STOP" path, the partly written file is
                // not deleted and stays in targetPath.
                if (bw != null)
                    bw.Close();
                Console.WriteLine(ex.Message);
                if (client != null)
                    client.Close();
                // Turns the error code into readable text in lastState. Any code not listed gets
                // the default message.
                switch (ex.SocketErrorCode)
                {

                    case SocketError.AccessDenied:
                        {
                            lastState = "Access Denied by server end.";
                            break;
                        }
                    case SocketError.AddressAlreadyInUse:
                        {
                            lastState = "Address Already In Use.";
                            break;
                        }
                    case SocketError.AddressNotAvailable:
                        {
                            lastState = "Address Not Available.";
                            break;
                        }
                    case SocketError.ConnectionAborted:
                        {
                            lastState = "Connection aborted by server.";
                            break;
                        }
                    case SocketError.ConnectionRefused:
                        {
                            lastState = "Connection refused by server.";
                            break;
                        }
                    case SocketError.ConnectionReset:
                        {
                            lastState = "Connection Reset.";
                            break;
                        }
                    case SocketError.DestinationAddressRequired:
                        {
                            lastState = "Destination Address Required.";
                            break;
                        }
                    case SocketError.Disconnecting:
                        {
                            lastState = "Disconnecting.";
                            break;
                        }
                    case SocketError.HostDown:
                        {
                            lastState = "Target Host is Down.";
                            break;
                        }
                    case SocketError.HostNotFound:
                        {
                            lastState = "Target Host Not Found.";
                            break;
                        }
                    case SocketError.HostUnreachable:
                        {
                            lastState = "Target Host Unreachable.";
                            break;
                        }
                    case SocketError.InProgress:
                        {
                            lastState = "In Progress.";
                            break;
                        }
                    case SocketError.Interrupted:
                        {
                            lastState = "Interrupted.";
                            break;
                        }
                    case SocketError.InvalidArgument:
                        {
                            lastState = "Invalid Argument.";
                            break;
                        }
                    case SocketError.NetworkDown:
                        {
                            lastState = "Network Down.";
                            break;
                        }
                    case SocketError.NetworkReset:
                        {
                            lastState = "Network Reset.";
                            break;
                        }
                    case SocketError.NetworkUnreachable:
                        {
                            lastState = "Network Unreachable.";
                            break;
                        }
                    case SocketError.NoBufferSpaceAvailable:
                        {
                            lastState = "No Buffer Space Available.";
                            break;
                        }
                    case SocketError.NoData:
                        {
                            lastState = "No Data.";
                            break;
                        }
                    case SocketError.NotConnected:
                        {
                            lastState = "Not Connected.";
                            break;
                        }
                    case SocketError.NotInitialized:
                        {
                            lastState = "Not Initialized.";
                            break;
                        }
                    case SocketError.NotSocket:
                        {
                            lastState = "Not Socket.";
                            break;
                        }
                    case SocketError.OperationAborted:
                        {
                            lastState = "Operation Aborted.";
                            break;
                        }
                    case SocketError.Shutdown:
                        {
                            lastState = "Socket already Shutdown.";
                            break;
                        }
                    case SocketError.TooManyOpenSockets:
                        {
                            lastState = "Too Many Open Sockets.";
                            break;
                        }
                    case SocketError.TryAgain:
                        {
                            lastState = "Too Many Open Sockets.";
                            break;
                        }
                    default:
                        {
                            lastState = "Have some unknown problem in Socket.";
                            break;
                        }
                }
                // The "Aborted" event leaves bytes_transferred and progressValue at the
                // FileReceiverEventArgs defaults, because only the name and state are set.
                wifiFileReceiver.fileInTransit = false;
                FileReceiverEventArgs fileReceiverEventArgs3 = new FileReceiverEventArgs();
                fileReceiverEventArgs3.file_name = fileName;
                fileReceiverEventArgs3.isReceiving = false;
                fileReceiverEventArgs3.fileReceivingState = "Aborted";
                WifiDirectService.wifiDirectService.RefreshReceivingProgressbar(fileReceiverEventArgs3);
            }
            catch (Exception)
            {
                // Any other exception, such as a file I/O error or a header length outside the
                // buffer, ends the transfer the same way but is not logged.
                if (bw != null)
                    bw.Close();
                if (client != null)
                    client.Close();
                wifiFileReceiver.fileInTransit = false;
                FileReceiverEventArgs fileReceiverEventArgs4 = new FileReceiverEventArgs();
                fileReceiverEventArgs4.file_name = fileName;
                fileReceiverEventArgs4.isReceiving = false;
                fileReceiverEventArgs4.fileReceivingState = "Aborted";
                WifiDirectService.wifiDirectService.RefreshReceivingProgressbar(fileReceiverEventArgs4);
            }
        }
        
        
        /// <summary>
        /// Expects a 12-byte UTF-8 header that gives the decimal payload length before its first
        /// 'X', then that many payload bytes. The payload is text split on ':': field 0 is a name,
        /// field 1 a MAC, field 2 an IP. The result updates Global instead of writing a file.
        /// </summary>
        private void ReadNetworkDataFromClient(object clientObject)
        {
            Socket client = null;
            BinaryWriter bw = null;
            string fileName = "";
            string lastState = "";
            string currentState = "";
            // The first Receive takes at most 1024 bytes. Any payload bytes beyond that are read
            // straight into Data by the loop below.
            int iMaxFileBuffer = 1024;
            string targetPath = "";
            try
            {
                client = (Socket)clientObject;
                bool bConnected = true;
                Console.WriteLine("New connection estublished. Socket {0}", client.GetHashCode());

                byte[] file_data = new Byte[iMaxFileBuffer];

                // For other devices, the IP stored is the socket's remote address rather than a
                // field from the message.
                var ep = (System.Net.IPEndPoint)client.RemoteEndPoint;
                var senderIpAddress = ep.Address.ToString();

                int iReceived = client.Receive(file_data);
                if (iReceived == 0)
                {
                    client.Close();
                    return;
                }
                // The same bare "END" control message as the file receiver: the connection is
                // closed with no change to Global.
                if (iReceived == 3)
                {
                    string strData = Encoding.ASCII.GetString(file_data);
                    if (strData.Substring(0, iReceived) == "END")
                    {
                        client.Close();
                        return;
                    }
                }

                int TotalReceived = 0;
                byte[] Data;
                string Received = string.Empty;

                byte[] header_size = new byte[12];
                // The first Receive must have delivered at least the 12 header bytes. The bytes
                // after the header, up to FileLength, are the start of the payload.
                System.Array.Copy(file_data, 0, header_size, 0, 12);

                var headerString = Encoding.UTF8.GetString(header_size);
                // Example: header "57XXXXXXXXXX" gives 57. With no 'X', IndexOf returns -1 and
                // Remove throws; a non-numeric prefix makes Convert throw. Both land in the
                // general catch.
                int FileLength =  Convert.ToInt32(headerString.Remove(headerString.IndexOf('X')));
                // Example: a 1024-byte first read with FileLength 57 copies 57 bytes and ignores
                // the rest. With FileLength 2000 it copies 1012 bytes and the loop fetches the
                // other 988.
                int ReceiveCount = Math.Min(iReceived - 12, FileLength);
                Data = new byte[FileLength];
                System.Array.Copy(file_data, 12, Data, 0, ReceiveCount);
                TotalReceived = ReceiveCount;
                while (TotalReceived < FileLength)
                {
                    // Receives straight into Data at TotalReceived and asks only for the bytes
                    // still missing, so it never writes past FileLength.
                    ReceiveCount = client.Receive(Data, TotalReceived, FileLength - TotalReceived, SocketFlags.None);
                    // A peer closing before the full payload arrives drops the message silently,
                    // with no change to Global.
                    if (ReceiveCount == 0)
                    {
                        client.Close();
                        return;
                    }
                    TotalReceived += ReceiveCount;
                    Console.WriteLine("Bytes received = " + TotalReceived + " out of " + FileLength);
                }
                Received = Encoding.UTF8.GetString(Data, 0, FileLength);

                client.Close();

                Global myGlobal = Global.getInstance();

                bool isClientFound = false;

                // Fewer than two fields make the [1] read throw into the general catch. Field [2]
                // is read only on the own-MAC branch, so a two-field message is enough for another
                // device.
                string[] macDetails = Received.Split(':');
                string clientMac = macDetails[1];
                string clientName = macDetails[0];
                // A message carrying this device's own MAC only sets MyIpAddress from field 2 and
                // leaves the device list untouched.
                if (clientMac == myGlobal.MyMacAddress)
                {
                    myGlobal.MyIpAddress = macDetails[2];
                }
                else
                {
                    int index = 0;
                    // Matches on MAC or name and stops at the first match. It fills only an empty
                    // IP (from the socket) and an empty name (from the message, or the scan list
                    // when the message name is empty).
                    foreach (WifiDirectDevice device in myGlobal.connected_devices)
                    {
                        if (device.DeviceMacAddress == clientMac || device.DeviceName == clientName)
                        {
                            if (string.IsNullOrEmpty(device.DeviceIpAddress))
                            {



                                myGlobal.connected_devices[index].DeviceIpAddress = senderIpAddress;
                            }
                            if (string.IsNullOrEmpty(device.DeviceName))
                            {
                                if (string.IsNullOrEmpty(clientName))
                                {
                                    // If several scanned entries share the MAC, the last one's
                                    // name is kept.
                                    foreach (WifiDirectDevice scannedDevice in myGlobal.scanned_devices)
                                    {
                                        if (scannedDevice.DeviceMacAddress == clientMac)
                                        {
                                            myGlobal.connected_devices[index].DeviceName = scannedDevice.DeviceName;
                                        }
                                    }
                                }
                                else
                                    myGlobal.connected_devices[index].DeviceName = clientName;
                            }
                            
                            isClientFound = true;
                            break;
                        }
                        index++;
                    }
                    // A new entry is appended and ConnectedDeviceListUpdatedTimestamp refreshed.
                    // Only when this device is the group owner does it start a Sender broadcast,
                    // and only for a newly added device, not when an existing entry is updated.
                    if (!isClientFound)
                    {
                        WifiDirectDevice deviceInfo = new WifiDirectDevice();
                        // With both a name and a sender address, both are used directly. Otherwise
                        // the name is looked up in scanned_devices by MAC and stays unset if none
                        // matches.
                        if (!string.IsNullOrEmpty(macDetails[0]) && !string.IsNullOrEmpty(senderIpAddress))
                        {
                            deviceInfo.DeviceName = macDetails[0];
                            deviceInfo.DeviceIpAddress = senderIpAddress;
                            deviceInfo.DeviceMacAddress = clientMac;
                        }
                        else
                        {
                            foreach (WifiDirectDevice scannedDevice in myGlobal.scanned_devices)
                            {
                                if (scannedDevice.DeviceMacAddress == clientMac)
                                {
                                    deviceInfo.DeviceName = scannedDevice.DeviceName;
                                }
                            }
                            deviceInfo.DeviceMacAddress = clientMac;
                            deviceInfo.DeviceIpAddress = senderIpAddress;
                        }
                        myGlobal.connected_devices.Add(deviceInfo);
                        myGlobal.ConnectedDeviceListUpdatedTimestamp = DateTime.Now;

                        if (myGlobal.isOwner)
                        {
                            Sender wifiSender = new Sender();
                            Task.Run(() => { wifiSender.StartNetworkInfoBrodcaster(); });
                        }
                    }
                }
            }
            catch (SocketException ex)
            {
                // Closes the socket and maps the error code to text in lastState. No event is
                // raised and Global is left unchanged.
                if (bw != null)
                    bw.Close();
                Console.WriteLine(ex.Message);
                if (client != null)
                    client.Close();
                switch (ex.SocketErrorCode)
                {

                    case SocketError.AccessDenied:
                        {
                            lastState = "Access Denied by server end.";
                            break;
                        }
                    case SocketError.AddressAlreadyInUse:
                        {
                            lastState = "Address Already In Use.";
                            break;
                        }
                    case SocketError.AddressNotAvailable:
                        {
                            lastState = "Address Not Available.";
                            break;
                        }
                    case SocketError.ConnectionAborted:
                        {
                            lastState = "Connection aborted by server.";
                            break;
                        }
                    case SocketError.ConnectionRefused:
                        {
                            lastState = "Connection refused by server.";
                            break;
                        }
                    case SocketError.ConnectionReset:
                        {
                            lastState = "Connection Reset.";
                            break;
                        }
                    case SocketError.DestinationAddressRequired:
                        {
                            lastState = "Destination Address Required.";
                            break;
                        }
                    case SocketError.Disconnecting:
                        {
                            lastState = "Disconnecting.";
                            break;
                        }
                    case SocketError.HostDown:
                        {
                            lastState = "Target Host is Down.";
                            break;
                        }
                    case SocketError.HostNotFound:
                        {
                            lastState = "Target Host Not Found.";
                            break;
                        }
                    case SocketError.HostUnreachable:
                        {
                            lastState = "Target Host Unreachable.";
                            break;
                        }
                    case SocketError.InProgress:
                        {
                            lastState = "In Progress.";
                            break;
                        }
                    case SocketError.Interrupted:
                        {
                            lastState = "Interrupted.";
                            break;
                        }
                    case SocketError.InvalidArgument:
                        {
                            lastState = "Invalid Argument.";
                            break;
                        }
                    case SocketError.NetworkDown:
                        {
                            lastState = "Network Down.";
                            break;
                        }
                    case SocketError.NetworkReset:
                        {
                            lastState = "Network Reset.";
                            break;
                        }
                    case SocketError.NetworkUnreachable:
                        {
                            lastState = "Network Unreachable.";
                            break;
                        }
                    case SocketError.NoBufferSpaceAvailable:
                        {
                            lastState = "No Buffer Space Available.";
                            break;
                        }
                    case SocketError.NoData:
                        {
                            lastState = "No Data.";
                            break;
                        }
                    case SocketError.NotConnected:
                        {
                            lastState = "Not Connected.";
                            break;
                        }
                    case SocketError.NotInitialized:
                        {
                            lastState = "Not Initialized.";
                            break;
                        }
                    case SocketError.NotSocket:
                        {
                            lastState = "Not Socket.";
                            break;
                        }
                    case SocketError.OperationAborted:
                        {
                            lastState = "Operation Aborted.";
                            break;
                        }
                    case SocketError.Shutdown:
                        {
                            lastState = "Socket already Shutdown.";
                            break;
                        }
                    case SocketError.TooManyOpenSockets:
                        {
                            lastState = "Too Many Open Sockets.";
                            break;
                        }
                    case SocketError.TryAgain:
                        {
                            lastState = "Too Many Open Sockets.";
                            break;
                        }
                    default:
                        {
                            lastState = "Have some unknown problem in Socket.";
                            break;
                        }
                }
            }
            catch (Exception)
            {
                // Parsing failures, such as a missing 'X' or too few ':' fields, end this
                // connection's thread here with no change to Global.
                if (bw != null)
                    bw.Close();
            }
        }

        /// <summary>
        /// Runs the same bind-listen-accept loop as StartFileReceiver, but on port 8910. It has no
        /// "STOP" flag and raises no state events; the loop ends only after isConnected turns false
        /// and another connection arrives.
        /// </summary>
        public void StartNetworkInfoListener()
        {
            Global global = Global.getInstance();

            if (!global.isConnected)
            {
                global.wifi.isConnected();
                Thread.Sleep(3000);

                if (!global.isConnected)
                {
                    return;
                }
            }
            if (global.isNetInfoListenerStarted)
            {
                return;
            }

            IPEndPoint ipep = new IPEndPoint(IPAddress.Any, 8910);
            Socket newsock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            newsock.Bind(ipep);
            // Set only after Bind succeeds, so the guard above keeps a second call from binding
            // 8910 again while this loop runs.
            global.isNetInfoListenerStarted = true;
            int num_of_client = 5;
            newsock.Listen(num_of_client);
            Console.WriteLine("Waiting for new client connection");

            while (global.isNetInfoListenerStarted)
            {
                // Block main thread until a connection request arrives  
                Socket client = newsock.Accept();

                // Each announcement is parsed on its own thread, so several threads may update
                // Global.connected_devices at once.
                Thread serverThread = new Thread(ReadNetworkDataFromClient);
                serverThread.Start(client);
                Console.WriteLine("File Receiver socket created waiting for 5 seconds");

                if (!global.isConnected)
                {
                    global.isNetInfoListenerStarted = false;
                    break;
                }

            }
            newsock.Close();
        }


        /// <summary>
        /// Handles announcements on port 8910 inline on the calling thread through TcpListener
        /// instead of per-connection threads. If Start throws, the flag stays false, and each
        /// pass's Pending call throws into the inner catch until isConnected turns false.
        /// </summary>
        public void StartNetworkInfoListenerold()
        {
            Global global = Global.getInstance();

            if (global.isNetInfoListenerStarted)
            {
                return;
            }

            int iMaxFileBuffer = 1024;

            TcpListener listener = null;
            try
            {
                listener = new TcpListener(8910);
                listener.Start();
                global.isNetInfoListenerStarted = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            byte[] file_data = new Byte[iMaxFileBuffer];
            // Pending does not block, so each pass either handles one waiting connection in full
            // or just rechecks isConnected.
            while (true)
            {
                Socket s = null;
                NetworkStream networkStream = null;
                string currentState = string.Empty;

                try
                {
                    string lastState = "Accept the Incoming File ";
                    string incomingState = "Incoming Connection";

                    if (listener.Pending())
                    {
                        s = listener.AcceptSocket();
                        networkStream = new NetworkStream(s);
                        var remoteSenderIp = ((System.Net.IPEndPoint)s.RemoteEndPoint).Address.ToString();
                        Console.WriteLine("The client is from IP address: " + ((System.Net.IPEndPoint)s.RemoteEndPoint).Address.ToString());
                        Console.Write("The client uses local port: " + ((IPEndPoint)s.RemoteEndPoint).Port.ToString());
                        currentState = "Connected to a client\n";
                        int TotalReceived = 0;
                        string Received = string.Empty;

                        byte[] header_size = new byte[12];
                        networkStream.Read(header_size, 0, 12);
                        string headerString = Encoding.UTF8.GetString(header_size);
                        int FileLength = Convert.ToInt32(headerString.Remove(headerString.IndexOf('X')));
                        int ReceiveCount = FileLength;
                        while (TotalReceived < FileLength)
                        {
                            // ReceiveCount stays at FileLength throughout. A FileLength under
                            // 1024, say 57, reads up to 57 bytes at a time; 3000 reads in
                            // 1024-byte chunks. A Read of 0 ends the loop with whatever text has
                            // arrived.
                            if (file_data.Length > ReceiveCount)
                            {
                                int bytesRead = networkStream.Read(file_data, 0, ReceiveCount);
                                if (bytesRead == 0) break;
                                Received += Encoding.UTF8.GetString(file_data, 0, bytesRead);
                                TotalReceived += bytesRead;
                            }
                            else
                            {
                                int bytesRead = networkStream.Read(file_data, 0, file_data.Length);
                                if (bytesRead == 0) break;
                                Received += Encoding.UTF8.GetString(file_data, 0, bytesRead);
                                TotalReceived += bytesRead;
                            }
                            Console.WriteLine("Bytes received = " + TotalReceived.ToString() + " out of " + FileLength.ToString());
                        }
                        bool isClientFound = false;
                        // Uses the same colon-separated fields as ReadNetworkDataFromClient, with
                        // [0] as name, [1] as MAC and [2] as IP.
                        string[] macDetails = Received.Split(':');
                        string clientMac = macDetails[1];
                        string clientName = macDetails[0];
                        if (clientMac == global.MyMacAddress)
                        {
                            global.MyIpAddress = macDetails[2];
                        }
                        else
                        {

                            int index = 0;
                            // There is no break, so unlike ReadNetworkDataFromClient every entry
                            // matching by MAC or name is updated.
                            foreach (WifiDirectDevice device in global.connected_devices)
                            {
                                if (device.DeviceMacAddress == clientMac || device.DeviceName == clientName)
                                {
                                    if (string.IsNullOrEmpty(device.DeviceIpAddress))
                                    {
                                        global.connected_devices[index].DeviceIpAddress = remoteSenderIp;
                                    }
                                    if (string.IsNullOrEmpty(device.DeviceName))
                                    {
                                        if (string.IsNullOrEmpty(clientName))
                                        {
                                            foreach (WifiDirectDevice scannedDevice in global.scanned_devices)
                                            {
                                                if (scannedDevice.DeviceMacAddress == clientMac)
                                                {
                                                    global.connected_devices[index].DeviceName = scannedDevice.DeviceName;
                                                }
                                            }
                                        }
                                        else
                                            global.connected_devices[index].DeviceName = clientName;
                                    }
                                    isClientFound = true;
                                }
                                index++;
                            }
                            if (!isClientFound)
                            {
                                WifiDirectDevice deviceInfo = new WifiDirectDevice();
                                // This branch tests field [2] rather than the socket address, yet
                                // still stores the socket address as the IP.
                                if (!string.IsNullOrEmpty(macDetails[0]) && !string.IsNullOrEmpty(macDetails[2]))
                                {
                                    deviceInfo.DeviceName = macDetails[0];
                                    deviceInfo.DeviceIpAddress = remoteSenderIp;
                                    deviceInfo.DeviceMacAddress = clientMac;
                                }
                                else
                                {
                                    foreach (WifiDirectDevice scannedDevice in global.scanned_devices)
                                    {
                                        if (scannedDevice.DeviceMacAddress == clientMac)
                                        {
                                            deviceInfo.DeviceName = scannedDevice.DeviceName;
                                        }
                                    }
                                    deviceInfo.DeviceMacAddress = clientMac;
                                    deviceInfo.DeviceIpAddress = remoteSenderIp;
                                }
                                global.connected_devices.Add(deviceInfo);
                                global.ConnectedDeviceListUpdatedTimestamp = DateTime.Now;
                                if (global.isOwner)
                                {
                                    Sender wifiSender = new Sender();
                                    Task.Run(() => { wifiSender.StartNetworkInfoBrodcaster(); });
                                }
                            }
                        }

                        networkStream.Close();
                        s.Close();
                        // As owner, it also calls Sender.sender.StartNetworkInfoBrodcaster
                        // synchronously on this thread after every handled message, in addition to
                        // the task started for a new device.
                        if (global.isOwner)
                        {
                            Sender.sender.StartNetworkInfoBrodcaster();
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    if (networkStream != null)
                        networkStream.Close();
                    if (s != null)
                        s.Close();
                }
                // Checked on every pass, including passes with no pending connection, so this loop
                // can end without a new connection arriving, unlike StartNetworkInfoListener.
                if (!global.isConnected)
                {
                    global.isNetInfoListenerStarted = false;
                    return;
                }
                Console.WriteLine("NetworkInfo Listener created waiting for 5 seconds");

            }
        }

    }
}
