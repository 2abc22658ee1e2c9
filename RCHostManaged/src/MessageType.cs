/*
 * Holds a four-character message code together with its 32-bit form, packing the four ASCII bytes
 * big-endian so that "ABCD" becomes 0x41424344, and unpacking the same way. Equality and hashing
 * use the integer, so values work as dictionary keys and can be compared with strings or boxed
 * ints.
 */
using System;

namespace RCHostManaged
{
    public class MessageType
    {
        private int _IntValue;
        private string _StringValue;

        public MessageType(int Int)
        {
            Construct(Int);
        }

        public MessageType(char C1, char C2, char C3, char C4)
        {
            // The empty strings force string concatenation; adding the chars directly would sum
            // their numeric codes.
            Construct(C1 + "" + C2 + "" + C3 + "" + C4);
        }

        public MessageType(string Type)
        {
            Construct(Type);
        }

        private void Construct(string Type)
        {
            if (Type == null || Type.Length != 4)
                throw new ArgumentException("Type of message has to be of 4 characters!");
            // Characters outside ASCII encode as '?', so they pack as 0x3F.
            byte[] m = System.Text.Encoding.ASCII.GetBytes(Type);
            _IntValue = (m[0] << 24) | (m[1] << 16) | (m[2] << 8) | m[3];
            _StringValue = Type;
        }

        private void Construct(int Value)
        {
            byte[] m = { ((byte)((Value >> 24) & 0xFF)), ((byte)((Value >> 16) & 0xFF)), ((byte)((Value >> 8) & 0xFF)), ((byte)(Value & 0xFF)) };
            // Bytes above 0x7F decode as '?', so the string form may not round-trip while the
            // integer does.
            _StringValue = System.Text.Encoding.ASCII.GetString(m);
            _IntValue = Value;
        }

        public override string ToString()
        {
            return _StringValue;
        }

        public override bool Equals(object obj)
        {
            if (obj.GetType() == typeof(MessageType))
            {
                var type = (obj as MessageType);
                return type.IntValue == this.IntValue;
            }
            else if (obj.GetType() == typeof(string))
            {
                return this.StringValue == (obj as string);
            }
            else if (obj.GetType() == typeof(int))
            {
                return this.IntValue == (int)obj;
            }
            
            return false;
        }

        public override int GetHashCode()
        {
            return _IntValue;
        }

        public int IntValue { get { return _IntValue; } }
        public string StringValue { get { return _StringValue; } }
    }
}
