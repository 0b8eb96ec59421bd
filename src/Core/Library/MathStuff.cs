using System;

namespace alleBex.Core.Library
{
    /// <summary>Small numeric helpers.</summary>
    internal static class MathStuff
    {
        /// <summary><paramref name="value"/> rounded to <paramref name="digits"/> decimals, so that noise of the
        /// floating-point arithmetic does not show as a stray last digit.</summary>
        internal static double RoundIfNecessary(double value, int digits) => Math.Round(value, digits);
    }
}
