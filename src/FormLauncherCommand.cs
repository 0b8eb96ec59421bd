/*
 * Implements a Revit external command that opens a settings dialog modally and then applies each
 * option the user checked. The options are saving global user settings, acting on editor or
 * warning message keys, and resetting the active document's suppressed messages. Availability,
 * enablement, result codes and flags come from IntConstants lookups, while texts and the icon come
 * from ResourceStrings. Once the dialog is disposed, a notice may be shown, depending on a flag
 * that a global-settings save overwrites.
 */
using DevExpress.XtraEditors;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using alleBex.Core.Revit;
using alleBex.Core.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex
{
  [Regeneration(RegenerationOption.Manual)]
  [Transaction(TransactionMode.Manual)]
  internal class FormLauncherCommand : ExternalCommandBase
  {
    private static string helpLinkUrl;

    protected override bool IsAvailable
    {
      get => IntConstants.Get(12384) != 0;
    }

    protected override string ButtonText
    {
      get
      {
        // The label is a resource string followed by the product name from a freshly created
        // CommandContext.
        return string.Concat(ResourceStrings.GetString(46464), new CommandContext().ProductName);
      }
    }

    internal static string HelpLinkUrl
    {
      get => helpLinkUrl;
      set => helpLinkUrl = value;
    }

    protected override string ToolTip
    {
      get => "Opens the " + new CommandContext().ProductName + " settings.";
    }

    public override Stream IconResource
    {
      get
      {
        return ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(46477));
      }
    }

    protected override Type AvailabilityClassType
    {
      get
      {
        return typeof(FlagAvailability);
      }
    }

    protected override bool IsEnabled
    {
      get => IntConstants.Get(12388) != 0;
    }

    protected override Autodesk.Revit.UI.Result Execute(
      ExternalCommandData commandData,
      ref string message,
      ElementSet elements)
    {
      // The byte cast keeps only the low 8 bits of the looked-up value before comparing with zero.
      bool showNotice = (byte)IntConstants.Get(12392) != 0;
      using (SettingsForm mapSetupForm = new SettingsForm())
      {
        mapSetupForm.Text = ProductName;
        // The size is captured before binding and restored after it, so binding cannot leave the
        // form resized.
        Size size = mapSetupForm.Size;
        EditorEventBinder.Bind(mapSetupForm, this, IntConstants.Get(12396) != 0);
        mapSetupForm.Size = size;
        // Any dialog result other than the expected value returns early, skipping every option and
        // the notice.
        if ((int) mapSetupForm.ShowDialog(AddinContext.OwnerWindow) != IntConstants.Get(12400))
          return (Autodesk.Revit.UI.Result) IntConstants.Get(12404);
        if (mapSetupForm.GlobalSettingsChanged.Checked)
        {
          // The dynamic conversion call site is built on first use, cached in CallSiteCache and
          // reused on later runs.
          if (FormLauncherCommand.CallSiteCache.UserSettingsCallSite == null)
            FormLauncherCommand.CallSiteCache.UserSettingsCallSite = CallSite<Func<CallSite, object, GlobalUserSettingsDataBase>>.Create(Binder.Convert((CSharpBinderFlags) IntConstants.Get(12408), typeof(GlobalUserSettingsDataBase), typeof(FormLauncherCommand)));
          // The settings object is converted to GlobalUserSettingsDataBase through the call site
          // before Save is called.
          FormLauncherCommand.CallSiteCache.UserSettingsCallSite.Target(FormLauncherCommand.CallSiteCache.UserSettingsCallSite, DocumentUserSettings.Of(ActiveDocumentProvider.Get()).GlobalUserSettings).Save();
          showNotice = (byte)IntConstants.Get(12412) != 0;
        }
        if (mapSetupForm.ClearEditorMessages.Checked)
          MessageResolver.TryGet(EditorEventBinder.MessageKey, out string _);
        if (mapSetupForm.ClearWarningMessages.Checked)
        {
          MessageResolver.TryGet(WarningMessages.Key, out string _);
          // The shown-warnings list is refreshed only after the key lookup.
          WarningMessages.Shown.Refresh();
        }
        if (mapSetupForm.ResetDocumentMessages.Checked)
          DocumentUserSettings.Of(ActiveDocumentProvider.Get()).SuppressedMessages = Array.Empty<SuppressibleDialogMessage>();
      }
      // The notice runs after the using block, so the form is already disposed.
      if (showNotice)
        MessageBoxPresenter.Show(ResourceStrings.GetString(46548), ResourceStrings.GetString(46678));
      return (Autodesk.Revit.UI.Result) IntConstants.Get(12416);
    }

    private static class CallSiteCache
    {
      public static CallSite<Func<CallSite, object, GlobalUserSettingsDataBase>> UserSettingsCallSite;
    }
  }
}
