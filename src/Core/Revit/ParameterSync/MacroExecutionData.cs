/*
 * Describes how macro-execution sync data is stored and edited: a fixed storage schema Guid and
 * field name, an editor collection typed to this class, and the rule type it holds.
 */
using System;

using Autodesk.Revit.DB;

namespace alleBex.Core.Revit.ParameterSync
{
    [Serializable]
    public class MacroExecutionData : ParameterSyncData
    {
        /// <summary>
        /// The default constructor for a MacroExecutionData.
        /// </summary>
        public MacroExecutionData()
        {
        }

        internal override Guid RevitStorageSchemaGuid 
        {
            // Each get builds a new Guid from a constant string, so every instance reports the
            // same schema.
            get { return new Guid("0E26012A-D3BD-48F7-870A-3C1DCAC23FDA"); }
        }

        internal override string RevitFieldName
        {
            get { return "ATTR_QUERY"; }
        }

        internal override IDocumentSource CreateEditor()
        {
            return new ParameterSyncRuleCollection<MacroExecutionData>();
        }

        internal override string DefaultConfigurationData
        {
            // Read from the importer singleton on each access, so it follows the importer's
            // current default path.
            get { return MacroImporter.GetInstance().DefaultMacroPath; }
        }

        internal override ParameterSyncDataRule.RuleTypes ContainedRuleType
        {
            get { return ParameterSyncDataRule.RuleTypes.MacroExecution; }
        }  
    }
}
