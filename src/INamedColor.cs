/*
 * Interface pairing a read-only name with a settable string value and a read-only drawing color.
 */
namespace alleBex
{
    internal interface INamedColor
    {
        string Name { get; }
        string ColorValue { get; set; }

        System.Drawing.Color Color { get; }
    }
}
