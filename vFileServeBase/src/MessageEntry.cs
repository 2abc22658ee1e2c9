/*
 * Holds one log line as a severity plus text, set in the constructor and read-only afterward;
 * ToString joins them with a colon.
 */
using System;
using System.Windows.Forms;

namespace vFileServeBase
{
    public class MessageEntry
    {
        public enum MessageType
        {
            Message,
            Warning,
            Error
        }

        private string _Description;
        private MessageType _Type;

        public MessageEntry(MessageType Type, string Description)
        {
            _Type = Type;
            _Description = Description;
        }

        public MessageType Type
        {
            get
            {
                return _Type;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
        }

        /// <summary>
        /// For example, a Warning with text "disk full" gives "Warning: disk full".
        /// </summary>
        public override string ToString()
        {
            return _Type.ToString() + ": " + _Description;
        }
    }
}
