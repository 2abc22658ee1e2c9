using System;
using System.Collections.Generic;
using System.Linq;
using NodeSystem.RuleSystem;

namespace NodeSystem.Model
{
	public delegate void BeginMassUpdate();

	public delegate void EndMassUpdate();

	public delegate void PinsConnected(PinConnectionEvent e);

	public delegate void PinsDisconnected(PinConnectionEvent e);

	/// <summary>
	/// The graph, represents a node-root propogation graph.  This is the root of the model section of the system.
	/// </summary>
	public class Graph
	{

		#region Private Variables

		/// <summary>
		/// The graph keeps two connection maps. The dictionary maps each input pin to its single
		/// output, so an input can have at most one source while an output can feed many inputs.
		/// </summary>
		private List<Node> _AllNodes;
		private List<NodePin> _AllPins;

		private Dictionary<NodePin,NodePin> _AllConnections;
		/// <summary>
		/// This list mirrors the dictionary in insertion order, and every add or remove must touch
		/// both so they stay in step.
		/// </summary>
		private List<KeyValuePair<NodePin,NodePin>> _AllConnectionsInOrder;

		/// <summary>
		/// Nodes whose touch is currently being passed downstream.
		/// </summary>
		private HashSet<Node> _NodesBeingTouched = new HashSet<Node>();
		#endregion

		#region Events And Handlers

