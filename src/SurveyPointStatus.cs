namespace alleBex
{
    /// <summary>Whether a survey point's element may be edited.</summary>
    internal class SurveyPointStatus
    {
        private readonly SurveyPoint point;

        internal SurveyPointStatus(SurveyPoint point)
        {
            this.point = point;
        }

        /// <summary>Whether the point's element is pinned in the model, so that its values are not to be edited.</summary>
        internal bool IsLocked => point.Point != null && point.Point.IsValidObject && point.Point.Pinned;
    }
}
