/*
 * Declares an enumerable set of items that carries a ControlSource of options.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace alleBex
{
    /// <summary>
    /// Because T is covariant, a set of derived items can stand in for a set of base items.
    /// </summary>
    internal interface IOptionSet<out T> : System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
    {
        ControlSource Options { get; }
        IOptionSet<T> WithOptions(ControlSource options);
    }
}
