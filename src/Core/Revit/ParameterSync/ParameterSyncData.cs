using System;
using System.IO;
using alleBex.Core.Revit.Framework;

namespace alleBex.Core.Revit.ParameterSync
{
    /// <summary>A parameter-sync configuration: stored as the others are, and holding rules of one type.</summary>
    [Serializable]
    public abstract class ParameterSyncData : ConfigurationDataBase
    {
        /// <summary>The type of the rules that the configuration holds.</summary>
        internal abstract ParameterSyncDataRule.RuleTypes ContainedRuleType { get; }
    }

    /// <summary>A rule of a parameter-sync configuration.</summary>
    public class ParameterSyncDataRule
    {
        /// <summary>What a rule does.</summary>
        public enum RuleTypes
        {
            MacroExecution
        }
    }

    /// <summary>The rules of a parameter-sync configuration of the type <typeparamref name="T"/>, as its editor's source.</summary>
    internal class ParameterSyncRuleCollection<T> : IDocumentSource where T : ParameterSyncData
    {
        public string Title => typeof(T).Name;

        public Stream Content => null;

        public string Path => null;

        public Action SaveToRevit { get; set; }

        /// <summary>Nothing is kept outside the document: the rules are stored by <see cref="SaveToRevit"/>.</summary>
        public void Save()
        {
        }
    }

    /// <summary>Imports the macros that the macro-execution rules run.</summary>
    internal sealed class MacroImporter
    {
        private static readonly MacroImporter Instance = new MacroImporter();

        private MacroImporter()
        {
        }

        /// <summary>The one importer.</summary>
        internal static MacroImporter GetInstance() => Instance;

        /// <summary>
        /// The default macros, as the configuration's default data: read as the JSON of the configuration when
        /// neither the document nor its file holds one, so it is that of a configuration without macros.
        /// </summary>
        internal string DefaultMacroPath => new MacroExecutionData().Json;
    }
}
