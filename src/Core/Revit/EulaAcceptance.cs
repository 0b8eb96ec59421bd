/*
 * A serializable record pairing a version string with an acceptance key.
 */
using System;

namespace alleBex.Core.Revit
{
    [Serializable]
    public class EulaAcceptance
    {
        public EulaAcceptance() { }

        public string Version { get; set; }

        public string AcceptanceKey { get; set; }
    }
}
