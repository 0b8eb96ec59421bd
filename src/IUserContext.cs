/*
 * Declares an assembly-internal contract holding a settable user identifier string.
 */
namespace alleBex
{
    internal interface IUserContext
    {
        /// <summary>
        /// Implementers must support both reading and reassigning this value.
        /// </summary>
        string UserId { get; set; }
    }
}
