// The obfuscator's helpers of the settings dialog: each stands for one call, constructor or property access.
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using Microsoft.CSharp.RuntimeBinder;

namespace alleBex
{
    internal static class FileNames
    {
        internal static string Invoke(string first, string second) => string.Concat(first, second);
        internal static string Format(string first, string second) => string.Concat(first, second);
        internal static string Get(string first, string second) => string.Concat(first, second);
    }

    internal static class InstanceHolder0022
    {
        internal static string Invoke() => "Opens the " + new CommandContext().ProductName + " settings.";
    }

    internal static class SingletonHolder355
    {
        internal static Type Invoke(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);
        internal static Type Get(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);
    }

    internal static class ProcessorHandle
    {
        internal static RuntimeTypeHandle GetTypeHandle() => typeof(FlagAvailability).TypeHandle;
    }

    internal static class GlobalUserSettingsTypeHandle
    {
        internal static RuntimeTypeHandle GetTypeHandle() => typeof(GlobalUserSettingsDataBase).TypeHandle;
    }

    internal static class SettingsBlockHandle
    {
        internal static RuntimeTypeHandle GetTypeHandle() => typeof(FormLauncherCommand).TypeHandle;
    }

    internal static class InstanceHolder0711
    {
        internal static void Call(Form form, string text) => form.Text = text;
        internal static void Invoke(Form form, string text) => form.Text = text;
    }

    internal static class FormSizeProvider
    {
        internal static Size Call(Form form) => form.Size;
    }

    internal static class FormSizeApplier
    {
        internal static void Call(Form form, Size size) => form.Size = size;
    }

    internal static class StaticInstanceHolder37
    {
        internal static DialogResult Call(Form form, IWin32Window owner) => form.ShowDialog(owner);
        internal static DialogResult Invoke(Form form, IWin32Window owner) => form.ShowDialog(owner);
    }

    internal static class InstanceHolder0532
    {
        internal static bool Call(CheckEdit edit) => edit.Checked;
        internal static bool Invoke(CheckEdit edit) => edit.Checked;
    }

    internal static class BinderFactory
    {
        internal static CallSiteBinder Invoke(CSharpBinderFlags flags, Type type, Type context) => Binder.Convert(flags, type, context);
    }

    internal static class CallSiteFactory
    {
        internal static CallSite<Func<CallSite, object, GlobalUserSettingsDataBase>> Invoke(CallSiteBinder binder) => CallSite<Func<CallSite, object, GlobalUserSettingsDataBase>>.Create(binder);
    }

    internal static class DynamicMemberBinder
    {
        internal static GlobalUserSettingsDataBase Call(Func<CallSite, object, GlobalUserSettingsDataBase> target, CallSite site, object value) => target(site, value);
    }

    internal static class InstanceHolder0945
    {
        internal static DocumentUserSettings Call(Document document) => DocumentUserSettings.Of(document);
    }

    internal static class InstanceHolder544
    {
        internal static object Invoke(DocumentUserSettings settings) => settings.GlobalUserSettings;
    }

    internal static class CallSiteInvoker
    {
        internal static void Invoke(GlobalUserSettingsDataBase settings) => settings.Save();
    }

    internal static class InstanceHolder1069
    {
        internal static WarningMessages Invoke() => WarningMessages.Shown;
    }

    internal static class StaticHolder012
    {
        internal static DocumentUserSettings Call(Document document) => DocumentUserSettings.Of(document);
    }

    internal static class SelfInstanceHolder58
    {
        internal static void Call(DocumentUserSettings settings, SuppressibleDialogMessage[] messages) => settings.SuppressedMessages = messages;
    }
}
