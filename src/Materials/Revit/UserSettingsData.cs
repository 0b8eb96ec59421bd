using System;
using System.IO;

using alleBex.Core;

namespace alleBex.Materials.Revit
{
	/// <summary>
	/// Container for Application-wide DesignSync settings for Materials.
	/// </summary>
	[Serializable()]
	public class UserSettingsData
	{
		#region Constructors

		/// <summary>
		/// Basic constructor, used by Serializer to restore settings.
		/// </summary>
		public UserSettingsData()
		{
		}

		#endregion

		#region Settings

        /// <summary>
        /// Number of elements sent per batch; defaults to 400.
        /// </summary>
        public int DesignSyncBatchSize { get; set; } = 400;

		public string ForesiteApi { get; set; } = "api/v1/mвсе/";

		public string AccountsApi { get; set; } = "api/v1/";

		/// <summary>
		/// The path and file name for the settings file.
		/// </summary>
		internal static string SettingsFileName
		{
			get
			{
				// Path.Combine does not expand %APPDATA% or %localappdata%, so both candidates
				// reach TrimAndCreateDirectory unexpanded. Including the assembly version gives
				// each version its own settings folder.
				string userAppDataRoaming = Path.Combine("%APPDATA%", PathUtil.CompanyNameForFilePath, PathUtil.AppName, StringUtil.AssemblyVersion);
				string userAppDataLocal = Path.Combine("%localappdata%", PathUtil.CompanyNameForFilePath, PathUtil.AppName, StringUtil.AssemblyVersion);
				return Path.Combine(PathUtil.TrimAndCreateDirectory(userAppDataRoaming, userAppDataLocal), "default.UserSettings.xml");
			}
		}

		#endregion

		public string UserName { get; set; }
		public string Password { get; set; }

		public bool ShowWebServiceErrorMessages { get; set; }

		/// <summary>
		/// The user's settings from the settings file; the defaults when there is none.
		/// </summary>
		internal static UserSettingsData Load()
		{
			string path = SettingsFileName;
			if (!File.Exists(path))
			{
				return new UserSettingsData();
			}
			using (FileStream stream = File.OpenRead(path))
			{
				return (UserSettingsData)new System.Xml.Serialization.XmlSerializer(typeof(UserSettingsData)).Deserialize(stream);
			}
		}
	}
}
