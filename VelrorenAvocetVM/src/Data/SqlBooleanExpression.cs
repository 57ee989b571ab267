using System;
using System.Collections.Generic;
using System.Diagnostics;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Data
{
	/// <summary>
	/// Represents a binary expression which is evaluated per the rules of boolean logic.
	/// Each expression is complete on its own and it has no knowledge if its position within a complete logical expression.
	/// Hence the LogicalOperator is used to track the rules to COMBINE the expression with the NEXT expression.
	/// </summary>
	[DebuggerDisplay("{IsTrue}|{LogicalOperator}")]
	public class SqlBooleanExpression
	{
		#region ctor

		/// <summary>
		/// Used only inside this class, so outside callers must always provide both a value and an
		/// operator.
		/// </summary>
		private SqlBooleanExpression() { }

		public SqlBooleanExpression(bool isTrue, SQLLogicalOperator logicalOperator)
		{
			_isTrue = isTrue;
			_logicalOperator = logicalOperator;
		}
		#endregion

		#region Data/Methods Members

		private bool _isTrue = false;
		private SQLLogicalOperator _logicalOperator;
		#endregion

		#region Public Properties

		public bool IsTrue
		{
			[DebuggerStepThrough()]
			get
			{
				return _isTrue;
			}
			[DebuggerStepThrough()]
			set
			{
				_isTrue = value;
			}
		}

		public SQLLogicalOperator LogicalOperator
		{
			[DebuggerStepThrough()]
			get
			{
				return _logicalOperator;
			}
			[DebuggerStepThrough()]
			set
			{
				_logicalOperator = value;
			}
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Evaluates a complete logical expression.
		/// Uses the LogicalOperator on each expression to determine which expressions to evaluate directly.
		/// (Using rules of Boolean logic for evaluation)
		/// </summary>
		public static Nullable<bool> Compress(IEnumerable<SqlBooleanExpression> expressions)
		{
			// A null or empty sequence returns null rather than false, so callers must be able to
			// tell that no expression was evaluated.
			Nullable<bool> result = null;
			if (expressions != null)
			{
				// The complete logical expression will be constructed/compressed into inclusive subsets
				// The semantics of the Compress methods is to provide best effort attempt to support the
				// LogicalOperator, however, the underlying logic does not always reflect the types of Logical
				// operators - for instance the first expression does not have to be an Or nor the last an And.
				// Mixing And and Or elements in the logical expression does not translate into a typical
				// grouped Boolean logic expression since the order is maintained the same way and as a result
				// Or expression members are always compensated with an empty And expression (because And are exclusive)
				// and And expressions are not accounted for at all (because Or are inclusive).
				// It is much easier to construct those expressions directly (like the SQLFilter class is supposed to
				// do), rather than using the SqlBooleanExpression for that as this class really should have never been
				// typed that way in the first place.
				List<SqlBooleanExpression> sets = new List<SqlBooleanExpression>();
				SqlBooleanExpression currentSetExpression = null;

				// Evaluate boolean expressions
				foreach (SqlBooleanExpression bE in expressions)
				{
					// The first expression always opens a set. Its own LogicalOperator is ignored,
					// because an operator joins an expression to the one before it.
					if (currentSetExpression == null)
					{
						// Create new Set
						currentSetExpression = new SqlBooleanExpression(bE.IsTrue, SQLLogicalOperator.Or);
						sets.Add(currentSetExpression);
					}
					else
					{
						switch (bE.LogicalOperator)
						{
							case SQLLogicalOperator.And:
								{
									// And folds into the current set, so a run of And expressions
									// must all be true for that set to be true.
									currentSetExpression.IsTrue &= bE.IsTrue;
								}
								break;
							case SQLLogicalOperator.Or:
								{
									// Create new Set
									currentSetExpression = new SqlBooleanExpression(bE.IsTrue, SQLLogicalOperator.Or);
									// Or starts a new set. The result works out as an OR of
									// AND-runs: [T, And F, Or T] gives the sets {F} and {T}, and
									// the final result is true.
									sets.Add(currentSetExpression);
								}
								break;
							default:
								{
									// Only And and Or are supported. Any other operator throws
									// partway through the loop, and no result is returned.
									throw new UnhandledCaseException(bE.LogicalOperator);
								}
						}
					}
				}
				if (sets.Count > 0)
				{
					bool isFirst = true;
					foreach (SqlBooleanExpression existenceCheckAggregate in sets)
					{
						if (isFirst)
						{
							// First is always true for aggregation
							result = existenceCheckAggregate.IsTrue;
							isFirst = false;
						}
						else
						{
							Nullable<bool> tmpResult = result;
							// A true set makes the result true. A false set keeps the earlier
							// result, so the outcome is false only when every set is false.
							result = existenceCheckAggregate.IsTrue ? true : tmpResult;
						}
					}
				}
			}
			return result;
		}
		#endregion
	}
}
