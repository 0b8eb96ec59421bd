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
        return FileNames.Invoke(ResourceStrings.GetString(46464), new CommandContext().ProductName);
      }
    }

    internal static string HelpLinkUrl
    {
      get => helpLinkUrl;
      set => helpLinkUrl = value;
    }

    protected override string ToolTip
    {
      get => InstanceHolder0022.Invoke();
    }

    public override Stream IconResource
    {
      get
      {
        return ResourceLoader.LoadStream(StaticInstanceHolder89.Invoke(), ResourceStrings.GetString(46477));
      }
    }

    protected override Type AvailabilityClassType
    {
      get
      {
        return SingletonHolder355.Invoke(ProcessorHandle.GetTypeHandle());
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
      bool flag = (byte)IntConstants.Get(12392) != 0;
      using (SettingsForm mapSetupForm = new SettingsForm())
      {
        InstanceHolder0711.Call(mapSetupForm, ProductName);
        // The size is read before binding and applied again after it, so binding leaves the dialog
        // at that size.
        Size size = FormSizeProvider.Call(mapSetupForm);
        EditorEventBinder.Bind((XtraForm) mapSetupForm, (ExternalCommandBase) this, IntConstants.Get(12396) != 0);
        FormSizeApplier.Call(mapSetupForm, size);
        // Any other dialog result returns at once, so nothing below runs and no notice is shown.
        if ((int) StaticInstanceHolder37.Call(mapSetupForm, DialogResultProvider.Owner) != IntConstants.Get(12400))
          return (Autodesk.Revit.UI.Result) IntConstants.Get(12404);
        if (InstanceHolder0532.Call(mapSetupForm.GlobalSettingsChanged))
        {
          // The call site is built on first use and reused by every later run of the command.
          if (FormLauncherCommand.CallSiteCache.UserSettingsCallSite == null)
            FormLauncherCommand.CallSiteCache.UserSettingsCallSite = CallSiteFactory.Invoke(BinderFactory.Invoke((CSharpBinderFlags) IntConstants.Get(12408), SingletonHolder355.Invoke(GlobalUserSettingsTypeHandle.GetTypeHandle()), SingletonHolder355.Invoke(SettingsBlockHandle.GetTypeHandle())));
          CallSiteInvoker.Invoke(DynamicMemberBinder.Call(FormLauncherCommand.CallSiteCache.UserSettingsCallSite.Target, FormLauncherCommand.CallSiteCache.UserSettingsCallSite, InstanceHolder544.Invoke(InstanceHolder0945.Call(ActiveDocumentProvider.Invoke()))));
          // Only a change to global settings leads to the notice after the dialog closes.
          flag = (byte)IntConstants.Get(12412) != 0;
        }
        if (InstanceHolder0532.Call(mapSetupForm.ClearEditorMessages))
          MessageResolver.TryGet(EditorEventBinder.MessageKey, out string _);
        if (InstanceHolder0532.Call(mapSetupForm.ClearWarningMessages))
        {
          MessageResolver.TryGet(WarningMessages.Key, out string _);
          InstanceHolder1069.Invoke().Refresh();
        }
        if (InstanceHolder0532.Call(mapSetupForm.ResetDocumentMessages))
          SelfInstanceHolder58.Call(StaticHolder012.Call(ActiveDocumentProvider.Invoke()), Array.Empty<SuppressibleDialogMessage>());
      }
      // Runs after the form has been disposed, so the notice never sits above the dialog.
      if (flag)
        MessageBoxPresenter.Show(ResourceStrings.GetString(46548), ResourceStrings.GetString(46678));
      return (Autodesk.Revit.UI.Result) IntConstants.Get(12416);
    }

    /// <summary>
    /// Holds the dynamic conversion site between runs so it is built only once.
    /// </summary>
    private static class CallSiteCache
    {
      public static CallSite<Func<CallSite, object, GlobalUserSettingsDataBase>> UserSettingsCallSite;
    }
  }
}
