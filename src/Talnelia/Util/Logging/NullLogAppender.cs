using System;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace Talnelia.Util.Logging
{
    /// <summary>A log that writes nowhere: its logger belongs to a repository of its own, with every level off.</summary>
    internal sealed class NullLogAppender : LogImpl
    {
        private static readonly Hierarchy Nowhere = CreateRepository();

        internal NullLogAppender() : base(Nowhere.GetLogger(nameof(NullLogAppender)))
        {
        }

        private static Hierarchy CreateRepository()
        {
            var repository = (Hierarchy)LogManager.CreateRepository(typeof(NullLogAppender).FullName);
            repository.Threshold = Level.Off;
            repository.Configured = true;
            return repository;
        }
    }

    /// <summary>What the logs read of a type.</summary>
    internal static class TypeExtensions
    {
        /// <summary>Whether <paramref name="type"/> is or implements the interface <typeparamref name="T"/>.</summary>
        internal static bool IsOfInterface<T>(this Type type) => typeof(T).IsInterface && typeof(T).IsAssignableFrom(type);

        /// <summary>The name that the log configuration gives <paramref name="type"/>'s logger: its namespace and name.</summary>
        internal static string Typename(this Type type) => type.Namespace + "." + type.Name;
    }
}
