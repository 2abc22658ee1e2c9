using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Xml.Serialization;

using RCHostManaged;
using Message = RCHostManaged.Message;

namespace vFileServeBase
{
    /// <summary>
    /// Keeps track of all devices.
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// Contains all the devices that we know about. 
        /// </summary>
        private readonly BindingList<Device> _devices = new SortableBindingList<Device>();

        /// <summary>
        /// The UDP port to use for incoming and outgoing device discovery broadcasts.
        /// </summary>
        private ushort _udpPort;

        /// <summary>
        /// Mapping from the connection identifier to a factory to create connection
        /// handler instances. The UDP discovery client and TCP server use this map
        /// to create handlers for generic messages and connections, respectively.
        /// </summary>
        private readonly Dictionary<string, Func<DeviceConnection, IConnectionHandler>> _messageHandlerFactories = new Dictionary<string, Func<DeviceConnection, IConnectionHandler>>();

        /// <summary>
        /// The UDP client used to listen for (and send out) device discovery messages.
        /// </summary>
        private Object _deviceDiscoveryLock = new Object();
        /// <summary>
        /// Guards _deviceDiscoveryClient. A null client means discovery is stopped. The receive
        /// callback checks this under the lock and again on the UI thread.
        /// </summary>
        private UdpClient _deviceDiscoveryClient = null;

        /// <summary>
        /// Our socket for accepting subscribe solicitations from devices.
        /// </summary>
        private Object _acceptSocketLock = new Object();
        /// <summary>
        /// Guards _acceptSocket. A null socket means accepting is stopped, and SolicitCallback
        /// checks for that.
        /// </summary>
        private Socket _acceptSocket = null;

        /// <summary>
        /// Periodically save the device list to a config file.
        /// </summary>
        private System.Windows.Forms.Timer _saveTimer;

        /// <summary>
        /// This is used to invoke methods on the UI thread and print log messages.
        /// </summary>
        private MainPanel _mainPanel = null;

        /// <summary>
        /// Current version of the vFileServe protocol
        /// </summary>
        public const int FILESERVE_PROTOCOL_VERSION_CURRENT = 2;

        /// <summary>
        /// Sentinel name for devices known only by address, such as those that connected in over
        /// TCP. FindOrAddDevice never lets it replace a real name.
        /// </summary>
        public const string UnknownName = "<unknown>";

