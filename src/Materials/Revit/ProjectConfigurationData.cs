using System;

using alleBex.Core.Revit.Framework;
using alleBex.Toolset.DesignSync;

namespace alleBex.Materials.Revit
{
	/// <summary>
	/// Container for Project-wide DesignSync settings for Materials.
	/// </summary>
	[Serializable()]
	public class ProjectConfigurationData: ConfigurationDataBase
	{
		#region Constructors

		/// <summary>
		/// Basic constructor, used by Serializer to restore settings.
		/// </summary>
		public ProjectConfigurationData()
		{
		}

		#endregion

		#region Settings

		/// <summary>
		/// Fixed schema GUID for storing these settings in the model. Settings saved under a
		/// different GUID are not found under this schema.
		/// </summary>
		internal override Guid RevitStorageSchemaGuid => new Guid("{2809767A-44DF-4BE3-BA7E-8D1C02722666}");

		internal override string RevitFieldName => "ProjectConfigurationData";

		internal override IDocumentSource CreateEditor()
		{
			return new DefaultConfiguration();
		}

		/// <summary>
		/// Defaults come from an embedded JSON resource found under BaseNamespace.
		/// </summary>
		internal override string DefaultConfigurationData => TextFile.GetResourceFileContents(GetType(), $"{BaseNamespace}.DefaultProjectConfiguration.json");

		#endregion

		#region Fields

		public int ProjectId { get; set; }

		/// <summary>
		/// Both arrays start empty rather than null.
		/// </summary>
		public string[] ExportProfileNames { get; set; } = { };
		public string[] LockedBreakdownFieldNames { get; set; } = { };

		/// <summary>
		/// The building systems whose elements are uploaded, each by its category's name.
		/// </summary>
		public string[] BuildingSystemExtensions { get; set; } = { };

		/// <summary>
		/// The categories (Area, Drawing, Floor, Kit, Phase, System) whose values must be known to the service.
		/// </summary>
		public string[] UniqueValueCategories { get; set; } = { };

		#endregion
	}
}
