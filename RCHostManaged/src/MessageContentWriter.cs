/*
 * Builds a message payload by appending big-endian integers, length-prefixed UTF-8 strings and raw
 * bytes to one growing list, in the layout MessageContentReader parses. Content returns a fresh
 * copy on each call, so read it after the last write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace RCHostManaged
{
    public class MessageContentWriter
    {
        private List<Byte> _Content = new List<Byte>();

        public MessageContentWriter()
        {
        }

        public void WriteString(String String)
        {
            // Null and empty both become a bare zero length, which the reader turns back into an
            // empty string, so null does not survive the round trip.
            if ((String == null) || (String == String.Empty))
            {
                WriteInt(0);
            }
            else
            {
                Byte[] StringBytes = System.Text.Encoding.UTF8.GetBytes(String);

                // The length counts the trailing zero byte, so "hi" becomes 00 00 00 03 68 69 00.
                WriteInt(StringBytes.Length + 1);
                WriteBytes(StringBytes);
    			Byte[] TrailingNullByte = new Byte[1];
                WriteBytes(TrailingNullByte);
            }
        }

        public void WriteInt(Int32 Int)
        {
            WriteBytes(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(Int)));
        }

        public void WriteInt64(Int64 value)
        {
            WriteBytes(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)));
        }

        public void WriteBytes(Byte[] Bytes)
        {
            _Content.AddRange(Bytes);
        }

        public void WriteBytes(Byte[] Bytes, Int32 Offset, Int32 Length)
        {
			// Take stops at the end of the array, so a Length past the available bytes appends
			// fewer bytes without an error.
			_Content.AddRange(Bytes.Skip(Offset).Take(Length));
        }

        public Byte[] Content
        {
            get
            {
                return (_Content.ToArray());
            }
        }

        public Int32 Size
        {
            get
            {
                return (_Content.Count);
            }
        }
    }
}