        /// <summary>
        /// A missing or unreadable config file is only logged as a warning, and the device list
        /// starts empty.
        /// </summary>
        public DeviceManager(MainPanel mainPanel, short udpPort)
        {
            _mainPanel = mainPanel;
            // Negative values wrap into the upper half of the port range, so -25536 becomes 40000.
            _udpPort = (ushort)udpPort;

            try
            {
                // Load our old devices from the config file.
                LoadDeviceConfig();
            }
            catch (Exception e)
            {
                _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Warning,
                    String.Format("Failed to load saved device list: {0}.", e.Message)));
            }
        }

        public BindingList<Device> Devices
        {
            get
            {
                return _devices;
            }
        }

        /// <summary>
        /// Registers a connection identifier for a particular message handler.
        /// </summary>
        public void RegisterConnectionHandler(string identifier, Func<DeviceConnection, IConnectionHandler> createMessageHandler)
        {
            // A second registration for the same identifier replaces the first.
            _messageHandlerFactories[identifier] = createMessageHandler;
        }

        /// <summary>
        /// Creates a message handler for a particular connection identifier.
        /// </summary>
        public IConnectionHandler CreateConnectionHandler(string identifier, DeviceConnection connection)
        {
            Func<DeviceConnection, IConnectionHandler> createMessageHandler;
            // Returns null for an unregistered identifier, so callers must handle a missing
            // handler.
            if (_messageHandlerFactories.TryGetValue(identifier, out createMessageHandler))
            {
                return createMessageHandler(connection);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Handles the user asking to connect to a visible device.
        /// </summary>
        /// <remarks>This always calls Connect() on the 'FSRV' serve connection.</remarks>
        public void OnUserConnect(Device device)
        {
            // Only a visible device is checked for its version. A device not heard from in the
            // last 5 seconds skips this check and is connected anyway.
            if (device.Visible && device.ProtocolVersion != FILESERVE_PROTOCOL_VERSION_CURRENT)
            {
                _mainPanel.AddLogMessage(
                new MessageEntry(MessageEntry.MessageType.Warning,
                    String.Format("Device {0} is not compatible with this version of FileServe.",device.Name)));
                return;
            }

            // Status and AdjustStyle read Connections under this same lock. An existing 'FSRV'
            // connection is reused, so repeated requests call Connect() on the same instance.
            lock (device.Connections)
            {
                // Retrieve or create a serve connection to the device.
                if (!device.Connections.ContainsKey("FSRV"))
                {
                    device.Connections["FSRV"] =
                        new DeviceConnection(_mainPanel, device, "FSRV");
                }

                device.Connections["FSRV"].Connect();
            }
        }

        /// <summary>
        /// Handles the user asking to disconnect from a device.
        /// </summary>
        public void OnUserDisconnect(Device device)
        {
            // Shut down any connection handlers.
            var connections = new List<DeviceConnection>();

            // Retrieve all connections and remove all active connections.
            lock(device.Connections)
            {
                // Snapshot and empty the map under the lock, then dispose after releasing it, so
                // the lock is not held while connections shut down.
                connections.AddRange(device.Connections.Values);
                device.Connections.Clear();
            }

            // Dispose of all connections.
            foreach (var connection in connections)
            {
                connection.Dispose();
            }
        }

        public void OnBroadcastReceived(Device device)
        {
            // On Mono LastSeen is not refreshed here, so devices found by broadcast never become
            // Visible.
            if (!_mainPanel.IsRunningOnMono)
            {
                // Posted to the UI thread because LastSeen raises PropertyChanged for the bound
                // device list.
                _mainPanel.BeginInvoke(new Action(delegate
                {
                    device.LastSeen = DateTime.Now;
                }));
            }
        }

        /// <summary>
        /// Called when the state of a connection to a device changes.
        /// </summary>
        public void OnConnectionStateChanged(Device device, DeviceConnection connection)
        {
            // A DISCONNECTED connection is removed from the map and disposed. Any other state
            // shows the button as 'Disconnect'.
            if (connection.State == DeviceConnection.ConnectionState.DISCONNECTED)
            {
                device.ConnectButton = "Connect";
                lock(device.Connections)
                {
                    device.Connections.Remove(connection.Identifier);
                    connection.Dispose();
                }
            }
            else
            {
                device.ConnectButton = "Disconnect";
            }

            _mainPanel.UpdateDeviceButtons();
        }

        /// <summary>
        /// Called from the event handlers for our UDP and TCP sockets to add devices we hear about.
        /// </summary>
        public Device FindOrAddDevice(string address, string name, string profile, string servedFrom, int protocolVersion)
        {
            Device device = null;
            // Runs on the UI thread because _devices is bound to the grid. The result is passed
            // out through the captured device variable.
            Action deviceCreateAction = delegate()
            {
                // Currently we do a linear search for the device.
                lock (_devices)
                {
                    // Devices are matched by address alone, since name and profile may change
                    // between messages.
                    device = _devices.FirstOrDefault(x => x.Address == address);
                    if (device != null)
                    {
                        // Update the ServedFrom string property
                        device.ServedFrom = servedFrom;
                    }
                    else 
                    {
                        device = new Device(address, name, profile);
                        _devices.Add(device);

                        // Devices found only through an incoming connection are added without a
                        // log entry.
                        if (name != UnknownName)
                        {
                            _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Message,
                                String.Format("Discovered new {0} device '{1}' at address '{2}'", profile, name, address)));
                        }
                    }
                }

                // A real name always replaces the stored one, and the sentinel only replaces a
                // sentinel. For example, stored 'Tablet1' with incoming '<unknown>' keeps
                // 'Tablet1'.
                if (device.Name == UnknownName || name != UnknownName)
                {
                    device.Name = name;
                }

                // An empty profile, as passed for incoming TCP connections, keeps the stored one.
                if (!String.IsNullOrEmpty(profile))
                {
                    device.Profile = profile;
                }

                // Always overwritten, including with the current version that is assumed for
                // incoming TCP connections.
                device.ProtocolVersion = protocolVersion;
            };

            // Invoke is synchronous, so device is assigned before it is returned.
            if (_mainPanel.InvokeRequired)
                _mainPanel.Invoke(deviceCreateAction);
            else
                deviceCreateAction();

            return device;
        }

        /// <summary>
        /// Loads the device list from the config file in the application data folder.
        /// </summary>
        public void LoadDeviceConfig()
        {
            lock(_devices)
            {
                string deviceConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Havok", "vFileServe.xml");
                var serializer = new XmlSerializer(typeof(Device[]));
                Device[] devices = null;
                // A missing file throws here, before the list is cleared, so the current list
                // survives a failed load.
                using (var reader = new StreamReader(deviceConfigFile))
	            {
                    // Properties marked XmlIgnore are not restored, so loaded devices start with
                    // ProtocolVersion 0, no ServedFrom and no connections.
                    devices = (Device[])serializer.Deserialize(reader);
                }

                _devices.Clear();
                foreach (var device in devices)
                {
                    _devices.Add(device);
                }
            }
        }

        /// <summary>
        /// Saves the configuration to a file.
        /// </summary>
        public void SaveDeviceConfig()
        {
            // Every failure is swallowed, and the timer tries again on its next tick.
            try
            {
                lock (_devices)
                {
                    string deviceConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Havok", "vFileServe.xml");
                    var serializer = new XmlSerializer(typeof(Device[]));
                    var devices = new Device[_devices.Count];
                    // Copied under the lock so serialization works on a fixed snapshot.
                    _devices.CopyTo(devices, 0);
                    // The folder may not exist on first run.
                    Directory.CreateDirectory(Path.GetDirectoryName(deviceConfigFile));
                    using (var writer = new StreamWriter(deviceConfigFile))
                    {
                        serializer.Serialize(writer, devices);
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Start listening for incoming connections and device broadcasts.
        /// </summary>
        public void Start()
        {
            // Start listening for incoming UDP broadcasts
            try
            {
                // Calling Start again leaves sockets that already exist untouched.
                lock(_deviceDiscoveryLock)
                {
                    if (_deviceDiscoveryClient == null)
                    {
                        _deviceDiscoveryClient = new UdpClient();
                        _deviceDiscoveryClient.EnableBroadcast = true;
                        // Must be set before Bind. It lets other processes on this machine bind
                        // the same discovery port.
                        _deviceDiscoveryClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                        _deviceDiscoveryClient.Client.Bind(new IPEndPoint(IPAddress.Any, _udpPort));
                        // Each completed receive re-arms the next one in DeviceDiscoveryCallback.
                        _deviceDiscoveryClient.BeginReceive(DeviceDiscoveryCallback, null);
                    }
                }
            }
            catch (SocketException e)
            {
                _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error,
                    String.Format("Failed to create a UDP listener at port {0}: {1}. Auto-discovery of devices via the network will not work.", _udpPort, e.Message)));
            }

            // Start listening for incoming solicitations.
            try
            {
                lock (_acceptSocketLock)
                {
                    if (_acceptSocket == null)
                    {
                        _acceptSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        // Port 0 lets the system choose a free port. The chosen port is read back
                        // and stored.
                        _acceptSocket.Bind(new IPEndPoint(IPAddress.Any, _mainPanel.Port));

                        if (_mainPanel.Port == 0)
                        {
                            _mainPanel.Port = (ushort)((IPEndPoint)_acceptSocket.LocalEndPoint).Port;
                            _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Message,
                                String.Format("Bound to port {0}.", _mainPanel.Port)));
                        }

                        // Up to 8 connections may wait to be accepted.
                        _acceptSocket.Listen(8);
                        _acceptSocket.BeginAccept(SolicitCallback, null);
                    }
                }
            }
            catch (SocketException e)
            {
                _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error,
                    String.Format("Failed to listen at port {0}: {1}. Connection initiated from the device to this host will not work.", _mainPanel.Port, e.Message)));
            }

            // Periodically save the device list
            if (_saveTimer == null)
            {
                _saveTimer = new System.Windows.Forms.Timer();
                _saveTimer.Tick += (o, e) => SaveDeviceConfig();
                // 10 seconds is 10000 ms. This Forms timer ticks on the UI thread, so saves run
                // there.
                _saveTimer.Interval = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;
                _saveTimer.Start();
            }
        }

        /// <summary>
        /// Stop everything that's running in response to Start()
        /// </summary>
        public void Stop()
        {
            // Stop listening for incoming UDP broadcasts
            lock (_deviceDiscoveryLock)
            {
                if (_deviceDiscoveryClient != null)
                {
                    // Closing the socket completes the pending receive. Its callback then finds
                    // the client null and returns.
                    _deviceDiscoveryClient.Client.Close();
                    _deviceDiscoveryClient.Close();
                    _deviceDiscoveryClient = null;
                }
            }

            // Stop listening for incoming solicitations.
            lock (_acceptSocketLock)
            {
                if (_acceptSocket != null)
                {
                    // Completes the pending accept, after which SolicitCallback sees null and
                    // stops.
                    _acceptSocket.Close();
                    _acceptSocket = null;
                }
            }

            // Disconnect all devices.
            foreach(Device device in _devices)
            {
                OnUserDisconnect(device);
            }

            // Stop periodic update
            if (_saveTimer != null)
            {
                _saveTimer.Stop();
                // Clearing the reference lets a later Start create a new timer.
                _saveTimer = null;
            }
        }

        /// <summary>
        /// Called when we receive an incoming UDP discovery broadcast.
        /// </summary>
        private void DeviceDiscoveryCallback(IAsyncResult ar)
        {
            // After Stop the client is null, and the completed receive is dropped without
            // EndReceive.
            lock (_deviceDiscoveryLock)
            {
                if (_deviceDiscoveryClient == null)
                {
                    return;
                }

                _mainPanel.BeginInvoke(new Action(delegate
                {
                    // Stop may have run between posting this delegate and its execution.
                    if (_deviceDiscoveryClient == null)
                    {
                        return;
                    }

                    try
                    {
                        IPEndPoint addr = null;
                        byte[] data = _deviceDiscoveryClient.EndReceive(ar, ref addr);
                        // Re-armed before parsing, so a malformed message does not end listening.
                        _deviceDiscoveryClient.BeginReceive(DeviceDiscoveryCallback, null);

                        var message = new Message(data);
                        string nameString = null;
                        string profileString = null;
                        string servedFromString = null;
                        int protocolVersion = 0;

                        var contentReader = new MessageContentReader(message);
                        // Only HERE messages are used. Fields are read in this order: protocol
                        // version, name, profile, served-from. If any read fails, the message is
                        // ignored.
                        if (message.Type.ToString() == "HERE")
                        {
                            if (contentReader.ReadInt(ref protocolVersion))
                            {
                                if (contentReader.ReadString(ref nameString))
                                {
                                    if (contentReader.ReadString(ref profileString))
                                    {
                                        if (contentReader.ReadString(ref servedFromString))
                                        {
                                            // The sender's IP address becomes the device key.
                                            Device device = FindOrAddDevice(addr.Address.ToString(), nameString, profileString, servedFromString, protocolVersion);
                                            OnBroadcastReceived(device);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (SocketException e)
                    {
                        // If EndReceive or BeginReceive fails, no receive is pending, so no
                        // further broadcasts are processed.
                        _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error,
                            String.Format("Listening for broadcast failed: {0}", e.Message)));
                    }
                }));
            }
        }

        /// <summary>
        /// Called when we receive an incoming connection from another instance of vFileServe.
        /// </summary>
        private void SolicitCallback(IAsyncResult ar)
        {
            // Same stop check as for discovery: after Stop the completed accept is dropped.
            lock (_acceptSocketLock)
            {
                if (_acceptSocket == null)
                {
                    return;
                }

                _mainPanel.BeginInvoke(new Action(delegate
                {
                    // Stop may have run before this delegate executes.
                    if (_acceptSocket == null)
                    {
                        return;
                    }

                    try
                    {
                        var s = _acceptSocket.EndAccept(ar);
                        string addr = ((IPEndPoint)s.RemoteEndPoint).Address.ToString();
                        // Nothing is known about the device here. The sentinel name and empty
                        // profile keep any stored values, and the device is marked as using the
                        // current protocol version.
                        var device = FindOrAddDevice(addr, UnknownName, "", "", FILESERVE_PROTOCOL_VERSION_CURRENT);

                        // Created with an empty identifier and not added to device.Connections
                        // here.
                        var connection = new DeviceConnection(_mainPanel, device, "");
                        connection.Accept(s);
                   }
                    catch (SocketException e)
                    {
                        _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error,
                            String.Format("Accepting incoming connection failed: {0}", e.Message)));
                    }

                    try
                    {
                        // Re-armed whether or not this accept succeeded, so one failed connection
                        // does not stop the listener.
                        _acceptSocket.BeginAccept(SolicitCallback, null);
                    }
                    catch (SocketException e)
                    {
                        _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error,
                            String.Format("Beginning to accept new connections failed: {0}.", e.Message)));

                        _mainPanel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error,
                            "No more incoming connections will be accepted until vFileServe is restarted."));
                    }
                }));
            }
        }
    }
}
