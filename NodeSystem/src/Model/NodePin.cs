using System;
using System.Collections.Generic;
using System.Linq;

namespace NodeSystem.Model
{
	/// <summary>
	/// This pin is an input/output combination
	/// </summary>
	public class NodePin
	{
		#region Private Variables

		protected List<string> _ValidTypes;
		protected string _Name;
		protected bool _IsInput;
		protected Guid _GUID;
		protected Node _Owner;
		protected string _CurrentType;

		#endregion

		#region Constructors

		/// <summary>
		/// This constructor generates a node pin
		/// </summary>
		/// <param name="Name">The name of the given pin</param>
		/// <param name="IsInput">True if the pin is an input, false if it is an output</param>
		public NodePin(string Name, bool IsInput) 
		{

			_Name = Name;
			_IsInput = IsInput;
			_ValidTypes = new List<string>();
			_GUID = Guid.NewGuid();
			_CurrentType = "";

		}

		/// <summary>
		/// A copy constructor for a node pin
		/// </summary>
		/// <param name="Other">The original pin</param>
		public NodePin(NodePin Other)
		{

			_Name = Other.Name;
			_IsInput = Other.IsInput;
			_ValidTypes = new List<string>(Other._ValidTypes);
			// A copy always gets a new GUID; OverrideGUID can set it back when needed.
			_GUID = Guid.NewGuid();
			_CurrentType = Other._CurrentType;

		}

		#endregion

		#region Public Functions

		public void AddValidType(string Type) 
		{

			if (_ValidTypes.Contains(Type))
			{

				return;
			
			}

			_ValidTypes.Add(Type);

		}

		public bool CompatibleWith(string Type) 
		{

			if (_ValidTypes.Contains(Type))
			{

				return true;

			}

			return false;
		}

		/// <summary>
		/// Returns true when the two pins share any type; an empty list on either side gives false.
		/// </summary>
		public bool CompatibleWith(NodePin Other)
		{

			foreach (string Type in _ValidTypes)
			{

				if (Other.CompatibleWith(Type))
				{
					return true;
				}

			}

			return false;
		}

		public void OverrideGUID(Guid Override) 
		{

			_GUID = Override;

		}

		/// <summary>
		/// Checks if a pin is on a specific node
		/// </summary>
		/// <param name="Other">The node to check for</param>
		/// <returns>True if it is on the node, false otherwise</returns>
		public bool BelongsTo(Node Other)
		{

			return _Owner == Other;

		}

		#endregion

		#region Accessors

        /// <summary>
        /// The Name of the pin
        /// </summary>
        /// <return>The Name of the pin</return>
        public string Name
        {
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}

        /// <summary>
        /// Sets whether the pin is a input or output pin
        /// </summary>
        public bool IsInput 
		{
			get
			{
				return _IsInput;
			}
			set
			{
				_IsInput = value;
			}
		}

        /// <summary>
        /// Convenience function that acts as an inverse function for IsInput pin
        /// </summary>
        public bool IsOutput 
		{
			get
			{
				return !_IsInput;
			}
			set
			{
				_IsInput = !value;
			}
		}

        /// <summary>
        /// Gets the Globally-unique identifier for this node pin
        /// </summary>
		public Guid GUID 
		{

			get
			{

				return _GUID;

			}

		}

		/// <summary>
		/// The node which this pin is located on
		/// </summary>
		/// <value>The node this pin belongs to</value>
		public Node Owner
		{

			get
			{

				return _Owner;

			}

			set
			{

				_Owner = value;

			}

		}

        /// <summary>
        /// The valid types of the node pin
        /// </summary>
        public List<string> ValidTypes
        {
			get
			{

				return _ValidTypes;
			}
			set
			{

				_ValidTypes = value;

				// A single valid type fixes the current type to it; zero or several clear it.
				if (_ValidTypes.Count == 1)
				{

					_CurrentType = _ValidTypes[0];

				}
				else
				{

					_CurrentType = "";


				}
			}
		}

        /// <summary>
        /// Sets the current pin type
        /// </summary>
        public string CurrentType
        {
			get
			{
				return _CurrentType;
			}
			set
			{
				_CurrentType = value;

				// Setting a type other than the first valid type narrows the valid list to just
				// that type. If the value is already at index 0 the list is kept, and if the list
				// is empty it stays empty.
				if (_CurrentType != "" && _ValidTypes.Count >= 1 && _ValidTypes[0] != _CurrentType)
				{

					// A new list is built here instead of clearing the old one, so a list shared
					// through the copy constructor is left unchanged.
					_ValidTypes = new List<string>();

					_ValidTypes.Add(_CurrentType);
				}

			}
		}

		#endregion

	}

}
