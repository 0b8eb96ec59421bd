using System.ComponentModel;
using Newtonsoft.Json;

namespace alleBex.Core.Revit.Points
{
    /// <summary>
    /// The point grid's coordinate-system setup, stored in the model as <see cref="PointCoordinateSystemData"/> is, with
    /// the grid's points, which are not stored.
    /// </summary>
    internal class PointGridSettings : PointCoordinateSystemData
    {
        /// <summary>The points of the grid, in its order.</summary>
        [JsonIgnore]
        internal BindingList<SurveyPoint> Points { get; } = new BindingList<SurveyPoint>();
    }
}
