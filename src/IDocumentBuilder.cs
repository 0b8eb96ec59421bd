/*
 * Declares a contract, extending IElementBuilder, for adding string text to a document and
 * configuring routes, with each such call returning an IElementBuilder. It also finds IPlugin
 * instances by id or by group and name, and exposes a root plugin.
 */
namespace alleBex
{
    [KindAttribute(1)]
    internal interface IDocumentBuilder : IElementBuilder
    {
        IElementBuilder AppendHeader(
            [ParamFlagAttribute(2)] string text);

        IElementBuilder AppendFooter(
            [ParamFlagAttribute(2)] string text);

        IElementBuilder AppendPrefix(
            [ParamFlagAttribute(2)] string value);

        IElementBuilder AppendSuffix(
            [ParamFlagAttribute(2)] string text);

        IElementBuilder AppendNote(
            [ParamFlagAttribute(2)] string text);

        [KindAttribute(2)]
        [return: ParamFlagAttribute(1)]
        IElementBuilder ConfigureRoute(string name, string path, string target);

        /// <summary>
        /// Takes the same three strings as ConfigureRoute, preceded by an extra key.
        /// </summary>
        [KindAttribute(2)]
        [return: ParamFlagAttribute(1)]
        IElementBuilder ConfigureRouteDetailed(string key, string name, string path, string target);

        IElementBuilder BindValue(string field, [ParamFlagAttribute(2)] string value);

        IPlugin Lookup(string id);

        /// <summary>
        /// Overload that finds a plugin by group and name instead of a single id.
        /// </summary>
        IPlugin Lookup(string group, string name);

        IElementBuilder Attach(string key, [ParamFlagAttribute(2)] string content);

        /// <summary>
        /// Uses the same group and name pairing as the two-argument Lookup.
        /// </summary>
        IElementBuilder Attach(string group, string name, [ParamFlagAttribute(2)] string content);

        [ParamFlagAttribute(2)]
        IPlugin Root
        {
            [KindAttribute(2)]
            get;
        }
    }
}
