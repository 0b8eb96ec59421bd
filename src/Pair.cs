/*
 * Holds two values of any types, set once by the constructor and read-only afterwards.
 */
namespace alleBex
{
    /// <summary>Two values that go together.</summary>
    internal class Pair<TFirst, TSecond>
    {
        internal Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        internal TFirst First { get; }

        internal TSecond Second { get; }
    }
}
