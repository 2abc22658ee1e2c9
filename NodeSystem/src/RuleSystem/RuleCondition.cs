using System;

namespace NodeSystem.RuleSystem
{
    /// <summary>Describes one condition of a rule: the value (type) that the named pin ('for') must have.</summary>
    public class RuleCondition
    {
        /// <summary>Name of the pin this condition is for.</summary>
        private string _For;
        /// <summary>The value (type) the pin must have.</summary>
        private string _Value;
        /// <summary>The kind of condition, as given by the rule description.</summary>
        private string _Type;
        /// <summary>Constructor.</summary>
        /// <param name="For">Name of the pin this condition is for.</param>
        /// <param name="Value">The value (type) the pin must have.</param>
        /// <param name="Type">The kind of condition, as given by the rule description.</param>
        public RuleCondition(string For, string Value, string Type)
        {
            _For = For;
            _Value = Value;
            _Type = Type;
        }
        /// <summary>Name of the pin this condition is for.</summary>
        public string For { get { return _For; } }
        /// <summary>The value (type) the pin must have.</summary>
        public string Value { get { return _Value; } }
        /// <summary>Checks a value against this condition.</summary>
        /// <param name="Value">Value to be tested.</param>
        /// <returns>True if the value is the one the condition asks for.</returns>
        public bool ValidValue(string Value)
        {
            return _Value == Value;
        }
    }
}
