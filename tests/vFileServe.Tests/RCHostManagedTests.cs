/*
 * TestEnvironment runs once for the whole namespace. It makes a temporary root named after the
 * process id and points XDG_CONFIG_HOME at a config folder inside it, so lists that are saved
 * there stay out of the user's own files; the root is deleted at the end. RCHostManagedTests
 * covers the message layer: framing, content reading and writing, TargetManager's saved list, the
 * TargetConnection handshake, and the target dialogs. Frame builds the wire form used throughout:
 * a four-byte type, a four-byte big-endian length, then the content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using NUnit.Framework;
using RCHostManaged;
using Message = RCHostManaged.Message;

namespace vFileServe.Tests
{
    /// <summary>
    /// Sets up what every test shares: the application data folder (device and target lists) in a
    /// temporary folder.
    /// </summary>
    [SetUpFixture]
    public class TestEnvironment
    {
        /// <summary>
        /// Set once in SetUp, and used by the other fixtures as a working directory and as the
        /// parent of new folders.
        /// </summary>
        public static string Root;

        [OneTimeSetUp]
        public void SetUp()
        {
            // The process id keeps the folders of runs that happen at the same time apart.
            Root = Path.Combine(Path.GetTempPath(), "vFileServe.Tests." + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(Path.Combine(Root, "config"));
            // The variable is set for the whole process, before any test runs.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        }

        [OneTimeTearDown]
        public void TearDown()
        {
            // An IOException during cleanup is ignored, so a file still in use does not fail the
            // run.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        public static string NewFolder(string name)
        {
            // Eight hex characters of a new GUID make the name unique, for example
            // "game-1a2b3c4d".
            string dir = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    [TestFixture]
    public class RCHostManagedTests
    {
        static byte[] Frame(string type, byte[] content)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // The type and the length are each turned into network byte order. A two-byte content
            // gives an eight-byte header and a ten-byte frame.
            writer.Write(IPAddress.HostToNetworkOrder(new MessageType(type).IntValue));
            writer.Write(IPAddress.HostToNetworkOrder(content.Length));
            writer.Write(content);
            return stream.ToArray();
        }

        [Test]
        public void MessageInputStream_FramesMessagesSplitAnywhere()
        {
            var content = new MessageContentWriter();
            content.WriteString("FSRV");
            // The third frame is cut to 9 of its 10 bytes, so it lacks its last content byte.
            byte[] bytes = Frame("SLCT", content.Content).Concat(Frame("SUCC", new byte[0])).Concat(Frame("FLOG", new byte[] { 1, 2 }).Take(9)).ToArray();

            var input = new MessageInputStream();
            Message message;
            // One byte at a time: nothing is queued before a whole message is in.
            for (int i = 0; i < 8; i++)
                input.Write(bytes, i, 1);
            Assert.IsFalse(input.TryRead(out message));
            // The rest brings the SLCT content, all of SUCC, and the incomplete FLOG.
            input.Write(bytes, 8, bytes.Length - 8);

            Assert.IsTrue(input.TryRead(out message));
            string identifier = null;
            Assert.IsTrue(new MessageContentReader(message).ReadString(ref identifier));
            Assert.AreEqual("SLCT", message.Type.StringValue);
            Assert.AreEqual("FSRV", identifier);
            Assert.IsTrue(input.TryRead(out message));
            Assert.AreEqual("SUCC", message.Type.StringValue);
            Assert.AreEqual(0, message.Size);
            // The third message lacks its last byte.
            Assert.IsFalse(input.TryRead(out message));
            // The missing byte completes the FLOG, which can then be read.
            input.Write(new byte[] { 2 }, 0, 1);
            Assert.IsTrue(input.TryRead(out message));
            CollectionAssert.AreEqual(new byte[] { 1, 2 }, message.Content);
        }

        [Test]
        public void MessageInputStream_NegativeOrOversizedSizeIsRejected()
        {
            byte[] bytes = Frame("FGET", new byte[0]);
            // Byte 4 is the high byte of the big-endian length, so 0xFF makes the length negative.
            bytes[4] = 0xFF;
            Assert.Throws<InvalidDataException>(() => new MessageInputStream().Write(bytes, 0, bytes.Length));
            // 64 KiB + 1 could never be held by the input buffer.
            bytes[4] = 0;
            // With bytes 5 and 7 set to 1, the length is 0x00010001, which is 65537.
            bytes[5] = 1;
            bytes[7] = 1;
            Assert.Throws<InvalidDataException>(() => new MessageInputStream().Write(bytes, 0, bytes.Length));
        }

        [Test]
        public void MessageContent_NegativeBlobSizeFails()
        {
            var writer = new MessageContentWriter();
            // The blob's length prefix is -4, with no data after it.
            writer.WriteInt(-4);
            byte[] blob = null;
            Assert.IsFalse(new MessageContentReader(new Message(new MessageType("TEST"), writer.Content)).ReadBinaryBlob(ref blob));
        }

        [Test]
        public void MessageContent_StringsSurviveWriterAndReader()
        {
            var writer = new MessageContentWriter();
            // A non-ASCII string checks that the encoding round-trips.
            writer.WriteString("Grüße");
            writer.WriteString("");
            writer.WriteInt(7);
            writer.WriteString("cut");
            byte[] content = writer.Content;
            // Dropping the last byte cuts the final string "cut" short.
            var reader = new MessageContentReader(new Message(new MessageType("TEST"), content.Take(content.Length - 1).ToArray()));

            string text = null, empty = null, cut = null;
            int number = 0;
            Assert.IsTrue(reader.ReadString(ref text));
            Assert.IsTrue(reader.ReadString(ref empty));
            Assert.IsTrue(reader.ReadInt(ref number));
            Assert.AreEqual("Grüße", text);
            Assert.AreEqual("", empty);
            Assert.AreEqual(7, number);
            // A string cut short reads as a failure, not as a shorter string.
            Assert.IsFalse(reader.ReadString(ref cut));
            // The failed read leaves the ref argument null.
            Assert.IsNull(cut);
        }

        [Test]
        public void TargetManager_KeepsDefaultAndRoundTripsItsList()
        {
            var manager = new TargetManager();
            // Removes whatever list the manager loaded, so the test starts from an empty list.
            foreach (Target old in manager.Targets.ToArray())
                manager.Remove(old);
            var first = new Target("kit one", "host1");
            // Only the second target gets an explicit port, 4224.
            var second = new Target("kit two", "host2", 4224);
            manager.Add(first);
            manager.Add(second);
            // The first target added becomes the default.
            Assert.AreSame(first, manager.DefaultTarget);
            manager.SetDefault(second);

            // Every change is saved to the user's list, which a new manager loads.
            var loaded = new TargetManager();
            Assert.AreEqual(2, loaded.TargetCount);
            Assert.AreEqual("host2", loaded.DefaultTarget.Hostname);
            Assert.AreEqual(4224, loaded.DefaultTarget.Port);
            // The saved list keeps the order in which the targets were added.
            Assert.AreEqual("kit one", loaded.Targets[0].Description);

            // Removing the default falls back to the first remaining target.
            manager.Remove(second);
            Assert.AreSame(first, manager.DefaultTarget);

            string exported = Path.Combine(TestEnvironment.NewFolder("targets"), "export.xml");
            Assert.IsTrue(manager.SaveTargetList(exported));
            // Loading the export replaces the list: loaded held 2 targets and now holds 1.
            Assert.IsTrue(loaded.LoadTargetList(exported));
            Assert.AreEqual(1, loaded.TargetCount);
            // Loading a file that does not exist returns false rather than throwing.
            Assert.IsFalse(loaded.LoadTargetList(exported + ".missing"));
        }

        [Test]
        public void TargetConnection_HandshakeNamesTheToolAndReportsFail()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                string[] identifiers = new string[2];
                // Plays the target for two connections. Each time it sends HELO and records the
                // identifier the tool sends back, then answers SUCC the first time and FAIL with
                // the reason "busy" the second time.
                Task target = Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        using (Socket socket = listener.AcceptSocket())
                        {
                            new Message(new MessageType("HELO")).Send(socket);
                            Message conn = new Message(socket);
                            new MessageContentReader(conn).ReadString(ref identifiers[i]);
                            var reply = new MessageContentWriter();
                            reply.WriteString("busy");
                            new Message(new MessageType(i == 0 ? "SUCC" : "FAIL"), reply).Send(socket);
                            // Keeps the first socket open until the client side closes it, which
                            // happens when the using block disposes the connection.
                            if (i == 0)
                                socket.Receive(new byte[1]);
                        }
                    }
                });

                // The port is cast to ushort for the Target constructor.
                using (var connection = new TargetConnection(new Target("kit", "127.0.0.1", (ushort)port), "vFileServe"))
                {
                    Assert.IsTrue(connection.Connected);
                }
                var failure = Assert.Throws<InvalidOperationException>(() => new TargetConnection(new Target("kit", "127.0.0.1", (ushort)port), "Other"));
                // The FAIL content, "busy", is appended to the exception message.
                Assert.AreEqual("Got fail message from target: busy", failure.Message);
                Assert.IsTrue(target.Wait(10000));
                // The identifiers were recorded in connection order, the tool names "vFileServe"
                // and "Other".
                CollectionAssert.AreEqual(new[] { "vFileServe", "Other" }, identifiers);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Test]
        public void TargetDialogs_ListTargetsSetDefaultAndCreateOne()
        {
            var manager = new TargetManager();
            foreach (Target old in manager.Targets.ToArray())
                manager.Remove(old);
            manager.Add(new Target("one", "host1"));
            manager.Add(new Target("two", "host2"));

            // The dialog lists both targets and shows the default, the first one added, in bold.
            using (var dialog = new TargetManagerDialog(manager))
            {
                dialog.Show();
                var list = Host.Field<ListView>(dialog, "listViewTargets");
                Assert.AreEqual(2, list.Items.Count);
                Assert.IsTrue(list.Items[0].Font.Bold);
                Assert.IsFalse(list.Items[1].Font.Bold);

                list.Items[1].Selected = true;
                // The menu item makes the selected target the default, and the bold marking moves
                // to its row.
                Host.Field<ToolStripMenuItem>(dialog, "setAsDefaultTargetContextMenuItem").PerformClick();
                Assert.AreEqual("host2", manager.DefaultTarget.Hostname);
                Assert.IsTrue(list.Items[1].Font.Bold);
            }

            using (var create = new TargetCreateDialog())
            {
                create.Show();
                Host.Field<TextBox>(create, "textBoxHostname").Text = "devkit";
                Host.Field<TextBox>(create, "textBoxPort").Text = "4224";
                // The create button closes the dialog with OK and exposes the port parsed from the
                // text box.
                Host.Field<Button>(create, "buttonCreateTarget").PerformClick();
                Assert.AreEqual(DialogResult.OK, create.DialogResult);
                Assert.AreEqual(4224, create.Port);
            }
        }
    }
}
