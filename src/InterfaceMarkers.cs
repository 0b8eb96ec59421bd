using System;

namespace alleBex
{
    /// <summary>Marks an interface, or one of its members, with the kind of member it is to the native side.</summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Method)]
    internal sealed class KindAttribute : Attribute
    {
        public KindAttribute(int kind)
        {
            Kind = kind;
        }

        /// <summary>The kind that the mark gives.</summary>
        public int Kind { get; }
    }

    /// <summary>Marks a parameter, a return value or a property with how it passes to the native side.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    internal sealed class ParamFlagAttribute : Attribute
    {
        public ParamFlagAttribute(int flag)
        {
            Flag = flag;
        }

        /// <summary>The flag that the mark gives.</summary>
        public int Flag { get; }
    }

    /// <summary>A builder of one element of a document; <see cref="IDocumentBuilder"/> hands it on along a chain.</summary>
    internal interface IElementBuilder
    {
    }

    /// <summary>A part that <see cref="IDocumentBuilder"/> looks up by its id, or by its group and name.</summary>
    internal interface IPlugin
    {
    }

    /// <summary>The options that an <see cref="IOptionSet{T}"/> carries and hands on to a copy of itself.</summary>
    internal sealed class ControlSource
    {
    }
}
