/*
 * Holds the hot-key capture settings: a millisecond listen window for the first key and for later
 * keys, defaulting to 200 and 100, plus a dialog-suppression flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace alleBex.Core.Revit.UI
{
    [Serializable]
    public class HotKeySettings
    {
        public int FirstKeyListenTime { get; set; } = 200;
        public int SubsequentKeyListenTime { get; set; } = 100;

        public HotKeySettings()
        {
        }

        public bool SuppressDialog { get; set; }
    }
}
