// Stand-in for the device that vFileServe serves: a plain host that speaks the file serving protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using RCHostManaged;

namespace DeviceStandIn
{
    /// <summary>
    /// Connects in to vFileServe (SLCT "FSRV") or waits for its outgoing connection, does the
    /// HELO/CONN/SUCC handshake and INIT, then resolves (FRSL) and fetches (FGET) each path given,
    /// unpacks the gzip stream into the output folder, sends FLOG lines and, if asked, EXIT.
    /// </summary>
    static class Program
    {
        const int ET_FILE = 0;
        const int READ = 0;

        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Device connect <host> <port> [options] [path...]   connect in to vFileServe");
                Console.WriteLine("Device listen [port] [options] [path...]           wait for vFileServe to connect (port 4223)");
                Console.WriteLine("Device here <host> [udpport]                       send one HERE discovery message (port 4227)");
                Console.WriteLine("options: --root=:name/dir (search root for FRSL, repeatable), --out=folder (default 'received'),");
                Console.WriteLine("         --name=n --profile=p, --log=text, --xml=type;text, --send=TYPE (unknown message), --exit=code");
                return 2;
            }

            var roots = new List<string>();
            var paths = new List<string>();
            var logs = new List<string[]>();
            string outDir = "received", name = "StandInDevice", profile = "pcdx9", send = null;
            int? exitCode = null;
            var positional = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                string a = args[i];
                if (a.StartsWith("--root=")) roots.Add(a.Substring(7));
                else if (a.StartsWith("--out=")) outDir = a.Substring(6);
                else if (a.StartsWith("--name=")) name = a.Substring(7);
                else if (a.StartsWith("--profile=")) profile = a.Substring(10);
                else if (a.StartsWith("--log=")) logs.Add(new[] { "", a.Substring(6) });
                else if (a.StartsWith("--xml=")) logs.Add(new[] { "xml;" + a.Substring(6).Split(';')[0], a.Substring(6).Substring(a.Substring(6).IndexOf(';') + 1) });
                else if (a.StartsWith("--send=")) send = a.Substring(7);
                else if (a.StartsWith("--exit=")) exitCode = int.Parse(a.Substring(7));
                else positional.Add(a);
            }

            Socket socket;
            switch (args[0])
            {
                case "here":
                    SendHere(positional[0], positional.Count > 1 ? int.Parse(positional[1]) : 4227, name, profile);
                    return 0;
                case "connect":
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    socket.Connect(positional[0], int.Parse(positional[1]));
                    paths.AddRange(positional.GetRange(2, positional.Count - 2));
                    Send(socket, "SLCT", w => w.WriteString("FSRV"));
                    break;
                case "listen":
                    int port = 4223;
                    if (positional.Count > 0 && int.TryParse(positional[0], out port))
                        positional.RemoveAt(0);
                    else
                        port = 4223;
                    paths.AddRange(positional);
                    var listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    Console.WriteLine("Waiting for vFileServe on port " + port);
                    socket = listener.AcceptSocket();
                    listener.Stop();
                    break;
                default:
                    Console.WriteLine("Unknown mode " + args[0]);
                    return 2;
            }

            socket.NoDelay = true;
            using (socket)
            {
                // Handshake: the device greets, vFileServe names the connection kind, the device accepts it.
                Send(socket, "HELO", w => { });
                Message conn = Expect(socket, "CONN");
                string kind = null;
                new MessageContentReader(conn).ReadString(ref kind);
                Send(socket, "SUCC", w => { });
                Console.WriteLine("CONN " + kind);

                Send(socket, "INIT", w => { w.WriteString(name); w.WriteString(profile); w.WriteInt(2); });
                var okay = new MessageContentReader(Expect(socket, "OKAY"));
                int version = 0, serverPort = 0;
                string machine = null, cachePrefix = null;
                okay.ReadInt(ref version); okay.ReadInt(ref serverPort); okay.ReadString(ref machine); okay.ReadString(ref cachePrefix);
                Console.WriteLine("OKAY version {0} port {1} machine {2} cacheprefix {3}", version, serverPort, machine, cachePrefix);

                int request = 0;
                foreach (string path in paths)
                    Fetch(socket, ++request, path, roots, outDir);

                foreach (string[] log in logs)
                    Send(socket, "FLOG", w => { w.WriteInt(6); w.WriteString(log[1]); w.WriteInt(0); w.WriteString(log[0]); });

                if (send != null)
                {
                    Send(socket, send, w => { });
                    Report(Receive(socket));
                }

                if (exitCode.HasValue)
                {
                    Send(socket, "EXIT", w => w.WriteInt(exitCode.Value));
                    Message reply = Receive(socket);
                    if (reply == null)
                        Console.WriteLine("EXIT: vFileServe closed the connection");
                    else
                        Report(reply);
                }
                else
                {
                    // A round trip that needs an answer makes sure the FLOG lines were handled.
                    Send(socket, "INIT", w => { w.WriteString(name); w.WriteString(profile); w.WriteInt(2); });
                    Expect(socket, "OKAY");
                }
            }
            return 0;
        }

        static void Fetch(Socket socket, int request, string path, List<string> roots, string outDir)
        {
            string found = path;
            if (roots.Count > 0)
            {
                Send(socket, "FRSL", w =>
                {
                    w.WriteInt(request); w.WriteInt((ET_FILE << 16) | READ); w.WriteString(path); w.WriteInt(roots.Count);
                    foreach (string root in roots) w.WriteString(root);
                });
                var frsi = new MessageContentReader(Expect(socket, "FRSI"));
                int index = 0;
                frsi.ReadInt(ref index);
                for (int i = 0; i < roots.Count; i++)
                {
                    long time = 0;
                    frsi.ReadInt64(ref time);
                    Console.WriteLine("FRSI {0} {1}/{2}: {3}", index, roots[i], path,
                        time == 0 ? "missing" : new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time).ToString("u"));
                    if (time != 0 && found == path)
                        found = roots[i].TrimEnd('/') + "/" + path;
                }
            }

            Send(socket, "FGET", w => { w.WriteInt(request); w.WriteString(found); });
            Message reply = Receive(socket);
            if (reply == null || reply.Type.StringValue != "FINF")
            {
                Report(reply);
                return;
            }

            var finf = new MessageContentReader(reply);
            int index2 = 0, size = 0;
            finf.ReadInt(ref index2); finf.ReadInt(ref size);
            byte[] data = new byte[size];
            if (size > 0)
            {
                // The file follows FINF as one gzip stream on the socket, outside any message.
                using (var gzip = new GZipStream(new NetworkStream(socket, false), CompressionMode.Decompress))
                {
                    int read = 0, n;
                    while (read < size && (n = gzip.Read(data, read, size - read)) > 0)
                        read += n;
                    if (read != size)
                        throw new IOException(string.Format("gzip stream ended after {0} of {1} bytes", read, size));
                    // Reads the rest of the gzip stream (its trailer) so the next message starts clean.
                    gzip.Read(new byte[1], 0, 1);
                }
            }
            string target = Path.Combine(outDir, found.TrimStart(':').Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllBytes(target, data);
            Console.WriteLine("FINF {0} {1}: {2} bytes -> {3}", index2, found, size, target);
        }

        static void Report(Message reply)
        {
            if (reply == null)
            {
                Console.WriteLine("connection closed");
                return;
            }
            var reader = new MessageContentReader(reply);
            if (reply.Type.StringValue == "FNSU")
            {
                int index = 0;
                reader.ReadInt(ref index);
                Console.WriteLine("FNSU {0}: not found", index);
            }
            else if (reply.Type.StringValue == "FEXC")
            {
                string text = null;
                reader.ReadString(ref text);
                Console.WriteLine("FEXC: " + text);
            }
            else
                Console.WriteLine(reply.Type.StringValue);
        }

        static void SendHere(string host, int port, string name, string profile)
        {
            var w = new MessageContentWriter();
            w.WriteInt(2); w.WriteString(name); w.WriteString(profile); w.WriteString("");
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(IPAddress.HostToNetworkOrder(new MessageType("HERE").IntValue));
            writer.Write(IPAddress.HostToNetworkOrder(w.Size));
            writer.Write(w.Content);
            using (var udp = new UdpClient())
                udp.Send(stream.ToArray(), (int)stream.Length, host, port);
            Console.WriteLine("HERE sent to {0}:{1}", host, port);
        }

        static void Send(Socket socket, string type, Action<MessageContentWriter> write)
        {
            var w = new MessageContentWriter();
            write(w);
            new Message(new MessageType(type), w.Content).Send(socket);
        }

        static Message Receive(Socket socket)
        {
            try
            {
                return new Message(socket);
            }
            catch (IOException)
            {
                return null;
            }
        }

        static Message Expect(Socket socket, string type)
        {
            Message message = Receive(socket);
            if (message == null || message.Type.StringValue != type)
            {
                Report(message);
                throw new IOException("Expected " + type);
            }
            return message;
        }
    }
}
