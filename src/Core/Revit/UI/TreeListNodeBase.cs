namespace alleBex.Core.Revit.UI
{
    /// <summary>
    /// TreeList node abstract data
    /// </summary>
    public abstract class TreeListNodeBase
    {
        #region Public Members

        /// <summary>
        /// Id curresponding to this node in the database table.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// ID of the parent node. 0 if the node is in the root.
        /// </summary>
        public int ParentId { get; set; }

        #endregion

        #region Internal Overrides

        /// <summary>
        /// Override this property to allow a node class to be placed in the root. Return true for default behavior.
        /// </summary>
        internal virtual bool CanBeRoot { get { return true; } }

        /// <summary>
        /// Override this property to allow a node class to have children. Return true for default behavior.
        /// </summary>
        internal virtual bool CanHaveChildren { get { return true; } }

        /// <summary>
        /// Override this property to allow a node class to be edited. Return true for default behavior.
        /// </summary>
        internal virtual bool CanBeEdited { get { return true; } }

        /// <summary>
        /// Override this method to decide whether the given node can be accepted as a child. Return true for default behavior.
        /// </summary>
        internal virtual bool CanAcceptChild(TreeListNodeBase node)
        {
            // The argument is never examined, so any node, including null or one of the same type,
            // is accepted. This check is independent of CanHaveChildren and CanBeRoot: a subclass
            // that returns false from CanHaveChildren still answers true here unless it overrides
            // this method as well.
            return true;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected TreeListNodeBase()
        {
        }

        #endregion
    }
}
