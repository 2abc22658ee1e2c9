using System;
using System.Net.Sockets;
using System.Windows.Forms;

namespace RCHostManaged
{
    /// <summary>
    /// Indicates an unrecoverable exception that occured while handling the connection.
    /// </summary>
    public class ConnectionHandlerException : Exception
    {
        /// <summary>
        /// Thrown for a connection failure that handling cannot recover from.
        /// </summary>
        public ConnectionHandlerException(string message)
            : base(message)
        {
        }
    }
}
