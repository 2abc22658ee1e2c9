using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using NUnit.Framework;

namespace DebugBridgeInterface.Tests
{
    /// <summary>
    /// Runs the library against the stand-in bridge (stubs/DebugBridge, built as bin/sdk/platform-tools/adb.exe
    /// and bin/sdk/tools/sdb.exe), whose devices live in a fresh state folder per test.
    /// </summary>
    [TestFixture]
    public class DebugBridgeInterfaceTests
    {
        /// <summary>
        /// Every variable the tests change; each one is saved in SetUp and restored in TearDown.
        /// </summary>
        static readonly string[] Variables = { "ANDROID_SDK_ROOT", "ADTROOT", "TIZEN_SDK", "DEBUG_BRIDGE_DEVICES" };

        string _Dir;
        string _SdkRoot;
        Dictionary<string, string> _SavedVariables;

        [SetUp]
        public void SetUp()
        {
            // A variable that was not set is saved as null, and restoring null removes the
            // variable again, so it stays unset after the test.
            _SavedVariables = Variables.ToDictionary(v => v, Environment.GetEnvironmentVariable);
            _Dir = Path.Combine(Path.GetTempPath(), "debugbridge_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_Dir, "devices"));

            string root = TestContext.CurrentContext.TestDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "DebugBridge")))
                root = Path.GetDirectoryName(root);
            _SdkRoot = Path.Combine(root, "stubs", "DebugBridge", "bin", "sdk");