		public event BeginMassUpdate BeginMassUpdateEvent;
		public event EndMassUpdate EndMassUpdateEvent;
		public event PinsConnected PinsConnectMade;
		public event PinsDisconnected PinsConnectionBroke;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for a graph
		/// </summary>
		public Graph()
		{

			_AllNodes = new List<Node>();
			_AllPins = new List<NodePin>();
			_AllConnections = new Dictionary<NodePin, NodePin>();
			_AllConnectionsInOrder = new List<KeyValuePair<NodePin, NodePin>>();

		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Checks if a connection is valid
		/// </summary>
		/// <param name="First">The first pin</param>
		/// <param name="Second">The second pin</param>
		/// <returns>True if the connection works, false otherwise</returns>
		public bool ValidConnection(NodePin First, NodePin Second)
		{

			if (First == null || Second == null)
			{

				return false;

			}

			if (First == Second)
			{

				return false;

			}

			// A connection must join exactly one input to one output; two inputs or two outputs
			// are rejected.
			if (First.IsInput == Second.IsInput)
			{

				return false;

			}

			if (PinsConnected(First,Second))
			{

				return false;

			}

			// The pins are compatible when they share at least one entry in their valid type
			// lists.
			if (!First.CompatibleWith(Second))
			{

				return false;

			}

			return true;
		}

		/// <summary>
		/// Called to begin performing a large lot of changes.  Notifications are held until the mass update is thrown.
		/// </summary>
		public void StartMassUpdate()
		{

			if (BeginMassUpdateEvent != null)
			{

				BeginMassUpdateEvent();

			}

		}

		/// <summary>
		/// Called to stop a mass update
		/// </summary>
		public void StopMassUpdate() 
		{
			if (EndMassUpdateEvent != null)
			{
				EndMassUpdateEvent();
			}

		}

		/// <summary>
		/// Connects pins, if valid
		/// </summary>
		/// <param name="First">The first pin to connect</param>
		/// <param name="Second">The second pin to connect</param>
		/// <returns>True if the pins have been connected</returns>
		public bool ConnectPins(NodePin First, NodePin Second)
		{

			return ConnectPins(First, Second, false); 

		}

		/// <summary>
		/// Connects pins, overrides the valid check if desired.  Use with caution.
		/// </summary>
		/// <param name="First">The first pin to connect</param>
		/// <param name="Second">The second pin to connect</param>
		/// <param name="OverrideValidCheck">True to override the valid check</param>
		/// <returns>True if the pins have been connected</returns>
		public bool ConnectPins(NodePin First, NodePin Second, bool OverrideValidCheck)
		{
			// With the override set, even null, identical or same-direction pins get through, and
			// the Input and Output chosen below may then be the same pin.
			if (!OverrideValidCheck && !ValidConnection(First,Second))
			{

				return false;

			}

			NodePin Input = First.IsInput ? First : Second;
			NodePin Output = First.IsOutput ? First : Second;

			// The removal and the new connection are wrapped in one mass update, so listeners see
			// a single batch containing the break event followed by the connect event.
			StartMassUpdate();

			// An input holds only one connection, so any existing link to it is broken first;
			// without this, Dictionary.Add would throw on the duplicate key.
			RemoveConnectionTo(Input);

			_AllConnections.Add(Input, Output);
			_AllConnectionsInOrder.Add(new KeyValuePair<NodePin, NodePin>(Input, Output));

			if (PinsConnectMade != null)
			{

				PinsConnectMade(new PinConnectionEvent(true, Input, Output));

			}

			StopMassUpdate();

			return true;
		}

		/// <summary>
		/// Checks if two pins are already connected
		/// </summary>
		/// <param name="First">The first pin to check for</param>
		/// <param name="Second">The second pin to check for</param>
		/// <returns>True if the pins are connected</returns>
		public bool PinsConnected(NodePin First, NodePin Second)
		{

			if (_AllConnections.ContainsKey(First) && _AllConnections[First] == Second)
			{

				return true;

			}

			if (_AllConnections.ContainsKey(Second) && _AllConnections[Second] == First)
			{

				return true;

			}

			return false;
		}

		/// <summary>
		/// Removes a connection made to a specific input pin
		/// </summary>
		/// <param name="Input">The input to to clear connections for</param>
		public void RemoveConnectionTo(NodePin Input)
		{

			if (_AllConnections.ContainsKey(Input))
			{

				NodePin Output = _AllConnections[Input];

				_AllConnections.Remove(Input);

				KeyValuePair<NodePin, NodePin> Pair = new KeyValuePair<NodePin, NodePin>(Input, Output);
				// KeyValuePair compares by value, so a freshly built pair finds and removes the
				// matching entry in the ordered list.
				_AllConnectionsInOrder.Remove(Pair);

				if (PinsConnectionBroke != null)
				{

					PinsConnectionBroke(new PinConnectionEvent(false, Input, Output));

				}

				// Clearing the input's current type lets the pin take a new type from its next
				// connection.
				Input.CurrentType ="";

			}

		}

		/// <summary>
		/// Removes the connections made from a specific output pin
		/// </summary>
		/// <param name="Output">The output to to clear connections for</param>
		public void RemoveConnectionFrom(NodePin Output) 
		{


			// Matching keys are gathered first because removing entries from a dictionary while
			// enumerating it throws.
			List<NodePin> ToRemove = new List<NodePin>();

			foreach (NodePin Pin in _AllConnections.Keys)
			{

				if (_AllConnections[Pin] == Output)
				{

					ToRemove.Add(Pin);

				}

			}

			foreach (NodePin Pin in ToRemove)
			{

				NodePin Out = _AllConnections[Pin];

				_AllConnections.Remove(Pin);

				KeyValuePair<NodePin, NodePin> Pair = new KeyValuePair<NodePin, NodePin>(Pin, Out);
				_AllConnectionsInOrder.Remove(Pair);

				if (PinsConnectionBroke != null)
				{

					PinsConnectionBroke(new PinConnectionEvent(false, Pin, Out));

				}

			}

			// The output's type is cleared even when it had no connections.
			Output.CurrentType = "";

		}

		/// <summary>
		/// Returns a pin specified from a given guid
		/// </summary>
		/// <param name="GUID">The identifier for the pin</param>
		/// <returns>The pin that uses the given guid</returns>
		public NodePin GetPinByGUID(Guid GUID) 
		{

			foreach (NodePin Pin in _AllPins)
			{

				if (Pin.GUID == GUID)
				{

					return Pin;

				}

			}

			return null;

		}

		/// <summary>
		/// Returns a node specified from a given guid
		/// </summary>
		/// <param name="GUID">The identifier for the node</param>
		/// <returns>The node that uses the given guid</returns>
		public Node GetNodeByGUID(Guid GUID)
		{

			foreach (Node Node in _AllNodes)
			{

				if (Node.GUID == GUID)
				{

					return Node;

				}		

			}

			return null;

		}

		/// <summary>
		/// Returns the input pins that the given pin is connected to, if it is an output pin.  Returns nothing otherwise.
		/// </summary>
		/// <param name="Output">The pin to query</param>
		/// <returns>The input pins connected to the given pin</returns>
		public List<NodePin> GetInputPinsByOutputPin(NodePin Output)
		{

			List<NodePin> ToRet = new List<NodePin>();

			foreach (NodePin Pin in _AllConnections.Keys)
			{

				if (_AllConnections[Pin] == Output)
				{

					ToRet.Add(Pin);

				}

			}

			return ToRet;
		}

		/// <summary>
		/// This function is used to add a node to the global pool of logic nodes
		/// </summary>
		/// <param name="Node">The node to add</param>
		public void AddNode(Node Node)
		{

			if (_AllNodes.Contains(Node))
			{
				return;
			}

			_AllNodes.Add(Node);

			Node.OnTouched += Node_OnTouched;

		}

		/// <summary>
		/// This function is used to remove a node from the pool of all nodes
		/// </summary>
		/// <param name="Node">The node to remove</param>
		public void RemoveNode(Node Node)
		{

			_AllNodes.Remove(Node);

			Node.OnTouched -= Node_OnTouched;

		}

		/// <summary>
		/// Adds a pin to the global pool of pins
		/// </summary>
		/// <param name="pin">The pin to add</param>
		public void AddPin(NodePin pin)
		{

			if (_AllPins.Contains(pin))
			{
				return;
			}

			_AllPins.Add(pin);

		}

		/// <summary>
		/// Removes a pin from the pool of all pins
		/// </summary>
		/// <param name="pin">The pin to remove</param>
		public void RemovePin(NodePin pin) 
		{
			_AllPins.Remove(pin);

		}

		/// <summary>
		/// This function updates the types a node can accept or provide given its current configuration.
		/// </summary>
		/// <param name="Node">The node to update</param>
		public void UpdateValidTypesForNode(Node Node)
		{

			if (Node == null)
			{

				return;

			}

			Dictionary<string, string> Constraints = new Dictionary<string, string>();
			
			foreach (NodePin Pin in Node.Pins)
			{

				// An untyped input whose connected output has a type it accepts takes on that type
				// before the constraints are built.
				if (Pin.IsInput && 
					Pin.CurrentType == "" && 
					_AllConnections.ContainsKey(Pin) && 
					_AllConnections[Pin].CurrentType != "" && 
					Pin.ValidTypes.Contains(_AllConnections[Pin].CurrentType))
				{

					Pin.CurrentType = _AllConnections[Pin].CurrentType;

				}

				// A pin's own type wins; otherwise the type of the connected output is used as the
				// constraint even if the pin does not accept it.
				if (Pin.IsInput && Pin.CurrentType != "")
				{

					Constraints.Add(Pin.Name,Pin.CurrentType);

				}
				else if (Pin.IsInput && _AllConnections.ContainsKey(Pin) && _AllConnections[Pin].CurrentType != "") 
				{

					Constraints.Add(Pin.Name, _AllConnections[Pin].CurrentType);

				}

			}

			// Pins named by a key in the result get a new valid type list, which also resets their
			// current type through the ValidTypes setter.
			var Types = Node.RuleSet.GetPossibleTypesWithConstraints(Constraints);

			foreach (var Type in Types)
			{

				foreach (NodePin Pin in Node.Pins)
				{

					// Rule conditions are matched to pins by name, and only the first pin with
					// that name is updated.
					if (Pin.Name == Type.Key)
					{

						Pin.ValidTypes = Type.Value;

						break;

					}

				}

			}

		}

		/// <summary>
		/// Checks if a pin is connected (i.e. tied into a valid root)
		/// </summary>
		/// <param name="Pin">The pin to check for</param>
		/// <returns>True if it is connected, false otherwise</returns>
		public bool IsPinConnected(NodePin Pin)
		{

			return Pin != null && (_AllConnections.ContainsKey(Pin) || _AllConnections.ContainsValue(Pin));

		}

		#endregion

		#region Event Handlers

		void Node_OnTouched(Node Node)
		{
			
			if (Node == null || _NodesBeingTouched.Contains(Node))
			{

				return;

			}

			_NodesBeingTouched.Add(Node);

			try
			{

				foreach (NodePin Pin in Node.Pins)
				{

					if (Pin.IsOutput)
					{

						// Each output touches the owner of every input it feeds. Touch raises this
						// handler again downstream, so the change spreads along the chain; a node
						// already being passed on is skipped, so a cycle ends.
						foreach (NodePin Input in GetInputPinsByOutputPin(Pin))
						{

							Input.Owner.Touch();

						}

					}

				}

			}
			finally
			{

				_NodesBeingTouched.Remove(Node);

			}
		}

		#endregion

		#region Getter Logic

		/// <summary>
		/// All the connections between pins
		/// </summary>
		/// <returns>The connections</returns>
		public Dictionary<NodePin, NodePin> Connections
		{

			get 
			{

				return _AllConnections;

			}

		}

		/// <summary>
		/// Ordered connections for easier transverals
		/// </summary>
		public List<KeyValuePair<NodePin,NodePin>> ConnectionsInOrder
		{

			get
			{

				return _AllConnectionsInOrder;

			}

		}

		/// <summary>
		/// All nodes within the graph
		/// </summary>
		/// <returns>All the nodes</returns>
		public List<Node> Nodes 
		{
			get
			{

				return _AllNodes;

			}

		}

		/// <summary>
		/// All pins within the graph
		/// </summary>
		/// <returns>All the pins</returns>
		public List<NodePin> Pins
		{

			get
			{

				return _AllPins;

			}

		}

		#endregion

	}

}
