/*
 * Hosts the file-serving user interface as a WinForms control: a grid of named root directories
 * that can be saved to and loaded from XML, a grid of devices bound to a DeviceManager that the
 * constructor creates and gives two connection handlers, and three tabs for an activity log, a
 * list of requested files and a filtered device log. Work from background threads reaches the
 * controls through BeginInvoke in AddLogMessage, UpdateRequestedPathList and UpdateDeviceButtons.
 * AddDeviceLogMessage only appends under a lock and leaves the list rebuild to a one-shot timer
 * that posts back to the UI thread. The activity log keeps its history in _Messages and shows a
 * type-filtered copy, the requested-file list keeps a set for duplicates plus an ordered list for
 * display, and the device log keeps raw entries plus a filtered copy read by a virtual list view.
 * Public members let a host load root settings, add default roots, and start or stop the
 * DeviceManager through StartServer and StopServer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Xml.Serialization;
using System.IO;

using RCHostManaged;

namespace vFileServeBase
{
    /// <summary>
    /// The message handlers registered in the constructor receive this panel, and its public
    /// members are what they and a hosting form can reach.
    /// </summary>
    public class MainPanel : UserControl
    {
        /// <summary>
        /// The cap is applied in CreateFilteredList, not when an entry is added. _LogEntries can
        /// therefore grow past 5000 until the next delayed rebuild trims it.
        /// </summary>
        const int _maxLogLines = 5000; // max # of messages in log window

        public delegate void TitleTextChangedDelegate();
        public TitleTextChangedDelegate titleTextChanged = null;


        
        private bool _bAllowExit = false; //Not in use anymore
        /// <summary>
        /// Starts as a backslash and is overwritten in the constructor with the platform separator.
        /// </summary>
        private string _pathSeperator = @"\";
        /// <summary>
        /// Read and written only through the CachePrefix property in this class.
        /// </summary>
        private string _cachePrefix = "default";
        
        
        /// <summary>
        /// Picks the direction of FixPath. True turns backslashes into slashes; false does the
        /// reverse.
        /// </summary>
        private bool _bUnixMode = false;
        /// <summary>
        /// When false, AddRequestedPath records nothing at all, neither in the set nor in the
        /// ordered list.
        /// </summary>
        private bool _bLogRequestedFiles = true;
        /// <summary>
        /// Used by the Port property and GetTitleText. The DeviceManager is built with its own port
        /// number in the constructor, independent of this field.
        /// </summary>
        private ushort _port = 4225;

        /// <summary>
        /// Caps both the stored history in _Messages and the rows in listViewMessages. The setter
        /// keeps it at 1 or more.
        /// </summary>
        private int _maxMessages = 500;
        /// <summary>
        /// Null means the search in GetSdkRoot has not run yet. After the first call it holds the
        /// result, including the drive-root fallback.
        /// </summary>
        private string _sdkRoot = null;

        /// <summary>
        /// Stays null when the constructor sees DesignMode, so nothing repaints the device grid on
        /// a schedule in that case.
        /// </summary>
        private System.Windows.Forms.Timer _updateTimer = null;
        
        
        //List of known Device Names (For detecting newly connected devices)
        public HashSet<String> _KnownDeviceNames = new HashSet<String>();

        // files being requested
        private HashSet<String> _UniqueRequestedPaths = new HashSet<String>();
        /// <summary>
        /// Holds the same paths as _UniqueRequestedPaths, in first-request order. Entries are only
        /// appended or cleared, which lets UpdateRequestedPathList append just the tail.
        /// </summary>
        private List<String> _RequestedPathsInOrder = new List<String>();


        /// <summary>
        /// Declared as BindingList but created as a SortableBindingList. RootDirs exposes this same
        /// object, and saveButton_Click serializes it.
        /// </summary>
        private readonly BindingList<RootDir> _rootDirs = new SortableBindingList<RootDir>();
        
        /// <summary>
        /// Keeps entries of every type, including hidden ones, so that switching a type back on can
        /// rebuild the list view in the original order.
        /// </summary>
        private List<MessageEntry> _Messages = new List<MessageEntry>();

        /// <summary>
        /// Null until EnableLogfile opens a writer.
        /// </summary>
        public System.IO.StreamWriter LogFile = null;

        /// <summary>
        /// Created once in the constructor and exposed through the DeviceManager property; the
        /// grids and button handlers index its Devices list by row.
        /// </summary>
        private DeviceManager _deviceManager;

        /// <summary>
        /// Assigned only in the constructor. When true, AddLogMessage and UpdateRequestedPathList
        /// return at once and the extended list-view styles are not set.
        /// </summary>
        public readonly bool IsRunningOnMono = false;
        /// <summary>
        /// Shared by the save and open dialogs as their start folder. It begins at the user profile
        /// folder and changes only after a successful save or load.
        /// </summary>
        private string _lastSaveDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        /// <summary>
        /// Win32 SendMessage, used here only to read and write extended list-view styles; the int
        /// result of the get call is the current style mask.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr handle, int messg, int wparam, int lparam);


        /// <summary>
        /// InitializeComponent must run first, because every handler below attaches to controls it
        /// creates, and the grids' designer binding sources are then replaced with the real lists.
        /// </summary>
        public MainPanel()
        {
            InitializeComponent();
            

            // The folder browser starts at the parent of the application's startup folder.
            folderBrowserDialog1.SelectedPath = Path.GetDirectoryName(Application.StartupPath);
            // valdation
            dataGridView_Roots.CellValidating += dataGridView_Roots_CellValidating;
            dataGridView_Roots.CellEndEdit += dataGridView_Roots_CellEndEdit;
            dataGridView_Roots.LostFocus += dataGridView_LostFocus;
            dataGridView_Roots.SelectionChanged += dataGridView_Roots_SelectionChanged;

            // Set again in code so that binding the device list below does not add a column for
            // every Device property; only the designer columns with DataPropertyName are used.
            dataGridView_Devices.AutoGenerateColumns = false;
            dataGridView_Devices.CellValidating += dataGridView_Devices_CellValidating;
            dataGridView_Devices.CellBeginEdit += dataGridView_Devices_CellBeginEdit;
            dataGridView_Devices.CellEndEdit += dataGridView_Devices_CellEndEdit;
            dataGridView_Devices.LostFocus += dataGridView_LostFocus;
            dataGridView_Devices.Sorted += dataGridView_Devices_Sorted;
            dataGridView_Devices.SelectionChanged += dataGridView_Devices_SelectionChanged;
            dataGridView_Devices.CellFormatting += dataGridView_Devices_CellFormatting;
            dataGridView_Devices.CellClick += dataGridView_Devices_CellClick;

            // AllowEdit lets grid edits write back into the RootDir objects. The new BindingSource
            // replaces the designer's rootDirBindingSource as the data source.
            _rootDirs.AllowEdit = true;
            dataGridView_Roots.DataSource = new BindingSource(_rootDirs, null);

            // The separator style is decided once here. FixPath relies on it to rewrite loaded
            // root paths for the current platform.
            _pathSeperator = Path.DirectorySeparatorChar.ToString();
            if (_pathSeperator == "/")
            {
                _bUnixMode = true;
            }

            // Checking for the Mono.Runtime type is how Mono is detected. On Mono the activity log
            // and the requested-file list are skipped to save memory.
            if (Type.GetType("Mono.Runtime") != null)
            {
                IsRunningOnMono = true;
            }
            else if (!DesignMode)
            {
                columnConnectButton.FlatStyle = FlatStyle.Flat; //This makes the Column flat so the Buttons are shown on Mono
            }
            
            // DesignMode is still false inside the constructor, so this guard may not hold at
            // design time.
            if (!DesignMode) //Timer throws exceptions in Design Mode!
            {
                // A Windows Forms timer, so the Tick handler runs on the UI thread and can touch
                // the grid directly.
                _updateTimer = new System.Windows.Forms.Timer();
                _updateTimer.Interval = 1000;
                // Repaints the device grid once a second, so status and progress columns change
                // even without list events.
                _updateTimer.Tick += (o, e) => dataGridView_Devices.Refresh();
                _updateTimer.Start();
            }

            // The panel passes itself and the number 4227 to the DeviceManager. The Port property
            // is not passed here, so setting Port later does not change this.
            _deviceManager = new DeviceManager(this, 4227);

            // Connections registered under the key FSRV each get a new FileServeMessageHandler
            // holding this panel. The connect-button click looks up connections by the same "FSRV"
            // string, so the two must match.
            _deviceManager.RegisterConnectionHandler("FSRV", (DeviceConnection connection) => new FileServeMessageHandler(this, connection));
            _deviceManager.RegisterConnectionHandler("SCVR", (DeviceConnection connection) => new SceneViewerMessageHandler(this, connection));

            // Every change in the device list re-evaluates whether the remove button can be
            // enabled.
            _deviceManager.Devices.ListChanged += Devices_ListChanged;

            // Grid rows map directly to Devices indexes; the cell handlers below index Devices
            // with e.RowIndex on that basis.
            dataGridView_Devices.DataSource = new BindingSource(_deviceManager.Devices, null);
            
            // Setting index 0 raises SelectedIndexChanged, which sets _CurLogFilter to 8 - 0 =
            // Debug and calls TriggerDelayedUpdate(true). If the panel has no window handle yet,
            // that call returns before starting a timer.
            ComboDeviceLogLevel.SelectedIndex = 0; //Set combobox to "all" when starting RCH

            if (!IsRunningOnMono)
            {
                // These are the standard list-view message and style values used with SendMessage
                // below.
                const int LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1036;
                const int LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1037;
                const int LVS_EX_DOUBLEBUFFER = 0x00010000;
                const int LVS_EX_BORDERSELECT = 0x00008000;

                // Reads the current extended style and ORs in double buffering and border select,
                // so flags already set stay on.
                SendMessage(listViewMessages.Handle, LVM_SETEXTENDEDLISTVIEWSTYLE, 0, SendMessage(listViewMessages.Handle, LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0) | LVS_EX_DOUBLEBUFFER | LVS_EX_BORDERSELECT);
                SendMessage(DeviceLogList.Handle, LVM_SETEXTENDEDLISTVIEWSTYLE, 0, SendMessage(DeviceLogList.Handle, LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0) | LVS_EX_DOUBLEBUFFER | LVS_EX_BORDERSELECT);
                SendMessage(ListRequestedFiles.Handle, LVM_SETEXTENDEDLISTVIEWSTYLE, 0, SendMessage(ListRequestedFiles.Handle, LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0) | LVS_EX_DOUBLEBUFFER | LVS_EX_BORDERSELECT);
            }
        }

        /// <summary>
        /// Blocks IP edits for devices that are currently visible, and shows a tooltip explaining
        /// why. Other columns are not checked here.
        /// </summary>
        private void dataGridView_Devices_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Rows past the end of Devices can appear while the grid and the list are out of step,
            // so they are ignored.
            if ((e.RowIndex < 0) || (e.RowIndex >= DeviceManager.Devices.Count))
                return;
            // Only the IP column is editable by design; the profile, name, status and progress
            // columns are ReadOnly in the designer.
            if (e.ColumnIndex == columnDeviceIP.Index)
            {
                var device = DeviceManager.Devices[e.RowIndex];
                // Only devices that are not visible on the network can have their IP edited by
                // hand.
                if (device.Visible)
                {
                    ShowToolTip(dataGridView_Devices, e.ColumnIndex, e.RowIndex, "You cannot edit the IP of a device that is visible in the network.");
                    e.Cancel = true;
                }
                
            }
        }

        /// <summary>
        /// Toggles the connection of a device when its connect-button cell is clicked. Clicks on
        /// the header row (index -1) or on rows past the list are ignored.
        /// </summary>
        private void dataGridView_Devices_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if ( e.RowIndex < 0 || e.RowIndex>= _deviceManager.Devices.Count) return;
            if (e.ColumnIndex == columnConnectButton.Index) //Look in icon for device status
            {
                var device = _deviceManager.Devices[e.RowIndex];
                // The device's connection map is locked while reading the FSRV state and acting on
                // it, so another thread cannot change it in between.
                lock (device.Connections) //Lock the connections while we retrieve the connection, and make modifications if necessary
                {
                    // A device counts as disconnected when it has no FSRV connection or that
                    // connection is DISCONNECTED. In either case the click connects; otherwise it
                    // disconnects.
                    if (!device.Connections.ContainsKey("FSRV") || device.Connections["FSRV"].State == DeviceConnection.ConnectionState.DISCONNECTED)
                        _deviceManager.OnUserConnect(device);
                    else
                        _deviceManager.OnUserDisconnect(device);
                }
                
            }
        }

        /// <summary>
        /// Runs every time a cell is painted, including the once-a-second Refresh, so row styling
        /// follows the device's current state through Device.AdjustStyle.
        /// </summary>
        private void dataGridView_Devices_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _deviceManager.Devices.Count)
                return;
            _deviceManager.Devices[e.RowIndex].AdjustStyle(e.CellStyle);
        }

        /// <summary>
        /// May be raised on whatever thread changes Devices; UpdateDeviceButtons posts its work to
        /// the UI thread.
        /// </summary>
        private void Devices_ListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateDeviceButtons();
        }

        private void dataGridView_Devices_SelectionChanged(object sender, EventArgs e)
        {
            UpdateDeviceButtons();
        }

        /// <summary>
        /// The remove-root button is usable only while a cell is selected. Losing focus clears the
        /// selection and so disables it again.
        /// </summary>
        private void dataGridView_Roots_SelectionChanged(object sender, EventArgs e)
        {
            bool selected = dataGridView_Roots.SelectedCells.Count > 0;
            removeRootButton.Enabled = selected;
        }

        private void dataGridView_Devices_Sorted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Used by both grids. Clearing the selection raises SelectionChanged, which updates the
        /// matching remove button.
        /// </summary>
        private void dataGridView_LostFocus(object sender, EventArgs e)
        {
            (sender as DataGridView).ClearSelection();
        }

        /// <summary>
        /// Returns the device of the selected row, or of the cell being edited when nothing is
        /// selected. With MultiSelect off, at most one row can be selected.
        /// </summary>
        private Device SelectedDevice
        {
            get
            {
                int index;
                // A selected cell takes priority over a cell in edit mode.
                if (dataGridView_Devices.SelectedCells.Count >= 1)
                {
                    index = dataGridView_Devices.SelectedCells[0].RowIndex;
                }
                else if (dataGridView_Devices.CurrentCell != null && dataGridView_Devices.CurrentCell.IsInEditMode) //Some device is currently edited
                {
                    index = dataGridView_Devices.CurrentCell.RowIndex;
                }
                else
                {
                    return null;
                }
                // The row index can run past Devices while the grid lags behind the list, in which
                // case the result is null.
                return index < _deviceManager.Devices.Count ? _deviceManager.Devices[index] : null;
            }
        }

        /// <summary>
        /// Finds the row the same way as SelectedDevice, but returns the raw row index, or -1,
        /// without checking it against Devices.
        /// </summary>
        private int SelectedDeviceIndex
        {
            get
            {
                if (dataGridView_Devices.SelectedCells.Count >= 1)
                {
                    return dataGridView_Devices.SelectedCells[0].RowIndex;
                }
                else if (dataGridView_Devices.CurrentCell.IsInEditMode) //Some device is currently edited
                {
                    return dataGridView_Devices.CurrentCell.RowIndex;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Counts over _Messages, which holds the whole capped history including hidden types, so
        /// the labels do not change when a type is filtered out. Each count is a separate pass over
        /// the list.
        /// </summary>
        private void UpdateButtonLabels()
        {
            int errors = _Messages.Count(M => M.Type == MessageEntry.MessageType.Error);
            int warnings = _Messages.Count(M => M.Type == MessageEntry.MessageType.Warning);
            int messages = _Messages.Count(M => M.Type == MessageEntry.MessageType.Message);
            
            // Exactly one uses the singular form. Zero and every other count use the plural, such
            // as "0 Errors".
            toggleErrorButton.Text = (errors != 1) ? errors + " Errors" : "1 Error";
            toggleWarningButton.Text = (warnings != 1) ? warnings + " Warnings" : "1 Warning";
            toggleMessagesButton.Text = (messages != 1) ? messages + " Messages" : "1 Message";
        }

        /// <summary>
        /// Runs on ListChanged and on selection changes. It enables the remove-device button only
        /// when SelectedDevice resolves to a row inside Devices.
        /// </summary>
        public void UpdateDeviceButtons()
        {
            // BeginInvoke needs a window handle. Before one exists, the button state is not
            // updated.
            if (!IsHandleCreated)
                return;

            // Posted to the UI thread because ListChanged may be raised from a background thread.
            BeginInvoke(new Action (() => {
                var device = SelectedDevice;
                bool selected = SelectedDevice != null;

                removeDeviceButton.Enabled = selected;
            }));
        }

        /// <summary>
        /// Maps a message type to its toggle button. Types other than the three known ones count as
        /// visible.
        /// </summary>
        private bool MessageTypeVisible( MessageEntry.MessageType Type)
        {
            switch(Type)
            {
                case MessageEntry.MessageType.Message:
                    return toggleMessagesButton.Checked;
                case MessageEntry.MessageType.Warning:
                    return toggleWarningButton.Checked;
                case MessageEntry.MessageType.Error:
                    return toggleErrorButton.Checked;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Builds one activity-log row. The first subitem is empty so the narrow first column shows
        /// only the icon, chosen by ImageKey from the type name ("Error", "Warning" or "Message" in
        /// imageListIcons).
        /// </summary>
        private void CreateAndAddListviewItem(MessageEntry Message)
        {
            ListViewItem ListItem = new ListViewItem(new[] { "", Message.Description });
            // Tag keeps the entry so UpdateMessages can later find rows by their type.
            ListItem.Tag = Message;
            ListItem.ImageKey = Message.Type.ToString();
            // The list view is capped separately from _Messages, because hidden types are not
            // added here. The oldest visible row is dropped first.
            while (listViewMessages.Items.Count >= MaxMessages)
            {
                listViewMessages.Items.RemoveAt(0);
            }
            listViewMessages.Items.Add(ListItem);
        }
        

        /// <summary>
        /// Hiding a type removes only its rows. Showing a type clears the view and replays
        /// _Messages, because a returning type has to be interleaved with the rows already shown.
        /// </summary>
        private void UpdateMessages( MessageEntry.MessageType Type, bool Show)
        {
            //Remove all Messages of the given type cuz we dont need to display them anymore
            if (!Show)
            {
                // The matching rows are first copied into a separate list, since removing items
                // from Items while enumerating it would break the enumeration.
                List<ListViewItem> messagesToRemove = new List<ListViewItem>(
                listViewMessages.Items.OfType<ListViewItem>().Where(LVI => (((LVI.Tag as MessageEntry).Type) == Type)));
                listViewMessages.SuspendLayout();
                foreach (var item in messagesToRemove)
                    listViewMessages.Items.Remove(item);
                messagesToRemove.Clear();
                listViewMessages.ResumeLayout(true);
                // EnsureVisible is called only when rows remain, because index -1 is not valid.
                if (listViewMessages.Items.Count > 0)
                    listViewMessages.EnsureVisible(listViewMessages.Items.Count - 1);
            }
            else //Clear all messages and generate a new list in the correct order
            {
                listViewMessages.SuspendLayout();
                listViewMessages.Items.Clear();
                // The replay goes through CreateAndAddListviewItem, so the row cap is applied
                // again. For example, with a cap of 500 and 800 visible entries, only the newest
                // 500 remain.
                foreach (MessageEntry message in _Messages)
                {
                    switch (message.Type)
                    {
                        case MessageEntry.MessageType.Error:
                            if (toggleErrorButton.Checked)
                                CreateAndAddListviewItem(message);
                            break;
                        case MessageEntry.MessageType.Warning:
                            if (toggleWarningButton.Checked)
                                CreateAndAddListviewItem(message);
                            break;
                        case MessageEntry.MessageType.Message:
                            if (toggleMessagesButton.Checked)
                                CreateAndAddListviewItem(message);
                            break;
                    }
                }
                listViewMessages.ResumeLayout(false);
                if (listViewMessages.Items.Count > 0)
                    listViewMessages.EnsureVisible(listViewMessages.Items.Count - 1);
            }
            
        }
        

        /// <summary>
        /// Empties both the stored history and the view, so the toggle labels return to "0 Errors",
        /// "0 Warnings" and "0 Messages".
        /// </summary>
        private void ClearMessages()
        {
            _Messages.Clear();
            listViewMessages.SuspendLayout(); 
            listViewMessages.Items.Clear();
            listViewMessages.ResumeLayout(true);
            UpdateButtonLabels();
        }

        /// <summary>
        /// Converts every separator to the current platform's. For example, "a/b\c" becomes "a\b\c"
        /// on Windows and "a/b/c" on Unix.
        /// </summary>
        public string FixPath(string path)
        {
            if (_bUnixMode)
            {
                return path.Replace('\\', '/');
            }
            else
                return path.Replace('/', '\\');
        }

        /// <summary>
        /// Finds the SDK folder by walking up from the executable, and caches the answer in
        /// _sdkRoot.
        /// </summary>
        private string GetSdkRoot()
        {
            // The cached result is returned as-is on later calls, even when it is only the
            // fallback drive root.
            if (_sdkRoot != null)
                return _sdkRoot;

            // Check if the app is inside the SDK path
            _sdkRoot = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            char sep = System.IO.Path.DirectorySeparatorChar;
            // Walks up from the executable folder until it reaches a volume root, looking for
            // Data/Vision/Base. If nothing is found, the warning is shown and _sdkRoot is left at
            // the drive root. That value is cached, so the warning appears only once.
            while (System.IO.Directory.GetDirectoryRoot(_sdkRoot) != _sdkRoot)
            {
                // For example, starting from C:\x\y\bin, the checks are
                // C:\x\y\bin\Data\Vision\Base, then C:\x\y\Data\Vision\Base, then
                // C:\x\Data\Vision\Base, stopping at C:\ where the loop condition fails.
                if (System.IO.Directory.Exists(_sdkRoot + sep + "Data" + sep + "Vision" + sep + "Base"))
                {
                    // The vFileServe.exe file is inside the SDK path
                    return _sdkRoot;
                }
                // Appending ".." and normalizing with GetFullPath yields the parent folder, so
                // each pass moves exactly one level up.
                _sdkRoot = System.IO.Path.GetFullPath(_sdkRoot + sep + "..");
            }

            MessageBox.Show("The SDK root could not be found! Make sure the executable resides within the Vision SDK folder.",
                "SDK root not found!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return _sdkRoot;
        }

        /// <summary>
        /// Adds without validation, unlike grid edits. Names coming from a settings file or from
        /// AddDefaultDataDirs are not checked for emptiness or uniqueness.
        /// </summary>
        private void AddRootDirectory(string rootName, string path)
        {
            _rootDirs.Add(new RootDir(rootName, path));
        }

        private delegate void AddLogMessageDelegate(MessageEntry Message);
        /// <summary>
        /// May be called from any thread. Off the UI thread it re-posts itself with BeginInvoke and
        /// returns at once, without waiting for the row to be added.
        /// </summary>
        public void AddLogMessage(MessageEntry Message)
        {
            //Dont add to log listview on mono -> Save ram
            if (IsRunningOnMono)
                return;
            // needed if called from background thread
            if (InvokeRequired)
            {
                BeginInvoke(new AddLogMessageDelegate(this.AddLogMessage), new object[] { Message });
                return;
            }

            // This method always runs on the UI thread, because background callers are re-posted
            // above, so _Messages needs no lock.
            _Messages.Add(Message);

            //Remove the oldest messages once the limit is reached
            if (_Messages.Count >= MaxMessages)
            {
                // Trims the history to exactly MaxMessages. For example, with MaxMessages 500, the
                // 501st entry removes 1; if MaxMessages is lowered to 100 while 500 are stored,
                // the next add removes 401.
                _Messages.RemoveRange(0, _Messages.Count-MaxMessages);

            }

            UpdateButtonLabels();

            // Entries of hidden types stay in _Messages and in the counts, but get no row and are
            // not written to the console.
            if (MessageTypeVisible(Message.Type))
            {
                CreateAndAddListviewItem(Message);
                if (listViewMessages.Items.Count > 0) //Keep list scrolled, dont cause InvalidArgument Exception (this is because on Liste is anchored to bottom, thats why you can see but not scroll)
                    listViewMessages.EnsureVisible(listViewMessages.Items.Count - 1);
                Console.WriteLine(Message.Description);
            }
        }

        /// <summary>
        /// Returns the bound list itself, so changes made through it show up in the roots grid.
        /// </summary>
        public IList<RootDir> RootDirs
        {
            get { return _rootDirs; }
        }

        public DeviceManager DeviceManager
        {
            get { return _deviceManager; }
        }

        /// <summary>
        /// Sets only the toggle state. Rows already shown are not removed or restored; only later
        /// AddLogMessage calls and the next UpdateMessages rebuild follow the new setting.
        /// </summary>
        public void SetMessageFilter(MessageEntry.MessageType Type, bool bAllow)
        {
            switch( Type)
            {
                case MessageEntry.MessageType.Error:
                    toggleErrorButton.Checked = bAllow;
                break;
                case MessageEntry.MessageType.Warning:
                    toggleWarningButton.Checked = bAllow;
                break;
                case MessageEntry.MessageType.Message:
                    toggleMessagesButton.Checked = bAllow;
                break;
            }
        }

        


        /// <summary>
        /// Lowering the cap does not trim anything right away. Both the history and the view shrink
        /// on the next added message.
        /// </summary>
        public int MaxMessages
        {
            get
            {
                return _maxMessages;
            }
            set
            {
                // Clamped to at least 1, so the trimming loops in CreateAndAddListviewItem and
                // AddLogMessage always leave room for the new entry.
                _maxMessages = Math.Max(1, value);
            }
        }

        public ushort Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public bool LogRequestedFiles
        {
            get { return _bLogRequestedFiles; }
            set { _bLogRequestedFiles = value; }
        }

        public string CachePrefix
        {
            get { return _cachePrefix; }
            set { _cachePrefix = value; }
        }



        /// <summary>
        /// Throws on a missing file or invalid XML, and leaves error handling to the caller;
        /// openButton_Click catches the exception and logs it.
        /// </summary>
        public void LoadSettingsFile(string filename)
        {
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                var xmlSerializer = new XmlSerializer(typeof(RootDir[]));
                // Deserialize runs to completion before anything in _rootDirs changes.
                var roots = new List<RootDir>((RootDir[])xmlSerializer.Deserialize(stream));
                
                // Existing roots are cleared only after deserializing succeeds, so a bad file
                // leaves the current list as it was.
                RemoveAllRootDirectories();
                foreach (RootDir current in roots)
                {
                    // Paths in the file can use either separator. They are converted to this
                    // platform's separator.
                    string path = FixPath(current.Path);
                    AddRootDirectory(current.Name, path);
                }
            }
        }

        public bool AllowExit
        {
            get { return _bAllowExit; }
            set { _bAllowExit = value; }
        }

        /// <summary>
        /// Exposes the root-directory toolbar (toolStrip2), not the device or log toolbars.
        /// </summary>
        public ToolStrip ToolStrip
        {
            get { return toolStrip2; }
        }

        public void RemoveAllRootDirectories()
        {
            _rootDirs.Clear();
        }

        /// <summary>
        /// StreamWriter with only a path creates or overwrites the file. AutoFlush pushes each
        /// write to disk without an explicit Flush.
        /// </summary>
        public void EnableLogfile(String logfilePath)
        {
            LogFile = new System.IO.StreamWriter(logfilePath);
            LogFile.AutoFlush = true;
        }

        /// <summary>
        /// Stored by EnableXmlfile; nothing else in this class reads it.
        /// </summary>
        public string XmlFilePath;

        public void EnableXmlfile(String xmlfilePath)
        {
            XmlFilePath = xmlfilePath;
        }

        /// <summary>
        /// Starts and stops only the DeviceManager. The panel's timers and lists keep running
        /// either way.
        /// </summary>
        public void StartServer()
        {
            _deviceManager.Start();
        }

        public void StopServer()
        {
            
            _deviceManager.Stop();
        }

        /// <summary>
        /// Clearing both collections leaves the list view with more rows than paths, which makes
        /// UpdateRequestedPathList empty it.
        /// </summary>
        private void ButtonClearFileList_Click(object sender, EventArgs e)
        {
            _UniqueRequestedPaths.Clear();
            _RequestedPathsInOrder.Clear();
            UpdateRequestedPathList();
        }
        
        private void ButtonExportFileList_Click(object sender, EventArgs e)
        {
            //Show SaveFileDialog
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Text Files|*.txt";
            sfd.FilterIndex = 1;
            sfd.AddExtension = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                ExportRequestedPathList(sfd.FileName);
            }
        }


        /// <summary>
        /// Sorted with the default string comparer, so ["b/x", "a/y"] is written as "a/y" then
        /// "b/x", one path per line.
        /// </summary>
        private void ExportRequestedPathList(string sFile)
        {
            // The export comes from the unique set and is sorted, so it does not follow request
            // order.
            string[] sArray = new string[_UniqueRequestedPaths.Count];
            _UniqueRequestedPaths.CopyTo(sArray);
            Array.Sort(sArray);
            System.IO.File.WriteAllLines(sFile, sArray);

        }
        

        private delegate void AddItemCallback();
        /// <summary>
        /// Appends only the paths the list view does not show yet, and rebuilds from scratch only
        /// when the view has more rows than there are paths.
        /// </summary>
        private void UpdateRequestedPathList()
        {
            //Dont update the requestedpaths list on mono -> save ram
            if (IsRunningOnMono)
                return;
            if (InvokeRequired)
            {
                AddItemCallback cb = new AddItemCallback(UpdateRequestedPathList);
                // No arguments are passed, matching the parameterless AddItemCallback.
                BeginInvoke(cb, (object[])null);
                return;
            }

            ListRequestedFiles.SuspendLayout();

            /* Don't update selection if either
             * - nothing is selected
             * - or last item is selected (i.e. user wants to autoscroll)
             */
            bool update_selection =
                ListRequestedFiles.SelectedIndices.Count < 1 ||
                ListRequestedFiles.SelectedIndices.Count == 1 &&
                ListRequestedFiles.SelectedIndices[0] == ListRequestedFiles.Items.Count - 1;


            // Make sure we have a column
            if (ListRequestedFiles.Columns.Count == 0)
                ListRequestedFiles.Columns.Add("Files");

            // force complete reconstruction if not ourselves -> If the file is bigger it MUST have changed
            if (ListRequestedFiles.Items.Count > _RequestedPathsInOrder.Count)
                ListRequestedFiles.Items.Clear();

            // The current row count is the first missing index. For example, with 3 rows and 5
            // paths, indexes 3 and 4 are added.
            int n_lines_listview = ListRequestedFiles.Items.Count;
            for (int i = n_lines_listview; i < _RequestedPathsInOrder.Count; i++)
                ListRequestedFiles.Items.Add(_RequestedPathsInOrder[i]);
            


            // When the user had selected a row other than the last one, the selection and scroll
            // position are left alone.
            if (update_selection)
            {
                ListRequestedFiles.SelectedIndices.Clear();
                if (ListRequestedFiles.Items.Count > 0)
                {
                    ListRequestedFiles.SelectedIndices.Add(ListRequestedFiles.Items.Count - 1);
                    ListRequestedFiles.EnsureVisible(ListRequestedFiles.Items.Count - 1);
                }
            }
            
            // Column widths are recomputed on each update so that long paths stay readable.
            ListRequestedFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            ListRequestedFiles.ResumeLayout();
        }

        /// <summary>
        /// Null paths, and every path while LogRequestedFiles is false, are ignored. The list-view
        /// update is re-posted to the UI thread when needed.
        /// </summary>
        public void AddRequestedPath(String orgFile)
        {
            // path normalization
            if (LogRequestedFiles && orgFile != null)
            {
                String f = orgFile.Replace("\\", "/");
                // Backslashes are turned into forward slashes before the duplicate check, so "a\b"
                // and "a/b" count as one file. The set rejects duplicates, and the ordered list
                // records each path only the first time it is seen.
                if (_UniqueRequestedPaths.Add(f))
                {
                    _RequestedPathsInOrder.Add(f);
                    UpdateRequestedPathList();
                }
            }
        }

        /// <summary>
        /// A new root is added with an empty name; the name must then be typed, and if the edit
        /// ends empty, dataGridView_Roots_CellEndEdit removes the row again.
        /// </summary>
        private void addRootButton_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "Select a folder as an additional project root folder.";
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {

                string rootName = "";
                AddRootDirectory(rootName, folderBrowserDialog1.SelectedPath);
                // The new root is assumed to be the last grid row, and its name cell is opened for
                // editing right away.
                dataGridView_Roots.CurrentCell = dataGridView_Roots.Rows[dataGridView_Roots.Rows.Count - 1].Cells[columnRootName.Index];
                dataGridView_Roots.BeginEdit(true);
            }
        }

        private void removeRootButton_Click(object sender, EventArgs e)
        {
            if (dataGridView_Roots.SelectedCells.Count > 0)
            {
                // For example, with rows 0 to 3, removing row 2 selects row 1, and removing row 0
                // selects the row that moves up into slot 0.
                int rowToSelect = dataGridView_Roots.SelectedCells[0].RowIndex;
                // After removal the row above gets the selection, or row 0 if the first row was
                // removed.
                int newRowToSelect = Math.Max(rowToSelect - 1, 0);

                // A name edit in progress is dropped first, so the grid does not end it on the
                // removed row.
                dataGridView_Roots.CancelEdit();
                // Removes by the grid's row index, treating it as the _rootDirs index.
                _rootDirs.RemoveAt(rowToSelect);

                //Select the next row
                if (dataGridView_Roots.Rows.Count > newRowToSelect)
                    dataGridView_Roots.Rows[newRowToSelect].Selected = true;
            }
        }

        /// <summary>
        /// Click flips Checked by hand, which works because CheckOnClick is not enabled on these
        /// buttons; with it on, the state would flip twice per click.
        /// </summary>
        private void toggleErrorButton_Click(object sender, EventArgs e)
        {
            toggleErrorButton.Checked = !toggleErrorButton.Checked;
            UpdateMessages(MessageEntry.MessageType.Error, toggleErrorButton.Checked);
        }

        private void toggleWarningButton_Click(object sender, EventArgs e)
        {
            toggleWarningButton.Checked = !toggleWarningButton.Checked;
            UpdateMessages(MessageEntry.MessageType.Warning, toggleWarningButton.Checked);
        }

        private void toggleMessagesButton_Click(object sender, EventArgs e)
        {
            toggleMessagesButton.Checked = !toggleMessagesButton.Checked;
            UpdateMessages(MessageEntry.MessageType.Message, toggleMessagesButton.Checked);
        }

        private void clearLogButton_Click(object sender, EventArgs e)
        {
            ClearMessages();
        }

        /// <summary>
        /// A failed save is logged to the activity log as an error, and no exception reaches the
        /// caller.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            var saveDialog = new SaveFileDialog();
            // Uses the same folder field as the open dialog, so after a save the next load starts
            // in that folder.
            saveDialog.InitialDirectory = _lastSaveDir;
            saveDialog.Filter = "XML Files|*.xml";
            DialogResult result = saveDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    var xmlSerializer = new XmlSerializer(typeof(RootDir[]));
                    // FileMode.Create replaces an existing file of the same name.
                    using (var stream = new FileStream(saveDialog.FileName, FileMode.Create))
                    {
                        xmlSerializer.Serialize(stream, RootDirs.ToArray());
                        // The last folder used is remembered only after a successful write.
                        _lastSaveDir = Path.GetDirectoryName(saveDialog.FileName);
                    }
                }
                catch (Exception ex)
                {
                    AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error,
                        String.Format("Failed to save settings file '{0}': {1}", saveDialog.FileName, ex.Message)));
                }
            }
        }

        /// <summary>
        /// Failures from LoadSettingsFile are logged as errors, and the folder is remembered only
        /// after a successful load.
        /// </summary>
        private void openButton_Click(object sender, EventArgs e)
        {
            var openDialog = new System.Windows.Forms.OpenFileDialog();
            openDialog.InitialDirectory = _lastSaveDir;
            openDialog.Filter = "XML Files|*.xml";
            DialogResult result = openDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    LoadSettingsFile(openDialog.FileName);
                    _lastSaveDir = Path.GetDirectoryName(openDialog.FileName);
                }
                catch (Exception ex)
                {
                    AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error, 
                        String.Format("Failed to load settings file '{0}': {1}", openDialog.FileName, ex.Message)));
                }
            }
        }
        
        private void listView_Devices_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Handles the "..." button column: the chosen folder is written into the Path cell of the
        /// same row, which updates the bound RootDir.
        /// </summary>
        private void dataGridView_Roots_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == columnRootPathButton.Index)
            {
                var dialogResult = folderBrowserDialog1.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    dataGridView_Roots[columnRootPath.Index, e.RowIndex].Value = folderBrowserDialog1.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Checks a root name in three steps: not empty, no invalid file-name characters, and
        /// unique. The first failing check cancels the edit and shows a tooltip.
        /// </summary>
        void dataGridView_Roots_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == columnRootName.Index)
            {
                string name = e.FormattedValue as string;
                if (string.IsNullOrEmpty(name))
                {
                    ShowToolTip(dataGridView_Roots, e.ColumnIndex, e.RowIndex, "Root name must not be empty");
                    e.Cancel = true;
                }
                else if (Path.GetInvalidFileNameChars().Any(c => name.Contains(c)))
                {
                    ShowToolTip(dataGridView_Roots, e.ColumnIndex, e.RowIndex, 
                        "The root name must not contain any of the following characters: " + 
                        string.Join("", Path.GetInvalidFileNameChars()));
                    e.Cancel = true;
                }
                else if (_rootDirs.Any(dir => _rootDirs.IndexOf(dir) != e.RowIndex && dir.Name == name))
                {
                    ShowToolTip(dataGridView_Roots, e.ColumnIndex, e.RowIndex, "The root name must be unique");
                    e.Cancel = true;
                }
            }
            else if (e.ColumnIndex == columnRootPath.Index)
            {
                // A missing directory only shows a tooltip. The edit is not cancelled, so such a
                // path can still be stored.
                if (!Directory.Exists((e.FormattedValue as string)))
                {
                    ShowToolTip(dataGridView_Roots, e.ColumnIndex, e.RowIndex, "Directory does not exist");
                }
            }
        }

        /// <summary>
        /// Looks at the name cell no matter which column was edited, so ending a path edit on a row
        /// that still has no name also removes that row.
        /// </summary>
        void dataGridView_Roots_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // A new root starts with an empty name. If the edit ends with the name still empty,
            // the row is removed, so nameless roots do not stay.
            if (string.IsNullOrEmpty((dataGridView_Roots[columnRootName.Index, e.RowIndex].Value as string)))
            {
                _rootDirs.RemoveAt(e.RowIndex);
            }
        }



        /// <summary>
        /// Validates an edited IP in three steps: not empty, parsable, and not used by another
        /// device. Each failure colors the editor red, shows a tooltip and cancels the edit.
        /// </summary>
        private void dataGridView_Devices_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == columnDeviceIP.Index)
            {
                string address = e.FormattedValue as string;
                if (string.IsNullOrEmpty(address))
                {
                    // A red background with black text marks the editor as invalid while the
                    // tooltip gives the reason.
                    dataGridView_Devices.EditingControl.BackColor = Color.Red;
                    dataGridView_Devices.EditingControl.ForeColor = Color.Black;
                    ShowToolTip(dataGridView_Devices, e.ColumnIndex, e.RowIndex, "IP address must not be empty.");
                    e.Cancel = true;
                    return;
                }

                try
                {
                    // IPAddress.Parse also accepts IPv6 and short forms, such as "10.1", which
                    // parses as 10.0.0.1. Only success or failure matters here; the typed text
                    // itself is kept.
                    System.Net.IPAddress.Parse(address);
                }
                catch (Exception ex)
                {
                    dataGridView_Devices.EditingControl.BackColor = Color.Red;
                    dataGridView_Devices.EditingControl.ForeColor = Color.Black;
                    ShowToolTip(dataGridView_Devices, e.ColumnIndex, e.RowIndex, $"Invalid IP address: {ex.Message}");
                    e.Cancel = true;
                    return;
                }


                // The device at the edited row is left out, so keeping the same IP passes. Any
                // other device with the same address blocks the edit.
                if (_deviceManager.Devices.Any(device => device != _deviceManager.Devices[e.RowIndex] && device.Address == address))
                {
                    dataGridView_Devices.EditingControl.BackColor = Color.Red;
                    dataGridView_Devices.EditingControl.ForeColor = Color.Black;
                    ShowToolTip(dataGridView_Devices, e.ColumnIndex, e.RowIndex, "This IP is already used for another device. The IP address must be unique." );
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs when an IP edit ends. The device config is saved at the end in both branches.
        /// </summary>
        void dataGridView_Devices_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            
            // A device added with an empty address is removed if no IP was entered. The device
            // config is saved in either case.
            if (string.IsNullOrEmpty((dataGridView_Devices[columnDeviceIP.Index, e.RowIndex].Value as string)))
            {
                try
                {
                    // Any exception from the removal is swallowed, so the config save below still
                    // runs.
                    _deviceManager.Devices.RemoveAt(e.RowIndex);
                }
                catch { }
            }
            else
            {
                // The remove button stays disabled until the next selection change calls
                // UpdateDeviceButtons.
                removeDeviceButton.Enabled = false;
            }
            _deviceManager.SaveDeviceConfig();
        }

        private void addDeviceButton_Click(object sender, EventArgs e)
        {
            // A device is added with an empty address. The grid then moves to its IP cell, and the
            // CellEndEdit handler removes it again if left empty.
            Device device = _deviceManager.FindOrAddDevice("", "<unknown>", "", "", 2);
            // Relies on the new device being the last grid row, then opens its IP cell for typing.
            dataGridView_Devices.CurrentCell = dataGridView_Devices.Rows[dataGridView_Devices.Rows.Count - 1].Cells[columnDeviceIP.Index];
            dataGridView_Devices.BeginEdit(true);
        }

        /// <summary>
        /// Removes the selected device after disconnecting it.
        /// </summary>
        private void removeDeviceButton_Click(object sender, EventArgs e)
        {
            if (SelectedDevice != null)
            {
                // The device is disconnected before it is removed from the list.
                _deviceManager.OnUserDisconnect(_deviceManager.Devices[SelectedDeviceIndex]);
                // SelectedDeviceIndex is read again after the disconnect and must still name the
                // same row.
                _deviceManager.Devices.RemoveAt(SelectedDeviceIndex);
            }
        }

        /* Log Entries Window */ 
        LogMsgType _CurLogFilter = LogMsgType.Debug;
        /// <summary>
        /// Raw device log, appended from any thread inside lock(_LogEntries). The same lock also
        /// guards the clearing of _FilteredLogEntries.
        /// </summary>
        List<DeviceLogMsg> _LogEntries = new List<DeviceLogMsg>();
        /// <summary>
        /// Filtered view read by RetrieveVirtualItem. It is rebuilt only on the UI thread, in
        /// CreateFilteredList through the posted timer callback, or cleared in
        /// ClearDeviceLog_Click.
        /// </summary>
        List<DeviceLogMsg> _FilteredLogEntries = new List<DeviceLogMsg>();
        string _LogFilterText = "";

        /// <summary>
        /// One device-log entry. Indentation becomes the list item's IndentCount.
        /// </summary>
        struct DeviceLogMsg
        {
            public String Text;
            public LogMsgType MessageType;
            public int Indentation;

            public DeviceLogMsg(String sText, LogMsgType eMsgType, int iIndentation)
            {
                Text = sText;
                MessageType = eMsgType;
                Indentation = iIndentation;
            }
        }

        /// <summary>
        /// Lower non-negative values are more severe. The filter keeps entries whose value is at
        /// most the chosen level; for example, level Warning (4) keeps None through Warning plus
        /// the block markers.
        /// </summary>
        public enum LogMsgType : int
        {
            /* These are for messages generated by Begin/EndBlock */
            BeginBlock = -2,
            EndBlock = -1,

            /* All Exception stuff is always displayed */
            None = 0,
            FatalError = 1,
            Error = 2,
            SeriousWarning = 3,
            Warning = 4,
            Success = 5,

            /* Level Info: 0+ */
            Info = 6,
            
            /* Level Dev: 1+ */
            Dev = 7,

            /* Level Debug: 2+ */
            Debug = 8
        };

        /// <summary>
        /// Only appends under the lock and asks for a delayed refresh, so callers on any thread
        /// return quickly. The list is not touched here.
        /// </summary>
        public void AddDeviceLogMessage(LogMsgType Type, String Message, int Indentation)
        {
            DeviceLogMsg item = new DeviceLogMsg(Message, Type, Indentation);

            // Protect add to list with lock
            lock (_LogEntries)
            {
                _LogEntries.Add(item);
            }

            TriggerDelayedUpdate(false);
        }

        /// <summary>
        /// In virtual mode the list view asks for each visible row by index, and this handler
        /// builds it from _FilteredLogEntries.
        /// </summary>
        private void DeviceLogList_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // VirtualListSize can be larger than _FilteredLogEntries for a moment. For indexes
            // past the end, a blank item is returned so the call does not throw.
            if (e.ItemIndex >= _FilteredLogEntries.Count)
            {
                e.Item = new ListViewItem("");
            }
            else
            {
                // The image index is the message type plus 5, so BeginBlock (-2) maps to icon 3
                // and Debug (8) maps to icon 13. This follows the order of imageListIcons, where
                // "Msg_BlockBegin.png" is at 3. If a LogMsgType value or an image list entry is
                // reordered, the icons shift.
                int imgIdx = (int)_FilteredLogEntries[e.ItemIndex].MessageType + 5;
                // The full text also serves as the tooltip, because ShowItemToolTips is on and
                // long lines may be cut off in the 600-pixel column.
                e.Item = new ListViewItem(_FilteredLogEntries[e.ItemIndex].Text, imgIdx);
                e.Item.ToolTipText = _FilteredLogEntries[e.ItemIndex].Text;
                e.Item.IndentCount = _FilteredLogEntries[e.ItemIndex].Indentation;
            }
        }

        /// <summary>
        /// Empties both lists under the lock, then clears the view at once through the
        /// filters-changed path.
        /// </summary>
        private void ClearDeviceLog_Click(object sender, EventArgs e)
        {
            // Protect add to list with lock
            lock (_LogEntries)
            {
                _LogEntries.Clear();
                _FilteredLogEntries.Clear();
            }

            TriggerDelayedUpdate(true);
        }

        /// <summary>
        /// Non-null while a refresh is scheduled. The UI-thread callback resets it to null.
        /// </summary>
        System.Threading.Timer _logWindowUpdateTimer;
        /// <summary>
        /// Coalesces device-log refreshes into one rebuild per 100 ms. A true argument also empties
        /// the view at once.
        /// </summary>
        void TriggerDelayedUpdate(bool bFiltersChanged)
        {
            // Directly clear the view - this ensures that we have a responsive UI for clear calls (~100ms min delay)
            if (bFiltersChanged)
            {
                // On a filter change or a clear, the view is emptied right away and does not wait
                // for the delayed rebuild. EnsureVisible(0) runs first, while the list still has
                // rows.
                if (DeviceLogList.VirtualListSize > 0)
                {
                    DeviceLogList.EnsureVisible(0);
                    DeviceLogList.VirtualListSize = 0;
                    DeviceLogList.SelectedIndices.Clear();
                }
            }


            // If we cannot get a valid handle yet, don't try to update (and don't spawn timer)
            if (!IsHandleCreated)
                return;

            // If the log update timer already exists, don't create a new one
            if (_logWindowUpdateTimer != null)
                return;

             
            // This is a one-shot timer with a 100 ms delay and no repeat. Many calls within that
            // window are merged into one rebuild, because later calls return early while
            // _logWindowUpdateTimer is non-null.
            _logWindowUpdateTimer = new System.Threading.Timer(
                new System.Threading.TimerCallback(obj =>
                {
                    // Call Begin/EndUpdate somehow breaks batch retrieval.. so we call this on the UI thread
                    DeviceLogList.BeginInvoke(
                        new Action(() =>
                        {
                            // The field is cleared on the UI thread before rebuilding, so an add
                            // that arrives during the rebuild schedules another refresh.
                            _logWindowUpdateTimer = null;

                            // http://msdn.microsoft.com/en-us/library/system.windows.forms.listview.retrievevirtualitem%28v=vs.110%29.aspx
                            // Remainder: We are in virtual mode, which means we need to pass it an object that understands our data:
                            // Implement RetrieveVirtualItem: http://msdn.microsoft.com/en-us/library/system.windows.forms.listview.retrievevirtualitem%28v=vs.110%29.aspx
                            // We will lazily rebuild the Filtered List of all items when it changes in CreateFilteredList
                            // RetrieveVirtualItem then gets called for all the items in the view that are still visible (i.e. before DeviceLogList.VirtualListSize will update)

                            DeviceLogList.BeginUpdate();
                            CreateFilteredList();
                            // The filtered count becomes the new virtual size.
                            int newVirtualListSize = _FilteredLogEntries.Count;
                            // The old size is read before VirtualListSize is changed, so the "last
                            // row selected" test compares against the previous last row.
                            int currentVirtualListSize = DeviceLogList.VirtualListSize;

                            // Don't update selection if either
                            // - nothing is selected
                            // - or last item is selected (i.e. user wants to autoscroll)
                            bool update_selection =
                                DeviceLogList.SelectedIndices.Count == 0 ||
                                DeviceLogList.SelectedIndices.Count == 1 &&
                                DeviceLogList.SelectedIndices[0] == currentVirtualListSize - 1;

                            // For example, with an old size of 10 and row 9 selected, a rebuild to
                            // 12 entries moves the selection to row 11 and scrolls there, which
                            // keeps the log following new output.
                            DeviceLogList.VirtualListSize = newVirtualListSize;

                            if (newVirtualListSize > 0 && update_selection)
                            {
                                DeviceLogList.SelectedIndices.Clear();
                                DeviceLogList.SelectedIndices.Add(newVirtualListSize - 1);
                                DeviceLogList.EnsureVisible(newVirtualListSize - 1);
                            }
                            DeviceLogList.EndUpdate();
                        }));
                }), null, 100, System.Threading.Timeout.Infinite);
        }



        /// <summary>
        /// Trims _LogEntries to _maxLogLines, then rebuilds _FilteredLogEntries by applying the
        /// level filter, collapsing empty blocks and matching the search text, all under
        /// lock(_LogEntries).
        /// </summary>
        void CreateFilteredList()
        {
            // Protect iteration of list with lock
            lock (_LogEntries)
            {
                // Enforce max # of log lines
                if (_LogEntries.Count > _maxLogLines)
                    _LogEntries.RemoveRange(0, _LogEntries.Count - _maxLogLines);

                _FilteredLogEntries.Clear();

                for (int i = 0; i < _LogEntries.Count; i++)
                {
                    // Entries whose type value is above the current filter level are dropped.
                    // BeginBlock and EndBlock are negative, so they always pass this check.
                    if ((int)_LogEntries[i].MessageType > (int)_CurLogFilter)
                        continue;

                    int filteredCount= _FilteredLogEntries.Count;

                    // Don't show Initialization messages that succeed without any details attached
                    if (_LogEntries[i].MessageType == LogMsgType.EndBlock && filteredCount > 0)
                    {
                        // Nested empty blocks collapse from the inside out. With BeginBlock A,
                        // BeginBlock B, EndBlock, EndBlock, the first EndBlock removes B, and the
                        // second then finds A last and removes it too.
                        if (_FilteredLogEntries[filteredCount - 1].MessageType == LogMsgType.BeginBlock)
                        {
                            _FilteredLogEntries.RemoveAt(filteredCount - 1);
                            continue;
                        }
                            
                    }

                    // EndBlock is never shown. It only serves to cancel an empty BeginBlock above.
                    if (_LogEntries[i].MessageType == LogMsgType.EndBlock)
                        continue;

                    // Note: negative codes are special type messages without text
                    if ((int)_LogEntries[i].MessageType > 0)
                    {
                        // Check for filter phrase
                        if (_LogEntries[i].Text.IndexOf(_LogFilterText, StringComparison.InvariantCultureIgnoreCase) < 0)
                            continue;
                    }

                    // Kept entries stay in their original order.
                    _FilteredLogEntries.Add(_LogEntries[i]);
                }                
            }
        }


        /// <summary>
        /// Every keystroke empties the view at once and schedules a rebuild with the new text.
        /// </summary>
        private void SearchDeviceLogText_TextChanged(object sender, EventArgs e)
        {
            _LogFilterText = SearchDeviceLogText.Text;
            // The clear-filter button is enabled only while there is search text.
            ClearDeviceLogFilter.Enabled = SearchDeviceLogText.Text != "";
            TriggerDelayedUpdate(true);
        }

        /* Selection by combo box */
        private void ComboDeviceLogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            ToolStripComboBox combo = ((ToolStripComboBox)sender);
            // The combo entries run from "All" at index 0 to "Error" at index 6, so the filter
            // level is 8 minus the index: All→Debug(8), Dev→7, Info→6, Success→5, Warning→4,
            // SeriousWarning→3, Error→2. Inserting or reordering combo items changes this mapping.
            _CurLogFilter = (LogMsgType)(8 - combo.SelectedIndex);
            TriggerDelayedUpdate(true);
        }


        /// <summary>
        /// GetSdkRoot may show a warning box and return a drive root; that root is still added.
        /// </summary>
        public void AddDefaultDataDirs()
        {
            char sep = Path.DirectorySeparatorChar;

            AddRootDirectory("havok_sdk", GetSdkRoot());
        }


        delegate void SetProgressBarPercentageDelegate(float fPercent);
        delegate void ShowProgressBarDelegate(bool bShow);


        
        /// <summary>
        /// Logs without showing a message box.
        /// </summary>
        private void OutputMsg(string sMsg, MessageBoxIcon icon)
        {
            OutputMsg(sMsg, icon, false);
        }

        /// <summary>
        /// Maps the icon to a log type: Hand becomes Error, Exclamation becomes Warning, and any
        /// other icon becomes Message. MessageBoxIcon.Error and Warning share the values of Hand
        /// and Exclamation, so they map the same way.
        /// </summary>
        private void OutputMsg(string sMsg, MessageBoxIcon icon, bool bShowMessageBoxes)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error, sMsg));
                    break;
                case MessageBoxIcon.Exclamation:
                    AddLogMessage(new MessageEntry(MessageEntry.MessageType.Warning, sMsg));
                    break;
                default:
                    AddLogMessage(new MessageEntry(MessageEntry.MessageType.Message, sMsg));
                    break;
            }

            // The message box appears after the log entry is added, and it blocks the calling
            // thread until the user closes it.
            if (bShowMessageBoxes)
                MessageBox.Show(sMsg, "vFileServe", MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// For example, machine BUILD01 with port 4225 gives "vFileServe (BUILD01 / Port: 4225)".
        /// </summary>
        public String GetTitleText()
        {
            return "vFileServe (" + Environment.MachineName + " / Port: " + _port + ")";
        }

        /// <summary>
        /// Shows a validation tooltip next to a grid cell for 3000 ms. If the cell is not
        /// displayed, GetCellDisplayRectangle returns an empty rectangle, and the tip appears near
        /// the grid's top-left corner instead.
        /// </summary>
        private void ShowToolTip(DataGridView view, Int32 colIdx, Int32 rowIdx, string message)
        {
            Rectangle rect = view.GetCellDisplayRectangle(colIdx, rowIdx, true);
            // Converts the grid's origin to panel coordinates, then offsets by the cell rectangle
            // plus a small margin, so the tooltip appears just below and right of the cell.
            Point locationOnForm = this.PointToClient(view.PointToScreen(new Point(0, 0)));
            toolTip.Show(message, this, locationOnForm.X + rect.Left + 20, locationOnForm.Y + rect.Top + 30, 3000);
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which resets the filter and triggers the rebuild.
        /// </summary>
        private void ClearDeviceLogFilter_Click(object sender, EventArgs e)
        {
            SearchDeviceLogText.Text = "";
        }

        /// <summary>
        /// Removes every device that is not currently visible on the network.
        /// </summary>
        private void removeStaleDevicesButton_Click(object sender, EventArgs e)
        {
            Device[] removed;
            // The device list is locked while stale entries are disconnected and removed, so the
            // set that is removed matches what was checked. The config is saved after the lock is
            // released.
            lock (_deviceManager.Devices)
            {
                // The matches are copied into an array first, so removing devices does not change
                // the sequence being iterated.
                removed = _deviceManager.Devices.Where(dev => !dev.Visible).ToArray();
                foreach (var device in removed)
                {
                    _deviceManager.OnUserDisconnect(device);
                    _deviceManager.Devices.Remove(device);
                }
            }
            // Saved once, after all removals.
            _deviceManager.SaveDeviceConfig();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposing components also disposes the tooltip, the image list and the two designer
        /// binding sources, which were created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a horizontal split whose upper half stacks the roots toolbar, roots
        /// grid, devices toolbar and devices grid, and whose lower half holds the activity-log,
        /// requested-files and device-log tabs. The image-list key order and the combo-box item
        /// order set here are relied on by RetrieveVirtualItem and
        /// ComboDeviceLogLevel_SelectedIndexChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPanel));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.toolStrip4 = new ToolStrip();
            this.toolStripLabel2 = new ToolStripLabel();
            this.addDeviceButton = new ToolStripButton();
            this.removeDeviceButton = new ToolStripButton();
            this.dataGridView_Devices = new DataGridView();
            this.columnDeviceProfile = new DataGridViewTextBoxColumn();
            this.columnDeviceIP = new DataGridViewTextBoxColumn();
            this.columnDeviceName = new DataGridViewTextBoxColumn();
            this.columnDeviceStatus = new DataGridViewTextBoxColumn();
            this.columnDeviceProgress = new DataGridViewProgressColumn();
            this.columnConnectButton = new DataGridViewButtonColumn();
            this.deviceEntryBindingSource = new BindingSource(this.components);
            this.toolStrip2 = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.addRootButton = new ToolStripButton();
            this.removeRootButton = new ToolStripButton();
            this.saveButton = new ToolStripButton();
            this.openButton = new ToolStripButton();
            this.dataGridView_Roots = new DataGridView();
            this.columnRootName = new DataGridViewTextBoxColumn();
            this.columnRootPath = new DataGridViewTextBoxColumn();
            this.columnRootPathButton = new DataGridViewButtonColumn();
            this.rootDirBindingSource = new BindingSource(this.components);
            this.tabControl1 = new TabControl();
            this.TabActivityLog = new TabPage();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.listViewMessages = new ListView();
            this.columnHeaderImage = new ColumnHeader();
            this.columnHeaderDescription = new ColumnHeader();
            this.imageListIcons = new ImageList(this.components);
            this.toolStrip1 = new ToolStrip();
            this.toggleErrorButton = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toggleWarningButton = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toggleMessagesButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.clearLogButton = new ToolStripButton();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.TabRequestedFiles = new TabPage();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.ListRequestedFiles = new ListView();
            this.toolStrip3 = new ToolStrip();
            this.ButtonClearFileList = new ToolStripButton();
            this.ButtonExportFileList = new ToolStripButton();
            this.TabDeviceLog = new TabPage();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.DeviceLogList = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.toolStrip5 = new ToolStrip();
            this.toolStripLabel3 = new ToolStripLabel();
            this.SearchDeviceLogText = new ToolStripTextBox();
            this.ComboDeviceLogLevel = new ToolStripComboBox();
            this.ClearDeviceLog = new ToolStripButton();
            this.ClearDeviceLogFilter = new ToolStripButton();
            this.nameColumn = new ColumnHeader();
            this.pathColumn = new ColumnHeader();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.columnHeaderProfile = new ColumnHeader();
            this.columnHeaderIP = new ColumnHeader();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderServeFrom = new ColumnHeader();
            this.columnHeaderStatus = new ColumnHeader();
            this.toolTip = new ToolTip(this.components);
            this.splitContainer1 = new SplitContainer();
            this.dataGridViewProgressColumn1 = new DataGridViewProgressColumn();
            this.removeStaleDevicesButton = new ToolStripButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip4.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView_Devices)).BeginInit();
            ((ISupportInitialize)(this.deviceEntryBindingSource)).BeginInit();
            this.toolStrip2.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView_Roots)).BeginInit();
            ((ISupportInitialize)(this.rootDirBindingSource)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.TabActivityLog.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.TabRequestedFiles.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.TabDeviceLog.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.toolStrip5.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.toolStrip4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dataGridView_Devices, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataGridView_Roots, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(848, 362);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // toolStrip4
            // 
            this.toolStrip4.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel2,
            this.addDeviceButton,
            this.removeDeviceButton,
            this.removeStaleDevicesButton});
            this.toolStrip4.Location = new Point(0, 131);
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.Size = new Size(848, 25);
            this.toolStrip4.TabIndex = 13;
            this.toolStrip4.Text = "toolStrip4";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new Size(50, 22);
            this.toolStripLabel2.Text = "Devices:";
            // 
            // addDeviceButton
            // 
            this.addDeviceButton.Image = global::vFileServeBase.Properties.Resources.add;
            this.addDeviceButton.ImageTransparentColor = Color.Magenta;
            this.addDeviceButton.Name = "addDeviceButton";
            this.addDeviceButton.Size = new Size(49, 22);
            this.addDeviceButton.Text = "Add";
            this.addDeviceButton.Click += new EventHandler(this.addDeviceButton_Click);
            // 
            // removeDeviceButton
            // 
            this.removeDeviceButton.Enabled = false;
            this.removeDeviceButton.Image = global::vFileServeBase.Properties.Resources.delete;
            this.removeDeviceButton.ImageTransparentColor = Color.Magenta;
            this.removeDeviceButton.Name = "removeDeviceButton";
            this.removeDeviceButton.Size = new Size(70, 22);
            this.removeDeviceButton.Text = "Remove";
            this.removeDeviceButton.Click += new EventHandler(this.removeDeviceButton_Click);
            // 
            // dataGridView_Devices
            // 
            this.dataGridView_Devices.AllowUserToAddRows = false;
            this.dataGridView_Devices.AllowUserToDeleteRows = false;
            this.dataGridView_Devices.AllowUserToResizeRows = false;
            this.dataGridView_Devices.AutoGenerateColumns = false;
            this.dataGridView_Devices.BackgroundColor = SystemColors.Window;
            this.dataGridView_Devices.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_Devices.Columns.AddRange(new DataGridViewColumn[] {
            this.columnDeviceProfile,
            this.columnDeviceIP,
            this.columnDeviceName,
            this.columnDeviceStatus,
            this.columnDeviceProgress,
            this.columnConnectButton});
            this.dataGridView_Devices.DataSource = this.deviceEntryBindingSource;
            this.dataGridView_Devices.Dock = DockStyle.Fill;
            this.dataGridView_Devices.Location = new Point(3, 159);
            this.dataGridView_Devices.MinimumSize = new Size(0, 50);
            this.dataGridView_Devices.MultiSelect = false;
            this.dataGridView_Devices.Name = "dataGridView_Devices";
            this.dataGridView_Devices.RowHeadersVisible = false;
            this.dataGridView_Devices.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView_Devices.Size = new Size(842, 200);
            this.dataGridView_Devices.TabIndex = 12;
            this.dataGridView_Devices.CellContentClick += new DataGridViewCellEventHandler(this.listView_Devices_CellContentClick);
            // 
            // columnDeviceProfile
            // 
            this.columnDeviceProfile.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.columnDeviceProfile.DataPropertyName = "Profile";
            this.columnDeviceProfile.HeaderText = "Profile";
            this.columnDeviceProfile.Name = "columnDeviceProfile";
            this.columnDeviceProfile.ReadOnly = true;
            this.columnDeviceProfile.Width = 61;
            // 
            // columnDeviceIP
            // 
            this.columnDeviceIP.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.columnDeviceIP.DataPropertyName = "Address";
            this.columnDeviceIP.HeaderText = "IP";
            this.columnDeviceIP.Name = "columnDeviceIP";
            this.columnDeviceIP.Width = 42;
            // 
            // columnDeviceName
            // 
            this.columnDeviceName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.columnDeviceName.DataPropertyName = "Name";
            this.columnDeviceName.HeaderText = "Device Name";
            this.columnDeviceName.Name = "columnDeviceName";
            this.columnDeviceName.ReadOnly = true;
            this.columnDeviceName.Width = 97;
            // 
            // columnDeviceStatus
            // 
            this.columnDeviceStatus.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.columnDeviceStatus.DataPropertyName = "Status";
            this.columnDeviceStatus.HeaderText = "Status";
            this.columnDeviceStatus.Name = "columnDeviceStatus";
            this.columnDeviceStatus.ReadOnly = true;
            // 
            // columnDeviceProgress
            // 
            this.columnDeviceProgress.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.columnDeviceProgress.DataPropertyName = "Progress";
            this.columnDeviceProgress.HeaderText = "Progress";
            this.columnDeviceProgress.Name = "columnDeviceProgress";
            this.columnDeviceProgress.ReadOnly = true;
            // 
            // columnConnectButton
            // 
            this.columnConnectButton.DataPropertyName = "ConnectButton";
            this.columnConnectButton.HeaderText = "";
            this.columnConnectButton.Name = "columnConnectButton";
            this.columnConnectButton.ReadOnly = true;
            this.columnConnectButton.Resizable = DataGridViewTriState.True;
            this.columnConnectButton.Text = "Connect";
            this.columnConnectButton.Width = 70;
            // 
            // deviceEntryBindingSource
            // 
            this.deviceEntryBindingSource.AllowNew = false;
            this.deviceEntryBindingSource.DataSource = typeof(Device);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel1,
            this.addRootButton,
            this.removeRootButton,
            this.saveButton,
            this.openButton});
            this.toolStrip2.Location = new Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new Size(848, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(94, 22);
            this.toolStripLabel1.Text = "Root Directories:";
            // 
            // addRootButton
            // 
            this.addRootButton.Image = global::vFileServeBase.Properties.Resources.add;
            this.addRootButton.ImageTransparentColor = Color.Magenta;
            this.addRootButton.Name = "addRootButton";
            this.addRootButton.Size = new Size(49, 22);
            this.addRootButton.Text = "Add";
            this.addRootButton.Click += new EventHandler(this.addRootButton_Click);
            // 
            // removeRootButton
            // 
            this.removeRootButton.Enabled = false;
            this.removeRootButton.Image = global::vFileServeBase.Properties.Resources.delete;
            this.removeRootButton.ImageTransparentColor = Color.Magenta;
            this.removeRootButton.Name = "removeRootButton";
            this.removeRootButton.Size = new Size(70, 22);
            this.removeRootButton.Text = "Remove";
            this.removeRootButton.Click += new EventHandler(this.removeRootButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Image = global::vFileServeBase.Properties.Resources.disk_blue;
            this.saveButton.ImageTransparentColor = Color.Magenta;
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new Size(51, 22);
            this.saveButton.Text = "Save";
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            // 
            // openButton
            // 
            this.openButton.Image = global::vFileServeBase.Properties.Resources.import1;
            this.openButton.ImageTransparentColor = Color.Magenta;
            this.openButton.Name = "openButton";
            this.openButton.Size = new Size(53, 22);
            this.openButton.Text = "Load";
            this.openButton.Click += new EventHandler(this.openButton_Click);
            // 
            // dataGridView_Roots
            // 
            this.dataGridView_Roots.AllowUserToAddRows = false;
            this.dataGridView_Roots.AllowUserToDeleteRows = false;
            this.dataGridView_Roots.AllowUserToResizeRows = false;
            this.dataGridView_Roots.AutoGenerateColumns = false;
            this.dataGridView_Roots.BackgroundColor = SystemColors.Window;
            this.dataGridView_Roots.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_Roots.Columns.AddRange(new DataGridViewColumn[] {
            this.columnRootName,
            this.columnRootPath,
            this.columnRootPathButton});
            this.dataGridView_Roots.DataSource = this.rootDirBindingSource;
            this.dataGridView_Roots.Dock = DockStyle.Fill;
            this.dataGridView_Roots.Location = new Point(3, 28);
            this.dataGridView_Roots.MultiSelect = false;
            this.dataGridView_Roots.Name = "dataGridView_Roots";
            this.dataGridView_Roots.RowHeadersVisible = false;
            this.dataGridView_Roots.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView_Roots.Size = new Size(842, 100);
            this.dataGridView_Roots.TabIndex = 8;
            this.dataGridView_Roots.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView_Roots_CellContentClick);
            // 
            // columnRootName
            // 
            this.columnRootName.DataPropertyName = "Name";
            this.columnRootName.Frozen = true;
            this.columnRootName.HeaderText = "Root";
            this.columnRootName.MinimumWidth = 50;
            this.columnRootName.Name = "columnRootName";
            // 
            // columnRootPath
            // 
            this.columnRootPath.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.columnRootPath.DataPropertyName = "Path";
            this.columnRootPath.HeaderText = "Path";
            this.columnRootPath.Name = "columnRootPath";
            // 
            // columnRootPathButton
            // 
            this.columnRootPathButton.DataPropertyName = "Dots";
            this.columnRootPathButton.HeaderText = "";
            this.columnRootPathButton.MinimumWidth = 30;
            this.columnRootPathButton.Name = "columnRootPathButton";
            this.columnRootPathButton.ReadOnly = true;
            this.columnRootPathButton.Text = "...";
            this.columnRootPathButton.Width = 30;
            // 
            // rootDirBindingSource
            // 
            this.rootDirBindingSource.DataSource = typeof(RootDir);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.TabActivityLog);
            this.tabControl1.Controls.Add(this.TabRequestedFiles);
            this.tabControl1.Controls.Add(this.TabDeviceLog);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(848, 374);
            this.tabControl1.TabIndex = 7;
            // 
            // TabActivityLog
            // 
            this.TabActivityLog.Controls.Add(this.tableLayoutPanel2);
            this.TabActivityLog.Location = new Point(4, 22);
            this.TabActivityLog.Margin = new Padding(0);
            this.TabActivityLog.Name = "TabActivityLog";
            this.TabActivityLog.Size = new Size(840, 348);
            this.TabActivityLog.TabIndex = 0;
            this.TabActivityLog.Text = "Activity Log";
            this.TabActivityLog.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.listViewMessages, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new Size(840, 348);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // listViewMessages
            // 
            this.listViewMessages.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderImage,
            this.columnHeaderDescription});
            this.listViewMessages.Dock = DockStyle.Fill;
            this.listViewMessages.FullRowSelect = true;
            this.listViewMessages.GridLines = true;
            this.listViewMessages.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listViewMessages.Location = new Point(0, 25);
            this.listViewMessages.Margin = new Padding(0);
            this.listViewMessages.Name = "listViewMessages";
            this.listViewMessages.Size = new Size(840, 323);
            this.listViewMessages.SmallImageList = this.imageListIcons;
            this.listViewMessages.TabIndex = 4;
            this.listViewMessages.UseCompatibleStateImageBehavior = false;
            this.listViewMessages.View = View.Details;
            // 
            // columnHeaderImage
            // 
            this.columnHeaderImage.Text = "";
            this.columnHeaderImage.Width = 20;
            // 
            // columnHeaderDescription
            // 
            this.columnHeaderDescription.Text = "Description";
            this.columnHeaderDescription.Width = 648;
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "Error");
            this.imageListIcons.Images.SetKeyName(1, "Warning");
            this.imageListIcons.Images.SetKeyName(2, "Message");
            this.imageListIcons.Images.SetKeyName(3, "Msg_BlockBegin.png");
            this.imageListIcons.Images.SetKeyName(4, "Msg_BlockEnd.png");
            this.imageListIcons.Images.SetKeyName(5, "Msg_Unknown.png");
            this.imageListIcons.Images.SetKeyName(6, "Msg_FatalError.png");
            this.imageListIcons.Images.SetKeyName(7, "Msg_Error.png");
            this.imageListIcons.Images.SetKeyName(8, "Msg_SeriousWarning.png");
            this.imageListIcons.Images.SetKeyName(9, "Msg_Warning.png");
            this.imageListIcons.Images.SetKeyName(10, "Msg_Success.png");
            this.imageListIcons.Images.SetKeyName(11, "Msg_Info.png");
            this.imageListIcons.Images.SetKeyName(12, "Msg_Dev.png");
            this.imageListIcons.Images.SetKeyName(13, "Msg_Debug.png");
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toggleErrorButton,
            this.toolStripSeparator2,
            this.toggleWarningButton,
            this.toolStripSeparator3,
            this.toggleMessagesButton,
            this.toolStripSeparator1,
            this.clearLogButton,
            this.toolStripSeparator7});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(840, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toggleErrorButton
            // 
            this.toggleErrorButton.Checked = true;
            this.toggleErrorButton.CheckState = CheckState.Checked;
            this.toggleErrorButton.Image = global::vFileServeBase.Properties.Resources.error;
            this.toggleErrorButton.ImageTransparentColor = Color.Magenta;
            this.toggleErrorButton.Name = "toggleErrorButton";
            this.toggleErrorButton.Size = new Size(66, 22);
            this.toggleErrorButton.Text = "0 Errors";
            this.toggleErrorButton.ToolTipText = "Allows to filter error messages.";
            this.toggleErrorButton.Click += new EventHandler(this.toggleErrorButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toggleWarningButton
            // 
            this.toggleWarningButton.Checked = true;
            this.toggleWarningButton.CheckState = CheckState.Checked;
            this.toggleWarningButton.Image = global::vFileServeBase.Properties.Resources.WarningHS;
            this.toggleWarningButton.ImageTransparentColor = Color.Magenta;
            this.toggleWarningButton.Name = "toggleWarningButton";
            this.toggleWarningButton.Size = new Size(86, 22);
            this.toggleWarningButton.Text = "0 Warnings";
            this.toggleWarningButton.ToolTipText = "Allows to filter warning messages.";
            this.toggleWarningButton.Click += new EventHandler(this.toggleWarningButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // toggleMessagesButton
            // 
            this.toggleMessagesButton.Checked = true;
            this.toggleMessagesButton.CheckState = CheckState.Checked;
            this.toggleMessagesButton.Image = global::vFileServeBase.Properties.Resources.info;
            this.toggleMessagesButton.ImageTransparentColor = Color.Magenta;
            this.toggleMessagesButton.Name = "toggleMessagesButton";
            this.toggleMessagesButton.Size = new Size(87, 22);
            this.toggleMessagesButton.Text = "0 Messages";
            this.toggleMessagesButton.ToolTipText = "Allows to filter information messages.";
            this.toggleMessagesButton.Click += new EventHandler(this.toggleMessagesButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // clearLogButton
            // 
            this.clearLogButton.Image = global::vFileServeBase.Properties.Resources.Disconnected;
            this.clearLogButton.ImageTransparentColor = Color.Magenta;
            this.clearLogButton.Name = "clearLogButton";
            this.clearLogButton.Size = new Size(71, 22);
            this.clearLogButton.Text = "Clear All";
            this.clearLogButton.ToolTipText = "Clears all messages.";
            this.clearLogButton.Click += new EventHandler(this.clearLogButton_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new Size(6, 25);
            // 
            // TabRequestedFiles
            // 
            this.TabRequestedFiles.Controls.Add(this.tableLayoutPanel3);
            this.TabRequestedFiles.Location = new Point(4, 22);
            this.TabRequestedFiles.Name = "TabRequestedFiles";
            this.TabRequestedFiles.Padding = new Padding(3);
            this.TabRequestedFiles.Size = new Size(840, 348);
            this.TabRequestedFiles.TabIndex = 1;
            this.TabRequestedFiles.Text = "Requested Files";
            this.TabRequestedFiles.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.ListRequestedFiles, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.toolStrip3, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(3, 3);
            this.tableLayoutPanel3.Margin = new Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new Size(834, 342);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // ListRequestedFiles
            // 
            this.ListRequestedFiles.Dock = DockStyle.Fill;
            this.ListRequestedFiles.FullRowSelect = true;
            this.ListRequestedFiles.GridLines = true;
            this.ListRequestedFiles.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.ListRequestedFiles.Location = new Point(0, 25);
            this.ListRequestedFiles.Margin = new Padding(0);
            this.ListRequestedFiles.Name = "ListRequestedFiles";
            this.ListRequestedFiles.Size = new Size(834, 317);
            this.ListRequestedFiles.TabIndex = 0;
            this.ListRequestedFiles.UseCompatibleStateImageBehavior = false;
            this.ListRequestedFiles.View = View.Details;
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new ToolStripItem[] {
            this.ButtonClearFileList,
            this.ButtonExportFileList});
            this.toolStrip3.Location = new Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new Size(834, 25);
            this.toolStrip3.TabIndex = 1;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // ButtonClearFileList
            // 
            this.ButtonClearFileList.Image = global::vFileServeBase.Properties.Resources.Disconnected;
            this.ButtonClearFileList.ImageTransparentColor = Color.Magenta;
            this.ButtonClearFileList.Name = "ButtonClearFileList";
            this.ButtonClearFileList.Size = new Size(96, 22);
            this.ButtonClearFileList.Text = "Clear File List";
            this.ButtonClearFileList.ToolTipText = "Clears the current list of requested files.";
            this.ButtonClearFileList.Click += new EventHandler(this.ButtonClearFileList_Click);
            // 
            // ButtonExportFileList
            // 
            this.ButtonExportFileList.Image = global::vFileServeBase.Properties.Resources.disk_blue;
            this.ButtonExportFileList.ImageTransparentColor = Color.Magenta;
            this.ButtonExportFileList.Name = "ButtonExportFileList";
            this.ButtonExportFileList.Size = new Size(102, 22);
            this.ButtonExportFileList.Text = "Export File List";
            this.ButtonExportFileList.ToolTipText = "Exports the requested files list to a text file, which can be used in the PackageTool to automatically select all required files.\r\n";
            this.ButtonExportFileList.Click += new EventHandler(this.ButtonExportFileList_Click);
            // 
            // TabDeviceLog
            // 
            this.TabDeviceLog.Controls.Add(this.tableLayoutPanel4);
            this.TabDeviceLog.Location = new Point(4, 22);
            this.TabDeviceLog.Name = "TabDeviceLog";
            this.TabDeviceLog.Padding = new Padding(3);
            this.TabDeviceLog.Size = new Size(840, 348);
            this.TabDeviceLog.TabIndex = 2;
            this.TabDeviceLog.Text = "Device Log";
            this.TabDeviceLog.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.DeviceLogList, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.toolStrip5, 0, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new Size(834, 342);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // DeviceLogList
            // 
            this.DeviceLogList.CheckBoxes = true;
            this.DeviceLogList.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1});
            this.DeviceLogList.Dock = DockStyle.Fill;
            this.DeviceLogList.FullRowSelect = true;
            this.DeviceLogList.GridLines = true;
            this.DeviceLogList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.DeviceLogList.HideSelection = false;
            this.DeviceLogList.Location = new Point(3, 28);
            this.DeviceLogList.Name = "DeviceLogList";
            this.DeviceLogList.ShowItemToolTips = true;
            this.DeviceLogList.Size = new Size(828, 311);
            this.DeviceLogList.SmallImageList = this.imageListIcons;
            this.DeviceLogList.TabIndex = 0;
            this.DeviceLogList.UseCompatibleStateImageBehavior = false;
            this.DeviceLogList.View = View.Details;
            this.DeviceLogList.VirtualMode = true;
            this.DeviceLogList.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.DeviceLogList_RetrieveVirtualItem);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Message";
            this.columnHeader1.Width = 600;
            // 
            // toolStrip5
            // 
            this.toolStrip5.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel3,
            this.SearchDeviceLogText,
            this.ComboDeviceLogLevel,
            this.ClearDeviceLog,
            this.ClearDeviceLogFilter});
            this.toolStrip5.Location = new Point(0, 0);
            this.toolStrip5.Name = "toolStrip5";
            this.toolStrip5.Size = new Size(834, 25);
            this.toolStrip5.TabIndex = 1;
            this.toolStrip5.Text = "toolStrip5";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Image = global::vFileServeBase.Properties.Resources.view;
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new Size(61, 22);
            this.toolStripLabel3.Text = "Search:";
            this.toolStripLabel3.ToolTipText = "Filter log messages by keyword.";
            // 
            // SearchDeviceLogText
            // 
            this.SearchDeviceLogText.Name = "SearchDeviceLogText";
            this.SearchDeviceLogText.Size = new Size(150, 25);
            this.SearchDeviceLogText.ToolTipText = "Filter log messages by keyword.";
            this.SearchDeviceLogText.TextChanged += new EventHandler(this.SearchDeviceLogText_TextChanged);
            // 
            // ComboDeviceLogLevel
            // 
            this.ComboDeviceLogLevel.Alignment = ToolStripItemAlignment.Right;
            this.ComboDeviceLogLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboDeviceLogLevel.Items.AddRange(new object[] {
            "All",
            "Dev",
            "Info",
            "Success",
            "Warning",
            "Serious Warning",
            "Error"});
            this.ComboDeviceLogLevel.Name = "ComboDeviceLogLevel";
            this.ComboDeviceLogLevel.Size = new Size(121, 25);
            this.ComboDeviceLogLevel.ToolTipText = "Filter log messages by severity.";
            this.ComboDeviceLogLevel.SelectedIndexChanged += new EventHandler(this.ComboDeviceLogLevel_SelectedIndexChanged);
            // 
            // ClearDeviceLog
            // 
            this.ClearDeviceLog.Alignment = ToolStripItemAlignment.Right;
            this.ClearDeviceLog.Image = global::vFileServeBase.Properties.Resources.Disconnected;
            this.ClearDeviceLog.ImageTransparentColor = Color.Magenta;
            this.ClearDeviceLog.Name = "ClearDeviceLog";
            this.ClearDeviceLog.Size = new Size(77, 22);
            this.ClearDeviceLog.Text = "Clear Log";
            this.ClearDeviceLog.Click += new EventHandler(this.ClearDeviceLog_Click);
            // 
            // ClearDeviceLogFilter
            // 
            this.ClearDeviceLogFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ClearDeviceLogFilter.Enabled = false;
            this.ClearDeviceLogFilter.Image = global::vFileServeBase.Properties.Resources.delete;
            this.ClearDeviceLogFilter.ImageTransparentColor = Color.Magenta;
            this.ClearDeviceLogFilter.Name = "ClearDeviceLogFilter";
            this.ClearDeviceLogFilter.Size = new Size(23, 22);
            this.ClearDeviceLogFilter.Text = "toolStripButton1";
            this.ClearDeviceLogFilter.ToolTipText = "Clear Search Text";
            this.ClearDeviceLogFilter.Click += new EventHandler(this.ClearDeviceLogFilter_Click);
            // 
            // nameColumn
            // 
            this.nameColumn.Text = "Name";
            this.nameColumn.Width = 70;
            // 
            // pathColumn
            // 
            this.pathColumn.Text = "Path";
            this.pathColumn.Width = 442;
            // 
            // columnHeaderProfile
            // 
            this.columnHeaderProfile.Text = "Profile";
            this.columnHeaderProfile.Width = 78;
            // 
            // columnHeaderIP
            // 
            this.columnHeaderIP.Text = "IP";
            this.columnHeaderIP.Width = 95;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Device Name";
            this.columnHeaderName.Width = 167;
            // 
            // columnHeaderServeFrom
            // 
            this.columnHeaderServeFrom.Text = "Serve From";
            this.columnHeaderServeFrom.Width = 132;
            // 
            // columnHeaderStatus
            // 
            this.columnHeaderStatus.Text = "Status";
            this.columnHeaderStatus.Width = 268;
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 0;
            this.toolTip.ReshowDelay = 100;
            this.toolTip.ShowAlways = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel1MinSize = 250;
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new Size(848, 740);
            this.splitContainer1.SplitterDistance = 362;
            this.splitContainer1.TabIndex = 3;
            // 
            // dataGridViewProgressColumn1
            // 
            this.dataGridViewProgressColumn1.HeaderText = "";
            this.dataGridViewProgressColumn1.Name = "dataGridViewProgressColumn1";
            this.dataGridViewProgressColumn1.ReadOnly = true;
            this.dataGridViewProgressColumn1.Width = 50;
            // 
            // removeStaleDevicesButton
            // 
            this.removeStaleDevicesButton.Alignment = ToolStripItemAlignment.Right;
            this.removeStaleDevicesButton.Image = ((Image)(resources.GetObject("removeStaleDevicesButton.Image")));
            this.removeStaleDevicesButton.ImageTransparentColor = Color.Magenta;
            this.removeStaleDevicesButton.Name = "removeStaleDevicesButton";
            this.removeStaleDevicesButton.Size = new Size(136, 22);
            this.removeStaleDevicesButton.Text = "Remove Stale Entries";
            this.removeStaleDevicesButton.Click += new EventHandler(this.removeStaleDevicesButton_Click);
            // 
            // MainPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "MainPanel";
            this.Size = new Size(848, 740);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip4.ResumeLayout(false);
            this.toolStrip4.PerformLayout();
            ((ISupportInitialize)(this.dataGridView_Devices)).EndInit();
            ((ISupportInitialize)(this.deviceEntryBindingSource)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((ISupportInitialize)(this.dataGridView_Roots)).EndInit();
            ((ISupportInitialize)(this.rootDirBindingSource)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.TabActivityLog.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.TabRequestedFiles.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.TabDeviceLog.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.toolStrip5.ResumeLayout(false);
            this.toolStrip5.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private FolderBrowserDialog folderBrowserDialog1;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton addRootButton;
        private ToolStripButton removeRootButton;
        /// <summary>
        /// Shared by both log list views. The activity log picks icons by the keys "Error",
        /// "Warning" and "Message"; the device log picks them by index, from 3 to 13.
        /// </summary>
        private ImageList imageListIcons;
        private ToolStripButton saveButton;
        private ToolStripButton openButton;
        private TabControl tabControl1;
        private TabPage TabActivityLog;
        private TableLayoutPanel tableLayoutPanel2;
        private ListView listViewMessages;
        private ColumnHeader columnHeaderImage;
        private ColumnHeader columnHeaderDescription;
        private ToolStrip toolStrip1;
        private ToolStripButton toggleErrorButton;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toggleWarningButton;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toggleMessagesButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton clearLogButton;
        private ToolStripSeparator toolStripSeparator7;
        private TabPage TabRequestedFiles;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Starts with no columns; UpdateRequestedPathList adds the single "Files" column on first
        /// use.
        /// </summary>
        private ListView ListRequestedFiles;
        private ToolStrip toolStrip3;
        private ToolStripButton ButtonClearFileList;
        private ToolStripButton ButtonExportFileList;
        private ColumnHeader nameColumn;
        private ColumnHeader pathColumn;
        private DataGridView dataGridView_Roots;
        private ToolStrip toolStrip4;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton addDeviceButton;
        private ToolStripButton removeDeviceButton;
        private DataGridView dataGridView_Devices;
        private ColumnHeader columnHeaderProfile;
        private ColumnHeader columnHeaderIP;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderServeFrom;
        private ColumnHeader columnHeaderStatus;
        private DataGridViewProgressColumn dataGridViewProgressColumn1;
        /// <summary>
        /// Assigned as the roots grid's data source by the designer, then replaced in the
        /// constructor by a BindingSource over _rootDirs.
        /// </summary>
        private BindingSource rootDirBindingSource;
        /// <summary>
        /// Shared by every validation message in both grids through ShowToolTip.
        /// </summary>
        private ToolTip toolTip;
        /// <summary>
        /// Replaced in the constructor as the device grid's data source by a BindingSource over
        /// DeviceManager.Devices.
        /// </summary>
        private BindingSource deviceEntryBindingSource;
        private DataGridViewTextBoxColumn columnRootName;
        private DataGridViewTextBoxColumn columnRootPath;
        private DataGridViewButtonColumn columnRootPathButton;
        private SplitContainer splitContainer1;
        private TabPage TabDeviceLog;
        private TableLayoutPanel tableLayoutPanel4;
        /// <summary>
        /// Runs in virtual mode: rows come only from RetrieveVirtualItem, and VirtualListSize sets
        /// how many exist.
        /// </summary>
        private ListView DeviceLogList;
        private ToolStrip toolStrip5;
        private ToolStripLabel toolStripLabel3;
        private ToolStripTextBox SearchDeviceLogText;
        private ToolStripButton ClearDeviceLog;
        /// <summary>
        /// Item order from "All" to "Error" must stay aligned with the 8 - index mapping to
        /// LogMsgType.
        /// </summary>
        private ToolStripComboBox ComboDeviceLogLevel;
        private ColumnHeader columnHeader1;
        private ToolStripButton ClearDeviceLogFilter;
        private DataGridViewTextBoxColumn columnDeviceProfile;
        private DataGridViewTextBoxColumn columnDeviceIP;
        private DataGridViewTextBoxColumn columnDeviceName;
        private DataGridViewTextBoxColumn columnDeviceStatus;
        private DataGridViewProgressColumn columnDeviceProgress;
        /// <summary>
        /// Its Index is the column that dataGridView_Devices_CellClick checks before connecting or
        /// disconnecting.
        /// </summary>
        private DataGridViewButtonColumn columnConnectButton;
        private ToolStripButton removeStaleDevicesButton;

        #endregion
    }
}
