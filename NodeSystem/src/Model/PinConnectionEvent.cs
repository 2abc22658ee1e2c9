using System;
using NodeSystem.RuleSystem;

namespace NodeSystem.Model
{
	/// <summary>
	/// This class is an EventArgs class used in Pin Connection Events.  This event is fired when a connection is made or destroyed.
	/// </summary>
	public class PinConnectionEvent : EventArgs
	{

		#region Private Variables

		/// <summary>
		/// The pins are stored exactly as given to the constructor; Graph always passes the input
		/// pin first and the output pin second.
		/// </summary>
		private bool _ConnectEvent;
		private NodePin _Input;
		private NodePin _Output;

		#endregion

		#region Constructors

		/// <summary>
		/// A constructor that creates an event to communicate a pin connection state change.
		/// </summary>
		/// <param name="ConnectEvent">The indication of the direction of the event. True reflects a connection, while false reflects a break </param>
		/// <param name="First">The first pin to connect</param>
		/// <param name="Second">The second pin to connect</param>
		public PinConnectionEvent(bool ConnectEvent, NodePin First, NodePin Second)
		{

			_ConnectEvent = ConnectEvent;
			// Nothing here checks which of the two pins is the input, so the Input and Output
			// properties only hold if the caller keeps that order.
			_Input = First;
			_Output = Second;

		}

		#endregion

		#region Getter Logic

		/// <summary>
		/// Represents the connect
		/// </summary>
		/// <value>The kind of event true means connection, false means disconnection</value>
		public bool ConnectEvent
		{

			get
			{

				return _ConnectEvent;

			}

		}

		/// <summary>
		/// The input pin in the connection 
		/// </summary>
		/// <value>The pin that is also the input, or the one that took the input</value>
		public NodePin Input
		{

			get
			{

				return _Input;
			}

		}

		/// <summary>
		/// The output pin in the connection
		/// </summary>
		/// <value>The pin that is also the output, or the one that gave the input</value>
		public NodePin Output
		{

			get
			{

				return _Output;

			}

		}

		#endregion

	}

}
