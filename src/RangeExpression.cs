namespace alleBex
{
    /// <summary>How a composite expression combines the matches of its parts.</summary>
    internal enum MatchMode
    {
        And,
        Or
    }

    /// <summary>A rule that a range of values, from <c>min</c> to <c>max</c>, matches or not.</summary>
    internal abstract class RangeExpression
    {
        protected RangeExpression(MatchMode operation)
        {
            Operation = operation;
        }

        /// <summary>How the expression combines its parts.</summary>
        public MatchMode Operation { get; }

        public abstract bool Matches(ValueConverter min, ValueConverter max, BuildOptions parameters);
    }
}
