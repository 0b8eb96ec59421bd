using System;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>Runs <paramref name="action"/> in a transaction named <paramref name="name"/>, and commits it.</summary>
        internal static void RunInTransaction(Document document, string name, Action action)
        {
            using (var transaction = new Transaction(document, name))
            {
                transaction.Start();
                action();
                transaction.Commit();
            }
        }
    }
}
