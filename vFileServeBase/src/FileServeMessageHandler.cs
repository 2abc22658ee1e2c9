/*
 * Serves a connected device's requests over one connection. HandleMessage looks up the message's
 * type string in a table built in the constructor and runs the matching handler directly. Each
 * handler reads its fields with MessageContentReader in a fixed order, resolves device paths
 * against the panel's RootDirs, and replies through _connection.Send with content built by
 * MessageContentWriter. File fetches end in SendFile, which sends a FINF header and then streams
 * the file gzip-compressed straight onto the socket, taking the connection's socket lock around
 * each socket use. Device and progress changes are posted to the panel with BeginInvoke rather
 * than set directly.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using RCHostManaged;
using Message = RCHostManaged.Message;
using System.Threading;
using System.Diagnostics;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace vFileServeBase
{
    class FileServeMessageHandler : IConnectionHandler
    {
        /// <summary>
        /// Element kind taken from the high 16 bits of the traits field in a resolve request; any
        /// other value there is rejected as malformed.
        /// </summary>
        private enum ElementType
        {
            ET_FILE,
            ET_DIRECTORY
        }

        /// <summary>
        /// Access mode taken from the low 16 bits of the traits field; HandleResolveMessage accepts
        /// only READ and READ_NO_REDIRECT and rejects WRITE, REMOVE and any other value.
        /// </summary>
        private enum AccessMode
        {
            READ,
            READ_NO_REDIRECT,
            WRITE,
            REMOVE
        }

        /// <summary>
        /// Reference point for the resolve reply's timestamps, which are whole seconds since this
        /// UTC instant.
        /// </summary>
        static private readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// libc's _exit ends the process at once, without the managed shutdown that
        /// Environment.Exit performs; it is called only on the Mono path in HandleExitMessage.
        /// </summary>
        [DllImport ("libc", EntryPoint="_exit")]
        private static extern void _exit (int code);

        private MainPanel _mainPanel;
        private DeviceConnection _connection;
        
        /// <summary>
        /// Maps a message type's string value to its handler; it is filled once in the constructor,
        /// so a new message type needs an entry there.
        /// </summary>
        private Dictionary<String, Action<Message>> _messageHandlers;
        
        public FileServeMessageHandler(MainPanel mainPanel, DeviceConnection connection)
        {
            _mainPanel = mainPanel;
            _connection = connection;
            
            _messageHandlers = new Dictionary<string, Action<Message>>()
            {
                {"HERE", HandleHereMessage},
                {"FRSL", HandleResolveMessage},
                {"FGET", HandleGetFileMessage},
                {"INIT", HandleInitMessage},
                {"FLOG", HandleLogMessage},
                {"EXIT", HandleExitMessage}
            };
        }
        
        /// <summary>
        /// Dispatches by exact type string; an unrecognized type throws ConnectionHandlerException
        /// instead of being ignored, and exceptions thrown by a handler propagate unchanged.
        /// </summary>
        public void HandleMessage (Message message)
        {
            Action<Message> handler;
            
            if (_messageHandlers.TryGetValue(message.Type.StringValue, out handler))
            {
                handler(message);
            }
            else
            {
                throw new ConnectionHandlerException("Unknown message");
            }
        }
        
        /// <summary>
        /// Accepts the message and sends nothing back.
        /// </summary>
        private void HandleHereMessage (Message message)
        {
        }

        /// <summary>
        /// Reads the client name, then the profile, then an optional version that defaults to 2
        /// when absent. The device is updated only if both name and profile were read, but the OKAY
        /// reply is sent in every case.
        /// </summary>
        private void HandleInitMessage(Message message)
        {
            MessageContentReader contentReader = new MessageContentReader(message);

            string clientName = null;
            if(contentReader.ReadString(ref clientName))
            {
                string clientProfile = null;
                if(contentReader.ReadString(ref clientProfile))
                {
                    int clientVersion = 0;
                    if(!contentReader.ReadInt(ref clientVersion))
                        clientVersion = 2;

                    // The device properties are set on the panel's thread through BeginInvoke, so
                    // they change asynchronously, possibly after the reply has gone out.
                    _mainPanel.BeginInvoke(new Action(() => {
                        _connection.GetDevice().Name = clientName;
                        _connection.GetDevice().Profile = clientProfile;
                        _connection.GetDevice().ProtocolVersion = clientVersion;
                    }));
                }
            }
             MessageContentWriter contentWriter = new MessageContentWriter();
            // Reply layout: the integer 2, the panel's port, this machine's name, then the cache
            // prefix, in that order.
            contentWriter.WriteInt(2);
            contentWriter.WriteInt((int)_mainPanel.Port);
            contentWriter.WriteString(System.Environment.MachineName);
            contentWriter.WriteString(_mainPanel.CachePrefix);
            
            Message response = new Message(new MessageType("OKAY"), contentWriter.Content);
            _connection.Send(response);
        }

        /// <summary>
        /// Expects severity, payload, category and channel in that order; if any field is missing,
        /// the message is dropped silently. Channels starting with "xml;" are written to files next
        /// to XmlFilePath, and all others go to the log.
        /// </summary>
        private void HandleLogMessage (Message message)
        {
            MessageContentReader reader = new MessageContentReader(message);

            int severity = 0;
            if (!reader.ReadInt(ref severity))
            {
                return;
            }

            string payload = "";
            if (!reader.ReadString(ref payload))
            {
                return;
            }

            int category = 0;
            if (!reader.ReadInt(ref category))
                return;

            string channel = "";
            if (!reader.ReadString(ref channel))
                return;

            if (channel.StartsWith("xml;"))
            {
                if (!string.IsNullOrEmpty(_mainPanel.XmlFilePath))
                {
                    // Write device names;
                    {
                        // The first name recorded recreates the device list file with an XML
                        // declaration, and later new names are appended; a name already known
                        // writes nothing.
                        bool isFirstDevice = _mainPanel._KnownDeviceNames.Count == 0;

                        if (_mainPanel._KnownDeviceNames.Add(_connection.GetDevice().Name))
                        {
                            // Drops the last four characters, taken as the extension; e.g.
                            // "out/run.xml" becomes "out/run - Devices.xml".
                            string devicelistFileName = _mainPanel.XmlFilePath.Substring(0, _mainPanel.XmlFilePath.Length - 4);
                            devicelistFileName += " - Devices.xml";
                            StreamWriter f = new StreamWriter(devicelistFileName, !isFirstDevice);
                            if (f != null)
                            {
                                if (isFirstDevice)
                                    f.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
                                f.WriteLine("<device name=\"" + _connection.GetDevice().Name + "\"/>");
                                f.Close();
                                f = null;
                            }
                        }
                    }

                    // Write Xml Profiling output
                    {
                        // Trailing newlines are removed because WriteLine adds its own.
                        payload = payload.TrimEnd('\n');
                        // The text after "xml;" picks the target file: "all" gives one file per
                        // device, and anything else gives one file per device and type.
                        string fileType = channel.Substring(4);
                        if (fileType == "all")
                        {
                            // The StreamWriter's second argument is !append, so a payload that
                            // starts with an XML declaration truncates the file and starts it
                            // over, while any other payload is appended.
                            bool append = payload.StartsWith("<?xml version");
                            string fileName = _mainPanel.XmlFilePath.Substring(0, _mainPanel.XmlFilePath.Length - 4);
                            fileName += " - ";
                            fileName += _connection.GetDevice().Name;
                            fileName += ".xml";
                            // The file name contains the device name, so the write happens only if
                            // the full path still lies in XmlFilePath's folder; otherwise the
                            // payload is dropped.
                            StreamWriter f = IsInXmlFolder(fileName) ? new StreamWriter(fileName, !append) : null;
                            if (f != null)
                            {
                                f.AutoFlush = true;
                                f.WriteLine(payload);
                                f.Close();
                                f = null;
                            }
                        }
                        else
                        {
                            // E.g. XmlFilePath "run.xml", device "Dev" and channel "xml;mem" give
                            // "run - Dev - mem.xml".
                            string fileName = _mainPanel.XmlFilePath.Substring(0, _mainPanel.XmlFilePath.Length - 4);
                            fileName += " - ";
                            fileName += _connection.GetDevice().Name;
                            fileName += " - ";
                            fileName += fileType;
                            fileName += ".xml";
                            bool append = payload.StartsWith("<?xml version");
                            StreamWriter f = IsInXmlFolder(fileName) ? new StreamWriter(fileName, !append) : null;
                            if (f != null)
                            {
                                f.AutoFlush = true;
                                f.WriteLine(payload);
                                f.Close();
                                f = null;
                            }
                        }
                    }
                }
            }
            else
            {
                // Severity -2 carries its channel name into the text, e.g. payload "x" on channel
                // "net" becomes "x [ net ]".
                if (severity == -2 && channel != "")
                    payload = payload + " [ " + channel + " ]";

                if (_mainPanel.LogFile != null)
                {
                    _mainPanel.LogFile.WriteLine(payload);
                }

                // The raw severity integer is cast to MainPanel.LogMsgType, and the line is
                // prefixed with the device name.
                _mainPanel.AddDeviceLogMessage((MainPanel.LogMsgType)severity, _connection.GetDevice().Name + ": " + payload, category);
            }
        }

        /// <summary>
        /// The exit code is optional and stays 0 when absent. The request is refused with an
        /// exception unless the panel's AllowExit is set.
        /// </summary>
        private void HandleExitMessage (Message message)
        {
            MessageContentReader reader = new MessageContentReader(message);
            
            int exitCode = 0;
            reader.ReadInt(ref exitCode);
            
            if (!_mainPanel.AllowExit)
            {
                throw new ConnectionHandlerException(String.Format("Device requested the tool to exit with code {0}, " +
                                                                "but the tool was not started with --allowexit. Ignoring " +
                                                                "request.", exitCode));
            }
            
            // On Mono the log file is closed by hand first, since _exit skips the usual shutdown;
            // errors while closing are ignored so they cannot stop the exit.
            if (_mainPanel.IsRunningOnMono)
            {
                // workaround to call exit on a background thread without running finalizers on Mono
                try
                {
                    if (_mainPanel.LogFile != null)
                    {
                        _mainPanel.LogFile.Close();
                        _mainPanel.LogFile = null;
                    }
                }
                catch
                {
                    // don't care
                }

                try
                {
                    // If the native call itself throws, a notice is printed and execution falls
                    // through to Environment.Exit.
                    _exit(exitCode);
                    return;
                }
                catch
                {
                    Console.WriteLine("Workaround for exiting on Mono without cleanup didn't work - any crashes after this "
                                      + "point are probably Mono bugs.");
                }
            }
            
            Environment.Exit(exitCode);
        }
        
        /// <summary>
        /// Reads the request index, traits, relative path and a count of root directories, followed
        /// by that many roots. The FRSI reply carries the request index and then one 64-bit value
        /// per root, in order: the UTC last-write time in seconds since 1970 if the path exists
        /// under that root, otherwise 0.
        /// </summary>
        private void HandleResolveMessage (Message message)
        {
            MessageContentReader reader = new MessageContentReader(message);
            
            int requestIndex = 0;
            if (!reader.ReadInt(ref requestIndex))
            {
                throw new ConnectionHandlerException("Malformed message.");
            }
            
            int traits = 0;
            if (!reader.ReadInt(ref traits))
            {
                throw new ConnectionHandlerException("Malformed message.");
            }
            
            // Example: traits 0x00010000 give access mode 0 (READ) and element type 1
            // (ET_DIRECTORY).
            AccessMode accessMode = (AccessMode) (traits & 0xFFFF);
            if (accessMode != AccessMode.READ && accessMode != AccessMode.READ_NO_REDIRECT)
            {
                throw new ConnectionHandlerException(String.Format("Message uses unsupported access mode {0}.",
                                                                accessMode));
            }
            
            // Chosen once, so the per-root loop checks for a file or a directory, as the request
            // asks.
            Func<String, bool> pathExists;
            switch ((ElementType) (traits >> 16))
            {
            case ElementType.ET_FILE:
                pathExists = File.Exists;
                break;
            case ElementType.ET_DIRECTORY:
                pathExists = Directory.Exists;
                break;
            default:
                throw new ConnectionHandlerException("Malformed message.");
            }
            
            MessageContentWriter contentWriter = new MessageContentWriter();
            // The request index goes first so the device can match the reply to its request.
            contentWriter.WriteInt(requestIndex);
            
            string filePath = null;
            if (!reader.ReadString(ref filePath))
            {
                throw new ConnectionHandlerException("Malformed message.");
            }
            
            int rootCount = 0;
            if (!reader.ReadInt(ref rootCount))
            {
                throw new ConnectionHandlerException("Malformed message.");
            }

            // Records the path on the panel before resolving, whether or not it is found.
            _mainPanel.AddRequestedPath(filePath);
            int resolveCount = 0;
            for (int i = 0; i < rootCount; i++)
            {
                string rootDir = null;
                if (!reader.ReadString(ref rootDir))
                {
                    throw new ConnectionHandlerException("Malformed message.");
                }
                
                VisionPath resolved = new VisionPath(rootDir);
                // Each root is joined with the relative path and mapped to a local path through
                // the panel's RootDirs.
                string localPath = VisionPath.Combine(resolved, filePath).ToNativePath(_mainPanel.RootDirs);
                
                if (pathExists(localPath))
                {
                    ++resolveCount;
                    // The timestamp comes from File.GetLastWriteTimeUtc and is truncated to whole
                    // seconds by the long cast.
                    contentWriter.WriteInt64((long) (
                        File.GetLastWriteTimeUtc(localPath) - UnixEpoch).TotalSeconds);
                }
                else
                {
                    contentWriter.WriteInt64(0);
                }
            }
            
            // Only the number of roots that held the path is logged; the reply still has an entry
            // for every root.
            if (resolveCount > 0)
            {
                string resolveResult = String.Format("Found '{0}' in {1} search {2}", filePath, resolveCount,
                                                     (resolveCount > 1 ? "directories" : "directory"));
                    _connection.AddLogMessage(MessageEntry.MessageType.Message, resolveResult);
            }
            else
            {
                _connection.AddLogMessage(MessageEntry.MessageType.Warning, "Could not resolve '" + filePath + "'");
            }
            
            Message response = new Message(new MessageType("FRSI"), contentWriter);
            _connection.Send(response);
        }
        
        /// <summary>
        /// The path is resolved on its own, without roots. An existing file is streamed by
        /// SendFile; otherwise an FNSU reply with the request index is sent.
        /// </summary>
        private void HandleGetFileMessage (Message message)
        {
            MessageContentReader reader = new MessageContentReader(message);
            
            int requestIndex = 0;
            if (!reader.ReadInt(ref requestIndex))
            {
                throw new ConnectionHandlerException("Malformed message.");
            }
            
            string filePath = null;
            if (!reader.ReadString(ref filePath))
            {
                throw new ConnectionHandlerException("Malformed message.");
            }
            
            VisionPath resolved = new VisionPath(filePath);
            string localPath = resolved.ToNativePath(_mainPanel.RootDirs);
            
            if (File.Exists(localPath))
            {
                SendFile(localPath, requestIndex);
            }
            else
            {
                MessageContentWriter contentWriter = new MessageContentWriter();
                contentWriter.WriteInt(requestIndex);
                Message response = new Message(new MessageType("FNSU"), contentWriter);
                _connection.Send(response);
            }
        }
        
        /// <summary>
        /// Sends a FINF message with the request index and the byte length, then the file body as a
        /// gzip stream written directly to the socket. For an empty file, only the FINF with length
        /// 0 is sent.
        /// </summary>
        private void SendFile (String localPath, int requestIndex)
        {
            // using is necessary to close the filestream
            using (FileStream file = new FileStream(localPath, FileMode.Open, FileAccess.Read))
            {
                if (!file.CanRead)
                {
                    _connection.AddLogMessage(MessageEntry.MessageType.Error, "File stream not readable.");
                    _connection.Send(new Message(new MessageType("FNSU")));
                    return;
                }
                
                // if the file is empty, we need to stop right here because we divide by it later
                if (file.Length == 0)
                {
                    _connection.AddLogMessage(MessageEntry.MessageType.Message, "Sending empty file: \"" + localPath + "\"");
                    MessageContentWriter contentWriter = new MessageContentWriter();
                    contentWriter.WriteInt(requestIndex);
                    contentWriter.WriteInt((int) file.Length);
                    _connection.Send(new Message(new MessageType("FINF"), contentWriter));
                    return;
                }

                // Nagle's algorithm is switched on for the bulk transfer so small writes can be
                // coalesced; it is switched off again just before the final chunk.
                lock(_connection.GetSocketLockObject())
                {
                    _connection.GetSocket().NoDelay = false;
                }

                MessageContentWriter contentWriterInternal = new MessageContentWriter();
                contentWriterInternal.WriteInt(requestIndex);
                contentWriterInternal.WriteInt((int) file.Length);
                // FINF goes out through the normal message path before the raw compressed bytes
                // start.
                _connection.Send(new Message(new MessageType("FINF"), contentWriterInternal));


                Stopwatch watch = new Stopwatch();
                watch.Start();
                
                const int transferBufferSize = 65536;
                
                // We use a pair of buffers, in which one is read from asynchronously while the other is transferred over the wire asynchronously.
                byte[][] copyBuffer = new byte[2][];
                // Two 64 KiB buffers swap roles on each pass: one is filled from the file while
                // the previous chunk in the other is compressed and written.
                copyBuffer[0] = new Byte[transferBufferSize];
                copyBuffer[1] = new Byte[transferBufferSize];
                MemoryStream[] copyBufferReadMemoryStream = new MemoryStream[2];
                copyBufferReadMemoryStream[0] = new MemoryStream(copyBuffer[0]);
                copyBufferReadMemoryStream[1] = new MemoryStream(copyBuffer[1]);
                BinaryWriter[] copyBufferReaderBinaryWriter = new BinaryWriter[2];
                copyBufferReaderBinaryWriter[0] = new BinaryWriter(copyBufferReadMemoryStream[0]);
                copyBufferReaderBinaryWriter[1] = new BinaryWriter(copyBufferReadMemoryStream[1]);

                try
                {
                    if (!_mainPanel.IsRunningOnMono)
                    {
                        _mainPanel.BeginInvoke(new Action(() =>
                        {
                            _connection.GetDevice().Progress = 0;
                        } ));
                    }

                    int[] readResult = new int[2];
                    IAsyncResult[] readResultAsync = new IAsyncResult[2];
                    IAsyncResult[] readWaitAsyncResult = new IAsyncResult[2];

                    // write file data
                    int readBufferIndex = 0;
                    int writeBufferIndex = 1;
                    long byteCounter = 0;
                    GZipStream gZipStream;
                    lock (_connection.GetSocketLockObject())
                    {
                        // The NetworkStream is created with ownsSocket false, so disposing the
                        // gzip stream flushes its trailer and closes the wrapping streams but
                        // leaves the connection's socket open.
                        gZipStream = new GZipStream(new BufferedStream(new NetworkStream(_connection.GetSocket(), false), 65536), CompressionMode.Compress);
                    }
                    using (gZipStream)
                    {
                        _connection.AddLogMessage(MessageEntry.MessageType.Message, "Sending file: \"" + localPath + "\"");
                        // The first read starts here, so each loop pass begins by waiting on a
                        // read already in flight.
                        readResultAsync[0] = file.BeginRead(copyBuffer[0], 0, transferBufferSize, null, null);

                        while (true)
                        {
                            Action updateDevice = null;
                            long totalLength = file.Length;  // Bugfix Capture file.Length, because capturing by value isn't possible here.

                            // Waits for the chunk in the read buffer; a result of 0 bytes means
                            // end of file.
                            int readResultReal = file.EndRead(readResultAsync[readBufferIndex]);

                            // The previous write from this buffer must finish before the next read
                            // reuses it; the entry is null on the first pass because nothing has
                            // been written yet.
                            if (readWaitAsyncResult[writeBufferIndex] != null)
                            {
                                gZipStream.EndWrite(readWaitAsyncResult[writeBufferIndex]);
                            }

                            if (readResultReal == 0)
                                break;  // End of file

                            // Starts reading the next chunk into the freed buffer before writing
                            // the current one, so the disk read and the network write overlap.
                            readResultAsync[writeBufferIndex] = file.BeginRead(copyBuffer[writeBufferIndex], 0, transferBufferSize, null, null);

                            bool lockTaken = false;
                                try
                                {
                                    Monitor.Enter(_connection.GetSocketLockObject(), ref lockTaken);
                                    // A chunk that reaches the file length is the last, so NoDelay
                                    // is set to push the tail out at once. E.g. for a 100000-byte
                                    // file, the first chunk of 65536 stays below the length, and
                                    // the second of 34464 reaches 100000 and sets NoDelay.
                                    if (byteCounter + readResultReal >= file.Length)
                                    {
                                        _connection.GetSocket().NoDelay = true;
                                    }
                                    // The compressed write is started under the socket lock, so it
                                    // cannot interleave with other code holding the same lock.
                                    readWaitAsyncResult[readBufferIndex] = gZipStream.BeginWrite(copyBuffer[readBufferIndex], 0, readResultReal, null, null);
                                }
                                finally
                                {
                                    // Only give up the lock if you actually acquired it
                                    if (lockTaken) Monitor.Exit(_connection.GetSocketLockObject());
                                }

                                
                            byteCounter += readResultReal;
                            
                            // swap read and write
                            writeBufferIndex = ((writeBufferIndex + 1) % 2);
                            // Swapping both indices means the buffer just handed to the writer is
                            // awaited for its write next pass, while the buffer being filled
                            // becomes the one consumed.
                            readBufferIndex = ((readBufferIndex + 1) % 2);

                            if (!_mainPanel.IsRunningOnMono)
                            {
                                _mainPanel.BeginInvoke(new Action(() =>
                                {
                                    // Progress in percent, e.g. 131072 of 262144 bytes gives 50.
                                    _connection.GetDevice().Progress = (int)((100 * byteCounter) / totalLength);
                                    _connection.GetDevice().LastSeen = DateTime.Now;
                                } ));
                            }
                        }
                    }
                    // The loop ends on the first zero-byte read, so a file whose length changed
                    // during the transfer is reported here as an error.
                    if(byteCounter != file.Length)
                    {
                        throw new System.Exception(string.Format("Expected {0} but read {1} bytes from file", file.Length, byteCounter));
                    }
                    watch.Stop();
                    float filesize = file.Length;
                    // Bytes per second for the log line: the uncompressed size over the time from
                    // just after the FINF send to the end of the loop.
                    float speed = (float)(filesize/watch.Elapsed.TotalSeconds);

                    _connection.AddLogMessage(MessageEntry.MessageType.Message, $"Sent {FormatSize(filesize)} @ {FormatSize(speed)}/s.");
                }
                catch (Exception e)
                {
                    // Every failure in the transfer, including the length mismatch above, surfaces
                    // as a ConnectionHandlerException carrying the original message.
                    throw new ConnectionHandlerException("File transfer interrupted: " + e.Message);
                }
                finally
                {
                    // Progress is reset to 0 on success and failure alike; like the other progress
                    // updates, this is skipped on Mono.
                    if (!_mainPanel.IsRunningOnMono)
                    {
                        _mainPanel.BeginInvoke(new Action(() =>
                        {
                            _connection.GetDevice().Progress = 0;
                        } ));
                    }
                }
            }
        }

        /// <summary>
        /// True only if fileName's full path starts with the directory of XmlFilePath, compared
        /// case-insensitively. The separator is appended so that a folder such as "out2" does not
        /// count as inside "out".
        /// </summary>
        private bool IsInXmlFolder(string fileName)
        {
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(_mainPanel.XmlFilePath));
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(fileName);
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Picks the unit from the base-1024 logarithm and rounds to one decimal, e.g. 1536 gives
        /// order 1 and "1.5 KiB". Sizes below 1 return early, which also keeps Math.Log away from
        /// 0.
        /// </summary>
        private static string FormatSize(float size)
        {
            if (size < 1)
                return "0 B";
            String[] sizes = { "B", "KiB", "MiB", "GiB", "TiB", "PiB", "EiB" };
            int order = Convert.ToInt32(Math.Floor(Math.Log(size, 1024)));
            double rounded = Math.Round(size * Math.Pow(1.0/1024, order), 1);
            return $"{rounded} {sizes[order]}";
        }
    }
}
