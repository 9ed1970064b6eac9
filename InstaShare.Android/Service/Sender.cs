/*
 * Sends data from this device to peers over TCP on the Wi-Fi Direct network: short "name:MAC:IP"
 * text records to port 8910 and the selected media files to port 8888. Each public method first
 * reads the shared Global instance and gives the connection one second to come up, returning
 * silently if v_global.isConnected stays false. The info records are framed with a 12-byte ASCII
 * length header, while files use a binary header of two 4-byte lengths plus the file name.
 * Progress goes to WifiDirectService.wifiDirectService, and failures are raised through
 * wifiDirectActionErrorevent on the static Sender.sender instance. The Old variants use TcpClient
 * and only write errors to the console.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using InstaShare.Droid.Service;

namespace InstaShare.Droid.Service
{
    public class Sender : InstaShare.Services.IWifiSender
    {
        
        /// <summary>
        /// Re-read from Global.getInstance() at the start of each method. It holds the connection
        /// flag, this device's cached name and MAC, the connected peer list, the selected media and
        /// the chosen receiver.
        /// </summary>
        public InstaShare.Models.Global  v_global;

        /// <summary>
        /// Set by the constructor to the most recently built Sender. Error events are raised on
        /// this instance rather than on `this`, so handlers must be attached to the latest Sender.
        /// Methods that declare a local Socket named sender reach this field as Sender.sender.
        /// </summary>
        public static Sender sender;
        /// <summary>
        /// Carries the title "Error", a message and the single "Ok" action for each reported
        /// failure. It is raised with ?.Invoke, so nothing happens when no handler is attached.
        /// </summary>
        public event EventHandler<InstaShare.Models.ErrorEventArgs> wifiDirectActionErrorevent;

        public Sender()
        {
            sender = this;
        }

        /// <summary>
        /// Sends this device's own name and MAC to the server at IP_Address using TcpClient. Any
        /// exception, including a failed connect, is only written to the console. The finally block
        /// closes whichever of the stream and the client were created.
        /// </summary>
        public void StartNetworkInfoSenderOld(string IP_Address)
        {
            v_global = InstaShare.Models.Global.getInstance();

            // When the shared flag reads disconnected, wifi.isConnected() is called and the thread
            // sleeps one second so the flag can be updated. If the flag is still false, the method
            // returns with nothing sent and no error event.
            if (!v_global.isConnected)
            {
                v_global.wifi.isConnected();
                System.Threading.Thread.Sleep(1000);
                if (!v_global.isConnected) { return; }
            }

            byte[] clientData = null;
            TcpClient client = null;
            NetworkStream netstream = null;

            int ChunkSize = 1024;
            string ServerIPAddress = IP_Address;

            string NetworkDeviceName = string.Empty;
            string NetworkDeviceMacAddress = string.Empty;
            // The cached values in Global are preferred; the broadcast receiver fills them when
            // this device's P2P details change. The wifi getters are queried only when a cache is
            // empty.
            if (string.IsNullOrEmpty(v_global.MyDeviceName))
            {
                NetworkDeviceName = v_global.wifi.getMyDeviceName();
            }
            else
            {
                NetworkDeviceName = v_global.MyDeviceName;
            }

            if (string.IsNullOrEmpty(v_global.MyMacAddress))
            {
                NetworkDeviceMacAddress = v_global.wifi.getMacAddress();
            }
            else
            {
                NetworkDeviceMacAddress = v_global.MyMacAddress;
            }

            try
            {
                // The TcpClient(host, port) constructor connects immediately, so an unreachable
                // server throws here before any stream exists and goes straight to the catch.
                client = new TcpClient(ServerIPAddress, 8910);
                netstream = client.GetStream();
                Console.WriteLine("Client Connected to server");

                //send data to server
                string data = NetworkDeviceName + ":" + NetworkDeviceMacAddress + ":" + string.Empty;

                // Frame: the payload's UTF-8 byte count is written as decimal text and
                // right-padded with 'X' to 12 characters, then the payload follows. Example:
                // "dev1:m1:" is 8 bytes, so the header is "8XXXXXXXXXXX" and 20 bytes go out. An
                // int has at most 10 digits, so the header is always exactly 12 bytes. The third
                // field is empty in the own-identity message.
                byte[] clientSendData = Encoding.UTF8.GetBytes(data);
                byte[] clientSendDataSize = Encoding.UTF8.GetBytes(clientSendData.Length.ToString().PadRight(12, 'X'));

                // Header and payload go out as two writes on one stream, so the receiver sees them
                // as one contiguous run of bytes.
                netstream.Write(clientSendDataSize, 0, clientSendDataSize.Length);
                netstream.Write(clientSendData, 0, clientSendData.Length);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                netstream?.Close();
                client?.Close();
            }

        }

        /// <summary>
        /// Socket-based version of the own-identity send to ServerIpAddress on port 8910. A failed
        /// connect raises a fixed "receiver not ready" error, and socket errors during the send are
        /// turned into readable messages. The framing matches StartNetworkInfoSenderOld, but header
        /// and payload leave in a single Send.
        /// </summary>
        public void StartNetworkInfoSender(string ServerIpAddress)
        {
            v_global = InstaShare.Models.Global.getInstance();

            if (!v_global.isConnected)
            {
                v_global.wifi.isConnected();
                System.Threading.Thread.Sleep(1000);
                if (!v_global.isConnected) { return; }
            }

            // This one-second pause runs on every call, even when already connected, before any
            // connect is attempted.
            System.Threading.Thread.Sleep(1000);
            // This local shadows the static Sender.sender field, which is why the error events
            // below use the qualified name.
            Socket sender = null;
            int ChunkSize = 1024;
            string StatusMessage = "";
            string ErrorTitle = "";

            BinaryReader reader = null;

            try
            {
                // IPAddress.Parse throws FormatException for a malformed address. Only
                // SocketException is caught below, so that exception propagates to the caller.
                IPEndPoint remoteEndPoint = new IPEndPoint(System.Net.IPAddress.Parse(ServerIpAddress), 8910);
                // Create a TCP/IP socket.
                try
                {
                    // The socket is IPv4 (InterNetwork), so Connect succeeds only for an IPv4
                    // address.
                    sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    sender.Connect(remoteEndPoint);
                }
                catch (Exception e)
                {
                    // Connect failures of any exception type end here. The socket is closed, one
                    // error event is raised and the method returns without retrying.
                    if (sender != null) { sender.Close(); }
                    Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                    args.errorTitle = "Error";
                    args.errorMessage = "Network Info Receiver is not ready. Please ask your owner to check.";
                    args.errorActionOptions = new string[] { "Ok" };
                    Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
                    return;
                }

                string NetworkDeviceName = string.Empty;
                string NetworkDeviceMacAddress = string.Empty;
                if (string.IsNullOrEmpty(v_global.MyDeviceName))
                {
                    NetworkDeviceName = v_global.wifi.getMyDeviceName();
                }
                else
                {
                    NetworkDeviceName = v_global.MyDeviceName;
                }

                if (string.IsNullOrEmpty(v_global.MyMacAddress))
                {
                    NetworkDeviceMacAddress = v_global.wifi.getMacAddress();
                }
                else
                {
                    NetworkDeviceMacAddress = v_global.MyMacAddress;
                }

                string data = NetworkDeviceName + ":" + NetworkDeviceMacAddress + ":" + string.Empty;

                byte[] clientSendData = Encoding.UTF8.GetBytes(data);
                byte[] clientSendDataSize = Encoding.UTF8.GetBytes(clientSendData.Length.ToString().PadRight(12, 'X'));

                // Header and payload are copied into one buffer so a single Send carries the whole
                // frame, for example 12 + 8 = 20 bytes for "dev1:m1:".
                byte[] bytesForRemoteServer = new byte[clientSendDataSize.Length + clientSendData.Length];
                clientSendDataSize.CopyTo(bytesForRemoteServer, 0);
                clientSendData.CopyTo(bytesForRemoteServer, clientSendDataSize.Length);
                sender.Send(bytesForRemoteServer);

                // Shutdown(Both) before Close ends the connection in both directions after the
                // frame has been handed to the socket.
                sender.Shutdown(SocketShutdown.Both);
                sender.Close();
            }
            catch (SocketException e)
            {
                if (sender != null) { sender.Close(); }
                // Turns the socket error code into the user-facing message; codes not listed fall
                // to the default text. Only the message varies, and the title is always "Error".
                switch (e.SocketErrorCode)
                {
                    case SocketError.AccessDenied:
                        ErrorTitle = "Access Denied by server end.";
                        break;

                    case SocketError.AddressAlreadyInUse:
                        ErrorTitle = "Address Already In Use.";
                        break;

                    case SocketError.AddressNotAvailable:
                        ErrorTitle = "Address Not Available.";
                        break;

                    case SocketError.ConnectionAborted:
                        ErrorTitle = "Connection aborted by server.";
                        break;

                    case SocketError.ConnectionRefused:
                        ErrorTitle = "Connection refused by server.";
                        break;

                    case SocketError.ConnectionReset:
                        ErrorTitle = "Connection Reset.";
                        break;

                    case SocketError.DestinationAddressRequired:
                        ErrorTitle = "Destination Address Required.";
                        break;

                    case SocketError.Disconnecting:
                        ErrorTitle = "Disconnecting.";
                        break;

                    case SocketError.HostDown:
                        ErrorTitle = "Target Host is Down.";
                        break;

                    case SocketError.HostNotFound:
                        ErrorTitle = "Target Host Not Found.";
                        break;

                    case SocketError.HostUnreachable:
                        ErrorTitle = "Target Host Unreachable.";
                        break;

                    case SocketError.InProgress:
                        ErrorTitle = "In Progress.";
                        break;

                    case SocketError.Interrupted:
                        ErrorTitle = "Interrupted.";
                        break;

                    case SocketError.InvalidArgument:
                        ErrorTitle = "Invalid Argument.";
                        break;

                    case SocketError.NetworkDown:
                        ErrorTitle = "Network Down.";
                        break;

                    case SocketError.NetworkReset:
                        ErrorTitle = "Network Reset.";
                        break;

                    case SocketError.NetworkUnreachable:
                        ErrorTitle = "Network Unreachable.";
                        break;

                    case SocketError.NoBufferSpaceAvailable:
                        ErrorTitle = "No Buffer Space Available.";
                        break;

                    case SocketError.NoData:
                        ErrorTitle = "No Data.";
                        break;

                    case SocketError.NotConnected:
                        ErrorTitle = "Not Connected.";
                        break;

                    case SocketError.NotInitialized:
                        ErrorTitle = "Not Initialized.";
                        break;

                    case SocketError.NotSocket:
                        ErrorTitle = "Not Socket.";
                        break;

                    case SocketError.OperationAborted:
                        ErrorTitle = "Operation Aborted.";
                        break;

                    case SocketError.Shutdown:
                        ErrorTitle = "Socket already Shutdown.";
                        break;

                    case SocketError.TooManyOpenSockets:
                        ErrorTitle = "Too Many Open Sockets.";
                        break;

                    case SocketError.WouldBlock:
                        ErrorTitle = "Too Many Open Sockets.";
                        break;

                    default:
                        ErrorTitle = "Have some unknown problem in Socket.";
                        break;
                }
                Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                args.errorTitle = "Error";
                args.errorMessage = ErrorTitle;
                args.errorActionOptions = new string[] { "Ok" };
                Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Relays peer details between group members. For every ordered pair of connected devices
        /// with different names, the first device's "name:MAC:IP" record is sent to the second
        /// device's IP on port 8910, one socket per pair. Example: devices A, B and C make six
        /// sends (A to B, A to C, B to A, B to C, C to A, C to B). With a single device every pair
        /// is skipped and nothing is sent.
        /// </summary>
        public void StartNetworkInfoBrodcaster()
        {

            v_global = InstaShare.Models.Global.getInstance();

            if (!v_global.isConnected)
            {
                v_global.wifi.isConnected();
                System.Threading.Thread.Sleep(1000);
                if (!v_global.isConnected) { return; }
            }
            Socket sender = null;

            string ErrorTitle = "";

            int ChunkSize = 1024;
            if (v_global.connected_devices.Count >= 1)
            {
                foreach (Models.WifiDirectDevice device in v_global.connected_devices)
                {

                    foreach (Models.WifiDirectDevice server in v_global.connected_devices)
                    {
                        // Pairs are matched by DeviceName, so two entries that share a name never
                        // send to each other.
                        if (device.DeviceName == server.DeviceName) continue;
                        string newDeviceMac = device.DeviceMacAddress;
                        string newDeviceIp = device.DeviceIpAddress;
                        string newDeviceName = device.DeviceName;
                        try
                        {
                            // A malformed peer IP throws FormatException. That is not caught by
                            // the inner catch, so it leaves both loops and ends the whole
                            // broadcast.
                            IPEndPoint remoteEndPoint = new IPEndPoint(System.Net.IPAddress.Parse(server.DeviceIpAddress), 8910);
                            // Create a TCP/IP socket.
                            try
                            {
                                sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                                sender.Connect(remoteEndPoint);
                            }
                            catch (Exception e)
                            {
                                if (sender != null) { sender.Close(); }
                                Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                                args.errorTitle = "Error";
                                args.errorMessage = "Network Info Receiver is not ready. Please ask your owner to check.";
                                args.errorActionOptions = new string[] { "Ok" };
                                Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
                                // A failed connect raises one error event for this pair and moves
                                // on to the next target instead of returning, so one unreachable
                                // peer does not stop the rest.
                                continue;
                            }

                            // Here the third field carries the described device's IP; the frame is
                            // then built exactly as in StartNetworkInfoSender.
                            string data = newDeviceName + ":" + newDeviceMac + ":" + newDeviceIp;
                            byte[] clientSendData = Encoding.UTF8.GetBytes(data);
                            byte[] clientSendDataSize = Encoding.UTF8.GetBytes(clientSendData.Length.ToString().PadRight(12, 'X'));

                            byte[] bytesForRemoteServer = new byte[clientSendDataSize.Length + clientSendData.Length];
                            clientSendDataSize.CopyTo(bytesForRemoteServer, 0);
                            clientSendData.CopyTo(bytesForRemoteServer, clientSendDataSize.Length);

                            sender.Send(bytesForRemoteServer);

                            sender.Shutdown(SocketShutdown.Both);
                            sender.Close();
                        }
                        catch (SocketException e)
                        {
                            if (sender != null) { sender.Close(); }
                            // This catch sits inside the inner loop, so after the error event the
                            // broadcast continues with the next pair.
                            switch (e.SocketErrorCode)
                            {
                                case SocketError.AccessDenied:
                                    ErrorTitle = "Access Denied by server end.";
                                    break;

                                case SocketError.AddressAlreadyInUse:
                                    ErrorTitle = "Address Already In Use.";
                                    break;

                                case SocketError.AddressNotAvailable:
                                    ErrorTitle = "Address Not Available.";
                                    break;

                                case SocketError.ConnectionAborted:
                                    ErrorTitle = "Connection aborted by server.";
                                    break;

                                case SocketError.ConnectionRefused:
                                    ErrorTitle = "Connection refused by server.";
                                    break;

                                case SocketError.ConnectionReset:
                                    ErrorTitle = "Connection Reset.";
                                    break;

                                case SocketError.DestinationAddressRequired:
                                    ErrorTitle = "Destination Address Required.";
                                    break;

                                case SocketError.Disconnecting:
                                    ErrorTitle = "Disconnecting.";
                                    break;

                                case SocketError.HostDown:
                                    ErrorTitle = "Target Host is Down.";
                                    break;

                                case SocketError.HostNotFound:
                                    ErrorTitle = "Target Host Not Found.";
                                    break;

                                case SocketError.HostUnreachable:
                                    ErrorTitle = "Target Host Unreachable.";
                                    break;

                                case SocketError.InProgress:
                                    ErrorTitle = "In Progress.";
                                    break;

                                case SocketError.Interrupted:
                                    ErrorTitle = "Interrupted.";
                                    break;

                                case SocketError.InvalidArgument:
                                    ErrorTitle = "Invalid Argument.";
                                    break;

                                case SocketError.NetworkDown:
                                    ErrorTitle = "Network Down.";
                                    break;

                                case SocketError.NetworkReset:
                                    ErrorTitle = "Network Reset.";
                                    break;

                                case SocketError.NetworkUnreachable:
                                    ErrorTitle = "Network Unreachable.";
                                    break;

                                case SocketError.NoBufferSpaceAvailable:
                                    ErrorTitle = "No Buffer Space Available.";
                                    break;

                                case SocketError.NoData:
                                    ErrorTitle = "No Data.";
                                    break;

                                case SocketError.NotConnected:
                                    ErrorTitle = "Not Connected.";
                                    break;

                                case SocketError.NotInitialized:
                                    ErrorTitle = "Not Initialized.";
                                    break;

                                case SocketError.NotSocket:
                                    ErrorTitle = "Not Socket.";
                                    break;

                                case SocketError.OperationAborted:
                                    ErrorTitle = "Operation Aborted.";
                                    break;

                                case SocketError.Shutdown:
                                    ErrorTitle = "Socket already Shutdown.";
                                    break;

                                case SocketError.TooManyOpenSockets:
                                    ErrorTitle = "Too Many Open Sockets.";
                                    break;

                                case SocketError.WouldBlock:
                                    ErrorTitle = "Too Many Open Sockets.";
                                    break;

                                default:
                                    ErrorTitle = "Have some unknown problem in Socket.";
                                    break;
                            }
                            Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                            args.errorTitle = "Error";
                            args.errorMessage = ErrorTitle;
                            args.errorActionOptions = new string[] { "Ok" };
                            Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// TcpClient variant of the pairwise broadcast over the same device pairs and the same
        /// frame. Errors are only written to the console. Unlike StartNetworkInfoBrodcaster, it
        /// records the finish time in NetInfoBroadcastTimestamp.
        /// </summary>
        public void StartNetworkInfoBrodcasterOld()
        {
            v_global = InstaShare.Models.Global.getInstance();

            if (!v_global.isConnected)
            {
                v_global.wifi.isConnected();
                System.Threading.Thread.Sleep(1000);
                if (!v_global.isConnected) { return; }
            }

            byte[] clientData = null;

            TcpClient client = null;
            NetworkStream netstream = null;
            int ChunkSize = 1024;

            if (v_global.connected_devices.Count >= 1)
            {
                foreach (Models.WifiDirectDevice device in v_global.connected_devices)
                {

                    foreach (Models.WifiDirectDevice server in v_global.connected_devices)
                    {
                        if (device.DeviceName == server.DeviceName) continue;
                        string newDeviceMac = device.DeviceMacAddress;
                        string newDeviceIp = device.DeviceIpAddress;
                        string newDeviceName = device.DeviceName;
                        try
                        {
                            client = new TcpClient(server.DeviceIpAddress, 8910);
                            netstream = client.GetStream();
                            Console.WriteLine("Client Connected to server");

                            string data = newDeviceName + ":" + newDeviceMac + ":" + newDeviceIp;

                            byte[] clientSendData = Encoding.UTF8.GetBytes(data);
                            byte[] clientSendDataSize = Encoding.UTF8.GetBytes(clientSendData.Length.ToString().PadRight(12, 'X'));

                            netstream.Write(clientSendDataSize, 0, clientSendDataSize.Length);
                            netstream.Write(clientSendData, 0, clientSendData.Length);

                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                        finally
                        {
                            netstream?.Close();
                            client?.Close();
                        }
                    }
                }
            }

            // Stamped after all pairs have been attempted, whether or not any send succeeded. It
            // is not set when the method returned early because the connection flag stayed false.
            v_global.NetInfoBroadcastTimestamp = DateTime.Now;
        }

        /// <summary>
        /// Sends every entry of SelectedMediaDict to the selected receiver on port 8888, one TCP
        /// connection per file, in the dictionary's enumeration order. Each file is streamed in
        /// chunks with a progress event after each chunk. The method then waits for the receiver's
        /// reply and reports completion only when that reply is exactly "SUCCESS".
        /// </summary>
        public void StartFileSender()
        {
            v_global = InstaShare.Models.Global.getInstance();

            if (!v_global.isConnected)
            {
                v_global.wifi.isConnected();
                System.Threading.Thread.Sleep(1000);
                if (!v_global.isConnected) { return; }
            }

            Socket sender = null;

            // 1024 * 5120 = 5,242,880 bytes (5 MiB) per chunk. The first chunk travels in the same
            // Send as the header.
            int ChunkSize = 1024 * 5120;
            int offset;
            string StatusMessage = "";
            string ErrorTitle = "";

            BinaryReader reader = null;

            try
            {
                foreach (KeyValuePair<string, InstaShare.Models.MediaAsset> mediaAsset in v_global.SelectedMediaDict)
                {
                    string srcPath = mediaAsset.Value.Path;
                    // Checked for each file. If no receiver IP is set, the error event is raised
                    // and the whole method returns, so none of the remaining files are sent.
                    if (String.IsNullOrEmpty(v_global.selectedFileReceiverDevice.DeviceIpAddress))
                    {
                        Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                        args.errorTitle = "Error";
                        args.errorMessage = "Receiver Device is not selected. Please click on send File button again";
                        args.errorActionOptions = new string[] { "Ok" };
                        Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
                        return;
                    }
                    IPEndPoint remoteEndPoint = new IPEndPoint(System.Net.IPAddress.Parse(v_global.selectedFileReceiverDevice.DeviceIpAddress), 8888);
                    // Create a TCP/IP socket.
                    try
                    {
                        sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        sender.Connect(remoteEndPoint);
                    }
                    catch (Exception e)
                    {
                        // A failed connect ends the whole batch after a single error event; files
                        // already sent are not revisited.
                        if (sender != null) { sender.Close(); }
                        Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                        args.errorTitle = "Error";
                        args.errorMessage = "Receiver is not ready. Please ask your receiver to click on Receive Button to start receiver";
                        args.errorActionOptions = new string[] { "Ok" };
                        Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
                        return;
                    }

                    // A missing or unreadable file throws IOException or
                    // UnauthorizedAccessException here, after the socket is already connected. The
                    // last catch handles it.
                    FileStream fs = new FileStream(srcPath, FileMode.Open, FileAccess.Read);
                    reader = new BinaryReader(fs);

                    byte[] clientSendDataInOneTime;
                    // The first read takes the whole file if it fits in one chunk, otherwise
                    // exactly ChunkSize bytes. From here on, offset counts the bytes already taken
                    // from the file.
                    if (reader.BaseStream.Length <= ChunkSize)
                    {
                        clientSendDataInOneTime = new byte[reader.BaseStream.Length];
                        reader.Read(clientSendDataInOneTime, 0, (int)reader.BaseStream.Length);
                        offset = (int)reader.BaseStream.Length;
                    }
                    else
                    {
                        clientSendDataInOneTime = new byte[ChunkSize];
                        reader.Read(clientSendDataInOneTime, 0, ChunkSize);
                        offset = ChunkSize;
                    }

                    string file_name = System.IO.Path.GetFileName(srcPath);

                    // Header layout: the 4-byte file length, the 4-byte UTF-8 length of the file
                    // name, the name bytes, then the first chunk. BitConverter uses the machine's
                    // byte order, so the receiver has to decode with the same order. Example: a
                    // 12,000,000-byte file named "a.jpg" gives a first Send of 4 + 4 + 5 +
                    // 5,242,880 = 5,242,893 bytes.
                    byte[] fileSize = BitConverter.GetBytes((int)reader.BaseStream.Length);
                    byte[] fileNameLen = BitConverter.GetBytes(Encoding.UTF8.GetByteCount(file_name));
                    //Convert the filename to Bytes
                    byte[] fileNameBytes = Encoding.UTF8.GetBytes(file_name);

                    byte[] bytesForRemoteServer = new byte[4 + 4 + fileNameBytes.Length + clientSendDataInOneTime.Length];
                    fileSize.CopyTo(bytesForRemoteServer, 0);
                    fileNameLen.CopyTo(bytesForRemoteServer, 4);
                    fileNameBytes.CopyTo(bytesForRemoteServer, 8);
                    clientSendDataInOneTime.CopyTo(bytesForRemoteServer, 4 + 4 + fileNameBytes.Length);
                    sender.Send(bytesForRemoteServer);

                    int packet = 1;
                    // The file length as an int, used as the denominator of every progress
                    // fraction for this file.
                    int total_len=(int)reader.BaseStream.Length;
                    // The first progress event covers the bytes sent with the header.
                    // progressValue is offset / total_len, running from 0 to 1; about 0.437 in the
                    // 12,000,000-byte example.
                    Models.FileSendingEventArgs args1 = new Models.FileSendingEventArgs();
                    args1.isSending = true;
                    args1.file_name = file_name;
                    args1.fileSendingState = "InProgress";
                    args1.bytes_transferred = offset;
                    args1.progressValue = (float)offset / total_len;
                    WifiDirectService.wifiDirectService.RefreshSendingProgressbar(args1);
                    // Each pass sends a full chunk while one fits, otherwise the remaining bytes
                    // in a buffer sized exactly to them. In the 12,000,000-byte example, the first
                    // pass moves offset from 5,242,880 to 10,485,760 (progress about 0.874). The
                    // second pass sends the last 1,514,240 bytes and sets offset to 12,000,000
                    // (progress 1.0), which ends the loop.
                    while (offset < reader.BaseStream.Length)
                    {
                        if (offset + ChunkSize <= reader.BaseStream.Length)
                        {
                            reader.Read(clientSendDataInOneTime, 0, ChunkSize);

                            offset = offset + ChunkSize;
                            // This reuses the first-chunk buffer. It is ChunkSize long here,
                            // because this branch is reached only for files larger than one chunk.
                            sender.Send(clientSendDataInOneTime);
                        }
                        else
                        {
                            byte[] lastPackt = new byte[((int)reader.BaseStream.Length - offset)];
                            reader.Read(lastPackt, 0, (int)reader.BaseStream.Length - offset);
                            offset = (int)reader.BaseStream.Length;
                            sender.Send(lastPackt);
                        }

                        Models.FileSendingEventArgs args = new Models.FileSendingEventArgs();
                        args.isSending = true;
                        args.file_name = file_name;
                        args.fileSendingState = "InProgress";
                        args.bytes_transferred = offset;
                        args.progressValue = (float)offset / total_len;
                        WifiDirectService.wifiDirectService.RefreshSendingProgressbar(args);
                        packet++;
                    }
                    // The file is closed before waiting for the reply, so a slow reply does not
                    // keep it open.
                    reader.Close();
                    fs.Close();
                    byte[] replyBuffer = new byte[256];
                    // Blocks until the receiver replies or closes the connection. Up to 256 bytes
                    // are read in one Receive and compared as ASCII text.
                    int replyLength = sender.Receive(replyBuffer);
                    sender.Shutdown(SocketShutdown.Both);
                    sender.Close();

                    // Only an exact "SUCCESS" reply raises the Completed progress event. Any other
                    // reply is ignored, and the loop moves on to the next file without an error
                    // event.
                    if (Encoding.ASCII.GetString(replyBuffer, 0, replyLength) == "SUCCESS")
                    {
                        StatusMessage = "Data Sending Completed";
                        Models.FileSendingEventArgs args2 = new Models.FileSendingEventArgs();
                        args2.file_name = file_name;
                        args2.isSending = false;
                        args2.fileSendingState = "Completed";
                        args2.bytes_transferred = offset;
                        args2.progressValue = (float)offset / total_len;
                        WifiDirectService.wifiDirectService.RefreshSendingProgressbar(args2);
                    }
                }
            }
            catch (SocketException e)
            {
                // Closes the current file reader and socket, maps the error code to a message the
                // same way the info senders do, and raises it. This catch sits outside the file
                // loop, so the remaining files are not sent.
                if (reader != null) { reader.Close(); }
                if (sender != null) { sender.Close(); }
                switch (e.SocketErrorCode)
                {
                    case SocketError.AccessDenied:
                        ErrorTitle = "Access Denied by server end.";
                        break;

                    case SocketError.AddressAlreadyInUse:
                        ErrorTitle = "Address Already In Use.";
                        break;

                    case SocketError.AddressNotAvailable:
                        ErrorTitle = "Address Not Available.";
                        break;

                    case SocketError.ConnectionAborted:
                        ErrorTitle = "Connection aborted by server.";
                        break;

                    case SocketError.ConnectionRefused:
                        ErrorTitle = "Connection refused by server.";
                        break;

                    case SocketError.ConnectionReset:
                        ErrorTitle = "Connection Reset.";
                        break;

                    case SocketError.DestinationAddressRequired:
                        ErrorTitle = "Destination Address Required.";
                        break;

                    case SocketError.Disconnecting:
                        ErrorTitle = "Disconnecting.";
                        break;

                    case SocketError.HostDown:
                        ErrorTitle = "Target Host is Down.";
                        break;

                    case SocketError.HostNotFound:
                        ErrorTitle = "Target Host Not Found.";
                        break;

                    case SocketError.HostUnreachable:
                        ErrorTitle = "Target Host Unreachable.";
                        break;

                    case SocketError.InProgress:
                        ErrorTitle = "In Progress.";
                        break;

                    case SocketError.Interrupted:
                        ErrorTitle = "Interrupted.";
                        break;

                    case SocketError.InvalidArgument:
                        ErrorTitle = "Invalid Argument.";
                        break;

                    case SocketError.NetworkDown:
                        ErrorTitle = "Network Down.";
                        break;

                    case SocketError.NetworkReset:
                        ErrorTitle = "Network Reset.";
                        break;

                    case SocketError.NetworkUnreachable:
                        ErrorTitle = "Network Unreachable.";
                        break;

                    case SocketError.NoBufferSpaceAvailable:
                        ErrorTitle = "No Buffer Space Available.";
                        break;

                    case SocketError.NoData:
                        ErrorTitle = "No Data.";
                        break;

                    case SocketError.NotConnected:
                        ErrorTitle = "Not Connected.";
                        break;

                    case SocketError.NotInitialized:
                        ErrorTitle = "Not Initialized.";
                        break;

                    case SocketError.NotSocket:
                        ErrorTitle = "Not Socket.";
                        break;

                    case SocketError.OperationAborted:
                        ErrorTitle = "Operation Aborted.";
                        break;

                    case SocketError.Shutdown:
                        ErrorTitle = "Socket already Shutdown.";
                        break;

                    case SocketError.TooManyOpenSockets:
                        ErrorTitle = "Too Many Open Sockets.";
                        break;

                    case SocketError.WouldBlock:
                        ErrorTitle = "Too Many Open Sockets.";
                        break;

                    default:
                        ErrorTitle = "Have some unknown problem in Socket.";
                        break;
                }
                Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                args.errorTitle = "Error";
                args.errorMessage = ErrorTitle;
                args.errorActionOptions = new string[] { "Ok" };
                Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
            }
            catch (Exception ioe) when (ioe is System.IO.IOException || ioe is UnauthorizedAccessException)
            {
                // File open or read failures are reported with the exception's own message.
                // Exception types other than these two and SocketException are not caught and
                // reach the caller.
                ErrorTitle = ioe.Message;
                if (reader != null) { reader.Close(); }
                if (sender != null) { sender.Close(); }
                Models.ErrorEventArgs args = new Models.ErrorEventArgs();
                args.errorTitle = "Error";
                args.errorMessage = ErrorTitle;
                args.errorActionOptions = new string[] { "Ok" };
                Sender.sender.wifiDirectActionErrorevent?.Invoke(this, args);
            }
        }
    }
}
