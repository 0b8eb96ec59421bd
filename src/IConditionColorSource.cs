using System.Collections.Generic;

namespace alleBex
{
    internal interface IConditionColorSource
    {
        INamedColor[] Items
        {
            get;
        }

        string Name
        {
            get;
        }

        void Load(IEnumerable<string> values);

        /// <summary>The conditions with their colours; as <see cref="Items"/>.</summary>
        INamedColor[] ConditionColors
        {
            get;
        }

        /// <summary>As <see cref="Load"/>.</summary>
        void SetConditions(string[] values);

    }
}
