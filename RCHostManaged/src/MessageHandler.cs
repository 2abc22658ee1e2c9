/*
 * Declares a parameterless callback for connection state change notifications.
 */
using System.Net.Sockets;
using System.Windows.Forms;

namespace RCHostManaged
{
    public delegate void ConnectionStateChanged();
}
