/*
 * Represents one framed message: a four-character type and an optional byte body, sent as a
 * big-endian 32-bit type code, then a big-endian 32-bit body length, then the body bytes. A
 * message is built from a type and content, or filled by Receive from a socket, a stream or a raw
 * byte array. Send writes the same frame to a socket. Socket reads and writes wrap the socket in a
 * NetworkStream that does not own it, so the socket stays open after each message.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Windows.Forms;

namespace RCHostManaged
{
    public class Message
    {
        private MessageType _Type;
        private byte[] _Content = null;
        
        /// <summary>
        /// Size is both the length field Send writes and the count of body bytes; a null body
        /// counts as 0.
        /// </summary>
        public int Size { get { return _Content != null ? _Content.Length : 0; } }
        public MessageType Type { get { return _Type; } }
        public byte[] Content { get { return _Content; } }

        /// <summary>
        /// Only a type whose packed integer is 0 makes the message invalid.
        /// </summary>
        public bool Valid { get { return _Type.IntValue != 0; } }

        public Message()
        {
            _Type = new MessageType("0000");
            _Content = null;
        }

        public Message(MessageType Type)
        {
            _Type = Type;
            _Content = null;
        }

        public Message(MessageType Type, byte[] Content)
        {
            _Type = Type;
            _Content = Content;
        }

        public Message(byte[] rawData)
        {
            Receive(new MemoryStream(rawData));
        }

        public Message(Socket Socket)
        {
            Receive(Socket);
        }

        public Message(MessageType Type, MessageContentWriter MessageContentWriter)
        {
            _Type = Type;
            _Content = MessageContentWriter.Content;
        }

        public void Receive(Socket Socket)
        {
            // Locking on the socket object keeps two Receive calls on the same socket from
            // interleaving their header and body reads; ownsSocket false leaves the socket open
            // when the stream is disposed.
            lock (Socket)
            {
                using (var stream = new NetworkStream(Socket, false))
                {
                    Receive(stream);
                }
            }
        }

        public void Receive(Stream stream)
        {
            // Handy method
            using (var reader = new BinaryReader(stream))
            {
                int netSize = 0;
                byte[] buf = reader.ReadBytes(sizeof(int));
                if (buf == null || buf.Length == 0)
                    throw new IOException();

                _Type = TypeFromInt(IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buf, 0)));

                buf = reader.ReadBytes(sizeof(int));
                if (buf == null || buf.Length == 0)
                    throw new IOException();

                netSize = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buf, 0));
                // A length of 0 or less yields a null body, so an empty array written by Send is
                // received as null.
                if (netSize > 0)
                    _Content = ReadContent(reader, netSize);
                else _Content = null;
            }
        }

        /// <summary>
        /// Reads up to count bytes in chunks of at most 81920 bytes; for example, 200000 announced
        /// bytes are read as 81920, 81920 and 36160. If the stream ends first, the loop stops and
        /// the shorter array is returned without error.
        /// </summary>
        private static byte[] ReadContent(BinaryReader reader, int count)
        {
            // Grow with the data actually received instead of allocating the announced size up front
            using (var content = new MemoryStream())
            {
                byte[] chunk = new byte[Math.Min(count, 81920)];
                int remaining = count;
                while (remaining > 0)
                {
                    int read = reader.Read(chunk, 0, Math.Min(remaining, chunk.Length));
                    if (read == 0)
                        break;
                    content.Write(chunk, 0, read);
                    remaining -= read;
                }
                return content.ToArray();
            }
        }

        public void Send(Socket Socket)
        {
            // Disposing the writer flushes the frame and closes only the NetworkStream, not the
            // socket.
            using (var stream = new NetworkStream(Socket, false))
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(IPAddress.HostToNetworkOrder(_Type.IntValue));
                writer.Write(IPAddress.HostToNetworkOrder(Size));
                if (_Content != null)
                    writer.Write(_Content);
            }
        }

        private static MessageType TypeFromInt(int Int)
        {
            return new MessageType(Int);
        }

        public override string ToString()
        {
            return string.Format("Msg ({0}) [{1}]", Type, Size); 
        }
    }

}
