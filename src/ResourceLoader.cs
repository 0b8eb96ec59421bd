using System.IO;
using System.Linq;
using System.Reflection;

namespace alleBex
{
    /// <summary>Reads the add-in's embedded resources.</summary>
    internal static class ResourceLoader
    {
        /// <summary>The embedded resource of <paramref name="assembly"/> whose name ends with <paramref name="name"/>, or null when there is none.</summary>
        internal static Stream GetEmbeddedResourceStream(Assembly assembly, string name)
        {
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith("." + name));
            return resource == null ? null : assembly.GetManifestResourceStream(resource);
        }

        /// <summary>As <see cref="GetEmbeddedResourceStream"/>.</summary>
        internal static Stream GetResourceStream(Assembly assembly, string name) => GetEmbeddedResourceStream(assembly, name);

        /// <summary>As <see cref="GetEmbeddedResourceStream"/>.</summary>
        internal static Stream LoadStream(Assembly assembly, string name) => GetEmbeddedResourceStream(assembly, name);
    }
}
