/*
 * Reads values back out of a Message's Content in the order they were written, using one
 * forward-only cursor shared by all read methods. Integers are big-endian and converted to host
 * order, and blobs and strings start with a 4-byte length read through ReadInt. Each read checks
 * its bytes against Message.Size and returns false instead of throwing, so callers must test every
 * result before using the value.
 */
using System;
using System.Text;
using System.Net;

namespace RCHostManaged
{
    public class MessageContentReader
    {
        private Message _Message;
        /// <summary>
        /// Byte offset of the next unread value; it moves only forward, and only after a bounds
        /// check passes.
        /// </summary>
        private Int32 _ContentPosition = 0;

        public MessageContentReader(Message Message)
        {
            _Message = Message;
            _ContentPosition = 0;
        }

        public Boolean ReadInt(ref Int32 Int)
        {
            // Bounds are checked against Message.Size rather than the array length, so bytes past
            // Size are never read.
            if (_ContentPosition + 4 > _Message.Size)
                return (false);

            Int = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_Message.Content, _ContentPosition));
            _ContentPosition += 4;

            return (true);
        }

        public Boolean ReadInt64(ref Int64 value)
        {
            if (_ContentPosition + 8 > _Message.Size)
                return (false);

            value = IPAddress.NetworkToHostOrder(BitConverter.ToInt64(_Message.Content, _ContentPosition));
            _ContentPosition += 8;

            return (true);
        }

        public Boolean ReadBinaryBlob(ref Byte[] Bytes)
        {
            Int32 BinaryBlobSize = 0;

            if (!ReadInt(ref BinaryBlobSize))
                return (false);
            // A negative or too-large size fails here, but the 4-byte length prefix stays consumed
            // and the cursor is not moved back.
            if (BinaryBlobSize < 0 || _ContentPosition + BinaryBlobSize > _Message.Size)
                return (false);
            // With a zero size, Bytes keeps whatever the caller passed in and is not replaced by
            // an empty array.
            if (BinaryBlobSize > 0)
            {
                Bytes = new Byte[BinaryBlobSize];
                Buffer.BlockCopy(_Message.Content, _ContentPosition, Bytes, 0, BinaryBlobSize);
            }
            _ContentPosition += BinaryBlobSize;

            return (true);
        }

        public Boolean ReadString(ref String String)
        {
            Int32 StringLength = 0;
            String = null;

            if (!ReadInt(ref StringLength))
                return (false);

            // Example: "abc" arrives as length 4 followed by 61 62 63 00, so TextLength becomes 3
            // and the cursor moves by 4.
            if (StringLength == 0)
            {
                String = String.Empty;
                return (true);
            }
            else if (StringLength < 0)
            {
                String = null;
                return (false);
            }

            if (_ContentPosition + StringLength > _Message.Size)
            {
                String = null;
                return (false);
            }

            // Exactly StringLength bytes are skipped, matching the length the writer puts before
            // each string; the trailing zero byte the writer counts in is not decoded.
            Int32 TextLength = (_Message.Content[_ContentPosition + StringLength - 1] == 0) ? StringLength - 1 : StringLength;
            String = System.Text.Encoding.UTF8.GetString(_Message.Content, _ContentPosition, TextLength);
            _ContentPosition += StringLength;
            return (true);
        }
    }
}
