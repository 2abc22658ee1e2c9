using System;
using System.Collections.Generic;
using System.Linq;
using NodeSystem.RuleSystem;

namespace NodeSystem.Model
{
	public delegate void TouchedEvent(Node Node);

	/// <summary>
	/// The node which controls the propogation graph
	/// </summary>
	public class Node
	{

		#region Private Variables

		private RuleSet _RuleSet;
		private Guid _GUID;
		private List<NodePin> _Pins;
		private string _Type;
		private string _Group;
		private string _Comment;
		private bool _Touched;
		private int _MaxInstances;

		#endregion

		#region Events And Handlers

		/// <summary>
		/// The graph subscribes to this event in AddNode to pass changes on to downstream nodes.
		/// </summary>
		public event TouchedEvent OnTouched;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for a node
		/// </summary>
		/// <param name="RuleSet">The ruleset for the node</param>
		public Node(RuleSet RuleSet)
		{

			_RuleSet = RuleSet;
			_GUID = Guid.NewGuid();
			_Pins = new List<NodePin>();
			_Type = "";
			_Group = "";
			_Comment = "";
			// A new node has not been processed yet, so it counts as changed.
			_Touched = true;
			// -1 means any number of instances of this type may exist in a graph.
			_MaxInstances = -1;

        }

		#endregion

		#region Public Functions

		/// <summary>
		/// Adds a pin to the node
		/// </summary>
		/// <param name="pin">The pin to add</param>
		public void AddPin(NodePin pin)
		{

			if (_Pins.Contains(pin))
			{

				return;

			}

			_Pins.Add(pin);

			// The node takes ownership of the pin, but the pin is not removed from any other
			// node's list first.
			pin.Owner = this;

		}

		/// <summary>
		/// Removes a pin from the node
		/// </summary>
		/// <param name="pin">The pin to remove</param>
		public void RemovePin(NodePin pin)
		{

			_Pins.Remove(pin);

			// Owner is set to null even when the pin was not in this node's list.
			pin.Owner = null;

		}

		/// <summary>
		/// When called, this fires an event stating that the node has changed
		/// </summary>
		public void Touch()
		{

			_Touched = true;

			if (OnTouched != null)
			{

				// A handler may call Touch on other nodes, so this can lead to further Touch calls
				// down the chain.
				OnTouched(this);

			}

        }

		/// <summary>
		/// Replaces the generated GUID, e.g. to restore the identity of a loaded node
		/// </summary>
		/// <param name="Override">The GUID to use</param>
		public void OverrideGUID(Guid Override)
		{

			_GUID = Override;

		}

		#endregion

		#region Getter Logic

		/// <summary>
		/// The pins attached to the node
		/// </summary>
		public List<NodePin> Pins
		{

			get
			{

				return _Pins;

			}

		}

		/// <summary>
		/// Globally Uniquie identifier for this node
		/// </summary>
		/// <value>The GUID of this node</value>
		public Guid GUID
		{

			get 
			{

				return _GUID;

			}

		}

		/// <summary>
		/// The rule set for this node, used for validity checking
		/// </summary>
		/// <value>The rule set for this node</value>
		public RuleSet RuleSet
		{
			get 
			{

				return _RuleSet;

			}

		}

		/// <summary>
		/// The type (name) of the node
		/// </summary>
		public string Type
		{

			get
			{

				return _Type;

			}

			set
			{

				_Type = value;

			}

		}

		/// <summary>
		/// The group (category) the node type belongs to
		/// </summary>
		public string Group
		{

			get
			{

				return _Group;

			}

			set
			{

				_Group = value;

			}

		}

		/// <summary>
		/// The user's comment on this node
		/// </summary>
		public string Comment
		{

			get
			{

				return _Comment;

			}

			set
			{

				_Comment = value;

			}

		}

		/// <summary>
		/// True when the node changed (see Touch) and its results have to be rebuilt
		/// </summary>
		public bool Touched
		{

			get
			{

				return _Touched;

			}

			set
			{

				_Touched = value;

			}

		}

		/// <summary>
		/// How many nodes of this type a graph may hold, -1 for any number
		/// </summary>
		public int MaxInstances
		{

			get
			{

				return _MaxInstances;

			}

			set
			{

				_MaxInstances = value;

			}

		}

		#endregion

	}

}
