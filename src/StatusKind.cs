/*
 * Status values with one member, Active, set to 1, so the default value zero matches no named
 * member.
 */
namespace alleBex
{
    internal enum StatusKind
    {
        Active = 1,
    }
}
