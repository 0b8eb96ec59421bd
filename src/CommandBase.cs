namespace alleBex
{
    /// <summary>The base of the commands that change the model in one transaction, named after the command.</summary>
    internal abstract class CommandBase : ExternalCommandBase
    {
        /// <summary>The name of the command's transaction, as the host's undo list shows it.</summary>
        protected string TransactionName => DisplayName;
    }
}
