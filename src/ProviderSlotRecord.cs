using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>
    /// The geometry of one element, as the routing and alignment helpers read it.
    /// </summary>
    internal abstract class ProviderSlotRecord
    {
        /// <summary>
        /// The element's key points in project coordinates.
        /// </summary>
        public abstract IEnumerable<XYZ> GetPoints();
    }
}
