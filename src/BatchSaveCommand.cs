/*
 * Copies files matching resource-defined patterns from a chosen source folder tree into a chosen
 * target folder with the same relative layout. Files that IsRevitFile marks are opened in Revit
 * and saved at the new path, and any other file is copied byte for byte. Execute checks the active
 * document, asks for both folders and fills a BatchContext, which holds the folders, the file
 * list, the save options and the starting document for later steps. It then hands
 * BatchContext.SaveModels to a progress runner that walks the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;
using Path = System.IO.Path;

namespace alleBex
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	internal class BatchSaveCommand : ExternalCommandBase
	{
		private static string helpLinkUrl;

		public BatchSaveCommand()
		{
		}

		protected override string ButtonText
		{
			get
			{
				return ResourceStrings.GetString(107355);
			}
		}

		protected override string LongDescription
		{
			get
			{
				return string.Concat(ResourceStrings.GetString(107396), Environment.NewLine, ResourceStrings.GetString(107511));
			}
		}

		internal static string HelpLinkUrl
		{
			get
			{
				return helpLinkUrl;
			}
			set
			{
				helpLinkUrl = value;
			}
		}

		public override string AvailabilityClassName
		{
			get
			{
				return typeof(FlagAvailability).FullName;
			}
		}

		public override Stream IconResource
		{
			get
			{
				return ResourceLoader.GetEmbeddedResourceStream(Assembly.GetExecutingAssembly(), ResourceStrings.GetString(107528));
			}
		}

		protected override Type HostType
		{
			get
			{
				return typeof(alleBexApplication);
			}
		}

		protected override bool RequiresTransaction
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Each early exit happens before anything is written: an unsaved or never-saved active
		/// document fails, and cancelling either dialog returns Cancelled.
		/// </summary>
		protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			BatchSaveCommand.BatchContext context = new BatchSaveCommand.BatchContext();
			context.command = this;
			context.commandData = commandData;
			context.sourceFolder = "";
			context.targetFolder = "";
			context.document = context.commandData.Application.ActiveUIDocument.Document;
			if (context.document.IsModified || string.IsNullOrEmpty(context.document.PathName))
			{
				MessageBoxPresenter.ShowError(ResourceStrings.GetString(107585), ResourceStrings.GetString(11424));
				return Result.Failed;
			}
			FolderBrowserDialog sourceDialog = new FolderBrowserDialog();
			sourceDialog.Description = string.Concat(ResourceStrings.GetString(107745), Environment.NewLine, ResourceStrings.GetString(107511));
			sourceDialog.ShowNewFolderButton = true;
			try
			{
				if (sourceDialog.ShowDialog(AddinContext.OwnerWindow) == DialogResult.OK)
				{
					context.sourceFolder = sourceDialog.SelectedPath;
				}
				else
				{
					return Result.Cancelled;
				}
			}
			finally
			{
				if (sourceDialog != null)
				{
					((IDisposable)sourceDialog).Dispose();
				}
			}
			// The search is recursive, and each ModelFile keeps its path relative to the source,
			// e.g. source C:\A and file C:\A\sub\m.ext give \sub\m.ext.
			context.models = (from file in Directory.GetFiles(context.sourceFolder, ResourceStrings.GetString(107875), SearchOption.AllDirectories)
							  select new BatchSaveCommand.ModelFile(file, context.sourceFolder)).ToList<BatchSaveCommand.ModelFile>();
			// An empty result stops here, so the target dialog is never shown for an empty source.
			if (!context.models.Any<BatchSaveCommand.ModelFile>())
			{
				MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(107886), ResourceStrings.GetString(1889));
				return Result.Failed;
			}
			string[] patterns = new string[2];
			patterns[0] = ResourceStrings.GetString(107979);
			patterns[1] = ResourceStrings.GetString(107986);
			// Each of the two extra patterns goes through FormatName before AddModels appends its
			// matches to models, so models must already exist. The patterns array itself is not
			// changed, so the target dialog text shows the unformatted patterns.
			patterns.Select(BatchSaveCommand.LambdaCache.PathFormatter ?? (BatchSaveCommand.LambdaCache.PathFormatter = new Func<string, string>(BatchSaveCommand.LambdaCache.Instance.FormatName))).ToList().ForEach(new Action<string>(context.AddModels));
			// The target dialog repeats until the chosen folder differs from the source.
			// SelectedPath is preset to the last choice, so a rejected pick reopens at that
			// folder.
			while (true)
			{
				FolderBrowserDialog targetDialog = new FolderBrowserDialog();
				targetDialog.Description = string.Concat(new string[]
				{
					ResourceStrings.GetString(107993),
					Environment.NewLine,
					ResourceStrings.GetString(108078),
					string.Join(ResourceStrings.GetString(4019), patterns),
					ResourceStrings.GetString(108458)
				});
				targetDialog.ShowNewFolderButton = true;
				targetDialog.SelectedPath = context.targetFolder;
				try
				{
					if (targetDialog.ShowDialog(AddinContext.OwnerWindow) == DialogResult.OK)
					{
						context.targetFolder = targetDialog.SelectedPath;
					}
					else
					{
						return Result.Cancelled;
					}
				}
				finally
				{
					if (targetDialog != null)
					{
						((IDisposable)targetDialog).Dispose();
					}
				}
				// Both sides are normalized first, so C:\A and C:\A\ count as the same folder. The
				// comparison is ordinal, so paths differing only in letter case count as
				// different.
				if (BatchSaveCommand.NormalizePath(context.targetFolder) != BatchSaveCommand.NormalizePath(context.sourceFolder))
				{
					break;
				}
				MessageBoxPresenter.ShowMessage(string.Concat(new string[]
				{
					ResourceStrings.GetString(108553),
					context.sourceFolder,
					ResourceStrings.GetString(108729),
					context.targetFolder
				}), ResourceStrings.GetString(2972));
			}
			SaveAsOptions options = new SaveAsOptions();
			// Overwriting lets a second run into the same target replace earlier results, matching
			// the overwrite flag that File.Copy gets below.
			options.OverwriteExistingFile = true;
			context.saveOptions = options;
			// The total equals the model count, and SaveModels reports positions 1 through that
			// count.
			var runner = new ParameterBuilder().WithOwner(AddinContext.OwnerWindow).WithTitle(CommandTitle).WithTotal(context.models.Count).WithReport(this.Report).Run(new Action<ParameterBuilder>(context.SaveModels));
			return Result.Succeeded;
		}

		/// <summary>
		/// Expands to a full path and ensures exactly one trailing separator, e.g. C:\A\\ and C:\A
		/// both become C:\A\.
		/// </summary>
		internal static string NormalizePath(string path)
		{
			return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// One file found in the source tree, with its absolute path and its path relative to the
		/// source root.
		/// </summary>
		private class ModelFile
		{
			private readonly string fullPath;

			private readonly string relativePath;

			internal ModelFile(string file, string rootFolder)
			{
				this.fullPath = file;
				// The relative part keeps its leading separator; SaveModels strips it before
				// combining.
				this.relativePath = file.Replace(rootFolder, "");
			}

			internal string FullPath
			{
				get
				{
					return fullPath;
				}
			}

			internal string RelativePath
			{
				get
				{
					return relativePath;
				}
			}

			internal bool IsRevitFile
			{
				get
				{
					return this.FullPath.EndsWith(ResourceStrings.GetString(265617), StringComparison.OrdinalIgnoreCase);
				}
			}
		}

		/// <summary>
		/// State shared between Execute and SaveModels; Execute fills every field before SaveModels
		/// runs.
		/// </summary>
		private sealed class BatchContext
		{
			public string sourceFolder;

			public List<BatchSaveCommand.ModelFile> models;

			public string targetFolder;

			public BatchSaveCommand command;

			public ExternalCommandData commandData;

			public SaveAsOptions saveOptions;

			public Document document;

			/// <summary>
			/// Built on the first AddModels call and reused for later patterns.
			/// </summary>
			public Func<string, BatchSaveCommand.ModelFile> modelFactory;

			public BatchContext()
			{
			}

			internal BatchSaveCommand.ModelFile CreateModelFile(string file)
			{
				return new BatchSaveCommand.ModelFile(file, this.sourceFolder);
			}

			internal void AddModels(string pattern)
			{
				// A related-file folder that the source lacks adds nothing.
				if (Directory.Exists(Path.Combine(this.sourceFolder, Path.GetDirectoryName(pattern))))
				{
					this.models.AddRange(Directory.EnumerateFiles(this.sourceFolder, pattern, SearchOption.AllDirectories).Select(this.modelFactory ?? (this.modelFactory = new Func<string, BatchSaveCommand.ModelFile>(this.MakeModelFile))));
				}
			}

			internal BatchSaveCommand.ModelFile MakeModelFile(string file)
			{
				return new BatchSaveCommand.ModelFile(file, this.sourceFolder);
			}

			/// <summary>
			/// Files are processed in order of full path, and the target file's folder is created
			/// before each write.
			/// </summary>
			internal void SaveModels(ParameterBuilder progress)
			{
				int position = 1;
				foreach (BatchSaveCommand.ModelFile model in this.models.OrderBy(BatchSaveCommand.LambdaCache.ModelFileKey ?? (BatchSaveCommand.LambdaCache.ModelFileKey = new Func<BatchSaveCommand.ModelFile, string>(BatchSaveCommand.LambdaCache.Instance.GetFullPath))))
				{
					progress.SetProgress(position++, model.RelativePath);
					// The leading separator must go, because Path.Combine returns a rooted second
					// argument unchanged and would drop the target folder.
					string targetPath = Path.Combine(this.targetFolder, model.RelativePath.TrimStart(Path.DirectorySeparatorChar));
					this.command.Report.AddColumnValues(ResourceStrings.GetString(265648), model.FullPath, targetPath);
					// Creates every missing level of the nested folder and does nothing if it
					// already exists.
					Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
					if (model.IsRevitFile)
					{
						UIDocument uidocument = this.commandData.Application.OpenAndActivateDocument(model.FullPath);
						try
						{
							uidocument.Document.SaveAs(targetPath, this.saveOptions);
						}
						finally
						{
							// Reactivate the starting document so the opened model is no longer
							// active, since Revit cannot close the active document, also when the
							// save-as fails. This is why Execute requires that document to have a path.
							UIDocument startingDocument = this.commandData.Application.OpenAndActivateDocument(this.document.PathName);
							// Closes the opened model after it has stopped being the active
							// document.
							bool closed = uidocument.SaveAndClose();
						}
					}
					else
					{
						File.Copy(model.FullPath, targetPath, true);
					}
				}
			}
		}

		/// <summary>
		/// Holds one shared instance and static delegate fields that are filled on first use and
		/// reused on later runs.
		/// </summary>
		[Serializable]
		private sealed class LambdaCache
		{
			public static readonly BatchSaveCommand.LambdaCache Instance;

			public static Func<string, string> PathFormatter;

			public static Func<BatchSaveCommand.ModelFile, string> ModelFileKey;

			static LambdaCache()
			{
				Instance = new BatchSaveCommand.LambdaCache();
			}

			public LambdaCache()
			{
			}

			/// <summary>
			/// Keeps only the file-name part of the pattern and places it under a resource-defined
			/// folder, e.g. x\*.y becomes folder\*.y.
			/// </summary>
			internal string FormatName(string pattern)
			{
				return Path.Combine(ResourceStrings.GetString(265717), Path.GetFileName(pattern));
			}

			/// <summary>
			/// Sort key used by SaveModels to order files by full path.
			/// </summary>
			internal string GetFullPath(BatchSaveCommand.ModelFile model)
			{
				return model.FullPath;
			}
		}
	}
}
