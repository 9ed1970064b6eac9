/*
 * Backs a Wi-Fi Direct menu. It exposes bindable commands plus text and flag properties that
 * report connection, receiver, sender and streaming status. The constructor wires every command to
 * an async method, subscribes to events from the shared Global instance's wifi and wifiReceiver
 * objects and its device-picker page, and seeds each label. Event handlers turn state strings such
 * as "InProgress", "Completed", "Aborted", "Running" and "Stopped" into label text. Command
 * methods check preconditions such as connection, selected media and target folder. On failure
 * they raise wifiDirectActionErrorevent on the static instance; otherwise they start the work
 * through Global.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InstaShare.Models;
using InstaShare.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using VideoPlayer = Xam.Forms.VideoPlayer.VideoPlayer;
using Xamarin.Essentials;
using System.Threading;
using System.IO;
using ErrorEventArgs = InstaShare.Models.ErrorEventArgs;

namespace InstaShare.ViewModels
{
    class WifiDirectMenuButtonViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the most recently constructed instance. It is assigned at the end of the
        /// constructor. Every error in this class is raised through this field's event rather than
        /// through the current object's own event, so only handlers attached to the latest instance
        /// receive errors.
        /// </summary>
        public static WifiDirectMenuButtonViewModel wifiDirectMenuButtonViewModel;
        /// <summary>
        /// Carries an error title, a message and the button labels to offer. Each raise in this
        /// class passes this as the sender and a single "Ok" option.
        /// </summary>
        public event EventHandler<ErrorEventArgs> wifiDirectActionErrorevent;
        /// <summary>
        /// Every command is built without a CanExecute delegate, so it always reports itself
        /// executable, even while an earlier run of the same method is still awaiting.
        /// </summary>
        public Command ReceiveItems { get; }
        public Command SendItems { get; }
        public Command FindAndConnect { get; }
        public Command ShowConnectStatus { get; }
         public Command DisconnectGroup { get; }
        
        public Command StartReceiver { get; }
       
         public Command StartSending { get; }
        public Command SelectFiles { get; }
        public Command ShowConnectedDevices { get; }
        public Command StartListener { get; }

        public Command StreamVideoFile { get; }

        public Command PlayMediaFile { get; }
        public Command StopFileReceiver { get; }
        public Command StopStreaming { get; }
        public Command PauseAndPlayStreaming { get; }
        public Command Backward10sStreaming{ get; }
         public Command Forward10sStreaming { get; }


        /// <summary>
        /// Each property below stores into its backing field through SetProperty from
        /// BaseViewModel. Most text values carry their own caption, such as "Is Connected :", so
        /// views can bind them as-is. This button text is only ever set to "Stop", when streaming
        /// starts.
        /// </summary>
        private string _pauseAndPlayBtnTxt;
        public string pauseAndPlayBtnTxt
        {
            get => _pauseAndPlayBtnTxt;
            set => SetProperty(ref _pauseAndPlayBtnTxt, value);
        }


        private string _isConnectedLabel;
        public string isConnectedLabel
        {
            get => _isConnectedLabel;
            set => SetProperty(ref _isConnectedLabel, value);
        }
        private string _isOwnerLabel;
        public string isOwnerLabel
        {
            get => _isOwnerLabel;
            set => SetProperty(ref _isOwnerLabel, value);
        }

        private string _myIPAddress;
        public string myIPAddress
        {
            get => _myIPAddress;
            set => SetProperty(ref _myIPAddress, value);
        }
        private string _myMACAddress;
        public string myMACAddress
        {
            get => _myMACAddress;
            set => SetProperty(ref _myMACAddress, value);
        }
        /// <summary>
        /// Assigned the very List instance held in v_global.connected_devices, not a copy. After
        /// ExecuteDisconnectGroup replaces the Global list, this property still points at the old
        /// list until ExecuteShowConnectedDevices runs again.
        /// </summary>
        private List<WifiDirectDevice> _connectedDeviceList;
        public List<WifiDirectDevice> connectedDeviceList
        {
            get => _connectedDeviceList;
            set => SetProperty(ref _connectedDeviceList, value);
        }

        /// <summary>
        /// After ExecuteSelectFiles, this and v_global.files_list reference the same list object.
        /// </summary>
        private List<string> _selectedFiles;
        public List<string> selectedFiles
        {
            get => _selectedFiles;
            set => SetProperty(ref _selectedFiles, value);
        }
        private string _senderStatus;
        public string senderStatus
        {
            get => _senderStatus;
            set => SetProperty(ref _senderStatus, value);
        }
        private bool _isSenderStopButtonVisible;
        public bool isSenderStopButtonVisible
        {
            get => _isSenderStopButtonVisible;
            set => SetProperty(ref _isSenderStopButtonVisible, value);
        }
        private string _fileSendingInProgress;
        public string fileSendingInProgress
        {
            get => _fileSendingInProgress;
            set => SetProperty(ref _fileSendingInProgress, value);
        }
        private string _lastSendingStatus;
        public string lastSendingStatus
        {
            get => _lastSendingStatus;
            set => SetProperty(ref _lastSendingStatus, value);
        }
        private string _lastSendingFileNameAndTime;
        public string lastSendingFileNameAndTime
        {
            get => _lastSendingFileNameAndTime;
            set => SetProperty(ref _lastSendingFileNameAndTime, value);
        }
        private string _fileNameSending;
        public string fileNameSending
        {
            get => _fileNameSending;
            set => SetProperty(ref _fileNameSending, value);
        }
        /// <summary>
        /// Copied unchanged from FileSendingEventArgs.progressValue on each in-progress event;
        /// progressValueReceiving below does the same for receiving events.
        /// </summary>
        private float _progressValue;
        public float progressValue
        {
            get => _progressValue;
            set => SetProperty(ref _progressValue, value);
        }

         private bool _isSendingVisible;
         public bool isSendingVisible {
            get => _isSendingVisible;
            set => SetProperty(ref _isSendingVisible, value);
        }
        private string _receiverStatus;
        public string ReceiverStatus
        {
            get => _receiverStatus;
            set => SetProperty(ref _receiverStatus, value);
        }
        private bool _isReceiverStopButtonVisible;
        public bool isReceiverStopButtonVisible
        {
            get => _isReceiverStopButtonVisible;
            set => SetProperty(ref _isReceiverStopButtonVisible, value);
        }
        private string _fileReceivingInProgress;
        public string fileReceivingInProgress
        {
            get => _fileReceivingInProgress;
            set => SetProperty(ref _fileReceivingInProgress, value);
        }
        private string _fileNameReceiving;
        public string fileNameReceiving
        {
            get => _fileNameReceiving;
            set => SetProperty(ref _fileNameReceiving, value);
        }
        private float _progressValueReceiving;
        public float progressValueReceiving
        {
            get => _progressValueReceiving;
            set => SetProperty(ref _progressValueReceiving, value);
        }


        private string _lastReceivingStatus;
        public string lastReceivingStatus
        {
            get => _lastReceivingStatus;
            set => SetProperty(ref _lastReceivingStatus, value);
        }
        private string _lastReceivingFileNameAndTime;
        public string lastReceivingFileNameAndTime
        {
            get => _lastReceivingFileNameAndTime;
            set => SetProperty(ref _lastReceivingFileNameAndTime, value);
        }


        private bool _isReceivingVisible;
        public bool isReceivingVisible
        {
            get => _isReceivingVisible;
            set => SetProperty(ref _isReceivingVisible, value);
        }

        private string _streamStatus;
        public string streamStatus
        {
            get => _streamStatus;
            set => SetProperty(ref _streamStatus, value);
        }
        private bool _isStreamingVisible;
        public bool isStreamingVisible
        {
            get => _isStreamingVisible;
            set => SetProperty(ref _isStreamingVisible, value);
        }
        private string _streamFileName;
        public string streamFileName
        {
            get => _streamFileName;
            set => SetProperty(ref _streamFileName, value);
        }
        private string _streamStartTime;
        public string streamStartTime
        {
            get => _streamStartTime;
            set => SetProperty(ref _streamStartTime, value);
        }

        private string _streamButtonText;
        public string StreamButtonText
        {
            get => _streamButtonText;
            set => SetProperty(ref _streamButtonText, value);
        }
        private string _myOwnDetails;
        public string MyOwnDetails
        {
            get => _myOwnDetails;
            set => SetProperty(ref _myOwnDetails, value);
        }
        /// <summary>
        /// Cached Global instance used by most methods. ExecuteStopStreamingVideoFile declares a
        /// local of the same name fetched again from Global.getInstance(), and ExecutePlayMediaFile
        /// and ExecuteStreamVideoFile use a local named global.
        /// </summary>
        Global v_global;
        /// <summary>
        /// Per-instance flag, not stored in Global. It blocks a second start in
        /// ExecuteStreamVideoFile and decides whether ExecuteStopStreamingVideoFile does anything.
        /// A newly constructed instance starts with false whatever the HTTP server is doing.
        /// </summary>
        private bool isStreaming;

        public WifiDirectMenuButtonViewModel()
        {
            ReceiveItems = new Command(async () => await ExecuteReceiveItems());
            SendItems = new Command(async () => await ExecuteSendItems() );
            FindAndConnect = new Command(async () => await ExecuteFindAndConnect());
            ShowConnectStatus = new Command(async () => await ExecuteShowConnectStatus());
            DisconnectGroup = new Command(async () => await ExecuteDisconnectGroup());
            StartReceiver = new Command(async () => await ExecuteStartReceiver());
            StartSending = new Command(async () => await ExecuteStartSending());
            SelectFiles = new Command(async () => await ExecuteSelectFiles());
            ShowConnectedDevices = new Command(async () =>  ExecuteShowConnectedDevices());
            StartListener = new Command(async () => await ExecuteStartListener());
            StreamVideoFile = new Command(async () => await ExecuteStreamVideoFile());
            PlayMediaFile = new Command(async () => await ExecutePlayMediaFile());
            StopFileReceiver = new Command(async () => await ExecuteStopFileReceiver());
            StopStreaming = new Command(async () => await ExecuteStopStreamingVideoFile());
            PauseAndPlayStreaming = new Command(async () => await ExecutePauseAndPayStreaming());
            Backward10sStreaming = new Command(async () => await ExecuteBackward10sStreaming());
            Forward10sStreaming = new Command(async () => await ExecuteForward10sStreaming());
                    
            // The handlers below attach to objects owned by Global. This class never removes them,
            // so every constructed instance keeps receiving these events and updating its own
            // labels.
            v_global = Global.getInstance();
             
            v_global.wifi.FileSendingStatusChangedAction +=FileSendingStatusChanged;
            v_global.wifi.FileReceivingStatusChangedAction +=FileReceivingStatusChanged;
            v_global.wifiReceiver.wifiReceiverStateChangedEvent +=WifiReceiverStateChanged;
            v_global.wifi.WifiP2pConnectionChangedAction += OnConnectionChanged;
            v_global.wifi.WifiP2pConnectSuccessAction+=OnConnectSuccessChanged;
            v_global.wifi.wifiDirectConnectStateEvent+=OnWifiDirectConnectStateChanged;
            // A new picker page replaces any earlier one in Global, and
            // OnSelectConnectedDeviceAction is attached only to this stored page.
            // ExecuteStartSending and ExecutePlayMediaFile push separate SelectConnectedDevice
            // instances built with an action string.
            v_global.selectConnectedDevicePopupPage = new SelectConnectedDevice();
            v_global.selectConnectedDevicePopupPage.OnSelectConnectedDevice +=OnSelectConnectedDeviceAction;
            
            isReceivingVisible = false;
            isSendingVisible = false;
            StreamButtonText = "Stream Video";
            isStreaming = false;
            
             // Started without awaiting. The method waits 3000 ms before setting the connection
             // labels, so isConnectedLabel and isOwnerLabel stay null for about three seconds
             // while the lines below run at once.
             _=ExecuteShowConnectStatus();

            // The receiver may already be running from an earlier instance, so Global's
            // isListenerStarted flag picks between the stopped caption and the running caption
            // with its stop button.
            ReceiverStatus = "Receiver status : Stopped";
            if(!v_global.isListenerStarted)
            {
                isReceiverStopButtonVisible = false;    
            }
            else
            {
                ReceiverStatus = "Receiver Status : Running ";
                isReceiverStopButtonVisible = true;    
            }
            fileReceivingInProgress = "File in transit : No";
            fileNameReceiving = "No File currently in transit";
            lastReceivingStatus = "Last Status : NA";
            lastReceivingFileNameAndTime = "Last Received Details : NA";

            senderStatus = "Sender Status : Not Sending";
            isSenderStopButtonVisible = false;
            fileSendingInProgress = "File in transit : No";
            fileNameSending = "No File Currently in Transit";
            lastSendingStatus = "Last Status : NA";
            lastSendingFileNameAndTime = "Last Sent Details : NA";

              streamStatus = "Is Streaming : No";
            isStreamingVisible = false;

        // Published last, after every label and subscription is in place, because the command
        // methods raise their errors through this static reference.
        wifiDirectMenuButtonViewModel = this;

        }
        /// <summary>
        /// Dispatches on the action string. "PlayMedia" records the chosen device for streaming and
        /// opens the media player; "SendFiles" records it as the file receiver and starts sending.
        /// Any other action is ignored. PushAsync is not awaited, so the handler returns before the
        /// popup appears.
        /// </summary>
        private void OnSelectConnectedDeviceAction(object sender, SelectConnectedDeviceEventArgs e)
        {
            if(e.action == "PlayMedia")
            {
                 v_global.selectedVideoStreamingDevice = e.wifiDevice;
                 PopupNavigation.PushAsync(new MyMediaPlayer(), true);
            }
            else if(e.action == "SendFiles")
            {
                v_global.selectedFileReceiverDevice = e.wifiDevice;
               v_global.wifi.StartSending();
                }
        }
        private async Task ExecutePauseAndPayStreaming()
        {
            
             
        }
        private void SeekTo(TimeSpan seconds)
	    {
		}
        private async Task ExecuteBackward10sStreaming()
        {
            
        }
         private async Task ExecuteForward10sStreaming()
        {
           
        }
         /// <summary>
         /// Maps a connect result onto the two labels. isGroupOwner is consulted only on success; a
         /// failed connect always shows "No" for group owner. OnConnectionChanged applies the same
         /// mapping.
         /// </summary>
         private void OnConnectSuccessChanged(object sender, PhoneDeviceEventArgs e)
         {
             if(e.ConnectSuccess)
             {
                  isConnectedLabel = "Is Connected :  Yes";
                  if(e.isGroupOwner)
                  {
                     isOwnerLabel = "Is Group Owner  : Yes";    
                  }
                  else
                  {
                     isOwnerLabel = "Is Group Owner  : No";    
                  }

             }
             else
             {
                  isConnectedLabel = "Is Connected :  No";
                     isOwnerLabel = "Is Group Owner  : No";    
             }
         }
          /// <summary>
          /// Only the "Disconnected" state changes anything; other states leave both labels as they
          /// are. v_global.isConnected is not touched here.
          /// </summary>
          private void OnWifiDirectConnectStateChanged(object sender, WifiDirectConnectStateEvent e)
         {
             if(e.connectState == "Disconnected")
             {  
                  isConnectedLabel = "Is Connected :  No";
                     isOwnerLabel = "Is Group Owner  : No";    
                
                }
                }
        /// <summary>
        /// Same mapping as OnConnectSuccessChanged, fed by WifiP2pConnectionChangedAction instead.
        /// </summary>
        private void OnConnectionChanged(object sender, PhoneDeviceEventArgs e)
        {
            
            if(e.ConnectSuccess)
             {
                  isConnectedLabel = "Is Connected :  Yes";
                  if(e.isGroupOwner)
                  {
                     isOwnerLabel = "Is Group Owner  : Yes";    
                  }
                  else
                  {
                     isOwnerLabel = "Is Group Owner  : No";    
                  }

             }
             else
             {
                  isConnectedLabel = "Is Connected :  No";
                     isOwnerLabel = "Is Group Owner  : No";    
             }
            
        }
        /// <summary>
        /// Runs only when v_global.file_to_stream is non-empty. ExecuteSelectFiles sets it to the
        /// last picked path. This starts the listener on v_global.wifi, whereas
        /// ExecuteStreamVideoFile starts v_global.httpServer.
        /// </summary>
        private async Task ExecuteStartListener()
        {
           if(! string.IsNullOrEmpty(v_global.file_to_stream))
           {
            v_global.wifi.StartHttpListener();
           }
        }
        /// <summary>
        /// Asks the receiver to stop only when Global reports the listener as started. The label
        /// and stop button are not changed here; they follow the receiver's "Stopped" event in
        /// WifiReceiverStateChanged.
        /// </summary>
        private async Task ExecuteStopFileReceiver()
        {
            if(v_global.isListenerStarted)
            {
                v_global.wifiReceiver.StopReceiver();
            }
          
        }
        /// <summary>
        /// Only "Running" and "Stopped" update the display; any other state string leaves the
        /// caption and stop button unchanged.
        /// </summary>
        private void WifiReceiverStateChanged(object sender, ReceiverStateEventArgs e)
        {
            if(e.currentState == "Running")
            {
                ReceiverStatus = "Receiver Status : Running ";
                isReceiverStopButtonVisible = true;
            }
            else
            {
                if(e.currentState == "Stopped")
                {
                ReceiverStatus = "Receiver Status : Stopped ";
                isReceiverStopButtonVisible = false; 
                }
                 
            }
        }
         /// <summary>
         /// The progress view shows only when isReceiving is true and the state is "InProgress".
         /// "Completed" and "Aborted" both hide it and stamp local time. For a file named a.mp4
         /// that completes, the detail reads "Last Received a.mp4 at " followed by
         /// DateTime.Now.ToString(). Any other combination, including "InProgress" with isReceiving
         /// false, changes nothing.
         /// </summary>
         private void FileReceivingStatusChanged(object sender, FileReceiverEventArgs e)
        {
            if(e.isReceiving && e.fileReceivingState == "InProgress")
            {
                isReceivingVisible = true;
                fileNameReceiving = "File Name : "+e.file_name;
                progressValueReceiving = e.progressValue;
            }
            else
            {
                if(e.fileReceivingState == "Completed")
                {
                  isReceivingVisible = false;
                  lastReceivingStatus = "Last Status : Completed";
                 lastReceivingFileNameAndTime = "Last Received "+e.file_name+" at "+DateTime.Now.ToString();
                }
                else if(e.fileReceivingState == "Aborted")
                {
                    isReceivingVisible = false;
                    lastReceivingStatus = "Last Status : Aborted";
                     lastReceivingFileNameAndTime = "Last Received "+e.file_name+" at "+DateTime.Now.ToString();
                }
            }
        }
        /// <summary>
        /// Mirrors FileReceivingStatusChanged for the sender and also drives the sender caption and
        /// stop button. The in-progress file name is shown raw, without the "File Name : " prefix
        /// the receiving side adds.
        /// </summary>
        private void FileSendingStatusChanged(object sender, FileSendingEventArgs e)
        {
            if(e.isSending && e.fileSendingState == "InProgress")
            {
                isSendingVisible = true;
                progressValue = e.progressValue;
                fileNameSending = e.file_name;
                senderStatus = "Sender Status : In Progress";
                isSenderStopButtonVisible = true; 
            }
            else
            {
                if(e.fileSendingState == "Completed")
                {
                  isSendingVisible = false;
                senderStatus = "Sender Status : Not Sending";
                isSenderStopButtonVisible = false; 
                  lastSendingStatus = "Last Status : Completed";
                 lastSendingFileNameAndTime = "Last Sent "+e.file_name+" at "+DateTime.Now.ToString();
                }
                else if(e.fileSendingState == "Aborted")
                {
                    isSendingVisible = false;
                    senderStatus = "Sender Status : Not Sending";
                isSenderStopButtonVisible = false;
                    lastSendingStatus = "Last Status : Aborted";
                     lastSendingFileNameAndTime = "Last Sent "+e.file_name+" at "+DateTime.Now.ToString();
                }
             }
             
        }
        /// <summary>
        /// Selects detail section 0, the same index ExecuteDisconnectGroup uses; the other commands
        /// use 1 to 4. It sets the Global popup flag before awaiting the push, so the flag is
        /// already true while the page animates in.
        /// </summary>
        private async Task ExecuteFindAndConnect()
        {
             DetailsSection.detailSection.ShowSelection(0);

            v_global.isWifiDirectTestPopupOpen = true;
            await PopupNavigation.PushAsync(new WifiDirectTestPage(),true);
        }
        /// <summary>
        /// The value returned by isConnected() is discarded, and the null-conditional skips that
        /// call when wifi is null. After the fixed 3000 ms delay, the labels are read from the
        /// Global isConnected and isOwner flags, so they reflect whatever those flags hold by then.
        /// </summary>
        private async Task ExecuteShowConnectStatus()
        {
            v_global.wifi?.isConnected();
            await Task.Delay(3000);
            if(v_global.isConnected)
            {
                  isConnectedLabel = "Is Connected :  Yes";
            }
            else
            {
                  isConnectedLabel = "Is Connected :  No";
            }
            if(v_global.isOwner)
             {
                  isOwnerLabel = "Is Group Owner  : Yes";
             }
            else
             {
                  isOwnerLabel = "Is Group Owner  : No";
             }
             // Refreshed on every status check, after the delay, from the wifi object rather than
             // from Global's MyMacAddress and MyIpAddress fields used by
             // ExecuteShowConnectedDevices.
             myMACAddress = v_global.wifi.getMacAddress();
            myIPAddress = v_global.wifi.getIPAddress();
        }

        private async Task ExecuteSendItems()
        {
            
        }

        private async Task ExecuteReceiveItems()
        {
        }

        /// <summary>
        /// The receiver and any stream are stopped before the group is torn down. Afterwards
        /// Global's device list is replaced with an empty list and isConnected is cleared, so later
        /// commands fail their connection checks until a new connection sets it again.
        /// </summary>
        private async Task ExecuteDisconnectGroup()
        {
            
            DetailsSection.detailSection.ShowSelection(0);

             await  ExecuteStopFileReceiver();
              
             await  ExecuteStopStreamingVideoFile();
              
                v_global.wifi.DisconnectGroup();
                v_global.connected_devices = new List<WifiDirectDevice>();
                v_global.isConnected = false;
        }
        /// <summary>
        /// Requires a connection, then a target folder. An existing "InstaShare_Target_Dir"
        /// preference is used as stored. Without that preference, the storage service's path is
        /// saved first and read back, so Target_file_path always comes from Preferences. The
        /// listener starts only when that path is non-empty.
        /// </summary>
        private async Task ExecuteStartReceiver()
        {
            DetailsSection.detailSection.ShowSelection(1);

           if(!v_global.isConnected)
           {
               ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Your Divice is not connected with any. Please click on Connect To connect to other devices";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
           }
           else
           {
                if(Xamarin.Essentials.Preferences.ContainsKey("InstaShare_Target_Dir"))
             {
                 v_global.Target_file_path = Xamarin.Essentials.Preferences.Get("InstaShare_Target_Dir", string.Empty);   
             }
             else
             {
                 Xamarin.Essentials.Preferences.Set("InstaShare_Target_Dir", await v_global.storageService.getTargetPath());
                 v_global.Target_file_path = Xamarin.Essentials.Preferences.Get("InstaShare_Target_Dir", string.Empty);
                 
            }   
             if(string.IsNullOrEmpty(v_global.Target_file_path))
             {
                 ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Please select Target File Path to store received files";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);        
             }
             else
             {
                 v_global.wifiReceiver.StartListener();
             }
           }
        
        }
        /// <summary>
        /// Checks run in a fixed order: selected media first, then connection. With one or more
        /// listed devices, a picker opens with the action name "SendFiles", the string
        /// OnSelectConnectedDeviceAction matches. When connected_devices is null, ?.Count yields
        /// null, null &gt;= 1 is false, and sending starts directly without a chosen device.
        /// </summary>
        private async Task ExecuteStartSending()
        {
            DetailsSection.detailSection.ShowSelection(2);

            if(v_global.SelectedMediaDict.Count == 0)
            {
                ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Please select one or more Files to Send.";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
            }
            else
            {
                if(!v_global.isConnected)
           {
               ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Your Divice is not connected with any. Please click on Connect To connect to other devices";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
           }
           else
           {
            if(v_global.connected_devices?.Count >= 1)
            {
                await PopupNavigation.PushAsync(new SelectConnectedDevice("SendFiles"),true);
            }
            else
            {
               v_global.wifi.StartSending();
            }
           }
            }
        
        }
        /// <summary>
        /// Only video types are offered. A null result leaves every field untouched. Each picked
        /// path is appended in order, and file_to_stream is overwritten on every pass, so picking
        /// a.mp4 then b.mp4 leaves b.mp4's path as the file to stream. The same list becomes both
        /// Global's files_list and selectedFiles.
        /// </summary>
        private async Task ExecuteSelectFiles()
        {
            List<string> selected_file_names = new List<string>();
            var result =  await FilePicker.PickMultipleAsync(new PickOptions
            {
                FileTypes = FilePickerFileType.Videos,
                PickerTitle = "Pick Image"
            });
            if(result !=null)
            {
            var results = result.ToList();
        
            foreach (var res in results)
            {
                selected_file_names.Add(res.FullPath);
                v_global.file_to_stream = res.FullPath;
            }
            v_global.files_list = selected_file_names;
            selectedFiles = selected_file_names;
                       }
        }
         /// <summary>
         /// Shares Global's list reference directly. The caption combines the IP and MAC fields
         /// stored in Global.
         /// </summary>
         private async Task ExecuteShowConnectedDevices()
        {
                connectedDeviceList =  v_global.connected_devices;
                MyOwnDetails = "My Ip Address = "+v_global.MyIpAddress+" My Mac address = "+v_global.MyMacAddress;
        }
         /// <summary>
         /// Requires a connection. With a listed device, a picker opens using the "PlayMedia"
         /// action. Otherwise a fresh device record is built: a client targets the address from
         /// getGroupOwnerIpAddress, while a group owner with no usable peer address gets an error
         /// and the player is not opened.
         /// </summary>
         private async Task ExecutePlayMediaFile()
        {
            DetailsSection.detailSection.ShowSelection(4);

            Global global = Global.getInstance();
            if(!global.isConnected)
           {
                ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Your Divice is not connected with any. Please click on Connect To connect to other devices";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
           }
           else
           {
            if(global.connected_devices?.Count >= 1)
            {
                await PopupNavigation.PushAsync(new SelectConnectedDevice("PlayMedia"),true);
            }
            else
            {
                global.selectedVideoStreamingDevice = new WifiDirectDevice();
            if(global.connected_devices.Count == 1 && !string.IsNullOrEmpty(global.connected_devices[0].DeviceIpAddress))
            {
            global.selectedVideoStreamingDevice.DeviceIpAddress = global.connected_devices[0].DeviceIpAddress;
            }
            else if(!global.isOwner)
            {
            global.selectedVideoStreamingDevice.DeviceIpAddress = global.wifi.getGroupOwnerIpAddress();
            }
            else
            {
                ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Connected device IP Address not found";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
                return;
            }
            await PopupNavigation.PushAsync(new MyMediaPlayer(),true);
            }
        }
        }
         /// <summary>
         /// Does nothing unless this instance started the stream. It stops the HTTP server, then
         /// replaces Global's files_list with a new empty list, so later additions in
         /// ExecuteStreamVideoFile start from nothing. The stream captions are reset to their idle
         /// values.
         /// </summary>
         private async Task ExecuteStopStreamingVideoFile()
        {
            Global v_global = Global.getInstance();
            if(isStreaming)
            {
             v_global.httpServer.stopHttpListener();
             v_global.files_list = new List<string>();
            isStreaming = false;
             streamStatus = "Is Streaming : No";
            isStreamingVisible = false;
             streamFileName = "";
        streamStartTime = "";
            }
            
        }
         /// <summary>
         /// Rejects a second start while isStreaming is set, then requires a connection and at
         /// least one entry in SelectedMediaDict. Each key's extension is checked with
         /// Global.IsValidExtension, and accepted keys are appended to whatever files_list already
         /// holds. A single rejected key replaces the list with an empty one and returns before the
         /// server starts, which drops the keys already added.
         /// </summary>
         private async Task ExecuteStreamVideoFile()
        {
            DetailsSection.detailSection.ShowSelection(3);

            Global global = Global.getInstance();
            if(!isStreaming)
           {
               if(!global.isConnected)
           {
                ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Your Divice is not connected with any. Please click on Connect To connect to other devices";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
           }
           else
           {
            if(global.SelectedMediaDict.Count == 0)
            {
                ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Please select a video or Audio file to stream";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
            }
            else
            {
                foreach(var pair in global.SelectedMediaDict)
                {
                    if(Global.IsValidExtension(Path.GetExtension(pair.Key)))
                    {
                         global.files_list.Add(pair.Key);
                        

                    }
                    else
                    {
                        ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Please select only files with extension .mp4,.avi,.aov,.mpeg";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
                global.files_list = new List<string>();
                return;
                        
                    }
                    
                }
                
                // The server starts only after the full list has been built and validated. The
                // flags and captions below are set after the call, and the file name caption gets
                // only its "File Name :" prefix.
                global.httpServer.startHttpListener();
                
                isStreaming = true;
               pauseAndPlayBtnTxt = "Stop";
               streamStatus = "Is Streaming : Yes";
                isStreamingVisible = true;
                streamFileName = "File Name :";
                streamStartTime = "Streaming Start Time : "+DateTime.Now.ToString();
              }
            }
           }
            else
           {
               ErrorEventArgs e = new ErrorEventArgs();
                e.errorTitle = "Error";
                e.errorMessage = "Your Divice is already Streaming a file. Please Stop it to start streaming again";
                e.errorActionOptions = new string[]{"Ok"};
                wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent?.Invoke(this, e);
           }
            
        }
    }
}
