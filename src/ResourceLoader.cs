using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;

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

        /// <summary>The icon <paramref name="name"/> embedded in the assembly of <paramref name="type"/>, or null.</summary>
        internal static Stream GetIcon(Type type, string name) => GetEmbeddedResourceStream(type.Assembly, name);

        /// <summary>The resource <paramref name="name"/> embedded in the add-in's assembly, or null.</summary>
        internal static Stream GetEmbededResource(string name) => GetEmbeddedResourceStream(typeof(ResourceLoader).Assembly, name);

        /// <summary>Copies the values of <paramref name="source"/>'s public properties onto <paramref name="target"/>'s properties of the same names that can be written.</summary>
        internal static void CopyProperties<TSource, TTarget>(TSource source, TTarget target)
        {
            foreach (PropertyInfo property in typeof(TSource).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                PropertyInfo targetProperty = typeof(TTarget).GetProperty(property.Name);
                if (targetProperty != null && targetProperty.CanWrite && targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                {
                    targetProperty.SetValue(target, property.GetValue(source));
                }
            }
        }

        /// <summary>The name of the property that <paramref name="member"/> reads from <paramref name="sample"/>.</summary>
        internal static string NameOf<T>(T sample, Expression<Func<T, object>> member) =>
            ((MemberExpression)(member.Body is UnaryExpression convert ? convert.Operand : member.Body)).Member.Name;

        /// <summary>A deep copy of <paramref name="value"/>, made as its XML serialization stores it.</summary>
        internal static T DeepClone<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var buffer = new MemoryStream())
            {
                serializer.Serialize(buffer, value);
                buffer.Position = 0;
                return (T)serializer.Deserialize(buffer);
            }
        }
    }
}
