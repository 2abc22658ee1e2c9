/*
 * Manages one TCP link to a device and runs its state changes and message handling on a dedicated
 * worker thread. Connect, Accept and Disconnect only set a flag or queue actions. The worker loop
 * wakes on an event or every second, opens an outgoing socket when a connection is wanted, then
 * runs the queued actions in order. Asynchronous OnReceive callbacks split incoming bytes into
 * messages and queue each one for HandleMessage. HandleMessage answers HELO, SUCC and FAIL itself
 * and passes every other type to the connection handler. All socket use is serialized on
 * _socketLock, and state changes are reported to the device manager through the main panel.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Net.Sockets;
using System.Windows.Forms;
using System.IO;

using RCHostManaged;
using Message = RCHostManaged.Message;

namespace vFileServeBase
{
	public class DeviceConnection : IDisposable
	{
		public const string FileServeIdentifier = "FSRV";
		/// <summary>
		/// Set by the constructor, replaced in Accept by the value the device sends, sent back in
		/// CONN replies, and used as the key in the device's Connections table.
		/// </summary>
		public string Identifier;
		public const string SceneViewerIdentifier = "SCVR";


		private readonly MainPanel _mainPanel;
		private readonly Device _device;
		private Thread _messageHandlerThread;
		/// <summary>
		/// Cleared only by the action that Stop queues, so the loop ends right after running it.
		/// </summary>
		private bool _messageHandlerThreadShouldRun = true;

		/// <summary>
		/// Receives every message type except HELO, FAIL and SUCC.
		/// </summary>
		private IConnectionHandler _connectionHandler;

		private Socket _socket;
		private MessageInputStream _messageInputStream;

		private readonly ConcurrentQueue<Action> _actionQueue = new ConcurrentQueue<Action>();
		/// <summary>
		/// Auto-reset, so each Set releases one wait of the worker loop; the one-second wait
		/// timeout also picks up queued actions.
		/// </summary>
		private readonly AutoResetEvent _actionQueueEvent = new AutoResetEvent(false);
		private object _socketLock = new object();

		/// <summary>
		/// Reused by every BeginReceive; only one receive is outstanding, because the next is
		/// started at the end of OnReceive.
		/// </summary>
		private byte[] _receiveBuffer = new byte[4096];
		/// <summary>
		/// Set by Connect, then read and cleared by the worker loop on its next pass.
		/// </summary>
		private bool _wantsConnection = false;

		public enum ConnectionState
		{
			DISCONNECTED,
			CONNECTION_PENDING,
			CONNECTED
		}
		private ConnectionState _connectionState = ConnectionState.DISCONNECTED;

		/// <summary>
		/// The worker thread starts here, so it keeps running until Stop, possibly via Dispose,
		/// queues its exit.
		/// </summary>
		public DeviceConnection(MainPanel mainPanel, Device device, string identifier)
		{
			_mainPanel = mainPanel;
			_device = device;
			_messageHandlerThread = new Thread(new ThreadStart(MessageHandleLoop));
			_messageHandlerThread.Name = $"DeviceConnection [{device.Name}, {device.Address}]";
			_messageHandlerThread.Start();
			Identifier = identifier;
		}

		public void Dispose()
		{
			Stop();
		}

		public ConnectionState State
		{
			get
			{
				return _connectionState;
			}

			// Does nothing when the value is unchanged; otherwise the device manager is told later
			// on the panel's thread through BeginInvoke.
			private set
			{
				Debug.Assert(Thread.CurrentThread == _messageHandlerThread, "Connection state can only be changed by connection main thread");

				if(_connectionState == value)
					return;

				_connectionState = value;

				_mainPanel.BeginInvoke(new Action(() =>
				{
					_mainPanel.DeviceManager.OnConnectionStateChanged(_device, this);
				}));
			}
		}

		public Device GetDevice()
		{
			return _device;
		}

		/// <summary>
		/// The handler is created first, so a missing handler aborts before any socket exists; the
		/// blocking connect itself happens on the worker thread.
		/// </summary>
		public void Connect()
		{
			if(State != ConnectionState.DISCONNECTED)
				return;

			_connectionHandler = _mainPanel.DeviceManager.CreateConnectionHandler(Identifier, this);
			if(_connectionHandler == null)
			{
				AddLogMessage(MessageEntry.MessageType.Error, $"No handler for connection of this type available.");
				return;
			}

			_wantsConnection = true;
			_actionQueueEvent.Set();
		}

		/// <summary>
		/// State is checked again inside the queued action, because another connection may start
		/// between queuing and running.
		/// </summary>
		public void Accept(Socket socket)
		{
			if(State != ConnectionState.DISCONNECTED)
				return;

			AddLogMessage(MessageEntry.MessageType.Message, $"Connection was solicited by the device.");
			EnqueueAction(() =>
			{
				if(State != ConnectionState.DISCONNECTED)
				{
					AddLogMessage(MessageEntry.MessageType.Warning, "Another connection is already pending or active.");
					return;
				}

				lock(_socketLock)
				{
					ConnectionSocket = socket;
					ConnectionSocket.NoDelay = true;
					_connectionState = ConnectionState.CONNECTION_PENDING;
					Message message;
					try
					{
						// The first message is built straight from the socket before any
						// asynchronous receive begins, and it must be SLCT carrying the identifier
						// the device wants.
						message = new Message(ConnectionSocket);
					}
					catch(Exception e)
					{
						AddLogMessage(MessageEntry.MessageType.Error, $"Connection lost: " + e.Message);
						Stop();
						return;
					}
					if(message.Type.StringValue != "SLCT")
					{
						AddLogMessage(MessageEntry.MessageType.Error, "Device did not specify which connection it wants.");
						Stop();
						return;
					}

					string identifier = null;
					if(!new MessageContentReader(message).ReadString(ref identifier))
					{
						AddLogMessage(MessageEntry.MessageType.Error, "Device did not specify which connection it wants.");
						Stop();
						return;
					}
					this.Identifier = identifier;

					// Checking and inserting under one lock keeps two accepted sockets from both
					// registering the same identifier.
					lock(_device.Connections)
					{
						if(_device.Connections.ContainsKey(identifier))
						{
							AddLogMessage(MessageEntry.MessageType.Error, $"A connection of this type already exists.");
							Stop();
							return;
						}
						_device.Connections[identifier] = this;
					}

					_messageInputStream = new MessageInputStream();
					_connectionHandler = _mainPanel.DeviceManager.CreateConnectionHandler(this.Identifier, this);
					if(_connectionHandler == null)
					{
						AddLogMessage(MessageEntry.MessageType.Error, $"No handler for connection of this type available.");
						Stop();
						return;
					}
					try
					{
						// From here on, incoming data flows through OnReceive.
						socket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);
					}
					catch(SocketException e)
					{
						AddLogMessage(MessageEntry.MessageType.Error, $"Connection lost: " + e.Message);
						Stop();
						return;
					}
				}
			});
		}

		/// <summary>
		/// The socket is closed at once under the lock, but the state reset is queued, because the
		/// State setter must run on the worker thread.
		/// </summary>
		public void Disconnect()
		{
			if(State != ConnectionState.DISCONNECTED)
			{
				lock(_socketLock)
				{
					if(ConnectionSocket != null)
					{
						ConnectionSocket.Close();
						ConnectionSocket = null;
					}
				}
				EnqueueAction(() =>
				{
					State = ConnectionState.DISCONNECTED;
					_messageInputStream = null;
					AddLogMessage(MessageEntry.MessageType.Message, "Connection closed.");
				});
			}
		}

		/// <summary>
		/// The lock keeps messages sent from different threads from interleaving on the socket.
		/// </summary>
		public void Send(Message message)
		{
			lock(_socketLock)
			{
				message.Send(_socket);
			}
		}

		/// <summary>
		/// The lock is held only while the send is started, not while it is in progress; EndSend
		/// takes it again to finish.
		/// </summary>
		public IAsyncResult BeginSend(byte[] buffer, int offset, int size)
		{
			lock(_socketLock)
			{
				return _socket.BeginSend(buffer, offset, size, 0, null, null);
			}
		}

		public int EndSend(IAsyncResult asyncResult)
		{
			lock(_socketLock)
			{
				return _socket.EndSend(asyncResult);
			}
		}

		/// <summary>
		/// Prefixes the device name and, when set, the identifier, e.g. "Dev [FSRV]: Connection
		/// closed."
		/// </summary>
		public void AddLogMessage(MessageEntry.MessageType type, string message)
		{
			if(!string.IsNullOrEmpty(Identifier))
				_mainPanel.AddLogMessage(new MessageEntry(type, $"{_device.Name} [{Identifier}]: {message}"));
			else
				_mainPanel.AddLogMessage(new MessageEntry(type, $"{_device.Name}: {message}"));
		}

		public Socket GetSocket()
		{
			return _socket;
		}

		/// <summary>
		/// Lets outside code that uses GetSocket serialize its socket access with this class.
		/// </summary>
		public object GetSocketLockObject()
		{
			return _socketLock;
		}

		private Socket ConnectionSocket
		{
			get
			{
				return _socket;
			}

			set
			{
				_socket = value;
			}
		}

		/// <summary>
		/// Runs on a callback thread and holds the socket lock throughout; a null socket means
		/// Disconnect already closed it.
		/// </summary>
		private void OnReceive(IAsyncResult ar)
		{
			lock(_socketLock)
			{
				if(ConnectionSocket == null)
				{
					return;
				}

				try
				{
					int numBytes = ConnectionSocket.EndReceive(ar);
					// Zero bytes means the peer closed its side.
					if(numBytes == 0)
					{
						AddLogMessage(MessageEntry.MessageType.Message, "Connection exited gracefully.");
						Disconnect();
						return;
					}

					if(!_mainPanel.IsRunningOnMono)
						_mainPanel.BeginInvoke(new Action(() =>
						{
							_device.LastSeen = DateTime.Now;
						}));

					// Decompose the received bytes into individual messages
					_messageInputStream.Write(_receiveBuffer, 0, numBytes);
					while(true)
					{
						// Handle all received messages on the thread this instance has been bound to at creation
						Message message = null;
						if(_messageInputStream.TryRead(out message))
						{
							// message is declared inside the loop, so each queued lambda captures
							// its own message.
							EnqueueAction(() => HandleMessage(message));
						}
						else
						{
							break;
						}
					}

					ConnectionSocket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);
				}
				catch(SocketException e)
				{
					AddLogMessage(MessageEntry.MessageType.Error, $"Connection lost: " + e.Message);
					Disconnect();
					return;
				}
			}
		}

		private void EnqueueAction(Action action)
		{
			_actionQueue.Enqueue(action);
			_actionQueueEvent.Set();
		}

		/// <summary>
		/// Pending actions are dropped, then the disconnect reset and the exit flag are queued in
		/// that order, so the worker resets state before quitting; Join is skipped on the worker
		/// itself, since it would wait on itself.
		/// </summary>
		private void Stop()
		{
			Action action;
			while(_actionQueue.TryDequeue(out action)) ;
			Disconnect();
			EnqueueAction(() => _messageHandlerThreadShouldRun = false);
			if(Thread.CurrentThread != _messageHandlerThread)
				_messageHandlerThread.Join();
		}

		private void MessageHandleLoop()
		{
			while(_messageHandlerThreadShouldRun)
			{
				_actionQueueEvent.WaitOne(TimeSpan.FromSeconds(1));

				// State becomes pending before the socket is made, so concurrent Connect or Accept
				// calls back off.
				if(State == ConnectionState.DISCONNECTED && _wantsConnection)
				{
					try
					{
						if(_device.Visible)
						{
							AddLogMessage(MessageEntry.MessageType.Message, $"Attempting to connect...");
						}
						else
						{
							AddLogMessage(MessageEntry.MessageType.Message, $"Device is not visible, attempting to connect anyway...");
						}

						State = ConnectionState.CONNECTION_PENDING;
						Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
						socket.NoDelay = true;
						lock(_socketLock)
						{
							ConnectionSocket = socket;
						}

						// Blocks the worker, so queued actions wait until the connect succeeds or
						// throws.
						socket.Connect(_device.Address, 4223);

						lock(_socketLock)
						{
							// A fresh stream per connection keeps leftover bytes from an earlier
							// link out of the new one.
							_messageInputStream = new MessageInputStream();
							socket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);
						}
					}
					catch(SocketException e)
					{
						AddLogMessage(MessageEntry.MessageType.Error, string.Format("Connection failed: {0}", e.Message));
						Disconnect();
					}
				}
				// Cleared after every pass, so one Connect leads to at most one attempt.
				_wantsConnection = false;

				Action action;
				// The flag is rechecked per action, so draining stops right after the exit action;
				// an exception is logged and the loop continues.
				while(_messageHandlerThreadShouldRun && _actionQueue.TryDequeue(out action))
				{
					try
					{
						action();
					}
					catch(Exception e)
					{
						AddLogMessage(MessageEntry.MessageType.Error, "Error while executing action: " + e.Message);
					}
				}
			}
		}

		/// <summary>
		/// A ConnectionHandlerException is answered with FEXC carrying its text if the socket is
		/// still open; other exceptions reach the worker loop's catch and are only logged.
		/// </summary>
		private void HandleMessage(Message message)
		{
			try
			{
				switch(message.Type.StringValue)
				{
				case "HELO":
					HandleHelloMessage(message);
					break;
				case "FAIL":
					HandleFailMessage(message);
					break;
				case "SUCC":
					HandleSuccessMessage(message);
					break;
				default:
					_connectionHandler.HandleMessage(message);
					break;
				}
			}
			catch(ConnectionHandlerException e)
			{
				MessageContentWriter messageContentWriter = new MessageContentWriter();
				messageContentWriter.WriteString(e.Message);
				Message fexcMessage = new Message(new MessageType("FEXC"), messageContentWriter);

				lock(_socketLock)
				{
					if(ConnectionSocket != null)
					{
						fexcMessage.Send(ConnectionSocket);
					}
				}

				AddLogMessage(MessageEntry.MessageType.Error, $"Processing message '{message.Type}' failed: {e.Message}");
			}
		}

		/// <summary>
		/// Replies to HELO with CONN carrying this connection's identifier.
		/// </summary>
		private void HandleHelloMessage(Message message)
		{
			MessageContentWriter messageContentWriter = new MessageContentWriter();
			messageContentWriter.WriteString(Identifier);
			Message connMessage = new Message(new MessageType("CONN"), messageContentWriter.Content);

			lock(_socketLock)
			{
				connMessage.Send(ConnectionSocket);
			}
		}

		/// <summary>
		/// Runs on the worker thread through the queue, as the State setter requires.
		/// </summary>
		private void HandleSuccessMessage(Message message)
		{
			AddLogMessage(MessageEntry.MessageType.Message, $"Connection established for '{Identifier}'.");
			State = ConnectionState.CONNECTED;
		}

		private void HandleFailMessage(Message message)
		{
			string errorMessage = null;
			// The error text is optional; the link is closed either way.
			if(new MessageContentReader(message).ReadString(ref errorMessage))
			{
				AddLogMessage(MessageEntry.MessageType.Error, "Received FAIL from device: " + errorMessage);
			}
			else
			{
				AddLogMessage(MessageEntry.MessageType.Error, "Received FAIL from device");
			}
			Disconnect();
		}
	}
}
