/*
 * Declares an internal contract for any item exposing a read-only name.
 */
using System.Windows.Controls;

namespace alleBex
{
    internal interface INamedItem
    {
        string Name { get; }
    }
}
