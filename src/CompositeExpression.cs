/*
 * Combines child range expressions: a min/max pair matches when all children match (And) or any
 * child matches (Or), checked in list order and stopping early.
 */
using System;
using System.Collections.Generic;

namespace alleBex
{
	internal class CompositeExpression : RangeExpression
	{
		private List<RangeExpression> _Expr;

		public List<RangeExpression> Expressions
		{
			get { return _Expr; }
			set { _Expr = value; }
		}

		public CompositeExpression(MatchMode operation) : base(operation)
		{
			_Expr = new List<RangeExpression>();
		}

		public override bool Matches(ValueConverter min, ValueConverter max, BuildOptions parameters)
		{
			switch (Operation)
			{
				case MatchMode.And:
					foreach (var exp in _Expr)
					{
						if (!exp.Matches(min, max, parameters))
						{
							return false;
						}
					}
					// This is also reached when the list is empty, so an empty And matches.
					return true;
				case MatchMode.Or:
					foreach (var exp in _Expr)
					{
						if (exp.Matches(min, max, parameters))
						{
							return true;
						}
					}
					// An empty Or never matches.
					return false;
				default:
					throw new ArithmeticException();
			}
		}
	}
}
