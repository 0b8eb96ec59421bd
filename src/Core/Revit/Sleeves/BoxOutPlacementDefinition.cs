/*
 * Holds one box-out rule's settings as a serializable object. The constructor gives the change
 * tracker BoxValidation, which the tracker can call to get a message about incomplete family
 * settings. GetSleeveParameters copies selected fields from this rule onto the defaults that
 * ManualSleeveParameters supplies. GetFamilySymbol resolves the family symbol from the document
 * and caches it on the instance, outside the serialized state.
 */
using System;

using Autodesk.Revit.DB;

using alleBex.Core.Revit.Sleeves.Forms;
using alleBex.Core.Revit.UI;

namespace alleBex.Core.Revit.Sleeves
{
  [Serializable]
  public class BoxOutPlacementDefinition : IStatusInfoProvider, ISerializationCallback
  {
    /// <summary>
    /// Built only in the constructor around BoxValidation and marked NonSerialized, so it is not
    /// part of the stored rule.
    /// </summary>
    [NonSerialized]
    private readonly ChangeTracker _assessment;
    /// <summary>
    /// Cache for GetFamilySymbol; once filled it is reused, so later changes to FamilyName,
    /// FamilyType or FilePath do not cause a new lookup.
    /// </summary>
    [NonSerialized]
    private FamilySymbol _boxOutFamilySymbol;

    public BoxOutPlacementDefinition()
    {
      _assessment = new ChangeTracker(true, BoxValidation);
    }

    public string RuleName { get; set; }
    public string FamilyName { get; set; }
    public string FamilyType { get; set; }
    public string FilePath { get; set; }
    public BoxOutAssociationMethod AssociationMethod { get; set; }
    public double AssociationValue { get; set; }
    public IncrementByOption IncrementMethod { get; set; }
    public double IncrementHeightValue { get; set; }
    public double IncrementWidthValue { get; set; }
    public double LengthExtensionValue { get; set; }
    public bool EvaluateInsulation { get; set; }

    /// <summary>As <see cref="RuleName"/>.</summary>
    [Newtonsoft.Json.JsonIgnore]
    public string Name => RuleName;

    /// <summary>How the runs of one box-out are gathered.</summary>
    public SleevePlacementType PlacementType { get; set; }

    /// <summary>Whether the runs' insulation is taken off the gap between them.</summary>
    public bool UseCollinearTolerance { get; set; }

    /// <summary>The gap (feet) within which runs share one box-out.</summary>
    public double CollinearTolerance { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public ChangeTracker StatusInfo => _assessment;

    private FamilySymbol BoxOutFamilySymbol
    {
      get => _boxOutFamilySymbol;
      set => _boxOutFamilySymbol = value;
    }

    /// <summary>
    /// Only the description, family name and type, insulation flag and width and height increments
    /// are carried over; association, increment method and length extension keep the default
    /// values.
    /// </summary>
    public ManualSleeveParameters GetSleeveParameters()
    {
      var parameters = ManualSleeveParameters.GetDefaults();
      parameters.Description = RuleName;
      parameters.FamilyType = FamilyType;
      parameters.FamilyName = FamilyName;
      parameters.EvaluateInsulation = EvaluateInsulation;
      parameters.IncrementWidthValue = IncrementWidthValue;
      parameters.IncrementHeightValue = IncrementHeightValue;
      return parameters;
    }

    #region Assessment

    /// <summary>
    /// Returns the message when any of RuleName, FamilyType or FamilyName is null or empty, and
    /// null when all three are set; FilePath is not checked here.
    /// </summary>
    private string BoxValidation()
    {
      if (string.IsNullOrEmpty(RuleName) ||
              string.IsNullOrEmpty(FamilyType) ||
              string.IsNullOrEmpty(FamilyName))
        return "Selected Family settings require review";
      return null;
    }
    #endregion

    #region Convenience
    /// <summary>
    /// The lookup result is cached only when it is non-null, because a null leaves the field empty
    /// and the ?? retries the query on the next call.
    /// </summary>
    public FamilySymbol GetFamilySymbol(Document document)
    {
      return BoxOutFamilySymbol ??
             (BoxOutFamilySymbol =
               ElementQueries.GetFamilySymbol(document, FamilyName, FamilyType, FilePath));
    }
    #endregion

  }
}
