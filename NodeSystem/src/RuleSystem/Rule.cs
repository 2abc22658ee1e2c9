using System;
using System.Collections.Generic;
using System.Linq;

namespace NodeSystem.RuleSystem
{
    /// <summary>Describes a rule. A rule is only valid if all the conditions of the rule are met.</summary>
    public class Rule
    {
        /// <summary>Local container for RuleConditions.</summary>
        private Dictionary<string, RuleCondition> _RuleConditions;
        /// <summary>Returns a dictionary for all kept rule conditions.</summary>
        public Dictionary<string, RuleCondition> RuleConditions { get { return _RuleConditions; } }
        /// <summary>Constructor, initializes the dictionary of rule conditions.</summary>
        public Rule()
        {
            _RuleConditions = new Dictionary<string, RuleCondition>();
        }
        /// <summary>Adds a rule condition to the rule.</summary>
        /// <param name="RuleCondition">Rulecondition to be added.</param>
        public void AddCondition(RuleCondition RuleCondition)
        {
            // A second condition with the same For key is silently ignored, so the first one added
            // stays in force.
            if (!_RuleConditions.ContainsKey(RuleCondition.For))
            {
                _RuleConditions.Add(RuleCondition.For, RuleCondition);
            }
        }
        /// <summary>Removes a rule condition from the rule.</summary>
        /// <param name="RuleCondition">Rulecondition to be removed.</param>
        public void RemoveCondition(RuleCondition RuleCondition)
        {
            // Removal goes by the For key alone, so it drops whichever condition holds that key,
            // even if a different instance was passed.
            _RuleConditions.Remove(RuleCondition.For);
        }
        /// <summary>Checks only for a given condition.</summary>
        /// <param name="For">To which condition a given value shall be tested.</param>
        /// <param name="Value">Value to be tested.</param>
        /// <returns>True of the given value is valid taking only one condition into account.</returns>
        public bool PreliminaryValid(string For, string Value)
        {
            if (!_RuleConditions.ContainsKey(For))
            {
                // An unknown condition name is an error here rather than a false result.
                throw new Exception("Checking preliminary validity for " + For + " but no rule condition was given!");
            }
            return _RuleConditions[For].ValidValue(Value);
        }
        /// <summary>Checks all provided values against all rule conditions.</summary>
        /// <param name="ForValueCombination">Dictionary containing condition names and values.</param>
        /// <returns>True if all values are valid for all given rules.</returns>
        public bool Valid(Dictionary<string, string> ForValueCombination)
        {
            // Only counts are compared, so a combination with a wrong key still passes this check
            // and then throws from PreliminaryValid.
            if (ForValueCombination.Count != _RuleConditions.Count)
            {
                throw new Exception("Checking validity with mismatching count of keys and values!");
            }
            // Stops at the first invalid value; with no conditions and an empty dictionary the
            // result is true.
            foreach (var ForValuePair in ForValueCombination)
            {
                if (!PreliminaryValid(ForValuePair.Key, ForValuePair.Value))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>Returns the value for a given condition.</summary>
        /// <param name="For">Condition for whom the value should be returned.</param>
        /// <returns>String representing the value for the given condition.</returns>
        public string GetValueForCondition(string For)
        {
            if (!_RuleConditions.ContainsKey(For))
            {
                // An unknown condition yields an empty string instead of throwing, unlike
                // PreliminaryValid.
                return "";
            }
            return _RuleConditions[For].Value;
        }
    }
}
