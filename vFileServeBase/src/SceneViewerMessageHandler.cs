/*
 * Dispatches each incoming device message to an action looked up by the string form of its message
 * type, and throws a connection handler exception when no action is registered for that type.
 */
using RCHostManaged;
using System;
using System.Collections.Generic;

namespace vFileServeBase
{
	class SceneViewerMessageHandler : IConnectionHandler
	{
		MainPanel _mainPanel;		
		DeviceConnection _connection;
		Dictionary<string, Action<Message>> _messageHandlers;

		public SceneViewerMessageHandler(MainPanel mainPanel, DeviceConnection connection)
		{
			_mainPanel = mainPanel;			
			_connection = connection;
			_messageHandlers = new Dictionary<string, Action<Message>>();
		}

		public void HandleMessage(Message message)
		{
			Action<Message> handler;
			// The lookup uses the dictionary's default string comparer, so the type string must
			// match a key exactly, including case.
			if (_messageHandlers.TryGetValue(message.Type.StringValue, out handler))
			{
				handler(message);
			}
			else
			{
				throw new ConnectionHandlerException("Unknown message");
			}
		}
	}
}
