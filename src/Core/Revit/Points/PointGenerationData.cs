/*
 * Holds per-user point numbering settings for ConfigurationDataBase, giving it a schema GUID and a
 * field name parsed from resource strings; the default configuration is the JSON of a freshly
 * constructed instance.
 */
using alleBex.Core.Revit.Framework;
using System;

namespace alleBex.Core.Revit.Points;

[Serializable]public class PointGenerationData 
    : ConfigurationDataBase
{
    /// <summary>
    /// Next point number to be used in sequence.
    /// </summary>
    public string NextPointNumber { get; set; } = ResourceStrings.GetString(37704);

    internal override System.Guid RevitStorageSchemaGuid => new(ResourceStrings.GetString(37592));
    internal override string RevitFieldName => ResourceStrings.GetString(37665);
    internal override bool IsUserSpecific => true;
    internal override IDocumentSource CreateEditor() => null;
    /// <summary>
    /// A new instance already has NextPointNumber set from its resource string, so the default JSON
    /// carries that starting number.
    /// </summary>
    internal override string DefaultConfigurationData => new PointGenerationData().Json;
}
