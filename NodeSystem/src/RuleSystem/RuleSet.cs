using System;
using System.Collections.Generic;
using System.Linq;

namespace NodeSystem.RuleSystem
{
	/// <summary>
	/// This class represents an entire set of rules.
	/// </summary>
	public class RuleSet
	{

		#region Private Variables

		private List<Rule> _Rules;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for a Rule Set. A Rule Set is a collection of unique rules.
		/// </summary>
		public RuleSet()
		{

			_Rules = new List<Rule>();

		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Adds a rule to the set. The order of the rule set is important, 
		/// and reflects the order in which the rules where added.  This can be important for optimization purposes.
		/// </summary>
		/// <param name="Rule">The Rule To Be Added</param>
		public void AddRule(Rule Rule)
		{

			// Contains on a Rule uses its equality, so a rule equal to one already present is
			// skipped and keeps the first insertion position.
			if (!_Rules.Contains(Rule))
			{

				_Rules.Add(Rule);

			}

		}

		/// <summary>
		/// Checks if a single rule within the ruleset evaluates true for a given combination of condition types.
		/// </summary>
		/// <param name="ForValueCombination">The combination of condition types to check for validity</param>
		/// <returns>True if the combination of types is valid for any one rule, false otherwise</returns>
		public bool ContainsValidRule(Dictionary<string, string> ForValueCombination)
		{

			// Rules are tried in insertion order and the first match wins, so putting the most
			// often matching rules first shortens the scan.
			foreach (Rule rule in _Rules)
			{

				if (rule.Valid(ForValueCombination))
				{

					return true;

				}

			}

			return false;
		}

		/// <summary>
		/// This function returns the needed value type for a value combination that is missing one value type
		/// </summary>
		/// <param name="ForValueCombination">The combination of values to look through</param>
		/// <param name="For">The name of which type to look for the missing value of</param>
		/// <returns>The required string</returns>
		public string GetValueForOneMissing(Dictionary<string, string> ForValueCombination, string For)
		{

			// The first rule whose conditions accept every given key and value decides the answer;
			// later rules that would also fit are never consulted.
			foreach (Rule rule in _Rules)
			{

				bool Works = true;

				foreach (var Entry in ForValueCombination)
				{

					if (!rule.PreliminaryValid(Entry.Key, Entry.Value))
					{

						Works = false;

						break;

					}

				}

				// An empty combination lets the first rule in the set match, so the result then
				// comes from that rule alone.
				if (Works)
				{

					return rule.GetValueForCondition(For);

				}

			}

			// Returns an empty string, not null, when no rule accepts the combination, so callers
			// test against "".
			return "";
		}

		/// <summary>
		/// Collects, for every condition that is not already constrained, the distinct values
		/// allowed by any rule that accepts all constraints. For example, constraints {A: int} with
		/// rules (A=int, B=float) and (A=int, B=int) give {B: [float, int]}.
		/// </summary>
		public Dictionary<string, List<string>> GetPossibleTypesWithConstraints(Dictionary<string, string> Constraints)
		{
			Dictionary<string, List<string>> Ret = new Dictionary<string, List<string>>();

			foreach (Rule rule in _Rules)
			{

				bool Works = true;

				foreach (var Entry in Constraints)
				{

					if (!rule.PreliminaryValid(Entry.Key, Entry.Value))
					{

						Works = false;

						break;

					}

				}

				if (Works)
				{

					foreach (var Entry in rule.RuleConditions)
					{

						// Constrained keys are left out, so pins that already have a fixed type do
						// not have their valid types rewritten.
						if (!Constraints.ContainsKey(Entry.Key))
						{


							if (!Ret.ContainsKey(Entry.Key))
							{

								Ret[Entry.Key] = new List<string>();

							}

							if (!Ret[Entry.Key].Contains(Entry.Value.Value))
							{

								Ret[Entry.Key].Add(Entry.Value.Value);

							}

						}

					}

				}

			}

			return Ret;
		}

		/// <summary>
		/// Checks if a single rule within the ruleset evaluates true for a value type.
		/// </summary>
		/// <param name="For">The name of the condition to check</param>
		/// <param name="Value">The value type to check for validity</param>
		/// <returns>True if the value type is valid for any one rule, false otherwise</returns>
		public bool ContainsPreliminaryValidRule(string For, string Value)
		{

			foreach (Rule rule in _Rules)
			{

				if (rule.PreliminaryValid(For, Value))
				{

					return true;

				}

			}

			return false;
		}

		#endregion

		#region Getter Logic

		/// <summary>
		/// The rules within this rule set
		/// </summary>
		/// <value>The rules within this rule set</value>
		public List<Rule> Rules
		{

			get
			{

				return _Rules;

			}

		}

		#endregion

	}

}
