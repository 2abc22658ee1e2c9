/*
 * Opens a TCP connection to a Target as soon as the object is constructed, then runs a handshake:
 * it waits for the target's first message and, if that message is HELO, answers with a CONN
 * message carrying the identifier string and reads the reply. A FAIL reply throws out of the
 * constructor, while socket errors leave the object built with Connected false. After that, Send
 * and Receive exchange whole Message objects on the same socket. ConnectionStateChanged is raised
 * on connect, on close, on a Send failure and on an IOException in Receive.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.IO;

namespace RCHostManaged
{
    public class TargetConnection : IDisposable
    {
        private String _Identifier;
        private Target _Target;
        private Socket _Socket;
        public event ConnectionStateChanged ConnectionStateChanged;

        public TargetConnection(Target Target, String Identifier)
        {
            _Identifier = Identifier;
            _Target = Target;
            // Connect's true/false result is not stored, so callers learn the outcome from
            // Connected.
            Connect();
        }

        public void Dispose()
        {
            Close();
        }

        public void Close()
        {
            // A socket that exists but is no longer connected is neither closed nor cleared, and
            // no event is raised.
            if ((_Socket != null) && _Socket.Connected)
            {
                _Socket.Close();
                _Socket = null;
                if (ConnectionStateChanged != null)
                    ConnectionStateChanged();
            }
        }

        public void Send(Message Msg)
        {
            try
            {
                Msg.Send(_Socket);
            }
            catch (System.Exception)
            {
                if (ConnectionStateChanged != null)
                    ConnectionStateChanged();
                // The event fires before the exception is rethrown, so handlers run before the
                // caller's catch block does.
                throw;
            }
        }

        public Message Receive()
        {
            try
            {
                return (new Message(_Socket));
            }
            catch (IOException)
            {
                if (ConnectionStateChanged != null)
                    ConnectionStateChanged();
                // Only an IOException becomes null here; any other exception from building the
                // Message reaches the caller.
                return (null);
            }
        }

        private Boolean Connect()
        {
            IPAddress[] HostAddresses = null;


            try
            {
                // A failed lookup is ignored, and the connect below then falls back to passing the
                // hostname string itself.
                HostAddresses = Dns.GetHostAddresses(_Target.Hostname);
            }
            catch (System.Exception)
            {
            }


            try
            {
                // InterNetwork makes this an IPv4 socket.
                _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _Socket.NoDelay = true;

				if (HostAddresses != null && HostAddresses.Length > 0)
					_Socket.Connect(HostAddresses, _Target.Port);
				else
					_Socket.Connect(_Target.Hostname, _Target.Port);

                Message HeloMessage = new Message(_Socket);

                // If the first message is not HELO, no CONN is sent and the connection is still
                // treated as established.
                if (HeloMessage.Type.Equals("HELO"))
                {
                    MessageContentWriter CWriter = new MessageContentWriter();
                    CWriter.WriteString(_Identifier);

                    Message ConnectMessage = new Message(new MessageType("CONN"), CWriter.Content);
                    ConnectMessage.Send(_Socket);

                    Message ConnAckMessage = new Message(_Socket);

                    if (ConnAckMessage.Type.Equals("FAIL"))
                    {
                        String FailureReason = null;
                        MessageContentReader CReader = new MessageContentReader(ConnAckMessage);
                        if (CReader.ReadString(ref FailureReason))
                        {
                            throw new InvalidOperationException(String.Format("Got fail message from target: {0}", FailureReason));
                        }
                        else
                        {
                            throw new InvalidOperationException("Got fail message from target!");
                        }
                    }
                    
                }

                if (ConnectionStateChanged != null)
                    ConnectionStateChanged();
            }
            catch (SocketException)
            {
                // Only SocketException is caught, so the InvalidOperationException thrown for a
                // FAIL reply escapes to whoever constructed the object.
                _Socket = null;
                return (false);
            }
            return (true);
        }

        public Target Target
        {
            get
            {
                return (_Target);
            }
        }

        public String Identifier
        {
            get
            {
                return (_Identifier);
            }
        }

        public EndPoint RemoteEndPoint
        {
            get
            {
                return (_Socket != null ? _Socket.RemoteEndPoint : null);
            }
        }

        public Boolean Connected
        {
            get
            {
                return (_Socket != null && _Socket.Connected);
            }
        }
    }
}
