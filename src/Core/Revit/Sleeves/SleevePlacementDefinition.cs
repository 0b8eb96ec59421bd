/*
 * Holds one sleeve rule: host and run selection filters, the sleeve family, increment settings and
 * the name of a box-out rule. The filter objects are not serialized themselves; their XML string
 * properties carry them, and setting those strings rebuilds the filters through
 * SelectionFilterUI.FromXml. GetSleeveParameters and ToBoxOutDefinition copy the rule into a
 * ManualSleeveParameters or into a fresh BoxOutPlacementDefinition. The change tracker calls
 * BoxValidation to report missing family settings, and ResolveFamilySymbol looks up the family
 * symbol once and keeps it per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using alleBex.Core.Revit.SelectionFilter;
using alleBex.Core.Revit.Sleeves.Forms;
using alleBex.Core.Revit.UI;

namespace alleBex.Core.Revit.Sleeves
{
  [Serializable]
  public class SleevePlacementDefinition : IStatusInfoProvider, ISerializationCallback
  {
    [NonSerialized]
    private FamilySymbol _sleeveFamilySymbol;

    /// <summary>
    /// Both filter objects are NonSerialized; HostSelectionFilterData and RunSelectionFilterData
    /// carry them as XML instead.
    /// </summary>
    [NonSerialized]
    private SelectionFilter.SelectionFilter _hostSelectionFilter;

    [NonSerialized]
    private SelectionFilter.SelectionFilter _runSelectionFilter;

    [NonSerialized]
    private readonly ChangeTracker _assessment;

    public SleevePlacementDefinition()
    {
      _assessment = new ChangeTracker(true, BoxValidation);
    }

    #region Assorted Properties
    private FamilySymbol SleeveFamilySymbol
    {
      get => _sleeveFamilySymbol;
      set => _sleeveFamilySymbol = value;
    }
    [Newtonsoft.Json.JsonIgnore]
    public SelectionFilter.SelectionFilter HostSelectionFilter
    {
      get => _hostSelectionFilter;
      set => _hostSelectionFilter = value;
    }
    /// <summary>
    /// The getter returns null when no filter is set, and the setter replaces the filter with
    /// whatever FromXml builds from the string.
    /// </summary>
    public string HostSelectionFilterData
    {
      get => HostSelectionFilter?.GetXml();
      set => HostSelectionFilter = SelectionFilterUI.FromXml(value);
    }
    [Newtonsoft.Json.JsonIgnore]
    public SelectionFilter.SelectionFilter RunSelectionFilter
    {
      get => _runSelectionFilter;
      set => _runSelectionFilter = value;
    }
    public string RunSelectionFilterData
    {
      get => RunSelectionFilter?.GetXml();
      set => RunSelectionFilter = SelectionFilterUI.FromXml(value);
    }
    public string SleeveFamilyName { get; set; }
    public string SleeveFamilyType { get; set; }
    public string SleeveFamilyFilePath { get; set; }
    /// <summary>
    /// This is not stored. The setter expands environment variables before storing, so the stored
    /// path holds the expanded form. It is null while SleeveFamilyFilePath is.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore, Newtonsoft.Json.JsonIgnore]
    public string SleeveFamilyFilePathExpanded
    {
      // The getter expands on every read, so a stored path holding %VAR% resolves against the
      // environment at that moment.
      get => SleeveFamilyFilePath == null ? null : Environment.ExpandEnvironmentVariables(SleeveFamilyFilePath);
      // Setting null throws, because ExpandEnvironmentVariables rejects null input.
      set => SleeveFamilyFilePath = Environment.ExpandEnvironmentVariables(value);
    }

    public IncrementByOption IncrementWidthBy { get; set; } = IncrementByOption.IncrementByValue;

    /// <summary>
    /// Maps the keys 0 through 19 to inch labels; for example, key 3.0 maps to the label 3". It is
    /// used when the width is incremented by index rather than by value.
    /// </summary>
    internal static Dictionary<double, string> IncrementByIndexOptions { get; } =
      Enumerable.Range(0, 20).ToDictionary(i => (double)i, i => $"{i:F0}\"");

    public double IncrementWidthValue { get; set; }

    [System.Xml.Serialization.XmlIgnore, Newtonsoft.Json.JsonIgnore]
    public string IncrementWidthValueDisplayValue
    {
      get
      {
        // In value mode the number is shown as an inch length. Otherwise it is a key into
        // IncrementByIndexOptions, and any value outside the whole numbers 0 to 19 makes the
        // indexer throw KeyNotFoundException.
        if (IncrementWidthBy == IncrementByOption.IncrementByValue)
          return ElementQueries.GetUnitDisplayValue(IncrementWidthValue, UnitTypeId.Inches, false);

        return IncrementByIndexOptions[IncrementWidthValue];
      }
      set
      {
        if (IncrementWidthBy == IncrementByOption.IncrementByValue)
        {
          IncrementWidthValue = ElementQueries.ConvertDouble(value, UnitTypeId.Inches);
        }
        else
        {
          // A label with no match yields 0 through FirstOrDefault; for example, 7" gives 7.0, but
          // unknown text gives 0.0.
          IncrementWidthValue = IncrementByIndexOptions.Where(kvp => kvp.Value == value).Select(kvp => kvp.Key).FirstOrDefault();
        }
      }
    }

    public double IncrementLengthValue { get; set; }
    public bool EvaluateInsulation { get; set; }
    public string BoxOutRuleName { get; set; }
    #endregion

    [Newtonsoft.Json.JsonIgnore]
    public ChangeTracker StatusInfo => _assessment;

    /// <summary>
    /// Only a non-null lookup is kept, so a failed lookup is retried on the next call; the path
    /// passed in is the expanded form.
    /// </summary>
    internal FamilySymbol ResolveFamilySymbol(Document document)
    {
      if (SleeveFamilySymbol == null)
        SleeveFamilySymbol = ElementQueries.GetFamilySymbol(document,
          SleeveFamilyName,
          SleeveFamilyType,
          SleeveFamilyFilePathExpanded);
      return SleeveFamilySymbol;
    }

    public ManualSleeveParameters GetSleeveParameters()
    {
      var parameters = ManualSleeveParameters.GetDefaults();
      // With no run filter the description reads "All - <family name> - <family type>".
      parameters.Description = (RunSelectionFilter?.GetShortSummary() ?? "All") +
                               " - " + SleeveFamilyName +
                               " - " + SleeveFamilyType;

      parameters.FamilyType = SleeveFamilyType;
      parameters.FamilyName = SleeveFamilyName;
      parameters.EvaluateInsulation = EvaluateInsulation;

      // In index mode both increments become 0. In value mode both take IncrementWidthValue.
      parameters.IncrementWidthValue = IncrementWidthBy == IncrementByOption.IncrementByValue ? IncrementWidthValue : 0.0;
      parameters.IncrementHeightValue = IncrementWidthBy == IncrementByOption.IncrementByValue ? IncrementWidthValue : 0.0;

      return parameters;
    }

    /// <summary>
    /// RuleName, FilePath, association and placement settings stay at their defaults, and
    /// IncrementLengthValue becomes LengthExtensionValue. The new object builds its own change
    /// tracker in its constructor.
    /// </summary>
    public BoxOutPlacementDefinition ToBoxOutDefinition()
    {
      var boxOutDef = new BoxOutPlacementDefinition();
      boxOutDef.FamilyType = SleeveFamilyType;
      boxOutDef.FamilyName = SleeveFamilyName;
      boxOutDef.EvaluateInsulation = EvaluateInsulation;
      boxOutDef.IncrementWidthValue = IncrementWidthValue;
      boxOutDef.IncrementHeightValue = IncrementWidthValue;
      boxOutDef.LengthExtensionValue = IncrementLengthValue;
      return boxOutDef;
    }

    #region Assessment

    /// <summary>
    /// This requires four fields to be non-empty, including the file path and the box-out rule
    /// name. If any of them is null or empty, it returns the review message.
    /// </summary>
    private string BoxValidation()
    {
      if (string.IsNullOrEmpty(SleeveFamilyFilePath) ||
              string.IsNullOrEmpty(BoxOutRuleName) ||
              string.IsNullOrEmpty(SleeveFamilyType) ||
              string.IsNullOrEmpty(SleeveFamilyName))
      {
        return "Selected Family settings require review";
      }
      return null;
    }
    #endregion
  }
}
