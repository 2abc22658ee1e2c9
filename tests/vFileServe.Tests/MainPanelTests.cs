/*
 * Tests the MainPanel server by hosting it in a real Form and talking to it over loopback TCP and
 * UDP, through its grids and toolbar buttons, and through reflection on its private members. Host
 * opens and closes the panel in the same order every test relies on. Host's WaitFor pumps the
 * form's message loop with DoEvents, so the panel's handlers run while a test polls a socket or a
 * condition. Each test gets a fresh panel from SetUp, after the saved device list is deleted, and
 * TearDown stops the server and disposes the form. Messages are written with MessageContentWriter
 * and framed by Message; replies are read with Receive, which returns null once the panel has
 * closed the connection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using NUnit.Framework;
using RCHostManaged;
using vFileServeBase;
using Message = RCHostManaged.Message;

namespace vFileServe.Tests
{
    /// <summary>
    /// Hosts MainPanel the way the vFileServe form does (docked, port set, server started once
    /// shown) and pumps its message loop while a test waits.
    /// </summary>
    static class Host
    {
        /// <summary>
        /// The panel is docked and given port 0 before the form is shown, and the server starts
        /// only after Show. With port 0 a free port is picked, which the first test checks.
        /// </summary>
        public static MainPanel Open(out Form form)
        {
            form = new Form();
            var panel = new MainPanel();
            panel.Dock = DockStyle.Fill;
            panel.Port = 0;
            form.Controls.Add(panel);
            form.Show();
            panel.StartServer();
            return panel;
        }

        /// <summary>
        /// Reverses Open: it stops the server first, then closes and disposes the form.
        /// </summary>
        public static void Close(Form form, MainPanel panel)
        {
            panel.StopServer();
            form.Close();
            form.Dispose();
        }

        /// <summary>
        /// Looks up an instance field by name, public or not. A wrong name makes GetField return
        /// null and the call throw NullReferenceException; a wrong T throws InvalidCastException.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Only non-public instance methods are found. The arguments are passed to Invoke in the
        /// order given.
        /// </summary>
        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// The condition is tested before any pumping, so a condition that already holds returns at
        /// once. Otherwise the loop runs DoEvents every 10 ms and fails the test after 15 seconds,
        /// naming what it waited for.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(15))
                    Assert.Fail("Timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The callback fills the content, so an empty lambda sends a message with no content.
        /// </summary>
        public static void Send(Socket socket, string type, Action<MessageContentWriter> write)
        {
            var writer = new MessageContentWriter();
            write(writer);
            new Message(new MessageType(type), writer).Send(socket);
        }

        /// <summary>
        /// Waits for the next message while the panel's loop runs; null when the peer closed.
        /// </summary>
        public static Message Receive(Socket socket)
        {
            // Poll with a zero timeout never blocks, so WaitFor keeps the panel's loop running
            // until data or a close arrives.
            WaitFor(() => socket.Poll(0, SelectMode.SelectRead), "a message");
            // A socket that is readable but has nothing available has been closed by the peer,
            // which is reported as null.
            if (socket.Available == 0)
                return null;
            return new Message(socket);
        }

        public static string ReadString(Message message)
        {
            // The result of ReadString is ignored, so a read that fails returns null.
            string text = null;
            new MessageContentReader(message).ReadString(ref text);
            return text;
        }
    }

    [TestFixture]
    public class MainPanelTests
    {
        Form _form;
        MainPanel _panel;

        [SetUp]
        public void Open()
        {
            // Each test starts without the device list that an earlier one saved.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Havok", "vFileServe.xml"));
            _panel = Host.Open(out _form);
        }

        [TearDown]
        public void Close()
        {
            Host.Close(_form, _panel);
        }

        /// <summary>
        /// Connects to the port the panel actually bound. The first message, SLCT, names the kind
        /// of connection: FSRV is served, while NONE is closed in the test further down.
        /// </summary>
        Socket ConnectIn(string kind)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(IPAddress.Loopback, _panel.Port);
            Host.Send(socket, "SLCT", w => w.WriteString(kind));
            return socket;
        }

        [Test]
        public void PortZeroPicksAFreePortShownInTheTitle()
        {
            Assert.AreNotEqual(0, _panel.Port);
            // The title shows the port as "Port: N)", for example "Port: 51234)".
            StringAssert.Contains("Port: " + _panel.Port + ")", _panel.GetTitleText());
        }

        [Test]
        public void DeviceConnectingIn_IsServedAndItsLogsAreKept()
        {
            string game = TestEnvironment.NewFolder("game");
            File.WriteAllText(Path.Combine(game, "level.txt"), "level");
            // The root's name is the prefix that the device's requests use, written as :game.
            _panel.RootDirs.Add(new RootDir("game", game));
            string logFile = Path.Combine(game, "device.log");
            _panel.EnableLogfile(logFile);
            _panel.EnableXmlfile(Path.Combine(game, "profile.xml"));

            using (Socket socket = ConnectIn("FSRV"))
            {
                // Handshake as the device sees it: HELO, a reply carrying the string FSRV, then
                // SUCC. INIT then carries a name, a profile and an int, and is answered with OKAY.
                Host.Send(socket, "HELO", w => { });
                Assert.AreEqual("FSRV", Host.ReadString(Host.Receive(socket)));
                Host.Send(socket, "SUCC", w => { });
                Host.Send(socket, "INIT", w => { w.WriteString("kit"); w.WriteString("android"); w.WriteInt(2); });
                Message okay = Host.Receive(socket);
                Assert.AreEqual("OKAY", okay.Type.StringValue);

                // FRSL content: request index 5, an int 0, the file name, a count of 2, then that
                // many root prefixes. :other is not a registered root.
                Host.Send(socket, "FRSL", w => { w.WriteInt(5); w.WriteInt(0); w.WriteString("level.txt"); w.WriteInt(2); w.WriteString(":game"); w.WriteString(":other"); });
                // FRSI echoes the index, then one Int64 per root in request order. Here that is
                // the file's time for :game and 0 for :other, where the file is not found.
                Message frsi = Host.Receive(socket);
                var reader = new MessageContentReader(frsi);
                int index = 0;
                long found = 0, missing = -1;
                reader.ReadInt(ref index); reader.ReadInt64(ref found); reader.ReadInt64(ref missing);
                Assert.AreEqual(5, index);
                // The expected time is the file's last write in UTC, as whole seconds since the
                // Unix epoch; the cast to long drops the fraction.
                Assert.AreEqual((long)(File.GetLastWriteTimeUtc(Path.Combine(game, "level.txt")) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds, found);
                Assert.AreEqual(0, missing);

                // FGET with index 6 for a file the root does not hold is answered with FNSU.
                Host.Send(socket, "FGET", w => { w.WriteInt(6); w.WriteString(":game/none.txt"); });
                Assert.AreEqual("FNSU", Host.Receive(socket).Type.StringValue);

                // The first FLOG is plain text, which goes to the log file. The second carries XML
                // tagged xml;timing, and its content goes to "profile - kit - timing.xml", built
                // from the profile.xml base, the device name kit and the tag after xml;.
                Host.Send(socket, "FLOG", w => { w.WriteInt(2); w.WriteString("texture missing"); w.WriteInt(0); w.WriteString(""); });
                Host.Send(socket, "FLOG", w => { w.WriteInt(6); w.WriteString("<?xml version=\"1.0\"?><frame/>"); w.WriteInt(0); w.WriteString("xml;timing"); });
                // The round trip makes sure both FLOG messages were handled.
                Host.Send(socket, "INIT", w => { w.WriteString("kit"); w.WriteString("android"); w.WriteInt(2); });
                // The reply itself is not needed. Waiting for it means both FLOG messages sent
                // before it were handled.
                Host.Receive(socket);
            }

            // The INIT exchange added exactly one device, with the name and profile it carried.
            Device device = _panel.DeviceManager.Devices.Single();
            Assert.AreEqual("kit", device.Name);
            Assert.AreEqual("android", device.Profile);
            // The log file is closed first, so the test reads it only after the panel has finished
            // writing to it.
            _panel.LogFile.Close();
            StringAssert.Contains("texture missing", File.ReadAllText(logFile));
            StringAssert.Contains("<frame/>", File.ReadAllText(Path.Combine(game, "profile - kit - timing.xml")));
            // Only the text FLOG becomes a line in the device log list; the XML one does not, so
            // the size is 1, not 2.
            Host.WaitFor(() => Host.Field<ListView>(_panel, "DeviceLogList").VirtualListSize == 1, "the device log line");
        }

        [Test]
        public void UnknownMessagesAndExitWithoutAllowExit_AreAnsweredWithFexc()
        {
            using (Socket socket = ConnectIn("FSRV"))
            {
                // An unknown type is answered with FEXC and the text "Unknown message". The
                // connection stays open, as the next exchange on the same socket shows.
                Host.Send(socket, "ABCD", w => { });
                Message reply = Host.Receive(socket);
                Assert.AreEqual("FEXC", reply.Type.StringValue);
                Assert.AreEqual("Unknown message", Host.ReadString(reply));

                // Without --allowexit the panel does not end on EXIT. It answers with FEXC, and
                // the text names the option.
                Host.Send(socket, "EXIT", w => w.WriteInt(4));
                reply = Host.Receive(socket);
                Assert.AreEqual("FEXC", reply.Type.StringValue);
                StringAssert.Contains("--allowexit", Host.ReadString(reply));
            }
        }

        [Test]
        public void ConnectionOfUnknownKind_IsClosed()
        {
            using (Socket socket = ConnectIn("NONE"))
            {
                // Null from Receive means the panel closed the connection after the SLCT of an
                // unknown kind.
                Assert.IsNull(Host.Receive(socket));
            }
        }

        [Test]
        public void HereBroadcast_AddsTheDevice()
        {
            // The HERE content is an int, the device name, the profile and an empty string.
            var writer = new MessageContentWriter();
            writer.WriteInt(2);
            writer.WriteString("console");
            writer.WriteString("pcdx11");
            writer.WriteString("");
            byte[] here = writer.Content;
            var datagram = new MemoryStream();
            var frame = new BinaryWriter(datagram);
            // The frame header is written by hand: the type and then the content length, each as a
            // big-endian int, as Frame does in RCHostManagedTests.
            frame.Write(IPAddress.HostToNetworkOrder(new MessageType("HERE").IntValue));
            frame.Write(IPAddress.HostToNetworkOrder(here.Length));
            frame.Write(here);
            using (var udp = new UdpClient())
                udp.Send(datagram.ToArray(), (int)datagram.Length, "127.0.0.1", 4227);

            Host.WaitFor(() => _panel.DeviceManager.Devices.Any(d => d.Name == "console"), "the device");
            Device device = _panel.DeviceManager.Devices.Single(d => d.Name == "console");
            Assert.AreEqual("127.0.0.1", device.Address);
            Assert.AreEqual("pcdx11", device.Profile);
            // The device gets the current protocol version constant.
            Assert.AreEqual(DeviceManager.FILESERVE_PROTOCOL_VERSION_CURRENT, device.ProtocolVersion);
        }

        [Test]
        public void AddDeviceByIp_ValidatesTheAddress()
        {
            var grid = Host.Field<DataGridView>(_panel, "dataGridView_Devices");
            // This device already exists, so that its address can be tried as a duplicate below.
            _panel.DeviceManager.FindOrAddDevice("127.0.0.3", "known", "p", "", 2);
            // The test writes into grid.EditingControl without calling BeginEdit, so it relies on
            // the click leaving a new cell in edit.
            Host.Field<ToolStripButton>(_panel, "addDeviceButton").PerformClick();

            foreach (string bad in new[] { "", "not an ip", "127.0.0.3" })
            {
                grid.EditingControl.Text = bad;
                // EndEdit returns false while validation keeps the cell open. An empty text, a
                // text that is not an address, and an address already in the list are all refused.
                Assert.IsFalse(grid.EndEdit(), bad);
            }
            grid.EditingControl.Text = "127.0.0.2";
            Assert.IsTrue(grid.EndEdit());
            // The valid address adds a second device at index 1, after the one added before the
            // edit.
            Assert.AreEqual(2, _panel.DeviceManager.Devices.Count);
            Assert.AreEqual("127.0.0.2", _panel.DeviceManager.Devices[1].Address);

            // The current cell picks the row that the remove button acts on.
            grid.CurrentCell = grid.Rows[1].Cells[0];
            Host.Field<ToolStripButton>(_panel, "removeDeviceButton").PerformClick();
            Assert.AreEqual("127.0.0.3", _panel.DeviceManager.Devices.Single().Address);
        }

        [Test]
        public void RemoveStale_KeepsVisibleDevicesAndSavesTheList()
        {
            // The stale device keeps its default LastSeen, while the other is marked as seen now.
            // The button removes only the first.
            _panel.DeviceManager.FindOrAddDevice("127.0.0.4", "stale", "p", "", 2);
            Device seen = _panel.DeviceManager.FindOrAddDevice("127.0.0.5", "seen", "p", "", 2);
            seen.LastSeen = DateTime.Now;

            Host.Field<ToolStripButton>(_panel, "removeStaleDevicesButton").PerformClick();

            Assert.AreEqual("seen", _panel.DeviceManager.Devices.Single().Name);
            // A new DeviceManager on the same UDP port loads the saved list, which shows that the
            // removal was written out.
            var loaded = new DeviceManager(_panel, 4227);
            Assert.AreEqual("127.0.0.5", loaded.Devices.Single().Address);
        }

        [Test]
        public void UserConnect_OpensOutgoingConnectionAndDisconnectClosesIt()
        {
            // Port 4223 is where the panel's outgoing connection is expected to arrive. The test
            // takes the device's side of the connection.
            var listener = new TcpListener(IPAddress.Loopback, 4223);
            listener.Start();
            try
            {
                Device device = _panel.DeviceManager.FindOrAddDevice("127.0.0.1", "kit", "p", "", 2);
                var grid = Host.Field<DataGridView>(_panel, "dataGridView_Devices");
                // The click targets the Connect button column in row 0, the only device.
                var click = new DataGridViewCellEventArgs(Host.Field<DataGridViewButtonColumn>(_panel, "columnConnectButton").Index, 0);

                // The grid's CellClick handler is invoked directly by reflection, with the grid as
                // sender.
                Host.Call(_panel, "dataGridView_Devices_CellClick", grid, click);
                Host.WaitFor(listener.Pending, "the outgoing connection");
                using (Socket socket = listener.AcceptSocket())
                {
                    // The test accepted the socket, but it still speaks first with HELO, as a
                    // device does.
                    Host.Send(socket, "HELO", w => { });
                    Assert.AreEqual("FSRV", Host.ReadString(Host.Receive(socket)));
                    Host.Send(socket, "SUCC", w => { });
                    // Both the button text and the connection state are polled, because they
                    // change while the loop is being pumped.
                    Host.WaitFor(() => device.ConnectButton == "Disconnect" && device.Connections["FSRV"].State == DeviceConnection.ConnectionState.CONNECTED, "the connection");

                    // The same click again disconnects: the socket is closed, so Receive returns
                    // null, and the device's connection list is empty.
                    Host.Call(_panel, "dataGridView_Devices_CellClick", grid, click);
                    Assert.IsNull(Host.Receive(socket));
                    Assert.AreEqual(0, device.Connections.Count);
                }
            }
            finally
            {
                // The listener is stopped even when an assertion fails, freeing the fixed port for
                // later tests.
                listener.Stop();
            }
        }

        [Test]
        public void RootDirectories_LoadRemoveAndRename()
        {
            string settings = Path.Combine(TestEnvironment.NewFolder("settings"), "roots.xml");
            // Writes a RootDir array with XmlSerializer, in the form LoadSettingsFile reads.
            using (var stream = new FileStream(settings, FileMode.Create))
                new XmlSerializer(typeof(RootDir[])).Serialize(stream, new[] { new RootDir("game", @"C:\work\game"), new RootDir("base", "/data/base") });

            _panel.LoadSettingsFile(settings);
            Assert.AreEqual(new[] { "game", "base" }, _panel.RootDirs.Select(r => r.Name).ToArray());
            // The path is compared with FixPath of the same string, so the test follows whatever
            // FixPath does on the platform.
            Assert.AreEqual(_panel.FixPath(@"C:\work\game"), _panel.RootDirs[0].Path);

            var grid = Host.Field<DataGridView>(_panel, "dataGridView_Roots");
            grid.CurrentCell = grid.Rows[0].Cells[0];
            grid.BeginEdit(true);
            // Refused root names: empty, "base" (already used by the other root), and a name with
            // a slash.
            foreach (string bad in new[] { "", "base", "a/b" })
            {
                grid.EditingControl.Text = bad;
                Assert.IsFalse(grid.EndEdit(), bad);
            }
            grid.EditingControl.Text = "levels";
            Assert.IsTrue(grid.EndEdit());
            Assert.AreEqual("levels", _panel.RootDirs[0].Name);

            grid.CurrentCell = grid.Rows[1].Cells[0];
            grid.Rows[1].Cells[0].Selected = true;
            Host.Field<ToolStripButton>(_panel, "removeRootButton").PerformClick();
            Assert.AreEqual("levels", _panel.RootDirs.Single().Name);

            // A file that does not parse leaves the roots as they were.
            File.WriteAllText(settings, "<ArrayOfRootDir><RootDir>");
            // Loading a file that does not parse throws to the caller, and RootDirs still holds
            // its single root.
            Assert.Throws<InvalidOperationException>(() => _panel.LoadSettingsFile(settings));
            Assert.AreEqual(1, _panel.RootDirs.Count);
        }

        [Test]
        public void RemoveRootDuringNameEdit_RemovesItOnce()
        {
            // Clears any roots the panel already had, so the row indexes below match the two roots
            // added here.
            _panel.RemoveAllRootDirectories();
            _panel.RootDirs.Add(new RootDir("game", "/data/game"));
            _panel.RootDirs.Add(new RootDir("base", "/data/base"));
            var grid = Host.Field<DataGridView>(_panel, "dataGridView_Roots");
            grid.CurrentCell = grid.Rows[1].Cells[0];
            // The name edit is still open on row 1 when remove is clicked. Only that root goes,
            // and "game" remains.
            grid.BeginEdit(true);

            Host.Field<ToolStripButton>(_panel, "removeRootButton").PerformClick();
            Assert.AreEqual("game", _panel.RootDirs.Single().Name);
        }

        [Test]
        public void ActivityLog_FiltersAndClearAll()
        {
            // The activity log is kept off on Mono to save memory; this runs the path it takes elsewhere.
            typeof(MainPanel).GetField("IsRunningOnMono").SetValue(_panel, false);
            var list = Host.Field<ListView>(_panel, "listViewMessages");
            var errors = Host.Field<ToolStripButton>(_panel, "toggleErrorButton");
            _panel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Error, "broken"));
            _panel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Warning, "odd"));
            _panel.AddLogMessage(new MessageEntry(MessageEntry.MessageType.Message, "fine"));
            Assert.AreEqual(3, list.Items.Count);
            // The button shows the error count in singular or plural, for example "1 Error" and
            // later "0 Errors".
            Assert.AreEqual("1 Error", errors.Text);

            // The first click hides the error entries and the second shows them again in their
            // original order. SubItems[1] holds the message text.
            errors.PerformClick();
            Assert.AreEqual(new[] { "odd", "fine" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());
            errors.PerformClick();
            Assert.AreEqual(new[] { "broken", "odd", "fine" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());

            Host.Field<ToolStripButton>(_panel, "clearLogButton").PerformClick();
            Assert.AreEqual(0, list.Items.Count);
            Assert.AreEqual("0 Errors", errors.Text);
        }

        [Test]
        public void RequestedFiles_ExportUniqueSortedAndClear()
        {
            string export = Path.Combine(TestEnvironment.NewFolder("export"), "files.txt");
            // The backslash and slash forms of a path count as one entry.
            _panel.AddRequestedPath(@"textures\b.dds");
            _panel.AddRequestedPath("textures/b.dds");
            _panel.AddRequestedPath("a.model");

            Host.Call(_panel, "ExportRequestedPathList", export);
            // The export holds unique entries, sorted, with forward slashes: "a.model" before
            // "textures/b.dds".
            Assert.AreEqual(new[] { "a.model", "textures/b.dds" }, File.ReadAllLines(export));

            Host.Field<ToolStripButton>(_panel, "ButtonClearFileList").PerformClick();
            Host.Call(_panel, "ExportRequestedPathList", export);
            Assert.AreEqual(0, File.ReadAllLines(export).Length);
        }

        [Test]
        public void DeviceLog_SeverityFilterSearchAndClear()
        {
            var list = Host.Field<ListView>(_panel, "DeviceLogList");
            // BeginBlock and EndBlock entries with empty text add no lines, so only the two
            // messages are counted.
            _panel.AddDeviceLogMessage(MainPanel.LogMsgType.Error, "kit: shader failed", 0);
            _panel.AddDeviceLogMessage(MainPanel.LogMsgType.Info, "kit: level loaded", 0);
            _panel.AddDeviceLogMessage(MainPanel.LogMsgType.BeginBlock, "", 0);
            _panel.AddDeviceLogMessage(MainPanel.LogMsgType.EndBlock, "", 0);
            // The list size is polled instead of read at once.
            Host.WaitFor(() => list.VirtualListSize == 2, "both lines");

            // Level index 6 leaves only the error line, and index 0 shows all lines again.
            Host.Field<ToolStripComboBox>(_panel, "ComboDeviceLogLevel").SelectedIndex = 6;
            Host.WaitFor(() => list.VirtualListSize == 1, "the error line alone");

            Host.Field<ToolStripComboBox>(_panel, "ComboDeviceLogLevel").SelectedIndex = 0;
            // "LEVEL" matches "kit: level loaded", so the search ignores case.
            Host.Field<ToolStripTextBox>(_panel, "SearchDeviceLogText").Text = "LEVEL";
            Host.WaitFor(() => list.VirtualListSize == 1, "the matching line");

            Host.Field<ToolStripButton>(_panel, "ClearDeviceLog").PerformClick();
            Host.Field<ToolStripTextBox>(_panel, "SearchDeviceLogText").Text = "";
            Thread.Sleep(200);
            Host.WaitFor(() => list.VirtualListSize == 0, "the cleared log");
        }
    }
}
