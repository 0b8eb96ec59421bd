using Newtonsoft.Json;

namespace alleBex.Core.Revit.Points
{
    /// <summary>The point whose coordinate system the survey points are given in.</summary>
    public enum OriginPoint
    {
        InternalOrigin,
        ProjectBasePoint,
        SurveyPoint
    }

    /// <summary>The coordinate-system setup of the survey points, as its configuration stores it.</summary>
    internal class PointCoordinateSystemModel
    {
        /// <summary>The setup of a model that stores none: the internal origin, without true north.</summary>
        internal static PointCoordinateSystemModel Default => new PointCoordinateSystemModel();

        public OriginPoint OriginPoint { get; set; }

        public bool UseTrueNorth { get; set; }

        /// <summary>The setup as the configuration's JSON.</summary>
        internal string Serialize() => JsonConvert.SerializeObject(this, Formatting.Indented);
    }
}
