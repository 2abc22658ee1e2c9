/*
 * Runs vFileServe.exe and Device.exe from the test directory as child processes, through mono when
 * the tests themselves run on Mono, and checks their output and exit codes. The main test writes a
 * settings file with one root and picks a free port, then starts the server. It runs the device
 * repeatedly until a run gets through the handshake. It then checks the file that was copied, the
 * reply for a missing file, the device's log line and the exit code the device asked for. The
 * other tests check that --help succeeds and that bad arguments end with code 1 and a message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using NUnit.Framework;
using vFileServeBase;

namespace vFileServe.Tests
{
    /// <summary>
    /// Runs vFileServe.exe, and the stand-in device against it, as processes.
    /// </summary>
    [TestFixture]
    public class ProgramTests
    {
        static string Bin(string file)
        {
            return Path.Combine(TestContext.CurrentContext.TestDirectory, file);
        }

        static Process Start(string exe, string arguments, string workingDirectory)
        {
            // The Mono.Runtime type exists only under Mono. There the executable's quoted path
            // becomes the first argument to mono.
            bool mono = Type.GetType("Mono.Runtime") != null;
            var info = new ProcessStartInfo(mono ? "mono" : Bin(exe), (mono ? "\"" + Bin(exe) + "\" " : "") + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = workingDirectory;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        static int Run(string exe, string arguments, string workingDirectory, out string output)
        {
            using (Process process = Start(exe, arguments, workingDirectory))
            {
                // The output is read to the end before waiting, so a child that fills the output
                // pipe is not left blocked while the test waits for it to exit.
                output = process.StandardOutput.ReadToEnd();
                // A child that is still running after 60 seconds fails the test.
                Assert.IsTrue(process.WaitForExit(60000), exe + " did not end");
                return process.ExitCode;
            }
        }

        [Test]
        public void DeviceStandIn_GetsFilesFromARootSetByTheSettingsFile()
        {
            string dir = TestEnvironment.NewFolder("serve");
            string game = Directory.CreateDirectory(Path.Combine(dir, "game")).FullName;
            // 200000 bytes from a fixed seed give repeatable content, more than three times the 64
            // KiB size limit tested in MessageInputStream_NegativeOrOversizedSizeIsRejected.
            var data = new byte[200000];
            new Random(3).NextBytes(data);
            File.WriteAllBytes(Path.Combine(game, "level.bin"), data);
            using (var stream = new FileStream(Path.Combine(dir, "roots.xml"), FileMode.Create))
                new XmlSerializer(typeof(RootDir[])).Serialize(stream, new[] { new RootDir("game", game) });

            // Binding port 0 and reading the endpoint yields a port number that is then handed to
            // the server.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            // The settings path is relative to the working directory dir. --allowexit lets the
            // device's exit request end the server.
            using (Process program = Start("vFileServe.exe", "--port " + port + " --settings roots.xml --logfile=device.log --allowexit", dir))
            {
                string output = null;
                int deviceExit = -1;
                // Up to 60 attempts, 500 ms apart, stopping early if the server has already
                // exited.
                for (int attempt = 0; attempt < 60 && !program.HasExited; attempt++)
                {
                    // The device asks for two files under :game, sends the log text hello, and
                    // requests exit code 3.
                    deviceExit = Run("Device.exe", "connect 127.0.0.1 " + port + " --root=:game level.bin gone.bin --log=hello --exit=3", dir, out output);
                    // Until the program listens, the device fails before the handshake.
                    if (output.Contains("CONN"))
                        break;
                    System.Threading.Thread.Sleep(500);
                }

                // The device's output is the failure message, so a failed run shows what it
                // printed.
                Assert.AreEqual(0, deviceExit, output);
                // The numbers after FINF and FNSU follow the request order: 1 for level.bin, 2 for
                // gone.bin.
                StringAssert.Contains("FINF 1 :game/level.bin: 200000 bytes", output);
                StringAssert.Contains("FNSU 2", output);
                // The device writes what it received under received/game, and the copy must match
                // byte for byte.
                CollectionAssert.AreEqual(data, File.ReadAllBytes(Path.Combine(dir, "received", "game", "level.bin")));
                Assert.IsTrue(program.WaitForExit(30000));
                // The server's exit code is the 3 the device passed with --exit.
                Assert.AreEqual(3, program.ExitCode);
            }
            // The log file is read after the process has been disposed.
            StringAssert.Contains("hello", File.ReadAllText(Path.Combine(dir, "device.log")));
        }

        [Test]
        public void Help_ListsTheOptions()
        {
            string output;
            Assert.AreEqual(0, Run("vFileServe.exe", "--help", TestEnvironment.Root, out output));
            StringAssert.Contains("--disable_requested_files", output);
        }

        /// <summary>
        /// Each case is an argument string and part of the expected message. An out-of-range port
        /// such as 70000 is reported as a settings error.
        /// </summary>
        [TestCase("--port=", "Missing argument for --port=")]
        [TestCase("--port=70000", "Error on loading settings file")]
        [TestCase("--settings missing.xml", "Failed to load settings file")]
        [TestCase("--maxmessages", "missing argument for --maxmessages=")]
        [TestCase("--logfile", "missing argument for --logfile")]
        [TestCase("--verbose", "Unknown command line option '--verbose'")]
        public void CommandLineErrors_EndWithCodeOne(string arguments, string message)
        {
            string output;
            Assert.AreEqual(1, Run("vFileServe.exe", arguments, TestEnvironment.Root, out output));
            StringAssert.Contains(message, output);
        }
    }
}