            // Cleared so that a value set on the machine does not reach the tests.
            Environment.SetEnvironmentVariable("ADTROOT", null);
            Environment.SetEnvironmentVariable("ANDROID_SDK_ROOT", _SdkRoot);
            Environment.SetEnvironmentVariable("DEBUG_BRIDGE_DEVICES", Path.Combine(_Dir, "devices"));
            DebugBridge.DebugBridgePlatformMode = DebugBridge.PlatformMode.PM_ANDROID;
        }

        [TearDown]
        public void TearDown()
        {
            foreach (var variable in _SavedVariables)
                Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            DebugBridge.DebugBridgePlatformMode = DebugBridge.PlatformMode.PM_ANDROID;
            Directory.Delete(_Dir, true);
        }

        string DeviceFolder(string serial)
        {
            return Path.Combine(_Dir, "devices", serial);
        }

        /// <summary>Connects a stand-in device with the given processes (user, pid, ppid, name) and packages (name, target SDK).</summary>
        Device AddDevice(string serial, string processes = "", string packages = "")
        {
            Directory.CreateDirectory(DeviceFolder(serial));
            File.WriteAllText(Path.Combine(DeviceFolder(serial), "processes"), processes);
            File.WriteAllText(Path.Combine(DeviceFolder(serial), "packages"), packages);
            return DebugBridge.ConnectedDevices.Single(d => d.SerialNumber == serial);
        }

        string WriteApk(string fileName, string manifest)
        {
            string path = Path.Combine(_Dir, fileName);
            // The archive holds only AndroidManifest.xml, written as plain XML text.
            using (var archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry("AndroidManifest.xml").Open()))
                writer.Write(manifest);
            return path;
        }

        static string Manifest(string package, int targetSdk)
        {
            return "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"" + package + "\">"
                + "<uses-sdk android:targetSdkVersion=\"" + targetSdk + "\" /></manifest>";
        }

        static bool WaitUntil(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart, for about 10 seconds in all; the final check
            // means a condition that turns true during the last sleep still counts.
            for (int i = 0; i < 100 && !condition(); ++i)
                Thread.Sleep(100);
            return condition();
        }

        [Test]
        public void TizenModeRunsSdbAndLabelsDevicesTizen()
        {
            AddDevice("tizen-1");
            // ANDROID_SDK_ROOT now points at a folder with no bridge in it, so the Tizen device
            // can only be found through the sdb under TIZEN_SDK.
            Environment.SetEnvironmentVariable("ANDROID_SDK_ROOT", _Dir);
            Environment.SetEnvironmentVariable("TIZEN_SDK", _SdkRoot);

            DebugBridge.DebugBridgePlatformMode = DebugBridge.PlatformMode.PM_TIZEN;
            List<Device> devices = DebugBridge.ConnectedDevices;

            Assert.AreEqual("tizen-1", devices.Single().SerialNumber);
            Assert.AreEqual("Tizen", devices.Single().PlatformName);
        }

        [Test]
        public void ExecuteCommandGathersOutputAndErrorLinesAndReportsExitCode()
        {
            Device device = AddDevice("emulator-5554");
            var output = new List<string>();

            Assert.IsTrue(DebugBridge.ExecuteCommand("devices", ref output));
            CollectionAssert.Contains(output, "emulator-5554\tdevice");

            // Deleting the folder disconnects the device, so the device-bound command returns
            // false and captures only the error line.
            Directory.Delete(DeviceFolder("emulator-5554"), true);
            output.Clear();
            Assert.IsFalse(DebugBridge.ExecuteCommand("shell ps", device, ref output));
            CollectionAssert.AreEqual(new[] { "error: device 'emulator-5554' not found" }, output);

            // An unknown command is expected to return false rather than throw.
            Assert.IsFalse(DebugBridge.ExecuteCommand("no-such-command"));
        }

        [Test]
        public void ConnectedDevicesListsEachAndroidDevice()
        {
            // Bare folders with no state files are enough for the device to be listed; the
            // expected order puts the digit-led serial first.
            Directory.CreateDirectory(DeviceFolder("emulator-5554"));
            Directory.CreateDirectory(DeviceFolder("0123456789ABCDEF"));

            List<Device> devices = DebugBridge.ConnectedDevices;

            CollectionAssert.AreEqual(new[] { "0123456789ABCDEF", "emulator-5554" }, devices.Select(d => d.SerialNumber));
            Assert.IsTrue(devices.All(d => d.PlatformName == "Android"));
        }

        [Test]
        public void DynamicUpdatesRaiseConnectAndDisconnectForChangedDevicesOnly()
        {
            Directory.CreateDirectory(DeviceFolder("present-1"));
            var connected = new List<string>();
            var disconnected = new List<string>();
            DeviceConnectionEvent onConnected = d => { lock (connected) connected.Add(d.SerialNumber); };
            DeviceConnectionEvent onDisconnected = d => { lock (disconnected) disconnected.Add(d.SerialNumber); };
            DebugBridge.OnDeviceConnected += onConnected;
            DebugBridge.OnDeviceDisconnected += onDisconnected;
            try
            {
                DebugBridge.BeginDynamicUpdates();
                // The two-second pause lets the first polls see present-1, so only new-1 should
                // raise events afterwards.
                Thread.Sleep(2000);
                Directory.CreateDirectory(DeviceFolder("new-1"));
                // The events arrive on another thread, hence the locks around both lists.
                Assert.IsTrue(WaitUntil(() => { lock (connected) return connected.Count > 0; }));
                Directory.Delete(DeviceFolder("new-1"));
                Assert.IsTrue(WaitUntil(() => { lock (disconnected) return disconnected.Count > 0; }));
            }
            finally
            {
                DebugBridge.EndDynamicUpdates();
                DebugBridge.OnDeviceConnected -= onConnected;
                DebugBridge.OnDeviceDisconnected -= onDisconnected;
                Thread.Sleep(1500);
            }

            // Exactly one connect and one disconnect, both for new-1; present-1 never appears
            // because its state did not change.
            CollectionAssert.AreEqual(new[] { "new-1" }, connected);
            CollectionAssert.AreEqual(new[] { "new-1" }, disconnected);
        }

        [Test]
        public void RestartDebugBridgeServerStopsAndStartsTheServer()
        {
            Assert.IsTrue(DebugBridge.ExecuteCommand("start-server"));
            string server = Path.Combine(_Dir, "devices", "server");
            Assert.AreEqual("running 1", File.ReadAllText(server));

            // RestartDebugBridgeServer is an instance method; the count rising from 1 to 2 shows
            // the server was started again after being stopped.
            new DebugBridge().RestartDebugBridgeServer();

            Assert.AreEqual("running 2", File.ReadAllText(server));
        }

        [Test]
        public void ProcessesAreListedKilledAndWaitedFor()
        {
            Device device = AddDevice("emulator-5554", "root\t1\t0\t/init\nu0_a12\t345\t1\tcom.example.game\nu0_a13\t346\t1\tcom.example.tool\n");

            List<DeviceProcess> processes = device.Processes;
            // ToString gives the process name followed by its pid in brackets.
            CollectionAssert.AreEqual(new[] { "/init [1]", "com.example.game [345]", "com.example.tool [346]" }, processes.Select(p => p.ToString()));

            processes[1].Kill();
            // Reading Processes again reflects the kill, so the list is fetched fresh on every
            // read.
            CollectionAssert.AreEqual(new[] { 1, 346 }, device.Processes.Select(p => p.Pid));

            // The thread rewrites the processes file after one second without 346, so the longer
            // wait below is expected to end with true; Join makes sure the thread is done before
            // TearDown deletes the folder.
            Assert.IsFalse(processes[2].WaitForExit(1), "the process still runs");
            var exit = new Thread(() =>
            {
                Thread.Sleep(1000);
                File.WriteAllText(Path.Combine(DeviceFolder("emulator-5554"), "processes"), "root\t1\t0\t/init\n");
            });
            exit.Start();
            Assert.IsTrue(processes[2].WaitForExit(20));
            exit.Join();
        }

        [Test]
        public void PackagesAreReadFromDumpsys()
        {
            Device device = AddDevice("emulator-5554", packages: "com.example.game\t19\n");

            DevicePackage package = device.Packages.Single();

            Assert.AreEqual("com.example.game", package.Name);
            // The packages file holds only name and target SDK, so the expected code path and data
            // directory are built from the package name.
            Assert.AreEqual("/data/app/com.example.game-1.apk", package.CodePath);
            Assert.AreEqual("/data/data/com.example.game", package.DataDirectory);
            Assert.AreEqual(19, package.TargetSDKVersion);
        }

        [Test]
        public void InstallApkInstallsThePackage()
        {
            Device device = AddDevice("emulator-5554");
            // The file name contains a space, so the path must reach the bridge as a single
            // argument.
            string apk = WriteApk("My Game.apk", Manifest("com.example.game", 17));

            Assert.IsTrue(device.InstallAPK(apk));

            DevicePackage package = device.Packages.Single();
            Assert.AreEqual("com.example.game", package.Name);
            Assert.AreEqual(17, package.TargetSDKVersion);
        }

        [Test]
        public void UninstallRemovesThePackageAndRefusesExtraArguments()
        {
            Device device = AddDevice("emulator-5554", packages: "com.example.game\t19\ncom.example.tool\t19\n");

            // A name carrying an extra argument is refused, and both packages remain installed.
            Assert.IsFalse(device.UninstallApp("com.example.game -k"));
            Assert.AreEqual(2, device.Packages.Count);

            Assert.IsTrue(device.UninstallApp("com.example.game"));
            // DevicePackage.Uninstall removes the one package still installed, leaving none.
            device.Packages.Single().Uninstall();

            Assert.IsEmpty(device.Packages);
        }

        [Test]
        public void RebootEndsTheRunningProcesses()
        {
            Device device = AddDevice("emulator-5554", "u0_a12\t345\t1\tcom.example.game\n", "com.example.game\t19\n");

            // A reboot is expected to end every process while leaving installed packages in place.
            device.Reboot();

            Assert.IsEmpty(device.Processes);
            Assert.AreEqual(1, device.Packages.Count);
        }

        [Test]
        public void LogcatStreamsTheListedTagsUntilStoppedAndClears()
        {
            Device device = AddDevice("emulator-5554");
            string log = Path.Combine(DeviceFolder("emulator-5554"), "log");
            // Only lines tagged Game should pass the filter given to BeginLogcatListening, so the
            // Other line is never delivered.
            File.WriteAllText(log, "I/Game( 345): started\nD/Other( 346): noise\n");
            var lines = new List<string>();
            DeviceLogcatMessageReceived onMessage = m => { lock (lines) lines.Add(m); };
            device.OnLogcatMessageReceived += onMessage;

            device.BeginLogcatListening("Game");
            Assert.IsTrue(WaitUntil(() => { lock (lines) return lines.Count == 1; }));
            File.AppendAllText(log, "W/Game( 345): low memory\n");
            Assert.IsTrue(WaitUntil(() => { lock (lines) return lines.Count == 2; }));
            device.EndLogcatListening();
            // The pauses give the listener time to deliver the line appended after the stop, if it
            // were still running; the assertion shows it is not.
            Thread.Sleep(1000);
            File.AppendAllText(log, "I/Game( 345): after stop\n");
            Thread.Sleep(1000);
            device.OnLogcatMessageReceived -= onMessage;

            CollectionAssert.AreEqual(new[] { "I/Game( 345): started", "W/Game( 345): low memory" }, lines);

            device.ClearLogcat();
            Assert.IsFalse(File.Exists(log));
        }

        [Test]
        public void DeviceLinesSkipHeaderAndServerMessages()
        {
            Directory.CreateDirectory(DeviceFolder("emulator-5554"));
            Directory.CreateDirectory(DeviceFolder("serial_2-b"));
            // After kill-server, the next devices call prints daemon start lines. ConnectedDevices
            // must skip those along with the header, and must keep serials containing "_" and "-"
            // whole.
            Assert.IsTrue(DebugBridge.ExecuteCommand("kill-server"));

            var output = new List<string>();
            Assert.IsTrue(DebugBridge.ExecuteCommand("devices", ref output));
            List<Device> devices = DebugBridge.ConnectedDevices;

            Assert.That(output, Has.Some.StartsWith("* daemon"));
            CollectionAssert.AreEqual(new[] { "emulator-5554", "serial_2-b" }, devices.Select(d => d.SerialNumber));
        }

        [Test]
        public void DumpsysBlocksGiveEachPackageItsOwnFields()
        {
            // The second name contains "-" and a digit, and each package must get its own data
            // directory and SDK version rather than a neighbour's.
            Device device = AddDevice("emulator-5554", packages: "com.example.game\t19\norg.example.tool-2\t8\n");

            List<DevicePackage> packages = device.Packages;

            CollectionAssert.AreEqual(new[] { "com.example.game", "org.example.tool-2" }, packages.Select(p => p.Name));
            CollectionAssert.AreEqual(new[] { "/data/data/com.example.game", "/data/data/org.example.tool-2" }, packages.Select(p => p.DataDirectory));
            CollectionAssert.AreEqual(new[] { 19, 8 }, packages.Select(p => p.TargetSDKVersion));
        }

        [Test]
        public void InstallResultIsReadFromTheOutput()
        {
            Device device = AddDevice("emulator-5554", packages: "com.example.game\t19\n");
            string installed = WriteApk("game.apk", Manifest("com.example.game", 19));
            string notApk = Path.Combine(_Dir, "notes.apk");
            File.WriteAllText(notApk, "not a package");

            // Installing a package that is already there counts as success; a file that is not an
            // archive gives a failure line, and a missing file gives false.
            Assert.IsTrue(device.InstallAPK(installed), "an installed package counts as success");
            Assert.IsFalse(device.InstallAPK(notApk), "a failure line");
            Assert.IsFalse(device.InstallAPK(Path.Combine(_Dir, "missing.apk")));

            string currentDirectory = Environment.CurrentDirectory;
            try
            {
                // The current directory is process-wide, so it is restored in finally; the bare
                // file name is expected to resolve against it.
                Environment.CurrentDirectory = _Dir;
                Assert.IsTrue(device.InstallAPK(Path.GetFileName(WriteApk("tool.apk", Manifest("com.example.tool", 19)))));
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
            }
            // The existing game plus the newly installed tool.
            Assert.AreEqual(2, device.Packages.Count);
        }

        [Test]
        public void UnstartableBridgeRaisesErrorAndThrowsWithTheCommand()
        {
            // No bridge exists under this root. The expected command text begins with a space, and
            // the last interface message before the throw must be an Error.
            Environment.SetEnvironmentVariable("ANDROID_SDK_ROOT", _Dir);
            var messages = new List<InterfaceMessage>();
            InterfaceMessageCreated onMessage = m => messages.Add(m);
            DebugBridge.OnInterfaceMessageCreated += onMessage;
            try
            {
                var e = Assert.Throws<DebugBridgeExecuteCommandException>(() => { var devices = DebugBridge.ConnectedDevices; });
                Assert.AreEqual(" devices", e.ExecutedCommand);
            }
            finally
            {
                DebugBridge.OnInterfaceMessageCreated -= onMessage;
            }
            Assert.AreEqual(InterfaceMessageSeverity.Error, messages.Last().Severity);
        }
    }
}
