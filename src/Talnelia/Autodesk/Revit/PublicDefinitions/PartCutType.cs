namespace Talnelia.Autodesk.Revit.PublicDefinitions
{
    /// <summary>How a fabrication part's length fits the stock it is cut from.</summary>
    public enum PartCutType
    {
        Undefined,
        ItemIncomplete,
        ItemOffCut,
        OverallLengthZero,
        StockLengthUnavailable
    }
}
